/*
 * Handles dine-in order requests and a settlement path against the TBCheckIn, TBConsumList and
 * TBTableList tables. Request strings are split on '|', '﹏' and '︴' into a table ID and dish
 * entries. AddZhengcanConsum and DelZhengcanConsum turn those entries into consumption rows for
 * the table's current InputID, adjust stock and change the table Amount. ZengZhengcanConsum
 * re-flags rows that are already counted to BuyFlag 3. Combo dishes (ClassID 2) are expanded
 * through TBMenuCompose into sub-dish rows, which adjust stock and go to the kitchen print.
 * ZanshiJiezhang moves a check-in and its dishes to a new daily InputID inside the caller's
 * transaction, and each method reuses the strCom field as its scratch command text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Sockets;
using System.Linq;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using System.Drawing.Printing;
using System.Management;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using System.Globalization;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 暂时停业结账 ZanshiJiezhang
        /// <summary>
        /// 结账设计思路：
        /// 1.生成结账信息
        /// 2.增加账单信息
        /// 3.删除备份消费菜品
        /// 4.更新台位状态
        /// </summary>
        /// <param name="paramO"></param>
        private void ZanshiJiezhang(GPTransaction dbTrans, DateTime inTime, GPParameter[] paramO, string type)
        {
            // The caller supplies dbTrans, and every write here goes through it. This method never
            // commits or rolls it back, and any exception propagates to the caller. The reads (the
            // MAX lookup, the original check-in row and its consumption rows) are issued without
            // dbTrans.
            try
            {
                #region 获取结账信息
                // Finds the largest InputID whose first eight characters equal inTime as yyyyMMdd,
                // so settlement InputIDs are numbered per day with a four-digit suffix.
                strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
                string InputID = SqlHelper.ExecuteScalar(strCom).ToString();


                GPParameter[] pam = new GPParameter[48];

                // MAX over no rows yields DBNull, whose ToString is empty, so the first InputID of
                // the day gets the suffix 0001.
                if (InputID == "")
                {
                    pam[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + "0001");
                }
                else
                {
                    // Otherwise the last four digits are incremented, so a day whose largest
                    // InputID ends in 0007 yields one ending in 0008. The new ID is read back into
                    // InputID because it keys the copied consumption rows below.
                    pam[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd")
                         + Convert.ToInt32(Convert.ToInt32(InputID.Substring(8, 4)) + 1).ToString("0000"));
                }
                InputID = pam[0].getVal().ToString();
                // paramO[0] holds the InputID being settled. Its TBCheckIn row supplies the table,
                // guest, opening, rate and deposit fields copied into the new record, and Rows[0]
                // throws if that row does not exist.
                DataTable dtIn = SqlHelper.ExecuteTables("select * from tbcheckIn where inputID = '"
                    + EscapeSqlText(paramO[0].getVal().ToString()) + "'");

                pam[1] = new GPParameter("@CheckInFlag", dtIn.Rows[0]["CheckInFlag"].ToString());
                pam[2] = new GPParameter("@TableID", dtIn.Rows[0]["TableID"].ToString());
                pam[3] = new GPParameter("@GuestCount", dtIn.Rows[0]["GuestCount"].ToString());
                pam[4] = new GPParameter("@GuestName", dtIn.Rows[0]["GuestName"].ToString());
                // StrTime is parsed and rewritten as yyyy-MM-dd HH:mm:ss text; each BuyTime below
                // gets the same treatment.
                pam[5] = new GPParameter("@StrTime", Convert.ToDateTime(dtIn.Rows[0]["StrTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                pam[6] = new GPParameter("@StrWorkTime", dtIn.Rows[0]["StrWorkTime"].ToString());
                pam[7] = new GPParameter("@StrUserID", dtIn.Rows[0]["StrUserID"].ToString());
                pam[8] = new GPParameter("@StrPlaceID", dtIn.Rows[0]["StrPlaceID"].ToString());
                pam[9] = new GPParameter("@StrCounterID", dtIn.Rows[0]["StrCounterID"].ToString());
                pam[10] = new GPParameter("@StrOrderID", dtIn.Rows[0]["StrOrderID"].ToString());
                pam[11] = new GPParameter("@GroupID", dtIn.Rows[0]["GroupID"].ToString());
                    // paramO[1] to paramO[3] fill pam[12] to pam[14]. From @SumShould on, pam[k]
                    // takes paramO[k-12], except that @EndTime uses inTime (so paramO[26] is never
                    // read) and @Deposit comes from the original row.
                    pam[12] = new GPParameter("@ConsumPrice", paramO[1].getVal().ToString());
                    pam[13] = new GPParameter("@BaseConsume", paramO[2].getVal().ToString());
                    pam[14] = new GPParameter("@Service", paramO[3].getVal().ToString());

                pam[15] = new GPParameter("@Rate", dtIn.Rows[0]["Rate"].ToString());
                pam[16] = new GPParameter("@SumShould", paramO[4].getVal().ToString());
                pam[17] = new GPParameter("@CardDisCount", paramO[5].getVal().ToString());
                pam[18] = new GPParameter("@DisCountType", paramO[6].getVal().ToString());
                pam[19] = new GPParameter("@DisCountCard", paramO[7].getVal().ToString());
                pam[20] = new GPParameter("@PointCard", paramO[8].getVal().ToString());
                pam[21] = new GPParameter("@PointNum", paramO[9].getVal().ToString());
                pam[22] = new GPParameter("@SuiyiDisCount", paramO[10].getVal().ToString());
                pam[23] = new GPParameter("@DJDisCount", paramO[11].getVal().ToString());
                pam[24] = new GPParameter("@ReceivedCard", paramO[12].getVal().ToString());
                pam[25] = new GPParameter("@MenberID", paramO[13].getVal().ToString());
                pam[26] = new GPParameter("@CardID", paramO[14].getVal().ToString());
                pam[27] = new GPParameter("@ReceivedTicket", paramO[15].getVal().ToString());
                pam[28] = new GPParameter("@ReceivedIC", paramO[16].getVal().ToString());
                pam[29] = new GPParameter("@ICCardNO", paramO[17].getVal().ToString());
                pam[30] = new GPParameter("@ReceivedCredit", paramO[18].getVal().ToString());
                pam[31] = new GPParameter("@CompanyID", paramO[19].getVal().ToString());
                pam[32] = new GPParameter("@IsSettle", paramO[20].getVal().ToString());
                pam[33] = new GPParameter("@SettleType", paramO[21].getVal().ToString());
                pam[34] = new GPParameter("@ReceivedCash", paramO[22].getVal().ToString());
                pam[35] = new GPParameter("@SumCost", paramO[23].getVal().ToString());
                pam[36] = new GPParameter("@MPrice", paramO[24].getVal().ToString());
                pam[37] = new GPParameter("@Memos", paramO[25].getVal().ToString());
                pam[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                pam[39] = new GPParameter("@EndWorkTime", paramO[27].getVal().ToString());
                pam[40] = new GPParameter("@EndUserID", paramO[28].getVal().ToString());
                pam[41] = new GPParameter("@EndPlaceID", paramO[29].getVal().ToString());
                pam[42] = new GPParameter("@EndCounterID", paramO[30].getVal().ToString());
                pam[43] = new GPParameter("@EndOrderID", paramO[31].getVal().ToString());
                pam[44] = new GPParameter("@Invoice", paramO[32].getVal().ToString());
                pam[45] = new GPParameter("@Deposit", dtIn.Rows[0]["Deposit"].ToString());
                pam[46] = new GPParameter("@FanDate", "1900-01-01");
                // @InputIDP stores the settled InputID, which ties the new record back to the
                // original one.
                pam[47] = new GPParameter("@InputIDP", paramO[0].getVal().ToString());
                #endregion

                // The new record is inserted before the original is changed. The original check-in
                // row is kept, with Deposit zeroed and UpState set to 0, so the deposit amount
                // survives only on the new record.
                SqlHelper.ExecuteNonQuery(dbTrans, GetInserTBCheckInQuery(), pam);
                SqlHelper.ExecuteNonQuery(dbTrans, "update TBCheckIn SET Deposit=0,UpState=0 where  inputID = '"
                    + EscapeSqlText(paramO[0].getVal().ToString()) + "'");
                // 2.增加账单信息
                DataTable dt = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList WHERE InputID='" +
                   EscapeSqlText(paramO[0].getVal().ToString()) + "'");
                // Each consumption row of the original InputID is copied under the new InputID
                // with its OrderNo unchanged. @ZPrice is filled from SPrice and @SettleType from
                // the type argument. With no rows, nothing is copied and the delete that follows
                // removes nothing.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    pam = new GPParameter[23];
                    pam[0] = new GPParameter("@InputID", InputID);
                    pam[1] = new GPParameter("@OrderNo", dt.Rows[i]["OrderNo"].ToString());
                    pam[2] = new GPParameter("@MenuID", dt.Rows[i]["MenuID"].ToString());
                    pam[3] = new GPParameter("@SPrice", dt.Rows[i]["SPrice"].ToString());
                    pam[4] = new GPParameter("@ZPrice", dt.Rows[i]["SPrice"].ToString());
                    pam[5] = new GPParameter("@CPrice", dt.Rows[i]["CPrice"].ToString());
                    pam[6] = new GPParameter("@MPrice", dt.Rows[i]["MPrice"].ToString());
                    pam[7] = new GPParameter("@Rate", dt.Rows[i]["Rate"].ToString());
                    pam[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dt.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    pam[9] = new GPParameter("@BuyFlag", dt.Rows[i]["BuyFlag"].ToString());
                    pam[10] = new GPParameter("@TargetID", dt.Rows[i]["TargetID"].ToString());
                    pam[11] = new GPParameter("@BuyType", dt.Rows[i]["BuyType"].ToString());
                    pam[12] = new GPParameter("@Counts", dt.Rows[i]["Counts"].ToString());
                    pam[13] = new GPParameter("@CountFlag", dt.Rows[i]["CountFlag"].ToString());
                    pam[14] = new GPParameter("@InUser", dt.Rows[i]["InUser"].ToString());
                    pam[15] = new GPParameter("@TerminalID", dt.Rows[i]["TerminalID"].ToString());
                    pam[16] = new GPParameter("@Memos", dt.Rows[i]["Memos"].ToString());
                    pam[17] = new GPParameter("@PlaceID", dt.Rows[i]["PlaceID"].ToString());
                    pam[18] = new GPParameter("@MenuType", dt.Rows[i]["MenuType"].ToString());
                    pam[19] = new GPParameter("@UnitID", dt.Rows[i]["UnitID"].ToString());
                    pam[20] = new GPParameter("@ClassID", dt.Rows[i]["ClassID"].ToString());
                    pam[21] = new GPParameter("@SettleType", type);
                    pam[22] = new GPParameter("@MenuName", dt.Rows[i]["MenuName"].ToString());

                    SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBEndConsumList(), pam);
                }
                // 3.删除备份消费菜品
                SqlHelper.ExecuteNonQuery(dbTrans, "DELETE FROM TBConsumList WHERE InputID='" +
                    EscapeSqlText(paramO[0].getVal().ToString()) + "'");
                // 4.更新台位状态
                pam = new GPParameter[4];
                pam[0] = new GPParameter("@TableID", dtIn.Rows[0]["TableID"].ToString());
                // The table ends in state 5 with Amount and Deposit cleared, whatever they held
                // before.
                pam[1] = new GPParameter("@TableState", 5);
                pam[2] = new GPParameter("@Amount", "0");
                pam[3] = new GPParameter("@Deposit", "0");
                strCom = "UPDATE TBTableList SET TableState=@TableState,Amount=@Amount,Deposit=@Deposit WHERE TableID=@TableID";

                SqlHelper.ExecuteNonQuery(dbTrans, strCom, pam);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        #endregion
        #region 增正餐厨房点菜
        /// <summary>
        /// Converts already counted portions of one dish to BuyFlag 3 and CountFlag 0 and lowers
        /// the table Amount by SPrice × count. Pra[0] is the table ID and Pra[2] the dish list;
        /// only the first entry is read, as MenuID and count. It returns "OK" or an error message,
        /// and an unknown MenuID returns "OK" without any write. None of its writes share a
        /// transaction.
        /// </summary>
        private string ZengZhengcanConsum(string prm)
        {
            String[] Pra = prm.Split('|');
            String[] list = Pra[2].Split('﹏');
            String[] item = list[0].Split('︴');
            Double chrAmount = Convert.ToDouble(item[1]);
            object SPrice = SqlHelper.ExecuteScalar("select SPrice from ViewMenuList where MenuID='" + EscapeSqlText(item[0]) + "'");
            if (SPrice != null)
            {
                // Sums the counted rows (CountFlag=1) of this dish under the InputID the table
                // currently holds. A request larger than that sum, or a dish with no such rows, is
                // refused before anything is written, and this check is also what lets the loop
                // below end.
                object leftCounts = SqlHelper.ExecuteScalar("SELECT SUM(Counts) from TBConsumList where MenuID='" + EscapeSqlText(item[0]) + "' and CountFlag=1 and InputID in (select InputID from TBTableList where TableID='" + EscapeSqlText(Pra[0]) + "')");
                if (leftCounts is DBNull || leftCounts == null || Convert.ToDouble(leftCounts) < chrAmount)
                {
                    return "菜品数量有误";
                }
                GPParameter[] pam = new GPParameter[2];
                // The amount comes off before any row changes: 2 portions at SPrice 18 subtract
                // 36.
                pam[0] = new GPParameter("@Amount", Convert.ToDouble(SPrice) * Convert.ToDouble(item[1]));
                pam[1] = new GPParameter("@TableID", Pra[0]);
                strCom = "UPDATE TBTableList SET Amount=Amount-@Amount WHERE TableID=@TableID";
                SqlHelper.ExecuteNonQuery(strCom, pam);
                // Each pass reloads the counted rows, because rows flagged in earlier passes drop
                // out of this set.
                while (true)
                {
                    string sql = "SELECT * from TBConsumList where MenuID='" + EscapeSqlText(item[0]) + "' and CountFlag=1 and InputID in (select InputID from TBTableList where TableID='" + EscapeSqlText(Pra[0]) + "')";

                    DataTable dtCon = SqlHelper.ExecuteTables(sql);

                    // A row whose Counts equals the remaining amount is flagged whole, and that
                    // finishes the request.
                    DataRow[] rows = dtCon.Select("Counts=" + chrAmount.ToString());
                    if (rows.Length > 0)
                    {
                        SqlHelper.ExecuteNonQuery("update TBConsumList set BuyFlag=3,CountFlag=0,UpState=0 where InputID='"
                            + rows[0]["InputID"].ToString() + "' and OrderNo=" + rows[0]["OrderNo"].ToString());
                        return "OK";
                    }
                    // Otherwise a larger row is split. The stored row keeps the requested count
                    // and is flagged, while a copy holding the remainder stays counted under a new
                    // OrderNo. Example: a row of 5 with 2 requested becomes a flagged row of 2
                    // plus a counted row of 3.
                    rows = dtCon.Select("Counts>" + chrAmount.ToString());
                    if (rows.Length > 0)
                    {

                        SqlHelper.ExecuteNonQuery("update TBConsumList set Counts='" + chrAmount.ToString() + "',BuyFlag=3,CountFlag=0,UpState=0 where InputID='"
                            + rows[0]["InputID"].ToString() + "' and OrderNo=" + rows[0]["OrderNo"].ToString());
                        strCom = "SELECT MAX(OrderNo) FROM TBConsumList WHERE InputID='" + rows[0]["InputID"].ToString() + "'";
                        int OrderNo = 1;

                        // SPrice is reused here to hold MAX(OrderNo) of the same InputID. The
                        // remainder row takes the next number, or 1 when the lookup is empty.
                        SPrice = SqlHelper.ExecuteScalar(strCom);
                        if (SPrice is DBNull || SPrice == null)
                        {
                            OrderNo = 1;
                        }
                        else
                        {
                            OrderNo = Convert.ToInt32(SPrice) + 1;
                        }
                        // Only the in-memory row is edited here to feed the insert. BuyFlag and
                        // CountFlag keep their loaded values, so the remainder row stays counted.
                        rows[0]["Counts"] = Convert.ToDouble(rows[0]["Counts"]) - chrAmount;
                        rows[0]["OrderNo"] = OrderNo.ToString();
                        InsertConsum(rows[0]);
                        return "OK";
                    }
                    // No row is equal to or larger than the request here, so the first row is
                    // flagged whole and its count is carried into the next pass. Example: rows of
                    // 2 and 2, request 3: the first row is flagged, 1 remains, and the next pass
                    // splits the second row into 1 flagged and 1 counted. A request that exceeds
                    // all matching rows is refused before any write, so dtCon is not empty here.
                    // None of this runs in a transaction.
                    SqlHelper.ExecuteNonQuery("update TBConsumList set BuyFlag=3,CountFlag=0,UpState=0 where InputID='"
                         + dtCon.Rows[0]["InputID"].ToString() + "' and OrderNo=" + dtCon.Rows[0]["OrderNo"].ToString());
                    // The flagged row's whole count comes off the amount that still has to be
                    // flagged before the next pass.
                    chrAmount -= Convert.ToDouble(dtCon.Rows[0]["Counts"]);

                }


            }
            // Reached only when the SPrice lookup returns null.
            return "OK";
        }
        #endregion
        /// <summary>
        ///插入本地数据库
        /// </summary>
        /// <param name="dr"></param>
        private void InsertConsum(DataRow dr)
        {
            try
            {
                // Writes one row through the GetInsertTBConsumList command, outside any
                // transaction. dr must carry every column read here, including States and BuyTime,
                // as rows loaded by SELECT * from TBConsumList do. A missing column throws, and
                // the exception is rethrown.
                GPParameter[] pam = new GPParameter[22];
                pam[0] = new GPParameter("@InputID", dr["InputID"].ToString());
                pam[1] = new GPParameter("@OrderNo", dr["OrderNo"].ToString());
                pam[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                pam[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
                pam[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                pam[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                pam[6] = new GPParameter("@Rate", dr["Rate"].ToString());
                // BuyTime is converted to DateTime and rewritten as yyyy-MM-dd HH:mm:ss text
                // before insertion.
                pam[7] = new GPParameter("@BuyTime", Convert.ToDateTime(dr["BuyTime"]).ToString("yyyy-MM-dd HH:mm:ss"));
                pam[8] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                pam[9] = new GPParameter("@TargetID", dr["TargetID"].ToString());
                pam[10] = new GPParameter("@BuyType", dr["BuyType"].ToString());
                pam[11] = new GPParameter("@Counts", dr["Counts"].ToString());
                pam[12] = new GPParameter("@CountFlag", dr["CountFlag"].ToString());
                pam[13] = new GPParameter("@States", dr["States"].ToString());
                pam[14] = new GPParameter("@InUser", dr["InUser"].ToString());
                pam[15] = new GPParameter("@TerminalID", dr["TerminalID"].ToString());
                pam[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                pam[17] = new GPParameter("@PlaceID", dr["PlaceID"].ToString());
                pam[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                pam[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                pam[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                pam[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());

                SqlHelper.ExecuteNonQuery(GetInsertTBConsumList(), pam);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }


        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, turning a'b
        /// into a''b. Null becomes an empty string rather than throwing.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the text as a decimal in the invariant culture and prints it back, so the text
        /// spliced into SQL is always a number with '.' as separator. Non-numeric text throws
        /// FormatException before any query runs, and null gives 0. Example: "2.50" stays "2.50".
        /// </summary>
        private static string SqlNumber(string value)
        {
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        #region 删除正餐厨房点菜的菜品
        /// <summary>
        /// 删除正餐厨房的点菜
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        private string DelZhengcanConsum(string prm)
        {

            // Records returned dishes for a table. Pra[0] is the table ID, Pra[1] is passed on to
            // InsertConsum, and Pra[2] is the dish list. Each dish becomes a BuyFlag 2 row, stock
            // moves with direction -1, and the table Amount falls by the counted price. All writes
            // share one transaction, which is committed after the kitchen print call.
            String[] Pra = prm.Split('|');

            String[] list = Pra[2].Split('﹏');

            DataTable dtAdd = new DataTable();//存入的菜品信息
            decimal douSPriceAndCounts = 0;//点菜金额
            decimal douSPrice = 0;//优惠后的点菜金额

            DateTime inTime = DateTime.Now;//点菜时间

            // The list is split on '﹏' and its last segment is skipped, so entries are expected to
            // end with the separator. Each entry holds MenuID, count, memo and CountFlag,
            // separated by '︴'.
            for (int i = 0; i < list.Length - 1; i++)
            {

                String[] item = list[i].Split('︴');

                // Count and CountFlag pass through SqlNumber because they are spliced into the
                // SELECT as numbers. Price is SPrice × count × CountFlag, so an entry with
                // CountFlag 0 contributes nothing to the amount.
                string counts = SqlNumber(item[1]);
                string countFlag = SqlNumber(item[3]);
                // Returns a dish only if it is on sale, not stopped, has UseYn 0 and has a ClassID
                // other than 1 or 3. OrderNo is the entry's 1-based position and MenuType is taken
                // from IsCompo.
                DataTable dtMenu =
                    SqlHelper.ExecuteTables("SELECT 1 States,MenuID , MenuName0 MenuName,SPrice ," +
                    counts + " Counts,SPrice*" + counts + " * " + countFlag + " Price,2 BuyFlag,'退单' BuyFlagName,UnitName0 UnitName," +
                    "ClassName0 ClassName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' InDate,'" + EscapeSqlText(list[1]) +
                    "' InUser,UnitID,ClassID,CPrice,MPrice,Rate,PlaceID,1 InFlag,'" + EscapeSqlText(item[2]) + "' Memos,'' TargetID," +
                    (i + 1) + " OrderNo,IsStock,IsCompo MenuType," + countFlag +
                    " CountFlag,IsDiscount,IsSale IsGuqing  FROM ViewMenuList WHERE MenuID='" +
                    EscapeSqlText(item[0]) + "' AND ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0  ORDER BY OrderID");

                // Any unmatched entry aborts the whole request before anything is written.
                if (dtMenu.Rows.Count == 0)
                {
                    return "菜品信息有误，点菜失败";
                }

                if (dtMenu.Rows[0]["IsGuqing"].ToString() == "0")
                {
                    return dtMenu.Rows[0]["MenuName"].ToString() + "停售，点菜失败";
                }

                douSPriceAndCounts += Convert.ToDecimal(dtMenu.Rows[0]["CPrice"]) * Convert.ToDecimal(dtMenu.Rows[0]["Counts"]);//计算本次点菜的总价
                // douSPrice accumulates the negative of each Price and is later added to the table
                // Amount. Example: 2 portions at SPrice 18 with CountFlag 1 give Price 36, so
                // Amount falls by 36.
                douSPrice -= Convert.ToDecimal(dtMenu.Rows[0]["Price"]);

                // The first result is copied so that dtAdd takes its columns. Later results are
                // merged in, and because there is no primary key each merge appends its row.
                if (dtAdd.Rows.Count == 0)
                {
                    dtAdd = dtMenu.Copy();
                }
                else
                {
                    dtAdd.Merge(dtMenu);
                }

                dtAdd.AcceptChanges();
            }

            //获取最大的OrderNo，从1开始插入

            string inputID = SqlHelper.ExecuteScalar("SELECT InputID FROM TBTableList WHERE TableID='" + EscapeSqlText(Pra[0]) + "'").ToString();


            // New rows continue after the largest OrderNo already stored for the table's InputID.
            // The counter starts at 0 and is incremented before each use, so the first new row
            // gets 1 when none exist.
            strCom = "SELECT MAX(OrderNo) FROM TBConsumList WHERE InputID='" + inputID + "'";
            int OrderNo = 0;

            object result = SqlHelper.ExecuteScalar(strCom);
            if (result is DBNull || result == null)
            {
                OrderNo = 0;
            }
            else
            {
                OrderNo = Convert.ToInt32(result);
            }

            DataTable ddtPrintKitchen = CreatePrintTable(2);
            DataTable ddtPrintCookAdd = CreatePrintTable(2);//即起的厨打表结构


            // Inserts, stock updates and the Amount change share dbTrans. The lookups above and
            // the sub-dish queries inside this block are read without it.
            using (GPConnection dbConn = new GPConnection())
            using (GPTransaction dbTrans = new GPTransaction(dbConn))
            {
                try
                {

                    // Work happens on a copy so that combo rows can be swapped for their
                    // sub-dishes without touching dtAdd.
                    DataTable dtAddTmp = dtAdd.Copy();

                    #region 判断是否有子菜品，若有子菜品则循环启动子菜品相应处理

                    // ClassID 2 rows are combos. Each one gets its own consumption row with the
                    // next OrderNo and is then replaced in dtAddTmp by one row per TBMenuCompose
                    // entry.
                    DataRow[] dryMain = dtAddTmp.Select("ClassID=2 AND InFlag=1");

                    DataTable dtPackSub = new DataTable();
                    if (dryMain.Length > 0)
                    {
                        for (int i = 0; i < dryMain.Length; i++)
                        {
                            OrderNo = OrderNo + 1;
                            InsertConsum(dbTrans, dryMain[i], inputID, OrderNo, inTime, -1, Pra[1], 0);

                            strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID WHERE A.MenuID='" + dryMain[i]["MenuID"].ToString() + "'";
                            dtPackSub = SqlHelper.ExecuteTables(strCom);

                            for (int j = 0; j < dtPackSub.Rows.Count; j++)
                            {
                                DataRow drNew = dtAddTmp.NewRow();
                                drNew["MenuID"] = dtPackSub.Rows[j]["SubMenuID"].ToString();
                                drNew["MenuName"] = dtPackSub.Rows[j]["MenuName"].ToString();
                                drNew["PlaceID"] = dtPackSub.Rows[j]["PlaceID"].ToString();
                                drNew["IsStock"] = dtPackSub.Rows[j]["IsStock"].ToString();
                                drNew["BuyFlagName"] = "退单";
                                drNew["Memos"] = dryMain[i]["Memos"].ToString();
                                drNew["UnitName"] = dtPackSub.Rows[j]["UnitName"].ToString();
                                drNew["MenuType"] = "1";
                                drNew["InFlag"] = "1";
                                // A sub-dish count is its composition quantity times the combo
                                // count, so Nums 3 in a combo of 2 gives 6.
                                drNew["Counts"] = Convert.ToDecimal(dtPackSub.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dryMain[i]["Counts"].ToString());
                                // Sub-dish rows take the combo's list position as OrderNo, not the
                                // number the combo was just inserted with.
                                drNew["OrderNo"] = dryMain[i]["OrderNo"].ToString();
                                dtAddTmp.Rows.Add(drNew);
                            }

                            // The combo row leaves dtAddTmp so that the loop below and the kitchen
                            // print see only its sub-dishes. dryMain is a separate array of row
                            // references, so removing rows does not disturb this loop.
                            dtAddTmp.Rows.Remove(dryMain[i]);
                        }
                    }

                    #endregion

                    // Sub-dish rows carry MenuType "1", so they skip the insert but still adjust
                    // stock. Rows with MenuType "0" get a consumption row numbered after the
                    // combos.
                    DataRow[] dtrNew = dtAddTmp.Select("InFlag=1");
                    for (int i = 0; i < dtrNew.Length; i++)
                    {
                        #region 插入点菜
                        if (dtrNew[i]["MenuType"].ToString().Trim() == "0")
                        {
                            OrderNo = OrderNo + 1;
                            InsertConsum(dbTrans, dtrNew[i], inputID, OrderNo, inTime, -1, Pra[1], 0);

                        }
                        #endregion

                        #region 每个菜品更新出品部门出品信息
                        // The third SetStockInfo argument is -1 here, the opposite of the 1 passed
                        // in AddZhengcanConsum. IsStock decides whether the last argument is 1 or
                        // 0.
                        if (dtrNew[i]["IsStock"].ToString() == "1")
                        {
                            SetStockInfo(dbTrans, dtrNew[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtrNew[i]["Counts"].ToString()),
                                -1, 1);
                        }
                        else
                        {
                            SetStockInfo(dbTrans, dtrNew[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtrNew[i]["Counts"].ToString()),
                                -1, 0);
                        }
                        #endregion
                    }

                    // The kitchen print is called inside the try before Commit, so an exception
                    // from it means Commit is never reached.
                    PrintCookAddConsumTag(dtAddTmp, false, SqlHelper.ExecuteScalar("SELECT TableName0 FROM TBTableList WHERE TableID='" + EscapeSqlText(Pra[0]) + "'").ToString(),
                        Pra[0], inputID, "即起", "");

                    #region 更新表单状态
                    GPParameter[] pam = new GPParameter[2];
                    pam[0] = new GPParameter("@Amount", douSPrice);
                    pam[1] = new GPParameter("@TableID", Pra[0]);
                    // Sets TableState to 2 and adds the negative douSPrice, which lowers Amount.
                    strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+@Amount WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery(dbTrans, strCom, pam);
                    #endregion

                    dbTrans.Commit();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return "OK";

        }
        #endregion
        #region 加正餐厨房点菜
        /// <summary>
        /// Adds ordered dishes to the table's current InputID. It uses the same prm layout and flow
        /// as DelZhengcanConsum, but stock moves with direction 1, BuyFlag is 1, or 3 for entries
        /// whose flag field is "0", and Amount rises. TableState is left unchanged. Any entry not
        /// found in ViewMenuList stops the request before any write and returns a message.
        /// </summary>
        private string AddZhengcanConsum(string prm)
        {

            String[] Pra = prm.Split('|');

            String[] list = Pra[2].Split('﹏');

            DataTable dtAdd = new DataTable();//存入的菜品信息
            decimal douSPriceAndCounts = 0;//点菜金额
            decimal douSPrice = 0;//收费菜品金额

            DateTime inTime = DateTime.Now;//点菜时间

            for (int i = 0; i < list.Length - 1; i++)
            {

                String[] item = list[i].Split('︴');

                string IsCook = "1";

                //判断是否为赠送
                string BuyFlag = "1";
                // item[3] is compared as raw text before SqlNumber runs, so only the exact string
                // "0" marks a dish as BuyFlag 3.
                if (item[3] == "0")
                {
                    BuyFlag = "3";
                }

                string counts = SqlNumber(item[1]);
                string countFlag = SqlNumber(item[3]);
                // BuyFlagName is the TBComboList text for this BuyFlag, read from the column
                // chosen by ParamInfo.LANGUAGE_FLAG.
                DataTable dtMenu =
                    SqlHelper.ExecuteTables("SELECT 1 States,MenuID , MenuName0 MenuName,SPrice ," +
                    counts + " Counts,SPrice*" + counts + " * " + countFlag + " Price," + BuyFlag + "  BuyFlag,(SELECT ItemText"
                    + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=" + BuyFlag +
                    ") BuyFlagName,UnitName0 UnitName,ClassName0 ClassName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' InDate,'" + EscapeSqlText(list[1]) +
                    "' InUser,UnitID,ClassID,CPrice,MPrice,Rate,PlaceID," + IsCook + " InFlag,'" + EscapeSqlText(item[2]) + "' Memos,'' TargetID," +
                    (i + 1) + " OrderNo,IsStock,IsCompo MenuType," + countFlag +
                    " CountFlag,IsDiscount,IsSale IsGuqing  FROM ViewMenuList WHERE MenuID='" +
                    EscapeSqlText(item[0]) + "' AND ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0  ORDER BY OrderID");

                if (dtMenu.Rows.Count == 0)
                {
                    return "菜品停售或有误";
                }

                douSPriceAndCounts += Convert.ToDecimal(dtMenu.Rows[0]["CPrice"]) * Convert.ToDecimal(dtMenu.Rows[0]["Counts"]);//计算本次点菜的总价

                // douSPrice sums list price × count of charged dishes only, and it is the only
                // amount added to the table below. Example: 2 charged dishes at 18 add 36.
                if (dtMenu.Rows[0]["BuyFlag"].ToString() != "3")
                {
                    douSPrice += Convert.ToDecimal(dtMenu.Rows[0]["SPrice"]) * Convert.ToDecimal(dtMenu.Rows[0]["Counts"]);//计算收费菜品的金额
                }

                if (dtAdd.Rows.Count == 0)
                {
                    dtAdd = dtMenu.Copy();
                }
                else
                {
                    dtAdd.Merge(dtMenu);
                }

                dtAdd.AcceptChanges();
            }

            //获取最大的OrderNo，从1开始插入

            string inputID = SqlHelper.ExecuteScalar("SELECT InputID FROM TBTableList WHERE TableID='" + EscapeSqlText(Pra[0]) + "'").ToString();


            strCom = "SELECT MAX(OrderNo) FROM TBConsumList WHERE InputID='" + inputID + "'";
            int OrderNo = 0;

            object result = SqlHelper.ExecuteScalar(strCom);
            if (result is DBNull || result == null)
            {
                OrderNo = 0;
            }
            else
            {
                OrderNo = Convert.ToInt32(result);
            }

            DataTable ddtPrintKitchen = CreatePrintTable(2);
            DataTable ddtPrintCookAdd = CreatePrintTable(2);//即起的厨打表结构


            using (GPConnection dbConn = new GPConnection())
            using (GPTransaction dbTrans = new GPTransaction(dbConn))
            {
                try
                {

                    DataTable dtAddTmp = dtAdd.Copy();

                    #region 判断是否有子菜品，若有子菜品则循环启动子菜品相应处理

                    DataRow[] dryMain = dtAddTmp.Select("ClassID=2 AND InFlag=1");

                    DataTable dtPackSub = new DataTable();
                    if (dryMain.Length > 0)
                    {
                        for (int i = 0; i < dryMain.Length; i++)
                        {
                            OrderNo = OrderNo + 1;
                            // The fourth InsertConsum argument is 0 for BuyFlag 3 combos and 1
                            // otherwise, the same rule the per-dish insert below uses.
                            if (dryMain[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, dryMain[i], inputID, OrderNo, inTime, 0, Pra[1], 0);//赠送标记0
                            }
                            else
                            {
                                InsertConsum(dbTrans, dryMain[i], inputID, OrderNo, inTime, 1, Pra[1], 0);
                            }

                            strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + dryMain[i]["MenuID"].ToString() + "'";
                            dtPackSub = SqlHelper.ExecuteTables(strCom);

                            for (int j = 0; j < dtPackSub.Rows.Count; j++)
                            {
                                DataRow drNew = dtAddTmp.NewRow();
                                drNew["MenuID"] = dtPackSub.Rows[j]["SubMenuID"].ToString();
                                drNew["MenuName"] = dtPackSub.Rows[j]["MenuName"].ToString();
                                drNew["PlaceID"] = dtPackSub.Rows[j]["PlaceID"].ToString();
                                drNew["IsStock"] = dtPackSub.Rows[j]["IsStock"].ToString();
                                // Sub-dishes inherit BuyFlag, its name and InFlag from their
                                // combo, so the contents of a BuyFlag 3 combo also print as flag
                                // 3.
                                drNew["BuyFlagName"] = dryMain[i]["BuyFlagName"].ToString();
                                drNew["BuyFlag"] = dryMain[i]["BuyFlag"].ToString();
                                drNew["Memos"] = dryMain[i]["Memos"].ToString();
                                drNew["UnitName"] = dtPackSub.Rows[j]["UnitName"].ToString();
                                drNew["MenuType"] = "1";
                                drNew["InFlag"] = dryMain[i]["InFlag"].ToString();
                                drNew["Counts"] = Convert.ToDecimal(dtPackSub.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dryMain[i]["Counts"].ToString());
                                drNew["OrderNo"] = dryMain[i]["OrderNo"].ToString();
                                dtAddTmp.Rows.Add(drNew);
                            }

                            dtAddTmp.Rows.Remove(dryMain[i]);
                        }
                    }

                    #endregion

                    DataRow[] dtrNew = dtAddTmp.Select("InFlag=1");
                    for (int i = 0; i < dtrNew.Length; i++)
                    {
                        #region 插入点菜
                        if (dtrNew[i]["MenuType"].ToString().Trim() == "0")
                        {
                            OrderNo = OrderNo + 1;
                            if (dtrNew[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, dtrNew[i], inputID, OrderNo, inTime, 0, Pra[1], 0);//赠送标记0
                            }
                            else
                            {
                                InsertConsum(dbTrans, dtrNew[i], inputID, OrderNo, inTime, 1, Pra[1], 0);
                            }
                        }
                        #endregion

                        #region 每个菜品更新出品部门出品信息
                        // Stock moves with direction 1 for every row with InFlag 1, sub-dishes
                        // included. IsStock decides whether the last argument is 1 or 0.
                        if (dtrNew[i]["IsStock"].ToString() == "1")
                        {
                            SetStockInfo(dbTrans, dtrNew[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtrNew[i]["Counts"].ToString()),
                                1, 1);
                        }
                        else
                        {
                            SetStockInfo(dbTrans, dtrNew[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtrNew[i]["Counts"].ToString()),
                                1, 0);
                        }
                        #endregion
                    }

                    PrintCookAddConsumTag(dtAddTmp, false, SqlHelper.ExecuteScalar("SELECT TableName0 FROM TBTableList WHERE TableID='" + EscapeSqlText(Pra[0]) + "'").ToString(),
                        Pra[0], inputID, "即起", "");

                    #region 更新表单状态
                    GPParameter[] pam = new GPParameter[2];
                    pam[0] = new GPParameter("@Amount", douSPrice);
                    pam[1] = new GPParameter("@TableID", Pra[0]);
                    // Unlike the return path, this update leaves TableState as it is and changes
                    // only Amount.
                    strCom = "UPDATE TBTableList SET Amount=Amount+@Amount WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery(dbTrans, strCom, pam);
                    #endregion

                    dbTrans.Commit();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return "OK";

        }
        #endregion
    }
}
