using System;
using System.Data;
using TortaVo.Common.Function;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 账单、消费明细的 SQL 语句与库存处理（参数名由各调用处的 GPParameter 决定）
    /// </summary>
    public partial class BaseForm
    {
        // 公共类
        protected GlovalFunction gf = new GlovalFunction();

        /// <summary>
        /// 新建账单（TBCheckIn）
        /// </summary>
        public string GetInserTBCheckInQuery()
        {
            // Column list and VALUES list must stay in the same order, 48 entries each. Every
            // @name has to match a GPParameter name the caller supplies.
            strCom = "INSERT INTO TBCheckIn ";
            strCom += "(InputID,CheckInFlag,TableID,GuestCount,GuestName,StrTime,StrWorkTime,StrUserID,StrPlaceID,StrCounterID,StrOrderID,GroupID,ConsumPrice,BaseConsume,Service,Rate,SumShould,CardDisCount,DisCountType,DisCountCard,PointCard,PointNum,SuiyiDisCount,DJDisCount,ReceivedCard,MenberID,CardID,ReceivedTicket,ReceivedIC,ICCardNO,ReceivedCredit,CompanyID,IsSettle,SettleType,ReceivedCash,SumCost,MPrice,Memos,EndTime,EndWorkTime,EndUserID,EndPlaceID,EndCounterID,EndOrderID,Invoice,Deposit,FanDate,InputIDP)";
            strCom += "VALUES";
            strCom += "(@InputID,@CheckInFlag,@TableID,@GuestCount,@GuestName,@StrTime,@StrWorkTime,@StrUserID,@StrPlaceID,@StrCounterID,@StrOrderID,@GroupID,@ConsumPrice,@BaseConsume,@Service,@Rate,@SumShould,@CardDisCount,@DisCountType,@DisCountCard,@PointCard,@PointNum,@SuiyiDisCount,@DJDisCount,@ReceivedCard,@MenberID,@CardID,@ReceivedTicket,@ReceivedIC,@ICCardNO,@ReceivedCredit,@CompanyID,@IsSettle,@SettleType,@ReceivedCash,@SumCost,@MPrice,@Memos,@EndTime,@EndWorkTime,@EndUserID,@EndPlaceID,@EndCounterID,@EndOrderID,@Invoice,@Deposit,@FanDate,@InputIDP)";
            return strCom;
        }

        /// <summary>
        /// 结账时更新账单（TBCheckIn）
        /// </summary>
        public string GetUpdateTBCheckInQuery()
        {
            // Only settlement fields change. Opening fields such as TableID, GuestCount, Str*,
            // Rate, Invoice, Deposit and InputIDP keep their insert-time values.
            strCom = "UPDATE TBCheckIn SET ";
            strCom += "ConsumPrice=@ConsumPrice,BaseConsume=@BaseConsume,Service=@Service,SumShould=@SumShould,CardDisCount=@CardDisCount,DisCountType=@DisCountType,DisCountCard=@DisCountCard,PointCard=@PointCard,PointNum=@PointNum,SuiyiDisCount=@SuiyiDisCount,DJDisCount=@DJDisCount,ReceivedCard=@ReceivedCard,MenberID=@MenberID,CardID=@CardID,ReceivedTicket=@ReceivedTicket,ReceivedIC=@ReceivedIC,ICCardNO=@ICCardNO,ReceivedCredit=@ReceivedCredit,CompanyID=@CompanyID,IsSettle=@IsSettle,SettleType=@SettleType,ReceivedCash=@ReceivedCash,SumCost=@SumCost,MPrice=@MPrice,Memos=@Memos,EndTime=@EndTime,EndWorkTime=@EndWorkTime,EndUserID=@EndUserID,EndPlaceID=@EndPlaceID,EndCounterID=@EndCounterID,EndOrderID=@EndOrderID";
            // Every row with this InputID is updated.
            strCom += " WHERE InputID=@InputID";
            return strCom;
        }

        /// <summary>
        /// 新增消费明细（TBConsumList），UpState 为 0
        /// </summary>
        public string GetInsertTBConsumList()
        {
            // 23 columns but only 22 parameters, because UpState is the literal 0 at the end of
            // VALUES.
            strCom = "INSERT INTO TBConsumList ";
            strCom += "(InputID,OrderNo,MenuID,SPrice,CPrice,MPrice,Rate,BuyTime,BuyFlag,TargetID,BuyType,Counts,CountFlag,InUser,TerminalID,Memos,PlaceID,MenuType,UnitID,ClassID,MenuName,States,UpState)";
            strCom += "VALUES";
            strCom += "(@InputID,@OrderNo,@MenuID,@SPrice,@CPrice,@MPrice,@Rate,@BuyTime,@BuyFlag,@TargetID,@BuyType,@Counts,@CountFlag,@InUser,@TerminalID,@Memos,@PlaceID,@MenuType,@UnitID,@ClassID,@MenuName,@States,0)";
            return strCom;
        }

        /// <summary>
        /// Builds the insert for TBEndConsumList and also leaves it in the shared strCom field. The
        /// parameter names must match the 23 that QingTai supplies. UpState is always written as 0.
        /// </summary>
        public string GetInsertTBEndConsumList()
        {
            strCom = "INSERT INTO TBEndConsumList ";
            // Unlike TBConsumList, this table adds ZPrice and SettleType and has no States column.
            strCom += "(InputID,";
            strCom += "OrderNo,";
            strCom += "MenuID,";
            strCom += "SPrice,";
            strCom += "ZPrice,";
            strCom += "CPrice,";
            strCom += "MPrice,";
            strCom += "Rate,";
            strCom += "BuyTime,";
            strCom += "BuyFlag,";
            strCom += "TargetID,";
            strCom += "BuyType,";
            strCom += "Counts,";
            strCom += "CountFlag,";
            strCom += "InUser,";
            strCom += "TerminalID,";
            strCom += "Memos,";
            strCom += "PlaceID,";
            strCom += "MenuType,";
            strCom += "UnitID,";
            strCom += "ClassID,";
            strCom += "SettleType,";
            strCom += "MenuName,";
            strCom += "UpState)";
            strCom += "VALUES";
            strCom += "(@InputID,";
            strCom += "@OrderNo,";
            strCom += "@MenuID,";
            strCom += "@SPrice,";
            strCom += "@ZPrice,";
            strCom += "@CPrice,";
            strCom += "@MPrice,";
            strCom += "@Rate,";
            strCom += "@BuyTime,";
            strCom += "@BuyFlag,";
            strCom += "@TargetID,";
            strCom += "@BuyType,";
            strCom += "@Counts,";
            strCom += "@CountFlag,";
            strCom += "@InUser,";
            strCom += "@TerminalID,";
            strCom += "@Memos,";
            strCom += "@PlaceID,";
            strCom += "@MenuType,";
            strCom += "@UnitID,";
            strCom += "@ClassID,";
            strCom += "@SettleType,";
            strCom += "@MenuName,";
            // This literal pairs with UpState, so it must stay last in both lists.
            strCom += "0)";
            return strCom;
        }

        /// <summary>
        /// 售卖库存：isStock 为 1 时按 count×flag 减少菜品库存（TBMenuList.Stock），
        /// 再按 TBMenuGoods 减少原材料库存
        /// </summary>
        public void SetStockInfo(string menuID, decimal count, int flag, int isStock)
        {
            // Both the dish update and the raw-material updates run in one transaction. Commit is
            // reached only if every update returned without an exception.
            using (GPConnection conn = new GPConnection())
            using (GPTransaction tran = new GPTransaction(conn))
            {
                SetStockInfo(tran, menuID, count, flag, isStock);
                tran.Commit();
            }
        }

        /// <summary>
        /// Overwrites the shared strCom field, so a query a caller built earlier is lost after this
        /// call.
        /// </summary>
        public void SetStockInfo(GPTransaction tran, string menuID, decimal count, int flag, int isStock)
        {
            // The same statement serves raw materials, because materials are also TBMenuList rows
            // keyed by MenuID. A negative flag raises stock: count 2, flag -1 gives Stock-(-2), so
            // 2 is added back.
            strCom = "UPDATE TBMenuList SET Stock=Stock-@Stock WHERE MenuID=@MenuID";
            // isStock gates only the dish's own row. The raw-material loop below runs whatever
            // isStock is.
            if (isStock == 1)
            {
                SqlHelper.ExecuteNonQuery(tran, strCom, new GPParameter("@MenuID", menuID), new GPParameter("@Stock", count * flag));
            }
            // Only materials whose own TBMenuList row has IsStock=1 are returned. A dish with no
            // TBMenuGoods rows changes no material.
            DataTable dt = SqlHelper.ExecuteTables("SELECT GoodsID,Nums FROM TBMenuGoods WHERE MenuID=@MenuID AND GoodsID IN (SELECT MenuID FROM TBMenuList WHERE IsStock=1)", new GPParameter("@MenuID", menuID));
            foreach (DataRow dr in dt.Rows)
            {
                // Per-material amount is Nums×count×flag. For example, Nums 0.5, count 2 and flag
                // 1 take 1 off that material.
                SqlHelper.ExecuteNonQuery(tran, strCom, new GPParameter("@MenuID", dr["GoodsID"].ToString()), new GPParameter("@Stock", Convert.ToDecimal(dr["Nums"]) * count * flag));
            }
        }
    }
}
