/*
 * Opens a new unsettled bill for the current table and saves the pending order lines under it, all
 * in one database transaction. AddConsums builds the bill header from the server time, today's
 * sequence number, the business date and the current shift. It then passes the same SQLite
 * transaction to InsertNewMenu. InsertNewMenu expands set meals into their components, writes
 * order lines through InsertConsum, deducts stock through SetStockInfo and prints kitchen and
 * delivery tickets, all before the commit. These methods share the form's dtConsum table of
 * pending lines, the strCom SQL buffer and several controls, such as btnMemo.Tag and cmbType.
 * ProcessCmdKey maps function keys to these actions, with F9 starting the send.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class AddConsumA : BaseForm
    {
        //送单：新开一张账单（未结账），在同一事务中写入点的菜、减库存并打印厨房单
        private void AddConsums()
        {
            // The number pad is hidden before any check, so it closes even when the send is
            // refused below.
            pnlNum.Visible = false;
            // When SHOW_FLAG is 1 or there are no pending lines, the method warns and returns
            // before reading the database or writing anything.
            if (SHOW_FLAG == 1 || dtConsum.Rows.Count == 0)
            {
                ShowMessge(1, "未发现新增的菜品信息！");
                return;
            }
            // A single server time read feeds the bill ID, the business date, the shift choice,
            // the header time and every line's BuyTime, so they all agree with each other.
            DateTime inTime = gf.GetServerTime();
            // 账单号：当天日期 + 4 位流水号
            string inputID = SqlHelper.ExecuteScalar("SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)=@Day", new GPParameter("@Day", inTime.ToString("yyyyMMdd"))).ToString();
            // The last four characters after the 8-character date are the day's counter. If
            // today's highest ID ends in 0007, the new ID ends in 0008. An empty result string
            // starts the day at 0001. The format pads to at least four digits, and the next read
            // takes exactly four characters after the date.
            inputID = inTime.ToString("yyyyMMdd") + (inputID == "" ? 1 : Convert.ToInt32(inputID.Substring(8, 4)) + 1).ToString("0000");
            // 营业日期：早于最早班次开始时间算前一天；班次：开始时间不晚于现在的最后一个班次，都未开始时取最后一个班次
            string workTime = SqlHelper.ExecuteScalar("SELECT MIN(StartTime) FROM TBOrderList").ToString();
            // StartTime values are read as HHmm numbers. If the earliest start is "0600" and the
            // time now is 02:30, then 230 < 600 and the previous calendar day is used. If
            // TBOrderList has no rows, MIN gives an empty string and the current day is kept.
            workTime = (workTime.Trim() != "" && Convert.ToInt32(inTime.ToString("HHmm")) < Convert.ToInt32(workTime) ? inTime.AddDays(-1) : inTime).ToString("yyyyMMdd");
            // The rows come back in ascending StartTime order, and the loop below relies on that
            // to finish on the latest shift that has already started.
            DataTable dWork = SqlHelper.ExecuteTables("SELECT OrderID,StartTime FROM TBOrderList ORDER BY StartTime");
            // The default is the last shift, or "1" when no shifts exist. It stays in place when
            // every StartTime is later than now.
            string orderID = dWork.Rows.Count > 0 ? dWork.Rows[dWork.Rows.Count - 1]["OrderID"].ToString() : "1";
            foreach (DataRow dr in dWork.Rows)
            {
                // This is an ordinal comparison of zero-padded HHmm strings, so text order matches
                // time order. With shifts at 0600, 1100 and 1700 and a time of 1430, the last
                // match is the 1100 shift.
                if (string.CompareOrdinal(dr["StartTime"].ToString(), inTime.ToString("HHmm")) <= 0)
                {
                    orderID = dr["OrderID"].ToString();
                }
            }
            // The cost total covers every row in dtConsum, whatever its InFlag. For example, 2 ×
            // 12.5 plus 1 × 30 gives 55.
            decimal sumCost = 0;
            foreach (DataRow dr in dtConsum.Rows)
            {
                // Both columns must convert to decimal, or the send stops here with an exception
                // before any write.
                sumCost += Convert.ToDecimal(dr["CPrice"]) * Convert.ToDecimal(dr["Counts"]);
            }
            // The header is written as an open bill: IsSettle is 0 and every payment, discount and
            // end field is zero or empty. ConsumPrice and SumShould both take the raw txtPrice
            // text. An empty guest count becomes "1". btnMemo.Tag must not be null here. InputIDP
            // repeats the new bill ID.
            GPParameter[] ps = {
                new GPParameter("@InputID", inputID), new GPParameter("@CheckInFlag", "0"), new GPParameter("@TableID", id_),
                new GPParameter("@GuestCount", txtMan.Text.Trim() == "" ? "1" : txtMan.Text), new GPParameter("@GuestName", ""),
                new GPParameter("@StrTime", inTime.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@StrWorkTime", workTime),
                new GPParameter("@StrUserID", ParamInfo.USER_ID), new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID),
                new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID), new GPParameter("@StrOrderID", orderID), new GPParameter("@GroupID", ""),
                new GPParameter("@ConsumPrice", txtPrice.Text), new GPParameter("@BaseConsume", "0"), new GPParameter("@Service", "0"),
                new GPParameter("@Rate", "0"), new GPParameter("@SumShould", txtPrice.Text), new GPParameter("@CardDisCount", "0"),
                new GPParameter("@DisCountType", ""), new GPParameter("@DisCountCard", ""), new GPParameter("@PointCard", ""),
                new GPParameter("@PointNum", "0"), new GPParameter("@SuiyiDisCount", "0"), new GPParameter("@DJDisCount", "0"),
                new GPParameter("@ReceivedCard", "0"), new GPParameter("@MenberID", ""), new GPParameter("@CardID", ""),
                new GPParameter("@ReceivedTicket", "0"), new GPParameter("@ReceivedIC", "0"), new GPParameter("@ICCardNO", ""),
                new GPParameter("@ReceivedCredit", "0"), new GPParameter("@CompanyID", ""), new GPParameter("@IsSettle", "0"),
                new GPParameter("@SettleType", "0"), new GPParameter("@ReceivedCash", "0"), new GPParameter("@SumCost", sumCost),
                new GPParameter("@MPrice", "0"), new GPParameter("@Memos", btnMemo.Tag.ToString()), new GPParameter("@EndTime", ""),
                new GPParameter("@EndWorkTime", ""), new GPParameter("@EndUserID", ""), new GPParameter("@EndPlaceID", ""),
                new GPParameter("@EndCounterID", ""), new GPParameter("@EndOrderID", ""), new GPParameter("@Invoice", "0"),
                new GPParameter("@Deposit", "0"), new GPParameter("@FanDate", "1900-01-01"), new GPParameter("@InputIDP", inputID) };
            // The header insert and every line and stock update share this one transaction, so
            // either the whole order is saved or none of it is.
            using (GPConnection conn = new GPConnection())
            using (GPTransaction tran = new GPTransaction(conn))
            {
                try
                {
                    // The header must be inserted first, because the lines written next refer to
                    // the new InputID.
                    SqlHelper.ExecuteNonQuery(tran, GetInserTBCheckInQuery(), ps);
                    // The raw SQLiteTransaction is passed down because the helper methods take
                    // that type. Numbering starts at 0, so the first line gets OrderNo 1. The
                    // returned last number is not used here.
                    InsertNewMenu((System.Data.SQLite.SQLiteTransaction)tran.getTransaction(), inputID, 0, inTime);
                    // Tickets have already been printed inside InsertNewMenu by the time this
                    // commit runs.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception, including one raised while printing inside InsertNewMenu,
                    // undoes the header and all lines. The method then returns before the form is
                    // reset, so the pending lines stay on screen.
                    tran.Rollback();
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            // These resets only run after a successful commit. They clear the memo and price so
            // the next order starts empty.
            btnMemo.Tag = "";
            txtPrice.Text = "0.0";
            // GetConsumMain reloads the form's data after the save, and focus returns to the
            // item-code box for the next entry.
            GetConsumMain();
            txtID.Focus();
            txtID.Select(0, txtID.Text.Length);
        }

        //点单
        private int InsertNewMenu(System.Data.SQLite.SQLiteTransaction dbTrans, string inputID, int orderNum, DateTime inTime)
        {
            // The method works in three stages on a copy of dtConsum. First, set meals (ClassID 2)
            // are written and replaced by their components. Second, for each consuming place, its
            // plain lines are written, stock is deducted and a kitchen ticket is printed. Third,
            // delivery tickets are printed, grouped by printer. It returns the last OrderNo it
            // used, so numbering can continue from there.
            DataTable dtPrt = CreatePrintTable(2);
            DataTable dtPrtNo = CreatePrintTable(2);
            DataRow[] drs;
            DataRow dtNew;
            string state = "";
            try
            {
                // Rows are added to and removed from the copy only, so the form's dtConsum stays
                // as it was.
                DataTable dt_copy = dtConsum.Copy();
                // The set-meal rows are captured once, before the loop. Component rows added later
                // have no ClassID and are never picked up here, and removing a parent from the
                // table does not disturb this array.
                DataRow[] drel = dt_copy.Select("ClassID=2 AND InFlag=1");
                DataTable dt = new DataTable();
                if (drel.Length > 0)
                {
                    for (int i = 0; i < drel.Length; i++)
                    {
                        // Each set-meal parent gets its own OrderNo and its own TBConsumList row,
                        // written before its components are added.
                        orderNum = orderNum + 1;
                        //插入消费表
                        if (drel[i]["BuyFlag"].ToString().Trim() == "3")
                        {
                            InsertConsum(dbTrans, drel[i], inputID, orderNum, inTime, 0, ParamInfo.ISDIRECTLY);
                        }
                        else
                        {
                            InsertConsum(dbTrans, drel[i], inputID, orderNum, inTime, 1, ParamInfo.ISDIRECTLY);
                        }


                        //套餐解码
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,";
                        strCom += "C.UnitName0 UnitName ";
                        strCom += "FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID ";
                        strCom += "INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE ";
                        // The parent's MenuID is put into the SQL as a literal. This query runs
                        // through SqlHelper without dbTrans, so it reads menu data outside the
                        // open transaction.
                        strCom += "A.MenuID=" + drel[i]["MenuID"].ToString() + "";
                        dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            // Each component row copies the parent's buy flag, memo, InFlag and
                            // OrderNo. This lets it pass the InFlag=1 filters below and print
                            // under the parent's order number.
                            dtNew = dt_copy.NewRow();
                            dtNew["MenuID"] = dt.Rows[j]["SubMenuID"].ToString();
                            dtNew["MenuName"] = dt.Rows[j]["MenuName"].ToString();
                            dtNew["PlaceID"] = dt.Rows[j]["PlaceID"].ToString();
                            dtNew["IsStock"] = dt.Rows[j]["IsStock"].ToString();
                            dtNew["BuyFlagName"] = drel[i]["BuyFlagName"].ToString();
                            dtNew["BuyFlag"] = drel[i]["BuyFlag"].ToString();
                            dtNew["Memos"] = drel[i]["Memos"].ToString();
                            dtNew["UnitName"] = dt.Rows[j]["UnitName"].ToString();
                            // MenuType "1" marks a component. The next stage skips the
                            // TBConsumList insert for it, but still deducts its stock and prints
                            // it.
                            dtNew["MenuType"] = "1";
                            dtNew["InFlag"] = drel[i]["InFlag"].ToString();
                            // The quantity scales with the parent. A component of 2 per set, with
                            // 3 sets ordered, gives Counts 6.
                            dtNew["Counts"] = Convert.ToDecimal(dt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(drel[i]["Counts"].ToString());
                            dtNew["OrderNo"] = drel[i]["OrderNo"].ToString();
                            dt_copy.Rows.Add(dtNew);
                        }
                        // The parent is removed after its components are added. Tickets and stock
                        // deductions therefore list the components, not the set itself.
                        dt_copy.Rows.Remove(drel[i]);
                    }
                }

                //打印
                strCom = "SELECT PlaceID,Print0 FROM TBPlace WHERE IsConsume=1";
                // Only places flagged IsConsume=1 get a kitchen pass. Pending rows whose PlaceID
                // matches none of these places are neither written nor deducted in this stage.
                DataTable dtPlace = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                for (int n = 0; n < dtPlace.Rows.Count; n++)
                {
                    // A fresh ticket table is made for each place, so rows from one place never
                    // appear on another place's ticket.
                    dtPrt = CreatePrintTable(2);
                    // The filter matches the full PlaceID string exactly. A row whose PlaceID
                    // holds a comma list matches only a place whose ID is that same string.
                    drs = dt_copy.Select("PlaceID='" + dtPlace.Rows[n]["PlaceID"].ToString() + "' AND InFlag=1");
                    for (int m = 0; m < drs.Length; m++)
                    {
                        //入库
                        if (drs[m]["MenuType"].ToString().Trim() == "0")
                        {
                            //插入消费表
                            orderNum = orderNum + 1;
                            // Only plain items (MenuType "0") are inserted at this point. Set-meal
                            // parents were written in the first stage, and components have no line
                            // of their own.
                            if (drs[m]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, drs[m], inputID, orderNum, inTime, 0, ParamInfo.ISDIRECTLY);
                            }
                            else
                            {
                                InsertConsum(dbTrans, drs[m], inputID, orderNum, inTime, 1, ParamInfo.ISDIRECTLY);
                            }
                        }

                        //售卖库存
                        string s_placeid = "";
                        // A comma-separated PlaceID means the item belongs to several places. Its
                        // stock is then deducted at the current terminal's place,
                        // ParamInfo.PLACE_ID.
                        if (drs[m]["PlaceID"].ToString().IndexOf(',') > -1)
                        {
                            s_placeid = ParamInfo.PLACE_ID;
                        }
                        else
                        {
                            s_placeid = drs[m]["PlaceID"].ToString();
                        }
                        // With IsStock "1", SetStockInfo deducts the item's own stock and its
                        // stocked ingredients. With any other value, only the ingredients are
                        // deducted.
                        if (drs[m]["IsStock"].ToString() == "1")
                        {
                            SetStockInfo(dbTrans, drs[m]["MenuID"].ToString(), Convert.ToDecimal(drs[m]["Counts"].ToString()), 1, 1, s_placeid);
                        }
                        else
                        {
                            SetStockInfo(dbTrans, drs[m]["MenuID"].ToString(), Convert.ToDecimal(drs[m]["Counts"].ToString()), 1, 0, s_placeid);
                        }

                        //打印
                        dtNew = dtPrt.NewRow();
                        // The plain order type prints the name alone. Any other type adds its
                        // label, as in "Name<label>".
                        if (drs[m]["BuyFlagName"].ToString().Trim() == "点单")
                        {
                            dtNew["NM"] = drs[m]["MenuName"].ToString();
                        }
                        else
                        {
                            dtNew["NM"] = drs[m]["MenuName"].ToString() + "<" + drs[m]["BuyFlagName"].ToString() + ">";
                        }
                        // The quantity is printed with one decimal and the unit, so Counts 2 with
                        // unit "份" prints as "2.0/份".
                        dtNew["NUM"] = Convert.ToDecimal(drs[m]["Counts"].ToString()).ToString("0.0") + "/" + drs[m]["UnitName"].ToString();
                        dtNew["MSG"] = drs[m]["Memos"].ToString();
                        dtNew["ORD"] = drs[m]["OrderNo"].ToString();
                        dtPrt.Rows.Add(dtNew);
                    }

                    // A ticket is only printed when this place has at least one new row.
                    if (drs.Length > 0)
                    {
                        string Prt = "";
                        // A comma-list place ID prints to "". An empty Print0 or "不打印" suppresses
                        // the ticket. "本地打印" also maps to "". Any other value is used as the
                        // printer name.
                        if (dtPlace.Rows[n]["PlaceID"].ToString().IndexOf(',') > -1)
                        {
                            Prt = "";
                        }
                        else
                        {
                            if (dtPlace.Rows[n]["Print0"].ToString().Trim() == "")
                            {
                                Prt = "不打印";
                            }
                            else if (dtPlace.Rows[n]["Print0"].ToString().Trim() == "不打印")
                            {
                                Prt = "不打印";
                            }
                            else if (dtPlace.Rows[n]["Print0"].ToString().Trim() == "本地打印")
                            {
                                Prt = "";
                            }
                            else
                            {
                                Prt = dtPlace.Rows[n]["Print0"].ToString().Trim();
                            }
                        }
                        if (Prt != "不打印")
                        {
                            // PRINTTYPE1 "0" prints all rows on one ticket. Any other value prints
                            // one ticket per row. Each ticket is printed PRINTPAGE1 times. With 3
                            // rows and PRINTPAGE1 "2", that gives 2 tickets in the first mode and
                            // 6 in the second.
                            if (ParamInfo.PRINTTYPE1 == "0")
                            {
                                for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE1); i++)
                                {
                                    // PRINTNUMTYPE "0" titles the ticket with the table text. Any
                                    // other value uses the bill ID after its 8-character date,
                                    // such as "0008".
                                    if (ParamInfo.PRINTNUMTYPE == "0")
                                    {
                                        PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", cmbType.Text,
                                                           btnMemo.Tag.ToString(), Prt, dtPrt, inputID);
                                    }
                                    else
                                    {
                                        PrintAddConsmumTag("点菜单 (" + inputID.Substring(8) + ")", cmbType.Text,
                                                                                   btnMemo.Tag.ToString(), Prt, dtPrt, inputID);

                                    }
                                }
                            }
                            else
                            {
                                for (int k = 0; k < dtPrt.Rows.Count; k++)
                                {
                                    // A DataRow can belong to only one DataTable. Each row is
                                    // therefore copied column by column into a new one-row table
                                    // of the same layout.
                                    dtPrtNo = CreatePrintTable(2);
                                    dtNew = dtPrtNo.NewRow();
                                    for (int j = 0; j < dtPrt.Columns.Count; j++)
                                    {
                                        dtNew[j] = dtPrt.Rows[k][j];
                                    }
                                    dtPrtNo.Rows.Add(dtNew);
                                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE1); i++)
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", cmbType.Text,
                                                               btnMemo.Tag.ToString(), Prt, dtPrtNo, inputID);
                                        }
                                        else
                                        {
                                            PrintAddConsmumTag("点菜单 (" + inputID.Substring(8) + ")", cmbType.Text,
                                                                                       btnMemo.Tag.ToString(), Prt, dtPrtNo, inputID);

                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                //传菜单
                strCom = "";
                // Only consuming places linked to a delivery point are included. The ORDER BY on
                // the printer keeps places that share a printer next to each other, and the
                // grouping below depends on that.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0 FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID ";
                strCom += "WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtPlace = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                // An empty state means no group has started yet. The first row always opens a
                // group.
                state = "";
                dtPrt = CreatePrintTable(2);

                // Rows are grouped by printer. While the printer matches state, rows build up in
                // dtPrt. When it changes, the finished group is printed and a new one starts. For
                // example, places A and B on P1 and C on P2 give one P1 ticket with A and B, then
                // a P2 ticket after the loop.
                for (int n = 0; n < dtPlace.Rows.Count; n++)
                {
                    if (state == dtPlace.Rows[n]["Print0"].ToString().Trim() || state == "")
                    {
                        state = dtPlace.Rows[n]["Print0"].ToString().Trim();
                        // This select keeps only rows still waiting to be sent (InFlag=1), so the
                        // delivery ticket lists just the new rows of the place from the copy.
                        drs = dt_copy.Select("PlaceID='" + dtPlace.Rows[n]["PlaceID"].ToString() + "' AND InFlag=1");
                        for (int m = 0; m < drs.Length; m++)
                        {
                            dtNew = dtPrt.NewRow();
                            // Delivery labels come from BuyFlag, not BuyFlagName. "1" prints the
                            // plain name, "6" adds <外卖>, and every other flag adds <赠送>.
                            if (drs[m]["BuyFlag"].ToString().Trim() == "1")
                            {
                                dtNew["NM"] = drs[m]["MenuName"].ToString();
                            }
                            else if (drs[m]["BuyFlag"].ToString().Trim() == "6")
                            {
                                dtNew["NM"] = drs[m]["MenuName"].ToString() + "<外卖>";
                            }
                            else
                            {
                                dtNew["NM"] = drs[m]["MenuName"].ToString() + "<赠送>";
                            }
                            dtNew["NUM"] = Convert.ToDecimal(drs[m]["Counts"].ToString()).ToString("0.0") + "/" + drs[m]["UnitName"].ToString();
                            dtNew["MSG"] = drs[m]["Memos"].ToString();
                            dtNew["ORD"] = drs[m]["OrderNo"].ToString();
                            dtPrt.Rows.Add(dtNew);

                        }
                    }
                    else
                    {

                        // The previous group is printed only if it collected rows. A group of
                        // places with no new lines prints nothing.
                        if (dtPrt.Rows.Count > 0)
                        {
                            if (ParamInfo.PRINTNUMTYPE == "0")
                            {
                                PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", btnMemo.Tag.ToString(), state,
                                                       dtPrt, inputID);
                            }
                            else
                            {
                                PrintAddConsmumTag("传菜单 (" + inputID.Substring(8) + ")", "即起", btnMemo.Tag.ToString(), state,
                                                                        dtPrt, inputID);

                            }
                        }
                        // The new group starts with an empty table and the current row's printer,
                        // then takes this place's rows, the same way as the branch above.
                        dtPrt = CreatePrintTable(2);

                        state = dtPlace.Rows[n]["Print0"].ToString().Trim();
                        drs = dt_copy.Select("PlaceID='" + dtPlace.Rows[n]["PlaceID"].ToString() + "' AND InFlag=1");
                        for (int i = 0; i < drs.Length; i++)
                        {
                            dtNew = dtPrt.NewRow();
                            if (drs[i]["BuyFlag"].ToString().Trim() == "1")
                            {
                                dtNew["NM"] = drs[i]["MenuName"].ToString();
                            }
                            else if (drs[i]["BuyFlag"].ToString().Trim() == "6")
                            {
                                dtNew["NM"] = drs[i]["MenuName"].ToString() + "<外卖>";
                            }
                            else
                            {
                                dtNew["NM"] = drs[i]["MenuName"].ToString() + "<赠送>";
                            }
                            dtNew["NUM"] = Convert.ToDecimal(drs[i]["Counts"].ToString()).ToString("0.0") + "/" + drs[i]["UnitName"].ToString();
                            dtNew["MSG"] = drs[i]["Memos"].ToString();
                            dtNew["ORD"] = drs[i]["OrderNo"].ToString();
                            dtPrt.Rows.Add(dtNew);
                        }
                    }
                }

                // The loop only prints a group when the printer changes, so the last group is
                // printed here.
                if (dtPrt.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", btnMemo.Tag.ToString(), state,
                                               dtPrt, inputID);
                    }
                    else
                    {
                        PrintAddConsmumTag("传菜单 (" + inputID.Substring(8) + ")", "即起", btnMemo.Tag.ToString(), state,
                                                                dtPrt, inputID);

                    }

                }

                // The return value is the highest OrderNo assigned so far, counting both set-meal
                // parents and plain items.
                return orderNum;

            }
            catch (Exception ex)
            {
                // The exception is rethrown, so the caller's catch rolls back the whole
                // transaction.
                throw ex;
            }
        }
        //领料
        private int InsertNewMenu1(System.Data.SQLite.SQLiteTransaction dbTrans, string inputID, int orderNum, DateTime inTime, decimal price)
        {
            // Issues materials using the same set-meal expansion as InsertNewMenu. It then goes
            // through the whole copy in row order, not place by place. It writes plain items,
            // deducts stock and builds a single ticket that shows the consumption total passed in
            // as price. It returns the last OrderNo used.
            DataTable dtPrt = CreatePrintTable(2);
            DataTable dtPrtNo = CreatePrintTable(2);
            try
            {
                DataRow dtNew;
                DataTable dt_copy = dtConsum.Copy();
                // The set-meal rows are captured before any are removed, for the same reason as in
                // InsertNewMenu.
                DataRow[] drel = dt_copy.Select("ClassID=2 AND InFlag=1");
                DataTable dt = new DataTable();
                if (drel.Length > 0)
                {
                    for (int i = 0; i < drel.Length; i++)
                    {
                        orderNum = orderNum + 1;
                        //插入消费表
                        if (drel[i]["BuyFlag"].ToString().Trim() == "3")
                        {
                            InsertConsum(dbTrans, drel[i], inputID, orderNum, inTime, 0, ParamInfo.ISDIRECTLY);
                        }
                        else
                        {
                            InsertConsum(dbTrans, drel[i], inputID, orderNum, inTime, 1, ParamInfo.ISDIRECTLY);
                        }


                        //套餐解码
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,";
                        strCom += "C.UnitName0 UnitName ";
                        strCom += "FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID ";
                        strCom += "INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE ";
                        strCom += "A.MenuID=" + drel[i]["MenuID"].ToString() + "";
                        dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            dtNew = dt_copy.NewRow();
                            dtNew["MenuID"] = dt.Rows[j]["SubMenuID"].ToString();
                            dtNew["MenuName"] = dt.Rows[j]["MenuName"].ToString();
                            dtNew["PlaceID"] = dt.Rows[j]["PlaceID"].ToString();
                            dtNew["IsStock"] = dt.Rows[j]["IsStock"].ToString();
                            dtNew["BuyFlagName"] = drel[i]["BuyFlagName"].ToString();
                            dtNew["BuyFlag"] = drel[i]["BuyFlag"].ToString();
                            dtNew["Memos"] = drel[i]["Memos"].ToString();
                            dtNew["UnitName"] = dt.Rows[j]["UnitName"].ToString();
                            dtNew["MenuType"] = "1";
                            dtNew["InFlag"] = drel[i]["InFlag"].ToString();
                            dtNew["Counts"] = Convert.ToDecimal(dt.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(drel[i]["Counts"].ToString());
                            dtNew["OrderNo"] = drel[i]["OrderNo"].ToString();
                            dt_copy.Rows.Add(dtNew);
                        }
                        // Removing the parent shifts the later rows, but the row-by-row loop below
                        // only starts once expansion is finished.
                        dt_copy.Rows.Remove(drel[i]);
                    }

                }

                //入库
                for (int m = 0; m < dt_copy.Rows.Count; m++)
                {
                    // Only rows with InFlag "1" are processed. Component rows copy InFlag from
                    // their parent, so they pass whenever the set did.
                    if (dt_copy.Rows[m]["InFlag"].ToString().Trim() != "1")
                    {
                        continue;
                    }
                    // As in InsertNewMenu, only MenuType "0" rows get a TBConsumList line here.
                    if (dt_copy.Rows[m]["MenuType"].ToString().Trim() == "0")
                    {
                        //插入消费表
                        orderNum = orderNum + 1;
                        if (dt_copy.Rows[m]["BuyFlag"].ToString().Trim() == "3")
                        {
                            InsertConsum(dbTrans, dt_copy.Rows[m], inputID, orderNum, inTime, 0, ParamInfo.ISDIRECTLY);
                        }
                        else
                        {
                            InsertConsum(dbTrans, dt_copy.Rows[m], inputID, orderNum, inTime, 1, ParamInfo.ISDIRECTLY);
                        }
                    }

                    //售卖库存
                    if (dt_copy.Rows[m]["IsStock"].ToString() == "1")
                    {
                        // The row's PlaceID is passed as it is, with no comma-list substitution.
                        // SetStockInfo works out the place for each ingredient on its own.
                        SetStockInfo(dbTrans, dt_copy.Rows[m]["MenuID"].ToString(), Convert.ToDecimal(dt_copy.Rows[m]["Counts"].ToString()), 1, 1, dt_copy.Rows[m]["PlaceID"].ToString());
                    }
                    else
                    {
                        SetStockInfo(dbTrans, dt_copy.Rows[m]["MenuID"].ToString(), Convert.ToDecimal(dt_copy.Rows[m]["Counts"].ToString()), 1, 0, dt_copy.Rows[m]["PlaceID"].ToString());
                    }

                    //打印
                    dtNew = dtPrt.NewRow();
                    // This compares BuyFlagName without trimming, unlike the kitchen-ticket code.
                    if (dt_copy.Rows[m]["BuyFlagName"].ToString() == "点单")
                    {
                        dtNew["NM"] = dt_copy.Rows[m]["MenuName"].ToString();
                    }
                    else
                    {
                        dtNew["NM"] = dt_copy.Rows[m]["MenuName"].ToString() + "<" + dt_copy.Rows[m]["BuyFlagName"].ToString() + ">";
                    }
                    dtNew["NUM"] = Convert.ToDecimal(dt_copy.Rows[m]["Counts"].ToString()).ToString("0.0") + "/" + dt_copy.Rows[m]["UnitName"].ToString();
                    dtNew["MSG"] = dt_copy.Rows[m]["Memos"].ToString();
                    dtNew["ORD"] = dt_copy.Rows[m]["OrderNo"].ToString();
                    dtPrt.Rows.Add(dtNew);

                }
                // One ticket is always printed, even when no row qualified, to printer "".
                // PRINTTYPE1 and PRINTPAGE1 are not used here. The total prints with one decimal,
                // so 128.5 prints as "128.5".
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    PrintAddConsmumTag("领菜单 (" + txtTable.Text.Trim() + ")\r\n消费总额：" + price.ToString("0.0") + "", cmbType.Text,
                                       btnMemo.Tag.ToString(), "", dtPrt, inputID);


                }
                else
                {
                    PrintAddConsmumTag("领菜单 (" + inputID.Substring(8) + ")\r\n消费总额：" + price.ToString("0.0") + "", cmbType.Text,
                                       btnMemo.Tag.ToString(), "", dtPrt, inputID);

                }

                // The caller receives the last OrderNo used.
                return orderNum;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Works out a price multiplier, then inserts one TBConsumList row for dr inside the
        /// caller's transaction. A discount is looked up only when isDicount is "0". In every other
        /// case the multiplier stays 1.
        /// </summary>
        private void InsertConsum(System.Data.SQLite.SQLiteTransaction dbTrans,
                                  DataRow dr,
                                  string inputID,
                                  int orderNum, DateTime inTime, int countFlag, string isDicount)
        {
            try
            {
                //折扣
                decimal discount = 1;
                if (isDicount == "0")
                {
                    // If several default discount types exist, only the first row returned is
                    // used. If none exist, the multiplier stays 1.
                    strCom = "SELECT * FROM TBDiscountType WHERE UseYn=0 AND IsDefault='1'";
                    DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dt.Rows.Count > 0)
                    {
                        // DiscountFlag "0" applies the discount every day. "1" applies it when the
                        // column named after today's English weekday (DayOfWeek.ToString(), such
                        // as "Monday") holds "1". Any other flag applies it when the current yyMM
                        // lies between StrDate and EndDate.
                        if (dt.Rows[0]["DiscountFlag"].ToString() == "0")
                        {
                            strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID="
                            + dt.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                            DataTable dt1 = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                            if (dt1.Rows.Count > 0)
                            {
                                // The rate is looked up for the row's ClassID. If that class has
                                // no range row, the multiplier stays 1.
                                discount = Convert.ToDecimal(dt1.Rows[0]["DiscountValue"]);
                            }
                        }
                        else if (dt.Rows[0]["DiscountFlag"].ToString() == "1")
                        {
                            if (dt.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "1")
                            {
                                strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID="
                                  + dt.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                                DataTable dt1 = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                if (dt1.Rows.Count > 0)
                                {
                                    discount = Convert.ToDecimal(dt1.Rows[0]["DiscountValue"]);
                                }
                            }
                        }
                        else
                        {
                            // These checks use DateTime.Now from the local clock, not the server
                            // time passed in as inTime. The yyMM values are compared as integers,
                            // which orders months correctly within one century.
                            if (Convert.ToInt32(dt.Rows[0]["StrDate"]) <= Convert.ToInt32(DateTime.Now.ToString("yyMM")) && Convert.ToInt32(dt.Rows[0]["EndDate"]) >= Convert.ToInt32(DateTime.Now.ToString("yyMM")))
                            {
                                strCom = "SELECT DiscountValue FROM TBDiscountRange WHERE DiscountID="
                                  + dt.Rows[0]["DiscountID"].ToString() + " AND ClassID=" + dr["ClassID"].ToString();
                                DataTable dt1 = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                if (dt1.Rows.Count > 0)
                                {
                                    // The multiplier only changes SPrice below. CPrice and MPrice
                                    // are stored as they are.
                                    discount = Convert.ToDecimal(dt1.Rows[0]["DiscountValue"]);
                                }
                            }
                        }
                    }
                }

                //插入消费表
                System.Data.SQLite.SQLiteParameter[] paravalue = {new System.Data.SQLite.SQLiteParameter("@InputID", inputID),
				                    new System.Data.SQLite.SQLiteParameter("@OrderNo", orderNum),
				                    new System.Data.SQLite.SQLiteParameter("@MenuID",dr["MenuID"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@SPrice",Convert.ToDecimal(dr["SPrice"].ToString()) * discount),
                                    new System.Data.SQLite.SQLiteParameter("@CPrice", dr["CPrice"].ToString()),
				                    new System.Data.SQLite.SQLiteParameter("@MPrice",dr["MPrice"].ToString()),          
                                    new System.Data.SQLite.SQLiteParameter("@Rate",dr["Rate"].ToString()),                    
                                    new System.Data.SQLite.SQLiteParameter("@BuyTime",inTime.ToString("yyyy-MM-dd HH:mm:ss")),
				                    new System.Data.SQLite.SQLiteParameter("@BuyFlag", dr["BuyFlag"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@TargetID", dr["TargetID"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@BuyType", cmbType.SelectedValue.ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@Counts", dr["Counts"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@CountFlag", countFlag),
                                    new System.Data.SQLite.SQLiteParameter("@States",
                                    dr["States"].ToString() == "已点" ? "1" : dr["States"].ToString() == "入厨" ? "2" : dr["States"].ToString() == "出品" ? "3" : dr["States"].ToString() == "上菜" ? "4" : "1"),
                                    new System.Data.SQLite.SQLiteParameter("@InUser",
								     ParamInfo.USER_ID),
                                    new System.Data.SQLite.SQLiteParameter("@TerminalID", "0"),
                                    new System.Data.SQLite.SQLiteParameter("@Memos", dr["Memos"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@PlaceID", dr["PlaceID"].ToString().Split(',').Length > 1 ? ParamInfo.PLACE_ID : dr["PlaceID"].ToString().Split(',')[0]),
                                    new System.Data.SQLite.SQLiteParameter("@MenuType", dr["MenuType"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@UnitID", dr["UnitID"].ToString()),
                                    new System.Data.SQLite.SQLiteParameter("@ClassID", dr["ClassID"].ToString())};
                // The parameters above are derived as follows. SPrice is the row price times the
                // multiplier, so 40 × 0.8 gives 32. States maps 已点, 入厨, 出品 and 上菜 to 1–4, and any
                // other text to 1. A comma-list PlaceID becomes the terminal's place. BuyType
                // comes from cmbType's selected value. The column list here must stay in the same
                // order as the VALUES list.
                strCom = "INSERT INTO TBConsumList ";
                strCom += "(InputID,";
                strCom += "OrderNo,";
                strCom += "MenuID,";
                strCom += "SPrice,";
                strCom += "CPrice,";
                strCom += "MPrice,";
                strCom += "Rate,";
                strCom += "BuyTime,";
                strCom += "BuyFlag,";
                strCom += "TargetID,";
                strCom += "BuyType,";
                strCom += "Counts,";
                strCom += "CountFlag,";
                strCom += "States,";
                strCom += "InUser,";
                strCom += "TerminalID,";
                strCom += "Memos,";
                strCom += "PlaceID,";
                strCom += "MenuType,";
                strCom += "UnitID,";
                strCom += "ClassID)";
                strCom += "VALUES";
                strCom += "(@InputID,";
                strCom += "@OrderNo,";
                strCom += "@MenuID,";
                strCom += "@SPrice,";
                strCom += "@CPrice,";
                strCom += "@MPrice,";
                strCom += "@Rate,";
                strCom += "@BuyTime,";
                strCom += "@BuyFlag,";
                strCom += "@TargetID,";
                strCom += "@BuyType,";
                strCom += "@Counts,";
                strCom += "@CountFlag,";
                strCom += "@States,";
                strCom += "@InUser,";
                strCom += "@TerminalID,";
                strCom += "@Memos,";
                strCom += "@PlaceID,";
                strCom += "@MenuType,";
                strCom += "@UnitID,";
                strCom += "@ClassID)";
                // The insert runs on dbTrans, so it is undone with everything else if a later step
                // throws.
                SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom, paravalue);
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }



        //售卖库存

        private void SetStockInfo(System.Data.SQLite.SQLiteTransaction dbTrans, string menuID, decimal count, int flag, int isStock, string placeId)
        {
            // Deducts stock in two parts. If isStock is 1, the item's own TBPlaceGoods row at
            // placeId is reduced. Then each stocked ingredient listed in TBMenuGoods is reduced at
            // its own place. The flag multiplies the amount, and callers here pass 1.
            try
            {
                //售卖库存
                System.Data.SQLite.SQLiteParameter[] paravalue;
                if (isStock == 1)
                {
                    paravalue = new System.Data.SQLite.SQLiteParameter[3];
                    paravalue[0] = new System.Data.SQLite.SQLiteParameter("@PlaceID", placeId);
                    paravalue[1] = new System.Data.SQLite.SQLiteParameter("@MenuID", menuID);
                    // The amount is count × flag formatted to two decimals, so 1.5 gives "1.50".
                    // Subtraction happens in SQL. If no TBPlaceGoods row matches, nothing changes.
                    paravalue[2] = new System.Data.SQLite.SQLiteParameter("@Stock", Convert.ToDecimal(count * flag).ToString("0.00"));
                    strCom = "UPDATE TBPlaceGoods SET Stock=Stock-@Stock WHERE PlaceID=@PlaceID AND MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom, paravalue);
                }
                //成本库存
                strCom = "SELECT GoodsID,Nums,(SELECT IsStock FROM TBMenuList WHERE MenuID=GoodsID) IsStock,(SELECT PlaceID FROM TBMenuList WHERE MenuID=GoodsID) PlaceID FROM TBMenuGoods WHERE MenuID=" + menuID;
                // MenuID is put into the SQL as a literal. The subselects bring in each
                // ingredient's IsStock and PlaceID from TBMenuList.
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Ingredients not marked as stocked are skipped.
                    if (dt.Rows[i]["IsStock"].ToString() == "1")
                    {
                        // An ingredient assigned to several places is deducted at the terminal's
                        // place. Otherwise its single place is used. This overwrites the placeId
                        // parameter, which the item deduction above has already used.
                        string[] str_placeid = dt.Rows[i]["PlaceID"].ToString().Split(',');
                        if (str_placeid.Length > 1)
                        {
                            placeId = ParamInfo.PLACE_ID;
                        }
                        else
                        {
                            placeId = str_placeid[0];
                        }

                        paravalue = new System.Data.SQLite.SQLiteParameter[3];
                        paravalue[0] = new System.Data.SQLite.SQLiteParameter("@PlaceID", placeId);
                        paravalue[1] = new System.Data.SQLite.SQLiteParameter("@MenuID", dt.Rows[i]["GoodsID"].ToString());
                        // The amount is the recipe quantity × count × flag. At 0.2 per portion and
                        // 3 portions, "0.60" is subtracted.
                        paravalue[2] = new System.Data.SQLite.SQLiteParameter("@Stock", Convert.ToDecimal(Convert.ToDecimal(dt.Rows[i]["Nums"].ToString()) * count * flag).ToString("0.00"));
                        strCom = "UPDATE TBPlaceGoods SET Stock=Stock-@Stock WHERE PlaceID=@PlaceID AND MenuID=@MenuID";
                        SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom, paravalue);
                    }
                }

            }
            catch(Exception ex)
            {
                throw ex;
            }

        }
        private void tvClass_AfterExpand(object sender, TreeViewEventArgs e)
        {

        }
        /// <summary>
        /// Each handled key returns true so it is not processed further. F2 focuses the item code,
        /// F3 the quantity, F4 runs CheckAddConsum, F5 reads the scale, F9 sends the order and Esc
        /// cancels. F6–F8 and every other key go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F2:
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Length);
                    return true;
                case Keys.F3:
                    txtNum.Focus();
                    txtNum.Select(0, txtNum.Text.Length);
                    return true;
                case Keys.F4:
                    CheckAddConsum();
                    return true;
                case Keys.F5:
                    // A scale port of "0" means no scale is set up. The method returns false
                    // without calling the base handler.
                    if (ParamInfo.CHENG_PORT == "0")
                    {
                        MessageBox.Show("未发现电子秤，请到正确设定电子秤的端口号");
                        return false;
                    }

                    // The button is disabled while the weighing dialog is open. Both outcomes
                    // restore its text and enable it again.
                    btnZhong.Text = "正在获取重量中..";
                    btnZhong.Enabled = false;
                    ChengZhong chengzhong = new ChengZhong();
                    if (chengzhong.ShowDialog() == DialogResult.OK)
                    {
                        // Only a dialog result of OK copies the stored weight into the quantity
                        // box.
                        txtNum.Text = ParamInfo.ZHONG_LIANG;
                        btnZhong.Text = "秤重(F6)";
                        btnZhong.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show("电子秤重量获取失败！");
                        btnZhong.Text = "秤重(F6)";
                        btnZhong.Enabled = true;
                    }
                    return true;
                case Keys.F9:
                    AddConsums();
                    return true;
                case Keys.Escape:
                    // The Cancel result is set before Close, so whoever opened the dialog sees it
                    // as cancelled.
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return true;
                // These keys break out to the base handler, so they get normal processing.
                case Keys.F6:
                    break;
                case Keys.F7:
                    break;
                case Keys.F8:
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The form closes without setting DialogResult in this handler.
            Close();
        }


    }
}
