/*
 * Periodically pulls shop data from a remote HTTP service and mirrors it into local database
 * tables, then keeps an hourly copy of the local database file. The background handler checks for
 * two gates, then posts form-encoded requests built from ParamInfo values, once per call or once
 * per day. Each text reply is split on '§' into sections, on '↓' into records and on '↑' into
 * fields. The fields are written through parameterized INSERT/UPDATE statements via SqlHelper. The
 * later steps reuse the WebClient, the form data, the loading screen opened at the start and the
 * sRemoteInfo/sRemoteBaseInfo fields set by the earlier steps, so the order of the blocks matters.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Management;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Forms;
namespace TortaVo.OBRILIO
{
    public partial class Main : SkinForm
    {
        /// <summary>
        /// The DoWorkEventArgs signature fits a BackgroundWorker.DoWork handler. The method reads
        /// and writes shared ParamInfo statics and the form fields sRemoteInfo, sRemoteBaseInfo and
        /// bkDbName, and returns nothing through e. Network steps swallow their exceptions, so a
        /// failed request skips the rest of that block, but the backup at the end still runs.
        /// </summary>
        private void worker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Nothing at all happens unless PING_YN is anything but "0" and xintiao is non-zero;
            // the loading screen, the sync and the database backup are all skipped otherwise.
            if ((ParamInfo.PING_YN != "0") && (this.xintiao != 0))
            {
                // This loading screen stays open through every block below; it is closed by the
                // final CloseForm call or by a catch block. A second ShowLoadingScreen is issued
                // before the consumption download.
                LoadingHelper.ShowLoadingScreen();
                WebClient webClient;
                NameValueCollection data;
                // The shop info request runs on every pass for LOGIN_GUBUM 2 or above. The
                // once-per-day block below needs only LOGIN_GUBUM above 0.
                if (ParamInfo.LOGIN_GUBUM > 1)
                {
                    webClient = new WebClient();
                    // UploadValues sends the NameValueCollection as a URL-encoded form body, so
                    // this header matches the body it sends.
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    data = new NameValueCollection();
                    data.Add("shopId", ParamInfo.SHOP_ID);
                    try
                    {
                        // The reply is expected to hold at least two '|'-separated parts. For
                        // example, "A|B" sets WEIXIN_TYPE to "A" and HAOCANYIN_NIANFEI to "B". A
                        // reply with no '|' throws IndexOutOfRangeException at the next-but-one
                        // line, and that lands in the catch below.
                        string shopInfo = Encoding.UTF8.GetString(webClient.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetShopYunInfo/0", "POST", data));
                        // Split is run twice on the same string; both calls yield the same array,
                        // so part 0 and part 1 come from the same reply.
                        ParamInfo.WEIXIN_TYPE = shopInfo.Split(new char[] { '|' })[0];
                        ParamInfo.HAOCANYIN_NIANFEI = shopInfo.Split(new char[] { '|' })[1];
                    }
                    catch (Exception exception)
                    {
                        // On failure, the loading screen is closed and the message shown, but the
                        // method goes on. Later blocks call ShowLoadingScreen again or run without
                        // it.
                        LoadingHelper.CloseForm();
                        MessageBox.Show(exception.Message);
                    }
                }
                // ParamInfo.SERVER_IP is used here as a per-day marker holding the last run date
                // as yyyyMMdd. The body therefore runs at most once per calendar day in this
                // process, and the date is also saved to TBSystemConfig.ServerIP.
                if (ParamInfo.SERVER_IP != DateTime.Now.ToString("yyyyMMdd"))
                {
                    ParamInfo.SERVER_IP = DateTime.Now.ToString("yyyyMMdd");
                    // This write goes through SqliteHelper, while every other table in this method
                    // goes through SqlHelper. It updates every row of TBSystemConfig, because
                    // there is no WHERE clause.
                    SqliteHelper.ExecuteNonQuery("update TBSystemConfig set ServerIP='" + DateTime.Now.ToString("yyyyMMdd") + "'");
                    // The daily notice check runs only when LOGIN_GUBUM is above 0 and CHAIN_MEM
                    // is true. The date marker above is updated first, so a failed request is not
                    // retried until the next day.
                    if ((ParamInfo.LOGIN_GUBUM > 0) && ParamInfo.CHAIN_MEM)
                    {
                        string str = "";
                        webClient = new WebClient();
                        webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        data = new NameValueCollection();
                        // This request sends VPN_ID under the key "shopID", unlike the other
                        // requests, which send SHOP_ID.
                        data.Add("shopID", ParamInfo.VPN_ID);
                        try
                        {
                            // str stays "" if the request throws, so the SMSTishi dialog below
                            // opens only when the server replies exactly "NO".
                            str = Encoding.UTF8.GetString(webClient.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetSMSNotice/0", "POST", data));
                        }
                        catch (Exception)
                        {
                            // The exception is dropped without any message; only the loading
                            // screen is closed.
                            LoadingHelper.CloseForm();
                        }
                        // ShowDialog blocks this handler until the dialog is closed, so the rest
                        // of the sync waits for the user.
                        if (str == "NO")
                        {
                            new SMSTishi().ShowDialog();
                        }
                    }
                }
                if (ParamInfo.LOGIN_GUBUM > 1)
                {
                    // The loading screen is shown again, which covers the case where a catch above
                    // has already closed it.
                    LoadingHelper.ShowLoadingScreen();
                    webClient = new WebClient();
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    data = new NameValueCollection();
                    // SHOP_ID is sent under the key "yingye_data". The same data collection is
                    // later extended with "sid" and "mids" for the chain menu request, so that
                    // request carries this key too.
                    data.Add("yingye_data", ParamInfo.SHOP_ID);
                    try
                    {
                        // The reply is kept in the sRemoteInfo field. At least four '§' sections
                        // are expected: table states, check-ins, open consumption lines and
                        // settled consumption lines, read in that order below.
                        byte[] res = webClient.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/DownConsumData/0", "POST", data);
                        this.sRemoteInfo = Encoding.UTF8.GetString(res);
                        // The exact string "§§§" is four empty sections, meaning there is nothing
                        // to apply. Any other reply with fewer than four sections throws
                        // IndexOutOfRangeException at one of the section reads, and the rest of
                        // the try block is skipped.
                        if (this.sRemoteInfo != "§§§")
                        {
                            string[] strArray;
                            string cmdText = "";
                            // Section 0 holds one record per dining table, with at least seven '↑'
                            // fields: TableID, TableState, InputID, BookingID, Amount, CheckInTime
                            // and UserID.
                            string str3 = this.sRemoteInfo.Split(new char[] { '§' })[0];
                            char[] chArray1 = new char[] { '↓' };
                            string[] strArray2 = str3.Split(chArray1);
                            DateTime time = DateTime.Now;
                            DateTime time2 = DateTime.Now;
                            DateTime time3 = DateTime.Now;
                            // Every record, including the last, must end with '↓'. Splitting
                            // leaves an empty final element, which the Length - 1 bound skips. For
                            // example, "r1↓r2↓" splits into ["r1","r2",""] and two rows are
                            // processed. A trailing record with no '↓' would be ignored.
                            for (int i = 0; i < (strArray2.Length - 1); i++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray2[i].Split(chArray1);
                                // If the parse fails, time becomes DateTime.MinValue rather than
                                // keeping the earlier value, so a blank or malformed time is
                                // stored as 0001-01-01 00:00:00.
                                DateTime.TryParse(strArray[5], out time);
                                // InputID and BookingID are trimmed, while the other fields are
                                // passed as sent. CheckInTime is passed as a formatted text string
                                // here, whereas the other tables receive DateTime values.
                                GPParameter[] parameterArray = new GPParameter[] { new GPParameter("@TableID", strArray[0]), new GPParameter("@TableState", strArray[1]), new GPParameter("@InputID", strArray[2].Trim()), new GPParameter("@BookingID", strArray[3].Trim()), new GPParameter("@Amount", strArray[4]), new GPParameter("@CheckInTime", time.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@UserID", strArray[6]) };
                                // This only updates existing rows. A TableID with no local
                                // TBTableList row changes nothing, and no new table is created.
                                cmdText = "update TBTableList set TableState=@TableState,InputID=@InputID,BookingID=@BookingID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID where TableID=@TableID";
                                SqlHelper.ExecuteNonQuery(cmdText, parameterArray);
                            }
                            chArray1 = new char[] { '↓' };
                            // Section 1 holds check-in records. Fields 0 to 47 map to TBCheckIn
                            // columns, and field 48 (0x30) is a flag, so each record needs at
                            // least 49 fields.
                            string[] strArray3 = this.sRemoteInfo.Split(new char[] { '§' })[1].Split(chArray1);
                            int num2 = 0;
                            // A while loop is used so that the skip path can advance num2 itself
                            // before continue. Every other path increments it at the end of the
                            // body.
                            while (num2 < (strArray3.Length - 1))
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray3[num2].Split(chArray1);
                                // Flag "1" inserts only when no TBCheckIn row has this InputID
                                // yet. Flag "2" deletes any row with this InputID and then
                                // inserts, replacing it. Any other flag value inserts with no
                                // check and no delete, which can add a second row for the same
                                // InputID.
                                if (strArray[0x30] == "1")
                                {
                                    // Quotes are doubled before the InputID is embedded in this
                                    // SQL literal. For example, O'B becomes 'O''B'.
                                    if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBCheckIn where InputID='" + strArray[0].Replace("'", "''") + "'")) > 0)
                                    {
                                        num2++;
                                        continue;
                                    }
                                }
                                else if (strArray[0x30] == "2")
                                {
                                    // The delete runs before the insert below, so a flag "2"
                                    // record ends up as exactly one fresh row for its InputID,
                                    // unless the insert then fails.
                                    SqlHelper.ExecuteNonQuery("delete from TBCheckIn where InputID='" + strArray[0].Replace("'", "''") + "'");
                                }
                                // These three parses fill StrTime from field 5, EndTime from field
                                // 38 (0x26) and FanDate from field 46 (0x2e). Each one falls back
                                // to DateTime.MinValue when its text does not parse.
                                DateTime.TryParse(strArray[5], out time);
                                DateTime.TryParse(strArray[0x26], out time2);
                                DateTime.TryParse(strArray[0x2e], out time3);
                                // The parameter order follows the field order 0 to 47 of the
                                // record, with the three parsed dates put in at positions 5, 38
                                // and 46 in place of the raw text.
                                GPParameter[] parameterArray2 = new GPParameter[] { 
                                new GPParameter("@InputID", strArray[0]), new GPParameter("@CheckInFlag", strArray[1]), new GPParameter("@TableID", strArray[2]), new GPParameter("@GuestCount", strArray[3]), new GPParameter("@GuestName", strArray[4]), new GPParameter("@StrTime", time), new GPParameter("@StrWorkTime", strArray[6]), new GPParameter("@StrUserID", strArray[7]), new GPParameter("@StrPlaceID", strArray[8]), new GPParameter("@StrCounterID", strArray[9]), new GPParameter("@StrOrderID", strArray[10]), new GPParameter("@GroupID", strArray[11]), new GPParameter("@ConsumPrice", strArray[12]), new GPParameter("@BaseConsume", strArray[13]), new GPParameter("@Service", strArray[14]), new GPParameter("@Rate", strArray[15]), 
                                new GPParameter("@SumShould", strArray[0x10]), new GPParameter("@CardDisCount", strArray[0x11]), new GPParameter("@DisCountType", strArray[0x12]), new GPParameter("@DisCountCard", strArray[0x13]), new GPParameter("@PointCard", strArray[20]), new GPParameter("@PointNum", strArray[0x15]), new GPParameter("@SuiyiDisCount", strArray[0x16]), new GPParameter("@DJDisCount", strArray[0x17]), new GPParameter("@ReceivedCard", strArray[0x18]), new GPParameter("@MenberID", strArray[0x19]), new GPParameter("@CardID", strArray[0x1a]), new GPParameter("@ReceivedTicket", strArray[0x1b]), new GPParameter("@ReceivedIC", strArray[0x1c]), new GPParameter("@ICCardNO", strArray[0x1d]), new GPParameter("@ReceivedCredit", strArray[30]), 
                                new GPParameter("@CompanyID", strArray[0x1f]), new GPParameter("@IsSettle", strArray[0x20]), new GPParameter("@SettleType", strArray[0x21]), new GPParameter("@ReceivedCash", strArray[0x22]), new GPParameter("@SumCost", strArray[0x23]), new GPParameter("@MPrice", strArray[0x24]), new GPParameter("@Memos", strArray[0x25]), new GPParameter("@EndTime", time2), new GPParameter("@EndWorkTime", strArray[0x27]), new GPParameter("@EndUserID", strArray[40]), new GPParameter("@EndPlaceID", strArray[0x29]), new GPParameter("@EndCounterID", strArray[0x2a]), new GPParameter("@EndOrderID", strArray[0x2b]), new GPParameter("@Invoice", strArray[0x2c]), 
                                new GPParameter("@Deposit", strArray[0x2d]), new GPParameter("@FanDate", time3), new GPParameter("@InputIDP", strArray[0x2f])
                             };
                                // The column list and the VALUES list below must stay in the same
                                // order and count: 48 parameters plus a constant. Adding a column
                                // means adding it to both lists and to the parameter array.
                                cmdText = "INSERT INTO TBCheckIn (";
                                cmdText = cmdText + "InputID,";
                                cmdText = cmdText + "CheckInFlag,";
                                cmdText = cmdText + "TableID,";
                                cmdText = cmdText + "GuestCount,";
                                cmdText = cmdText + "GuestName,";
                                cmdText = cmdText + "StrTime,";
                                cmdText = cmdText + "StrWorkTime,";
                                cmdText = cmdText + "StrUserID,";
                                cmdText = cmdText + "StrPlaceID,";
                                cmdText = cmdText + "StrCounterID,";
                                cmdText = cmdText + "StrOrderID,";
                                cmdText = cmdText + "GroupID,";
                                cmdText = cmdText + "ConsumPrice,";
                                cmdText = cmdText + "BaseConsume,";
                                cmdText = cmdText + "Service,";
                                cmdText = cmdText + "Rate,";
                                cmdText = cmdText + "SumShould,";
                                cmdText = cmdText + "CardDisCount,";
                                cmdText = cmdText + "DisCountType,";
                                cmdText = cmdText + "DisCountCard,";
                                cmdText = cmdText + "PointCard,";
                                cmdText = cmdText + "PointNum,";
                                cmdText = cmdText + "SuiyiDisCount,";
                                cmdText = cmdText + "DJDisCount,";
                                cmdText = cmdText + "ReceivedCard,";
                                cmdText = cmdText + "MenberID,";
                                cmdText = cmdText + "CardID,";
                                cmdText = cmdText + "ReceivedTicket,";
                                cmdText = cmdText + "ReceivedIC,";
                                cmdText = cmdText + "ICCardNO,";
                                cmdText = cmdText + "ReceivedCredit,";
                                cmdText = cmdText + "CompanyID,";
                                cmdText = cmdText + "IsSettle,";
                                cmdText = cmdText + "SettleType,";
                                cmdText = cmdText + "ReceivedCash,";
                                cmdText = cmdText + "SumCost,";
                                cmdText = cmdText + "MPrice,";
                                cmdText = cmdText + "Memos,";
                                cmdText = cmdText + "EndTime,";
                                cmdText = cmdText + "EndWorkTime,";
                                cmdText = cmdText + "EndUserID,";
                                cmdText = cmdText + "EndPlaceID,";
                                cmdText = cmdText + "EndCounterID,";
                                cmdText = cmdText + "EndOrderID,";
                                cmdText = cmdText + "Invoice,";
                                cmdText = cmdText + "Deposit,";
                                cmdText = cmdText + "FanDate,";
                                cmdText = cmdText + "InputIDP,";
                                // UpState is the only column not taken from the record. It is set
                                // to the literal 1 at the end of the VALUES list.
                                cmdText = cmdText + "UpState)";
                                cmdText = cmdText + "VALUES";
                                cmdText = cmdText + "(@InputID,";
                                cmdText = cmdText + "@CheckInFlag,";
                                cmdText = cmdText + "@TableID,";
                                cmdText = cmdText + "@GuestCount,";
                                cmdText = cmdText + "@GuestName,";
                                cmdText = cmdText + "@StrTime,";
                                cmdText = cmdText + "@StrWorkTime,";
                                cmdText = cmdText + "@StrUserID,";
                                cmdText = cmdText + "@StrPlaceID,";
                                cmdText = cmdText + "@StrCounterID,";
                                cmdText = cmdText + "@StrOrderID,";
                                cmdText = cmdText + "@GroupID,";
                                cmdText = cmdText + "@ConsumPrice,";
                                cmdText = cmdText + "@BaseConsume,";
                                cmdText = cmdText + "@Service,";
                                cmdText = cmdText + "@Rate,";
                                cmdText = cmdText + "@SumShould,";
                                cmdText = cmdText + "@CardDisCount,";
                                cmdText = cmdText + "@DisCountType,";
                                cmdText = cmdText + "@DisCountCard,";
                                cmdText = cmdText + "@PointCard,";
                                cmdText = cmdText + "@PointNum,";
                                cmdText = cmdText + "@SuiyiDisCount,";
                                cmdText = cmdText + "@DJDisCount,";
                                cmdText = cmdText + "@ReceivedCard,";
                                cmdText = cmdText + "@MenberID,";
                                cmdText = cmdText + "@CardID,";
                                cmdText = cmdText + "@ReceivedTicket,";
                                cmdText = cmdText + "@ReceivedIC,";
                                cmdText = cmdText + "@ICCardNO,";
                                cmdText = cmdText + "@ReceivedCredit,";
                                cmdText = cmdText + "@CompanyID,";
                                cmdText = cmdText + "@IsSettle,";
                                cmdText = cmdText + "@SettleType,";
                                cmdText = cmdText + "@ReceivedCash,";
                                cmdText = cmdText + "@SumCost,";
                                cmdText = cmdText + "@MPrice,";
                                cmdText = cmdText + "@Memos,";
                                cmdText = cmdText + "@EndTime,";
                                cmdText = cmdText + "@EndWorkTime,";
                                cmdText = cmdText + "@EndUserID,";
                                cmdText = cmdText + "@EndPlaceID,";
                                cmdText = cmdText + "@EndCounterID,";
                                cmdText = cmdText + "@EndOrderID,";
                                cmdText = cmdText + "@Invoice,";
                                cmdText = cmdText + "@Deposit,";
                                cmdText = cmdText + "@FanDate,";
                                cmdText = cmdText + "@InputIDP,";
                                cmdText = cmdText + "1)";
                                // Each record is written on its own, with no enclosing
                                // transaction, so an exception partway through leaves the earlier
                                // rows of this pass already applied.
                                SqlHelper.ExecuteNonQuery(cmdText, parameterArray2);
                                num2++;
                            }
                            chArray1 = new char[] { '↓' };
                            // Section 2 holds open consumption lines for TBConsumList. Fields 0 to
                            // 21 are columns and field 22 (0x16) is the flag. Lines are keyed by
                            // InputID (field 0) and OrderNo (field 1), and field 2 is the MenuID.
                            string[] strArray4 = this.sRemoteInfo.Split(new char[] { '§' })[2].Split(chArray1);
                            int num3 = 0;
                            while (num3 < (strArray4.Length - 1))
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray4[num3].Split(chArray1);
                                // Local menu data is looked up per line. inout defaults to "0"
                                // when the MenuID is not in ViewMenuList, and the stock calls
                                // below receive it converted to an int.
                                DataTable table = SqlHelper.ExecuteTables("SELECT IsStock,PlaceID FROM ViewMenuList WHERE MenuID='" + strArray[2].Replace("'", "''") + "'");
                                string inout = "0";
                                if (table.Rows.Count > 0)
                                {
                                    inout = table.Rows[0]["IsStock"].ToString();
                                    // When the menu is known locally, its PlaceID overwrites field
                                    // 17 (0x11) of the incoming record, so the row is inserted
                                    // with the local PlaceID rather than the remote one.
                                    strArray[0x11] = table.Rows[0]["PlaceID"].ToString();
                                }
                                // Flag "1" skips lines already in TBConsumList and, for new lines,
                                // passes BuyFlag (field 8) to SetStockInfo as 1 for "1" or -1 for
                                // "2". Flag "2" passes 0 for BuyFlag "3" or -1 for "2", then
                                // deletes the existing line before re-inserting it.
                                if (strArray[0x16] == "1")
                                {
                                    // The duplicate check is on the (InputID, OrderNo) pair. A
                                    // repeated line with flag "1" is skipped entirely, with no
                                    // stock call and no delete from TBEndConsumList.
                                    if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'")) > 0)
                                    {
                                        num3++;
                                        continue;
                                    }
                                    if (strArray[8] == "1")
                                    {
                                        // Field 11 is the quantity and must convert with
                                        // Convert.ToDecimal, which uses the current culture. Text
                                        // such as "" throws FormatException and lands in the outer
                                        // catch, stopping the rest of the sync.
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[11]), 1, Convert.ToInt32(inout));
                                    }
                                    else if (strArray[8] == "2")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[11]), -1, Convert.ToInt32(inout));
                                    }
                                }
                                else if (strArray[0x16] == "2")
                                {
                                    // BuyFlag "1" under flag "2" makes no stock call, unlike the
                                    // flag "1" branch.
                                    if (strArray[8] == "3")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[11]), 0, Convert.ToInt32(inout));
                                    }
                                    else if (strArray[8] == "2")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[11]), -1, Convert.ToInt32(inout));
                                    }
                                    SqlHelper.ExecuteNonQuery("delete from TBConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'");
                                }
                                // The same (InputID, OrderNo) is always removed from
                                // TBEndConsumList before inserting into TBConsumList, so a line
                                // sits in only one of the two tables after this step.
                                SqlHelper.ExecuteNonQuery("delete from TBEndConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'");
                                // BuyTime comes from field 7 and falls back to DateTime.MinValue
                                // when parsing fails.
                                DateTime.TryParse(strArray[7], out time);
                                // The parameters map fields 0 to 21 in order. Field 7 is replaced
                                // by the parsed time, and field 17 may already hold the local
                                // PlaceID.
                                GPParameter[] parameterArray3 = new GPParameter[] { new GPParameter("@InputID", strArray[0]), new GPParameter("@OrderNo", strArray[1]), new GPParameter("@MenuID", strArray[2]), new GPParameter("@SPrice", strArray[3]), new GPParameter("@CPrice", strArray[4]), new GPParameter("@MPrice", strArray[5]), new GPParameter("@Rate", strArray[6]), new GPParameter("@BuyTime", time), new GPParameter("@BuyFlag", strArray[8]), new GPParameter("@TargetID", strArray[9]), new GPParameter("@BuyType", strArray[10]), new GPParameter("@Counts", strArray[11]), new GPParameter("@CountFlag", strArray[12]), new GPParameter("@States", strArray[13]), new GPParameter("@InUser", strArray[14]), new GPParameter("@TerminalID", strArray[15]), 
                                new GPParameter("@Memos", strArray[0x10]), new GPParameter("@PlaceID", strArray[0x11]), new GPParameter("@MenuType", strArray[0x12]), new GPParameter("@UnitID", strArray[0x13]), new GPParameter("@ClassID", strArray[20]), new GPParameter("@MenuName", strArray[0x15])
                             };
                                // Twenty-two parameter columns are followed by UpState, set to the
                                // literal 1. The column and value lists must keep the same order.
                                cmdText = "INSERT INTO TBConsumList (";
                                cmdText = cmdText + "InputID,";
                                cmdText = cmdText + "OrderNo,";
                                cmdText = cmdText + "MenuID,";
                                cmdText = cmdText + "SPrice,";
                                cmdText = cmdText + "CPrice,";
                                cmdText = cmdText + "MPrice,";
                                cmdText = cmdText + "Rate,";
                                cmdText = cmdText + "BuyTime,";
                                cmdText = cmdText + "BuyFlag,";
                                cmdText = cmdText + "TargetID,";
                                cmdText = cmdText + "BuyType,";
                                cmdText = cmdText + "Counts,";
                                cmdText = cmdText + "CountFlag,";
                                cmdText = cmdText + "States,";
                                cmdText = cmdText + "InUser,";
                                cmdText = cmdText + "TerminalID,";
                                cmdText = cmdText + "Memos,";
                                cmdText = cmdText + "PlaceID,";
                                cmdText = cmdText + "MenuType,";
                                cmdText = cmdText + "UnitID,";
                                cmdText = cmdText + "ClassID,";
                                cmdText = cmdText + "MenuName,";
                                cmdText = cmdText + "UpState)";
                                cmdText = cmdText + "VALUES";
                                cmdText = cmdText + "(@InputID,";
                                cmdText = cmdText + "@OrderNo,";
                                cmdText = cmdText + "@MenuID,";
                                cmdText = cmdText + "@SPrice,";
                                cmdText = cmdText + "@CPrice,";
                                cmdText = cmdText + "@MPrice,";
                                cmdText = cmdText + "@Rate,";
                                cmdText = cmdText + "@BuyTime,";
                                cmdText = cmdText + "@BuyFlag,";
                                cmdText = cmdText + "@TargetID,";
                                cmdText = cmdText + "@BuyType,";
                                cmdText = cmdText + "@Counts,";
                                cmdText = cmdText + "@CountFlag,";
                                cmdText = cmdText + "@States,";
                                cmdText = cmdText + "@InUser,";
                                cmdText = cmdText + "@TerminalID,";
                                cmdText = cmdText + "@Memos,";
                                cmdText = cmdText + "@PlaceID,";
                                cmdText = cmdText + "@MenuType,";
                                cmdText = cmdText + "@UnitID,";
                                cmdText = cmdText + "@ClassID,";
                                cmdText = cmdText + "@MenuName,";
                                cmdText = cmdText + "1)";
                                SqlHelper.ExecuteNonQuery(cmdText, parameterArray3);
                                num3++;
                            }
                            chArray1 = new char[] { '↓' };
                            // Section 3 holds settled consumption lines for TBEndConsumList. It
                            // has one more field than section 2 (ZPrice at index 4), so BuyFlag
                            // moves to index 9, quantity to 12, BuyTime to 8 and the flag to 23
                            // (0x17). Each record needs at least 24 fields.
                            string[] strArray5 = this.sRemoteInfo.Split(new char[] { '§' })[3].Split(chArray1);
                            for (int j = 0; j < (strArray5.Length - 1); j++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray5[j].Split(chArray1);
                                // This is the same flag scheme as section 2, mirrored. Flag "1"
                                // skips a pair already in TBEndConsumList, and flag "2" deletes
                                // the existing pair before re-inserting it.
                                if (strArray[0x17] == "1")
                                {
                                    // A for loop is used here, so continue advances j on its own;
                                    // the while loops above have to increment by hand.
                                    if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBEndConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'")) > 0)
                                    {
                                        continue;
                                    }
                                    if (strArray[9] == "1")
                                    {
                                        // Unlike section 2, IsStock is read with ExecuteScalar for
                                        // each stock call and PlaceID is not replaced, so the
                                        // record's own PlaceID (field 17) is stored.
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[12]), 1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + strArray[2].Replace("'", "''") + "'")));
                                    }
                                    else if (strArray[9] == "2")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[12]), -1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + strArray[2].Replace("'", "''") + "'")));
                                    }
                                }
                                else if (strArray[0x17] == "2")
                                {
                                    // BuyFlag "3" passes 0 and "2" passes -1. BuyFlag "1" under
                                    // flag "2" makes no stock call.
                                    if (strArray[9] == "3")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[12]), 0, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + strArray[2].Replace("'", "''") + "'")));
                                    }
                                    else if (strArray[9] == "2")
                                    {
                                        new BaseForm().SetStockInfo(strArray[2], Convert.ToDecimal(strArray[12]), -1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + strArray[2].Replace("'", "''") + "'")));
                                    }
                                    SqlHelper.ExecuteNonQuery("delete from TBEndConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'");
                                }
                                // The pair is always deleted from TBConsumList first, so a line
                                // moved from open to settled leaves the open table.
                                SqlHelper.ExecuteNonQuery("delete from TBConsumList where InputID='" + strArray[0].Replace("'", "''") + "' and OrderNo='" + strArray[1].Replace("'", "''") + "'");
                                // BuyTime comes from field 8 here, not field 7 as in section 2.
                                DateTime.TryParse(strArray[8], out time);
                                // Twenty-three parameters map fields 0 to 22, with field 8
                                // replaced by the parsed time. The column list below includes
                                // ZPrice and SettleType, which TBConsumList lacks.
                                GPParameter[] parameterArray4 = new GPParameter[] { new GPParameter("@InputID", strArray[0]), new GPParameter("@OrderNo", strArray[1]), new GPParameter("@MenuID", strArray[2]), new GPParameter("@SPrice", strArray[3]), new GPParameter("@ZPrice", strArray[4]), new GPParameter("@CPrice", strArray[5]), new GPParameter("@MPrice", strArray[6]), new GPParameter("@Rate", strArray[7]), new GPParameter("@BuyTime", time), new GPParameter("@BuyFlag", strArray[9]), new GPParameter("@TargetID", strArray[10]), new GPParameter("@BuyType", strArray[11]), new GPParameter("@Counts", strArray[12]), new GPParameter("@CountFlag", strArray[13]), new GPParameter("@InUser", strArray[14]), new GPParameter("@TerminalID", strArray[15]), 
                                new GPParameter("@Memos", strArray[0x10]), new GPParameter("@PlaceID", strArray[0x11]), new GPParameter("@MenuType", strArray[0x12]), new GPParameter("@UnitID", strArray[0x13]), new GPParameter("@ClassID", strArray[20]), new GPParameter("@SettleType", strArray[0x15]), new GPParameter("@MenuName", strArray[0x16])
                             };
                                // UpState is again the literal 1 after the 23 parameter columns.
                                // The column and VALUES lists must match position by position.
                                cmdText = "INSERT INTO TBEndConsumList (";
                                cmdText = cmdText + "InputID,";
                                cmdText = cmdText + "OrderNo,";
                                cmdText = cmdText + "MenuID,";
                                cmdText = cmdText + "SPrice,";
                                cmdText = cmdText + "ZPrice,";
                                cmdText = cmdText + "CPrice,";
                                cmdText = cmdText + "MPrice,";
                                cmdText = cmdText + "Rate,";
                                cmdText = cmdText + "BuyTime,";
                                cmdText = cmdText + "BuyFlag,";
                                cmdText = cmdText + "TargetID,";
                                cmdText = cmdText + "BuyType,";
                                cmdText = cmdText + "Counts,";
                                cmdText = cmdText + "CountFlag,";
                                cmdText = cmdText + "InUser,";
                                cmdText = cmdText + "TerminalID,";
                                cmdText = cmdText + "Memos,";
                                cmdText = cmdText + "PlaceID,";
                                cmdText = cmdText + "MenuType,";
                                cmdText = cmdText + "UnitID,";
                                cmdText = cmdText + "ClassID,";
                                cmdText = cmdText + "SettleType,";
                                cmdText = cmdText + "MenuName,";
                                cmdText = cmdText + "UpState)";
                                cmdText = cmdText + "VALUES";
                                cmdText = cmdText + "(@InputID,";
                                cmdText = cmdText + "@OrderNo,";
                                cmdText = cmdText + "@MenuID,";
                                cmdText = cmdText + "@SPrice,";
                                cmdText = cmdText + "@ZPrice,";
                                cmdText = cmdText + "@CPrice,";
                                cmdText = cmdText + "@MPrice,";
                                cmdText = cmdText + "@Rate,";
                                cmdText = cmdText + "@BuyTime,";
                                cmdText = cmdText + "@BuyFlag,";
                                cmdText = cmdText + "@TargetID,";
                                cmdText = cmdText + "@BuyType,";
                                cmdText = cmdText + "@Counts,";
                                cmdText = cmdText + "@CountFlag,";
                                cmdText = cmdText + "@InUser,";
                                cmdText = cmdText + "@TerminalID,";
                                cmdText = cmdText + "@Memos,";
                                cmdText = cmdText + "@PlaceID,";
                                cmdText = cmdText + "@MenuType,";
                                cmdText = cmdText + "@UnitID,";
                                cmdText = cmdText + "@ClassID,";
                                cmdText = cmdText + "@SettleType,";
                                cmdText = cmdText + "@MenuName,";
                                cmdText = cmdText + "1)";
                                SqlHelper.ExecuteNonQuery(cmdText, parameterArray4);
                            }
                        }
                        // The chain menu refresh runs whenever SYS_TYPE is "2" and the consumption
                        // download did not throw, including when the reply was "§§§". It is still
                        // inside the same try block.
                        if (ParamInfo.SYS_TYPE == "2")
                        {
                            string[] strArray;
                            string[] strArray6;
                            char[] chArray1;
                            string str5 = "";
                            string str6 = "";
                            // Local chain menu IDs are collected before anything is deleted, so
                            // the server receives the list as it stood before this refresh.
                            foreach (DataRow row in SqlHelper.ExecuteTables("select MenuID from TBMenuList where IsChainMenu=1").Rows)
                            {
                                // Every ID is followed by '↑', so two menus give "id1↑id2↑". No
                                // chain menus give an empty mids value.
                                str6 = str6 + row["MenuID"].ToString() + '↑';
                            }
                            // Add appends to the collection that already holds "yingye_data", so
                            // the chain requests send all three keys. On a later pass a new
                            // collection is built, so the keys do not pile up across calls.
                            data.Add("sid", ParamInfo.SHOP_ID);
                            data.Add("mids", str6);
                            // The request is made before the DELETE below. If it throws, the catch
                            // is reached and the existing chain menus are left in place.
                            byte[] buffer2 = webClient.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/DownChainMenuInfo/0", "POST", data);
                            this.sRemoteBaseInfo = Encoding.UTF8.GetString(buffer2);
                            // All local chain menus are removed, even when the reply is empty. An
                            // empty reply therefore leaves no rows with IsChainMenu=1.
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuList WHERE IsChainMenu=1");
                            if (this.sRemoteBaseInfo != "")
                            {
                                chArray1 = new char[] { '↓' };
                                strArray6 = this.sRemoteBaseInfo.Split(chArray1);
                                // Each menu record needs at least 25 '↑' fields, indexes 0 to 24,
                                // and must end with '↓', like the other sections.
                                for (int k = 0; k < (strArray6.Length - 1); k++)
                                {
                                    chArray1 = new char[] { '↑' };
                                    strArray = strArray6[k].Split(chArray1);
                                    // MenuName0 and MenuName1 both take field 1, and RemarkName0
                                    // and RemarkName1 both take field 7. IsChainMenu is forced to
                                    // "1" so the next refresh can find and replace these rows.
                                    GPParameter[] parameterArray5 = new GPParameter[] { new GPParameter("@MenuID", strArray[0]), new GPParameter("@MenuName0", strArray[1]), new GPParameter("@MenuName1", strArray[1]), new GPParameter("@QueryID", strArray[2]), new GPParameter("@ClassID", strArray[3]), new GPParameter("@UnitID", strArray[4]), new GPParameter("@Rate", strArray[5]), new GPParameter("@OrderID", strArray[6]), new GPParameter("@RemarkName0", strArray[7]), new GPParameter("@RemarkName1", strArray[7]), new GPParameter("@IsSale", strArray[8]), new GPParameter("@PlaceID", strArray[9]), new GPParameter("@IsCompo", strArray[10]), new GPParameter("@IsStock", strArray[11]), new GPParameter("@AlarmStock", strArray[12]), new GPParameter("@IsDiscount", strArray[13]), 
                                new GPParameter("@IsStop", strArray[14]), new GPParameter("@IsSeason", strArray[15]), new GPParameter("@IsService", strArray[0x10]), new GPParameter("@IsMCount", strArray[0x11]), new GPParameter("@IsShowClient", strArray[0x12]), new GPParameter("@UseYn", strArray[0x13]), new GPParameter("@IsHotMenu", strArray[20]), new GPParameter("@Time1", strArray[0x15]), new GPParameter("@Time2", strArray[0x16]), new GPParameter("@IsBixuan", strArray[0x17]), new GPParameter("@IsTongpei", strArray[0x18]), new GPParameter("@IsChainMenu", "1")
                             };
                                    // The parameter names must match the 28 columns in order. A
                                    // column added here needs an entry in the parameter array as
                                    // well.
                                    str5 = "INSERT INTO TBMenuList (MenuID,MenuName0,MenuName1,QueryID,ClassID,UnitID,Rate,OrderID,RemarkName0,RemarkName1,IsSale,PlaceID,IsCompo,IsStock,AlarmStock,IsDiscount,IsStop,IsSeason,IsService,IsMCount,IsShowClient,UseYn,IsHotMenu,Time1,Time2,IsBixuan,IsTongpei,IsChainMenu)" + 
                                    "VALUES(@MenuID,@MenuName0,@MenuName1,@QueryID,@ClassID,@UnitID,@Rate,@OrderID,@RemarkName0,@RemarkName1,@IsSale,@PlaceID,@IsCompo,@IsStock,@AlarmStock,@IsDiscount,@IsStop,@IsSeason,@IsService,@IsMCount,@IsShowClient,@UseYn,@IsHotMenu,@Time1,@Time2,@IsBixuan,@IsTongpei,@IsChainMenu)";
                                    SqlHelper.ExecuteNonQuery(str5, parameterArray5);
                                }
                            }
                            // The same data collection, with shopId, sid and mids, is posted again
                            // for base data. The reply needs at least seven '§' sections, indexed
                            // 0 to 6: classes, specs, compositions, goods links, remarks, rings
                            // and units.
                            buffer2 = webClient.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/DownChainBaseInfo/0", "POST", data);
                            this.sRemoteBaseInfo = Encoding.UTF8.GetString(buffer2);
                            chArray1 = new char[] { '§' };
                            string[] strArray7 = this.sRemoteBaseInfo.Split(chArray1);
                            // TBMenuClass is cleared completely, not just its chain rows, and then
                            // rebuilt from section 0. An empty section leaves the table empty.
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuClass");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[0].Split(chArray1);
                            for (int m = 0; m < (strArray6.Length - 1); m++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[m].Split(chArray1);
                                // ClassName1 and ParentID are trimmed but ClassName0 is not. UseYn
                                // is always stored as "0".
                                GPParameter[] parameterArray6 = new GPParameter[] { new GPParameter("@ClassID", strArray[0]), new GPParameter("@ClassName0", strArray[1]), new GPParameter("@ClassName1", strArray[1].Trim()), new GPParameter("@ParentID", strArray[2].Trim()), new GPParameter("@Flag", strArray[3]), new GPParameter("@OrderID", strArray[4]), new GPParameter("@UseYn", "0") };
                                str5 = "INSERT INTO TBMenuClass (ClassID,ClassName0,ClassName1,ParentID,Flag,OrderID,UseYn)VALUES(@ClassID,@ClassName0,@ClassName1,@ParentID,@Flag,@OrderID,@UseYn)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray6);
                            }
                            chArray1 = new char[] { '↓' };
                            // TBMenuSpeck is not cleared as a whole. Each incoming (MenuID,
                            // SpeckID) pair is deleted and reinserted, and specs that are absent
                            // from the reply remain.
                            strArray6 = strArray7[1].Split(chArray1);
                            for (int n = 0; n < (strArray6.Length - 1); n++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[n].Split(chArray1);
                                SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuSpeck WHERE MenuID='" + strArray[0].Replace("'", "''") + "' AND SpeckID='" + strArray[1].Replace("'", "''") + "'");
                                // IsSale is forced to "1" for every synced spec, whatever the
                                // server sends. Fields 0 to 8 map to the other nine columns.
                                GPParameter[] parameterArray7 = new GPParameter[] { new GPParameter("@MenuID", strArray[0]), new GPParameter("@SpeckID", strArray[1]), new GPParameter("@SpeckName", strArray[2]), new GPParameter("@SPrice", strArray[3]), new GPParameter("@CPrice", strArray[4]), new GPParameter("@WPrice", strArray[5]), new GPParameter("@MPrice", strArray[6]), new GPParameter("@Stock", strArray[7]), new GPParameter("@AlarmStock", strArray[8]), new GPParameter("@IsSale", "1") };
                                str5 = "INSERT INTO TBMenuSpeck (MenuID,SpeckID,SpeckName,SPrice,CPrice,WPrice,MPrice,Stock,AlarmStock,IsSale)VALUES(@MenuID,@SpeckID,@SpeckName,@SPrice,@CPrice,@WPrice,@MPrice,@Stock,@AlarmStock,@IsSale)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray7);
                            }
                            // TBMenuCompose, TBMenuGoods, TBRemark, TBServiceRing and TBUnit are
                            // each cleared completely before their section is inserted. These are
                            // full replacements, not merges.
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuCompose");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[2].Split(chArray1);
                            for (int num7 = 0; num7 < (strArray6.Length - 1); num7++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[num7].Split(chArray1);
                                // Each composition record has three fields: MenuID, SubMenuID and
                                // Nums.
                                GPParameter[] parameterArray8 = new GPParameter[] { new GPParameter("@MenuID", strArray[0]), new GPParameter("@SubMenuID", strArray[1]), new GPParameter("@Nums", strArray[2]) };
                                str5 = "INSERT INTO TBMenuCompose (MenuID,SubMenuID,Nums)VALUES(@MenuID,@SubMenuID,@Nums)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray8);
                            }
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuGoods");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[3].Split(chArray1);
                            for (int num8 = 0; num8 < (strArray6.Length - 1); num8++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[num8].Split(chArray1);
                                GPParameter[] parameterArray9 = new GPParameter[] { new GPParameter("@MenuID", strArray[0]), new GPParameter("@GoodsID", strArray[1]), new GPParameter("@Nums", strArray[2]) };
                                str5 = "INSERT INTO TBMenuGoods (MenuID,GoodsID,Nums)VALUES(@MenuID,@GoodsID,@Nums)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray9);
                            }
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBRemark");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[4].Split(chArray1);
                            for (int num9 = 0; num9 < (strArray6.Length - 1); num9++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[num9].Split(chArray1);
                                GPParameter[] parameterArray10 = new GPParameter[] { new GPParameter("@RemarkID", strArray[0]), new GPParameter("@RemarkType", strArray[1]), new GPParameter("@RemarkName0", strArray[2]) };
                                // A single parameter fills both RemarkName0 and RemarkName1, so
                                // both language columns get the same text.
                                str5 = "INSERT INTO TBRemark (RemarkID,RemarkType,RemarkName0,RemarkName1)VALUES(@RemarkID,@RemarkType,@RemarkName0,@RemarkName0)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray10);
                            }
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBServiceRing");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[5].Split(chArray1);
                            for (int num10 = 0; num10 < (strArray6.Length - 1); num10++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[num10].Split(chArray1);
                                GPParameter[] parameterArray11 = new GPParameter[] { new GPParameter("@RingID", strArray[0]), new GPParameter("@RingName0", strArray[1]) };
                                // RingName0 is bound to both name columns, so both get the same
                                // value.
                                str5 = "INSERT INTO TBServiceRing (RingID,RingName0,RingName1)VALUES(@RingID,@RingName0,@RingName0)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray11);
                            }
                            SqlHelper.ExecuteNonQuery("DELETE FROM TBUnit");
                            chArray1 = new char[] { '↓' };
                            strArray6 = strArray7[6].Split(chArray1);
                            for (int num11 = 0; num11 < (strArray6.Length - 1); num11++)
                            {
                                chArray1 = new char[] { '↑' };
                                strArray = strArray6[num11].Split(chArray1);
                                // Both unit name columns take field 1, and UseYn is always "0".
                                GPParameter[] parameterArray12 = new GPParameter[] { new GPParameter("@UnitID", strArray[0]), new GPParameter("@UnitName0", strArray[1]), new GPParameter("@UseYn", "0") };
                                str5 = "INSERT INTO TBUnit (UnitID,UnitName0,UnitName1,UseYn)VALUES(@UnitID,@UnitName0,@UnitName0,@UseYn)";
                                SqlHelper.ExecuteNonQuery(str5, parameterArray12);
                            }
                        }
                    }
                    catch (Exception exception3)
                    {
                        // The exception is only logged, without a dialog. Every write made before
                        // the failure stays in place, and the backup below still runs.
                        LoadingHelper.CloseForm();
                        LogHelper1.WriteLine(exception3.Message);
                    }
                }
                // "DBBack" and "Record.db" are relative paths, so they resolve against the
                // process's current working directory.
                if (!Directory.Exists("DBBack"))
                {
                    Directory.CreateDirectory("DBBack");
                }
                // bkDbName holds the last backup stamp as yyyyMMddHH, which limits the copy to
                // once per clock hour. For example, passes at 14:05 and 14:50 share the stamp
                // "…14", so only the first of them copies.
                if (this.bkDbName != DateTime.Now.ToString("yyyyMMddHH"))
                {
                    this.bkDbName = DateTime.Now.ToString("yyyyMMddHH");
                    // Overwrite is true, so if a file with this hour's stamp already exists in
                    // DBBack it is replaced rather than causing an IOException.
                    System.IO.File.Copy("Record.db", "DBBack\\" + this.bkDbName + ".db", true);
                    string[] files = Directory.GetFiles("DBBack");
                    // Pruning starts only after more than 10 files exist. It then deletes only
                    // files created more than 3 days ago, so recent backups are kept even if there
                    // are far more than 10.
                    if (files.Length > 10)
                    {
                        for (int j = 0; j < files.Length; j++)
                        {
                            // The age test uses the file system creation time, not the yyyyMMddHH
                            // in the file name. A file copied in later with an old name counts as
                            // new.
                            if (System.IO.File.GetCreationTime(files[j]) < DateTime.Now.AddDays(-3.0))
                            {
                                System.IO.File.Delete(files[j]);
                            }
                        }
                    }
                }
                // This is the normal closing point for the loading screen opened at the start,
                // reached whether or not the network blocks succeeded.
                LoadingHelper.CloseForm();
            }
        }
    }
}
