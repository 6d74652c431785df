/*
 * Adds ordered dishes to an open table, and opens a table from its booking. Both methods read
 * lookup data first. They then write consumption rows, stock changes and table fields inside one
 * GPTransaction, and send kitchen print jobs. Combo dishes are split into their TBMenuCompose
 * components: each component's quantity is Nums × the parent quantity, and stock is changed per
 * component. The InputID stored on TBTableList ties the table to its TBCheckIn and TBConsumList
 * rows. Both methods use the shared strCom field to hold SQL text.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Management;
using System.Net.Sockets;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#endregion

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 餐台操作（开台、换台、转菜品。。。）及其他方法

        /// <summary>
        /// prm is split on '|'. ps[0] is the table ID, ps[1] is the user passed to InsertConsum,
        /// and ps[2] is the item list. Every item is looked up before the transaction opens, so one
        /// unknown or stopped dish rejects the whole order with nothing written. A bad table ID or
        /// a table that is not open returns a message instead of "OK".
        /// </summary>
        private string AddZhengcanConsumPB(string prm)
        {

            string[] ps = prm.Split('|');
            string buytype="1";
            DataTable tableinfo=SqlHelper.ExecuteTables("SELECT * FROM TBTableList WHERE TableID='"+ps[0].Replace("'", "''")+"'");
            if (tableinfo.Rows.Count==0)
            {
                return "餐台号有误！";
            }
            // "2" is the open state that SetYuyueCheckIn writes to TBTableList. Any other state
            // rejects ordering before anything is read or written.
            if (tableinfo.Rows[0]["TableState"].ToString() != "2")
            {
                return "因未开台，无法点菜！";
            }
            // Items are separated by '﹏'. The loop stops at Length-1, so the segment after the
            // last separator is never read: "A﹏B﹏" gives three segments but only A and B are used.
            // Within an item, '︴' separates MenuID [0], quantity [1], memo [2] and a flag [3]. The
            // flag is used as BuyType, as CountFlag and as sendFreeFlag.
            string[] ms = ps[2].Split('﹏');
            DataTable dt = new DataTable();

            decimal sumprice = 0;
            decimal ywlPrice = 0;
            DateTime nowtime = DateTime.Now;
            // This is overwritten for every item, so after the loop it holds the last item's
            // data[3]. That one value then picks the print type for the whole order and is passed
            // to every InsertConsum call.
            int sendFreeFlag = 0;
            for (int i = 0; i < ms.Length-1; ++i)
            {
                string[] data = ms[i].Split('︴');
                sendFreeFlag = Convert.ToInt32(data[3]);
                // The quantity is parsed and written back with the invariant culture before it
                // goes into the SQL text. This makes it a plain number with a '.' separator, for
                // example "1.5". Text that is not a number throws FormatException here, before any
                // write.
                string counts = Convert.ToDecimal(data[1], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);


                // Builds each row in the shape that InsertConsum and the print step read. States
                // is fixed at 1, BuyFlag at 1 and InFlag at buytype "1". OrderNo is the item's
                // position (i+1), and MenuType comes from IsCompo. Multiplying by 1.0 keeps Counts
                // and Price decimal in SQL.
                strCom = "SELECT 1 States,MenuID , MenuName0 MenuName,SPrice ," + counts + "*1.0 Counts,SPrice*" + counts + "*1.0 Price, " + data[3] + " BuyType,1  BuyFlag,'点单' BuyFlagName,UnitName0 UnitName,ClassName0 ClassName," + "'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' InDate,'" + ms[1].Replace("'", "''") + "' InUser,UnitID,ClassID,CPrice,MPrice,Rate,PlaceID," + buytype + " InFlag," + "'" + data[2].Replace("'", "''") + "' Memos,'' TargetID," + Convert.ToString(i + 1) + " OrderNo,IsStock,IsCompo MenuType," + data[3] + " CountFlag,IsDiscount,IsSale IsGuqing ";
                // An item is found only if it is on sale, not stopped, has UseYn 0, and its class
                // is not 1 or 3. Otherwise the method returns below.
                strCom += " FROM ViewMenuList WHERE MenuID='" + data[0].Replace("'", "''") + "' AND ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0  ORDER BY OrderID";

                DataTable dt1 = SqlHelper.ExecuteTables(strCom);

                if (dt1.Rows.Count == 0)
                {
                    return "菜品停售或有误";
                }
                sumprice += Convert.ToDecimal(dt1.Rows[0]["CPrice"])*Convert.ToDecimal(dt1.Rows[0]["Counts"]);
                // BuyFlag is the literal 1 from the query, so every item adds SPrice × Counts
                // here. For example, SPrice 12 and Counts 2 add 24. This total is later added to
                // the table's Amount.
                if (dt1.Rows[0]["BuyFlag"].ToString()!="3")
                {
                    ywlPrice += Convert.ToDecimal(dt1.Rows[0]["SPrice"]) * Convert.ToDecimal(dt1.Rows[0]["Counts"]); 
                }

                // The first result is copied so that dt gets its columns. Later single-row results
                // are merged into it, and AcceptChanges leaves every row unchanged in state.
                if (dt.Rows.Count == 0)
                {
                    dt = dt1.Copy();
                }
                else
                {
                    dt.Merge(dt1);
                }
                dt.AcceptChanges();

            } 

            // The InputID set when the table was opened links the new consumption rows to that
            // check-in.
            string inputid = SqlHelper.ExecuteScalar("SELECT InputID FROM TBTableList WHERE TableID='" + ps[0].Replace("'", "''") + "'").ToString();

            
            // New rows continue numbering after the highest OrderNo already stored for this
            // InputID. When none exist, MAX returns no value, orderno stays 0 and the first new
            // row gets 1.
            strCom = "SELECT MAX(OrderNo) FROM TBConsumList WHERE InputID='" + inputid + "'";

            int orderno = 0;
            object objord = SqlHelper.ExecuteScalar(strCom);
            if (objord is DBNull || objord == null)
            {
                orderno = 0;
            }
            else
            {
                orderno = Convert.ToInt32(objord);
            }

            DataTable printCpDt = CreatePrintTable(2);
            DataTable printZbDt = CreatePrintTable(2);


            
            using (GPConnection conn = new GPConnection())
            {
                using (GPTransaction tran = new GPTransaction(conn))
                {
                    try
                    {
                        // Works on a copy, so combo rows can be replaced by their components
                        // without touching dt.
                        DataTable upDt = dt.Copy();
                        // Every row has InFlag 1, so this selects the class-2 rows. Each one is
                        // inserted once as a consumption row, its components are added to upDt,
                        // and the row itself is removed. The next loop therefore neither inserts
                        // it again nor changes its stock.
                        DataRow[] winedr = upDt.Select("ClassID=2 AND InFlag=1");
                        DataTable winedt = new DataTable();
                        if (winedr.Length > 0)
                        {
                            for (int i = 0; i < winedr.Length; ++i)
                            {
                                orderno++;

                                // The combo's own consumption row takes the next orderno.
                                this.InsertConsum(tran,winedr[i], inputid, orderno, nowtime, 1, ps[1], sendFreeFlag);
                                strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + winedr[i]["MenuID"].ToString() + "'";
                                winedt = SqlHelper.ExecuteTables(strCom);
                                
                                for (int j = 0; j < winedt.Rows.Count; ++j)
                                {
                                    // Component rows get MenuType "1". The next loop therefore
                                    // changes their stock but does not insert them as consumption
                                    // rows. They copy InFlag from the parent, so
                                    // Select("InFlag=1") picks them up.
                                    DataRow sedr = upDt.NewRow();
                                    sedr["MenuID"] = winedt.Rows[j]["SubMenuID"].ToString();

                                    sedr["MenuName"] = winedt.Rows[j]["MenuName"].ToString();
                                    sedr["PlaceID"] = winedt.Rows[j]["PlaceID"].ToString();
                                    sedr["IsStock"] = winedt.Rows[j]["IsStock"].ToString();
                                    sedr["BuyFlagName"] = winedr[i]["BuyFlagName"].ToString();
                                    sedr["BuyFlag"] = winedr[i]["BuyFlag"].ToString();
                                    sedr["Memos"] = winedr[i]["Memos"].ToString();
                                    sedr["UnitName"] = winedt.Rows[j]["UnitName"].ToString();
                                    sedr["MenuType"] = "1";
                                    sedr["InFlag"] = winedr[i]["InFlag"].ToString();
                                    // The component quantity is Nums × the parent's Counts. For
                                    // example, Nums 3 with 2 combos ordered gives 6.
                                    sedr["Counts"] = Convert.ToDecimal(winedt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(winedr[i]["Counts"].ToString());
                                    // Components share the parent's item position, not a new
                                    // orderno.
                                    sedr["OrderNo"] = winedr[i]["OrderNo"].ToString();
                                           
                                    upDt.Rows.Add(sedr);
                                }
                                // Removed only after its components are added, since they read the
                                // parent row's values.
                                upDt.Rows.Remove(winedr[i]);

                            }
                        }

                        // Holds the plain items plus the combo components; the removed combo rows
                        // are no longer there.
                        DataRow[] spdr = upDt.Select("InFlag=1");
                        for (int i = 0; i < spdr.Length; ++i)
                        {
                            // Only MenuType "0" rows, the non-combo items, get a consumption row
                            // here. Component rows are skipped for insertion.
                            if (spdr[i]["MenuType"].ToString().Trim() == "0")
                            {
                                orderno++;
                                this.InsertConsum(tran,spdr[i], inputid, orderno, nowtime, 1, ps[1], sendFreeFlag);
                                
                            }
                            // Every selected row, inserted or not, gets a stock change. The last
                            // argument is 1 when IsStock is "1" and 0 otherwise.
                            if (spdr[i]["IsStock"].ToString()=="1")
                            {
                              SetStockInfo(tran, spdr[i]["MenuID"].ToString(), Convert.ToDecimal(spdr[i]["Counts"].ToString()), 1,1);
                            }
                            else
                            {
                             SetStockInfo(tran, spdr[i]["MenuID"].ToString(), Convert.ToDecimal(spdr[i]["Counts"].ToString()), 1, 0);
                            }
                        }
                        
                        // A final item flag of 1 gives "叫起"; any other value gives "即起".
                        string printType = "即起";
                        if (sendFreeFlag == 1)
                        {
                            printType = "叫起";
                        }
                        
                        // Prints upDt, so the kitchen gets component lines in place of combo
                        // lines. The table name comes from a separate lookup.
                        PrintCookAddConsumTag(upDt, false, SqlHelper.ExecuteScalar("SELECT TableName0 FROM TBTableList WHERE TableID='" + ps[0].Replace("'", "''") + "'").ToString(), ps[0], inputid, printType,"");

                        // The table total grows by the sum found in the item loop, inside the same
                        // transaction as the inserts.
                        strCom = "UPDATE TBTableList SET Amount=Amount+" + ywlPrice.ToString() + " WHERE TableID='" + ps[0].Replace("'", "''") + "'";
                        SqlHelper.ExecuteNonQuery(tran, strCom);

                        // Printing runs before Commit, so an exception from it leaves the
                        // transaction uncommitted.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Errors go back to the caller as exceptions, not as a returned message.
                        throw ex;
                    }
                }
            }

            return "OK";
        }

        /// <summary>
        /// Opens table tid from its booking. It creates a TBCheckIn row with a new InputID and
        /// copies the booked dishes into TBConsumList. When renshu is not empty it also adds the
        /// required items per guest. It then closes the booking, marks the table open and prints.
        /// It returns "0" when the table has no booking, "OK" on success, and the exception message
        /// on any failure.
        /// </summary>
        private string SetYuyueCheckIn(string tid, string renshu,string yajin, string uid)
        {
            try
            {
                strCom = "SELECT BookingID FROM TBTableList WHERE TableID='" + (tid ?? "").Replace("'", "''") + "'";
                object oid = SqlHelper.ExecuteScalar(strCom);
                // A table without a booking returns "0" before anything is written.
                if (oid is DBNull)
                {return "0";}

                // Booked lines with their remark text looked up by ID.
                strCom = "SELECT BookingID,MenuID,Counts,(SELECT RemarkName0 RemarkName FROM TBRemark WHERE RemarkID=Remark) Remark FROM TBBookingList WHERE BookingID='" + oid.ToString() + "'";
                DataTable dtbl = SqlHelper.ExecuteTables(strCom);

                #region 打印
                // Collects one print line per booked dish plus one per combo component. PrintTag
                // receives it only after the commit. Ord is the booking line's position.
                DataTable printdt = new DataTable();
                string printer = "";
                DataColumn dc = new DataColumn("PlaceID");
                printdt.Columns.Add(dc);
                dc = new DataColumn("MenuName");
                printdt.Columns.Add(dc);
                dc = new DataColumn("UnitName");
                printdt.Columns.Add(dc);
                dc = new DataColumn("Counts");
                printdt.Columns.Add(dc);
                dc = new DataColumn("Remark");
                printdt.Columns.Add(dc);
                dc = new DataColumn("Ord");
                printdt.Columns.Add(dc);
                // Lists the places with IsConsume 1 and their delivery printer settings. When
                // DeliveryID is 0 they read '不打印' and '0'. The result is passed to PrintTag.
                strCom = "SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt," +
                          "CASE DeliveryID WHEN 0 THEN '不打印' ELSE (SELECT Prints FROM TBDelivery WHERE DeliveryID=TBPlace.DeliveryID) END Print1," +
                          "CASE DeliveryID WHEN 0 THEN '不打印' ELSE (SELECT Print_tp FROM TBDelivery WHERE DeliveryID=TBPlace.DeliveryID) END Print_tp1," +
                          "CASE DeliveryID WHEN 0 THEN '不打印' ELSE (SELECT Paper_tp FROM TBDelivery WHERE DeliveryID=TBPlace.DeliveryID) END Paper_tp1," +
                          "CASE DeliveryID WHEN 0 THEN '0' ELSE (SELECT Print_cnt FROM TBDelivery WHERE DeliveryID=TBPlace.DeliveryID) END Print_cnt1 " +
                          "FROM TBPlace WHERE IsConsume=1";

                DataTable dtProduc = SqlHelper.ExecuteTables(strCom);
                #endregion

                // The server's clock supplies every timestamp, the InputID date and the business
                // date below.
                DateTime nowTime = gf.GetServerTime();

                decimal sumamount = 0;
                string curInputID = "";
                // An InputID is yyyyMMdd followed by a serial. This finds today's highest one.
                // When there is none the result is empty, and the date plus "0000" is used so that
                // the first serial becomes 0001.
                strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + nowTime.ToString("yyyyMMdd") + "'";

                string inputid = SqlHelper.ExecuteScalar(strCom).ToString();
                if (inputid == "")
                { inputid = nowTime.ToString("yyyyMMdd") + "0000"; }

                using (GPConnection conn = new GPConnection())
                {
                    using (GPTransaction tran = new GPTransaction(conn))
                    {
                        try
                        {
                           
                           
                            GPParameter[] prams = new GPParameter[48];
                            // The serial is the highest one's last four digits + 1: a highest ID
                            // ending 0007 gives 0008. "0000" is only a minimum width, so 9999 + 1
                            // is written as 10000.
                            prams[0] = new GPParameter("@InputID", nowTime.ToString("yyyyMMdd") + Convert.ToInt32(Convert.ToInt32(inputid.Substring(8, 4)) + 1).ToString("0000"));
                            // inputid now holds the new ID. It is used for TBCheckIn, the
                            // consumption rows, the table and PrintTag.
                            inputid = prams[0].getVal().ToString();curInputID = inputid;
                            prams[1] = new GPParameter("@CheckInFlag", "1");
                            prams[2] = new GPParameter("@TableID", tid);
                            prams[3] = new GPParameter("@GuestCount", renshu);
                            prams[4] = new GPParameter("@GuestName", "");
                            prams[5] = new GPParameter("@StrTime", nowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            // Business date: if now's HHmm is before the earliest shift start, the
                            // check-in belongs to the previous day. With an earliest start of 0600
                            // at 02:30, 230 < 600 gives yesterday. With no shifts it is today.
                            // StartTime must parse as an integer.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            string isexisttime = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (isexisttime.Trim() == "")
                            {
                                prams[6] = new GPParameter("@StrWorkTime", nowTime.ToString("yyyyMMdd"));  
                            }
                            else
                            {
                                if (Convert.ToInt32(nowTime.ToString("HHmm")) < Convert.ToInt32(isexisttime))
                                {
                                    prams[6] = new GPParameter("@StrWorkTime", nowTime.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    prams[6] = new GPParameter("@StrWorkTime", nowTime.ToString("yyyyMMdd"));
                                }
                            }
                            prams[7] = new GPParameter("@StrUserID", uid);
                            prams[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            prams[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                            // "1" stays when no shift is defined or when no shift condition below
                            // matches.
                            prams[10] = new GPParameter("@StrOrderID", "1");
                           
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dtto = SqlHelper.ExecuteTables(strCom);
                            
                            // With exactly one shift it is used at any time of day.
                            if (dtto.Rows.Count == 0)
                            {
                                prams[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else if (dtto.Rows.Count == 1)
                            {
                                prams[10] = new GPParameter("@StrOrderID", dtto.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                // Shift pick: the upper bound is a start time on the following
                                // day, so it holds for any nowTime. The loop therefore ends on the
                                // last shift, in StartTime order, whose start today is at or
                                // before now. With starts 0600, 1100 and 1700 at 13:20, that is
                                // the 1100 shift. At 02:30 none has started yet, so the last
                                // shift, begun the night before, is picked. Every StartTime must
                                // be four digits "HHmm", or Substring throws.
                                for (int i = 0; i < dtto.Rows.Count; ++i)
                                {
                                    if (i == dtto.Rows.Count - 1)
                                    {
                                        if (Convert.ToDateTime(nowTime.ToString("yyyy-MM-dd ") + dtto.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtto.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= nowTime || nowTime < Convert.ToDateTime(nowTime.ToString("yyyy-MM-dd ") + dtto.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtto.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            if (nowTime < Convert.ToDateTime(nowTime.AddDays(1).ToString("yyyy-MM-dd ") + dtto.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtto.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                prams[10] = new GPParameter("@StrOrderID", dtto.Rows[i]["OrderID"].ToString());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(nowTime.ToString("yyyy-MM-dd ") + dtto.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtto.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= nowTime)
                                        {
                                            if (nowTime < Convert.ToDateTime(nowTime.AddDays(1).ToString("yyyy-MM-dd ") + dtto.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtto.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                prams[10] = new GPParameter("@StrOrderID", dtto.Rows[i]["OrderID"].ToString());
                                            }
                                        }
                                    }
                                }
                            }
                            // The remaining check-in fields start at zero or empty, with IsSettle
                            // 0. Only Deposit is read from the booking.
                            prams[11] = new GPParameter("@GroupID", "");
                            prams[12] = new GPParameter("@ConsumPrice", "0");
                            prams[13] = new GPParameter("@BaseConsume", "0");
                            prams[14] = new GPParameter("@Service", "0");
                            prams[15] = new GPParameter("@Rate", "0");
                            prams[16] = new GPParameter("@SumShould", "0");
                            prams[17] = new GPParameter("@CardDisCount", "0");
                            prams[18] = new GPParameter("@DisCountType", "");
                            prams[19] = new GPParameter("@DisCountCard", "");
                            prams[20] = new GPParameter("@PointCard", "");
                            prams[21] = new GPParameter("@PointNum", "0");
                            prams[22] = new GPParameter("@SuiyiDisCount", "0");
                            prams[23] = new GPParameter("@DJDisCount", "0");
                            prams[24] = new GPParameter("@ReceivedCard", "0");
                            prams[25] = new GPParameter("@MenberID", "");
                            prams[26] = new GPParameter("@CardID", "");
                            prams[27] = new GPParameter("@ReceivedTicket", "0");
                            prams[28] = new GPParameter("@ReceivedIC", "0");
                            prams[29] = new GPParameter("@ICCardNO", "");
                            prams[30] = new GPParameter("@ReceivedCredit", "0");
                            prams[31] = new GPParameter("@CompanyID", "");
                            prams[32] = new GPParameter("@IsSettle", "0");
                            prams[33] = new GPParameter("@SettleType", "0");
                            prams[34] = new GPParameter("@ReceivedCash", "0");
                            prams[35] = new GPParameter("@SumCost", "0");
                            prams[36] = new GPParameter("@MPrice", "0");
                            prams[37] = new GPParameter("@Memos", "");
                            prams[38] = new GPParameter("@EndTime", nowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            prams[39] = new GPParameter("@EndWorkTime", "");
                            prams[40] = new GPParameter("@EndUserID", "");
                            prams[41] = new GPParameter("@EndPlaceID", "");
                            prams[42] = new GPParameter("@EndCounterID", "0");
                            prams[43] = new GPParameter("@EndOrderID", "0");
                            prams[44] = new GPParameter("@Invoice", "0");
                            // The booking's deposit is read here and read again for the table
                            // update.
                            prams[45] = new GPParameter("@Deposit",SqlHelper.ExecuteScalar("select Deposit from TBBookingMain where BookingID='" + oid.ToString() + "'").ToString());
                            prams[46] = new GPParameter("@FanDate", "1900-01-01");
                            prams[47] = new GPParameter("@InputIDP", curInputID);

                            // The check-in row is inserted before its consumption rows within the
                            // same transaction.
                            SqlHelper.ExecuteNonQuery(tran, GetInserTBCheckInQuery(), prams);

                            // Consumption rows for the new InputID are numbered from 1, and the
                            // required items continue the numbering.
                            int seqNo = 0;
                            for (int i = 0; i < dtbl.Rows.Count; ++i)
                            {
                                seqNo++;
                                strCom = "SELECT MenuName0 MenuName,SPrice,CPrice,MPrice,Rate,PlaceID,IsCompo,IsStock,UnitID,UnitName0 UnitName, ClassID FROM ViewMenuList WHERE MenuID='" + dtbl.Rows[i]["MenuID"].ToString() + "'";
                                // The code reads Rows[0] below. A booked MenuID with no match
                                // throws, which rolls back the transaction and returns the
                                // message.
                                DataTable menuinfodt = SqlHelper.ExecuteTables(strCom);

                                prams = new GPParameter[22];
                                prams[0] = new GPParameter("@InputID", curInputID);
                                prams[1] = new GPParameter("@OrderNo", seqNo);
                                prams[2] = new GPParameter("@MenuID", dtbl.Rows[i]["MenuID"].ToString());
                                prams[3] = new GPParameter("@SPrice", menuinfodt.Rows[0]["SPrice"].ToString());
                                prams[4] = new GPParameter("@CPrice", menuinfodt.Rows[0]["CPrice"].ToString());
                                prams[5] = new GPParameter("@MPrice", menuinfodt.Rows[0]["MPrice"].ToString());
                                prams[6] = new GPParameter("@Rate", menuinfodt.Rows[0]["Rate"].ToString());
                                prams[7] = new GPParameter("@BuyTime", nowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                prams[8] = new GPParameter("@BuyFlag", "1");
                                prams[9] = new GPParameter("@TargetID", "");
                                prams[10] = new GPParameter("@BuyType", "0");
                                prams[11] = new GPParameter("@Counts", dtbl.Rows[i]["Counts"].ToString());
                                prams[12] = new GPParameter("@CountFlag", "1");
                                prams[13] = new GPParameter("@States", "1"); 
                                prams[14] = new GPParameter("@InUser", uid);
                                prams[15] = new GPParameter("@TerminalID", "0");
                                prams[16] = new GPParameter("@Memos", "");
                                // PlaceID may list several places separated by commas. With more
                                // than one, the current place ParamInfo.PLACE_ID is used; with
                                // one, that place is used. "3,5" gives PLACE_ID and "3" gives "3".
                                // The same value goes on the print line.
                                string[] prita =menuinfodt.Rows[0]["PlaceID"].ToString().Split(new char[]{','});
                                string printerPlace = "";
                                if (prita.Length > 1)
                                {
                                    prams[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                                }
                                else
                                {
                                    prams[17] = new GPParameter("@PlaceID", prita[0]);
                                }
                                
                                printerPlace = prams[17].getVal().ToString();
                                // MenuType is 1 for combos and 0 otherwise, matching IsCompo.
                                if (menuinfodt.Rows[0]["IsCompo"].ToString() == "1")
                                {
                                    prams[18] = new GPParameter("@MenuType", "1");
                                }
                                else
                                {
                                    prams[18] = new GPParameter("@MenuType", "0");
                                }
                                
                                prams[19] = new GPParameter("@UnitID", menuinfodt.Rows[0]["UnitID"].ToString());
                                prams[20] = new GPParameter("@ClassID", menuinfodt.Rows[0]["ClassID"].ToString());
                                prams[21] = new GPParameter("@MenuName", menuinfodt.Rows[0]["MenuName"].ToString());
                                SqlHelper.ExecuteNonQuery(tran, GetInsertTBConsumList(), prams);

                                // The print line for the booked dish itself, combo or not.
                                DataRow dr = printdt.NewRow();
                                dr["PlaceID"] = printerPlace;
                                dr["MenuName"] = menuinfodt.Rows[0]["MenuName"].ToString();
                                dr["UnitName"] = menuinfodt.Rows[0]["UnitName"].ToString();
                                dr["Counts"] = dtbl.Rows[i]["Counts"].ToString();
                                dr["Remark"] = dtbl.Rows[i]["Remark"].ToString();
                                dr["Ord"] = Convert.ToString(i + 1);
                                printdt.Rows.Add(dr);

                                // For a combo, each component gets its own print line with its own
                                // PlaceID. Its quantity is Nums × the booked Counts, and its stock
                                // is changed. The combo itself gets no stock change. For example,
                                // Nums 2 with 3 booked gives 6.
                                if (menuinfodt.Rows[0]["IsCompo"].ToString() == "1")
                                {
                                    strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID WHERE A.MenuID='" + dtbl.Rows[i]["MenuID"].ToString() + "'";
                                    DataTable menucompdt = SqlHelper.ExecuteTables(strCom);
                                    for(int j=0;j<menucompdt.Rows.Count;++j)
                                    {
                                        dr = printdt.NewRow();
                                        dr["PlaceID"] = menucompdt.Rows[j]["PlaceID"].ToString();
                                        dr["MenuName"] = menucompdt.Rows[j]["MenuName"].ToString();
                                        dr["UnitName"] = menucompdt.Rows[j]["UnitName"].ToString();
                                        dr["Counts"] = Convert.ToDecimal(menucompdt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()); ;
                                        dr["Remark"] = dtbl.Rows[i]["Remark"].ToString();
                                        dr["Ord"] = Convert.ToString(i + 1);
                                        printdt.Rows.Add(dr);
                                                                               
                                        if (menucompdt.Rows[j]["IsStock"].ToString() == "1")
                                        {
                                            SetStockInfo(tran, menucompdt.Rows[j]["SubMenuID"].ToString(), Convert.ToDecimal(menucompdt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()), 1, 1);
                                        }
                                        else
                                        {
                                            SetStockInfo(tran, menucompdt.Rows[j]["SubMenuID"].ToString(), Convert.ToDecimal(menucompdt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()), 1, 0);
                                        }
                                    }
                                }
                                else
                                {
                                    // A plain dish changes stock by its booked Counts. The last
                                    // argument is 1 when IsStock is "1" and 0 otherwise.
                                    if (menuinfodt.Rows[0]["IsStock"].ToString() == "1")
                                    {
                                        SetStockInfo(tran, dtbl.Rows[i]["MenuID"].ToString(), Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()), 1, 1);
                                    }
                                    else
                                    { 
                                       SetStockInfo(tran, dtbl.Rows[i]["MenuID"].ToString(), Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()), 1, 0);
                                    }
                                }

                                // Each booked dish, combo or not, adds SPrice × Counts. Components
                                // add nothing.
                                sumamount += (Convert.ToDecimal(menuinfodt.Rows[0]["SPrice"].ToString()) * Convert.ToDecimal(dtbl.Rows[i]["Counts"].ToString()));
                            }

                            // Closes the booking with BookingFlag 2 and the check-in time as
                            // EndTime.
                            prams = new GPParameter[3];
                            prams[0] = new GPParameter("@BookingID", oid.ToString());
                            prams[1] = new GPParameter("@EndTime", nowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            prams[2]=new GPParameter("@BookingFlag","2");
                            strCom = " UPDATE TBBookingMain SET EndTime=@EndTime,BookingFlag=@BookingFlag WHERE BookingID=@bookingID";
                            SqlHelper.ExecuteNonQuery(tran, strCom,prams);

                            // When a guest count is given, every IsBixuan=1 menu item is added
                            // with Counts equal to renshu, States "4", at the current place. A
                            // renshu that is not a number throws at Convert.ToDecimal and rolls
                            // everything back.
                            if (renshu!="")
                            {
                                DataTable zcdt = SqlHelper.ExecuteTables("select * from ViewMenuList where IsBixuan=1");
                                for (int i = 0; i < zcdt.Rows.Count; ++i)
                                {
                                    seqNo++;
                                    GPParameter[] prams2 = new GPParameter[22];
                                    prams2[0] = new GPParameter("@InputID", curInputID);
                                    prams2[1] = new GPParameter("@OrderNo", seqNo);
                                    prams2[2] = new GPParameter("@MenuID", zcdt.Rows[i]["MenuID"].ToString());
                                    prams2[3] = new GPParameter("@SPrice", zcdt.Rows[i]["SPrice"].ToString());
                                    prams2[4] = new GPParameter("@CPrice", zcdt.Rows[i]["CPrice"].ToString());
                                    prams2[5] = new GPParameter("@MPrice", zcdt.Rows[i]["MPrice"].ToString());
                                    prams2[6] = new GPParameter("@Rate", zcdt.Rows[i]["Rate"].ToString());
                                    prams2[7] = new GPParameter("@BuyTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    prams2[8] = new GPParameter("@BuyFlag", "1");
                                    prams2[9] = new GPParameter("@TargetID", "");
                                    prams2[10] = new GPParameter("@BuyType", "0");
                                    prams2[11] = new GPParameter("@Counts", renshu); 
                                    prams2[12] = new GPParameter("@CountFlag", "1");
                                    prams2[13] = new GPParameter("@States", "4");
                                    prams2[14] = new GPParameter("@InUser", uid);
                                    prams2[15] = new GPParameter("@TerminalID", "0");
                                    prams2[16] = new GPParameter("@Memos", "");
                                    prams2[17] = new GPParameter("@PlaceID",ParamInfo.PLACE_ID);
                                    prams2[18] = new GPParameter("@MenuType", "0");
                                    prams2[19] = new GPParameter("@UnitID", zcdt.Rows[i]["UnitID"].ToString());
                                    prams2[20] = new GPParameter("@ClassID", zcdt.Rows[i]["ClassID"].ToString());
                                    prams2[21] = new GPParameter("@MenuName", zcdt.Rows[i]["MenuName0"].ToString());
                                    SqlHelper.ExecuteNonQuery(tran, GetInsertTBConsumList(), prams2);

                                    // For example, SPrice 5 with renshu "4" adds 20.
                                    sumamount += (Convert.ToDecimal(zcdt.Rows[i]["SPrice"]) * Convert.ToDecimal(renshu));
                                }
                            }
                           

                            // Marks the table open (state 2, which AddZhengcanConsumPB requires)
                            // under the new InputID. Amount is the summed total with two decimals.
                            prams = new GPParameter[8];
                            prams[0] = new GPParameter("@TableID", tid);
                            prams[1] = new GPParameter("@TableState", 2);
                            prams[2] = new GPParameter("@InputID", curInputID);
                            prams[3] = new GPParameter("@Amount", sumamount.ToString("0.00"));
                            prams[4] = new GPParameter("Deposit", SqlHelper.ExecuteScalar("select Deposit from TBBookingMain where BookingID='" + oid.ToString() + "'").ToString());
                            prams[5] = new GPParameter("@CheckInTime", nowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            prams[6] = new GPParameter("@UserID", uid);
                            // An empty BookingID detaches the booking from the table.
                            prams[7] = new GPParameter("@BookingID", "");


                            strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,Deposit=@Deposit,CheckInTime=@CheckInTime,UserID=@UserID,BookingID=@BookingID WHERE TableID=@TableID";
                            SqlHelper.ExecuteNonQuery(tran, strCom, prams);

                            tran.Commit();
                        }
                        catch(Exception ex)
                        {
                            // Undoes every write above, then the outer catch turns the exception
                            // into the returned message.
                            tran.Rollback();
                            throw ex;
                        }
                    }
                }

                // Printing happens after the commit and outside the transaction. A print error
                // still reaches the outer catch and returns its message, although the check-in is
                // already saved. The printer argument is an empty string.
                this.PrintTag(printdt, printer, dtProduc, inputid);

                return "OK";
            }
            catch (Exception ex)
            {
                // Every failure, including the rethrown one above, comes back as the exception's
                // message instead of "OK".
                return ex.Message;
            }
        }

        #endregion
    }
}
