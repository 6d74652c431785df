using System;
using System.Windows.Forms;
using TortaVo.Common.Function;

namespace TortaVo.Tests
{
    /// <summary>
    /// Rows the ordering and checkout forms need: table A01 (type 1), kitchen "02" printing to the
    /// network printer on 127.0.0.1, two dishes with stock there, and open bills.
    /// </summary>
    static class OrderSeed
    {
        /// <summary>
        /// This number is 12 characters long, like the bill numbers the program makes, and is dated
        /// like StrTime.
        /// </summary>
        public const string Bill = "202401010001";

        public static void Exec(string sql, params object[] nameValues)
        {
            // The arguments alternate name and value, so 4 arguments give 2 parameters. An odd
            // last argument is dropped.
            GPParameter[] ps = new GPParameter[nameValues.Length / 2];
            for (int i = 0; i < ps.Length; i++)
            {
                // A name that is not a string throws here.
                ps[i] = new GPParameter((string)nameValues[2 * i], nameValues[2 * i + 1]);
            }
            SqlHelper.ExecuteNonQuery(sql, ps);
        }

        /// <summary>
        /// ParamInfo settings are static, so every test sets them again.
        /// </summary>
        public static void Menu(decimal baseConsume = 0, decimal service = 0)
        {
            ParamInfo.USER_ID = "0001";
            ParamInfo.PLACE_ID = "01";
            ParamInfo.COUNTER_ID = "1";
            ParamInfo.PRINTTYPE1 = "0";
            ParamInfo.PRINTPAGE1 = "1";
            ParamInfo.PRINTNUMTYPE = "0";
            ParamInfo.PRINTPAGE0 = "1";
            ParamInfo.ISDIRECTLY = "1";
            ParamInfo.ISROUNDING = "0";
            ParamInfo.ISCHAIN = 0;
            // Base consume and service charge are passed as parameters so any decimal value works.
            Exec("INSERT INTO TBTableType (TypeID,TypeName0,BaseConsume,Service) VALUES (1,'包间',@Base,@Service)", "@Base", baseConsume, "@Service", service);
            Exec("INSERT INTO TBTableList (TableID,TableName0,TableType) VALUES ('A01','A01',1)");
            Exec("INSERT INTO TBPlace (PlaceID,PlaceName0,IsConsume,Print0,DeliveryID,Print_tp,Paper_tp,Print_cnt) VALUES ('02','厨房',1,@Print0,'0',1,0,1)", "@Print0", "127.0.0.1");
            Exec("INSERT INTO TBUnit (UnitID,UnitName0) VALUES (1,'份')");
            Exec("INSERT INTO TBMenuClass (ClassID,ClassName0,ParentID) VALUES (3,'热菜',3)");
            Dish("1001", "宫保鸡丁", 28m);
            Dish("1002", "鱼香肉丝", 22m);
        }

        private static void Dish(string id, string name, decimal price)
        {
            Exec("INSERT INTO TBMenuList (MenuID,MenuName0,QueryID,ClassID,UnitID,SPrice,CPrice,MPrice,PlaceID,IsStock,IsDiscount,OrderID) VALUES (@ID,@Name,@ID,3,1,@Price,10,@Price,'02',1,1,@ID)",
                "@ID", id, "@Name", name, "@Price", price);
            // Each dish starts with stock 10 at place 02. OrderTests checks 10 − 2 = 8 after
            // ordering and 10 + 1 = 11 after a return.
            Exec("INSERT INTO TBPlaceGoods (PlaceID,MenuID,Stock,IsSale) VALUES ('02',@ID,10,0)", "@ID", id);
        }

        /// <summary>A bill of A01 with 宫保鸡丁 ×2 and 鱼香肉丝 ×1 (78.0).</summary>
        public static void OpenBill(int isSettle)
        {
            // 78 = 2 × 28 + 22. Only isSettle 2 records 78 received with SettleType 5, and all
            // other values record nothing received.
            Exec("INSERT INTO TBCheckIn (InputID,TableID,GuestCount,StrTime,StrUserID,ConsumPrice,SumShould,ReceivedCash,IsSettle,SettleType) VALUES (@ID,'A01',2,'2024-01-01 12:00:00','0001',78,78,@Cash,@IsSettle,@SettleType)",
                "@ID", Bill, "@Cash", isSettle == 2 ? 78 : 0, "@IsSettle", isSettle, "@SettleType", isSettle == 2 ? 5 : 0);
            Line(1, "1001", "宫保鸡丁", 28m, 2);
            Line(2, "1002", "鱼香肉丝", 22m, 1);
            // The table's total matches the cash received, so it is 78 only for a settled bill.
            Exec("UPDATE TBTableList SET Amount=@Amount WHERE TableID='A01'", "@Amount", isSettle == 2 ? 78 : 0);
        }

        private static void Line(int orderNo, string menuID, string name, decimal price, decimal counts)
        {
            // BuyFlag 1 and CountFlag 1 mark an ordinary line, which counts as +Counts in the
            // sums.
            Exec("INSERT INTO TBConsumList (InputID,OrderNo,MenuID,MenuName,SPrice,CPrice,MPrice,BuyTime,BuyFlag,Counts,CountFlag,InUser,PlaceID,MenuType,UnitID,ClassID) VALUES (@ID,@No,@Menu,@Name,@Price,10,@Price,'2024-01-01 12:00:00',1,@Counts,1,'0001','02',0,1,3)",
                "@ID", Bill, "@No", orderNo, "@Menu", menuID, "@Name", name, "@Price", price, "@Counts", counts);
        }
    }

    /// <summary>
    /// Answers a modal form of type T (other than a message box) while a test drives its owner.
    /// </summary>
    sealed class FormAnswer<T> : IDisposable where T : Form
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread's message loop, so it keeps running while a
        /// modal dialog pumps messages.
        /// </summary>
        private readonly Timer timer = new Timer();

        public FormAnswer(Action<T> answer)
        {
            timer.Interval = 20;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // A form that already has a DialogResult is closing and is not answered twice.
                    // Only one form is answered per tick.
                    if (form is T && form.Visible && form.DialogResult == DialogResult.None)
                    {
                        answer((T)form);
                        break;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
