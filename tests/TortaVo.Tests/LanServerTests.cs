using System;
using System.Collections.Generic;
using System.Data;
using TortaVo.Common.Function;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;

namespace TortaVo.Tests
{
    /// <summary>
    /// The terminals' commands over a real socket to the LAN server on 127.0.0.1:5176.
    /// Shop: tables A01 and A02 (pay after eating), the kitchen (place 02) printing on the network printer 127.0.0.1,
    /// one dish 1001 宫保鸡丁 at 18, staff 0001 with password 123.
    /// </summary>
    public class LanServerTests : IClassFixture<LanFixture>, IClassFixture<CloudFixture>, IDisposable
    {
        private readonly CloudFixture cloud;
        // the kitchen's and (where a test sets it) the front desk's printer
        private readonly NetPrinter printer = new NetPrinter();
        private readonly string today = DateTime.Now.ToString("yyyyMMdd");

        public LanServerTests(LanFixture lan, CloudFixture cloud)
        {
            Assert.Equal(5176, lan.Port);
            this.cloud = cloud;
            cloud.Server.Store.Members.Clear();
            TestDb.Create();
            ParamInfo.LOGIN_GUBUM = 0;
            ParamInfo.PING_YN = "1";
            ParamInfo.ISUSETOUCH = "0";
            ParamInfo.ISROUNDING = "0";
            ParamInfo.ISDIRECTLY = "0";
            ParamInfo.PRINTTYPE1 = "0";
            ParamInfo.PRINTTYPE2 = "0";
            ParamInfo.PRINTNUMTYPE = "0";
            SqlHelper.ExecuteNonQuery("INSERT INTO TBTableType (TypeID,TypeName0,BaseConsume,Service,OpenType) VALUES (1,'大厅',0,0,0)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBTableList (TableID,TableName0,AreaID,TableType,TableState,OrderID) VALUES ('A01','A01',1,1,1,1),('A02','A02',1,1,1,2)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBPlace (PlaceID,PlaceName0,IsFront,IsConsume,Print0,DeliveryID,OrderID,Print_tp,Paper_tp,Print_cnt) VALUES ('02','厨房',0,1,'127.0.0.1','0',2,1,0,1)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBUnit (UnitID,UnitName0) VALUES (1,'份')");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBMenuClass (ClassID,ClassName0,Flag,OrderID) VALUES (5,'热菜',1,1)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBMenuList (MenuID,MenuName0,ClassID,UnitID,SPrice,CPrice,MPrice,PlaceID,IsSale) VALUES ('1001','宫保鸡丁',5,1,18,8,16,'02',1)");
            SqlHelper.ExecuteNonQuery("UPDATE TBUserInfo SET PassWord='123' WHERE UserID='0001'");
        }

        public void Dispose()
        {
            printer.Dispose();
            ParamInfo.LOGIN_GUBUM = 0;
        }

        private static void FrontDeskOnNetworkPrinter()
        {
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0='127.0.0.1',Print_tp=1 WHERE PlaceID='01'");
        }

        private static string InputIDOf(string table)
        {
            return Scalar("SELECT InputID FROM TBTableList WHERE TableID='" + table + "'");
        }

        /// <summary>The jobs printed since the last call that contain the text.</summary>
        private List<byte[]> JobsWith(string text)
        {
            return printer.Jobs().FindAll(job => Bytes.Contains(job, text));
        }

        [Fact]
        public void BootstrapSendsShopSettingsStaffPasswordAndTables()
        {
            string[] reply = Terminal.Send("A00010001").Split('≌');

            string[] shop = reply[0].Split('↑');
            Assert.Equal("我的餐厅", shop[0]);
            Assert.Equal("0", shop[18]);
            Assert.Equal("123", shop[22]);
            Assert.Equal("A01↑1↑0↑0↑1↓A02↑1↑0↑0↑1↓", reply[1]);
        }

