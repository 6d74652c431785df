/*
 * Runs one background sync cycle for the main form, once a gate on ParamInfo.PING_YN and xintiao
 * lets it through. It posts to several server endpoints under ParamInfo.HTTPS + ParamInfo.MSW_IP,
 * writes the text replies into local tables through SqlHelper, and keeps rolling hourly copies of
 * Record.db in a DBBack folder. Within one call the steps run in a fixed order: shop info, a
 * once-per-day SMS notice check, the download of table, check-in and order rows, the chain base
 * data download when SYS_TYPE is "2", and then the backup. Replies are split into sections by '§',
 * rows by '↓' and fields by '↑', and every field is read by position. Each row's field order must
 * therefore match the indexes used here. State carried from one call to the next lives in
 * ParamInfo.SERVER_IP, a day stamp, and bkDbName, an hour stamp.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Net;
using System.Collections.Specialized;

namespace TortaVo.OBRILIO
{
    public partial class MainC : TortaVo.GPSkin.Forms.SkinForm
    {
        /// <summary>
        /// DoWork handler for worker1. Its effects all land in ParamInfo, the local databases and
        /// the DBBack folder. e is never read or assigned, so no result reaches RunWorkerCompleted
        /// through e.Result. The active branch opens a loading screen at its start and closes it at
        /// its end. Each catch block below also calls LoadingHelper.CloseForm before it reports or
        /// logs anything.
        /// </summary>
        private void worker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // If either flag turns the cycle off, the whole method does nothing: no network call,
            // no table write and no backup. The else branch runs only when PING_YN is something
            // other than "0" and xintiao is non-zero.
            if (ParamInfo.PING_YN == "0" || xintiao == 0)
            {
            }
            else
            {
                // The loading screen is shown before any request, so it stays up while the
                // synchronous posts below block this thread. On the normal path it is closed by
                // the CloseForm call at the bottom of this branch.
                LoadingHelper.ShowLoadingScreen();
                // These locals are shared by the three request blocks below. The shop info and SMS
                // blocks each build a fresh WebClient and form collection. The chain base data
                // request reuses the pair left behind by the DownConsumData block.
                WebClient wc;
                NameValueCollection PostVars;
                byte[] bytes;
                string s;
                // LOGIN_GUBUM above 1 enables both this shop info request and the consumption
                // download further down. The daily SMS check needs only a value above 0, together
                // with CHAIN_MEM.
                if (ParamInfo.LOGIN_GUBUM > 1)
                {
                    wc = new WebClient();
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    PostVars = new NameValueCollection();
                    PostVars.Add("shopId", ParamInfo.SHOP_ID);
                    try
                    {
                        // The reply is expected as two values joined by '|'. For example, "A|B"
                        // sets WEIXIN_TYPE to "A" and HAOCANYIN_NIANFEI to "B", and anything after
                        // a second '|' is ignored. A reply with no '|' makes index 1 throw into
                        // the catch. By then WEIXIN_TYPE has already been set to the whole reply.
                        bytes = wc.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetShopYunInfo/0", "POST", PostVars);
                        // The body is decoded as UTF-8, whatever charset the server names in its
                        // headers.
                        s = System.Text.Encoding.UTF8.GetString(bytes);
                        ParamInfo.WEIXIN_TYPE = s.Split('|')[0];
                        ParamInfo.HAOCANYIN_NIANFEI = s.Split('|')[1];
                    }
                    catch (Exception ee)
                    {
                        // A network or parse failure closes the loading screen and shows the
                        // exception text in a message box. Execution then goes on to the daily
                        // check, so this failure does not stop the rest of the cycle.
                        LoadingHelper.CloseForm();
                        MessageBox.Show(ee.Message);
                    }
                }
                // SERVER_IP serves here as a yyyyMMdd day stamp. When it differs from today's
                // stamp, the block runs and records today. Within one process it therefore runs at
                // most once per calendar day.
                if (ParamInfo.SERVER_IP != DateTime.Now.ToString("yyyyMMdd"))
                {
                    // The stamp is updated before the SMS request is made. A failed request is
                    // therefore not retried until the date changes.
                    ParamInfo.SERVER_IP = DateTime.Now.ToString("yyyyMMdd");
                    // The concatenated value contains only the digits produced by the date format.
                    // The statement has no WHERE clause, so it sets ServerIP on every row of
                    // TBSystemConfig.
                    SqliteHelper.ExecuteNonQuery("update TBSystemConfig set ServerIP='" + DateTime.Now.ToString("yyyyMMdd") + "'");
                    // This runs only for chain members with LOGIN_GUBUM above 0. The form key here
                    // is "shopID", and the value sent is VPN_ID, not the SHOP_ID used by the other
                    // two requests.
                    if (ParamInfo.LOGIN_GUBUM > 0 && ParamInfo.CHAIN_MEM)
                    {
                        // s is reset so that a failed request leaves it empty and the dialog below
                        // is skipped. Without the reset, s could still hold the shop info reply
                        // from earlier in this call.
                        s = "";
                        wc = new WebClient();
                        wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        PostVars = new NameValueCollection();
                        PostVars.Add("shopID", ParamInfo.VPN_ID);
                        try
                        {
                            bytes = wc.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + @"/Shops/Haocanyin_V2/SetSMSNotice/0", "POST", PostVars);
                            // The reply is compared below as a whole string with no trimming. "NO"
                            // followed by whitespace or a line break would not match.
                            s = System.Text.Encoding.UTF8.GetString(bytes);
                        }
                        catch (Exception ee)
                        {
                            // Unlike the shop info catch, this one shows no message. The cycle
                            // carries on silently with an empty s.
                            LoadingHelper.CloseForm();
                        }
                        // Only the exact reply "NO" opens SMSTishi. ShowDialog is modal, so this
                        // worker does not continue until the dialog is closed.
                        if (s == "NO")
                        {
                            new SMSTishi().ShowDialog();
                        }
                    }
                }

                // One try covers this download, its four row sections and the whole chain base
                // data step. The first exception anywhere stops everything after it in both
                // imports. Rows already written stay written, because no transaction is opened
                // here.
                if (ParamInfo.LOGIN_GUBUM > 1)
                {
                        wc = new WebClient();
                        wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        PostVars = new NameValueCollection();
                        // The shop identifier is sent under the key "yingye_data". This PostVars
                        // instance and this wc are reused by the chain base data request further
                        // down, which adds one more key.
                        PostVars.Add("yingye_data", ParamInfo.SHOP_ID);
                        try
                        {
                            // This is a synchronous post, so the worker waits here until the
                            // server answers or the request throws.
                            bytes = wc.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/DownConsumData/0", "POST", PostVars);
                            // The reply is kept in sRemoteInfo, not in a local. The exact reply
                            // "§§§" is four empty sections and means there is nothing to apply, so
                            // the four row loops are skipped.
                            sRemoteInfo = System.Text.Encoding.UTF8.GetString(bytes);
                            if (sRemoteInfo != "§§§")
                            {
                                // These locals are scoped to this if block. The chain base data
                                // block declares its own set with the same names.
                                string[] rec, result, tmp;
                                string strSql = "";
                                // The starting values are overwritten by each TryParse before they
                                // are used.
                                DateTime dtTime = DateTime.Now, dtWorkTime = DateTime.Now, dtCheckOut = DateTime.Now;
                                int i = 0;
                                // Sections are read by position: 0 holds TBTableList rows, 1
                                // TBCheckIn rows, 2 TBConsumList rows and 3 TBEndConsumList rows.
                                // A reply with fewer than four sections makes the tmp index throw
                                // into the catch.
                                tmp = sRemoteInfo.Split('§');
                                result = tmp[0].Split('↓');
                                // Every row ends with '↓', so Split leaves one trailing element
                                // after the last row, and the Length - 1 bound skips it. For
                                // example, "r1↓r2↓" splits into "r1", "r2" and "", and the loop
                                // handles two rows. An empty section splits into a single "", and
                                // the loop runs zero times. A final row without its '↓' would not
                                // be applied.
                                for (i = 0; i < result.Length - 1; i++)
                                {
                                    rec = result[i].Split('↑');
                                    // When the text does not parse, TryParse sets dtTime to
                                    // DateTime.MinValue. CheckInTime then becomes "0001-01-01
                                    // 00:00:00" instead of keeping the previous row's value.
                                    DateTime.TryParse(rec[5], out dtTime);
                                    // The seven fields map in order: 0 TableID, 1 TableState, 2
                                    // InputID, 3 BookingID, 4 Amount, 5 CheckInTime, 6 UserID.
                                    // InputID and BookingID are trimmed. The time is passed as a
                                    // formatted string, while the other sections pass DateTime
                                    // values.
                                    GPParameter[] GPParam ={new GPParameter("@TableID",rec[0]),
										                          new GPParameter("@TableState",rec[1]),
										                          new GPParameter("@InputID",rec[2].Trim()),
										                          new GPParameter("@BookingID",rec[3].Trim()),
										                          new GPParameter("@Amount",rec[4]),
										                          new GPParameter("@CheckInTime",dtTime.ToString("yyyy-MM-dd HH:mm:ss")),
										                          new GPParameter("@UserID",rec[6])};
                                    // This is an update only. A TableID with no local row changes
                                    // nothing, so every table has to exist in TBTableList already.
                                    strSql = "update TBTableList set TableState=@TableState,InputID=@InputID,BookingID=@BookingID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID where TableID=@TableID";
                                    SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                }

                                // Check-in rows follow, split with the same trailing '↓' rule.
                                result = tmp[1].Split('↓');
                                for (i = 0; i < result.Length - 1; i++)
                                {
                                    rec = result[i].Split('↑');
                                    // Field 48 is a mode flag that comes after the data fields 0
                                    // to 47, so each row needs at least 49 fields. "1" inserts
                                    // only when no TBCheckIn row has this InputID. "2" deletes the
                                    // existing row and then inserts the new one. Any other value
                                    // inserts with neither check.
                                    if (rec[48] == "1")
                                    {
                                        // The InputID goes into the SQL text with single quotes
                                        // doubled, which keeps an apostrophe in the ID inside the
                                        // string literal. A count above zero skips the row, so a
                                        // mode "1" row sent twice is inserted once.
                                        if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBCheckIn where InputID='" + rec[0].Replace("'", "''") + "'")) > 0)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (rec[48] == "2")
                                    {
                                        // In replace mode the old row is removed first, so the
                                        // insert below does not add a second row with the same
                                        // InputID.
                                        SqlHelper.ExecuteNonQuery("delete from TBCheckIn where InputID=@InputID", new GPParameter[] { new GPParameter("@InputID", rec[0]) });
                                    }
                                    // Three fields are parsed as dates: 5 StrTime, 38 EndTime and
                                    // 46 FanDate. Each falls back to DateTime.MinValue on bad
                                    // text. Fields 6 StrWorkTime and 39 EndWorkTime are passed
                                    // through as plain strings.
                                    DateTime.TryParse(rec[5], out dtTime);
                                    DateTime.TryParse(rec[38], out dtWorkTime);
                                    DateTime.TryParse(rec[46], out dtCheckOut);
                                    // Fields 0 to 47 map one to one onto these parameters in this
                                    // order, with the three parsed dates in place of positions 5,
                                    // 38 and 46. If a field is added or removed on the server,
                                    // every later index here shifts, and so does the mode flag at
                                    // 48.
                                    GPParameter[] GPParam ={new GPParameter("@InputID",rec[0]),
										                          new GPParameter("@CheckInFlag",rec[1]),
										                          new GPParameter("@TableID",rec[2]),
										                          new GPParameter("@GuestCount",rec[3]),
										                          new GPParameter("@GuestName",rec[4]),
										                          new GPParameter("@StrTime",dtTime),
										                          new GPParameter("@StrWorkTime",rec[6]),
										                          new GPParameter("@StrUserID",rec[7]),
										                          new GPParameter("@StrPlaceID",rec[8]),
										                          new GPParameter("@StrCounterID",rec[9]),
										                          new GPParameter("@StrOrderID",rec[10]),
										                          new GPParameter("@GroupID",rec[11]),
										                          new GPParameter("@ConsumPrice",rec[12]),
										                          new GPParameter("@BaseConsume",rec[13]),
										                          new GPParameter("@Service",rec[14]),
										                          new GPParameter("@Rate",rec[15]),
										                          new GPParameter("@SumShould",rec[16]),
										
										                          new GPParameter("@CardDisCount",rec[17]),
										                          new GPParameter("@DisCountType",rec[18]),
										                          new GPParameter("@DisCountCard",rec[19]),
										                          new GPParameter("@PointCard",rec[20]),
										                          new GPParameter("@PointNum",rec[21]),
										                          new GPParameter("@SuiyiDisCount",rec[22]),
										                          new GPParameter("@DJDisCount",rec[23]),
										                          new GPParameter("@ReceivedCard",rec[24]),
										                          new GPParameter("@MenberID",rec[25]),
										
										                          new GPParameter("@CardID",rec[26]),
										                          new GPParameter("@ReceivedTicket",rec[27]),
										                          new GPParameter("@ReceivedIC",rec[28]),
										                          new GPParameter("@ICCardNO",rec[29]),
										                          new GPParameter("@ReceivedCredit",rec[30]),
										                          new GPParameter("@CompanyID",rec[31]),
										                          new GPParameter("@IsSettle",rec[32]),
										                          new GPParameter("@SettleType",rec[33]),
										
										                          new GPParameter("@ReceivedCash",rec[34]),
										                          new GPParameter("@SumCost",rec[35]),
										                          new GPParameter("@MPrice",rec[36]),
										                          new GPParameter("@Memos",rec[37]),
										                          new GPParameter("@EndTime",dtWorkTime),
										                          new GPParameter("@EndWorkTime",rec[39]),
										                          new GPParameter("@EndUserID",rec[40]),
										
										                          new GPParameter("@EndPlaceID",rec[41]),
										                          new GPParameter("@EndCounterID",rec[42]),
										
										                          new GPParameter("@EndOrderID",rec[43]),
										                          new GPParameter("@Invoice",rec[44]),
										                          new GPParameter("@Deposit",rec[45]),
										                          new GPParameter("@FanDate",dtCheckOut),
										                          new GPParameter("@InputIDP",rec[47])                                      
                                      };
                                    // The column list and the VALUES list must stay in the same
                                    // order as each other. UpState is written as the literal 1 for
                                    // every row imported here; it is not taken from the reply.
                                    strSql = "INSERT INTO TBCheckIn (";
                                    strSql += "InputID,";
                                    strSql += "CheckInFlag,";
                                    strSql += "TableID,";
                                    strSql += "GuestCount,";
                                    strSql += "GuestName,";
                                    strSql += "StrTime,";
                                    strSql += "StrWorkTime,";
                                    strSql += "StrUserID,";
                                    strSql += "StrPlaceID,";
                                    strSql += "StrCounterID,";
                                    strSql += "StrOrderID,";
                                    strSql += "GroupID,";
                                    strSql += "ConsumPrice,";
                                    strSql += "BaseConsume,";
                                    strSql += "Service,";
                                    strSql += "Rate,";
                                    strSql += "SumShould,";
                                    strSql += "CardDisCount,";
                                    strSql += "DisCountType,";
                                    strSql += "DisCountCard,";
                                    strSql += "PointCard,";
                                    strSql += "PointNum,";
                                    strSql += "SuiyiDisCount,";
                                    strSql += "DJDisCount,";
                                    strSql += "ReceivedCard,";
                                    strSql += "MenberID,";
                                    strSql += "CardID,";
                                    strSql += "ReceivedTicket,";
                                    strSql += "ReceivedIC,";
                                    strSql += "ICCardNO,";
                                    strSql += "ReceivedCredit,";
                                    strSql += "CompanyID,";
                                    strSql += "IsSettle,";
                                    strSql += "SettleType,";
                                    strSql += "ReceivedCash,";
                                    strSql += "SumCost,";
                                    strSql += "MPrice,";
                                    strSql += "Memos,";
                                    strSql += "EndTime,";
                                    strSql += "EndWorkTime,";
                                    strSql += "EndUserID,";
                                    strSql += "EndPlaceID,";
                                    strSql += "EndCounterID,";
                                    strSql += "EndOrderID,";
                                    strSql += "Invoice,";
                                    strSql += "Deposit,";
                                    strSql += "FanDate,";
                                    strSql += "InputIDP,";
                                    strSql += "UpState)";
                                    strSql += "VALUES";
                                    strSql += "(@InputID,";
                                    strSql += "@CheckInFlag,";
                                    strSql += "@TableID,";
                                    strSql += "@GuestCount,";
                                    strSql += "@GuestName,";
                                    strSql += "@StrTime,";
                                    strSql += "@StrWorkTime,";
                                    strSql += "@StrUserID,";
                                    strSql += "@StrPlaceID,";
                                    strSql += "@StrCounterID,";
                                    strSql += "@StrOrderID,";
                                    strSql += "@GroupID,";
                                    strSql += "@ConsumPrice,";
                                    strSql += "@BaseConsume,";
                                    strSql += "@Service,";
                                    strSql += "@Rate,";
                                    strSql += "@SumShould,";
                                    strSql += "@CardDisCount,";
                                    strSql += "@DisCountType,";
                                    strSql += "@DisCountCard,";
                                    strSql += "@PointCard,";
                                    strSql += "@PointNum,";
                                    strSql += "@SuiyiDisCount,";
                                    strSql += "@DJDisCount,";
                                    strSql += "@ReceivedCard,";
                                    strSql += "@MenberID,";
                                    strSql += "@CardID,";
                                    strSql += "@ReceivedTicket,";
                                    strSql += "@ReceivedIC,";
                                    strSql += "@ICCardNO,";
                                    strSql += "@ReceivedCredit,";
                                    strSql += "@CompanyID,";
                                    strSql += "@IsSettle,";
                                    strSql += "@SettleType,";
                                    strSql += "@ReceivedCash,";
                                    strSql += "@SumCost,";
                                    strSql += "@MPrice,";
                                    strSql += "@Memos,";
                                    strSql += "@EndTime,";
                                    strSql += "@EndWorkTime,";
                                    strSql += "@EndUserID,";
                                    strSql += "@EndPlaceID,";
                                    strSql += "@EndCounterID,";
                                    strSql += "@EndOrderID,";
                                    strSql += "@Invoice,";
                                    strSql += "@Deposit,";
                                    strSql += "@FanDate,";
                                    strSql += "@InputIDP,";
                                    strSql += "1)";
                                    SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                }

                                // Order line rows for TBConsumList follow. Each row has data
                                // fields 0 to 21 and a mode flag at 22.
                                result = tmp[2].Split('↓');
                                for (i = 0; i < result.Length - 1; i++)
                                {
                                    rec = result[i].Split('↑');
                                    // Local menu data takes precedence over the reply. When
                                    // ViewMenuList has this MenuID (field 2), its IsStock drives
                                    // the stock calls, and its PlaceID replaces field 17 before
                                    // the insert. When no row is found, IsStock stays "0" and the
                                    // reply's PlaceID is kept.
                                    DataTable dsFormat = SqlHelper.ExecuteTables("SELECT IsStock,PlaceID FROM ViewMenuList WHERE MenuID='" + rec[2].Replace("'", "''") + "'");
                                    string strIsStock = "0";
                                    if (dsFormat.Rows.Count > 0)
                                    {
                                        strIsStock = dsFormat.Rows[0]["IsStock"].ToString();
                                        // This writes into the rec array itself, so the PlaceID
                                        // parameter built below picks up the local value.
                                        rec[17] = dsFormat.Rows[0]["PlaceID"].ToString();
                                    }
                                    // Mode "1" skips a row whose InputID and OrderNo pair already
                                    // exists locally, so a row sent twice changes stock only once.
                                    // Mode "2" replaces the existing row. Any other mode inserts
                                    // with no duplicate check and no stock call.
                                    if (rec[22] == "1")
                                    {
                                        if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBConsumList where InputID='" + rec[0].Replace("'", "''") + "' and OrderNo='" + rec[1].Replace("'", "''") + "'")) > 0)
                                        {
                                            continue;
                                        }
                                        // For new rows, stock moves only when BuyFlag (field 8) is
                                        // "1" or "2". SetStockInfo then gets 1 or -1 as its third
                                        // argument and the quantity from field 11 (Counts).
                                        // Convert.ToDecimal throws on a Counts value that is not a
                                        // number, and that ends the import through the catch.
                                        if (rec[8] == "1")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[11]), 1, Convert.ToInt32(strIsStock));
                                        }
                                        else if (rec[8] == "2")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[11]), -1, Convert.ToInt32(strIsStock));
                                        }
                                    }
                                    else if (rec[22] == "2")
                                    {
                                        // In replace mode, BuyFlag "3" calls SetStockInfo with 0
                                        // and "2" calls it with -1, both before the old row is
                                        // deleted. BuyFlag "1" makes no stock call on this path.
                                        if (rec[8] == "3")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[11]), 0, Convert.ToInt32(strIsStock));
                                        }
                                        else if (rec[8] == "2")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[11]), -1, Convert.ToInt32(strIsStock));
                                        }
                                        SqlHelper.ExecuteNonQuery("delete from TBConsumList where InputID=@InputID and OrderNo=@OrderNo", new GPParameter[] { new GPParameter("@InputID", rec[0]), new GPParameter("@OrderNo", rec[1]) });
                                    }
                                    // This runs for every row that was not skipped. It removes the
                                    // same InputID and OrderNo pair from TBEndConsumList, so the
                                    // pair is not kept in both tables. Section 3 does the reverse
                                    // for its rows.
                                    SqlHelper.ExecuteNonQuery("delete from TBEndConsumList where InputID=@InputID and OrderNo=@OrderNo", new GPParameter[] { new GPParameter("@InputID", rec[0]), new GPParameter("@OrderNo", rec[1]) });
                                    // BuyTime is field 7. Bad text becomes DateTime.MinValue.
                                    DateTime.TryParse(rec[7], out dtTime);

                                    // Fields 0 to 21 map in order. PlaceID at 17 may already hold
                                    // the local value copied in above.
                                    GPParameter[] GPParam ={new GPParameter("@InputID",rec[0]),
                                                          new GPParameter("@OrderNo",rec[1]),
                                                          new GPParameter("@MenuID",rec[2]),
                                                          new GPParameter("@SPrice",rec[3]),
                                                          new GPParameter("@CPrice",rec[4]),
                                                          new GPParameter("@MPrice",rec[5]),
                                                          new GPParameter("@Rate",rec[6]),
                                                          new GPParameter("@BuyTime",dtTime),
                                                          new GPParameter("@BuyFlag",rec[8]),
                                                          new GPParameter("@TargetID",rec[9]),
                                                          new GPParameter("@BuyType",rec[10]),
                                                          new GPParameter("@Counts",rec[11]),
                                                          new GPParameter("@CountFlag",rec[12]),
                                                          new GPParameter("@States",rec[13]),
                                                          new GPParameter("@InUser",rec[14]),
                                                          new GPParameter("@TerminalID",rec[15]),
                                                          new GPParameter("@Memos",rec[16]),
                                                          new GPParameter("@PlaceID",rec[17]),
                                                          new GPParameter("@MenuType",rec[18]),
                                                          new GPParameter("@UnitID",rec[19]),
                                                          new GPParameter("@ClassID",rec[20]),
                                                          new GPParameter("@MenuName",rec[21])
                                  };
                                    // The column and VALUES order match the parameter list, and
                                    // UpState is the literal 1.
                                    strSql = "INSERT INTO TBConsumList (";
                                    strSql += "InputID,";
                                    strSql += "OrderNo,";
                                    strSql += "MenuID,";
                                    strSql += "SPrice,";
                                    strSql += "CPrice,";
                                    strSql += "MPrice,";
                                    strSql += "Rate,";
                                    strSql += "BuyTime,";
                                    strSql += "BuyFlag,";
                                    strSql += "TargetID,";
                                    strSql += "BuyType,";
                                    strSql += "Counts,";
                                    strSql += "CountFlag,";
                                    strSql += "States,";
                                    strSql += "InUser,";
                                    strSql += "TerminalID,";
                                    strSql += "Memos,";
                                    strSql += "PlaceID,";
                                    strSql += "MenuType,";
                                    strSql += "UnitID,";
                                    strSql += "ClassID,";
                                    strSql += "MenuName,";
                                    strSql += "UpState)";
                                    strSql += "VALUES";
                                    strSql += "(@InputID,";
                                    strSql += "@OrderNo,";
                                    strSql += "@MenuID,";
                                    strSql += "@SPrice,";
                                    strSql += "@CPrice,";
                                    strSql += "@MPrice,";
                                    strSql += "@Rate,";
                                    strSql += "@BuyTime,";
                                    strSql += "@BuyFlag,";
                                    strSql += "@TargetID,";
                                    strSql += "@BuyType,";
                                    strSql += "@Counts,";
                                    strSql += "@CountFlag,";
                                    strSql += "@States,";
                                    strSql += "@InUser,";
                                    strSql += "@TerminalID,";
                                    strSql += "@Memos,";
                                    strSql += "@PlaceID,";
                                    strSql += "@MenuType,";
                                    strSql += "@UnitID,";
                                    strSql += "@ClassID,";
                                    strSql += "@MenuName,";
                                    strSql += "1)";
                                    SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                }

                                // Rows for TBEndConsumList follow, handled like section 2 with
                                // some index changes. ZPrice sits at 4, which moves Rate to 7,
                                // BuyTime to 8, BuyFlag to 9, Counts to 12 and CountFlag to 13.
                                // There is no States field, so from InUser at 14 to PlaceID at 17
                                // the indexes match section 2. SettleType 21, MenuName 22 and the
                                // mode flag at 23 follow.
                                result = tmp[3].Split('↓');
                                for (i = 0; i < result.Length - 1; i++)
                                {
                                    rec = result[i].Split('↑');
                                    if (rec[23] == "1")
                                    {
                                        // This is the same duplicate check on the InputID and
                                        // OrderNo pair as in section 2. Unlike section 2, PlaceID
                                        // is not replaced from ViewMenuList here.
                                        if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBEndConsumList where InputID='" + rec[0].Replace("'", "''") + "' and OrderNo='" + rec[1].Replace("'", "''") + "'")) > 0)
                                        {
                                            continue;
                                        }
                                        if (rec[9] == "1")
                                        {
                                            // IsStock is read by a separate ViewMenuList query
                                            // inside each stock call, instead of the single lookup
                                            // used in section 2. The MenuID is quoted the same
                                            // way, with single quotes doubled.
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[12]), 1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + rec[2].Replace("'", "''") + "'")));
                                        }
                                        else if (rec[9] == "2")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[12]), -1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + rec[2].Replace("'", "''") + "'")));
                                        }
                                    }
                                    else if (rec[23] == "2")
                                    {
                                        // In replace mode, BuyFlag "3" passes 0 and "2" passes -1,
                                        // both before the existing TBEndConsumList row is deleted.
                                        if (rec[9] == "3")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[12]), 0, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + rec[2].Replace("'", "''") + "'")));
                                        }
                                        else if (rec[9] == "2")
                                        {
                                            new BaseForm().SetStockInfo(rec[2], Convert.ToDecimal(rec[12]), -1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IsStock FROM ViewMenuList WHERE MenuID='" + rec[2].Replace("'", "''") + "'")));
                                        }
                                        SqlHelper.ExecuteNonQuery("delete from TBEndConsumList where InputID=@InputID and OrderNo=@OrderNo", new GPParameter[] { new GPParameter("@InputID", rec[0]), new GPParameter("@OrderNo", rec[1]) });
                                    }
                                    // This mirrors section 2. A row written to TBEndConsumList is
                                    // removed from TBConsumList by the same InputID and OrderNo
                                    // pair, for every row that was not skipped.
                                    SqlHelper.ExecuteNonQuery("delete from TBConsumList where InputID=@InputID and OrderNo=@OrderNo", new GPParameter[] { new GPParameter("@InputID", rec[0]), new GPParameter("@OrderNo", rec[1]) });
                                    // BuyTime is field 8 in this layout. Bad text becomes
                                    // DateTime.MinValue.
                                    DateTime.TryParse(rec[8], out dtTime);
                                    GPParameter[] GPParam ={new GPParameter("@InputID",rec[0]),
										                          new GPParameter("@OrderNo",rec[1]),
										                          new GPParameter("@MenuID",rec[2]),
										                          new GPParameter("@SPrice",rec[3]),
										                          new GPParameter("@ZPrice",rec[4]),
										                          new GPParameter("@CPrice",rec[5]),
										                          new GPParameter("@MPrice",rec[6]),
										                          new GPParameter("@Rate",rec[7]),
										                          new GPParameter("@BuyTime",dtTime),
										                          new GPParameter("@BuyFlag",rec[9]),
										                          new GPParameter("@TargetID",rec[10]),
										                          new GPParameter("@BuyType",rec[11]),
										                          new GPParameter("@Counts",rec[12]),
										                          new GPParameter("@CountFlag",rec[13]),
										
										
										                          new GPParameter("@InUser",rec[14]),
										                          new GPParameter("@TerminalID",rec[15]),
										                          new GPParameter("@Memos",rec[16]),
										                          new GPParameter("@PlaceID",rec[17]),
										                          new GPParameter("@MenuType",rec[18]),
										                          new GPParameter("@UnitID",rec[19]),
										                          new GPParameter("@ClassID",rec[20]),
										                          new GPParameter("@SettleType",rec[21]),
										                          new GPParameter("@MenuName",rec[22])};

                                    // The column order matches the parameter list. There is no
                                    // States column, SettleType is included, and UpState is
                                    // written as 1.
                                    strSql = "INSERT INTO TBEndConsumList (";
                                    strSql += "InputID,";
                                    strSql += "OrderNo,";
                                    strSql += "MenuID,";
                                    strSql += "SPrice,";
                                    strSql += "ZPrice,";
                                    strSql += "CPrice,";
                                    strSql += "MPrice,";
                                    strSql += "Rate,";
                                    strSql += "BuyTime,";
                                    strSql += "BuyFlag,";
                                    strSql += "TargetID,";
                                    strSql += "BuyType,";
                                    strSql += "Counts,";
                                    strSql += "CountFlag,";
                                    strSql += "InUser,";
                                    strSql += "TerminalID,";
                                    strSql += "Memos,";
                                    strSql += "PlaceID,";
                                    strSql += "MenuType,";
                                    strSql += "UnitID,";
                                    strSql += "ClassID,";
                                    strSql += "SettleType,";
                                    strSql += "MenuName,";
                                    strSql += "UpState)";
                                    strSql += "VALUES";
                                    strSql += "(@InputID,";
                                    strSql += "@OrderNo,";
                                    strSql += "@MenuID,";
                                    strSql += "@SPrice,";
                                    strSql += "@ZPrice,";
                                    strSql += "@CPrice,";
                                    strSql += "@MPrice,";
                                    strSql += "@Rate,";
                                    strSql += "@BuyTime,";
                                    strSql += "@BuyFlag,";
                                    strSql += "@TargetID,";
                                    strSql += "@BuyType,";
                                    strSql += "@Counts,";
                                    strSql += "@CountFlag,";
                                    strSql += "@InUser,";
                                    strSql += "@TerminalID,";
                                    strSql += "@Memos,";
                                    strSql += "@PlaceID,";
                                    strSql += "@MenuType,";
                                    strSql += "@UnitID,";
                                    strSql += "@ClassID,";
                                    strSql += "@SettleType,";
                                    strSql += "@MenuName,";
                                    strSql += "1)";
                                    SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                }
                            }
                            // This block runs even when the consumption reply was "§§§", because
                            // it sits outside that if. It is still inside the same try, so it does
                            // not run once anything above has thrown.
                            if (ParamInfo.SYS_TYPE == "2")
                            {
                                s = "";
                                // This builds the mids value: each MenuID flagged IsChainMenu=1,
                                // followed by '↑'. Two menus M1 and M2 give "M1↑M2↑", and no
                                // flagged menus give an empty string. Menus inserted by the
                                // TBMenuList section below get IsChainMenu "1", so they are listed
                                // on the next cycle.
                                DataTable mew = SqlHelper.ExecuteTables("select MenuID from TBMenuList where IsChainMenu=1");
                                for (int i = 0; i < mew.Rows.Count; i++)
                                {
                                    s = s + mew.Rows[i]["MenuID"].ToString() + "↑";
                                }
                                // PostVars still holds "yingye_data" from the consumption request,
                                // so this post sends that key plus "mids". wc is the same
                                // WebClient, with its Content-Type header already in place.
                                PostVars.Add("mids", s);
                                // This is another synchronous post. Its reply is kept in
                                // sRemoteBaseInfo, not in a local.
                                bytes = wc.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/DownChainBaseInfo/0", "POST", PostVars);
                                sRemoteBaseInfo = System.Text.Encoding.UTF8.GetString(bytes);
                                // The all-empty reply is eight separators and is skipped.
                                // Otherwise sections 0 to 7 are read by position: TBMenuClass,
                                // TBMenuList, TBMenuSpeck, TBMenuCompose, TBMenuGoods, TBRemark,
                                // TBServiceRing and TBUnit. Field 0 of each row is an operation
                                // code.
                                if (sRemoteBaseInfo != "§§§§§§§§")
                                {
                                    string[] rec, result, tmp;
                                    string strSql = "";
                                    tmp = sRemoteBaseInfo.Split('§');
                                    // Rows follow the same trailing '↓' rule as above. "N" deletes
                                    // any row with the key and inserts the new one, so a resent N
                                    // row ends in the same state. "U" updates in place and changes
                                    // nothing when the key is not present locally. "D" deletes the
                                    // row. Any other code is ignored.
                                    result = tmp[0].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuClass WHERE ClassID=@ClassID", new GPParameter[] { new GPParameter("@ClassID", rec[1]) });
                                            // The class name at 2 is stored untrimmed in
                                            // ClassName0 and trimmed in ClassName1, and ParentID
                                            // is trimmed. New classes get UseYn "0".
                                            GPParameter[] GPParam ={
                                              new GPParameter("@ClassID",rec[1]),
                                              new GPParameter("@ClassName0",rec[2]),
                                              new GPParameter("@ClassName1",rec[2].Trim()),
                                              new GPParameter("@ParentID",rec[3].Trim()),
                                              new GPParameter("@Flag",rec[4]),
                                              new GPParameter("@OrderID",rec[5]),
                                              new GPParameter("@UseYn","0")
                                          };
                                            strSql = "INSERT INTO TBMenuClass (ClassID,ClassName0,ClassName1,ParentID,Flag,OrderID,UseYn)VALUES(@ClassID,@ClassName0,@ClassName1,@ParentID,@Flag,@OrderID,@UseYn)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                              new GPParameter("@ClassID",rec[1]),
                                              new GPParameter("@ClassName0",rec[2]),
                                              new GPParameter("@ClassName1",rec[2].Trim()),
                                              new GPParameter("@ParentID",rec[3].Trim()),
                                              new GPParameter("@Flag",rec[4]),
                                              new GPParameter("@OrderID",rec[5])
                                          };
                                            // A U row changes only the names, ParentID, Flag and
                                            // OrderID, so UseYn keeps its local value.
                                            strSql = "update TBMenuClass set ClassName0=@ClassName0,ClassName1=@ClassName1,ParentID=@ParentID,Flag=@Flag,OrderID=@OrderID where ClassID=@ClassID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuClass WHERE ClassID=@ClassID", new GPParameter[] { new GPParameter("@ClassID", rec[1]) });
                                        }
                                    }

                                    // Menu rows follow. This is the widest layout in this reply:
                                    // fields 1 to 25 after the code, so each row needs 26 fields.
                                    result = tmp[1].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            // The layout is 1 MenuID, 2 name (written to both
                                            // MenuName columns), 3 to 7 QueryID through OrderID,
                                            // and 8 remark (written to both RemarkName columns).
                                            // Fields 9 to 25 hold the sale, stock, display and
                                            // time values in the order shown.
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuList WHERE MenuID=@MenuID", new GPParameter[] { new GPParameter("@MenuID", rec[1]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@MenuName0",rec[2]),
                                                               new GPParameter("@MenuName1",rec[2]),
                                                               new GPParameter("@QueryID",rec[3]),
                                                               new GPParameter("@ClassID",rec[4]),
                                                               new GPParameter("@UnitID",rec[5]),
                                                               new GPParameter("@Rate",rec[6]),
                                                               new GPParameter("@OrderID",rec[7]),
                                                               new GPParameter("@RemarkName0",rec[8]),
                                                               new GPParameter("@RemarkName1",rec[8]),
                                                               new GPParameter("@IsSale",rec[9]),
                                                               new GPParameter("@PlaceID",rec[10]),
                                                               new GPParameter("@IsCompo",rec[11]),
                                                               new GPParameter("@IsStock",rec[12]),
                                                               new GPParameter("@AlarmStock",rec[13]),
                                                               new GPParameter("@IsDiscount",rec[14]),
                                                               new GPParameter("@IsStop",rec[15]),
                                                               new GPParameter("@IsSeason",rec[16]),
                                                               new GPParameter("@IsService",rec[17]),
                                                               new GPParameter("@IsMCount",rec[18]),
                                                               new GPParameter("@IsShowClient",rec[19]),
                                                               new GPParameter("@UseYn",rec[20]),
                                                               new GPParameter("@IsHotMenu",rec[21]),
                                                               new GPParameter("@Time1",rec[22]),
                                                               new GPParameter("@Time2",rec[23]),
                                                               new GPParameter("@IsBixuan",rec[24]),
                                                               new GPParameter("@IsTongpei",rec[25]),
                                                               new GPParameter("@IsChainMenu","1")
                                          };
                                            // IsChainMenu is inserted as "1" for every row from
                                            // this section. That is what puts the menu into the
                                            // mids list on later cycles.
                                            strSql = "INSERT INTO TBMenuList (MenuID,MenuName0,MenuName1,QueryID,ClassID,UnitID,Rate,OrderID,RemarkName0,RemarkName1,IsSale,PlaceID,IsCompo,IsStock,AlarmStock,IsDiscount,IsStop,IsSeason,IsService,IsMCount,IsShowClient,UseYn,IsHotMenu,Time1,Time2,IsBixuan,IsTongpei,IsChainMenu)VALUES(@MenuID,@MenuName0,@MenuName1,@QueryID,@ClassID,@UnitID,@Rate,@OrderID,@RemarkName0,@RemarkName1,@IsSale,@PlaceID,@IsCompo,@IsStock,@AlarmStock,@IsDiscount,@IsStop,@IsSeason,@IsService,@IsMCount,@IsShowClient,@UseYn,@IsHotMenu,@Time1,@Time2,@IsBixuan,@IsTongpei,@IsChainMenu)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@MenuName0",rec[2]),
                                                               new GPParameter("@MenuName1",rec[2]),
                                                               new GPParameter("@QueryID",rec[3]),
                                                               new GPParameter("@ClassID",rec[4]),
                                                               new GPParameter("@UnitID",rec[5]),
                                                               new GPParameter("@Rate",rec[6]),
                                                               new GPParameter("@OrderID",rec[7]),
                                                               new GPParameter("@RemarkName0",rec[8]),
                                                               new GPParameter("@RemarkName1",rec[8]),
                                                               new GPParameter("@IsSale",rec[9]),
                                                               new GPParameter("@PlaceID",rec[10]),
                                                               new GPParameter("@IsCompo",rec[11]),
                                                               new GPParameter("@IsStock",rec[12]),
                                                               new GPParameter("@AlarmStock",rec[13]),
                                                               new GPParameter("@IsDiscount",rec[14]),
                                                               new GPParameter("@IsStop",rec[15]),
                                                               new GPParameter("@IsSeason",rec[16]),
                                                               new GPParameter("@IsService",rec[17]),
                                                               new GPParameter("@IsMCount",rec[18]),
                                                               new GPParameter("@IsShowClient",rec[19]),
                                                               new GPParameter("@UseYn",rec[20]),
                                                               new GPParameter("@IsHotMenu",rec[21]),
                                                               new GPParameter("@Time1",rec[22]),
                                                               new GPParameter("@Time2",rec[23]),
                                                               new GPParameter("@IsBixuan",rec[24]),
                                                               new GPParameter("@IsTongpei",rec[25]),
                                                               new GPParameter("@IsChainMenu","1")
                                          };
                                            // The update statement does not assign IsChainMenu, so
                                            // an existing local menu updated here keeps its
                                            // current flag.
                                            strSql = "update TBMenuList set MenuName0=@MenuName0,MenuName1=@MenuName1,QueryID=@QueryID,ClassID=@ClassID,UnitID=@UnitID,Rate=@Rate,OrderID=@OrderID,RemarkName0=@RemarkName0,RemarkName1=@RemarkName1,IsSale=@IsSale,PlaceID=@PlaceID,IsCompo=@IsCompo,IsStock=@IsStock,AlarmStock=@AlarmStock,IsDiscount=@IsDiscount,IsStop=@IsStop,IsSeason=@IsSeason,IsService=@IsService,IsMCount=@IsMCount,IsShowClient=@IsShowClient,UseYn=@UseYn,IsHotMenu=@IsHotMenu,Time1=@Time1,Time2=@Time2,IsBixuan=@IsBixuan,IsTongpei=@IsTongpei where MenuID=@MenuID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            // Deleting a menu also deletes all of its TBMenuSpeck
                                            // rows. TBMenuCompose and TBMenuGoods rows are changed
                                            // only by their own sections.
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuList WHERE MenuID=@MenuID", new GPParameter[] { new GPParameter("@MenuID", rec[1]) });
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuSpeck WHERE MenuID=@MenuID", new GPParameter[] { new GPParameter("@MenuID", rec[1]) });
                                        }
                                    }

                                    // Menu specification rows follow, keyed by MenuID (1) and
                                    // SpeckID (2).
                                    result = tmp[2].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            // The N path inserts Stock from field 8 and sets
                                            // IsSale to "1". This section has no D branch, so a
                                            // spec row is removed only together with its menu.
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuSpeck WHERE MenuID=@MenuID and SpeckID=@SpeckID", new GPParameter[] { new GPParameter("@MenuID", rec[1]), new GPParameter("@SpeckID", rec[2]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@SpeckID",rec[2]),
                                                               new GPParameter("@SpeckName",rec[3]),
                                                               new GPParameter("@SPrice",rec[4]),
                                                               new GPParameter("@CPrice",rec[5]),
                                                               new GPParameter("@WPrice",rec[6]),
                                                               new GPParameter("@MPrice",rec[7]),
                                                               new GPParameter("@Stock",rec[8]),
                                                               new GPParameter("@AlarmStock",rec[9]),
                                                               new GPParameter("@IsSale","1")
                                          };
                                            strSql = "INSERT INTO TBMenuSpeck (MenuID,SpeckID,SpeckName,SPrice,CPrice,WPrice,MPrice,Stock,AlarmStock,IsSale)VALUES(@MenuID,@SpeckID,@SpeckName,@SPrice,@CPrice,@WPrice,@MPrice,@Stock,@AlarmStock,@IsSale)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            // A U row leaves Stock and IsSale untouched. Field 8
                                            // is not read here, and AlarmStock comes from field 9,
                                            // so local stock counts survive name and price
                                            // updates.
                                            GPParameter[] GPParam ={new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@SpeckID",rec[2]),
                                                               new GPParameter("@SpeckName",rec[3]),
                                                               new GPParameter("@SPrice",rec[4]),
                                                               new GPParameter("@CPrice",rec[5]),
                                                               new GPParameter("@WPrice",rec[6]),
                                                               new GPParameter("@MPrice",rec[7]),
                                                               new GPParameter("@AlarmStock",rec[9])
                                          };
                                            strSql = "update TBMenuSpeck set SpeckName=@SpeckName,SPrice=@SPrice,CPrice=@CPrice,WPrice=@WPrice,MPrice=@MPrice,AlarmStock=@AlarmStock where MenuID=@MenuID and SpeckID=@SpeckID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                    }
                                    // TBMenuCompose rows follow, keyed by MenuID (1) and SubMenuID
                                    // (2). Nums at field 3 is the only value a U row changes.
                                    result = tmp[3].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuCompose WHERE MenuID=@MenuID and SubMenuID=@SubMenuID", new GPParameter[] { new GPParameter("@MenuID", rec[1]), new GPParameter("@SubMenuID", rec[2]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@SubMenuID",rec[2]),
                                                               new GPParameter("@Nums",rec[3])
                                          };
                                            strSql = "INSERT INTO TBMenuCompose (MenuID,SubMenuID,Nums)VALUES(@MenuID,@SubMenuID,@Nums)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@SubMenuID",rec[2]),
                                                               new GPParameter("@Nums",rec[3])
                                          };
                                            strSql = "update TBMenuCompose set Nums=@Nums where MenuID=@MenuID and SubMenuID=@SubMenuID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuCompose WHERE MenuID=@MenuID and SubMenuID=@SubMenuID", new GPParameter[] { new GPParameter("@MenuID", rec[1]), new GPParameter("@SubMenuID", rec[2]) });
                                        }
                                    }
                                    // TBMenuGoods rows follow, keyed by MenuID (1) and GoodsID
                                    // (2), with Nums from field 3. N, U and D are handled the same
                                    // way as in the compose section.
                                    result = tmp[4].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuGoods WHERE MenuID=@MenuID and GoodsID=@GoodsID", new GPParameter[] { new GPParameter("@MenuID", rec[1]), new GPParameter("@GoodsID", rec[2]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@GoodsID",rec[2]),
                                                               new GPParameter("@Nums",rec[3])
                                          };
                                            strSql = "INSERT INTO TBMenuGoods (MenuID,GoodsID,Nums)VALUES(@MenuID,@GoodsID,@Nums)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@MenuID",rec[1]),
                                                               new GPParameter("@GoodsID",rec[2]),
                                                               new GPParameter("@Nums",rec[3])
                                          };
                                            strSql = "update TBMenuGoods set Nums=@Nums where MenuID=@MenuID and GoodsID=@GoodsID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBMenuGoods WHERE MenuID=@MenuID and GoodsID=@GoodsID", new GPParameter[] { new GPParameter("@MenuID", rec[1]), new GPParameter("@GoodsID", rec[2]) });
                                        }
                                    }
                                    // TBRemark rows follow, keyed by RemarkID (1), with RemarkType
                                    // at 2 and the name at 3.
                                    result = tmp[5].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBRemark WHERE RemarkID=@RemarkID", new GPParameter[] { new GPParameter("@RemarkID", rec[1]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@RemarkID",rec[1]),
                                                               new GPParameter("@RemarkType",rec[2]),
                                                               new GPParameter("@RemarkName0",rec[3])
                                          };
                                            // RemarkName1 receives the same @RemarkName0 value as
                                            // RemarkName0, and the U statement below does the
                                            // same.
                                            strSql = "INSERT INTO TBRemark (RemarkID,RemarkType,RemarkName0,RemarkName1)VALUES(@RemarkID,@RemarkType,@RemarkName0,@RemarkName0)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@RemarkID",rec[1]),
                                                               new GPParameter("@RemarkType",rec[2]),
                                                               new GPParameter("@RemarkName0",rec[3])
                                          };
                                            strSql = "update TBRemark set RemarkType=@RemarkType,RemarkName0=@RemarkName0,RemarkName1=@RemarkName0 where RemarkID=@RemarkID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBRemark WHERE RemarkID=@RemarkID", new GPParameter[] { new GPParameter("@RemarkID", rec[1]) });
                                        }
                                    }
                                    // TBServiceRing rows follow, keyed by RingID (1). The name at
                                    // 2 fills both RingName columns.
                                    result = tmp[6].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBServiceRing WHERE RingID=@RingID", new GPParameter[] { new GPParameter("@RingID", rec[1]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@RingID",rec[1]),
                                                               new GPParameter("@RingName0",rec[2])
                                          };
                                            strSql = "INSERT INTO TBServiceRing (RingID,RingName0,RingName1)VALUES(@RingID,@RingName0,@RingName0)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@RingID",rec[1]),
                                                               new GPParameter("@RingName0",rec[2])
                                          };
                                            strSql = "update TBServiceRing set RingName0=@RingName0,RingName1=@RingName0 where RingID=@RingID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBServiceRing WHERE RingID=@RingID", new GPParameter[] { new GPParameter("@RingID", rec[1]) });
                                        }
                                    }
                                    // TBUnit rows follow, keyed by UnitID (1). The name at 2 fills
                                    // both UnitName columns.
                                    result = tmp[7].Split('↓');
                                    for (int i = 0; i < result.Length - 1; i++)
                                    {
                                        rec = result[i].Split('↑');
                                        if (rec[0] == "N")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBUnit WHERE UnitID=@UnitID", new GPParameter[] { new GPParameter("@UnitID", rec[1]) });
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@UnitID",rec[1]),
                                                               new GPParameter("@UnitName0",rec[2]),                                                               
                                                               new GPParameter("@UseYn","0")
                                          };
                                            // New units get UseYn "0". The U statement below
                                            // changes only the names, so UseYn keeps its local
                                            // value.
                                            strSql = "INSERT INTO TBUnit (UnitID,UnitName0,UnitName1,UseYn)VALUES(@UnitID,@UnitName0,@UnitName0,@UseYn)";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "U")
                                        {
                                            GPParameter[] GPParam ={
                                                               new GPParameter("@UnitID",rec[1]),
                                                               new GPParameter("@UnitName0",rec[2])
                                          };
                                            strSql = "update TBUnit set UnitName0=@UnitName0,UnitName1=@UnitName0 where UnitID=@UnitID";
                                            SqlHelper.ExecuteNonQuery(strSql, GPParam);
                                        }
                                        else if (rec[0] == "D")
                                        {
                                            SqlHelper.ExecuteNonQuery("DELETE FROM TBUnit WHERE UnitID=@UnitID", new GPParameter[] { new GPParameter("@UnitID", rec[1]) });
                                        }
                                    }
                                }
                            }
                        }
                        catch(Exception ee)
                        {
                            // Any exception from the requests, the splitting, the SQL or the stock
                            // calls ends both imports at that point. The message goes to
                            // LogHelper1 with no dialog, and the method carries on to the backup.
                            LoadingHelper.CloseForm();
                            LogHelper1.WriteLine(ee.Message);
                        }
                }

               
                // DBBack is a relative path. It resolves against the process's current directory,
                // as does Record.db below.
                if (!System.IO.Directory.Exists("DBBack"))
                {
                    System.IO.Directory.CreateDirectory("DBBack");
                }
                // bkDbName holds the hour of the last copy as yyyyMMddHH. A copy is therefore made
                // at most once per clock hour while that value is kept. Exceptions from the file
                // calls in this block are not caught in this method.
                if (bkDbName != DateTime.Now.ToString("yyyyMMddHH"))
                {
                    bkDbName = DateTime.Now.ToString("yyyyMMddHH");
                    // Overwrite is true, so a file of the same name is replaced instead of
                    // throwing.
                    System.IO.File.Copy("Record.db", "DBBack\\" + bkDbName + ".db", true);
                    string[] dsFile;
                    dsFile = System.IO.Directory.GetFiles("DBBack");
                    // Pruning starts only when DBBack holds more than 10 files, counting every
                    // file in the folder, not just the copies. It then deletes every file created
                    // more than three days ago. With 14 files of which 5 are old, those 5 go and 9
                    // stay. With 10 files, none are removed, however old they are.
                    if (dsFile.Length > 10)
                    {
                        for (int i = 0; i < dsFile.Length; i++)
                        {
                            // The age check uses each file's creation time, not the yyyyMMddHH
                            // part of its name.
                            if (System.IO.File.GetCreationTime(dsFile[i]) < DateTime.Now.AddDays(-3))
                            {
                                System.IO.File.Delete(dsFile[i]);
                            }
                        }
                    }
                }
                // This closes the loading screen opened at the start of the branch. A catch block
                // above may already have called CloseForm during this cycle.
                LoadingHelper.CloseForm();
            }
        }
    }
}
