/*
 * Applies requests queued by table-side touch terminals to the restaurant database and prints the
 * matching slips. The requests cover opening a table, moving a bill to another table, placing or
 * returning dishes, and calling the service bell. CheckState drains the queued TBTouch rows for
 * the current place and hands each one to CheckIn, ChangeTable, a detail cleanup or a bell slip.
 * AddConsum(string) parses an order message, opens the table if needed and passes a menu DataTable
 * to the private AddConsum. The private AddConsum either adds to the open bill or writes a settled
 * prepaid bill. It then calls InsertNewMenu to write consumption rows, adjust stock and print
 * kitchen and delivery slips. Every SQL text is staged in the inherited strCom field before it
 * runs, so each step overwrites the previous one's text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using TortaVo.Common.Controls;
using System.Windows.Forms;
using System.Globalization;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// Each member uses strCom, gf, the print helpers and CreatePrintTable without declaring them,
    /// so they come through BaseForm. Printer settings for messages and receipts are always read
    /// from the TBPlace row whose PlaceID is '01', with empty strings when that row is absent.
    /// </summary>
    public class TouchInfo : BaseForm
    {
        public DataTable tbUser = new DataTable();
        /// <summary>
        /// Processes every queued touch request once per call. All fetched rows are deleted before
        /// any of them is handled, so a request is never picked up twice, even when handling it
        /// throws.
        /// </summary>
        public void CheckState()
        {
            try
            {
                // The single snapshot read here drives both the delete loop and the dispatch loop,
                // so requests queued while this method runs wait for the next call.
                DataTable dt;
                //自动清除确认成功的开态开台记录
                strCom = "SELECT * FROM TBTouch WHERE TableID IN (SELECT TableID FROM TBTableList WHERE AreaID IN (SELECT AreaID FROM TBTableArea WHERE PlaceID LIKE '%" + ParamInfo.PLACE_ID + "%'))";
                // The query on the previous line matches PlaceID with LIKE '%id%', so it takes
                // areas whose PlaceID contains the current place id anywhere in its text, not only
                // those equal to it.
                dt = SqlHelper.ExecuteTables(strCom);
                // Removes each request by MainID first, so later failures in the dispatch loop
                // cannot leave a request behind that would run again on the next call.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strCom = "DELETE FROM TBTouch WHERE MainID=" + dt.Rows[i]["MainID"].ToString();
                    SqlHelper.ExecuteNonQuery( strCom);
                }

                // Dispatches on the Flag text: "0" opens the table, "1" moves the bill from
                // TableIDOld to TableID, "2" clears the order detail rows, and "3" prints a
                // service-bell slip. The checks are independent ifs, and any other Flag value is
                // ignored.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["Flag"].ToString() == "0")
                    {
                        // Counts is passed through as the guest count. CheckIn only stores it when
                        // the table type uses the pay-later open type.
                        CheckIn(dt.Rows[i]["TableID"].ToString(), dt.Rows[i]["Counts"].ToString());
                    }
                    //转台
                    if (dt.Rows[i]["Flag"].ToString() == "1")
                    {
                        // ChangeTable prints its own failure slip and returns when the state or
                        // open-type checks fail. Only exceptions from it reach the catch below.
                        ChangeTable(dt.Rows[i]["TableIDOld"].ToString(), dt.Rows[i]["TableID"].ToString());
                    }
                    //下单
                    if (dt.Rows[i]["Flag"].ToString() == "2")
                    {
                        // For an order request, only the TBTouchAddConsum detail rows that share
                        // this MainID are deleted. No consumption is written on this path.
                        strCom = "DELETE FROM TBTouchAddConsum WHERE MainID=" + dt.Rows[i]["MainID"].ToString();
                        SqlHelper.ExecuteNonQuery( strCom);
                    }
                    if (dt.Rows[i]["Flag"].ToString() == "3")
                    {
                        // Message holds the bell id, which is concatenated unquoted into the
                        // lookup of the bell's display name.
                        strCom = "SELECT RingName0 FROM TBServiceRing WHERE RingID=" + dt.Rows[i]["Message"].ToString();
                        object obj = SqlHelper.ExecuteScalar( strCom);
                        // ExecuteScalar gives null when no bell row exists and DBNull when the
                        // name column is empty. Both cases become an empty string, so the slip
                        // still prints with an empty content line.
                        if (obj is DBNull || obj == null)
                        {
                            obj = "";
                        }
                        string strPrinter = "";
                        string printtype = "";
                        string paperType = "";
                        string printnum = "";
                        // The bell slip always goes to the printer configured on place '01',
                        // whichever place the table belongs to.
                        strCom = "SELECT * FROM TBPlace WHERE PlaceID='01'";
                        DataTable tb = SqlHelper.ExecuteTables( strCom);
                        if (tb.Rows.Count > 0)
                        {
                            strPrinter = tb.Rows[0]["Print0"].ToString();
                            printtype = tb.Rows[0]["Print_tp"].ToString();
                            paperType = tb.Rows[0]["Paper_tp"].ToString();
                            printnum = tb.Rows[0]["Print_cnt"].ToString();
                        }
                        // The title carries the table id in parentheses, and the body is the bell
                        // name, possibly empty.
                        PrintMessageTag("服务铃打印(" + dt.Rows[i]["TableID"].ToString() + ")", "内容：" + obj.ToString(), strPrinter, printtype, paperType, printnum);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception ends both loops. Rows after the failing one were already
                // deleted above, so they are not handled on a later call either. The error text is
                // printed on the place '01' printer instead of being rethrown.
                string strPrinter = "";
                string printtype = "";
                string paperType = "";
                string printnum = "";
                strCom = "SELECT * FROM TBPlace WHERE PlaceID='01'";
                DataTable tb = SqlHelper.ExecuteTables( strCom);
                if (tb.Rows.Count > 0)
                {
                    strPrinter = tb.Rows[0]["Print0"].ToString();
                    printtype = tb.Rows[0]["Print_tp"].ToString();
                    paperType = tb.Rows[0]["Paper_tp"].ToString();
                    printnum = tb.Rows[0]["Print_cnt"].ToString();
                }
                PrintMessageTag("发生错误", "内容：" + ex.Message, strPrinter, printtype, paperType, printnum);
            }
        }
        #region "开台"
        /// <summary>
        /// Marks a table as in use. For table types whose OpenType is "0" (pay later), it first
        /// creates an open TBCheckIn bill and stores its id on the table. Any other open type only
        /// gets state 2 with an empty InputID, and AddConsum creates a bill per order later. The id
        /// parameter is the table id and cnt is the guest count.
        /// </summary>
        private void CheckIn(string id, string cnt)
        {
            try
            {
                // Server time is used so that bill ids, business dates and shift choice follow the
                // database host clock rather than this terminal's clock.
                DateTime iSysDateTime = gf.GetServerTime();
                strCom = "SELECT OpenType FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID='" + EscapeSql(id) + "')";
                string openType = SqlHelper.ExecuteScalar( strCom).ToString();
                if (openType == "0")
                {
                    //后付款
                    strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + iSysDateTime.ToString("yyyyMMdd") + "'";
                    // Bill ids are the eight-digit yyyyMMdd date followed by a four-digit daily
                    // sequence. MAX of an empty set comes back as DBNull, whose ToString is empty,
                    // which marks the first bill of the day.
                    string temp = SqlHelper.ExecuteScalar( strCom).ToString();

                    GPParameter[] paras = new GPParameter[48];
                    if (temp == "")
                    {
                        // The first bill of the day gets sequence 0001.
                        paras[0] = new GPParameter("@InputID", iSysDateTime.ToString("yyyyMMdd") + "0001");
                    }
                    else
                    {
                        // Takes the four digits after the date, adds one and pads back to four
                        // digits, so a maximum ending in 0007 yields a new id ending in 0008.
                        // After 9999, the "0000" format prints five digits.
                        paras[0] = new GPParameter("@InputID", iSysDateTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(temp.Substring(8, 4)) + 1).ToString("0000")));
                    }
                    // The new id is kept in temp because it is reused for InputIDP and for the
                    // table update below.
                    temp = paras[0].getVal().ToString();
                    paras[1] = new GPParameter("@CheckInFlag", "0");
                    paras[2] = new GPParameter("@TableID", id);
                    paras[3] = new GPParameter("@GuestCount", cnt);
                    paras[4] = new GPParameter("@GuestName", "");
                    paras[5] = new GPParameter("@StrTime", iSysDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    // The earliest shift start in TBOrderList, as HHmm text, decides which
                    // business day the bill belongs to.
                    strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                    string orderTime = SqlHelper.ExecuteScalar( strCom).ToString();
                    // With no shifts defined, the business day is simply today's date.
                    if (orderTime.Trim() == "")
                    {
                        paras[6] = new GPParameter("@StrWorkTime", iSysDateTime.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        // Times before the earliest shift start count toward the previous business
                        // day. For example, with an earliest start of 0600, a table opened at
                        // 02:30 compares 230 < 600 and gets yesterday's date. This assumes
                        // StartTime holds a plain integer such as 0600.
                        if (Convert.ToInt32(iSysDateTime.ToString("HHmm")) < Convert.ToInt32(orderTime))
                        {
                            paras[6] = new GPParameter("@StrWorkTime", iSysDateTime.AddDays(-1).ToString("yyyyMMdd"));
                        }
                        else
                        {
                            paras[6] = new GPParameter("@StrWorkTime", iSysDateTime.ToString("yyyyMMdd"));
                        }
                    }
                    paras[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                    paras[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                    paras[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                    // Shift "1" is the fallback, used when no later branch assigns a shift.
                    paras[10] = new GPParameter("@StrOrderID", "1");
                    strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                    DataTable dtOrder = SqlHelper.ExecuteTables( strCom);
                    // No shifts keeps the default "1", and a single shift is always chosen.
                    if (dtOrder.Rows.Count == 0)
                    {
                        paras[10] = new GPParameter("@StrOrderID", "1");
                    }
                    else if (dtOrder.Rows.Count == 1)
                    {
                        paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[0]["OrderID"].ToString());
                    }
                    else
                    {
                        // With several shifts ordered by StartTime, the loop never breaks, so the
                        // last matching row wins. A non-last row matches when today's start of
                        // that row is at or before now. Example: with shifts 0600, 1400 and 2200
                        // at 15:00, rows 0 and 1 match and row 1 is kept. At 03:00 only the last
                        // row matches, through the before-first-start test.
                        for (int i = 0; i < dtOrder.Rows.Count; i++)
                        {
                            if (i == dtOrder.Rows.Count - 1)
                            {
                                // The last shift covers from its own start until the first shift's
                                // start on the next day, and also any time before the first
                                // shift's start today. StartTime must be at least four characters
                                // of HHmm, or Substring throws.
                                if ((Convert.ToDateTime(iSysDateTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= iSysDateTime && iSysDateTime < Convert.ToDateTime(iSysDateTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || iSysDateTime < Convert.ToDateTime(iSysDateTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                {
                                    paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                }
                            }
                            else
                            {
                                // The upper bound uses the next shift's start on tomorrow's date,
                                // so in practice any time after this shift's start matches. The
                                // following rows then override this choice once their own start
                                // has passed.
                                if (Convert.ToDateTime(iSysDateTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= iSysDateTime && iSysDateTime < Convert.ToDateTime(iSysDateTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                {
                                    paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                }
                            }
                        }
                    }
                    // All money, discount and payment fields start at zero or empty, and IsSettle
                    // "0" leaves the bill open for later orders and checkout.
                    paras[11] = new GPParameter("@GroupID", "");
                    paras[12] = new GPParameter("@ConsumPrice", "0");
                    paras[13] = new GPParameter("@BaseConsume", "0");
                    paras[14] = new GPParameter("@Service", "0");
                    paras[15] = new GPParameter("@Rate", "0");
                    paras[16] = new GPParameter("@SumShould", "0");
                    paras[17] = new GPParameter("@CardDisCount", "0");
                    paras[18] = new GPParameter("@DisCountType", "");
                    paras[19] = new GPParameter("@DisCountCard", "");
                    paras[20] = new GPParameter("@PointCard", "");
                    paras[21] = new GPParameter("@PointNum", "0");
                    paras[22] = new GPParameter("@SuiyiDisCount", "0");
                    paras[23] = new GPParameter("@DJDisCount", "0");
                    paras[24] = new GPParameter("@ReceivedCard", "0");
                    paras[25] = new GPParameter("@MenberID", "");
                    paras[26] = new GPParameter("@CardID", "");
                    paras[27] = new GPParameter("@ReceivedTicket", "0");
                    paras[28] = new GPParameter("@ReceivedIC", "0");
                    paras[29] = new GPParameter("@ICCardNO", "");
                    paras[30] = new GPParameter("@ReceivedCredit", "0");
                    paras[31] = new GPParameter("@CompanyID", "");
                    paras[32] = new GPParameter("@IsSettle", "0");
                    paras[33] = new GPParameter("@SettleType", "0");
                    paras[34] = new GPParameter("@ReceivedCash", "0");
                    paras[35] = new GPParameter("@SumCost", "0");
                    paras[36] = new GPParameter("@MPrice", "0");
                    paras[37] = new GPParameter("@Memos", "");
                    // EndTime is filled with the open time here. Settlement writes the real end
                    // data.
                    paras[38] = new GPParameter("@EndTime", iSysDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    paras[39] = new GPParameter("@EndWorkTime", "");
                    paras[40] = new GPParameter("@EndUserID", "");
                    paras[41] = new GPParameter("@EndPlaceID", "");
                    paras[42] = new GPParameter("@EndCounterID", "0");
                    paras[43] = new GPParameter("@EndOrderID", "0");
                    paras[44] = new GPParameter("@Invoice", "0");
                    paras[45] = new GPParameter("@Deposit", "0");
                    paras[46] = new GPParameter("FanDate", "1900-01-01");
                    // InputIDP repeats the bill's own id.
                    paras[47] = new GPParameter("@InputIDP", temp);
                    // GetInserTBCheckInQuery supplies the insert statement, and all 48 array slots
                    // are filled before it runs.
                    SqlHelper.ExecuteNonQuery( GetInserTBCheckInQuery(), paras);

                    // Points the table at the new bill: state 2, a zero running Amount and the
                    // open time as CheckInTime. The UserID is stored as "0".
                    paras = new GPParameter[6];
                    paras[0] = new GPParameter("@TableID", id);
                    paras[1] = new GPParameter("@TableState", 2);
                    paras[2] = new GPParameter("@InputID", temp);
                    paras[3] = new GPParameter("@Amount", "0");
                    paras[4] = new GPParameter("@CheckInTime", iSysDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    paras[5] = new GPParameter("@UserID", "0");
                    strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery( strCom, paras);
                }
                else
                {
                    // Non-pay-later tables are only marked busy with an empty InputID, since each
                    // order on them creates and settles its own bill in AddConsum.
                    GPParameter[] paras = new GPParameter[6];
                    paras[0] = new GPParameter("@TableID", id);
                    paras[1] = new GPParameter("@TableState", 2);
                    paras[2] = new GPParameter("@InputID", "");
                    paras[3] = new GPParameter("@Amount", "0");
                    paras[4] = new GPParameter("@CheckInTime", iSysDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    paras[5] = new GPParameter("@UserID", "0");
                    strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery( strCom, paras);
                }
            }
            catch (System.Exception ex)
            {
                // Rethrown so CheckState or AddConsum can print the failure.
                throw ex;
            }
        }
        #endregion
        #region "转台"
        /// <summary>
        /// Moves a running bill from idOld to idNew. The old table must be in state 2, the new one
        /// in state 1, and both table types must share the same OpenType. When a check fails, a
        /// failure slip is printed and nothing is changed. Otherwise the bills, the TBTableChange
        /// log and both table rows are updated, in that order.
        /// </summary>
        private void ChangeTable(string idOld, string idNew)
        {
            try
            {
                string strPrinter = "";
                string printtype = "";
                string paperType = "";
                string printnum = "";

                // These printer settings are used only for the failure slips below.
                strCom = "SELECT * FROM TBPlace WHERE PlaceID='01'";
                DataTable tb = SqlHelper.ExecuteTables( strCom);
                if (tb.Rows.Count > 0)
                {
                    strPrinter = tb.Rows[0]["Print0"].ToString();
                    printtype = tb.Rows[0]["Print_tp"].ToString();
                    paperType = tb.Rows[0]["Paper_tp"].ToString();
                    printnum = tb.Rows[0]["Print_cnt"].ToString();
                }

                // Also fetches the table type's OpenType through a correlated subquery, so the
                // payment-mode check needs no second round trip.
                strCom = "SELECT InputID,UserID,BookingID,Amount,CheckInTime,Deposit,(SELECT OpenType FROM TBTableType WHERE TypeID=TableType) OpenType FROM TBTableList WHERE TableID='" + EscapeSql(idOld) + "' AND TableState=2";
                DataTable dtOld = SqlHelper.ExecuteTables( strCom);
                if (dtOld.Rows.Count == 0)
                {
                    PrintMessageTag("转台失败(" + idOld + "转到" + idNew + ")", "失败原因：原餐台状态必须为使用中！", strPrinter, printtype, paperType, printnum);
                    return;
                }
                strCom = "SELECT (SELECT OpenType FROM TBTableType WHERE TypeID=TableType) OpenType FROM TBTableList WHERE TableID='" + EscapeSql(idNew) + "' AND TableState=1";
                DataTable dtNew = SqlHelper.ExecuteTables( strCom);
                if (dtNew.Rows.Count == 0)
                {
                    PrintMessageTag("转台失败(" + idOld + "转到" + idNew + ")", "失败原因：新餐台状态必须为可用中！", strPrinter, printtype, paperType, printnum);
                    return;
                }
                // The OpenType values are trimmed before comparing, so padded values of the same
                // code count as equal.
                if (dtNew.Rows[0]["OpenType"].ToString().Trim() != dtOld.Rows[0]["OpenType"].ToString().Trim())
                {
                    PrintMessageTag("转台失败(" + idOld + "转到" + idNew + ")", "失败原因：因2个餐台的付款方式不一致，不能进学转台！", strPrinter, printtype, paperType, printnum);
                    return;
                }

                // A pay-later table has exactly one bill, whose id is stored on the old table row.
                // UpState=0 is reset on the moved bill.
                if (dtNew.Rows[0]["OpenType"].ToString().Trim() == "0")
                {
                    strCom = "UPDATE TBCheckIn SET TableID='" + EscapeSql(idNew) + "',UpState=0 WHERE InputID='" + EscapeSql(dtOld.Rows[0]["InputID"].ToString()) + "'";
                    SqlHelper.ExecuteNonQuery(strCom);
                }
                else
                {
                    // Other open types create a bill per order, so every not-yet-settled bill
                    // (IsSettle<>1) on the old table is moved one by one.
                    strCom = "SELECT InputID FROM TBCheckIn WHERE TableID='" + EscapeSql(idOld) + "' AND IsSettle<>1";
                    DataTable dt = SqlHelper.ExecuteTables( strCom);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strCom = "UPDATE TBCheckIn SET TableID='" + EscapeSql(idNew) + "',UpState=0 WHERE InputID='" + EscapeSql(dt.Rows[i]["InputID"].ToString()) + "'";
                        SqlHelper.ExecuteNonQuery( strCom);
                    }
                }

                GPParameter[] paras = new GPParameter[5];
                paras[0] = new GPParameter("@FromTable", idOld);
                paras[1] = new GPParameter("@ToTable", idNew);
                paras[2] = new GPParameter("@InputID", dtOld.Rows[0]["InputID"].ToString());
                paras[3] = new GPParameter("@UserID", dtOld.Rows[0]["UserID"].ToString());
                // InDate uses the local clock, unlike CheckIn, which uses server time.
                paras[4] = new GPParameter("@InDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                strCom = "INSERT INTO TBTableChange (FromTable,ToTable,InputID,UserID,InDate)VALUES(@FromTable,@ToTable,@InputID,@UserID,@InDate)";
                SqlHelper.ExecuteNonQuery( strCom, paras);

                // The new table takes over the old table's bill id, booking, running amount, open
                // time, user and deposit, and goes to state 2.
                paras = new GPParameter[8];
                paras[0] = new GPParameter("@InputID", dtOld.Rows[0]["InputID"].ToString());
                paras[1] = new GPParameter("@BookingID", dtOld.Rows[0]["BookingID"].ToString());
                paras[2] = new GPParameter("@Amount", dtOld.Rows[0]["Amount"].ToString());
                // Parsing CheckInTime throws when it is empty or not a date. The TBCheckIn and
                // TBTableChange writes above have already run by then.
                paras[3] = new GPParameter("@CheckInTime", Convert.ToDateTime(dtOld.Rows[0]["CheckInTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                paras[4] = new GPParameter("@UserID", dtOld.Rows[0]["UserID"].ToString());
                paras[5] = new GPParameter("@TableState", "2");
                paras[6] = new GPParameter("@TableID", idNew);
                paras[7] = new GPParameter("@Deposit", dtOld.Rows[0]["Deposit"].ToString());
                strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,BookingID=@BookingID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID,Deposit=@Deposit WHERE TableID=@TableID";
                SqlHelper.ExecuteNonQuery( strCom, paras);

                // The old table returns to state 1 with its bill, booking, amount and deposit
                // cleared. CheckInTime and UserID are not part of this statement and keep their
                // values.
                paras = new GPParameter[6];
                paras[0] = new GPParameter("@InputID", "");
                paras[1] = new GPParameter("@BookingID", "");
                paras[2] = new GPParameter("@Amount", "0");
                paras[3] = new GPParameter("@TableState", "1");
                paras[4] = new GPParameter("@TableID", idOld);
                paras[5] = new GPParameter("@Deposit", "0");
                strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,BookingID=@BookingID,Amount=@Amount,Deposit=@Deposit WHERE TableID=@TableID";
                SqlHelper.ExecuteNonQuery( strCom, paras);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "点菜机下单"
        /// <summary>
        /// Handles one order message from a touch terminal. Parts are split on '↕': the first part
        /// is the table id, and each later part is a dish whose fields are split on '↓' as MenuID,
        /// Counts, BuyType and Memos. Returns 1 when the order was applied or ignored, and 0 after
        /// printing a failure slip.
        /// </summary>
        public int AddConsum(string msg)
        {
            string strPrinter = "";
            string printtype = "";
            string paperType = "";
            string printnum = "";

            // This printer lookup runs outside the try, so a database error here reaches the
            // caller instead of becoming a failure slip.
            DataTable tempTB = SqlHelper.ExecuteTables( "SELECT * FROM TBPlace WHERE PlaceID='01'");
            if (tempTB.Rows.Count > 0)
            {
                strPrinter = tempTB.Rows[0]["Print0"].ToString();
                printtype = tempTB.Rows[0]["Print_tp"].ToString();
                paperType = tempTB.Rows[0]["Paper_tp"].ToString();
                printnum = tempTB.Rows[0]["Print_cnt"].ToString();
            }

            string tableNo = "";

            try
            {
                string[] tables = msg.Split('↕');
                // Split on a non-empty or empty string always yields at least one element. An
                // empty message therefore arrives as an empty table id, which fails the table
                // lookup below.
                if (tables.Length == 0)
                {
                    PrintMessageTag("点菜机点菜失败", " 原因：下单信息有误！", strPrinter, printtype, paperType, printnum);
                    return 0;
                }
                tableNo = tables[0];
                // Server time stamps the bill and its business date, as in CheckIn.
                DateTime iSysDateTime = gf.GetServerTime();
                string sql = "SELECT InputID,TableState,(SELECT OpenType FROM TBTableType WHERE TypeID=TableType) OpenType FROM TBTableList WHERE TableID='" + EscapeSql(tableNo) + "'";
                DataTable dtTable = SqlHelper.ExecuteTables( sql);
                if (dtTable.Rows.Count == 0)
                {
                    PrintMessageTag("点菜机点菜失败(" + tableNo + ")", "原因：餐桌信息有误！", strPrinter, printtype, paperType, printnum);
                    return 0;
                }
                // An available pay-later table is opened first with one guest. The table is then
                // read again so the new bill id and state 2 drive the rest of the order.
                if (dtTable.Rows[0]["TableState"].ToString() == "1" && dtTable.Rows[0]["OpenType"].ToString() == "0")
                {
                    CheckIn(tableNo, "1");
                    sql = "SELECT InputID,TableState,(SELECT OpenType FROM TBTableType WHERE TypeID=TableType) OpenType FROM TBTableList WHERE TableID='" + EscapeSql(tableNo) + "'";
                    dtTable = SqlHelper.ExecuteTables( sql);
                }

                sql = "";
                // Builds one SELECT per dish joined with UNION ALL. Each SELECT echoes the
                // terminal's MenuID, Counts, BuyType and Memos next to the menu data from
                // ViewMenuList. For example, "T1↕101↓2↓0↓↕205↓1↓1↓3" yields two SELECTs. A dish
                // whose MenuID is not in ViewMenuList contributes no row, and a part with fewer
                // than four fields throws IndexOutOfRangeException into the catch.
                for (int i = 1; i < tables.Length; i++)
                {
                    string[] menus = tables[i].Split('↓');
                    if (i > 1) { sql += " union all "; }
                    // ToSqlNumber only lets numeric text through, because these three values are
                    // written into the SQL unquoted.
                    sql += "SELECT " + ToSqlNumber(menus[0]) + " MenuID,";
                    sql += ToSqlNumber(menus[1]) + " Counts,";
                    sql += ToSqlNumber(menus[2]) + " BuyType,";
                    // Memos is quoted after doubling its single quotes. InsertNewMenu later treats
                    // it as a remark id, with "0" or empty meaning no remark.
                    sql += "'" + EscapeSql(menus[3]) + "' Memos,";
                    sql += "B.MenuName0 MenuName,B.ClassID ClassID,B.PlaceID PlaceID,B.UnitID UnitID,B.IsCompo MenuType,B.SPrice SPrice,B.CPrice CPrice,B.Rate Rate,B.MPrice MPrice,B.IsStock IsStock,B.UnitName0 UnitName ";
                    sql += " from ViewMenuList B WHERE B.MenuID='" + EscapeSql(menus[0]) + "'";
                }
                DataTable dtMenu = SqlHelper.ExecuteTables( sql);
                string inputID = "";
                // A pay-later table adds to its open bill. Other open types get a fresh bill id
                // built with the same date-plus-sequence rule as CheckIn.
                if (dtTable.Rows[0]["OpenType"].ToString() == "0")
                {
                    inputID = dtTable.Rows[0]["InputID"].ToString();
                }
                else
                {
                    sql = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + iSysDateTime.ToString("yyyyMMdd") + "'";
                    inputID = SqlHelper.ExecuteScalar( sql).ToString();
                    if (inputID == "")
                    {
                        inputID = iSysDateTime.ToString("yyyyMMdd") + ("0001");
                    }
                    else
                    {
                        inputID = iSysDateTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1).ToString("0000"));
                    }
                }
                string userIDTemp = ParamInfo.USER_ID;
                // The first dish's BuyType becomes the default for the whole order, and for slip
                // headings. InsertConsum still prefers each row's own BuyType when present.
                string buyType = dtMenu.Rows.Count > 0 ? dtMenu.Rows[0]["BuyType"].ToString() : "0";
                // State 1 here can only be a table of a non-pay-later type, because pay-later
                // tables were opened above. It gets a new prepaid bill through flag 1.
                if (dtTable.Rows[0]["TableState"].ToString() == "1")
                {
                    //可用
                    AddConsum(1, inputID, tableNo, "1", dtMenu, iSysDateTime, buyType);
                }
                else if (dtTable.Rows[0]["TableState"].ToString() == "2")
                {
                    // In-use pay-later tables append to their bill (flag 0). In-use tables of
                    // other types get another prepaid bill (flag 1).
                    if (dtTable.Rows[0]["OpenType"].ToString() == "0")
                    {
                        AddConsum(0, inputID, tableNo, "1", dtMenu, iSysDateTime, buyType);
                    }
                    else
                    {
                        //使用中
                        AddConsum(1, inputID, tableNo, "1", dtMenu, iSysDateTime, buyType);
                    }
                }
                else if (dtTable.Rows[0]["TableState"].ToString() == "3" || dtTable.Rows[0]["TableState"].ToString() == "4")
                {
                    //预约或故障
                    PrintMessageTag("点菜机点菜失败(" + tableNo + ")", "原因：故障或预定餐台，不能进行点菜！", strPrinter, printtype, paperType, printnum);
                    // Reserved or faulty tables (states 3 and 4) refuse the order. Any state not
                    // handled above falls through and still returns 1 without writing anything.
                    return 0;
                }

                // Success is reported only after the private AddConsum and its printing finished
                // without throwing.
                return 1;
            }
            catch (Exception ex)
            {
                // Errors from the private overload have already printed a slip before being
                // rethrown, so they print a second slip here.
                PrintMessageTag("点菜机点菜失败(" + tableNo + ")", "原因：" + ex.Message, strPrinter, printtype, paperType, printnum);
                return 0;
            }
        }
        /// <summary>
        /// Writes an order for tbMenu. With flag 0, it inserts the dishes into an existing bill and
        /// raises the table's Amount. With any other flag, it writes a prepaid bill settled at
        /// once: default discount, rounding, insert, dish rows, receipt copies, optional drawer
        /// pulse, and the table marked in use. An empty tbMenu writes nothing.
        /// </summary>
        private void AddConsum(int flag, string inputID, string tableNo, string guestCount, DataTable tbMenu, DateTime inTime, string buyType)
        {
            try
            {
                if (tbMenu.Rows.Count == 0) { return; }
                GPParameter[] paras;


                // consumMoney sums cost price, consumMoney1 sums MPrice, and consumMoney2 sums
                // selling price, each times Counts. For example, dishes 12×2 and 8×1 give
                // consumMoney2 = 32.
                decimal consumMoney = 0;
                decimal consumMoney1 = 0;
                decimal consumMoney2 = 0;
                for (int i = 0; i < tbMenu.Rows.Count; i++)
                {
                    consumMoney += Convert.ToDecimal(tbMenu.Rows[i]["CPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"]);
                    consumMoney1 += Convert.ToDecimal(tbMenu.Rows[i]["MPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"]);
                    consumMoney2 += Convert.ToDecimal(tbMenu.Rows[i]["SPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"]);
                }

                if (flag == 0)
                {
                    // On the pay-later path the dish rows are written before the amount update, so
                    // a failure while inserting dishes leaves Amount unchanged.
                    InsertNewMenu(tbMenu, tableNo, inputID, inTime, buyType);
                    // The table's running Amount grows by the undiscounted selling-price total of
                    // this order.
                    strCom = "UPDATE TBTableList SET Amount=Amount+" + consumMoney2 + " WHERE TableID='" + EscapeSql(tableNo) + "'";
                    SqlHelper.ExecuteNonQuery( strCom);
                }
                else
                {
                    paras = new GPParameter[48];
                    decimal SettleAmt = 0;
                    paras[0] = new GPParameter("@InputID", inputID);
                    paras[1] = new GPParameter("@CheckInFlag", "0");
                    paras[2] = new GPParameter("@TableID", tableNo);
                    paras[3] = new GPParameter("@GuestCount", guestCount);
                    paras[4] = new GPParameter("@GuestName", "");
                    paras[5] = new GPParameter("@StrTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    // Business date and shift are chosen exactly as in CheckIn, but from inTime.
                    strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                    string orderTime = SqlHelper.ExecuteScalar( strCom).ToString();
                    if (orderTime.Trim() == "")
                    {
                        paras[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        if (Convert.ToInt32(inTime.ToString("HHmm")) < Convert.ToInt32(orderTime))
                        {
                            paras[6] = new GPParameter("@StrWorkTime", inTime.AddDays(-1).ToString("yyyyMMdd"));
                        }
                        else
                        {
                            paras[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
                        }
                    }
                    paras[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                    paras[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                    paras[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                    paras[10] = new GPParameter("@StrOrderID", "1");
                    strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                    DataTable dtOrder = SqlHelper.ExecuteTables( strCom);
                    if (dtOrder.Rows.Count == 0)
                    {
                        paras[10] = new GPParameter("@StrOrderID", "1");
                    }
                    else if (dtOrder.Rows.Count == 1)
                    {
                        paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[0]["OrderID"].ToString());
                    }
                    else
                    {
                        for (int i = 0; i < dtOrder.Rows.Count; i++)
                        {
                            if (i == dtOrder.Rows.Count - 1)
                            {
                                if ((Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || inTime < Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                {
                                    paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                }
                            }
                            else
                            {
                                if (Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                {
                                    paras[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                }
                            }
                        }
                    }
                    paras[11] = new GPParameter("@GroupID", "");
                    paras[12] = new GPParameter("@ConsumPrice", consumMoney2);
                    paras[13] = new GPParameter("@BaseConsume", "0");
                    paras[14] = new GPParameter("@Service", "0");
                    paras[15] = new GPParameter("@Rate", "0");
                    // The payable before discount is the selling-price total, and the discount is
                    // carried separately in CardDisCount.
                    paras[16] = new GPParameter("@SumShould", consumMoney2);

                    // Only the first active default discount scheme is used. DiscountFlag "0"
                    // always applies. "1" applies when the column named after today's English
                    // weekday, such as "Monday", holds "1". Any other flag applies when the
                    // current yyMM lies between StrDate and EndDate inclusive.
                    strCom = "SELECT * FROM TBDiscountType WHERE UseYn=0 AND IsDefault='1'";
                    DataTable dtCardDis = SqlHelper.ExecuteTables( strCom);
                    decimal cardDisCount = 0;
                    if (dtCardDis.Rows.Count > 0)
                    {
                        if (dtCardDis.Rows[0]["DiscountFlag"].ToString() == "0")
                        {
                            // Each TBDiscountRange row gives a class and its rate. The discount is
                            // selling price × Counts × (1 − rate) for every ordered dish of that
                            // class. For example, rate 0.8 on a 50×2 dish adds 20.
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtCardDis.Rows[0]["DiscountID"].ToString();
                            DataTable dtRange = SqlHelper.ExecuteTables( strCom);
                            for (int i = 0; i < dtRange.Rows.Count; i++)
                            {
                                DataRow[] dr1 = tbMenu.Select("ClassID=" + dtRange.Rows[i]["ClassID"].ToString());
                                for (int j = 0; j < dr1.Length; j++)
                                {
                                    cardDisCount += Convert.ToDecimal(dr1[j]["SPrice"]) * Convert.ToDecimal(dr1[j]["Counts"]) * ((decimal)1.0 - Convert.ToDecimal(dtRange.Rows[i]["DiscountValue"]));
                                }
                            }
                        }
                        else if (dtCardDis.Rows[0]["DiscountFlag"].ToString() == "1")
                        {
                            // The weekday test uses the local clock, not inTime.
                            if (dtCardDis.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "1")
                            {
                                strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtCardDis.Rows[0]["DiscountID"].ToString();
                                DataTable dtRange = SqlHelper.ExecuteTables( strCom);
                                for (int i = 0; i < dtRange.Rows.Count; i++)
                                {
                                    DataRow[] dr1 = tbMenu.Select("ClassID=" + dtRange.Rows[i]["ClassID"].ToString());
                                    for (int j = 0; j < dr1.Length; j++)
                                    {
                                        cardDisCount += Convert.ToDecimal(dr1[j]["SPrice"]) * Convert.ToDecimal(dr1[j]["Counts"]) * ((decimal)1.0 - Convert.ToDecimal(dtRange.Rows[i]["DiscountValue"]));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // StrDate and EndDate are compared as integers in yyMM form, so the
                            // range works on whole months.
                            if (Convert.ToInt32(dtCardDis.Rows[0]["StrDate"]) <= Convert.ToInt32(DateTime.Now.ToString("yyMM")) && Convert.ToInt32(dtCardDis.Rows[0]["EndDate"]) >= Convert.ToInt32(DateTime.Now.ToString("yyMM")))
                            {
                                strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtCardDis.Rows[0]["DiscountID"].ToString();
                                DataTable dtRange = SqlHelper.ExecuteTables( strCom);
                                for (int i = 0; i < dtRange.Rows.Count; i++)
                                {
                                    DataRow[] dr1 = tbMenu.Select("ClassID=" + dtRange.Rows[i]["ClassID"].ToString());
                                    for (int j = 0; j < dr1.Length; j++)
                                    {
                                        cardDisCount += Convert.ToDecimal(dr1[j]["SPrice"]) * Convert.ToDecimal(dr1[j]["Counts"]) * ((decimal)1.0 - Convert.ToDecimal(dtRange.Rows[i]["DiscountValue"]));
                                    }
                                }
                            }
                        }
                        // The scheme id is recorded as DisCountType only when it produced a
                        // positive discount.
                        paras[17] = new GPParameter("@CardDisCount", cardDisCount);
                        if (cardDisCount > 0)
                        {
                            paras[18] = new GPParameter("@DisCountType", dtCardDis.Rows[0]["DiscountID"].ToString());
                        }
                        else
                        {
                            paras[18] = new GPParameter("@DisCountType", "");
                        }
                    }
                    else
                    {
                        paras[17] = new GPParameter("@CardDisCount", "0");
                        paras[18] = new GPParameter("@DisCountType", "");
                    }
                    paras[19] = new GPParameter("@DisCountCard", "");
                    paras[20] = new GPParameter("@PointCard", "");
                    paras[21] = new GPParameter("@PointNum", "0");
                    paras[22] = new GPParameter("@SuiyiDisCount", "0");
                    paras[23] = new GPParameter("@DJDisCount", "0");
                    paras[24] = new GPParameter("@ReceivedCard", "0");
                    paras[25] = new GPParameter("@MenberID", "");
                    paras[26] = new GPParameter("@CardID", "");
                    paras[27] = new GPParameter("@ReceivedTicket", "0");
                    paras[28] = new GPParameter("@ReceivedIC", "0");
                    paras[29] = new GPParameter("@ICCardNO", "");
                    // Payable = selling total − discount, then shaped by ISROUNDING: "1" rounds
                    // up, "2" rounds down, "3" uses Math.Round with its default to-even midpoint
                    // rule, and anything else keeps it exact. For example, 32 − 6.5 = 25.5 gives
                    // 26, 25 and 26. A payable of 24.5 under "3" gives 24.
                    if (ParamInfo.ISROUNDING == "1")
                    {
                        SettleAmt = Convert.ToDecimal(Math.Ceiling(Convert.ToDecimal(consumMoney2) - Convert.ToDecimal(paras[17].getVal().ToString())));
                    }
                    else if (ParamInfo.ISROUNDING == "2")
                    {
                        SettleAmt = Convert.ToDecimal(Math.Floor(Convert.ToDecimal(consumMoney2) - Convert.ToDecimal(paras[17].getVal().ToString())));
                    }
                    else if (ParamInfo.ISROUNDING == "3")
                    {
                        SettleAmt = Convert.ToDecimal(Math.Round(Convert.ToDecimal(consumMoney2) - Convert.ToDecimal(paras[17].getVal().ToString()), 0));
                    }
                    else
                    {
                        SettleAmt = Convert.ToDecimal(consumMoney2) - Convert.ToDecimal(paras[17].getVal().ToString());
                    }


                    paras[30] = new GPParameter("@ReceivedCredit", "0");
                    paras[31] = new GPParameter("@CompanyID", "");
                    // IsSettle "2" with SettleType "4" marks the bill as paid at ordering, with
                    // the payable recorded as cash received.
                    paras[32] = new GPParameter("@IsSettle", "2");
                    paras[33] = new GPParameter("@SettleType", "4");
                    // A discount larger than the total is clamped so the cash received is never
                    // negative. The clamped value is also what the receipt shows.
                    if (SettleAmt < 0)
                    {
                        SettleAmt = 0;
                    }
                    paras[34] = new GPParameter("@ReceivedCash", SettleAmt);


                    paras[35] = new GPParameter("@SumCost", consumMoney);
                    paras[36] = new GPParameter("@MPrice", consumMoney1);
                    paras[37] = new GPParameter("@Memos", "先付款手动结账");
                    paras[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    // The end business date and end shift copy the start values, since the bill
                    // opens and closes in the same step.
                    paras[39] = new GPParameter("@EndWorkTime", paras[6].getVal().ToString());
                    paras[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                    paras[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                    paras[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                    paras[43] = new GPParameter("@EndOrderID", paras[10].getVal().ToString());
                    paras[44] = new GPParameter("@Invoice", "0");
                    paras[45] = new GPParameter("@Deposit", "0");
                    paras[46] = new GPParameter("@FanDate", "1900-01-01");
                    paras[47] = new GPParameter("@InputIDP", inputID);
                    SqlHelper.ExecuteNonQuery( GetInserTBCheckInQuery(), paras);

                    // InsertNewMenu works on a copy, so tbMenu still holds the ordered rows, set
                    // meals included, for the receipt built next.
                    InsertNewMenu(tbMenu, tableNo, inputID, inTime, buyType);

                    // Receipt rows show name, "price×count" and the line total to one decimal, and
                    // m sums those rounded line totals. For example, 12×2 prints "24.0".
                    if (tbMenu.Rows.Count > 0)
                    {
                        decimal m = 0;
                        string br1 = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";
                        DataTable dt1 = CreatePrintTable(1);
                        for (int k = 0; k < tbMenu.Rows.Count; k++)
                        {
                            DataRow dr1 = dt1.NewRow();
                            dr1["NM"] = tbMenu.Rows[k]["MenuName"].ToString();
                            dr1["NUM"] = tbMenu.Rows[k]["SPrice"].ToString() + "×" + tbMenu.Rows[k]["Counts"].ToString();
                            dr1["PC"] = Convert.ToDecimal(Convert.ToDecimal(tbMenu.Rows[k]["SPrice"]) * Convert.ToDecimal(tbMenu.Rows[k]["Counts"])).ToString("0.0");
                            dt1.Rows.Add(dr1);
                            m += Convert.ToDecimal(dr1["PC"]);
                        }
                        string[] q = new string[5];
                        q[0] = "账单号：" + inputID;
                        if (ParamInfo.PRINTNUMTYPE == "0")
                        {
                            q[1] = "餐台号：" + tableNo;
                        }
                        else
                        {
                            // The sequence number is the four digits after the date in the bill
                            // id.
                            q[1] = "顺序号：" + inputID.Trim().Substring(8, 4);
                        }
                        q[2] = "消费总额：" + m.ToString("0.0");
                        // When the payable differs from the listed total, a discount line (m −
                        // SettleAmt) and the payable are printed. Otherwise q[4] stays null and
                        // only the total line is shown as payable. For example, m 32.0 and
                        // SettleAmt 26 print a discount of 6.0.
                        if (m != SettleAmt)
                        {
                            q[3] = "方案打折：" + Convert.ToDecimal(m - SettleAmt).ToString("0.0");
                            q[4] = "应付金额：" + SettleAmt.ToString("0.0");
                        }
                        else
                        {
                            q[3] = "应付金额：" + m.ToString("0.0");
                        }
                        // Prints as many receipt copies as Print_cnt on place '01'.
                        // Convert.ToInt32 turns a null scalar (no such row) into 0 copies.
                        int tempPCount = Convert.ToInt32(SqlHelper.ExecuteScalar( "select Print_cnt FROM TBPlace WHERE PlaceID='01'"));
                        for (int k = 0; k < tempPCount; k++)
                        {
                            PrintCheckOutTag(dt1, q);
                        }
                    }
                    // When QIANXIANG is "1", an ESC/POS generate-pulse command (ESC p) is sent raw
                    // to the default printer, which opens a cash drawer wired to that printer.
                    if (ParamInfo.QIANXIANG == "1")
                    {
                        // A new PrintDocument's settings name the system default printer, not the
                        // place '01' printer.
                        PrintDocument pDoc = new PrintDocument();
                        string strPrinter1 = pDoc.PrinterSettings.PrinterName;
                        string strOut1 = "" + ((char)(27)) + "p" + ((char)(0)) + ((char)(60)) + ((char)(255));
                        RawPrinterHelper.SendStringToPrinter(strPrinter1, strOut1);
                    }
                    // Marks the table in use and adds the undiscounted selling total to Amount.
                    // CheckInTime is set from the local clock, so it moves with every prepaid
                    // order.
                    strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+" + consumMoney2 + ",CheckInTime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TableID='" + EscapeSql(tableNo) + "'";
                    SqlHelper.ExecuteNonQuery( strCom, paras);
                }
            }
            catch (Exception ex)
            {
                // A failure prints a slip on the place '01' printer and is rethrown, so
                // AddConsum(string) also sees it.
                string strPrinter = "";
                string printtype = "";
                string paperType = "";
                string printnum = "";

                DataTable tempTB = SqlHelper.ExecuteTables( "SELECT * FROM TBPlace WHERE PlaceID='01'");
                if (tempTB.Rows.Count > 0)
                {
                    strPrinter = tempTB.Rows[0]["Print0"].ToString();
                    printtype = tempTB.Rows[0]["Print_tp"].ToString();
                    paperType = tempTB.Rows[0]["Paper_tp"].ToString();
                    printnum = tempTB.Rows[0]["Print_cnt"].ToString();
                }
                PrintMessageTag("点菜机点菜失败(" + tableNo + ")", "原因：" + ex.Message, strPrinter, printtype, paperType, printnum);
                throw ex;
            }
        }
        /// <summary>
        /// Writes an order's dish rows and prints one pick-up slip with the order total on the
        /// place '01' printer. Unlike InsertNewMenu, it changes the caller's tbMenu in place: set
        /// meals are replaced by their component rows. The price parameter is only shown on the
        /// slip.
        /// </summary>
        private void InsertNewMenu1(string inputID, DataTable tbMenu, string tableNum, DateTime inTime, decimal price, string buyType)
        {
            DataTable tbKC = CreatePrintTable(2);
            DataTable tbFW = CreatePrintTable(2);

            DataRow drNew;

            string strPrinter = "";
            string printtype = "";
            string paperType = "";
            string printnum = "";

            DataTable tempTB = SqlHelper.ExecuteTables( "SELECT * FROM TBPlace WHERE PlaceID='01'");
            if (tempTB.Rows.Count > 0)
            {
                strPrinter = tempTB.Rows[0]["Print0"].ToString();
                printtype = tempTB.Rows[0]["Print_tp"].ToString();
                paperType = tempTB.Rows[0]["Paper_tp"].ToString();
                printnum = tempTB.Rows[0]["Print_cnt"].ToString();
            }

            try
            {
                // Rows of class 2 are expanded through TBMenuCompose. The parent row is written as
                // consumption first, then replaced by its components.
                DataRow[] tbtemp = tbMenu.Select("ClassID=2");
                DataTable tb = new DataTable();
                if (tbtemp.Length > 0)
                {
                    for (int j = 0; j < tbtemp.Length; j++)
                    {
                        InsertConsum(tbtemp[j], inputID, inTime, buyType);
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID WHERE A.MenuID='" + tbtemp[j]["MenuID"].ToString() + "'";
                        tb = SqlHelper.ExecuteTables( strCom);
                        for (int i1 = 0; i1 < tb.Rows.Count; i1++)
                        {
                            drNew = tbMenu.NewRow();
                            drNew["MenuID"] = tb.Rows[i1]["SubMenuID"].ToString();
                            drNew["MenuName"] = tb.Rows[i1]["MenuName"].ToString();
                            drNew["PlaceID"] = tb.Rows[i1]["PlaceID"].ToString();
                            drNew["IsStock"] = tb.Rows[i1]["IsStock"].ToString();
                            drNew["Memos"] = tbtemp[j]["Memos"].ToString();
                            drNew["UnitName"] = tb.Rows[i1]["UnitName"].ToString();
                            drNew["MenuType"] = "1";
                            // A component's count is its Nums times the parent's count. For
                            // example, 2 per set with 3 sets ordered gives 6.
                            drNew["Counts"] = Convert.ToDecimal(tb.Rows[i1]["Nums"].ToString()) * Convert.ToDecimal(tbtemp[j]["Counts"].ToString());
                            drNew["OrderNo"] = "0";
                            tbMenu.Rows.Add(drNew);
                        }
                        // Removing the parent is fine while looping because tbtemp is an array
                        // returned by Select, not a live view of the table.
                        tbMenu.Rows.Remove(tbtemp[j]);
                    }
                }

                for (int i = 0; i < tbMenu.Rows.Count; i++)
                {
                    // Only MenuType "0" rows become consumption rows here. Components carry
                    // MenuType "1" because their parent was already written.
                    if (tbMenu.Rows[i]["MenuType"].ToString().Trim() == "0")
                    {
                        InsertConsum(tbMenu.Rows[i], inputID, inTime, buyType);
                    }

                    //更新库存
                    if (tbMenu.Rows[i]["IsStock"].ToString() == "1")
                    {
                        // Every row, components included, adjusts stock with direction 1.
                        // InsertDelMenu passes −1 for returns. The last argument follows the row's
                        // IsStock being "1".
                        SetStockInfo(tbMenu.Rows[i]["MenuID"].ToString(), Convert.ToDecimal(tbMenu.Rows[i]["Counts"].ToString()), 1, 1);
                    }
                    else
                    {
                        SetStockInfo(tbMenu.Rows[i]["MenuID"].ToString(), Convert.ToDecimal(tbMenu.Rows[i]["Counts"].ToString()), 1, 0);
                    }
                    drNew = tbKC.NewRow();
                    drNew["NM"] = tbMenu.Rows[i]["MenuName"].ToString();
                    drNew["NUM"] = Convert.ToDecimal(tbMenu.Rows[i]["Counts"].ToString()).ToString("0.0") + "/" + tbMenu.Rows[i]["UnitName"].ToString();
                    drNew["MSG"] = tbMenu.Rows[i]["Memos"].ToString();
                    drNew["ORD"] = "0";
                    tbKC.Rows.Add(drNew);
                }
                // PRINTNUMTYPE "0" titles the slip with the table number. Otherwise it uses the
                // bill's sequence digits after the date.
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    PrintAddConsmumTagByPage("领菜单 (" + tableNum + ")" + "\r\n消费总额：" + price.ToString("0.0"), "", "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                }
                else
                {
                    PrintAddConsmumTagByPage("领菜单 (" + inputID.Substring(8) + ")" + "\r\n消费总额：" + price.ToString("0.0"), "", "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                }
            }
            catch (Exception ex)
            {
                // The failure is printed on the place '01' printer and then rethrown.
                PrintMessageTag("点菜机点菜失败(" + tableNum + ")", "原因：" + ex.Message, strPrinter, printtype, paperType, printnum);
                throw ex;
            }
        }
        /// <summary>
        /// Writes an order's dish rows and prints per-department kitchen slips, then delivery slips
        /// grouped by delivery printer. It works on a copy of tbMenu1, so the caller's rows stay
        /// untouched for its receipt. Consumption rows are written inside the department loop, so a
        /// dish whose PlaceID matches no consuming department is not written there.
        /// </summary>
        private void InsertNewMenu(DataTable tbMenu1, string tableNum, string inputID, DateTime inTime, string buyType)
        {
            DataTable tbKC = CreatePrintTable(2);
            DataTable tbFW = CreatePrintTable(2);

            DataRow[] tempRows;
            DataRow drNew;

            DataTable tbMenu = tbMenu1.Copy();

            string strPrinter = "";
            string printtype = "";
            string paperType = "";
            string printnum = "";
            try
            {
                // Set meals (class 2) are written as one parent consumption row and replaced in
                // the copy by their components.
                DataRow[] tbtemp = tbMenu.Select("ClassID=2");
                DataTable tb = new DataTable();
                if (tbtemp.Length > 0)
                {
                    for (int j = 0; j < tbtemp.Length; j++)
                    {
                        InsertConsum(tbtemp[j], inputID, inTime, buyType);
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + tbtemp[j]["MenuID"].ToString() + "'";
                        tb = SqlHelper.ExecuteTables( strCom);
                        for (int i1 = 0; i1 < tb.Rows.Count; i1++)
                        {
                            drNew = tbMenu.NewRow();
                            drNew["MenuID"] = tb.Rows[i1]["SubMenuID"].ToString();
                            drNew["MenuName"] = tb.Rows[i1]["MenuName"].ToString();
                            drNew["PlaceID"] = tb.Rows[i1]["PlaceID"].ToString();
                            if (tb.Rows[i1]["IsStock"].ToString().Trim() == "0")
                            {
                                // IsStock is stored as a boolean because the copy's column comes
                                // from the menu query, unlike the string used in InsertNewMenu1.
                                drNew["IsStock"] = false;
                            }
                            else
                            {
                                drNew["IsStock"] = true;
                            }
                            drNew["Memos"] = tbtemp[j]["Memos"].ToString();
                            drNew["UnitName"] = tb.Rows[i1]["UnitName"].ToString();
                            // MenuType is set to true, whose text "True" is not "0", so the
                            // department loop does not write these components as consumption rows.
                            drNew["MenuType"] = true;
                            drNew["Counts"] = Convert.ToDecimal(tb.Rows[i1]["Nums"].ToString()) * Convert.ToDecimal(tbtemp[j]["Counts"].ToString());
                            drNew["OrderNo"] = "0";
                            tbMenu.Rows.Add(drNew);
                        }
                        tbMenu.Rows.Remove(tbtemp[j]);
                    }
                }

                #region "换为厨打按出品部门打印"
                // Every place with IsConsume=1 acts as a kitchen department with its own printer,
                // paper type and copy count.
                strCom = "SELECT * FROM TBPlace WHERE IsConsume=1";
                DataTable dtP = SqlHelper.ExecuteTables( strCom);
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    printtype = dtP.Rows[i]["Print_tp"].ToString();
                    tbKC = CreatePrintTable(2);
                    // Only dishes whose PlaceID text equals the department id exactly are
                    // selected, and a fresh slip table is started for each department.
                    tempRows = tbMenu.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                    paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                    printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();
                    for (int j = 0; j < tempRows.Length; j++)
                    {
                        if (tempRows[j]["MenuType"].ToString().Trim() == "0" || tempRows[j]["MenuType"].ToString().Trim() == "0")
                        {
                            InsertConsum(tempRows[j], inputID, inTime, buyType);
                        }

                        //更新库存
                        if (tempRows[j]["IsStock"].ToString() == "1")
                        {
                            SetStockInfo(tempRows[j]["MenuID"].ToString(), Convert.ToDecimal(tempRows[j]["Counts"].ToString()), 1, 1);
                        }
                        else
                        {
                            SetStockInfo(tempRows[j]["MenuID"].ToString(), Convert.ToDecimal(tempRows[j]["Counts"].ToString()), 1, 0);
                        }


                        drNew = tbKC.NewRow();
                        drNew["NM"] = tempRows[j]["MenuName"].ToString();

                        drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                        // Memos holds a remark id. "0" or empty means no remark, and otherwise the
                        // remark text is looked up. A missing id yields null and an empty message,
                        // and a DBNull name also ends up empty through ToString.
                        if (tempRows[j]["Memos"].ToString().Trim() == "0" || tempRows[j]["Memos"].ToString().Trim() == "")
                        {
                            drNew["MSG"] = "";
                        }
                        else
                        {
                            strCom = "SELECT RemarkName0 FROM TBRemark WHERE RemarkID='" + EscapeSql(tempRows[j]["Memos"].ToString()) + "'";
                            object objR = SqlHelper.ExecuteScalar( strCom);
                            if (objR != null)
                            {
                                drNew["MSG"] = objR.ToString();
                            }
                            else
                            {
                                drNew["MSG"] = "";
                            }
                        }
                        drNew["ORD"] = "0";
                        tbKC.Rows.Add(drNew);
                    }
                    if (tempRows.Length > 0)
                    {
                        // Print0 is mapped to a printer name: empty or the "do not print" marker
                        // skips printing, the "local print" marker becomes an empty printer name,
                        // and anything else is used as the printer name.
                        if (dtP.Rows[i]["Print0"].ToString().Trim() == "")
                        {
                            strPrinter = "不打印";
                        }
                        else if (dtP.Rows[i]["Print0"].ToString().Trim() == "不打印")
                        {
                            strPrinter = "不打印";
                        }
                        else if (dtP.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                        {
                            strPrinter = "";
                        }
                        else
                        {
                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                        }

                        // Maps BuyType to the slip's serving-instruction heading. "1", "2" and "3"
                        // have their own labels, and "0" or any other value prints none.
                        string buyStr = "";
                        if (buyType == "0")
                        {
                            buyStr = "";
                        }
                        else if (buyType == "1")
                        {
                            buyStr = "叫起";
                        }
                        else if (buyType == "2")
                        {
                            buyStr = "急起";
                        }
                        else if (buyType == "3")
                        {
                            buyStr = "起菜";
                        }
                        else
                        {
                            buyStr = "";
                        }

                        if (strPrinter != "不打印")
                        {
                            // PRINTTYPE1 "0" prints one slip per department. Otherwise each dish
                            // is copied into its own one-row table and printed as a separate slip.
                            if (ParamInfo.PRINTTYPE1 == "0")
                            {
                                PrintAddConsmumTagByPage("点餐单 (" + tableNum + ")", buyStr, "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                            }
                            else
                            {
                                for (int k = 0; k < tbKC.Rows.Count; k++)
                                {
                                    tbFW = CreatePrintTable(2);
                                    DataRow drWF = tbFW.NewRow();
                                    for (int j5 = 0; j5 < tbKC.Columns.Count; j5++)
                                    {
                                        drWF[j5] = tbKC.Rows[k][j5];
                                    }
                                    tbFW.Rows.Add(drWF);
                                    {
                                        PrintAddConsmumTagByPage("点餐单 (" + tableNum + ")", buyStr, "", strPrinter, printtype, paperType, printnum, tbFW, inputID);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                #region "传菜单"
                strCom = "";
                // Delivery slips go to the printer of each department's delivery route. Rows are
                // ordered by printer name so departments sharing a printer are adjacent and their
                // dishes are gathered into one slip.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtP = SqlHelper.ExecuteTables( strCom);
                strPrinter = "";
                tbKC = CreatePrintTable(2);
                // Gathers rows while the printer stays the same, and prints the batch when the
                // printer name changes. For example, departments A and B on P1 and C on P2: A and
                // B are gathered, P1 prints when C arrives, and C's slip prints after the loop.
                // Routes with Print_cnt 0 are skipped entirely.
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    if (Convert.ToInt32(dtP.Rows[i]["Print_cnt"]) > 0)
                    {
                        if (strPrinter == dtP.Rows[i]["Print0"].ToString().Trim() || strPrinter == "")
                        {
                            printtype = dtP.Rows[i]["Print_tp"].ToString();
                            paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                            printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();
                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                            tempRows = tbMenu.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < tempRows.Length; j++)
                            {
                                // When PRINT_CHUANCAI is "0", dishes of department "01" are left
                                // off delivery slips.
                                if (ParamInfo.PRINT_CHUANCAI == "0" && tempRows[j]["PlaceID"].ToString() == "01")
                                {
                                }
                                else
                                {
                                    drNew = tbKC.NewRow();
                                    drNew["NM"] = tempRows[j]["MenuName"].ToString();
                                    drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                                    if (tempRows[j]["Memos"].ToString().Trim() == "0" || tempRows[j]["Memos"].ToString().Trim() == "")
                                    {
                                        drNew["MSG"] = "";
                                    }
                                    else
                                    {
                                        strCom = "SELECT RemarkName0 FROM TBRemark WHERE RemarkID='" + EscapeSql(tempRows[j]["Memos"].ToString()) + "'";
                                        object objR = SqlHelper.ExecuteScalar( strCom);
                                        if (objR != null)
                                        {
                                            drNew["MSG"] = objR.ToString();
                                        }
                                        else
                                        {
                                            drNew["MSG"] = "";
                                        }
                                    }
                                    drNew["ORD"] = "0";
                                    tbKC.Rows.Add(drNew);
                                }
                            }
                        }
                        else
                        {
                            // The printer changed, so the gathered batch for the previous printer
                            // is printed before starting a new batch.
                            if (tbKC.Rows.Count > 0)
                            {
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                {
                                    // PRINTNUMTYPE "0" puts the table in the title and the bill
                                    // sequence as subheading. Otherwise the sequence is the title
                                    // and the fixed subheading is the serve-now text.
                                    PrintAddConsmumTagByPage("传菜单 (" + tableNum + ")", inputID.Substring(8), "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                                }
                                else
                                {
                                    PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                                }
                            }
                            tbKC = CreatePrintTable(2);
                            printtype = dtP.Rows[i]["Print_tp"].ToString();
                            paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                            printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();
                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                            tempRows = tbMenu.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < tempRows.Length; j++)
                            {
                                if (ParamInfo.PRINT_CHUANCAI == "0" && tempRows[j]["PlaceID"].ToString() == "01")
                                {
                                }
                                else
                                {
                                    drNew = tbKC.NewRow();
                                    drNew["NM"] = tempRows[j]["MenuName"].ToString();
                                    drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                                    if (tempRows[j]["Memos"].ToString().Trim() == "0" || tempRows[j]["Memos"].ToString().Trim() == "")
                                    {
                                        drNew["MSG"] = "";
                                    }
                                    else
                                    {
                                        strCom = "SELECT RemarkName0 FROM TBRemark WHERE RemarkID='" + EscapeSql(tempRows[j]["Memos"].ToString()) + "'";
                                        object objR = SqlHelper.ExecuteScalar( strCom);
                                        if (objR != null)
                                        {
                                            drNew["MSG"] = objR.ToString();
                                        }
                                        else
                                        {
                                            drNew["MSG"] = "";
                                        }
                                    }
                                    tbKC.Rows.Add(drNew);
                                }
                            }
                        }
                    }
                }
                // The last printer's batch is never followed by a change of printer, so it is
                // printed here after the loop.
                if (tbKC.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + tableNum + ")", inputID.Substring(8), "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                    }
                    else
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Inserts one ordered dish into TBConsumList as an order line, with BuyFlag 1, CountFlag
        /// 1, state 1 and terminal 1. The selling price is reduced by the default discount scheme's
        /// rate for the dish's class when that scheme applies today. The order number continues the
        /// bill's sequence.
        /// </summary>
        private void InsertConsum(DataRow dr, string inputID, DateTime inTime, string buyType)
        {
            try
            {
                GPParameter[] paras;
                paras = new GPParameter[22];
                paras[0] = new GPParameter("@InputID", inputID);
                paras[1] = new GPParameter("@OrderNo", SqlHelper.ExecuteScalar( "select ifnull(MAX(OrderNo),0)+1 from TBConsumList WHERE InputID='" + inputID + "'"));
                paras[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                // dis stays 1 (no discount) unless the active scheme has a rate for this dish's
                // class. The scheme rules match those in the private AddConsum.
                decimal dis = 1;
                strCom = "SELECT * FROM TBDiscountType WHERE UseYn=0 AND IsDefault='1'";
                DataTable dtDis = SqlHelper.ExecuteTables( strCom);
                if (dtDis.Rows.Count > 0)
                {
                    if (dtDis.Rows[0]["DiscountFlag"].ToString() == "0")
                    {
                        strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtDis.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                        DataTable tbTemp = SqlHelper.ExecuteTables( strCom);
                        if (tbTemp.Rows.Count > 0)
                        {
                            dis = Convert.ToDecimal(tbTemp.Rows[0]["DiscountValue"]);
                        }
                    }
                    else if (dtDis.Rows[0]["DiscountFlag"].ToString() == "1")
                    {
                        if (dtDis.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "1")
                        {
                            strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtDis.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                            DataTable tbTemp = SqlHelper.ExecuteTables( strCom);
                            if (tbTemp.Rows.Count > 0)
                            {
                                dis = Convert.ToDecimal(tbTemp.Rows[0]["DiscountValue"]);
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(dtDis.Rows[0]["StrDate"]) <= Convert.ToInt32(DateTime.Now.ToString("yyMM")) && Convert.ToInt32(dtDis.Rows[0]["EndDate"]) >= Convert.ToInt32(DateTime.Now.ToString("yyMM")))
                        {
                            strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID=" + dtDis.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                            DataTable tbTemp = SqlHelper.ExecuteTables( strCom);
                            if (tbTemp.Rows.Count > 0)
                            {
                                dis = Convert.ToDecimal(tbTemp.Rows[0]["DiscountValue"]);
                            }
                        }
                    }
                }

                // The stored selling price is already discounted. For example, 50 at rate 0.8 is
                // stored as 40.
                paras[3] = new GPParameter("@SPrice", Convert.ToDecimal(dr["SPrice"].ToString()) * dis);
                paras[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                paras[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                paras[6] = new GPParameter("@Rate", dr["Rate"].ToString());
                paras[7] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                paras[8] = new GPParameter("@BuyFlag", "1");
                paras[9] = new GPParameter("@TargetID", "");
                // Uses the row's own BuyType when the column exists and is set. Component rows
                // added during set-meal expansion have none, so they fall back to the order's
                // buyType.
                paras[10] = new GPParameter("@BuyType", dr.Table.Columns.Contains("BuyType") && dr["BuyType"] != DBNull.Value ? dr["BuyType"].ToString() : buyType);
                paras[11] = new GPParameter("@Counts", dr["Counts"].ToString());
                paras[12] = new GPParameter("@CountFlag", "1");
                paras[13] = new GPParameter("@States", "1");
                paras[14] = new GPParameter("@InUser", ParamInfo.USER_ID);
                paras[15] = new GPParameter("@TerminalID", "1");
                paras[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                // A PlaceID listing several comma-separated places is replaced by the current
                // place id, while a single place is kept. For example, "03" stays "03" and "03,05"
                // becomes PLACE_ID.
                string[] a = dr["PlaceID"].ToString().Split(new char[] { ',' });
                string placeTemp = "";
                if (a.Length > 1)
                {
                    paras[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                }
                else
                {
                    paras[17] = new GPParameter("@PlaceID", a[0]);
                }
                placeTemp = paras[17].getVal().ToString();
                paras[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                paras[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                paras[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                paras[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery( GetInsertTBConsumList(), paras);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Records the return of one bill line identified by inputID and orderOld. Return rows are
        /// written with CountFlag −1 and BuyFlag 2, stock is given back, and return slips are
        /// printed per department and on delivery printers. The table's Amount is then recomputed
        /// from all its consumption rows. Returns the table id holding the bill.
        /// </summary>
        public string InsertDelMenu(string inputID, int orderOld)
        {
            DataTable tbKC = CreatePrintTable(2);
            DataRow drNew;
            DataRow[] tempRows;
            DataTable tbFW = CreatePrintTable(2);
            string strPrinter = "";
            string printtype = "";
            string paperType = "";
            string printnum = "";
            try
            {
                // The first column maps BuyFlag 1 to 12 and anything else to 52. The row's States
                // and TargetID are read so the return can copy them.
                strCom = "select case A.BuyFlag when 1 then 12 else 52 end BuyFlag,A.States States,";
                strCom += "A.OrderNo OrderNo,A.MenuID MenuID, B.MenuName0 MenuName,A.SPrice SPrice,A.Counts Counts,A.BuyFlag BuyFlag,A.UnitID UnitID,A.ClassID ClassID,A.CPrice CPrice,A.MPrice MPrice,A.Rate Rate,A.PlaceID PlaceID,B.IsStock IsStock,A.MenuType MenuType,";
                strCom += "A.TargetID TargetID,A.Memos Memos,B.UnitName0 UnitName ";
                strCom += " from TBConsumList A LEFT JOIN ViewMenuList B ON A.MenuID=B.MenuID WHERE A.InputID='" + EscapeSql(inputID) + "' AND OrderNo=" + orderOld;
                DataTable tbTemp = SqlHelper.ExecuteTables( strCom);

                // The table is found by the bill id it currently holds.
                string tableNum = SqlHelper.ExecuteScalar( "select TableID from TBTableList where InputID='" + EscapeSql(inputID) + "'").ToString();

                // Work is done on a copy, so expanding set meals does not alter the rows read from
                // the database.
                DataTable tb1 = tbTemp.Copy();
                DataRow[] dr1 = tb1.Select("ClassID=2");
                DataTable tb = new DataTable();
                decimal c = 0;
                // Return rows are stamped with the local clock.
                DateTime inTime = DateTime.Now;
                if (dr1.Length > 0)
                {

                    for (int i = 0; i < dr1.Length; i++)
                    {
                        c = Convert.ToDecimal(dr1[0]["Counts"].ToString());
                        dr1[i]["Counts"] = c;
                        dr1[i]["BuyFlag"] = "2";
                        // The int overload is used, so the set-meal parent is written with
                        // CountFlag −1 and its original, already discounted price.
                        InsertConsum(dr1[i], inputID, inTime, -1);
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + dr1[i]["MenuID"].ToString() + "'";
                        tb = SqlHelper.ExecuteTables( strCom);
                        for (int j = 0; j < tb.Rows.Count; j++)
                        {
                            drNew = tb1.NewRow();
                            drNew["MenuID"] = tb.Rows[j]["SubMenuID"].ToString();
                            drNew["MenuName"] = tb.Rows[j]["MenuName"].ToString();
                            drNew["PlaceID"] = tb.Rows[j]["PlaceID"].ToString();
                            drNew["IsStock"] = tb.Rows[j]["IsStock"].ToString();
                            drNew["Memos"] = dr1[i]["Memos"].ToString();
                            drNew["UnitName"] = tb.Rows[j]["UnitName"].ToString();
                            // Components get MenuType "1" so the department loop below does not
                            // write them as separate return rows. They keep the parent's OrderNo.
                            drNew["MenuType"] = "1";
                            drNew["Counts"] = Convert.ToDecimal(tb.Rows[j]["Nums"].ToString()) * c;
                            drNew["OrderNo"] = dr1[i]["OrderNo"].ToString();
                            tb1.Rows.Add(drNew);
                        }
                        tb1.Rows.Remove(dr1[i]);
                    }
                }

                #region "换为按出品部门打印退回"
                strCom = "SELECT * FROM TBPlace WHERE IsConsume=1";
                DataTable dtP = SqlHelper.ExecuteTables( strCom);
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    printtype = dtP.Rows[i]["Print_tp"].ToString();
                    paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                    printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();
                    tbKC = CreatePrintTable(2);
                    tempRows = tb1.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                    for (int j = 0; j < tempRows.Length; j++)
                    {
                        // Only plain dishes (MenuType "0") are written as return rows here.
                        // Set-meal parents were written during expansion.
                        if (tempRows[j]["MenuType"].ToString().Trim() == "0")
                        {
                            c = Convert.ToDecimal(tempRows[j]["Counts"].ToString());
                            tempRows[j]["Counts"] = c;
                            tempRows[j]["BuyFlag"] = "2";
                            InsertConsum(tempRows[j], inputID, inTime, -1);
                        }


                        //更新库存
                        if (tempRows[j]["IsStock"].ToString() == "1")
                        {
                            // Direction −1 gives the returned quantity back to stock, mirroring
                            // the 1 used when ordering.
                            SetStockInfo(tempRows[j]["MenuID"].ToString(), Convert.ToDecimal(tempRows[j]["Counts"].ToString()), -1, 1);
                        }
                        else
                        {
                            SetStockInfo(tempRows[j]["MenuID"].ToString(), Convert.ToDecimal(tempRows[j]["Counts"].ToString()), -1, 0);
                        }

                        drNew = tbKC.NewRow();
                        // Returned dishes are marked with a return tag after the name on every
                        // slip.
                        drNew["NM"] = tempRows[j]["MenuName"].ToString() + "<退>";

                        drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                        drNew["MSG"] = tempRows[j]["Memos"].ToString();
                        drNew["ORD"] = "0";
                        tbKC.Rows.Add(drNew);
                    }
                    // Printer selection and per-dish slip mode follow the same rules as
                    // InsertNewMenu.
                    if (tempRows.Length > 0)
                    {
                        if (dtP.Rows[i]["Print0"].ToString().Trim() == "")
                        {
                            strPrinter = "不打印";
                        }
                        else if (dtP.Rows[i]["Print0"].ToString().Trim() == "不打印")
                        {
                            strPrinter = "不打印";
                        }
                        else if (dtP.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                        {
                            strPrinter = "";
                        }
                        else
                        {
                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                        }
                        if (strPrinter != "不打印")
                        {
                            if (ParamInfo.PRINTTYPE1 == "0")
                            {
                                PrintAddConsmumTagByPage("退菜单 (" + tableNum + ")", "", "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                            }
                            else
                            {
                                for (int k = 0; k < tbKC.Rows.Count; k++)
                                {
                                    tbFW = CreatePrintTable(2);
                                    DataRow drWF = tbFW.NewRow();
                                    for (int j5 = 0; j5 < tbKC.Columns.Count; j5++)
                                    {
                                        drWF[j5] = tbKC.Rows[k][j5];
                                    }
                                    tbFW.Rows.Add(drWF);
                                    {
                                        PrintAddConsmumTagByPage("退菜单 (" + tableNum + ")", "", "", strPrinter, printtype, paperType, printnum, tbFW, inputID);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                #region "传菜单"
                strCom = "";
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtP = SqlHelper.ExecuteTables( strCom);
                strPrinter = "";
                tbKC = CreatePrintTable(2);
                // Delivery slips for returns are gathered per printer as in InsertNewMenu, without
                // remarks, and are always titled with the table number.
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    if (Convert.ToInt32(dtP.Rows[i]["Print_cnt"]) > 0)
                    {
                        if (strPrinter == dtP.Rows[i]["Print0"].ToString().Trim() || strPrinter == "")
                        {
                            printtype = dtP.Rows[i]["Print_tp"].ToString();
                            paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                            printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();
                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                            tempRows = tb1.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < tempRows.Length; j++)
                            {
                                if (ParamInfo.PRINT_CHUANCAI == "0" && tempRows[j]["PlaceID"].ToString() == "01")
                                {
                                }
                                else
                                {
                                    drNew = tbKC.NewRow();
                                    drNew["NM"] = tempRows[j]["MenuName"].ToString() + "<退>";
                                    drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                                    drNew["MSG"] = "";
                                    drNew["ORD"] = "0";
                                    tbKC.Rows.Add(drNew);
                                }
                            }
                        }
                        else
                        {
                            if (tbKC.Rows.Count > 0)
                            {
                                PrintAddConsmumTagByPage("传菜单 (" + tableNum + ")", inputID.Substring(8), "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                            }
                            tbKC = CreatePrintTable(2);
                            printtype = dtP.Rows[i]["Print_tp"].ToString();
                            paperType = dtP.Rows[i]["Paper_tp"].ToString().Trim();
                            printnum = dtP.Rows[i]["Print_cnt"].ToString().Trim();

                            strPrinter = dtP.Rows[i]["Print0"].ToString().Trim();
                            tempRows = tb1.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < tempRows.Length; j++)
                            {
                                if (ParamInfo.PRINT_CHUANCAI == "0" && tempRows[j]["PlaceID"].ToString() == "01")
                                {
                                }
                                else
                                {
                                    drNew = tbKC.NewRow();
                                    drNew["NM"] = tempRows[j]["MenuName"].ToString() + "<退>";
                                    drNew["NUM"] = Convert.ToDecimal(tempRows[j]["Counts"].ToString()).ToString("0.0") + "/" + tempRows[j]["UnitName"].ToString();
                                    drNew["MSG"] = "";
                                    drNew["ORD"] = "0";
                                    tbKC.Rows.Add(drNew);
                                }
                            }
                        }
                    }
                }
                // Prints the batch gathered for the last printer, which the change-of-printer
                // branch never reaches.
                if (tbKC.Rows.Count > 0)
                {
                    PrintAddConsmumTagByPage("传菜单 (" + tableNum + ")", inputID.Substring(8), "", strPrinter, printtype, paperType, printnum, tbKC, inputID);
                }
                #endregion

                // Amount becomes the sum of SPrice × Counts × CountFlag over the bill, so return
                // rows subtract. For example, 2×20 ordered and 2×20 returned sum to 0.
                strCom = "UPDATE TBTableList SET Amount=(select sum(SPrice*Counts*CountFlag) from TBConsumList where InputID='" + EscapeSql(inputID) + "') WHERE TableID='" + EscapeSql(tableNum) + "'";
                SqlHelper.ExecuteNonQuery( strCom);
                return tableNum;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Inserts a consumption row copied from an existing line, used for returns. Prices,
        /// BuyFlag and TargetID are taken from the row unchanged, BuyType is "0", terminal is "0",
        /// and countFlag sets the sign. The order number continues the bill's sequence, as in the
        /// other overload.
        /// </summary>
        private void InsertConsum(DataRow dr, string inputID, DateTime inTime, int countFlag)
        {
            try
            {
                GPParameter[] paras;
                paras = new GPParameter[22];
                paras[0] = new GPParameter("@InputID", inputID);
                paras[1] = new GPParameter("@OrderNo", SqlHelper.ExecuteScalar( "select ifnull(MAX(OrderNo),0)+1 from TBConsumList WHERE InputID='" + EscapeSql(inputID) + "'"));
                paras[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                paras[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
                paras[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                paras[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                paras[6] = new GPParameter("@Rate", dr["Rate"].ToString());
                paras[7] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                paras[8] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                paras[9] = new GPParameter("@TargetID", dr["TargetID"].ToString());
                paras[10] = new GPParameter("@BuyType", "0");
                paras[11] = new GPParameter("@Counts", dr["Counts"].ToString());
                paras[12] = new GPParameter("@CountFlag", countFlag);
                // Status text labels are mapped to codes: ordered 1, in kitchen 2, dish out 3,
                // served 4. Any other value, including a numeric status, becomes 1.
                if (dr["States"].ToString() == "已点")
                {
                    paras[13] = new GPParameter("@States", "1");
                }
                else if (dr["States"].ToString() == "入厨")
                {
                    paras[13] = new GPParameter("@States", "2");
                }
                else if (dr["States"].ToString() == "出品")
                {
                    paras[13] = new GPParameter("@States", "3");
                }
                else if (dr["States"].ToString() == "上菜")
                {
                    paras[13] = new GPParameter("@States", "4");
                }
                else
                {
                    paras[13] = new GPParameter("@States", "1");
                }
                paras[14] = new GPParameter("@InUser", ParamInfo.USER_ID);
                paras[15] = new GPParameter("@TerminalID", "0");
                paras[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                // A multi-place PlaceID is replaced by the current place id, as in the other
                // overload.
                string[] a = dr["PlaceID"].ToString().Split(new char[] { ',' });
                string placeTemp = "";
                if (a.Length > 1)
                {
                    paras[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                }
                else
                {
                    paras[17] = new GPParameter("@PlaceID", a[0]);
                }
                placeTemp = paras[17].getVal().ToString();
                paras[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                paras[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                paras[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                paras[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery( GetInsertTBConsumList(), paras);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取点餐的数据
        /// </summary>
        /// <param name="tbID">餐台</param>
        public string GetConsumInfo(string tbID)
        {
            try
            {
                // Builds the reply text for a terminal asking for a table's order. It starts with
                // "3", the bill id and "↗". A table without a bill gets "↗0", so the reply is
                // "3↗↗0".
                strCom = "SELECT InputID FROM TBTableList WHERE TableID='" + EscapeSql(tbID) + "'";
                string inputID = SqlHelper.ExecuteScalar( strCom).ToString();
                string str = "3" + inputID + "↗";
                if (inputID.Trim() == "")
                {
                    str += "↗0";
                }
                else
                {
                    // Lists lines with BuyFlag 1 or 5 in OrderNo order. Each line becomes
                    // OrderNo↑name↑price↑count↑unit followed by "↗", and the total is appended
                    // last. LANGUAGE_FLAG is appended to the name columns to pick a language
                    // variant.
                    strCom = "SELECT MenuID,(SELECT MenuName" + ParamInfo.LANGUAGE_FLAG + " FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) MenuName,SPrice*1.0 SPrice, Counts*1.0 Counts,SPrice*Counts*CountFlag*1.0 Price,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,OrderNo,InputID FROM TBConsumList WHERE InputID='" + EscapeSql(inputID) + "' and (BuyFlag=1 or BuyFlag=5) ORDER BY OrderNo";
                    DataTable tb = SqlHelper.ExecuteTables( strCom);
                    decimal conMoney = 0;
                    for (int i = 0; i < tb.Rows.Count; i++)
                    {
                        // The total sums price × count × CountFlag, so return rows counted in the
                        // listing reduce it.
                        conMoney += Convert.ToDecimal(tb.Rows[i]["Price"].ToString());
                        str += tb.Rows[i]["OrderNo"].ToString() + "↑";
                        str += tb.Rows[i]["MenuName"].ToString() + "↑";
                        str += tb.Rows[i]["SPrice"].ToString() + "↑";
                        str += tb.Rows[i]["Counts"].ToString() + "↑";
                        str += tb.Rows[i]["UnitName"].ToString() + "↗";
                    }
                    str += conMoney.ToString();
                }
                return str;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// a'b becomes a''b, and null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the value with the invariant culture and prints it back the same way, so only
        /// numeric text with a '.' separator reaches unquoted SQL. For example, "2.5" stays "2.5".
        /// Non-numeric text or null throws, and AddConsum(string) turns that into a failure slip.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
    }
}