        [Fact]
        public void OpeningATableMakesItBusy()
        {
            Assert.Equal("1", Terminal.Send("F0001A01"));

            Assert.Equal("OK", Terminal.Send("F0002A01↑4位↑0↑0001↑1"));

            Assert.Equal("2", Terminal.Send("F0001A01"));
            Assert.Equal("4", Scalar("SELECT GuestCount FROM TBCheckIn WHERE InputID='" + InputIDOf("A01") + "' AND TableID='A01'"));
            // a busy table is not opened twice
            Assert.Equal("1", Terminal.Send("F0002A01↑2位↑0↑0001↑1"));
        }

        [Fact]
        public void AddedDishesGoOnTheBillAndTheKitchenTicket()
        {
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");
            Assert.Equal("OK", Terminal.Send("F0003A01|0001|1001︴2︴少辣︴1﹏"));

            List<byte[]> tickets = JobsWith("点菜单 (A01)");
            Assert.Single(tickets);
            Assert.True(Bytes.Contains(tickets[0], "宫保鸡丁"));
            Assert.True(Bytes.Contains(tickets[0], "2.0/份"));
            DataTable lines = SqlHelper.ExecuteTables("SELECT MenuID,Counts,BuyFlag,InUser,Memos FROM TBConsumList WHERE InputID='" + InputIDOf("A01") + "'");
            Assert.Single(lines.Rows);
            Assert.Equal("2", lines.Rows[0]["Counts"].ToString());
            Assert.Equal("0001", lines.Rows[0]["InUser"].ToString());
            Assert.Equal("少辣", lines.Rows[0]["Memos"].ToString());
            // the charged dishes are added to the table's amount
            Assert.Equal("36.0", Scalar("SELECT ROUND(Amount,1)||'' FROM TBTableList WHERE TableID='A01'"));

            // a dish the shop does not sell refuses the whole order
            Assert.Equal("菜品停售或有误", Terminal.Send("F0003A01|0001|9999︴1︴︴1﹏"));
        }

        [Fact]
        public void OrderOfAWholePricedAndADecimalPricedDishGoesOnTheBill()
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBMenuList (MenuID,MenuName0,ClassID,UnitID,SPrice,CPrice,MPrice,PlaceID,IsSale) VALUES ('1002','可乐',5,1,3.5,1,3.5,'02',1)");
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");

            Assert.Equal("OK", Terminal.Send("F0003A01|0001|1002︴2︴少冰︴1﹏1001︴1︴︴1﹏"));

            Assert.Equal("25", Scalar("SELECT SUM(SPrice*Counts) FROM TBConsumList WHERE InputID='" + InputIDOf("A01") + "'"));
        }

        [Fact]
        public void ReturnedDishIsCountedOffTheBillAndTheKitchenIsTold()
        {
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");
            Terminal.Send("F0003A01|0001|1001︴2︴︴1﹏");
            SqlHelper.ExecuteNonQuery("UPDATE TBTableList SET Amount=36 WHERE TableID='A01'");
            Assert.Equal("OK", Terminal.Send("F0009A01|0001|1001︴1︴︴1﹏"));

            Assert.Single(JobsWith("宫保鸡丁<退单>"));
            string inputID = InputIDOf("A01");
            Assert.Equal("1", Scalar("SELECT SUM(Counts*CountFlag) FROM TBConsumList WHERE InputID='" + inputID + "'"));
            Assert.Equal("-1", Scalar("SELECT CountFlag FROM TBConsumList WHERE InputID='" + inputID + "' AND BuyFlag=2"));
            Assert.Equal("18.0", Scalar("SELECT ROUND(Amount,1)||'' FROM TBTableList WHERE TableID='A01'"));
        }

        [Fact]
        public void ChangingTableMovesTheBill()
        {
            ParamInfo.LOGIN_GUBUM = 1;
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");
            string inputID = InputIDOf("A01");

            Assert.Equal("OK", Terminal.Send("G0001A01|A02"));

            Assert.Equal("1", Scalar("SELECT TableState FROM TBTableList WHERE TableID='A01'"));
            Assert.Equal("2", Scalar("SELECT TableState FROM TBTableList WHERE TableID='A02'"));
            Assert.Equal(inputID, InputIDOf("A02"));
            Assert.Equal("A02", Scalar("SELECT TableID FROM TBCheckIn WHERE InputID='" + inputID + "'"));
            Assert.Equal("A01", Scalar("SELECT FromTable FROM TBTableChange WHERE ToTable='A02'"));
        }

