/*
 * Opens, prints for and clears restaurant tables, working against TBCheckIn, TBConsumList,
 * TBTableList and related views through SqlHelper. SetCheckIn creates a check-in record with a
 * date-based InputID, adds the required menu items for the guest count and marks the table
 * occupied, all in one transaction. PrintTag splits consumed items by preparation place and sends
 * order and dispatch slips to the printer set for each place. QingTai archives the consumption of
 * a table's check-ins that have IsSettle=2 and resets the table. The shared strCom field is
 * overwritten by each query these methods build.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Management; 
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZXing;
using ZXing.Common;
using Newtonsoft.Json.Converters;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.Common.Function
{
	public partial class SocketManager : BaseForm
	{
        /// <summary>
        /// For each place row in dtPlace, collects that place's rows of dtConsum into a fresh
        /// detail table. If the place matched any rows, it prints up to two slips: an order slip
        /// routed by Print0 and a dispatch slip routed by Print1. PRINTTYPE1 and PRINTTYPE2 equal
        /// to "0" select the by-page print method; any other value selects the by-row one. Errors
        /// are rethrown to the caller.
        /// </summary>
        private void PrintTag(DataTable dtConsum, string tableIDs, DataTable dtPlace,string inputID)
        {
            DataTable dtDetail = CreatePrintTable(2);
            // dtPZ is built once, before the loop, and the same table goes to the order slip of
            // every place, while the dispatch slip gets that place's own dtDetail.
            DataTable dtPZ = CreatePrintTable(2);


            // PrintMode holds the printer target for the order slip and PrintMode3 the target for
            // the dispatch slip.
            string PrintMode = "";
            string PrintMode1 = "";
            string PrintMode2 = "";
            string PrintMode3 = "";
            // The 0-suffixed settings (print type, paper type, copy count) go with the order slip
            // and the 1-suffixed ones with the dispatch slip.
            string Prntype0 = "";
            string Prntype1 = "";
            string Tp_paper0 = "";
            string Tp_paper1 = "";
            string Print_cnt0 = "";
            string Print_cnt1 = "";
            DataRow[] drPlaces;
            try
            {
                for (int j = 0; j < dtPlace.Rows.Count; j++)
                {
                    // Read once per place and passed unchanged, as strings, to the print methods.
                    Prntype0 = dtPlace.Rows[j]["Print_tp"].ToString();
                    Prntype1 = dtPlace.Rows[j]["Print_tp1"].ToString();
                    Tp_paper0 = dtPlace.Rows[j]["Paper_tp"].ToString();
                    Tp_paper1 = dtPlace.Rows[j]["Paper_tp1"].ToString();
                    Print_cnt0 = dtPlace.Rows[j]["Print_cnt"].ToString();
                    Print_cnt1 = dtPlace.Rows[j]["Print_cnt1"].ToString();
                    // Recreated for each place, so one place's items never appear on another
                    // place's dispatch slip.
                    dtDetail = CreatePrintTable(2);
                    // The DataTable.Select filter quotes the place's PlaceID; dtConsum must have
                    // PlaceID, MenuName, Counts, UnitName, Remark and Ord columns.
                    drPlaces = dtConsum.Select("PlaceID='" + dtPlace.Rows[j]["PlaceID"].ToString() + "'");
                    for (int k = 0; k < drPlaces.Length; k++)
                    {
                        // With PRINT_CHUANCAI set to "0", items of place "01" are left off the
                        // detail table; the place still counts as having items at the check below,
                        // because that check uses the matched rows.
                        if (ParamInfo.PRINT_CHUANCAI == "0" && drPlaces[k]["PlaceID"].ToString() == "01")
                            continue;
                        DataRow dr = dtDetail.NewRow();
                        dr["NM"] = drPlaces[k]["MenuName"].ToString();
                        // Quantity text is the count with one decimal, a slash and the unit, e.g.
                        // Counts "2" and UnitName "kg" give "2.0/kg"; an empty or non-numeric
                        // Counts makes Convert.ToDecimal throw.
                        dr["NUM"] = Convert.ToDecimal(drPlaces[k]["Counts"].ToString()).ToString("0.0") + "/" + drPlaces[k]["UnitName"].ToString();
                        dr["MSG"] = drPlaces[k]["Remark"].ToString();
                        dr["ORD"] = drPlaces[k]["Ord"].ToString();
                        dtDetail.Rows.Add(dr);
                    }
                    // A place with no matching consumption rows prints nothing.
                    if (drPlaces.Length > 0)
                    {
                        // Print0 here, and Print1 below, map the same way: blank or "不打印" sets the
                        // "不打印" value that suppresses the slip at the print step, "本地打印" becomes
                        // an empty printer string, and any other text is passed on as the printer.
                        if (dtPlace.Rows[j]["Print0"].ToString().Trim() == "")
                        {
                            PrintMode = "不打印";
                        }
                        else if (dtPlace.Rows[j]["Print0"].ToString().Trim() == "不打印")
                        {
                            PrintMode = "不打印";
                        }
                        else if (dtPlace.Rows[j]["Print0"].ToString().Trim() == "本地打印")
                        {
                            PrintMode = "";
                        }
                        else
                        {
                            PrintMode = dtPlace.Rows[j]["Print0"].ToString().Trim();
                        }

                        if (dtPlace.Rows[j]["Print1"].ToString().Trim() == "")
                        {
                            PrintMode3 = "不打印";
                        }
                        else if (dtPlace.Rows[j]["Print1"].ToString().Trim() == "不打印")
                        {
                            PrintMode3 = "不打印";
                        }
                        else if (dtPlace.Rows[j]["Print1"].ToString().Trim() == "本地打印")
                        {
                            PrintMode3 = "";
                        }
                        else
                        {
                            PrintMode3 = dtPlace.Rows[j]["Print1"].ToString().Trim();
                        }


                        // The order-slip call passes an empty final argument on the by-page path
                        // and inputID on the by-row path.
                        if (PrintMode != "不打印")
                        {
                            if (ParamInfo.PRINTTYPE1 == "0")
                                PrintAddConsmumTagByPage("点餐单 (" + tableIDs + ")", "预订餐台起菜", "", PrintMode, Prntype0, Tp_paper0, Print_cnt0, dtPZ, "");
                            else
                                PrintAddConsmumTagByRow("点餐单 (" + tableIDs + ")", "预订餐台起菜", "", PrintMode, Prntype0, Tp_paper0, Print_cnt0, dtPZ, inputID);

                        }


                        // Dispatch slip, carrying this place's detail rows.
                        if (PrintMode3 != "不打印")
                        {
                            if (ParamInfo.PRINTTYPE2 == "0")
                                PrintAddConsmumTagByPage("传菜单 (" + tableIDs + ")", "预订餐台起菜", "", PrintMode3, Prntype1, Tp_paper1, Print_cnt1, dtDetail, inputID);
                            else
                                PrintAddConsmumTagByRow("传菜单 (" + tableIDs + ")", "预订餐台起菜", "", PrintMode3, Prntype1, Tp_paper1, Print_cnt1, dtDetail, inputID);
                        }



                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// Opens table tid. It creates a TBCheckIn row with a new InputID and, when a guest count
        /// is given, inserts one TBConsumList row per required menu item. It then sets the table to
        /// state 2 with the new InputID and the total of those items. The inserts and the table
        /// update share one transaction, which is rolled back and rethrown on any error; the
        /// connection is disposed in every case. renshu is the guest count, yajin the deposit on
        /// the check-in row and uid the user.
        /// </summary>
        private string SetCheckIn(string tid, string renshu, string yajin, string uid)
        {
            DataTable dt;
            // Server time, not local time, drives the InputID date, the start time and the
            // business date.
            DateTime dt1 = gf.GetServerTime();
            // Finds today's largest InputID. InputIDs are eight date digits followed by a
            // four-digit sequence, so a string MAX finds the latest one. This read runs before the
            // transaction starts.
            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + dt1.ToString("yyyyMMdd") + "'";
            string idt = SqlHelper.ExecuteScalar(strCom).ToString();
            GPConnection con = new GPConnection();
            try
            {
                using (GPTransaction myTran = new GPTransaction(con))
                {
                    try
                    {
                        //插入开台数据

                        GPParameter[] para = new GPParameter[48];
                        // An empty result, meaning no row today, starts the sequence at 0001.
                        // Otherwise the part after the date is incremented, e.g. a maximum ending
                        // in 0007 gives 0008. Past 9999 the sequence gets five digits.
                        if (idt == "")
                            para[0] = new GPParameter("@InputID", dt1.ToString("yyyyMMdd") + "0001");
                        else
                            para[0] = new GPParameter("@InputID", dt1.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(idt.Substring(8, 4)) + 1)).ToString("0000"));
                        // idt now holds the new InputID, which is reused for the consumption rows,
                        // the table update and @InputIDP.
                        idt = para[0].getVal().ToString();
                        para[1] = new GPParameter("@CheckInFlag", "0");
                        para[2] = new GPParameter("@TableID", tid);
                        para[3] = new GPParameter("@GuestCount", renshu);
                        para[4] = new GPParameter("@GuestName", "");
                        para[5] = new GPParameter("@StrTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The earliest period start, read as an HHmm number, decides the business
                        // date.
                        strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                        string st = SqlHelper.ExecuteScalar(strCom).ToString();
                        // With no periods defined, the business date is the calendar date.
                        if (st.Trim() == "")
                            para[6] = new GPParameter("@StrWorkTime", dt1.ToString("yyyyMMdd"));
                        else
                        {
                            // Before the earliest period start, the check-in belongs to the
                            // previous business day. E.g. with an earliest start of "0600" and a
                            // time of 02:30, 230 < 600, so yesterday's date is used.
                            if (Convert.ToInt32(dt1.ToString("HHmm")) < Convert.ToInt32(st))
                            {
                                para[6] = new GPParameter("@StrWorkTime", dt1.AddDays(-1).ToString("yyyyMMdd"));
                            }
                            else
                            {
                                para[6] = new GPParameter("@StrWorkTime", dt1.ToString("yyyyMMdd"));
                            }
                        }

                        para[7] = new GPParameter("@StrUserID", uid);
                        para[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                        para[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                        // Default order period "1", kept when TBOrderList is empty.
                        para[10] = new GPParameter("@StrOrderID", "1");
                        // Periods are sorted by StartTime; each StartTime is an HHmm string split
                        // into hours and minutes below.
                        strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                        dt = SqlHelper.ExecuteTables(strCom);
                        if (dt.Rows.Count == 0)
                        {
                            para[10] = new GPParameter("@StrOrderID", "1");
                        }
                        else if (dt.Rows.Count == 1)
                        {
                            para[10] = new GPParameter("@StrOrderID", dt.Rows[0]["OrderID"].ToString());
                        }
                        else
                        {
                            // Later matches overwrite earlier ones. The result is the last period
                            // whose start today is not after now, or the last period when now is
                            // before the first start. E.g. with starts 0600, 1100 and 1700 at
                            // 12:00, rows 0 and 1 both match and row 1 wins. At 03:00 only the
                            // last row's before-first-start test holds.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // The last period's window runs from its start today up to the
                                // first period's start tomorrow, and also covers the time before
                                // the first period's start today.
                                if (i == dt.Rows.Count - 1)
                                {
                                    if ((dt1 >= Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00")
                                        && dt1 < Convert.ToDateTime(dt1.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        || dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")
                                        )
                                    {
                                        para[10] = new GPParameter("@StrOrderID", dt.Rows[i]["OrderID"].ToString());
                                    }
                                }
                                else
                                {
                                    // For a row that is not last, the end bound uses tomorrow's
                                    // date, so the test passes for any time at or after this row's
                                    // start today.
                                    if (dt1 >= Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00")
                                        && dt1 < Convert.ToDateTime(dt1.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00")
                                        )
                                    {
                                        para[10] = new GPParameter("@StrOrderID", dt.Rows[i]["OrderID"].ToString());
                                    }
                                }
                            }
                            if (para[10] == null)
                            {
                                para[10] = new GPParameter("@StrOrderID", dt.Rows[0]["OrderID"].ToString());
                            }
                        }
                        // The remaining fields are zeros and blanks for a new unsettled check-in.
                        // EndTime starts equal to the start time and FanDate at 1900-01-01.
                        para[11] = new GPParameter("@GroupID", "");
                        para[12] = new GPParameter("@ConsumPrice", "0");
                        para[13] = new GPParameter("@BaseConsume", "0");
                        para[14] = new GPParameter("@Service", "0");
                        para[15] = new GPParameter("@Rate", "0");
                        para[16] = new GPParameter("@SumShould", "0");
                        para[17] = new GPParameter("@CardDisCount", "0");
                        para[18] = new GPParameter("@DisCountType", "");
                        para[19] = new GPParameter("@DisCountCard", "");
                        para[20] = new GPParameter("@PointCard", "");
                        para[21] = new GPParameter("@PointNum", "0");
                        para[22] = new GPParameter("@SuiyiDisCount", "0");
                        para[23] = new GPParameter("@DJDisCount", "0");
                        para[24] = new GPParameter("@ReceivedCard", "0");
                        para[25] = new GPParameter("@MenberID", "");
                        para[26] = new GPParameter("@CardID", "");
                        para[27] = new GPParameter("@ReceivedTicket", "0");
                        para[28] = new GPParameter("@ReceivedIC", "0");
                        para[29] = new GPParameter("@ICCardNO", "");
                        para[30] = new GPParameter("@ReceivedCredit", "0");
                        para[31] = new GPParameter("@CompanyID", "");
                        para[32] = new GPParameter("@IsSettle", "0");
                        para[33] = new GPParameter("@SettleType", "0");
                        para[34] = new GPParameter("@ReceivedCash", "0");
                        para[35] = new GPParameter("@SumCost", "0");
                        para[36] = new GPParameter("@MPrice", "0");
                        para[37] = new GPParameter("@Memos", "");
                        para[38] = new GPParameter("@EndTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                        para[39] = new GPParameter("@EndWorkTime", "");
                        para[40] = new GPParameter("@EndUserID", "");
                        para[41] = new GPParameter("@EndPlaceID", "");
                        para[42] = new GPParameter("@EndCounterID", "0");
                        para[43] = new GPParameter("@EndOrderID", "0");
                        para[44] = new GPParameter("@Invoice", "0");
                        // yajin is stored on the check-in row, while the table row's Deposit is
                        // set to "0" below.
                        para[45] = new GPParameter("@Deposit", yajin);
                        para[46] = new GPParameter("@FanDate", "1900-01-01");
                        // @InputIDP carries the same new InputID.
                        para[47] = new GPParameter("@InputIDP", idt);
                        // The 48 parameter names must match those used by GetInserTBCheckInQuery.
                        SqlHelper.ExecuteNonQuery(myTran, GetInserTBCheckInQuery(), para);

                        decimal sumconsum = new decimal(0);
                        // An empty guest count skips the required items and leaves the table
                        // amount at 0.
                        if (renshu != "")
                        {
                            // Menu items flagged IsBixuan=1 are added to every check-in that has a
                            // guest count. This read does not use the transaction.
                            DataTable dt2 = SqlHelper.ExecuteTables("select * from ViewMenuList where IsBixuan=1");
                            int ht = 0;
                            for (int i = 0; i < dt2.Rows.Count; i++)
                            {
                                // OrderNo runs 1, 2, 3 and so on, in the order the view returns
                                // rows.
                                ht += 1;
                                GPParameter[] para1 = new GPParameter[22];
                                para1[0] = new GPParameter("@InputID", idt);
                                para1[1] = new GPParameter("@OrderNo", ht);
                                para1[2] = new GPParameter("@MenuID", dt2.Rows[i]["MenuID"].ToString());
                                para1[3] = new GPParameter("@SPrice", dt2.Rows[i]["SPrice"].ToString());
                                para1[4] = new GPParameter("@CPrice", dt2.Rows[i]["CPrice"].ToString());
                                para1[5] = new GPParameter("@MPrice", dt2.Rows[i]["MPrice"].ToString());
                                para1[6] = new GPParameter("@Rate", dt2.Rows[i]["Rate"].ToString());
                                // BuyTime uses the local clock, unlike the server time used for
                                // the check-in row.
                                para1[7] = new GPParameter("@BuyTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                para1[8] = new GPParameter("@BuyFlag", "1");
                                para1[9] = new GPParameter("@TargetID", "");
                                para1[10] = new GPParameter("@BuyType", "0");
                                // Each required item is ordered once per guest.
                                para1[11] = new GPParameter("@Counts", renshu);
                                para1[12] = new GPParameter("@CountFlag", "1");
                                para1[13] = new GPParameter("@States", "4");
                                para1[14] = new GPParameter("@InUser", uid);
                                para1[15] = new GPParameter("@TerminalID", "0");
                                para1[16] = new GPParameter("@Memos", "");
                                para1[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                                para1[18] = new GPParameter("@MenuType", "0");
                                para1[19] = new GPParameter("@UnitID", dt2.Rows[i]["UnitID"].ToString());
                                para1[20] = new GPParameter("@ClassID", dt2.Rows[i]["ClassID"].ToString());
                                para1[21] = new GPParameter("@MenuName", dt2.Rows[i]["MenuName0"].ToString());
                                SqlHelper.ExecuteNonQuery(myTran, GetInsertTBConsumList(), para1);
                                // Amount is the sum of SPrice times the guest count, e.g. items
                                // priced 5 and 3 with renshu "4" give 32. A non-numeric renshu
                                // throws here and rolls back the transaction.
                                sumconsum += Convert.ToDecimal(dt2.Rows[i]["SPrice"]) * Convert.ToDecimal(renshu);
                            }
                        }

                        // The table row moves to state 2 and is linked to the new InputID.
                        para = new GPParameter[7];
                        para[0] = new GPParameter("@TableID", tid);
                        para[1] = new GPParameter("@TableState", 2);
                        para[2] = new GPParameter("@InputID", idt);
                        para[3] = new GPParameter("@Amount", sumconsum.ToString());
                        para[4] = new GPParameter("@Deposit", "0");
                        para[5] = new GPParameter("@CheckInTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                        para[6] = new GPParameter("@UserID", "0");
                        strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,Deposit=@Deposit,CheckInTime=@CheckInTime,UserID=@UserID WHERE TableID=@TableID";
                        SqlHelper.ExecuteNonQuery(myTran, strCom, para);
                        // Commits only after all three steps succeed, so a failure leaves no
                        // partial check-in.
                        myTran.Commit();
                    }
                    catch (Exception exp)
                    {
                        myTran.Rollback();
                        throw exp;
                    }
                }
            }
            finally
            {
                if (con != null) con.Dispose();
            }
            // Reached only on success; failures propagate as exceptions.
            return "OK";
        }




        /// <summary>
        /// Clears table tbID. Each TBCheckIn row for the table with IsSettle=2 is marked IsSettle=1
        /// with the current user, place, counter and time. Its TBConsumList rows are copied to the
        /// end-consumption list with SettleType 4 and then deleted. Finally the table row is reset.
        /// The reset runs even when no such check-in exists. The statements run one by one, without
        /// a transaction.
        /// </summary>
        private void QingTai(string tbID)
        {
            // Single quotes in tbID are doubled inside the literal, and a null tbID becomes an
            // empty string.
            strCom = "SELECT InputID FROM TBCheckIn WHERE TableID='" + (tbID ?? "").Replace("'", "''") + "' AND IsSettle=2";
            DataTable dt = SqlHelper.ExecuteTables(strCom);
            GPParameter[] para;
            if (dt.Rows.Count > 0)
            {
                // One SELECT and one DELETE are built as matching OR chains over the found
                // InputIDs, so both cover the same set of rows.
                strCom = "SELECT * FROM TBConsumList WHERE ";
                string dstrCom = "DELETE FROM TBConsumList WHERE ";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strCom = strCom + " InputID='" + dt.Rows[i]["InputID"].ToString().Replace("'", "''") + "' OR ";
                    dstrCom = dstrCom + " InputID='" + dt.Rows[i]["InputID"].ToString().Replace("'", "''") + "' OR ";
                    GPParameter[] upPara = new GPParameter[5];
                    upPara[0] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                    upPara[1] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                    upPara[2] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                    upPara[3] = new GPParameter("@EndTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    upPara[4] = new GPParameter("@InputID", dt.Rows[i]["InputID"].ToString());
                    // Each check-in is closed as it is found, before its consumption rows are
                    // copied.
                    SqlHelper.ExecuteNonQuery("UPDATE TBCheckIn SET IsSettle=1,EndUserID=@EndUserID,EndPlaceID=@EndPlaceID,EndCounterID=@EndCounterID,EndTime=@EndTime,UpState=0 WHERE InputID=@InputID", upPara);
                }
                // Drops the trailing "OR " (three characters), e.g. for InputIDs A and B the
                // condition becomes InputID='A' OR InputID='B'.
                strCom = strCom.Substring(0, strCom.Length - 3);
                dstrCom = dstrCom.Substring(0, dstrCom.Length - 3);
                DataTable dt2 = SqlHelper.ExecuteTables(strCom);
                // Current menu prices, used to replace the price stored on each consumption row.
                strCom = "SELECT MenuID,SPrice FROM ViewMenuList";
                DataTable dt3 = SqlHelper.ExecuteTables(strCom);
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    para = new GPParameter[23];
                    para[0] = new GPParameter("@InputID", dt2.Rows[i]["InputID"].ToString());
                    para[1] = new GPParameter("@OrderNo", dt2.Rows[i]["OrderNo"].ToString());
                    para[2] = new GPParameter("@MenuID", dt2.Rows[i]["MenuID"].ToString());
                    // The item's current SPrice is used when the menu still lists it; otherwise
                    // the stored SPrice is kept. @ZPrice always keeps the stored value.
                    DataRow[] drs3 = dt3.Select("MenuID='" + dt2.Rows[i]["MenuID"].ToString() + "'");
                    if (drs3.Length > 0)
                    {
                        para[3] = new GPParameter("@SPrice", drs3[0]["SPrice"].ToString());
                    }
                    else
                    {
                        para[3] = new GPParameter("@SPrice", dt2.Rows[i]["SPrice"].ToString());
                    }
                    para[4] = new GPParameter("@ZPrice", dt2.Rows[i]["SPrice"].ToString());
                    para[5] = new GPParameter("@CPrice", dt2.Rows[i]["CPrice"].ToString());
                    para[6] = new GPParameter("@MPrice", dt2.Rows[i]["MPrice"].ToString());
                    para[7] = new GPParameter("@Rate", dt2.Rows[i]["Rate"].ToString());
                    // BuyTime is parsed and rewritten as yyyy-MM-dd HH:mm:ss. A value that does
                    // not parse throws and stops the loop, with earlier rows already copied.
                    para[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dt2.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    para[9] = new GPParameter("@BuyFlag", dt2.Rows[i]["BuyFlag"].ToString());
                    para[10] = new GPParameter("@TargetID", dt2.Rows[i]["TargetID"].ToString());
                    para[11] = new GPParameter("@BuyType", dt2.Rows[i]["BuyType"].ToString());
                    para[12] = new GPParameter("@Counts", dt2.Rows[i]["Counts"].ToString());
                    para[13] = new GPParameter("@CountFlag", dt2.Rows[i]["CountFlag"].ToString());
                    para[14] = new GPParameter("@InUser", dt2.Rows[i]["InUser"].ToString());
                    para[15] = new GPParameter("@TerminalID", dt2.Rows[i]["TerminalID"].ToString());
                    para[16] = new GPParameter("@Memos", dt2.Rows[i]["Memos"].ToString());
                    para[17] = new GPParameter("@PlaceID", dt2.Rows[i]["PlaceID"].ToString());
                    para[18] = new GPParameter("@MenuType", dt2.Rows[i]["MenuType"].ToString());
                    para[19] = new GPParameter("@UnitID", dt2.Rows[i]["UnitID"].ToString());
                    para[20] = new GPParameter("@ClassID", dt2.Rows[i]["ClassID"].ToString());
                    para[21] = new GPParameter("@SettleType", "4");
                    para[22] = new GPParameter("@MenuName", dt2.Rows[i]["MenuName"].ToString());
                    SqlHelper.ExecuteNonQuery(GetInsertTBEndConsumList(), para);
                }
                // The delete runs only after every row has been copied.
                SqlHelper.ExecuteNonQuery(dstrCom);
            }

            // Resets the table: state 1, cleared InputID, Amount and Deposit 0, CheckInTime set to
            // now.
            para = new GPParameter[6];
            para[0] = new GPParameter("@TableID", tbID);
            para[1] = new GPParameter("@TableState", 1);
            para[2] = new GPParameter("@InputID", "");
            para[3] = new GPParameter("@Amount", "0");
            para[4] = new GPParameter("@CheckInTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            para[5] = new GPParameter("@Deposit", "0");
            strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";
            SqlHelper.ExecuteNonQuery(strCom, para);
        }




	}

}
