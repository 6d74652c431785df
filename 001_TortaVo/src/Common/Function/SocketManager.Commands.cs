/*
 * Runs the restaurant server's terminal protocol: it accepts one TCP connection at a time, reads a
 * single text line, dispatches on the line's code prefix, answers on the same socket and then
 * closes the connection. Codes beginning A, B, E, F, G, C and D read or change the shop
 * configuration, menus, tables, orders, members and delivery orders through SqlHelper and
 * SqliteHelper, and most of them return a UTF-8 string. In these strings "↑" separates fields, and
 * "↓" or "⊥" separates records. H-codes instead drive kitchen and delivery screens and printers,
 * and may push results back through SendString to an address carried inside the message. Every
 * piece of text taken from a request passes through SqlText before it is placed between quotes in
 * a statement.
 */
namespace TortaVo.Common.Function
{
    using TortaVo.Common.Controls;
    using TortaVo.OBRILIO;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Specialized;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public partial class SocketManager : BaseForm
    {
        /// <summary>
        /// Loops for the life of the listener and serves connections one after another on the
        /// calling thread, so a slow request delays every terminal queued behind it. Each pass
        /// accepts a connection, reads one line, runs the matching branch and closes the reader,
        /// stream and socket. The loop ends only when Accept throws SocketException or
        /// ObjectDisposedException, which happens once serverSocket has been closed elsewhere.
        /// </summary>
        private void ServeTerminals()
        {
             // These three locals are declared outside the loop, so their values carry over
             // between requests; a branch that sends strms without assigning it first sends
             // whatever the last request left there.
             string strSQL = "";
            DataTable dtTemp;
            string strms = "";
            while (true)
            {
                Socket service;
                try
                {
                    // Accept blocks until a terminal connects, and it is the only way out of the
                    // loop, so this catch pair is what stops the thread when the server shuts
                    // down.
                    service = this.serverSocket.Accept();
                }
                catch (SocketException)
                {
                    // 监听已关闭（Dispose）
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                // The reader is built with the default StreamReader encoding (UTF-8), which
                // matches the UTF-8 bytes that every reply below uses.
                NetworkStream stream = new NetworkStream(service);
                StreamReader reader = new StreamReader(stream);
                try
                {
                    // Reports the Receiving state through State before the read; nothing in this
                    // method reports a state change after the reply is sent.
                    this.State(TransmitState.Receiving);
                   
                    // Only the first line is read, so each request is one newline-terminated line;
                    // a connection that closes without a newline still returns whatever text was
                    // sent. Prefix branches test msg.Length > 4 before calling Substring(0, 5) so
                    // short messages cannot throw there.
                    string msg = reader.ReadLine();
                    // ReadLine returns null when the peer closes the stream before sending any
                    // character; the server answers "1" to such a connection.
                    if (msg == null)
                    {
                        byte[] data = Encoding.UTF8.GetBytes("1");
                        service.Send(data, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "A0001")
                    {
                        // A0001 is the terminal start-up handshake, and the text after the
                        // five-character code is a user ID. The reply has three parts in order:
                        // shop configuration fields, the user's login fields and payment settings,
                        // then "≌" followed by one "↓"-terminated record per table. Clients read
                        // fields by position, so inserting or removing any append shifts every
                        // later field.
                        strms = "";
                        // Configuration comes from the local SQLite store through SqliteHelper,
                        // while the user and table data further down come from SqlHelper. Only row
                        // 0 is read, so TBSystemConfig is expected to hold exactly one row; an
                        // empty table makes Rows[0] throw, and the catch block returns the
                        // exception text.
                        dtTemp = SqliteHelper.ExecuteTables("select ShopName,Phone,Address,IsPointSettle,CookPrintWidth,IsRounding,CounterPrintWidth,PrintPage0,PrintBack,PrintPage1,PrintType1,StockSale,Xiaoshuwei,Guanggaoyu,IsUseTouch,IsDirectly,Login_Gubum from TBSystemConfig");
                        strms = strms + dtTemp.Rows[0]["ShopName"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["Phone"].ToString() + "↑";
                        // Phone is appended a second time here, so it fills two consecutive fields
                        // and Address is the fourth field of the reply.
                        strms = strms + dtTemp.Rows[0]["Phone"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["Address"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["IsPointSettle"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["CookPrintWidth"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["IsRounding"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["CounterPrintWidth"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["PrintPage0"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["PrintBack"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["PrintPage1"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["PrintType1"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["StockSale"].ToString() + "↑";
                        strms = strms + dtTemp.Rows[0]["Xiaoshuwei"].ToString() + "↑";
                        // A literal "0" field is inserted between Xiaoshuwei and Guanggaoyu, so
                        // the positions the client expects stay the same even though no column
                        // supplies this value.
                        strms += "0↑";
                        strms = strms + dtTemp.Rows[0]["Guanggaoyu"].ToString() + "↑";
                        // IsUseTouch is reported as a two-state flag: stored 0 or 1 both give "0",
                        // and any other stored value gives "1". B0001 below stores 0 or 2, so
                        // after B0001 with "0" this field reads "0", and after any other B0001 it
                        // reads "1".
                        if ((dtTemp.Rows[0]["IsUseTouch"].ToString() == "0") || (dtTemp.Rows[0]["IsUseTouch"].ToString() == "1"))
                        {
                            strms += "0↑";
                        }
                        else
                        {
                            strms += "1↑";
                        }
                        strms = strms + dtTemp.Rows[0]["IsDirectly"].ToString() + "↑";
                        // ParamInfo values are static settings of the running server, not database
                        // columns, so they reflect its in-memory state at the time of the request.
                        strms = strms + ParamInfo.LOGIN_GUBUM + "↑";
                        // An empty SYS_DATE is replaced by a fixed default date. Otherwise the
                        // stored value is parsed and reformatted to yyyy-MM-dd, so the client
                        // always receives one fixed date layout; a value that cannot be parsed
                        // throws and the catch block sends the exception text instead.
                        if (ParamInfo.SYS_DATE == "")
                        {
                            strms += "2000-01-01↑";
                        }
                        else
                        {
                            strms = strms + Convert.ToDateTime(ParamInfo.SYS_DATE).ToString("yyyy-MM-dd")+ "↑";
                        }
                        // A constant "1" field always precedes the user section.
                        strms += "1↑";
                        // Only users with UseYN=0 are matched. The ID is everything after "A0001",
                        // quoted through SqlText, so an empty ID simply matches no user.
                        strSQL = "SELECT * FROM TBUserInfo WHERE UserID='" + SqlText(msg.Substring(5)) + "' and UseYN=0";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        // An unknown or disabled user yields BusinessRange "0", an empty password
                        // field and QueryID "1". The field count stays three either way, so the
                        // fields that follow keep their positions.
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms += "0↑↑1↑";
                        }
                        else
                        {
                            // A blank QueryID is sent as "0", so the third user field is never
                            // empty for a known user.
                            if (dtTemp.Rows[0]["QueryID"].ToString().Trim() == "")
                            {
                                strms = strms + dtTemp.Rows[0]["BusinessRange"].ToString() + "↑" + dtTemp.Rows[0]["PassWord"].ToString() + "↑0↑";
                            }
                            else
                            {
                                strms = strms + dtTemp.Rows[0]["BusinessRange"].ToString() + "↑" + dtTemp.Rows[0]["PassWord"].ToString() + "↑" + dtTemp.Rows[0]["QueryID"].ToString() + "↑";
                            }
                        }
                        // JIEZHANG_QRCODE, WEIXIN_TYPE and the CHAIN_MEM flag (as "1" or "0")
                        // close the header. The "≌" appended after the last of them is the
                        // boundary the client uses to find where the table list starts.
                        strms = strms + ParamInfo.JIEZHANG_QRCODE + "↑";
                        strms = strms + ParamInfo.WEIXIN_TYPE + "↑";
                        string str = "0";
                        if (ParamInfo.CHAIN_MEM)
                        {
                            str = "1";
                        }
                        strms = strms + str + "≌";
                        // For each table, Amount1 is the rounded sum of SPrice*Counts*CountFlag
                        // over the current order's consumption rows, multiplied by 1.0 to force
                        // real arithmetic; it is 0 when there are none. For example, rows 12.5×2×1
                        // and 8×1×-1 give 25-8=17. GuestCount defaults to 1 when the table has no
                        // check-in row.
                        dtTemp = SqlHelper.ExecuteTables("select TableID,TableState,(select round(ifnull(sum(SPrice*Counts*CountFlag*1.0),0.0)) from  TBConsumList WHERE TBConsumList.InputID=TBTableList.InputID) Amount1,Amount,ifnull((select GuestCount from TBCheckIn where TBCheckIn.InputID=TBTableList.InputID)+0,1) GuestCount from TBTableList");
                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            // Each table record is TableID↑TableState↑Amount1↑Amount↑GuestCount
                            // followed by "↓", so the reply ends with "↓" whenever at least one
                            // table exists.
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["TableState"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Amount1"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Amount"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["GuestCount"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        // The whole reply is sent in one Send call without a length prefix or
                        // terminator, so the client learns that the reply has ended when the
                        // server closes the socket after this branch.
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "A0002")
                    {
                        // A0002 hands everything after the code to QingTai and acknowledges with
                        // "0"; if QingTai throws, the catch block sends the exception text instead
                        // of "0".
                        this.QingTai(msg.Substring(5));
                        byte[] buffer3 = Encoding.UTF8.GetBytes("0");
                        service.Send(buffer3, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "A0003")
                    {
                        // A0003 parses the number after the code and passes it back to PalyYin as
                        // a string, so leading zeros are dropped ("0042" becomes "42").
                        // Non-numeric text throws and returns the exception text. On success
                        // nothing is sent, and the connection is simply closed.
                        GlovalFunction.PalyYin(Convert.ToInt32(msg.Substring(5)).ToString());
                    }
                    else if (msg == "B1")
                    {
                        // The B-codes are exact matches with no payload. Each returns one table or
                        // view as "↑"-separated fields with a "↓" after every row, or a bare "0"
                        // when the query returns no rows. Field order follows the Append calls,
                        // not the column order of the SELECT.
                        strSQL = "SELECT TableID,TableName0 TableName,AreaID,TableState,(select opentype from TBTableType where TBTableType.TypeID=TBTableList.TableType) TableType,InputID,BookingID,Amount,Deposit,CheckInTime,UserID,OrderID FROM TBTableList WHERE 1=1 order by OrderID";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        // This is the same row-serialising loop used by B2 through B8; only the
                        // column list differs.
                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["TableName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["AreaID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["TableState"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["TableType"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["InputID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["BookingID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Amount"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Deposit"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["CheckInTime"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["UserID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["OrderID"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B2")
                    {
                        // Only menu classes with Flag=1 and UseYn=0 are listed, so disabled or
                        // differently flagged classes never reach the terminal.
                        strSQL = "SELECT ClassID,ClassName0 ClassName,ParentID,Flag,OrderID,UseYn FROM TBMenuClass WHERE Flag=1 and UseYn=0";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["ClassName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["ParentID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Flag"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["OrderID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["UseYn"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B3")
                    {
                        // B3 lists active menu items outside classes 1 and 3. It selects MPrice
                        // and IsBixuan but sends only nine fields per row, ending with IsHotMenu.
                        strSQL = "SELECT MenuID,MenuName0 MenuName,QueryID,ClassID,UnitName0 UnitName,SPrice,MPrice,OrderID,RemarkName0 RemarkName,IsHotMenu,IsBixuan FROM ViewMenuList WHERE ClassID<>1 AND ClassID<>3 AND UseYn=0 ORDER BY ClassID,OrderID";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["MenuID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["MenuName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["QueryID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["UnitName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["SPrice"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["OrderID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["RemarkName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["IsHotMenu"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg=="B31")
                    {
                        // B31 runs the same query as B3 but sends eleven fields per row: the B3
                        // fields plus MPrice and IsBixuan. Clients that need those two values must
                        // ask for B31.
                        strSQL = "SELECT MenuID,MenuName0 MenuName,QueryID,ClassID,UnitName0 UnitName,SPrice,MPrice,OrderID,RemarkName0 RemarkName,IsHotMenu,IsBixuan FROM ViewMenuList WHERE ClassID<>1 AND ClassID<>3 AND UseYn=0 ORDER BY ClassID,OrderID";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["MenuID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["MenuName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["QueryID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["UnitName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["SPrice"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["OrderID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["RemarkName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["IsHotMenu"].ToString() + "↑";
                            // These two fields are the only difference between the B31 record
                            // layout and the B3 record layout.
                            strms = strms + dtTemp.Rows[i]["MPrice"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["IsBixuan"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B4")
                    {
                        // Remark rows are sent unfiltered as RemarkID, RemarkType, RemarkName and
                        // QueryID.
                        strSQL = "SELECT RemarkID,RemarkType,RemarkName0 RemarkName,QueryID FROM TBRemark WHERE 1=1";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["RemarkID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["RemarkType"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["RemarkName"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["QueryID"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B5")
                    {
                        // Each composition row links a MenuID to a SubMenuID with a quantity Nums.
                        strSQL = "SELECT MenuID,SubMenuID,Nums FROM TBMenuCompose WHERE 1=1";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["MenuID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["SubMenuID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Nums"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B6")
                    {
                        // Only RingID and RingName0 are sent, as two fields per record.
                        strSQL = "SELECT RingID,RingName0 FROM TBServiceRing";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["RingID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["RingName0"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B7")
                    {
                        // Only discount types with UseYn=0 are sent, with sixteen fields per
                        // record: the weekday flags Monday through Sunday, then StrDate, EndDate,
                        // OrderID, IsDefault and UseYn, in that order.
                        strSQL = "SELECT * FROM TBDiscountType where UseYn=0";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["DiscountID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["DiscountName0"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["DiscountValue"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["DiscountFlag"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Monday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Tuesday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Wednesday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Thursday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Friday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Saturday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["Sunday"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["StrDate"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["EndDate"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["OrderID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["IsDefault"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["UseYn"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg == "B8")
                    {
                        // Every discount-range row is sent as DiscountID, ClassID and
                        // DiscountValue.
                        strSQL = "SELECT * FROM TBDiscountRange";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["DiscountID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                            strms = strms + dtTemp.Rows[i]["DiscountValue"].ToString() + "↓";
                            i++;
                        }
                        if (strms == "")
                        {
                            strms = "0";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "B0001")
                    {
                        // B0001 writes IsUseTouch into the local config. Exactly "0" stores 0, and
                        // any other payload, including an empty one, stores 2; A0001 reports these
                        // back as "0" and "1".
                        if (msg.Substring(5) == "0")
                        {
                            SqliteHelper.ExecuteNonQuery("update TBSystemConfig set IsUseTouch=0");
                        }
                        else
                        {
                            SqliteHelper.ExecuteNonQuery("update TBSystemConfig set IsUseTouch=2");
                        }
                        byte[] buffer5 = Encoding.UTF8.GetBytes("OK");
                        service.Send(buffer5, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "B0002")
                    {
                        // B0002 expects at least six "↑"-separated values in the order ShopName,
                        // Address, Guanggaoyu, IsPointSettle, IsRounding, Xiaoshuwei. Fewer values
                        // throw IndexOutOfRangeException before the update, so nothing is written
                        // and the terminal receives the exception text instead of "OK".
                        string[] Infos =
                            msg.Substring(5).Split('↑');
                        // The update has no WHERE clause, so it sets these columns on every row of
                        // TBSystemConfig; A0001 reads only the first row.
                        SqliteHelper.ExecuteNonQuery("update TBSystemConfig set ShopName='" + SqlText(Infos[0]) + "',Address='" + SqlText(Infos[1]) + "',Guanggaoyu='"+SqlText(Infos[2])+"',IsPointSettle='" + SqlText(Infos[3]) + "',IsRounding='"+SqlText(Infos[4])+"',Xiaoshuwei='"+SqlText(Infos[5])+"'");
                        byte[] bytes = Encoding.UTF8.GetBytes("OK");
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "B0003")
                    {
                        string[] Infos =
                            msg.Substring(5).Split('↑');
                        // B0003 passes the first three "↑" fields to Cuicai and sends back its
                        // returned string as is.
                        byte[] bytes = Encoding.UTF8.GetBytes(this.Cuicai(Infos[0], Infos[1], Infos[2]));
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "B0004")
                    {
                        // B0004 starts the Jiaohao worker on a new thread and replies "0" at once,
                        // without waiting, so the reply says nothing about whether that work
                        // succeeded.
                        Jiaohao jiao = new Jiaohao(msg.Substring(5));
                        Thread thread = new Thread(new ThreadStart(jiao.start));
                        thread.Start();
                        byte[] buffer7 = Encoding.UTF8.GetBytes("0");
                        service.Send(buffer7, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg == "E0001")
                    {
                        // E0001 and E0002 send the raw bytes of a payment QR image stored next to
                        // the executable. These are the only replies that are binary rather than
                        // UTF-8 text.
                        if (File.Exists("WEIXIN_ZHIFU_QRCODE.jpg"))
                        {
                            // The whole file is read into a buffer sized from FileInfo.Length and
                            // sent in one Send call, so the client receives exactly the file's
                            // bytes with no header.
                            FileInfo fileInfo1 = new FileInfo(Application.StartupPath + "\\WEIXIN_ZHIFU_QRCODE.jpg");
                            byte[] imgByte = new byte[fileInfo1.Length];
                            FileStream fs1 = new FileStream(Application.StartupPath + "\\WEIXIN_ZHIFU_QRCODE.jpg", FileMode.Open, FileAccess.Read);
                            fs1.Read(imgByte, 0, imgByte.Length);
                            fs1.Close();
                            GC.ReRegisterForFinalize(fileInfo1);
                            GC.ReRegisterForFinalize(fs1);
                            service.Send(imgByte, imgByte.Length, SocketFlags.None);
                        }
                        else
                        {
                            // When the image is missing, the reply is the current strms. This
                            // branch does not assign strms, so the reply is text left by an
                            // earlier request, or empty before any.
                            byte[] data = Encoding.UTF8.GetBytes(strms);
                            service.Send(data, SocketFlags.None);
                        }
                    }
                    else if (msg.Length > 4 && (msg == "E0002"))
                    {
                        if (File.Exists("ZHIFUBAO_ZHIFU_QRCODE.jpg"))
                        {
                            FileInfo fileInfo1 = new FileInfo(Application.StartupPath + "\\ZHIFUBAO_ZHIFU_QRCODE.jpg");
                            byte[] imgByte = new byte[fileInfo1.Length];
                            FileStream fs1 = new FileStream(Application.StartupPath + "\\ZHIFUBAO_ZHIFU_QRCODE.jpg", FileMode.Open, FileAccess.Read);
                            fs1.Read(imgByte, 0, imgByte.Length);
                            fs1.Close();
                            GC.ReRegisterForFinalize(fileInfo1);
                            GC.ReRegisterForFinalize(fs1);
                            service.Send(imgByte, imgByte.Length, SocketFlags.None);
                        }
                        else
                        {
                            byte[] data = Encoding.UTF8.GetBytes(strms);
                            service.Send(data, SocketFlags.None);
                        }
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "C0001")
                    {
                        // C0001 looks up a member by the card number after the code. Replies are
                        // "0" for not found, "1" when member field 10 is "1", "2" when the expiry
                        // date has passed, and otherwise a five-field summary.
                        strms = "0";
                        String memberinfo = gf.getServerMemberInfoByCard(msg.Substring(5));
                        if (memberinfo == "0")
                        {
                            strms = "0";
                        }
                        else
                        {
                            // The member record is a "≌"-separated list that is read by index; at
                            // least twelve fields are needed before the expiry check.
                            string[] Infos = memberinfo.Split('≌');
                            if (Infos[10] == "1")
                            {
                                strms = "1";
                            }
                            else if (Infos[11] != "00000000")
                            {
                                // Field 11 is an expiry date in yyyyMMdd form, and "00000000"
                                // means no expiry. Both sides are eight-digit numbers, so
                                // comparing them as integers gives calendar order, and a card
                                // expiring today still passes because the test is strictly
                                // less-than.
                                if (Convert.ToInt32(Infos[11]) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
                                {
                                    strms = "2";
                                }
                                else
                                {
                                    // The summary is fields 1 and 0, then fields 9 and 8 formatted
                                    // to one decimal place, then field 4. For example, field 9 of
                                    // "120.46" becomes "120.5".
                                    strms = Infos[1] + "↑";
                                    strms = strms + Infos[0] + "↑";
                                    strms = strms + Convert.ToDecimal(Infos[9]).ToString("0.0") + "↑";
                                    strms = strms + Convert.ToDecimal(Infos[8]).ToString("0.0") + "↑";
                                    strms += Infos[4];
                                }
                            }
                            else
                            {
                                strms = Infos[1] + "↑";
                                strms = strms + Infos[0] + "↑";
                                strms = strms + Convert.ToDecimal(Infos[9]).ToString("0.0") + "↑";
                                strms = strms + Convert.ToDecimal(Infos[8]).ToString("0.0") + "↑";
                                strms += Infos[4];
                            }
                        }
                        byte[] buffer8 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer8, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "D0001")
                    {
                        // D0001 delegates to CheckoutInfoBByAPP and sends its string back as is.
                        strms = CheckoutInfoBByAPP(msg.Substring(5));
                        byte[] buffer9 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer9, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "D0002")
                    {
                        // D0002 adds an app order only when no TBCheckIn row already has an
                        // ICCardNO equal to the first "≌" field. A repeated message with the same
                        // first field therefore reaches AddConsum only while no such row exists,
                        // yet it is still answered "OK".
                        string strSQL2 = "select count(*) from TBCheckIn where ICCardNO='";
                        string[] infos = msg.Substring(5).Split('≌');
                        if (Convert.ToInt32(SqlHelper.ExecuteScalar(strSQL2 + SqlText(infos[0]) + "'")) == 0)
                        {
                            // The payload is passed to AddConsum with the field "APP" added at the
                            // end, and the returned number is forwarded to the cloud service as
                            // "st".
                            int MenberID = new AddConsumQR().AddConsum(msg.Substring(5) + "≌APP");
                            string[] strArray2 = msg.Substring(5).Split('≌');
                            // Field 2 is sent to the cloud as openId and field 0 as orderID,
                            // alongside the shop ID.
                            string WeixinCode = strArray2[2];
                            WebClient webClient1 = new WebClient();
                            webClient1.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            NameValueCollection collection1 = new NameValueCollection();
                            collection1.Add("shopId", ParamInfo.SHOP_ID);
                            collection1.Add("openId", WeixinCode);
                            collection1.Add("st", MenberID.ToString());
                            string[] strArray3 = msg.Substring(5).Split('≌');
                            collection1.Add("orderID", strArray3[0]);
                            try
                            {
                                // Any failure of the cloud POST is caught and discarded, so a
                                // network error does not stop the "OK" reply. The response bytes
                                // are not examined.
                                byte[] resultByte1 = webClient1.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/ScanDiancan/0", "POST", collection1);
                            }
                            catch (Exception exception1)
                            {
                                Exception exception = exception1;
                                string message = exception.Message;
                            }
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes("OK");
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "D0003")
                    {
                        // D0003 reads a one-character status flag followed by a delivery-order
                        // guid. It updates TBWaimaiList, prints when the flag is "4", and reports
                        // the new status to the cloud before replying "OK".
                        string flag = msg.Substring(5, 1);
                        string guid = msg.Substring(6);
                        // Rows[0] is read without a row check, so an unknown guid throws, skips
                        // the update and returns the exception text.
                        DataTable waimi = SqlHelper.ExecuteTables("select Tel,memos,Adds,inputID,states from TBWaimaiList where guid='" + SqlText(guid) + "'");
                        string[] strInfos = waimi.Rows[0]["memos"].ToString().Split('≌');
                        // The memos field is "≌"-separated. A blank field 5, or one that equals
                        // the placeholder literal, is cleared before it is reused below.
                        if ((strInfos[5].Trim() == "") || (strInfos[5].Trim() == "备注说明"))
                        {
                            strInfos[5] = "";
                        }
                        string inputID = waimi.Rows[0]["inputID"].ToString();
                        DataTable dtTemp1 = SqlHelper.ExecuteTables("select inputID,OrderNo,MenuID, MenuName,SPrice,Counts,SPrice * Counts Price,(select UnitName0 from TBUnit where UnitID=TBConsumList.UnitID) UnitName,ClassID,PlaceID,Memos,MenuType,(select IsStock from ViewMenuList where MenuID=TBConsumList.MenuID) IsStock from TBConsumList where inputID='" + SqlText(inputID) + "'");
                        if (flag == "6")
                        {
                            // For status "6", memos is rebuilt from its first thirteen fields with
                            // "0" added as a fourteenth, and the courier name and phone come from
                            // ParamInfo. The memos text must therefore hold at least thirteen
                            // fields, or indexing throws before any update.
                            string mstrInfos = strInfos[0]+ "≌"+ strInfos[1]+ "≌"+ strInfos[2]+ "≌"+ strInfos[3]+ "≌"+ strInfos[4]+ "≌"+ strInfos[5]+ "≌"+ strInfos[6]+ "≌"+ strInfos[7]+ "≌"+ strInfos[8]+ "≌"+ strInfos[9]+ "≌"+ strInfos[10]+ "≌"+ strInfos[11]+ "≌"+ strInfos[12]+ "≌0";
                            SqlHelper.ExecuteNonQuery("UPDATE TBWaimaiList SET states='6',paotuiNM='"+ SqlText(ParamInfo.SONGCAN_NM) + "',paotuiTel='"+ SqlText(ParamInfo.SONGCAN_TEL) + "',memos='"+ SqlText(mstrInfos) + "' where guid='"+ SqlText(guid) + "'");
                        }
                        else
                        {
                            // Any status other than "6" changes only the states column; memos and
                            // the courier fields stay as they were.
                            SqlHelper.ExecuteNonQuery("UPDATE TBWaimaiList SET states='" + SqlText(flag) + "' where guid='" + SqlText(guid) + "'");
                        }
                        // Status "4" prints the order slip through printCheckOutTagPT and the
                        // kitchen list built from this order's TBConsumList rows through
                        // PrintCookMenu. That item list was loaded before the status update.
                        if (flag == "4")
                        {
                            this.printCheckOutTagPT(guid, 0);
                            this.PrintCookMenu(dtTemp1, "点餐单", inputID, "1");
                        }
                        // The cloud is told the guid and the new status for every flag, whether or
                        // not printing took place.
                        NameValueCollection param = new NameValueCollection();
                        param.Add("id", guid);
                        param.Add("st", flag);
                        this.LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/UpdateState/0");
                        byte[] bytes = Encoding.UTF8.GetBytes("OK");
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0001")
                    {
                        // F0001 returns the state of the table named after the code, or "0" when
                        // no such table exists.
                        dtTemp = SqlHelper.ExecuteTables("SELECT TableState FROM TBTableList WHERE TableID='" + SqlText(msg.Substring(5)) + "'");
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms = "0";
                        }
                        else
                        {
                            strms = dtTemp.Rows[0]["TableState"].ToString();
                        }
                        byte[] buffer15 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer15, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0002")
                    {
                        // F0002 takes five "↑" fields: table ID, adult count, child count, NameID
                        // and a flag that chooses the check-in method. The payload is split again
                        // for each field, so all five must be present or the branch throws.
                        string TableID = msg.Substring(5).Split('↑')[0];
                        // Every occurrence of the literal character passed to Replace is removed,
                        // so only the remaining text reaches the check-in methods as the adult
                        // count.
                        string AdultNumber = msg.Substring(5).Split('↑')[1].Replace("位", "");
                        string ChildrenNumber = msg.Substring(5).Split('↑')[2];
                        string NameID = msg.Substring(5).Split('↑')[3];
                        string chk_yingxiao = msg.Substring(5).Split('↑')[4];
                        dtTemp = SqlHelper.ExecuteTables("SELECT TableState FROM TBTableList WHERE TableID='" + SqlText(TableID) + "'");
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms = "0";
                        }
                        else
                        {
                            // Only tables in state "1" or "3" can be checked in. Any other state
                            // returns "1" without changes, and an unknown table returns "0".
                            if ((dtTemp.Rows[0]["TableState"].ToString() == "1") || (dtTemp.Rows[0]["TableState"].ToString() == "3"))
                            {
                                // A flag of "1" uses SetCheckIn and any other value uses
                                // SetYuyueCheckIn. Either way, that method's return string is the
                                // reply.
                                if (chk_yingxiao == "1")
                                {
                                    strms = this.SetCheckIn(TableID, AdultNumber, ChildrenNumber, NameID);
                                }
                                else
                                {
                                    strms = this.SetYuyueCheckIn(TableID, AdultNumber, ChildrenNumber, NameID);
                                }
                            }
                            else
                            {
                                strms = "1";
                            }
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0003")
                    {

                        // F0003 and P0001 pass the order payload to AddZhengcanConsum and
                        // AddZhengcanConsumPB respectively and send back their result.
                        strms = this.AddZhengcanConsum(msg.Substring(5));
                        byte[] buffer17 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer17, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "P0001")
                    {
                        strms = this.AddZhengcanConsumPB(msg.Substring(5));
                        byte[] buffer17 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer17, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0004")
                    {
                        // F0004 returns the open order of a table as "Deposit|" followed by one
                        // "↓"-terminated item record, or "Deposit|0" when the order has no items.
                        dtTemp = SqlHelper.ExecuteTables("SELECT A.OrderNo,A.MenuID,A.ClassID,A.Counts,A.CountFlag,A.MenuName,A.SPrice,A.MPrice,B.UnitName0 FROM TBConsumList A LEFT JOIN TBUnit AS B ON A.UnitID = B.UnitID  WHERE InputID in (select InputID from TBTableList where TableID='" + SqlText(msg.Substring(5)) + "')");
                        // The deposit is taken from the check-in row linked to the table's current
                        // InputID and always leads the reply, before the "|".
                        strms = SqlHelper.ExecuteScalar("select Deposit from TBCheckIn where InputID in (select InputID from TBTableList where TableID='" + SqlText(msg.Substring(5)) + "')").ToString() + "|";
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms += "0";
                        }
                        else
                        {
                            int i = 0;
                            while (i < dtTemp.Rows.Count)
                            {
                                strms = strms + dtTemp.Rows[i]["OrderNo"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["MenuID"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["CountFlag"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["MenuName"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["SPrice"].ToString() + "↑";
                                // A blank unit name is replaced by a fixed one-character literal,
                                // so the unit field is never empty.
                                if (dtTemp.Rows[i]["UnitName0"].ToString().Trim() == "")
                                {
                                    strms += "套↑";
                                }
                                else
                                {
                                    strms = strms + dtTemp.Rows[i]["UnitName0"].ToString() + "↑";
                                }
                                strms = strms + dtTemp.Rows[i]["MPrice"].ToString() + "↓";
                                i++;
                            }
                        }
                        byte[] buffer19 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer19, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0005")
                    {
                        // F0005 settles a table. It expects at least eighteen "|"-separated
                        // fields, read by index: 0 table ID, 2 total, 3 and 16 amounts paid by the
                        // chosen method, 5, 8 and 13 further deductions, 9 and 12 control flags,
                        // 10 member ID, 15 payment type, 17 a flag passed on as blnxiaofei.
                        string[] Infos = msg.Substring(5).Split('|');
                        DataTable dtCheck = SqlHelper.ExecuteTables("select * from TBTableList where TableID='" + SqlText(Infos[0]) + "'");
                        DataTable dt2 = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList WHERE InputID='" + dtCheck.Rows[0]["InputID"].ToString() + "'");
                        // A table with no consumption rows is cleared through QingTai and answered
                        // with "1" plus the table ID, without calling GetCheckOut.
                        if (dt2.Rows.Count == 0)
                        {
                            this.QingTai(Infos[0]);
                            byte[] buffer20 = Encoding.UTF8.GetBytes("1" + Infos[0]);
                            service.Send(buffer20, SocketFlags.None);
                        }
                        else
                        {
                            // The table type supplies BaseConsume and Service below, and the
                            // check-in row supplies GroupID and GuestCount. dt3.Rows[0] assumes a
                            // check-in row exists for the table's InputID.
                            DataTable dtTableType = SqlHelper.ExecuteTables("SELECT * FROM TBTableType WHERE TypeID='" + dtCheck.Rows[0]["TableType"].ToString() + "'");
                            DataTable dt3 = SqlHelper.ExecuteTables("SELECT * FROM TBCheckIn WHERE InputID='" + dtCheck.Rows[0]["InputID"].ToString() + "'");
                            string strAmount = "0";
                            string strBeiAmount = "0";
                            // Payment types "6" and "7" put fields 16+3 into strAmount and leave
                            // strBeiAmount at "0"; every other type does the reverse. For example,
                            // 30 and 20 give "50" in the chosen slot.
                            if ((Infos[15] == "6") || (Infos[15] == "7"))
                            {
                                strAmount = Convert.ToString(Convert.ToDouble(Infos[16]) + Convert.ToDouble(Infos[3]));
                            }
                            else
                            {
                                strBeiAmount = Convert.ToString(Convert.ToDouble(Infos[16]) + Convert.ToDouble(Infos[3]));
                            }
                            // The amount left unpaid is the total minus fields 16, 5, 8, 13 and 3.
                            // For example, 200-20-10-0-5-30 gives "135".
                            string strNotConsum = Convert.ToString(Convert.ToDouble(Infos[2]) - Convert.ToDouble(Infos[16]) - Convert.ToDouble(Infos[5]) - Convert.ToDouble(Infos[8]) - Convert.ToDouble(Infos[13]) - Convert.ToDouble(Infos[3]));
                            bool blnJiezhangFlag = false;
                            // Field 9 must be "1" for any of the three modes; field 12 then picks
                            // settle ("1"), the Panladan mode ("2"), or a member-points lookup
                            // ("0", only with a non-empty member ID).
                            if ((Infos[12] == "1") && (Infos[9] == "1"))
                            {
                                blnJiezhangFlag = true;
                            }
                            bool blnPanladan = false;
                            if ((Infos[12] == "2") && (Infos[9] == "1"))
                            {
                                blnPanladan = true;
                            }
                            string strYuyuePoints = "0";
                            if (((Infos[12] == "0") && (Infos[10] != "")) && (Infos[9] == "1"))
                            {
                                String memberinfo = gf.getServerMemberInfoByID(Infos[10]);
                                if (memberinfo != "0")
                                {
                                    string[] memberInfos = memberinfo.Split('≌');
                                    // Field 13 of the member record is used as the points value;
                                    // an unknown member leaves strYuyuePoints at "0".
                                    strYuyuePoints = memberInfos[13];
                                }
                            }
                            bool blnxiaofei = false;
                            if (Infos[17] == "1")
                            {
                                blnxiaofei = true;
                            }
                            string strBaseConsum = "0";
                            // A table with no type row uses "0" for both base consumption and
                            // service.
                            if (dtTableType.Rows.Count > 0)
                            {
                                strBaseConsum = dtTableType.Rows[0]["BaseConsume"].ToString();
                            }
                            string strService = "0";
                            if (dtTableType.Rows.Count > 0)
                            {
                                strService = dtTableType.Rows[0]["Service"].ToString();
                            }
                            // GetCheckOut receives the derived values together with the raw
                            // fields, and its returned string is the reply. The argument order
                            // must match that method's parameter list exactly, because most of the
                            // arguments are strings.
                            strms = this.GetCheckOut(Infos[0], dtCheck.Rows[0]["TableName0"].ToString(), dtCheck.Rows[0]["InputID"].ToString(), dt2, Infos[1], strBaseConsum, strBeiAmount, Infos[2], Infos[8], strAmount, Infos[5], strService, Infos[15], strNotConsum, dt3.Rows[0]["GroupID"].ToString(), Infos[10], Infos[11], blnJiezhangFlag, blnPanladan, Infos[7], Infos[13], strYuyuePoints, blnxiaofei, dt3.Rows[0]["GuestCount"].ToString(), Infos[6], Infos[4]);
                            byte[] buffer21 = Encoding.UTF8.GetBytes(strms);
                            service.Send(buffer21, SocketFlags.None);
                        }
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0006")
                    {
                        // F0006 adds the amount in the second "↑" field to the deposit of the
                        // given table's check-in and to the table row itself.
                        string[] Infos = msg.Substring(5).Split('↑');
                        // The amount is parsed first and then written with the invariant culture,
                        // so the SQL always gets "." as the decimal point and a non-numeric amount
                        // throws before either update runs.
                        string deposit = Convert.ToDecimal(Infos[1]).ToString(CultureInfo.InvariantCulture);
                        // The check-in update also resets UpState to 0, while the table-row update
                        // does not touch that column. If the second statement fails after the
                        // first one succeeds, only the check-in deposit is changed.
                        SqlHelper.ExecuteNonQuery("update TBCheckIn set Deposit=Deposit+" + deposit + ",UpState=0 where InputID in (select InputID from TBTableList where TableID='" + SqlText(Infos[0]) + "')");
                        SqlHelper.ExecuteNonQuery("update TBTableList set Deposit=Deposit+" + deposit + " WHERE  TableID='" + SqlText(Infos[0]) + "'");
                        byte[] bytes = Encoding.UTF8.GetBytes("OK");
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0007")
                    {
                        // F0007 repeats F0005's field layout and amount arithmetic but only prints
                        // the pre-checkout slip through printPCTag. It has no empty-order shortcut
                        // and does not settle anything.
                        string[] Infos = msg.Substring(5).Split('|');
                        DataTable dtCheck = SqlHelper.ExecuteTables("select * from TBTableList where TableID='" + SqlText(Infos[0]) + "'");
                        DataTable dtTableType = SqlHelper.ExecuteTables("SELECT * FROM TBTableType WHERE TypeID='" + dtCheck.Rows[0]["TableType"].ToString() + "'");
                        DataTable dt3 = SqlHelper.ExecuteTables("SELECT * FROM TBCheckIn WHERE InputID='" + dtCheck.Rows[0]["InputID"].ToString() + "'");
                        string strAmount = "0";
                        string strBeiAmount = "0";
                        if ((Infos[15] == "6") || (Infos[15] == "7"))
                        {
                            strAmount = Convert.ToString(Convert.ToDouble(Infos[16]) + Convert.ToDouble(Infos[3]));
                        }
                        else
                        {
                            strBeiAmount = Convert.ToString(Convert.ToDouble(Infos[16]) + Convert.ToDouble(Infos[3]));
                        }
                        string strNotConsum = Convert.ToString(Convert.ToDouble(Infos[2]) - Convert.ToDouble(Infos[16]) - Convert.ToDouble(Infos[5]) - Convert.ToDouble(Infos[8]) - Convert.ToDouble(Infos[13]) - Convert.ToDouble(Infos[3]));
                        bool blnJiezhangFlag = false;
                        if ((Infos[12] == "1") && (Infos[9] == "1"))
                        {
                            blnJiezhangFlag = true;
                        }
                        bool blnPanladan = false;
                        if ((Infos[12] == "2") && (Infos[9] == "1"))
                        {
                            blnPanladan = true;
                        }
                        string strYuyuePoints = "0";
                        if (((Infos[12] == "0") && (Infos[10] != "")) && (Infos[9] == "1"))
                        {
                            String memberinfo = gf.getServerMemberInfoByID(Infos[10]);
                            if (memberinfo != "0")
                            {
                                string[] memberInfos = memberinfo.Split('≌');
                                strYuyuePoints = memberInfos[13];
                            }
                        }
                        bool blnxiaofei = false;
                        if (Infos[17] == "1")
                        {
                            blnxiaofei = true;
                        }
                        string strBaseConsum = "0";
                        if (dtTableType.Rows.Count > 0)
                        {
                            strBaseConsum = dtTableType.Rows[0]["BaseConsume"].ToString();
                        }
                        string strService = "0";
                        if (dtTableType.Rows.Count > 0)
                        {
                            strService = dtTableType.Rows[0]["Service"].ToString();
                        }
                        this.printPCTag(Infos[0], dtCheck.Rows[0]["TableName0"].ToString(), dtCheck.Rows[0]["InputID"].ToString(), Infos[1], strBaseConsum, strBeiAmount, Infos[2], Infos[8], strAmount, Infos[5], strService, Infos[15], strNotConsum, dt3.Rows[0]["GroupID"].ToString(), Infos[10], Infos[11], blnJiezhangFlag, blnPanladan, Infos[7], Infos[13], strYuyuePoints, blnxiaofei, dt3.Rows[0]["GuestCount"].ToString(), Infos[6], Infos[4]);
                        // The reply is the current strms, which this branch does not assign, so
                        // its content comes from an earlier request.
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0008")
                    {
                        // F0008 prints a pre-checkout slip for items that the terminal sends in
                        // field 18 rather than for a stored order. Table ID, total and amounts use
                        // the same positions as in F0005.
                        string[] Infos = msg.Substring(5).Split('|');
                        // Items are separated by "﹏" and the fields of one item by "︴". The loop
                        // stops one short of the array length, so the list is expected to end with
                        // a trailing "﹏", and its last, empty element is skipped.
                        string[] menuInfos = Infos[18].Split('﹏');
                        // An in-memory table is built in the column layout the printPCTag overload
                        // reads. BuyFlag is created but left unset for every row.
                        DataTable dt2 = new DataTable();
                        DataColumn dcol = new DataColumn("BuyFlag");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("MenuID");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("MenuName");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("SPrice");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("MPrice");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("CPrice");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("ZPrice");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("Counts");
                        dt2.Columns.Add(dcol);
                        dcol = new DataColumn("CountFlag");
                        dt2.Columns.Add(dcol);
                        int i = 0;
                        while (i < (menuInfos.Length - 1))
                        {
                            // Item field 0 is MenuID, field 1 the count and field 3 the CountFlag,
                            // so each item needs at least four fields; field 2 is not read.
                            string[] menus = menuInfos[i].Split('︴');
                            DataTable dtMenu = SqlHelper.ExecuteTables("select MenuID,MenuName0,SPrice,MPrice,CPrice from ViewMenuList where MenuID='" + SqlText(menus[0]) + "'");
                            if (dtMenu.Rows.Count > 0)
                            {
                                DataRow drow = dt2.NewRow();
                                drow["MenuID"] = dtMenu.Rows[0]["MenuID"].ToString();
                                drow["MenuName"] = dtMenu.Rows[0]["MenuName0"].ToString();
                                drow["SPrice"] = dtMenu.Rows[0]["SPrice"].ToString();
                                drow["MPrice"] = dtMenu.Rows[0]["MPrice"].ToString();
                                drow["CPrice"] = dtMenu.Rows[0]["CPrice"].ToString();
                                // ZPrice is filled with the menu's SPrice. MenuIDs that are not
                                // found in ViewMenuList are skipped without an error.
                                drow["ZPrice"] = dtMenu.Rows[0]["SPrice"].ToString();
                                drow["Counts"] = menus[1];
                                drow["CountFlag"] = menus[3];
                                dt2.Rows.Add(drow);
                            }
                            i++;
                        }
                        string strAmount = "0";
                        string strBeiAmount = "0";
                        // Here only field 3 goes to the chosen slot, unlike F0005 where field 16
                        // is added to it.
                        if ((Infos[15] == "6") || (Infos[15] == "7"))
                        {
                            strAmount = Infos[3];
                        }
                        else
                        {
                            strBeiAmount = Infos[3];
                        }
                        // The slip total is field 2 plus field 16, and the amount actually due is
                        // that total minus field 3. For example, 100+10 gives 110, and minus 20
                        // gives "90".
                        string strNotConsum = Convert.ToString(Convert.ToDouble(Infos[2]) + Convert.ToDouble(Infos[16]));
                        string strActConsum = Convert.ToString(Convert.ToDouble(strNotConsum) - Convert.ToDouble(Infos[3]));
                        bool blnJiezhangFlag = false;
                        if ((Infos[12] == "1") && (Infos[9] == "1"))
                        {
                            blnJiezhangFlag = true;
                        }
                        bool blnPanladan = false;
                        if ((Infos[12] == "2") && (Infos[9] == "1"))
                        {
                            blnPanladan = true;
                        }
                        string strYuyuePoints = "0";
                        bool blnxiaofei = false;
                        if (Infos[17] == "1")
                        {
                            blnxiaofei = true;
                        }
                        string strBaseConsum = "0";
                        string strService = "0";
                        // This overload is called with empty table name, InputID and GroupID, zero
                        // base consumption and service, and a guest count of "1", because no
                        // stored check-in is involved.
                        this.printPCTag(dt2, Infos[0], "", "", Infos[1], strBaseConsum, strBeiAmount, strNotConsum, Infos[8], strAmount, Infos[5], strService, Infos[15], strActConsum, "", Infos[10], Infos[11], blnJiezhangFlag, blnPanladan, Infos[7], Infos[13], strYuyuePoints, blnxiaofei, "1", Infos[6], Infos[4]);
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0009")
                    {

                        // F0009 and F0010 pass the payload to DelZhengcanConsum and
                        // ZengZhengcanConsum and send back whatever they return.
                        strms = this.DelZhengcanConsum(msg.Substring(5));
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0010")
                    {
                        strms = this.ZengZhengcanConsum(msg.Substring(5));
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "F0011")
                    {
                        // F0011 lists the table's current items with st=0 and, through UNION ALL,
                        // the finished items of check-ins whose InputIDP points at the current
                        // InputID with st=1. Each record carries st as its ninth field.
                        strSQL = "SELECT A.OrderNo,A.MenuID,A.ClassID,A.Counts,A.CountFlag,A.MenuName,A.SPrice,B.UnitName0,0 st FROM TBConsumList A LEFT JOIN TBUnit AS B ON A.UnitID = B.UnitID  WHERE InputID in (select InputID from TBTableList where TableID='" + SqlText(msg.Substring(5)) + "')";
                        strSQL += " union all ";
                        strSQL = strSQL + "SELECT A.OrderNo,A.MenuID,A.ClassID,A.Counts,A.CountFlag,A.MenuName,A.SPrice,B.UnitName0,1 st FROM TBEndConsumList A LEFT JOIN TBUnit AS B ON A.UnitID = B.UnitID  WHERE InputID in (select InputID from TBCheckIn where InputIDP in (select InputID from TBTableList where TableID='" + SqlText(msg.Substring(5)) + "'))";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        // As in F0004, the deposit and "|" lead the reply, and "0" follows when
                        // neither part of the union returns rows.
                        strms = SqlHelper.ExecuteScalar("select Deposit from TBCheckIn where InputID in (select InputID from TBTableList where TableID='" + SqlText(msg.Substring(5)) + "')").ToString() + "|";
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms += "0";
                        }
                        else
                        {
                            int i = 0;
                            while (i < dtTemp.Rows.Count)
                            {
                                strms = strms + dtTemp.Rows[i]["OrderNo"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["MenuID"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["ClassID"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["CountFlag"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["MenuName"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["SPrice"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["UnitName0"].ToString() + "↑";
                                strms = strms + dtTemp.Rows[i]["st"].ToString() + "↓";
                                i++;
                            }
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "G0001")
                    {
                        // G0001 passes the two "|" fields to zhuantai as source and target and
                        // sends back its result.
                        strms = this.zhuantai(msg.Substring(5).Split('|')[0], msg.Substring(5).Split('|')[1]);
                        byte[] buffer23 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer23, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "G0002")
                    {
                        // G0002 sets the password named in field 1 for the user in field 0. The
                        // reply is strms, which this branch leaves unchanged.
                        SqlHelper.ExecuteNonQuery("update TBUserInfo set PassWord='" + SqlText(msg.Substring(5).Split('|')[1]) + "' where UserID='" + SqlText(msg.Substring(5).Split('|')[0]) + "'");
                        byte[] bytes = Encoding.UTF8.GetBytes(strms);
                        service.Send(bytes, SocketFlags.None);
                    }
                    else if (msg.Length > 4 && msg.Substring(0, 5) == "G0003")
                    {
                        // G0003 checks a user ID and password pair. A match returns UserName0, and
                        // no match returns a single ideographic space (U+3000), so the reply text
                        // is never empty.
                        dtTemp = SqlHelper.ExecuteTables("select * from TBUserInfo  where UserID='" + SqlText(msg.Substring(5).Split('|')[0]) + "' and PassWord='" + SqlText(msg.Substring(5).Split('|')[1]) + "'");
                        if (dtTemp.Rows.Count == 0)
                        {
                            strms = "\u3000";
                        }
                        else
                        {
                            strms = dtTemp.Rows[0]["UserName0"].ToString();
                        }
                        byte[] buffer26 = Encoding.UTF8.GetBytes(strms);
                        service.Send(buffer26, SocketFlags.None);
                    }
                    else if (msg.Substring(0, 5) == "H0001")
                    {
                        // The H-branches do not check the message length first, so a message
                        // shorter than five characters that matches no earlier code throws on
                        // Substring(0, 5) and receives the exception text. A longer message that
                        // matches no code gets no reply.
                        string[] Infos = msg.Substring(5).Split('↗');
                        // The first "↗" field is the sender's address. It is stored in the field
                        // cip, where it stays after this request.
                        cip = Infos[0];
                        int MenberID = tc.AddConsum(Infos[1]);
                        // The answer goes out through SendString to port 5177 at the address from
                        // field 0, not over the accepted socket.
                        this.SendString("H0001" + MenberID.ToString(), IPAddress.Parse(Infos[0]), 5177);
                        continue;
                    }
                    else if (msg.Substring(0, 5) == "H0002")
                    {
                        string[] Infos = msg.Substring(5).Split('↗');
                        cip = Infos[0];
                        // Field 2 must parse as an integer before InsertDelMenu runs, and the
                        // InputID it returns is used to fetch the consumption text that is sent
                        // back.
                        string delInputID = tc.InsertDelMenu(Infos[1], Convert.ToInt32(Infos[2]));
                        string str4 = tc.GetConsumInfo(delInputID);
                        this.SendString(str4, IPAddress.Parse(Infos[0]), 5177);
                        continue;
                    }
                    else if (msg.Substring(0, 5) == "H0003")
                    {
                        string[] Infos = msg.Substring(5).Split('↗');
                        cip = Infos[0];
                        // H0003 fetches the consumption text for the InputID in field 1 and pushes
                        // it to port 5177 at the sender's address.
                        String str5 = tc.GetConsumInfo(Infos[1]);
                        this.SendString(str5, IPAddress.Parse(Infos[0]), 5177);
                        continue;
                    }
                    else if (msg.Substring(0, 5) == "H0004")
                    {
                        // H0004 is accepted and ignored.
                        continue;
                    }
                    else if (msg.Substring(0, 5) == "H0005")
                    {
                        // The one-character filter after the code is remapped before querying: "0"
                        // and "3" become "1", "4" becomes "3", and any other character is used as
                        // is.
                        string mflag = msg.Substring(5, 1);
                        if ((mflag == "0") || (mflag == "3"))
                        {
                            mflag = "1";
                        }
                        else if (mflag == "4")
                        {
                            mflag = "3";
                        }
                        // The rest is "≌"-separated. Field 0 is the kitchen screen's address and
                        // field 1 an optional table ID, and a blank table ID lists all tables.
                        string[] Infos = msg.Substring(6).Split('≌');
                        dtTemp = new DataTable();
                        if (Infos[1].Trim() == "")
                        {
                            // Only items outside place '01', in the selected state and bought
                            // within the last two hours are listed, so older items drop off the
                            // screen even when their state has not changed.
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and A.States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        else
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and A.States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and B.TableID='" + SqlText(Infos[1]) + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            // The first field of each record is inputID and OrderNo run together
                            // with no separator. H0006, H0007 and H0011 split that same key back
                            // apart by position.
                            strms = strms + dtTemp.Rows[i]["inputID"].ToString() + dtTemp.Rows[i]["OrderNo"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["MenuNM"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Time1"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Time2"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["BuyTime"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Memos"].ToString() + "⊥";
                            i++;
                        }
                        // The trailing "⊥" is removed, so records are separated rather than
                        // terminated, and an empty result is sent as "H0005" alone.
                        if (strms.Length > 0)
                        {
                            strms = strms.Substring(0, strms.Length - 1);
                        }
                        // The list goes to port 5175 at the address from the message.
                        this.SendString("H0005" + strms, IPAddress.Parse(Infos[0]), 5175);
                    }
                    else if (msg.Substring(0, 5) == "H0006")
                    {
                        // H0006 sets the state of the listed items, stores a timing row for any
                        // item past its limit, and then pushes the refreshed list as H0005 does.
                        // The incoming flag "0" is stored as state 4, and other flags are stored
                        // unchanged.
                        string mflag = msg.Substring(5, 1);
                        string mstates = mflag;
                        if (mflag == "0")
                        {
                            mstates = "4";
                        }
                        // Field 0 is the screen's address, field 1 a "|"-separated list of item
                        // keys, and field 2 an optional table ID.
                        string sip = msg.Substring(6).Split('≌')[0];
                        string tableId = msg.Substring(6).Split('≌')[2];
                        string str10 = msg.Substring(6).Split('≌')[1];
                        string[] Infos = str10.Split('|');
                        string whereString = "";
                        int i = 0;
                        // The loop stops one short of the array length, so the key list is
                        // expected to end with a trailing "|".
                        while (i < (Infos.Length - 1))
                        {
                            // Each key is one leading character, a twelve-character inputID and
                            // then the OrderNo. For example, "x" + "AAAABBBBCCCC" + "5" selects
                            // inputID "AAAABBBBCCCC" and OrderNo "5"; a key shorter than thirteen
                            // characters throws.
                            whereString = whereString + " (inputID='" + SqlText(Infos[i].Substring(1, 12)) + "' and OrderNo='" + SqlText(Infos[i].Substring(13)) + "') OR ";
                            i++;
                        }
                        if (whereString.Length > 0)
                        {
                            // Three characters are cut from the end to remove the final "OR ",
                            // which leaves ") " and a valid condition.
                            whereString = whereString.Substring(0, whereString.Length - 3);
                        }
                        // The state value is placed into the SQL unquoted, so it must be a number.
                        SqlHelper.ExecuteNonQuery("update TBConsumList set States=" + mstates + " where " + whereString);
                        // Rows are re-read after the update to find the table name, menu name,
                        // count, purchase time and time limit of each item that was just changed.
                        dtTemp = SqlHelper.ExecuteTables("select (select TableName0 from TBTableList where inputID=TBConsumList.inputID) TableName,MenuName MenuNM,Counts,BuyTime,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2 from TBConsumList where " + whereString);
                        i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            // A Time2 of 0 means the item has no limit. Otherwise, an item whose
                            // minutes between BuyTime and now, as counted by DateDiff, exceed
                            // Time2 gets a TBMenuTime row. For example, an item bought 40 minutes
                            // ago with Time2 30 is logged, with the current time as TimeHua.
                            if (Convert.ToInt32(dtTemp.Rows[i]["Time2"]) != 0)
                            {
                                if (this.DateDiff(DateInterval.Minute, Convert.ToDateTime(dtTemp.Rows[i]["BuyTime"]), DateTime.Now) > Convert.ToInt32(dtTemp.Rows[i]["Time2"]))
                                {
                                    SqlHelper.ExecuteNonQuery("insert into TBMenuTime (TableID,MenuName,Counts,TimeXia,TimeHua)values('" + SqlText(dtTemp.Rows[i]["TableName"].ToString()) + "','" + SqlText(dtTemp.Rows[i]["MenuNM"].ToString()) + "','" + SqlText(dtTemp.Rows[i]["Counts"].ToString()) + "','" + SqlText(dtTemp.Rows[i]["BuyTime"].ToString()) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
                                }
                            }
                            i++;
                        }
                        // The filter is remapped in the same way as in H0005, so the refreshed
                        // list shows the state the screen is displaying, not the raw flag.
                        if ((mflag == "0") || (mflag == "3"))
                        {
                            mflag = "1";
                        }
                        else if (mflag == "4")
                        {
                            mflag = "3";
                        }
                        if (tableId.Trim() == "")
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and A.States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        else
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and A.States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and B.TableID='" + SqlText(tableId) + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        strms = "";

                        i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["inputID"].ToString() + dtTemp.Rows[i]["OrderNo"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["MenuNM"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Time1"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Time2"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["BuyTime"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Memos"].ToString() + "⊥";
                            i++;
                        }
                        if (strms.Length > 0)
                        {
                            strms = strms.Substring(0, strms.Length - 1);
                        }
                        // The refreshed list goes to port 5175 at the screen's address, prefixed
                        // "H0006".
                        this.SendString("H0006" + strms, IPAddress.Parse(sip), 5175);
                    }
                    else if (msg.Substring(0, 5) == "H0007")
                    {
                        // H0007 prints a kitchen rush slip for the listed item keys, one slip per
                        // back-of-house place that has matching items. It sends no reply and no
                        // push.
                        string mflag = msg.Substring(5, 1);
                        string sip = msg.Substring(6).Split('≌')[0];
                        string str11 = msg.Substring(6).Split('≌')[1];
                        string[] Infos = str11.Split('|');
                        string whereString = "";
                        int i = 0;
                        while (i < (Infos.Length - 1))
                        {
                            whereString = whereString + " (inputID='" + SqlText(Infos[i].Substring(1, 12)) + "' and OrderNo='" + SqlText(Infos[i].Substring(13)) + "') OR ";
                            i++;
                        }
                        if (whereString.Length > 0)
                        {
                            whereString = whereString.Substring(0, whereString.Length - 3);
                        }
                        // The unit column name is built from LANGUAGE_FLAG, so the language chosen
                        // in ParamInfo decides which UnitName column is read.
                        dtTemp = SqlHelper.ExecuteTables("select inputID,OrderNo,Counts,(select TableName0 from TBTableList where inputID=TBConsumList.inputID) TableName,PlaceID,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName, MenuName from TBConsumList  where " + whereString);
                        DataTable dtPrint1 = this.CreatePrintTable(2);
                        // Only places with IsFront='0' and IsConsume='1' can receive a slip; items
                        // at other places are not printed.
                        strSQL = "SELECT * FROM TBPlace WHERE IsFront='0' AND IsConsume='1'";
                        DataTable dtPlace1 = SqlHelper.ExecuteTables(strSQL);
                        string print_tp = "";
                        string paper_tp = "";
                        string print_cnt = "";
                        i = 0;
                        while (i < dtPlace1.Rows.Count)
                        {
                            print_tp = dtPlace1.Rows[i]["Print_tp"].ToString();
                            paper_tp = dtPlace1.Rows[i]["Paper_tp"].ToString().Trim();
                            print_cnt = dtPlace1.Rows[i]["Print_cnt"].ToString().Trim();
                            // DataTable.Select filters the loaded items in memory by this place's
                            // PlaceID, so each slip lists only that place's items.
                            DataRow[] drlist = dtTemp.Select(" PlaceID='" + dtPlace1.Rows[i]["PlaceID"].ToString() + "'");
                            if (drlist.Length > 0)
                            {
                                dtPrint1 = this.CreatePrintTable(2);
                                int j = 0;
                                while (j < drlist.Length)
                                {
                                    DataRow dr = dtPrint1.NewRow();
                                    dr["NM"] = drlist[j]["MenuName"].ToString();
                                    // The quantity column reads, for example, "2.0/" plus the unit
                                    // name for a count of 2.
                                    dr["NUM"] = Convert.ToDecimal(drlist[j]["Counts"].ToString()).ToString("0.0") + "/" + drlist[j]["UnitName"].ToString();
                                    dr["MSG"] = "";
                                    dr["ORD"] = "0";
                                    dtPrint1.Rows.Add(dr);
                                    j++;
                                }
                                string printPlace = "";
                                // Print0 chooses the printer: blank or the "do not print" literal
                                // keeps that literal, the local-print literal becomes an empty
                                // string, and any other value is passed on as the printer name.
                                if (dtPlace1.Rows[i]["Print0"].ToString().Trim() == "")
                                {
                                    printPlace = "不打印";
                                }
                                else if (dtPlace1.Rows[i]["Print0"].ToString().Trim() == "不打印")
                                {
                                    printPlace = "不打印";
                                }
                                else if (dtPlace1.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                                {
                                    printPlace = "";
                                }
                                else
                                {
                                    printPlace = dtPlace1.Rows[i]["Print0"].ToString().Trim();
                                }
                                // The slip title uses the table name of the first matched item,
                                // and the same call handles every place.
                                this.PrintAddConsmumTagByPage("厨房催菜单 (" + drlist[0]["TableName"].ToString() + ")", "[]顾客催菜", "", printPlace, print_tp, paper_tp, print_cnt, dtPrint1, "");
                            }
                            i++;
                        }
                    }
                    else if (msg.Substring(0, 5) == "H0008")
                    {
                        // H0008 prints a serving list for the table in field 1 on the delivery
                        // printer named in field 2. Items in state 4 are marked with a check and
                        // all others with a cross.
                        string flag = msg.Substring(5, 1);
                        string[] Infos = msg.Substring(6).Split('≌');
                        DataTable dtPrint1 = this.CreatePrintTable(2);
                        // Every item of the table's current order is listed, whatever its place.
                        DataTable dtPlace = SqlHelper.ExecuteTables("select inputID,States,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName, MenuName,counts,PlaceID from TBConsumList where inputID in (select inputID from TBTableList where tableid='" + SqlText(Infos[1]) + "')");
                        string checkInputID = "";
                        int i = 0;
                        while (i < dtPlace.Rows.Count)
                        {
                            DataRow drow = dtPrint1.NewRow();
                            if (dtPlace.Rows[i]["States"].ToString() == "4")
                            {
                                drow["NM"] = "√ " + dtPlace.Rows[i]["MenuName"].ToString();
                            }
                            else
                            {
                                drow["NM"] = "× " + dtPlace.Rows[i]["MenuName"].ToString();
                            }
                            drow["NUM"] = Convert.ToDecimal(dtPlace.Rows[i]["Counts"].ToString()).ToString("0.0") + "/" + dtPlace.Rows[i]["UnitName"].ToString();
                            drow["MSG"] = "";
                            drow["ORD"] = "";
                            dtPrint1.Rows.Add(drow);
                            // checkInputID ends up holding the inputID of the last row read, and
                            // the text from its ninth character onward is used as the slip
                            // subtitle below.
                            checkInputID = dtPlace.Rows[i]["inputID"].ToString();
                            i++;
                        }
                        // A slip is printed only when TBDelivery has a row whose Prints equals the
                        // requested printer; that row supplies the printer type, paper and copy
                        // count.
                        strSQL = "SELECT * FROM TBDelivery WHERE Prints='" + SqlText(Infos[2]) + "'";
                        dtTemp = SqlHelper.ExecuteTables(strSQL);
                        if (dtTemp.Rows.Count > 0)
                        {
                            this.PrintAddConsmumTagByPage("传菜单 (" + Infos[1] + ")", checkInputID.Substring(8), "", Infos[2], dtTemp.Rows[0]["Print_tp"].ToString(), dtTemp.Rows[0]["Paper_tp"].ToString(), dtTemp.Rows[0]["Print_cnt"].ToString(), dtPrint1, checkInputID);
                        }
                    }
                    else if (msg.Substring(0, 5) == "H0009")
                    {
                        string flag = msg.Substring(5, 1);
                        string[] Infos = msg.Substring(6).Split('≌');
                        // Field 0 is a year and month in yyyyMM form. The first four characters
                        // give the year, the rest give the month, and together they form midnight
                        // on the first day of that month.
                        string StrDate = Infos[0].Substring(0, 4) + "-" + Infos[0].Substring(4) + "-01 00:00:00";
                        // Adding one month and subtracting one day gives the last day of the same
                        // month, which is then stamped 23:59:59. This way months of any length,
                        // including February in leap years, are covered.
                        string EndDate = Convert.ToDateTime(StrDate).AddMonths(1).AddDays(-1.0).ToString("yyyy-MM-dd 23:59:59");
                        string strDateWhere = "select * from TBMenuTime where TimeXia>='" + StrDate + "' and TimeXia<='" + EndDate + "' ";
                        dtTemp = SqlHelper.ExecuteTables(strDateWhere);
                        string strString = "";
                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            // Each overtime record prints the menu name and count, then the order
                            // and marking times as HH:mm, followed by a blank line.
                            strString = strString + dtTemp.Rows[i]["MenuName"].ToString() + "   " + dtTemp.Rows[i]["Counts"].ToString() + "\n";
                            strString = strString + "下单：" + Convert.ToDateTime(dtTemp.Rows[i]["TimeXia"]).ToString("HH:mm") + "  划菜：" + Convert.ToDateTime(dtTemp.Rows[i]["TimeHua"]).ToString("HH:mm") + "\n\n";
                            i++;
                        }
                        // The report is printed only when a TBDelivery row matches the printer in
                        // field 1; otherwise nothing is printed or sent.
                        string strSQL2 = "SELECT * FROM TBDelivery WHERE Prints='" + SqlText(Infos[1]) + "'";
                        dtTemp = SqlHelper.ExecuteTables(strSQL2);
                        if (dtTemp.Rows.Count > 0)
                        {
                            this.PrintMessageTag("厨房超时报表", Infos[0].Substring(0, 4) + "年" + Infos[0].Substring(4) + "月", strString + "\n\n\n\n", Infos[1], dtTemp.Rows[0]["Print_tp"].ToString(), dtTemp.Rows[0]["Paper_tp"].ToString(), dtTemp.Rows[0]["Print_cnt"].ToString());
                        }
                    }
                    else if (msg.Substring(0, 5) == "H0000")
                    {
                        // H0000 is a fixed-width message: one flag character, a twelve-character
                        // InputID at position 6, and a number read from positions 14 to 17.
                        string flag = msg.Substring(5, 1);
                        // MenberID of the check-in is sent to the cloud as "oid". ExecuteScalar's
                        // result is converted with ToString, so a missing check-in row makes this
                        // step fail.
                        string openId = SqlHelper.ExecuteScalar("select MenberID from TBCheckIn where InputID='" + SqlText(msg.Substring(6, 12)) + "'").ToString();
                        NameValueCollection param = new NameValueCollection();
                        param.Add("oid", openId);
                        // Characters 14 to 17 are the last four characters of the InputID slice
                        // read above. They are parsed as an integer, so "0012" is sent as "12" and
                        // then announced by PalyYin.
                        param.Add("ord", Convert.ToInt32(msg.Substring(14, 4)).ToString());
                        param.Add("shopId", ParamInfo.SHOP_ID);
                        string str13 = this.LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/ScanQRQucan/0");
                        GlovalFunction.PalyYin(Convert.ToInt32(msg.Substring(14, 4)).ToString());
                    }
                    else if (msg.Substring(0, 5) == "H0010")
                    {
                        // H0010 pushes the item list for the one-character state filter, unmapped,
                        // to port 5175 at the address in field 0, optionally limited to the table
                        // in field 1.
                        string mflag = msg.Substring(5, 1);
                        string sip = msg.Substring(6).Split('≌')[0];
                        string tableId = msg.Substring(6).Split('≌')[1];
                        dtTemp = new DataTable();
                        if (tableId.Trim() == "")
                        {
                            // This query selects States and sends it in place of Time1 and Time2,
                            // so H0010 and H0011 records have seven fields, where H0005 and H0006
                            // records have eight.
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.States,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and  States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        else
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.States,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and  States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and B.TableID='" + SqlText(tableId) + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        strms = "";

                        int i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["inputID"].ToString() + dtTemp.Rows[i]["OrderNo"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["MenuNM"].ToString() + "≌";
                            // The record order here is key, TableID, MenuNM, BuyTime, States,
                            // Counts, Memos.
                            strms = strms + dtTemp.Rows[i]["BuyTime"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["States"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Memos"].ToString() + "⊥";
                            i++;
                        }
                        if (strms.Length > 0)
                        {
                            strms = strms.Substring(0, strms.Length - 1);
                        }
                        this.SendString("H0010" + strms, IPAddress.Parse(sip), 5175);
                    }
                    else if (msg.Substring(0, 5) == "H0011")
                    {
                        // H0011 takes a state filter, the screen's address, a "|"-terminated key
                        // list and an optional table ID, in the same positions as H0006.
                        string mflag = msg.Substring(5, 1);
                        string sip = msg.Substring(6).Split('≌')[0];
                        string tableId = msg.Substring(6).Split('≌')[2];
                        string str15 = msg.Substring(6).Split('≌')[1];
                        string[] Infos = str15.Split('|');
                        string whereString = "";
                        int i = 0;
                        while (i < (Infos.Length - 1))
                        {
                            whereString = whereString + " (inputID='" + SqlText(Infos[i].Substring(1, 12)) + "' and OrderNo='" + SqlText(Infos[i].Substring(13)) + "') OR ";
                            i++;
                        }
                        if (whereString.Length > 0)
                        {
                            whereString = whereString.Substring(0, whereString.Length - 3);
                        }
                        // Only listed items currently in the state given by the flag are changed.
                        dtTemp = SqlHelper.ExecuteTables("select inputID,OrderNo,States from TBConsumList where  States=" + mflag + " and " + whereString);
                        i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            // Each matched item moves to state 1, or to 3 when it was in state 4.
                            string setMenu = "1";
                            if (dtTemp.Rows[i]["States"].ToString() == "4")
                            {
                                setMenu = "3";
                            }
                            SqlHelper.ExecuteNonQuery("update TBConsumList set States=" + setMenu + " where inputID='" + SqlText(dtTemp.Rows[i]["inputID"].ToString()) + "' and OrderNo='" + SqlText(dtTemp.Rows[i]["OrderNo"].ToString()) + "'");
                            i++;
                        }
                        // The refreshed list uses the original unmapped filter, so items just
                        // moved out of that state no longer appear in it.
                        if (tableId.Trim() == "")
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.States,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        else
                        {
                            strSQL = "select A.inputID,A.OrderNo,A.BuyTime,A.Counts,B.TableID,A.MenuName MenuNM,C.Time2,C.Time1,A.States,A.Memos from TBConsumList A left join TBTableList B on A.inputID=B.inputID left join ViewMenuList C on A.MenuID=C.MenuID where C.PlaceID<>'01' and States=" + mflag + " and A.BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and B.TableID='" + SqlText(tableId) + "'";
                            dtTemp = SqlHelper.ExecuteTables(strSQL);
                        }
                        strms = "";

                        i = 0;
                        while (i < dtTemp.Rows.Count)
                        {
                            strms = strms + dtTemp.Rows[i]["inputID"].ToString() + dtTemp.Rows[i]["OrderNo"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["TableID"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["MenuNM"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["BuyTime"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["States"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Counts"].ToString() + "≌";
                            strms = strms + dtTemp.Rows[i]["Memos"].ToString() + "⊥";
                            i++;
                        }
                        if (strms.Length > 0)
                        {
                            strms = strms.Substring(0, strms.Length - 1);
                        }
                        this.SendString("H0011" + strms, IPAddress.Parse(sip), 5175);
                    }
                }
                catch (Exception exception2)
                {
                    // Any exception from a branch, including parsing, indexing and database
                    // errors, is answered with its message text. A socket that has already gone
                    // away is ignored, so one failed request does not stop the accept loop.
                    Exception exception = exception2;
                    byte[] bytes = Encoding.UTF8.GetBytes(exception.Message);
                    try
                    {
                        service.Send(bytes, SocketFlags.None);
                    }
                    catch (SocketException)
                    {
                        // 终端已断开
                    }
                }
                // The reader, the stream and the socket are closed in that order after every
                // request that reaches this point; the client sees this as the end of the reply.
                reader.Close();
                stream.Close();
                service.Close();
            }
        }

        /// <summary>
        /// Makes text safe to place between single quotes in SQL by doubling each quote, so "it's"
        /// becomes "it''s", and null becomes an empty string. It does not add the surrounding
        /// quotes, and values joined into SQL without quotes get no protection from it.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