        [Theory]
        [InlineData("0001|123", "管理员")]
        [InlineData("0001|999", "\u3000")]
        public void LoginCheckAnswersTheStaffName(string login, string reply)
        {
            Assert.Equal(reply, Terminal.Send("G0003" + login));
        }

        [Theory]
        [InlineData("C001", "0", "00000000", "张三↑10000001↑50.0↑10.0↑123456")]
        [InlineData("C001", "0", "20991231", "张三↑10000001↑50.0↑10.0↑123456")]
        [InlineData("C001", "0", "20200101", "2")]
        [InlineData("C001", "1", "20991231", "1")]
        [InlineData("C999", "0", "00000000", "0")]
        public void MemberLookupAnswersTheCardOrWhyNot(string card, string stopped, string expiry, string reply)
        {
            DataRow m = cloud.Member("10000001", "C001", "13900000001", "123456", "50");
            m["IsUse"] = stopped;
            m["EndDate"] = expiry;

            Assert.Equal(reply, Terminal.Send("C0001" + card));
        }

        [Fact]
        public void AppCheckoutSettlesTheBillAndPrintsTheReceipt()
        {
            FrontDeskOnNetworkPrinter();
            // no table, 2 × 1001 = 36 paid in cash (settle type 4) by staff 0001
            string[] order = new string[23];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = "0";
            }
            order[0] = "";
            order[1] = order[2] = order[3] = "36";
            order[4] = order[6] = order[7] = order[10] = order[11] = order[17] = order[18] = order[19] = order[21] = "";
            order[14] = "0001";
            order[15] = "4";
            order[22] = "1001︴2︴︴1﹏";
            Assert.Equal("1" + today + "0001", Terminal.Send("D0001" + string.Join("|", order)));

