/*
 * Prints kitchen and dispatch tickets for a takeaway order, and runs a server loop that serves
 * one-line commands from other terminals. PrintCookMenu splits set dishes into their parts, prints
 * one kitchen ticket per place, and then groups dispatch-ticket lines by printer. ReceiveFile1
 * loops forever: ReceiveFileName accepts one connection and returns its first line, and the loop
 * then chooses an action by that line's first character. Replies go out through SendString to the
 * sender's address on fixed ports. The loop shares the fields cip, fs, sendTimer and sendTicks
 * with SendAppFile, SendFile and OnSendTimeout, which send files in blocks and arm a timer that
 * counts stalled sends.
 */
using System;
using System.IO; 
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Data; 
using TortaVo.Common.Controls;
using System.Timers;
using System.Collections.Specialized;
using Microsoft.VisualBasic;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// 打印消费单
        /// </summary>
        /// <param name="dtConsum">消费数据</param>
        /// <param name="tagNM">消费单名称</param>
        public void PrintCookMenu(DataTable dtConsum,string tagNM,string inputID,string flg)
        {
            // Only places flagged IsConsume=1 get a kitchen ticket, and each place's printer name,
            // print type, paper type and copy count come from this query.
            DataTable dtPlace = SqlHelper.ExecuteTables("SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt FROM TBPlace WHERE IsConsume=1");
            // dt is rebuilt for every place in the loop below. dt2 instead collects
            // dispatch-ticket lines across all places that share one printer.
            DataTable dt = CreatePrintTable(2);
            DataTable dt2 = CreatePrintTable(2);
             
            DataRow[] dr;
            DataRow r;
            string ckPortNM="";
            string printtp = "";
            string papertp = "";
            string printcnt="";

            try
            {
                //拆分套菜
                DataRow[] dr2 = dtConsum.Select("ClassID=2");
                // Each row with ClassID 2 is replaced by its component dishes from TBMenuCompose.
                // dr2 is a snapshot array, so the rows added here are not visited again by this
                // loop.
                DataTable dt3 = new DataTable();
                if (dr2.Length > 0)
                {
                    for (int k = 0; k < dr2.Length; k++)
                    {
                        // Doubling single quotes keeps the MenuID inside the SQL string literal.
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + dr2[k]["MenuID"].ToString().Replace("'", "''") + "'";
                        dt3 = SqlHelper.ExecuteTables(strCom);
                        for (int i = 0; i < dt3.Rows.Count; i++)
                        {
                            // Each part inherits the set row's memo and inputID and gets MenuType
                            // "1". OrderNo and IsStock are not set here, so unless those columns
                            // have defaults they read as empty strings later, and stock deduction
                            // takes the else branch.
                            r = dtConsum.NewRow();
                            r["MenuID"] = dt3.Rows[i]["SubMenuID"].ToString();
                            r["MenuName"] = dt3.Rows[i]["MenuName"].ToString();
                            r["PlaceID"] = dt3.Rows[i]["PlaceID"].ToString();
                            r["Memos"] = dr2[k]["Memos"].ToString();
                            r["UnitName"] = dt3.Rows[i]["UnitName"].ToString();
                            r["MenuType"] = "1";
                            r["inputID"] = dr2[k]["inputID"];
                            // The part's quantity is its per-set count times the sets ordered. For
                            // example, Nums 2 and Counts 3 give Counts 6.
                            r["Counts"] = Convert.ToDecimal(dt3.Rows[i]["Nums"].ToString()) * Convert.ToDecimal(dr2[k]["Counts"].ToString());
                            dtConsum.Rows.Add(r);
                        }
                        // The set row is removed only after all its parts are added, so the ticket
                        // lists the parts instead of the set.
                        dtConsum.Rows.Remove(dr2[k]);
                    }
                }

                //按出品部门打印厨房单
                for (int i = 0; i < dtPlace.Rows.Count; i++)
                {
                    // These settings are taken per place and passed unchanged to the print routine
                    // chosen below.
                    printtp = dtPlace.Rows[i]["Print_tp"].ToString();
                    papertp= dtPlace.Rows[i]["Paper_tp"].ToString().Trim();
                    printcnt = dtPlace.Rows[i]["Print_cnt"].ToString().Trim();          
                    dt = CreatePrintTable(2);
                    // PlaceID is compared as a string, so the values in dtConsum must match
                    // TBPlace's text exactly.
                    dr = dtConsum.Select("PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'");

                    for (int k = 0; k < dr.Length; k++)
                    {
                        //扣库存
                        if (flg == "1")
                        {
                            // Stock is deducted only when flg is "1". Each row's count goes to
                            // SetStockInfo, and the last argument is 1 when IsStock is "1" and 0
                            // otherwise.
                            if (dr[k]["IsStock"].ToString() == "1")
                                SetStockInfo(dr[k]["MenuID"].ToString(), Convert.ToDecimal(dr[k]["Counts"].ToString()),1,1);
                            else
                                SetStockInfo(dr[k]["MenuID"].ToString(), Convert.ToDecimal(dr[k]["Counts"].ToString()),1,0);
                        }

                        r = dt.NewRow();
                        r["NM"] = dr[k]["MenuName"].ToString();
                        // The quantity is shown with one decimal followed by the unit. For
                        // example, Counts 2 and unit U give "2.0/U".
                        r["NUM"] = Convert.ToDecimal(dr[k]["Counts"].ToString()).ToString("0.0") + "/" + dr[k]["UnitName"].ToString();
                        r["MSG"] = dr[k]["Memos"].ToString();
                        // Kitchen lines carry the real OrderNo. The dispatch lines below always
                        // use "0".
                        r["ORD"] = dr[k]["OrderNo"].ToString();
                        dt.Rows.Add(r);
                    }

                    // A place with no matching dishes gets no ticket at all.
                    if (dr.Length > 0)
                    {
                        // Print0 maps to a printer: blank or "不打印" means skip this place, "本地打印"
                        // becomes an empty port name, and any other value is used as the printer
                        // name.
                        if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "")
                            ckPortNM = "不打印";
                        else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "不打印")
                            ckPortNM = "不打印";
                        else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                            ckPortNM = "";
                        else
                            ckPortNM = dtPlace.Rows[i]["Print0"].ToString().Trim();


                        // Kitchen tickets print only when PRINTCOOK is "1". PRINTTYPE1 "0" prints
                        // by page, and any other value prints by row.
                        if (ParamInfo.PRINTCOOK == "1" && ckPortNM != "不打印")
                        {
                            // When PRINTNUMTYPE is not "0", the title appends the first
                            // consumption row's inputID from its ninth character on. For a
                            // 12-character inputID, that is its last four characters.
                            if (ParamInfo.PRINTTYPE1 == "0")
                            {
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                    PrintAddConsmumTagByPage(tagNM + " (外卖)", "", "", ckPortNM, printtp, papertp, printcnt, dt, inputID);
                                else
                                    PrintAddConsmumTagByPage(tagNM + " (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM, printtp, papertp, printcnt, dt, inputID);
                            }
                            else
                            {
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                    PrintAddConsmumTagByRow(tagNM + " (外卖)", "", "", ckPortNM, printtp, papertp, printcnt, dt, inputID);
                                else
                                    PrintAddConsmumTagByRow(tagNM + " (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM, printtp, papertp, printcnt, dt, inputID);
                            }
                        }
                    }
                }

                //打印传菜单
                if (tagNM == "点餐单")
                {
                    // Dispatch tickets print only for tagNM "点餐单". Sorting by Prints puts places
                    // that share one delivery printer next to each other, which the grouping below
                    // depends on.
                    strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                    DataTable dtPlace2 = SqlHelper.ExecuteTables(strCom);
                    // ckPortNM2 holds the printer of the group being filled. Empty means no group
                    // has started yet.
                    string ckPortNM2 = "";

                    for (int i = 0; i < dtPlace2.Rows.Count; i++)
                    {
                        // Delivery settings with a copy count of zero or less are skipped entirely
                        // and never start or join a group.
                        if (Convert.ToInt32(dtPlace2.Rows[i]["Print_cnt"]) > 0)
                        {
                            // A row on the same printer as the current group, or the first counted
                            // row, is appended. Each append overwrites the print settings with
                            // that row's values, so the last place in a group decides them.
                            if (ckPortNM2 == dtPlace2.Rows[i]["Print0"].ToString().Trim() || ckPortNM2 == "")
                            {
                                printtp = dtPlace2.Rows[i]["Print_tp"].ToString();
                                papertp = dtPlace2.Rows[i]["Paper_tp"].ToString().Trim();
                                printcnt = dtPlace2.Rows[i]["Print_cnt"].ToString().Trim();
                                ckPortNM2 = dtPlace2.Rows[i]["Print0"].ToString().Trim();
                                // The rows for this place are selected from dtConsum after the set
                                // dishes were split, so set parts appear on dispatch tickets too.
                                dr = dtConsum.Select("PlaceID='" + dtPlace2.Rows[i]["PlaceID"].ToString() + "'");

                                for (int k = 0; k < dr.Length; k++)
                                {
                                    // When PRINT_CHUANCAI is "0", dishes from place "01" are left
                                    // off dispatch tickets.
                                    if (ParamInfo.PRINT_CHUANCAI == "0" && dr[k]["PlaceID"].ToString() == "01")
                                    {
                                        continue;
                                    }

                                    r = dt2.NewRow();
                                    r["NM"] = dr[k]["MenuName"].ToString();
                                    r["NUM"] = Convert.ToDecimal(dr[k]["Counts"].ToString()).ToString("0.0") + "/" + dr[k]["UnitName"].ToString();
                                    r["MSG"] = dr[k]["Memos"].ToString();
                                    r["ORD"] = "0";

                                    dt2.Rows.Add(r);
                                }
                            }
                            else
                            {
                                // A printer change flushes the previous group, but only if it
                                // collected lines. For example, places A and B on P1 and then C on
                                // P2 print A+B on P1 at C, and C goes into a fresh table.
                                if (dt2.Rows.Count > 0)
                                {
                                    // PRINTTYPE2 chooses page or row printing for dispatch
                                    // tickets, in the same way PRINTTYPE1 does for kitchen
                                    // tickets.
                                    if (ParamInfo.PRINTTYPE2 == "0")
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                            PrintAddConsmumTagByPage("传菜单 (外卖)", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                                        else
                                            PrintAddConsmumTagByPage("传菜单 (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                                    }
                                    else
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                            PrintAddConsmumTagByRow("传菜单 (外卖)", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                                        else
                                            PrintAddConsmumTagByRow("传菜单 (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                                    }
                                }

                                // A new group starts from this row's printer and settings. The
                                // lines are filled the same way as in the append branch.
                                dt2 = CreatePrintTable(2);
                                printtp = dtPlace2.Rows[i]["Print_tp"].ToString();
                                papertp = dtPlace2.Rows[i]["Paper_tp"].ToString().Trim();
                                printcnt = dtPlace2.Rows[i]["Print_cnt"].ToString().Trim();
                                ckPortNM2 = dtPlace2.Rows[i]["Print0"].ToString().Trim();
                                dr = dtConsum.Select("PlaceID='" + dtPlace2.Rows[i]["PlaceID"].ToString() + "'");

                                for (int k = 0; k < dr.Length; k++)
                                {
                                    if (ParamInfo.PRINT_CHUANCAI == "0" && dr[k]["PlaceID"].ToString() == "01")
                                    {
                                        continue;
                                    }

                                    r = dt2.NewRow();
                                    r["NM"] = dr[k]["MenuName"].ToString();
                                    r["NUM"] = Convert.ToDecimal(dr[k]["Counts"].ToString()).ToString("0.0") + "/" + dr[k]["UnitName"].ToString();
                                    r["MSG"] = dr[k]["Memos"].ToString();
                                    r["ORD"] = "0";
                                    dt2.Rows.Add(r);
                                }
                            }
                        }
                    }

                    // The last group is never flushed inside the loop, because a flush happens
                    // only on a printer change, so it is printed here.
                    if (dt2.Rows.Count > 0)
                    {
                        //打印发往打印机
                        if (ParamInfo.PRINTTYPE2 == "0")
                        {
                            if (ParamInfo.PRINTNUMTYPE == "0")
                                PrintAddConsmumTagByPage("传菜单 (外卖)", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                            else
                                PrintAddConsmumTagByPage("传菜单 (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                        }
                        else
                        {
                            if (ParamInfo.PRINTNUMTYPE == "0")
                                PrintAddConsmumTagByRow("传菜单 (外卖)", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                            else
                                PrintAddConsmumTagByRow("传菜单 (外卖_" + dtConsum.Rows[0]["inputID"].ToString().Substring(8) + ")", "", "", ckPortNM2, printtp, papertp, printcnt, dt2, inputID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure goes back to the caller. Because this is written as throw ex, the
                // stack trace restarts at this line.
                throw ex;
            }
        }

         /// <summary>
        /// 接收文件
        /// </summary>
        /// <returns></returns>
        private void ReceiveFile1()
        {
            // strid marks which reply-expecting command (1–3) is running, so the catch can answer
            // "9" plus that digit. It is cleared on every pass so an earlier command's digit is
            // not reused.
            string strid="";
            // Nothing inside the loop exits it. Each pass handles exactly one accepted connection.
            for (; ; )
            {
                try
                {
                    strid = "";
                    // An empty result means the accept or read failed, or no line arrived. That is
                    // reported as ReceiveError and the loop waits for the next connection.
                    string result0 = ReceiveFileName();
                    if (result0.Length == 0)
                    {
                        State(TransmitState.ReceiveError);
                        continue;
                    }

                    // These are working variables shared by the command branches, and several
                    // branches reuse the same ones.
                    string[] result;
                    int result2;
                    string[] result3;
                    string result4,strnum;
                    DataTable result5;
                    string result6;
                    string result7;
                    string result8, result9;
                    string[] result10;
                    string result11;

                    DataTable result12;
                    DataRow dr;
                    DataTable result13;
                    string result14, result15, result16;
                    DataRow[] result17;
                    string result19;
                    string[] result20;
                    string result21, result22, result23, result24;

                    NameValueCollection nv;

                    string aa;

                    // The first character is the command and the rest is the payload. Command 1's
                    // payload is "ip↗data". cip is stored before strid so the error reply and
                    // OnSendTimeout know where to send.
                    if (result0.Substring(0, 1) == "1")
                    {
                        result = result0.Substring(1).Split('↗');
                        cip = result[0];
                        strid = "1";

                        // The payload after the IP goes to tc.AddConsum, and "1" plus the returned
                        // integer is sent back on port 5177.
                        result2 = tc.AddConsum(result[1]);
                        SendString("1" + result2.ToString(), System.Net.IPAddress.Parse(result[0]), 5177);
                    }
                    else if (result0.Substring(0, 1) == "2")
                    {
                        // Command 2's payload is "ip↗value↗integer". If the third field is not a
                        // number, Convert.ToInt32 throws and the catch replies "92".
                        result3 = result0.Substring(1).Split('↗');
                        cip = result3[0];
                        strid = "2";

                        // The string from tc.InsertDelMenu is passed straight to tc.GetConsumInfo,
                        // and that text is sent back without a command prefix.
                        result4 = tc.InsertDelMenu(result3[1], Convert.ToInt32(result3[2]));
                        strnum = tc.GetConsumInfo(result4);
                        SendString(strnum, System.Net.IPAddress.Parse(result3[0]), 5177);
                    }
                    else if (result0.Substring(0, 1) == "3")
                    {
                        // Command 3 sends back tc.GetConsumInfo for the given value, also without
                        // a prefix.
                        result3 = result0.Substring(1).Split('↗');
                        cip = result3[0];
                        strid = "3";

                        strnum = tc.GetConsumInfo(result3[1]);

                        SendString(strnum, System.Net.IPAddress.Parse(result3[0]), 5177);
                    }
                    else if (result0.Substring(0, 1) == "4") //心跳连接
                    {
                    }
                    else if (result0.Substring(0, 1) == "5") //读取服务器记录数
                    {
                        // Command 5's payload is "ip≌table". strid stays empty for commands 5–9
                        // and 0, so any failure in them sends no error reply.
                        result3 = result0.Substring(1).Split('≌');
                        result5 = new DataTable();
                        // Only rows with States=1 bought in the last two hours are listed. An
                        // empty table field lists every table, and otherwise only that TableID is
                        // listed.
                        if (result3[1].Trim() == "")
                            result5 = SqlHelper.ExecuteTables("select inputID,OrderNo,BuyTime,Counts,(select TableID from TBTableList where inputID=TBConsumList.inputID) TableID,MenuName MenuNM,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2,(select Time1 from ViewMenuList where MenuID=TBConsumList.MenuID) Time1 from TBConsumList where States=1 and BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                        else
                            result5 = SqlHelper.ExecuteTables("select inputID,OrderNo,BuyTime,Counts,(select TableID from TBTableList where inputID=TBConsumList.inputID) TableID,MenuName MenuNM,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2,(select Time1 from ViewMenuList where MenuID=TBConsumList.MenuID) Time1 from TBConsumList where States=1 and BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and TableID='" + result3[1].Replace("'", "''") + "'");
                        result6 = "";
                        for (int i = 0; i < result5.Rows.Count; i++)
                        {
                            // Each record is inputID and OrderNo joined with no separator, then
                            // table, name, Time1, Time2, BuyTime and Counts separated by ≌, and a
                            // ⊥ after each record.
                            result6 = result6 + result5.Rows[i]["inputID"].ToString() + result5.Rows[i]["OrderNo"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["TableID"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["MenuNM"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Time1"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Time2"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["BuyTime"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Counts"].ToString() + "⊥";
                        }
                        // The trailing ⊥ is dropped, so two records give "rec1⊥rec2". No records
                        // give an empty body after the "5".
                        if (result6.Length > 0)
                            result6 = result6.Substring(0, result6.Length - 1);
                        // Listing replies go to port 5175, while the replies for commands 1–3 use
                        // 5177.
                        SendString("5" + result6, System.Net.IPAddress.Parse(result3[0]), 5175);
                    }
                    else if (result0.Substring(0, 1) == "6") //读取已划菜记录数
                    {
                        // Command 6's payload is "ip≌list≌table". The list is field 1 and the
                        // table filter is field 2.
                        result7 = result0.Substring(1).Split('≌')[0];
                        result8 = result0.Substring(1).Split('≌')[2];
                        result9 = result0.Substring(1).Split('≌')[1];
                        // The list is split on '|' and its last element is ignored, so every entry
                        // must end with '|'. Each entry skips its first character, takes
                        // characters 1–12 as inputID and takes the rest as OrderNo. For example,
                        // "X123456789012005|" gives inputID "123456789012" and OrderNo "005".
                        result10 = result9.Split('|');
                        result11 = "";
                        for (int i = 0; i < result10.Length - 1; i++)
                        {
                            result11 = result11 + " (inputID='" + result10[i].Substring(1, 12).Replace("'", "''") + "' and OrderNo='" + result10[i].Substring(13).Replace("'", "''") + "') OR ";
                        }
                        // Cutting three characters removes the trailing "OR " and leaves one
                        // space. With an empty list the WHERE clause is empty, the update throws,
                        // and no reply is sent.
                        if (result11.Length > 0)
                            result11 = result11.Substring(0, result11.Length - 3);
                        // The listed items are set to States=4 and UpState=0 before being read
                        // back for the timing check.
                        SqlHelper.ExecuteNonQuery("update TBConsumList set States=4,UpState=0 where " + result11);
                        result12 = SqlHelper.ExecuteTables("select (select TableName0 from TBTableList where inputID=TBConsumList.inputID) TableName,MenuName MenuNM,Counts,BuyTime,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2 from TBConsumList where " + result11);
                        for (int i = 0; i < result12.Rows.Count; i++)
                        {
                            // Time2 of 0 disables the check. Otherwise, if the minutes from
                            // BuyTime to now exceed Time2, the item is logged to TBMenuTime. For
                            // example, ordered at 12:00, marked at 12:25 with Time2 20 gives 25 >
                            // 20, so it is logged.
                            if (Convert.ToInt32(result12.Rows[i]["Time2"]) != 0)
                            {
                                if (DateDiff(DateInterval.Minute, Convert.ToDateTime(result12.Rows[i]["BuyTime"]), DateTime.Now) > Convert.ToInt32(result12.Rows[i]["Time2"]))
                                {
                                    SqlHelper.ExecuteNonQuery("insert into TBMenuTime (TableID,MenuName,Counts,TimeXia,TimeHua)values('" + result12.Rows[i]["TableName"].ToString().Replace("'", "''") + "','" + result12.Rows[i]["MenuNM"].ToString().Replace("'", "''") + "','" + result12.Rows[i]["Counts"].ToString() + "','" + result12.Rows[i]["BuyTime"].ToString() + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
                                }
                            }
                        }
                        // After marking, the same two-hour listing as command 5 is built again, so
                        // the items just set to States 4 drop out of it.
                        if (result8.Trim() == "")
                            result5 = SqlHelper.ExecuteTables("select inputID,OrderNo,BuyTime,Counts,(select TableID from TBTableList where inputID=TBConsumList.inputID) TableID,MenuName MenuNM,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2,(select Time1 from ViewMenuList where MenuID=TBConsumList.MenuID) Time1 from TBConsumList where States=1 and BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                        else
                            result5 = SqlHelper.ExecuteTables("select inputID,OrderNo,BuyTime,Counts,(select TableID from TBTableList where inputID=TBConsumList.inputID) TableID,MenuName MenuNM,(select Time2 from ViewMenuList where MenuID=TBConsumList.MenuID) Time2,(select Time1 from ViewMenuList where MenuID=TBConsumList.MenuID) Time1 from TBConsumList where States=1 and BuyTime>'" + DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and TableID='" + result8.Replace("'", "''") + "'");
                        result6 = "";
                        for (int i = 0; i < result5.Rows.Count; i++)
                        {
                            result6 = result6 + result5.Rows[i]["inputID"].ToString() + result5.Rows[i]["OrderNo"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["TableID"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["MenuNM"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Time1"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Time2"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["BuyTime"].ToString() + "≌";
                            result6 = result6 + result5.Rows[i]["Counts"].ToString() + "⊥";
                        }
                        if (result6.Length > 0)
                            result6 = result6.Substring(0, result6.Length - 1);
                        // The reply is prefixed "6" and goes to field 0's IP on port 5175.
                        SendString("6" + result6, System.Net.IPAddress.Parse(result7), 5175);
                    }
                    else if (result0.Substring(0, 1) == "7") //催单
                    {
                        // Command 7's payload is "ip≌list", and the list is parsed the same way as
                        // in command 6.
                        result7 = result0.Substring(1).Split('≌')[0];
                        result9 = result0.Substring(1).Split('≌')[1];
                        result10 = result9.Split('|');
                        result11 = "";
                        for (int i = 0; i < result10.Length - 1; i++)
                        {
                            result11 = result11 + " (inputID='" + result10[i].Substring(1, 12).Replace("'", "''") + "' and OrderNo='" + result10[i].Substring(13).Replace("'", "''") + "') OR ";
                        }
                        if (result11.Length > 0)
                            result11 = result11.Substring(0, result11.Length - 3);
                        // The unit name column is chosen by appending LANGUAGE_FLAG to "UnitName".
                        result5 = SqlHelper.ExecuteTables("select inputID,OrderNo,Counts,(select TableName0 from TBTableList where inputID=TBConsumList.inputID) TableName,PlaceID,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName, MenuName from TBConsumList  where " + result11);
                        result12 = CreatePrintTable(2);
                        // Every place with IsFront '0' and IsConsume '1' that has any of the
                        // listed items gets its own reminder ticket.
                        strCom = "SELECT * FROM TBPlace WHERE IsFront='0' AND IsConsume='1'";
                        result13 = SqlHelper.ExecuteTables(strCom);
                        result14 = "";
                        result15 = "";
                        result16 = "";
                        for (int i = 0; i < result13.Rows.Count; i++)
                        {
                            result14 = result13.Rows[i]["Print_tp"].ToString();
                            result15 = result13.Rows[i]["Paper_tp"].ToString().Trim();
                            result16 = result13.Rows[i]["Print_cnt"].ToString().Trim();
                            result17 = result5.Select(" PlaceID='" + result13.Rows[i]["PlaceID"].ToString() + "'");
                            if (result17.Length > 0)
                            {
                                // The table is rebuilt for each place, so one place's lines never
                                // carry into the next.
                                result12 = CreatePrintTable(2);
                                for (int j = 0; j < result17.Length; j++)
                                {
                                    dr = result12.NewRow();
                                    dr["NM"] = result17[j]["MenuName"].ToString();
                                    dr["NUM"] = Convert.ToDecimal(result17[j]["Counts"].ToString()).ToString("0.0") + "/" + result17[j]["UnitName"].ToString();
                                    dr["MSG"] = "";
                                    dr["ORD"] = "0";
                                    result12.Rows.Add(dr);
                                }

                                result19 = "";
                                // Print0 is mapped the same way as for kitchen tickets: blank or
                                // "不打印" skips, and "本地打印" becomes an empty port name.
                                if (result13.Rows[i]["Print0"].ToString().Trim() == "")
                                    result19 = "不打印";
                                else if (result13.Rows[i]["Print0"].ToString().Trim() == "不打印")
                                    result19 = "不打印";
                                else if (result13.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                                    result19 = "";
                                else
                                    result19 = result13.Rows[i]["Print0"].ToString().Trim();

                                // The title uses the table name of the first matched item. This
                                // ticket always prints by page, whatever PRINTTYPE1 or PRINTTYPE2
                                // say.
                                PrintAddConsmumTagByPage("厨房催菜单 (" + result17[0]["TableName"].ToString() + ")", "[]顾客催菜", "", result19, result14, result15, result16, result12, "");

                            }
                        }
                    }
                    else if (result0.Substring(0, 1) == "8") //重打
                    {
                        // Command 8's payload is "x≌table≌printer". Only field 1 (TableID) and
                        // field 2 (the TBDelivery Prints name) are used.
                        result20 = result0.Substring(1).Split('≌');
                        result12 = CreatePrintTable(2);
                        result6 = "select inputID,States,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName, MenuName,counts from TBConsumList where inputID in (select inputID from TBTableList where tableid='" + result20[1].Replace("'", "''") + "')";
                        result5 = SqlHelper.ExecuteTables(result6);
                        result21 = "";
                        for (int i = 0; i < result5.Rows.Count; i++)
                        {
                            dr = result12.NewRow();
                            // Items already marked by command 6 (States "4") are prefixed "√", and
                            // all others are prefixed "×".
                            if (result5.Rows[i]["States"].ToString() == "4")
                                dr["NM"] = "√ " + result5.Rows[i]["MenuName"].ToString();
                            else
                                dr["NM"] = "× " + result5.Rows[i]["MenuName"].ToString();
                            dr["NUM"] = Convert.ToDecimal(result5.Rows[i]["Counts"].ToString()).ToString("0.0") + "/" + result5.Rows[i]["UnitName"].ToString();
                            dr["MSG"] = "";
                            dr["ORD"] = "";
                            result12.Rows.Add(dr);
                            // result21 ends up as the last row's inputID. With no rows it stays
                            // empty, Substring(8) below throws, and nothing is printed.
                            result21 = result5.Rows[i]["inputID"].ToString();
                        }

                        // The ticket prints only when the printer name matches a TBDelivery row,
                        // whose print type, paper type and copy count are then used.
                        strCom = "SELECT * FROM TBDelivery WHERE Prints='" + result20[2].Replace("'", "''") + "'";
                        result13 = SqlHelper.ExecuteTables(strCom);
                        if (result13.Rows.Count > 0)
                            PrintAddConsmumTagByPage("传菜单 (" + result20[1] + ")", result21.Substring(8), "", result20[2], result13.Rows[0]["Print_tp"].ToString(), result13.Rows[0]["Paper_tp"].ToString(), result13.Rows[0]["Print_cnt"].ToString(), result12, result21);
                    }
                    else if (result0.Substring(0, 1) == "9") //超时报表
                    {
                        // Command 9's payload is "YYYYMM≌printer". The range runs from the first
                        // of that month at 00:00:00 to its last day at 23:59:59, found by adding
                        // one month and subtracting one day.
                        result20 = result0.Substring(1).Split('≌');
                        result6 = result20[0].Substring(0, 4) + "-" + result20[0].Substring(4) + "-01 00:00:00";
                        result22 = Convert.ToDateTime(result6).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
                        result5 = SqlHelper.ExecuteTables("select * from TBMenuTime where TimeXia>='" + result6 + "' and TimeXia<='" + result22 + "' ");
                        result23 = "";
                        for (int i = 0; i < result5.Rows.Count; i++)
                        {
                            // Each logged item takes two lines, name with count and then order and
                            // mark times as HH:mm, followed by a blank line.
                            result23 = result23 + result5.Rows[i]["MenuName"].ToString() + "   " + result5.Rows[i]["Counts"].ToString() + "\n";
                            result23 = result23 + "下单：" + Convert.ToDateTime(result5.Rows[i]["TimeXia"]).ToString("HH:mm") + "  划菜：" + Convert.ToDateTime(result5.Rows[i]["TimeHua"]).ToString("HH:mm") + "\n\n";
                        }

                        strCom = "SELECT * FROM TBDelivery WHERE Prints='" + result20[1].Replace("'", "''") + "'";
                        result13 = SqlHelper.ExecuteTables(strCom);
                        // The subtitle is the year and month rebuilt from field 0. Extra newlines
                        // are appended to the body before it is sent to the matched printer.
                        if (result13.Rows.Count > 0)
                            PrintMessageTag("厨房超时报表", result20[0].Substring(0, 4) + "年" + result20[0].Substring(4) + "月", result23 + "\n\n\n\n", result20[1], result13.Rows[0]["Print_tp"].ToString(), result13.Rows[0]["Paper_tp"].ToString(), result13.Rows[0]["Print_cnt"].ToString());

                    }
                    else if (result0.Substring(0, 1) == "0") //微信排号
                    {
                        // Command 0 takes characters 1–12 as an inputID and looks up its MenberID
                        // in TBCheckIn.
                        result24 = SqlHelper.ExecuteScalar("select MenberID from TBCheckIn where InputID='" + result0.Substring(1, 12).Replace("'", "''") + "'").ToString();
                        //美味云对接,语音叫号
                        nv = new NameValueCollection();
                        nv.Add("oid", result24);
                        // Characters 9–12 are the last four characters of that same inputID,
                        // parsed as an integer, so "0042" is sent as "42".
                        nv.Add("ord", Convert.ToInt32(result0.Substring(9, 4)).ToString());
                        nv.Add("shopId", ParamInfo.SHOP_ID);
                        // The collected values are posted through LoadingYun to a fixed path under
                        // ParamInfo.HTTPS plus MSW_IP, and then the same number is played through
                        // GlovalFunction.PalyYin.
                        aa = LoadingYun(nv, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/ScanQRQucan/0");

                        //播放叫号
                        GlovalFunction.PalyYin(Convert.ToInt32(result0.Substring(9, 4)).ToString());
                    }
                    else
                    {
                        // Any other first character, including the "A" and "B" lines
                        // ReceiveFileName has already served, only strips that character and does
                        // nothing else.
                        result0 = result0.Substring(1).ToString();
                    }
                }
                catch (Exception ex)
                {
                    // Only commands 1–3 set strid, so only they get the "9"+digit error reply on
                    // port 5177. If cip cannot be parsed, that exception leaves the catch and ends
                    // the loop.
                    if (strid != "")
                        SendString("9" + strid, System.Net.IPAddress.Parse(cip), 5177);
                }
            }
        }

        /// <summary>
        /// Blocks until serverSocket accepts a connection, then reads a single line. The line is
        /// answered here only for "A" or "B", and every other line is handled by the caller after
        /// this connection is closed.
        /// </summary>
        private string ReceiveFileName()
        {
            try
            {
                Socket client = serverSocket.Accept();
                State(TransmitState.Receiving);

                NetworkStream networkStream = new NetworkStream(client);
                StreamReader reader = new StreamReader(networkStream);

                //前台连接DB文件
                string fileName = reader.ReadLine();
                if (fileName == "A")
                {
                    // "A" is answered with the single UTF-8 byte "0" on the same connection.
                    byte[] data = Encoding.UTF8.GetBytes("0");
                    client.Send(data, SocketFlags.None);
                }
                else if(fileName=="B")
                {
                    // "B" streams record.db from the application folder back over this connection.
                    // SendAppFile closes the socket itself.
                    SendAppFile(Application.StartupPath + "\\record.db", client);
                }

                reader.Close();
                networkStream.Close();
                client.Close();
                // A null line (the peer closed without sending one) and any exception both come
                // back as "", which the caller treats as a receive error.
                if (fileName == null)
                    return "";
                else
                    return fileName;
            }
            catch { return ""; }
        }
       
        /// <summary>
        /// Streams a file over an already connected socket in 8192-byte blocks and then sends 8192
        /// zero bytes as the end marker. Returns false for an empty path or on any exception.
        /// </summary>
        public bool SendAppFile(string fileNames,Socket socket)
        {
            if (fileNames.Length == 0) return false;

            // Elapsed is hooked to OnSendTimeout, and AutoReset keeps the timer firing for as long
            // as it stays enabled during a send.
            sendTimer.Elapsed += new ElapsedEventHandler(OnSendTimeout);
            sendTimer.AutoReset = true;

            try
            {
                // FileMode.Open throws when the file is missing, which is reported as SendError
                // and returns false.
                fs = new FileStream(fileNames, FileMode.Open);
                byte[] content = new byte[8192];
                int len;
                while ((len = fs.Read(content, 0, 8192)) != 0)
                {
                    // Before each block, the tick count resets and the timer is armed. It is
                    // disarmed only when Send reports bytes written, so a blocked Send lets ticks
                    // build up.
                    sendTicks = 0;
                    sendTimer.Enabled = true;
                    if (socket.Send(content, 0, len, SocketFlags.None) > 0) //fs.Read(content, 0, bufferSize),为实际长度，
                    {
                        sendTimer.Enabled = false;
                    }
                }
                //发送结束标志
                socket.Send(new byte[8192], 0, 8192, SocketFlags.None);
                State(TransmitState.SendCompleted);
                return true;
            }
            catch
            {
                State(TransmitState.SendError);
                return false;
            }
            finally
            {
                // The socket and the file are closed together, and only when a socket was given.
                if (socket != null)
                {
                    socket.Close();
                    fs.Close();
                }
            }
        }

        //发送文件
        public bool SendFile(string fileNames, string safeFileNames, IPAddress ip, int port)
        {
            // Uses two connections to the same endpoint: SendFileName sends the name and closes,
            // then a second connection carries the content in bufferSize blocks followed by one
            // zero block.
            if (fileNames.Length == 0 || safeFileNames.Length == 0) return false;

            sendTimer.Elapsed += new ElapsedEventHandler(OnSendTimeout);
            sendTimer.AutoReset = true;

            Socket socket = null;
            try
            {
                State(TransmitState.Sending);

                // If the name cannot be delivered, the file is never opened and the send fails
                // with SendError.
                if (!SendFileName(ip, port, Encoding.UTF8.GetBytes(safeFileNames)))
                {
                    State(TransmitState.SendError);
                    return false;
                }

                fs = new FileStream(fileNames, FileMode.Open);
                byte[] content = new byte[bufferSize];
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint point = new IPEndPoint(ip, port);
                socket.Connect(point);
                //发送文件数据
                int len;
                // Each read returns the real length, so only that many bytes are sent. A short
                // final block does not send stale buffer bytes.
                while ((len = fs.Read(content, 0, bufferSize)) != 0)
                {
                    // The timer arming works the same way as in SendAppFile: ticks reset per
                    // block, and the timer is disarmed only after a Send writes bytes.
                    sendTicks = 0;
                    sendTimer.Enabled = true;
                    if (socket.Send(content, 0, len, SocketFlags.None) > 0) //fs.Read(content, 0, bufferSize),为实际长度，
                    {
                        sendTimer.Enabled = false;
                    }
                }
                //发送结束标志
                socket.Send(new byte[bufferSize], 0, bufferSize, SocketFlags.None);
                State(TransmitState.SendCompleted);
                return true;
            }
            catch
            { 
                State(TransmitState.SendError);
                return false;
            }
            finally
            {
                // The file is closed here only when a socket was created, so a failure before the
                // connection leaves fs open.
                if (socket != null)
                {
                    socket.Close();
                    fs.Close();
                }
            }           
        }

        /// <summary>
        /// Runs on every timer tick while a block is being sent. On the sixth tick (sendTicks &gt;
        /// 5) it stops the timer, resets the count and sends "94" to cip on port 5177, using the
        /// same "9"-prefixed form as the loop's error replies.
        /// </summary>
        public void OnSendTimeout(Object source, ElapsedEventArgs e)
        {
            sendTicks++;
            try
            {
                if (sendTicks > 5)
                {
                    sendTimer.Enabled = false;
                    sendTicks = 0;
                    // Exceptions here, such as an unparsable cip, are swallowed so a timer
                    // callback never throws.
                    SendString("94", System.Net.IPAddress.Parse(cip), 5177);
                }
            }
            catch
            {
            }
        }

        //发送文件名
        private bool SendFileName(IPAddress ip, int port, byte[] data)
        {
            // Connects, sends the bytes with one Send call, and reports true if any were written.
            // Any exception returns false, and the socket is closed either way.
            Socket socket = null;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint point = new IPEndPoint(ip, port);
                socket.Connect(point);
                int res = socket.Send(data);
                if (res > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            { 
                if(socket!=null)
                    socket.Close();
            }
        }
    }
}