            List<byte[]> receipts = JobsWith("账单号：" + today + "0001");
            Assert.Single(receipts);
            Assert.True(Bytes.Contains(receipts[0], "现金支付：36.0"));
            DataTable bill = SqlHelper.ExecuteTables("SELECT IsSettle,SettleType,ReceivedCash,ConsumPrice FROM TBCheckIn WHERE InputID='" + today + "0001'");
            Assert.Equal("1", bill.Rows[0]["IsSettle"].ToString());
            Assert.Equal("4", bill.Rows[0]["SettleType"].ToString());
            Assert.Equal("36", bill.Rows[0]["ReceivedCash"].ToString());
            Assert.Equal("2", Scalar("SELECT Counts FROM TBConsumList WHERE InputID='" + today + "0001'"));
        }

        [Fact]
        public void ScanOrderOpensTheTableOnceForEachOrder()
        {
            // order≌pay type≌openID≌paid≌memo≌MenuID≡count≡memo⊥≌table~≌price≌customer
            string order = "D0002WX20240001≌货到付款≌oOPENID≌36≌≌1001≡2≡少辣⊥≌A01~≌36≌张三";

            Assert.Equal("OK", Terminal.Send(order));

            string inputID = InputIDOf("A01");
            Assert.Equal("2", Scalar("SELECT TableState FROM TBTableList WHERE TableID='A01'"));
            Assert.Equal("WX20240001", Scalar("SELECT ICCardNO FROM TBCheckIn WHERE InputID='" + inputID + "'"));
            Assert.Equal("2", Scalar("SELECT Counts FROM TBConsumList WHERE InputID='" + inputID + "' AND MenuID='1001'"));

            // the cloud sends the same order again: nothing more is written
            Assert.Equal("OK", Terminal.Send(order));
            Assert.Equal("1", Scalar("SELECT COUNT(*) FROM TBCheckIn"));
            Assert.Equal("1", Scalar("SELECT COUNT(*) FROM TBConsumList"));
        }

        [Fact]
        public void TableCheckoutSettlesTheBillFreesTheTableAndPrintsTheReceipt()
        {
            FrontDeskOnNetworkPrinter();
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");
            Terminal.Send("F0003A01|0001|1001︴2︴︴1﹏");
            string inputID = InputIDOf("A01");
            // table|price|original|paid extra|discount type|discount|coupon type|e-coupon|coupon|member?|member|card|pay by|card money|-|settle type|cash|hold
            Assert.Equal("1A01", Terminal.Send("F0005A01|36|36|0|0|0|||0|0|||0|0||0|36|0"));

            List<byte[]> receipts = JobsWith("账单号：" + inputID);
            Assert.Single(receipts);
            Assert.True(Bytes.Contains(receipts[0], "现金实收：36.0"));
            Assert.Equal("1", Scalar("SELECT IsSettle FROM TBCheckIn WHERE InputID='" + inputID + "'"));
            Assert.Equal("36", Scalar("SELECT ReceivedCash FROM TBCheckIn WHERE InputID='" + inputID + "'"));
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM TBConsumList"));
            Assert.Equal("2", Scalar("SELECT Counts FROM TBEndConsumList WHERE InputID='" + inputID + "'"));
            Assert.Equal("1", Scalar("SELECT TableState FROM TBTableList WHERE TableID='A01'"));
        }

        [Fact]
        public void HandheldOrderIsAnsweredOnTheHandheldsPort()
        {
            Assert.Equal("H00011", Terminal.Answer(5177, "H0001127.0.0.1↗A01↕1001↓2↓0↓0"));

            string inputID = InputIDOf("A01");
            Assert.Equal("2", Scalar("SELECT TableState FROM TBTableList WHERE TableID='A01'"));
            Assert.Equal("2", Scalar("SELECT Counts FROM TBConsumList WHERE InputID='" + inputID + "' AND MenuID='1001'"));

            // a table that does not exist is answered 0
            Assert.Equal("H00010", Terminal.Answer(5177, "H0001127.0.0.1↗Z99↕1001↓2↓0↓0"));
        }

        [Fact]
        public void KitchenDisplayGetsTheDishesStillToCook()
        {
            Terminal.Send("F0002A01↑2位↑0↑0001↑1");
            Terminal.Send("F0003A01|0001|1001︴2︴少辣︴1﹏");
            string inputID = InputIDOf("A01");

            string reply = Terminal.Answer(5175, "H00050127.0.0.1≌");

            string[] dish = reply.Substring(5).Split('≌');
            Assert.StartsWith("H0005", reply);
            Assert.Equal(inputID + "1", dish[0]);
            Assert.Equal("A01", dish[1]);
            Assert.Equal("宫保鸡丁", dish[2]);
            Assert.Equal("2", dish[6]);
            Assert.Equal("少辣", dish[7]);
        }

        [Fact]
        public void OvertimeReportPrintsOnTheNamedPrinter()
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBDelivery (DeliveryID,Name0,Prints,Print_tp,Paper_tp,Print_cnt) VALUES ('1','传菜','127.0.0.1',1,0,1)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBMenuTime (TableID,MenuName,Counts,TimeXia,TimeHua) VALUES ('A01','宫保鸡丁',2,'" + DateTime.Now.ToString("yyyy-MM-01 12:00:00") + "','" + DateTime.Now.ToString("yyyy-MM-01 12:40:00") + "')");
            Assert.Equal("", Terminal.Send("H00090" + DateTime.Now.ToString("yyyyMM") + "≌127.0.0.1"));

            List<byte[]> reports = JobsWith("厨房超时报表");
            Assert.Single(reports);
            Assert.True(Bytes.Contains(reports[0], "宫保鸡丁   2"));
        }

        [Fact]
        public void UnknownCommandGetsNoReply()
        {
            Assert.Equal("", Terminal.Send("Z9999"));
        }

        [Fact]
        public void KitchenNoticeNeedsTheNetworkEdition()
        {
            Assert.Equal("因未申请网络认证，不能使用此功能！", Terminal.Send("B0003A01↑快点上菜↑1001=1↓"));

            Assert.Empty(printer.Jobs());
        }
    }
}
