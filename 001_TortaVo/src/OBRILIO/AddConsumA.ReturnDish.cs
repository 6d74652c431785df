/*
 * Handles the consumption grid of a table order: returning dishes already stored, editing rows
 * that exist only in memory, reprinting the list, and small focus and mouse-state chores. A return
 * opens the AddMemoS dialog. Then, inside one SQLite transaction, it adjusts check-in totals,
 * order lines and stock through gf, InsertConsum and SetStockInfo, prints return slips for each
 * place in TBPlace, reloads dtConsum and commits. Every path through cMenu_ItemClicked that does
 * not leave early ends by recoloring the rows and recomputing txtPrice from dtConsum's Price
 * column. The handlers treat gvConsum's selected row and CurrentRow as the same row, which
 * gvConsum_RowContextMenuStripNeeded arranges on right-click.
 */
using System;

using System.Windows.Forms;
using TortaVo.Common.Controls;

using System.Web; 
using Newtonsoft.Json;
using System.Net.Sockets;

using TortaVo.Common.Function;
using System.Data.SQLite;
using System.Data.Common;
using System.Data;

using TortaVo.Common;


namespace TortaVo.OBRILIO
{
    public partial class AddConsumA : BaseForm
    {
        /// <summary>
        /// Context-menu handler for gvConsum. Rows with InFlag "0" go through the return flow,
        /// whichever menu item was clicked. Rows with InFlag "1" are changed only in dtConsum,
        /// according to the clicked item's Tag.
        /// </summary>
        private void cMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // With nothing selected it leaves at once, without even recomputing the total.
            if (gvConsum.SelectedRows.Count == 0)
                return;
            if (gvConsum.SelectedRows[0].Cells["InFlag"].Value.ToString() == "0")
            {
                // The dialog receives the row's current Counts, and the amount to return is read
                // afterwards from ParamInfo.BACK_NUM. Cancelling skips everything except the total
                // recount at the end.
                if (new AddMemoS("1", gvConsum.SelectedRows[0].Cells["Counts"].Value.ToString()).ShowDialog() == DialogResult.OK)
                {
                    using (SQLiteConnection conn = SqlHelper.GetConnection())
                    {
                        conn.Open();
                        // All updates, inserts and stock moves share this transaction, so a throw
                        // anywhere rolls back the whole return. Commit is the last step of the
                        // try.
                        using (SQLiteTransaction trans = conn.BeginTransaction())
                        {
                            try
                            {
                                decimal MenuPrice;
                                // There are two strategies. When PRINTNUMTYPE is "0" or the
                                // check-in row shows the settled text, the original line is
                                // flagged, new offsetting lines are inserted and slips are
                                // printed. Otherwise the stored line is shrunk or deleted
                                // directly, and nothing is printed.
                                if (ParamInfo.PRINTNUMTYPE == "0" || gvMain.CurrentRow.Cells["IsSettle"].Value.ToString() == "已结账")
                                {
                                    // MenuPrice is the menu's list price, and SPrice is the price
                                    // the line was sold at. Their difference times BACK_NUM is the
                                    // discount being taken back.
                                    MenuPrice = gf.GetMenuPrice(gvConsum.CurrentRow.Cells["MenuID"].Value.ToString());
                                    // Worked example: MenuPrice 30, SPrice 24 and BACK_NUM 2 lower
                                    // CardDisCount by 12, SumShould and ConsumPrice by 60, and
                                    // ReceivedCash by 48.
                                    strCom = "UPDATE TBCheckIn SET CardDisCount=CardDisCount-" + Convert.ToDecimal((MenuPrice - Convert.ToDecimal(gvConsum.CurrentRow.Cells["SPrice"].Value.ToString())) * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + ",SumShould=SumShould-" + Convert.ToDecimal(MenuPrice * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + ", ConsumPrice=ConsumPrice-" + Convert.ToDecimal(MenuPrice * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + ", ReceivedCash=ReceivedCash-" + Convert.ToDecimal(Convert.ToDecimal(gvConsum.CurrentRow.Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + " WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "'";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                    // The table's running Amount falls by the list-price value,
                                    // matching SumShould above. id_ is compared with TableID.
                                    strCom = "UPDATE TBTableList SET Amount=Amount-" + Convert.ToDecimal(MenuPrice * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + " WHERE TableID='" + id_ + "'";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                    // New lines are numbered after the current highest OrderNo.
                                    // Every InsertConsum below increments maxordernum first, so
                                    // each line gets a distinct number, and ctime stamps them all
                                    // with one server time.
                                    int maxordernum = gf.GetMaxOrderNum(gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                    DateTime ctime = gf.GetServerTime();
                                    // tabletmp has dtConsum's schema and starts with a string copy
                                    // of the clicked row. It collects the lines to be stocked and
                                    // printed for each place.
                                    DataTable tabletmp = dtConsum.Clone();
                                    DataRow newrow = tabletmp.NewRow();
                                    for (int i = 0; i < dtConsum.Columns.Count; i++)
                                    {
                                        newrow[i] = dtConsum.Rows[gvConsum.CurrentRow.Index][i].ToString();
                                    }
                                    tabletmp.Rows.Add(newrow);
                                    decimal backnum = Convert.ToDecimal(ParamInfo.BACK_NUM);
                                    decimal counts = Convert.ToDecimal(gvConsum.CurrentRow.Cells["Counts"].Value);
                                    // For ClassID "2" rows the parent line is voided here.
                                    // tabletmp is then refilled with the parent's components from
                                    // TBMenuCompose.
                                    if (gvConsum.CurrentRow.Cells["ClassID"].Value.ToString() == "2")
                                    {
                                        // The original line is flagged 12, not deleted. The
                                        // inserts that follow record the returned part with factor
                                        // -1 and, when only part is returned, the remaining part
                                        // with factor 1.
                                        strCom = "UPDATE TBConsumList SET BuyFlag=12 WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "' AND OrderNo=" +
                                            gvConsum.CurrentRow.Cells["OrderNo"].Value.ToString();
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                        maxordernum += 1;
                                        // These assignments change the dtConsum row itself, and
                                        // InsertConsum is then handed that row. The order of
                                        // assignments and calls therefore decides what each insert
                                        // receives.
                                        dtConsum.Rows[gvConsum.CurrentRow.Index]["BuyFlag"] = "2";
                                        dtConsum.Rows[gvConsum.CurrentRow.Index]["SPrice"] = MenuPrice;
                                        InsertConsum(trans, dtConsum.Rows[gvConsum.CurrentRow.Index], gvMain.CurrentRow.Cells["InputID"].Value.ToString(), maxordernum, ctime, -1, "0");
                                        // Example: Counts 3 with BACK_NUM 1 inserts a flag-2 line,
                                        // then sets Counts to "2" and inserts a flag-1 line.
                                        // Returning all 3 skips the second insert.
                                        if (counts != backnum)
                                        {
                                            dtConsum.Rows[gvConsum.CurrentRow.Index]["Counts"] = Convert.ToDecimal(counts - backnum).ToString();
                                            dtConsum.Rows[gvConsum.CurrentRow.Index]["BuyFlag"] = "1";
                                            maxordernum += 1;
                                            InsertConsum(trans, dtConsum.Rows[gvConsum.CurrentRow.Index], gvMain.CurrentRow.Cells["InputID"].Value.ToString(), maxordernum, ctime, 1, "0");
                                        }

                                        // Each component found here adds one stock and print line.
                                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.MenuID=" +
                                gvConsum.CurrentRow.Cells["MenuID"].Value.ToString();
                                        DataTable dtTmp = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                        for (int j = 0; j < dtTmp.Rows.Count; j++)
                                        {
                                            newrow = tabletmp.NewRow();
                                            newrow["MenuID"] = dtTmp.Rows[j]["SubMenuID"].ToString();
                                            newrow["MenuName"] = dtTmp.Rows[j]["MenuName"].ToString();
                                            newrow["PlaceID"] = dtTmp.Rows[j]["PlaceID"].ToString();
                                            newrow["IsStock"] = dtTmp.Rows[j]["IsStock"].ToString();
                                            newrow["BuyFlagName"] = "退单";
                                            newrow["Memos"] = gvConsum.CurrentRow.Cells["Memos"].Value.ToString();
                                            newrow["UnitName"] = dtTmp.Rows[j]["UnitName"].ToString();
                                            // MenuType "1" keeps component rows out of the
                                            // order-line rewrite in the place loop, which acts
                                            // only on MenuType "0".
                                            newrow["MenuType"] = "1";
                                            newrow["InFlag"] = gvConsum.CurrentRow.Cells["InFlag"].Value.ToString();
                                            // Component quantity scales with the returned count: 2
                                            // per dish with BACK_NUM 3 gives 6.
                                            newrow["Counts"] = Convert.ToDecimal(dtTmp.Rows[j]["Nums"].ToString()) * backnum;
                                            tabletmp.Rows.Add(newrow);
                                        }

                                        // Drops the copied parent so only the components are
                                        // stocked and printed. The parent's own lines were already
                                        // written above.
                                        tabletmp.Rows.RemoveAt(0);
                                    }
                                    // For other items tabletmp still holds just the copied row.
                                    // For a ClassID "2" dish without components it is empty, and
                                    // no stock or print step runs.
                                    if (tabletmp.Rows.Count > 0)
                                    {
                                        DataTable dtPlace = CreatePrintTable(2);
                                        DataTable dd = CreatePrintTable(2);
                                        string tprintername = "";
                                        // Only places with IsConsume=1 are visited. A row whose
                                        // PlaceID matches none of them is neither rewritten,
                                        // stocked nor printed.
                                        strCom = "SELECT PlaceID,Print0 FROM TBPlace WHERE IsConsume=1";
                                        DataTable dtTmp = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                        for (int i = 0; i < dtTmp.Rows.Count; i++)
                                        {
                                            // A fresh print table for each place, so each slip
                                            // lists only that place's lines.
                                            dtPlace = CreatePrintTable(2);
                                            // This is an exact text match on PlaceID. A row
                                            // holding several comma-separated ids is found only by
                                            // a TBPlace row with that same text.
                                            DataRow[] da = tabletmp.Select("PlaceID='" + dtTmp.Rows[i]["PlaceID"].ToString() + "'");
                                            for (int j = 0; j < da.Length; j++)
                                            {
                                                // Items outside ClassID "2" get their order-line
                                                // rewrite here: the same flag-12, insert -1,
                                                // insert-remainder sequence, continuing maxordernum.
                                                if (da[j]["MenuType"].ToString().Trim() == "0")
                                                {
                                                    counts = Convert.ToDecimal(da[j]["Counts"].ToString());
                                                    backnum = Convert.ToDecimal(ParamInfo.BACK_NUM);
                                                    strCom = "UPDATE TBConsumList SET BuyFlag=12 WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "' AND OrderNo=" +
                                    da[j]["OrderNo"].ToString();
                                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                                    maxordernum += 1;
                                                    da[j]["BuyFlag"] = "2";
                                                    // MenuPrice belongs to the clicked row, which is the
                                                    // only MenuType "0" row tabletmp can hold.
                                                    da[j]["SPrice"] = MenuPrice;
                                                    InsertConsum(trans, da[j], gvMain.CurrentRow.Cells["InputID"].Value.ToString(), maxordernum, ctime, -1, "0");
                                                    if (counts != backnum)
                                                    {
                                                        da[j]["Counts"] = Convert.ToDecimal(counts - backnum).ToString();
                                                        da[j]["BuyFlag"] = "1";
                                                        maxordernum += 1;
                                                        InsertConsum(trans, da[j], gvMain.CurrentRow.Cells["InputID"].Value.ToString(), maxordernum, ctime, 1, "0");
                                                        // Resets Counts to the returned amount so the stock
                                                        // move and the slip use BACK_NUM rather than the
                                                        // remainder. When everything is returned, Counts
                                                        // already equals it.
                                                        da[j]["Counts"] = backnum;
                                                    }
                                                }

                                                string placeidtmp = "";
                                                // A row spread over several places draws stock from
                                                // ParamInfo.PLACE_ID instead.
                                                if (da[j]["PlaceID"].ToString().IndexOf(',') > -1)
                                                {
                                                    placeidtmp = ParamInfo.PLACE_ID;
                                                }
                                                else
                                                {
                                                    placeidtmp = da[j]["PlaceID"].ToString();
                                                }
                                                // The quantity and the -1 are identical in both
                                                // calls. Only the flag passed to SetStockInfo
                                                // differs, taken from IsStock "1".
                                                if (da[j]["IsStock"].ToString() == "1")
                                                {

                                                    SetStockInfo(trans, da[j]["MenuID"].ToString(), Convert.ToDecimal(da[j]["Counts"].ToString()), -1, 1, placeidtmp);
                                                }
                                                else
                                                {
                                                    SetStockInfo(trans, da[j]["MenuID"].ToString(), Convert.ToDecimal(da[j]["Counts"].ToString()), -1, 0, placeidtmp);
                                                }

                                                DataRow newRow1 = dtPlace.NewRow();
                                                // Each slip line carries the name tagged as a
                                                // return, the quantity to one decimal plus the unit
                                                // (2 becomes "2.0/" and the unit name), and the
                                                // row's memo. ORD is fixed at "0".
                                                newRow1["NM"] = da[j]["MenuName"].ToString() + "<退单>";
                                                newRow1["NUM"] = Convert.ToDecimal(da[j]["Counts"].ToString()).ToString("0.0") + "/" + da[j]["UnitName"].ToString();
                                                newRow1["MSG"] = da[j]["Memos"].ToString();
                                                newRow1["ORD"] = "0";
                                                dtPlace.Rows.Add(newRow1);

                                            }

                                            if (da.Length > 0)
                                            {
                                                // Printer choice: a multi-place id or the
                                                // local-print value yields an empty printer name. An
                                                // empty Print0 or the no-print value skips printing.
                                                // Any other value is used as the printer name.
                                                if (dtTmp.Rows[i]["PlaceID"].ToString().IndexOf(',') > -1)
                                                {
                                                    tprintername = "";
                                                }
                                                else
                                                {
                                                    if (dtTmp.Rows[i]["Print0"].ToString().Trim() == "")
                                                    {
                                                        tprintername = "不打印";
                                                    }
                                                    else if (dtTmp.Rows[i]["Print0"].ToString().Trim() == "不打印")
                                                    {
                                                        tprintername = "不打印";
                                                    }
                                                    else if (dtTmp.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                                                    {
                                                        tprintername = "";
                                                    }
                                                    else
                                                    {
                                                        tprintername = dtTmp.Rows[i]["Print0"].ToString().Trim();
                                                    }
                                                }

                                                if (tprintername != "不打印")
                                                {
                                                    // With PRINTTYPE1 "0" the whole slip prints
                                                    // PRINTPAGE1 times. Any other value prints each line
                                                    // as its own one-line slip, PRINTPAGE1 copies each,
                                                    // so 3 lines and 2 pages give 6 prints.
                                                    if (ParamInfo.PRINTTYPE1 == "0")
                                                    {
                                                        for (int k = 0; k < Convert.ToInt32(ParamInfo.PRINTPAGE1); k++)
                                                        {
                                                            // btnMemo.Tag carries the memo chosen through
                                                            // btnMemo_Click.
                                                            PrintAddConsmumTag("退菜单 (" + txtTable.Text.Trim() + ")", cmbType.Text, btnMemo.Tag.ToString(), tprintername, dtPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                                        }
                                                    }
                                                    else
                                                    {
                                                        for (int i1 = 0; i1 < dtPlace.Rows.Count; i1++)
                                                        {
                                                            // dd is recreated for each line so each print holds
                                                            // exactly one row. Values are copied by column
                                                            // index, relying on both tables coming from
                                                            // CreatePrintTable(2).
                                                            dd = CreatePrintTable(2);
                                                            DataRow newRow = dd.NewRow();

                                                            for (int j1 = 0; j1 < dtPlace.Columns.Count; j1++)
                                                            {
                                                                newRow[j1] = dtPlace.Rows[i1][j1];
                                                            }
                                                            dd.Rows.Add(newRow);
                                                            for (int k = 0; k < Convert.ToInt32(ParamInfo.PRINTPAGE1); k++)
                                                            {
                                                                PrintAddConsmumTag("退菜单 (" + txtTable.Text.Trim() + ")", cmbType.Text, btnMemo.Tag.ToString(), tprintername, dd, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Direct path: rereads the stored line so the composition
                                    // check and the stock moves use database values, not the
                                    // grid's.
                                    strCom = "SELECT A.MenuID MenuID,A.Counts Counts,A.MenuType MenuType,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName FROM TBConsumList A LEFT JOIN TBMenuList AS B ON A.MenuID = B.MenuID LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "' AND A.OrderNo=" +
                                        gvConsum.CurrentRow.Cells["OrderNo"].Value.ToString();
                                    DataTable dtTmp = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                    // If the line is not found, it returns without committing,
                                    // leaving the transaction to be disposed by its using block,
                                    // and skips the total recount.
                                    if (dtTmp.Rows.Count == 0)
                                        return;
                                    // MenuType "1" marks a composed line. Each component's stock
                                    // moves by Nums times BACK_NUM.
                                    if (dtTmp.Rows[0]["MenuType"].ToString() == "1")
                                    {
                                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.MenuID=" +
                                        dtTmp.Rows[0]["MenuID"].ToString();
                                        DataTable dtTmp1 = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                                        for (int i = 0; i < dtTmp1.Rows.Count; i++)
                                        {
                                            string placeidtmp = "";
                                            // Split(',').Length > 1 means the PlaceID contains a
                                            // comma. Otherwise element 0 is the whole PlaceID.
                                            if (dtTmp1.Rows[i]["PlaceID"].ToString().Split(',').Length > 1)
                                            {
                                                placeidtmp = ParamInfo.PLACE_ID;
                                            }
                                            else
                                            {
                                                placeidtmp = dtTmp1.Rows[i]["PlaceID"].ToString().Split(',')[0];
                                            }
                                            if (dtTmp1.Rows[i]["IsStock"].ToString() == "1")
                                            {
                                                SetStockInfo(trans, dtTmp1.Rows[i]["SubMenuID"].ToString(), Convert.ToDecimal(dtTmp1.Rows[i]["Nums"].ToString()) * Convert.ToDecimal(ParamInfo.BACK_NUM), -1, 1, placeidtmp);
                                            }
                                            else
                                            {
                                                SetStockInfo(trans, dtTmp1.Rows[i]["SubMenuID"].ToString(), Convert.ToDecimal(dtTmp1.Rows[i]["Nums"].ToString()) * Convert.ToDecimal(ParamInfo.BACK_NUM), -1, 0, placeidtmp);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        string placeidtmp = "";
                                        // "placeID" differs from the selected column only in case.
                                        // DataTable name lookup falls back to a case-insensitive
                                        // match, so it resolves to PlaceID.
                                        if (dtTmp.Rows[0]["placeID"].ToString().Split(',').Length > 1)
                                        {
                                            placeidtmp = ParamInfo.PLACE_ID;
                                        }
                                        else
                                        {
                                            placeidtmp = dtTmp.Rows[0]["placeID"].ToString().Split(',')[0];
                                        }
                                        if (dtTmp.Rows[0]["IsStock"].ToString() == "1")
                                        {
                                            SetStockInfo(trans, dtTmp.Rows[0]["MenuID"].ToString(), Convert.ToDecimal(ParamInfo.BACK_NUM), -1, 1, placeidtmp);
                                        }
                                        else
                                        {
                                            SetStockInfo(trans, dtTmp.Rows[0]["MenuID"].ToString(), Convert.ToDecimal(ParamInfo.BACK_NUM), -1, 0, placeidtmp);
                                        }
                                    }

                                    // Returning the whole quantity deletes the line. Otherwise
                                    // Counts is lowered, so Counts 5 with BACK_NUM 2 leaves 3.
                                    if (Convert.ToDecimal(ParamInfo.BACK_NUM.Trim()) == Convert.ToDecimal(gvConsum.CurrentRow.Cells["Counts"].Value.ToString().Trim()))
                                    {
                                        strCom = "DELETE FROM TBConsumList WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "' AND OrderNo=" +
                                                gvConsum.CurrentRow.Cells["OrderNo"].Value.ToString();
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                    }
                                    else
                                    {
                                        strCom = "UPDATE TBConsumList SET Counts=Counts-" + ParamInfo.BACK_NUM + " WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "' AND OrderNo=" +
                                                gvConsum.CurrentRow.Cells["OrderNo"].Value.ToString();
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                    }
                                    // Only ConsumPrice changes on this path, by the sold price
                                    // SPrice times BACK_NUM. SumShould, CardDisCount, ReceivedCash
                                    // and the table Amount stay as they are.
                                    strCom = "UPDATE TBCheckIn SET ConsumPrice=ConsumPrice-" + Convert.ToDecimal(Convert.ToDecimal(gvConsum.CurrentRow.Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(ParamInfo.BACK_NUM)).ToString() + " WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "'";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strCom);
                                }
                                // Reloads the grid data before committing. If any of these calls
                                // throws, the whole return is still rolled back.
                                GetConsumMain();
                                CreateConsumTable();
                                gvConsum.DataSource = dtConsum;
                                trans.Commit();
                            }
                            catch (Exception ex)
                            {
                                // Rollback undoes every statement issued through trans. The user
                                // sees only the exception text.
                                trans.Rollback();
                                MessageBox.Show(ex.Message);
                            }
                        }
                    }
                }
            }
            else if (gvConsum.SelectedRows[0].Cells["InFlag"].Value.ToString() == "1")
            {
                // For rows not yet stored, the clicked item's Tag picks the action: "1" deletes,
                // "2" gifts, "3" marks as takeout. Nothing touches the database.
                if (e.ClickedItem.Tag.ToString() == "1")
                {
                    if (ShowMessge(1, "您确定要删除此菜品吗？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Removes by grid index, so grid rows and dtConsum rows must be in the
                        // same order.
                        dtConsum.Rows.RemoveAt(gvConsum.SelectedRows[0].Index);
                    }
                }
                else if (e.ClickedItem.Tag.ToString() == "2")
                {
                    // The row is already a gift, so it leaves without the total recount.
                    if (dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"].ToString() == "赠送")
                        return;
                    if (ShowMessge(1, "您确定要赠送此菜品吗？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlag"] = "3";
                        dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"] = "赠送";
                        // Price 0 takes the gifted line out of the total computed below.
                        dtConsum.Rows[gvConsum.SelectedRows[0].Index]["Price"] = "0";
                    }
                }
                else if (e.ClickedItem.Tag.ToString() == "3")
                {
                    if (dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"].ToString() == "外卖")
                        return;
                    // Takeout asks for no confirmation and leaves Price unchanged.
                    dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlag"] = "6";
                    dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"] = "外卖";
                }
            }

            //加法运算求合--
            decimal SumConsumPrice = new decimal(0);
            // Colors follow BuyFlag: 1 or 5 black, 3 or 6 blue, anything else red. Index i
            // addresses both gvConsum.Rows and dtConsum.Rows, so both must share one order.
            for (int i = 0; i < dtConsum.Rows.Count; i++)
            {
                if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "1" || dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "5")
                {
                    gvConsum.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                }
                else if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "3" || dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "6")
                {
                    gvConsum.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Blue;
                }
                else
                {
                    gvConsum.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                }
                // Example: prices 12.5, 8 and a gifted 0 give "20.5". An empty or non-numeric
                // Price throws, and no catch surrounds this loop.
                SumConsumPrice += Convert.ToDecimal(dtConsum.Rows[i]["Price"].ToString());
            }
            txtPrice.Text = SumConsumPrice.ToString("0.0");

            // Any KEXIAN value other than "0" also sends the total to the customer display.
            if (ParamInfo.KEXIAN != "0")
            {
                disliay.DispiayType = CustomerDispiayType.Total;
                disliay.DisplayData(txtPrice.Text);
            }
        }



        

        /// <summary>
        /// On right-click, moves CurrentCell to the clicked row, keeping the current column or else
        /// the first displayed one, and selects that row. This keeps CurrentRow and SelectedRows[0]
        /// in cMenu_ItemClicked pointing at the same row.
        /// </summary>
        private void gvConsum_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            gvConsum.CurrentCell = gvConsum.Rows[e.RowIndex].Cells[gvConsum.CurrentCell != null ? gvConsum.CurrentCell.ColumnIndex : gvConsum.FirstDisplayedScrollingColumnIndex];
            gvConsum.Rows[e.RowIndex].Selected = true;
        }
        private void gvConsum_MouseMove(object sender, MouseEventArgs e)
        {
            // The grid's MouseMove sets cMenuFlag to 0, and CellMouseMove sets it to 1.
            cMenuFlag = 0;
        }
        private void gvConsum_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            cMenuFlag = 1;
        }

        private void gvConsum_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A press on the column header row (RowIndex -1) clears cMenuFlag.
            if (e.RowIndex == -1)
            {
                cMenuFlag = 0;
            }
        }

        private void gvConsum_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking here closes the quantity panel and returns focus to txtID.
            pnlNum.Visible = false;
            txtID.Focus();
        }

        private void gvList_MouseClick(object sender, MouseEventArgs e)
        {
            pnlNum.Visible = false;
            txtID.Focus();
        }

        private void groupBox1_Click(object sender, EventArgs e)
        {
            pnlNum.Visible = false;
            txtID.Focus();
        }

        private void txtNumP_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Enter (char 13) confirms. With btnAdd.Tag "1" the quantity must be non-empty and
                // above zero, and non-numeric text makes Convert.ToDecimal throw into the catch.
                // Otherwise Enter only closes the panel.
                if (e.KeyChar == 13)
                {
                    if (btnAdd.Tag.ToString() == "1")
                    {
                        if (txtNumP.Text.Trim() == "")
                        {
                            ShowMessge(1, "请正确输入要增加的商品数量！");
                            txtNumP.Focus();
                            txtNumP.Select(0, txtNumP.Text.Length);
                            return;
                        }
                        if (Convert.ToDecimal(txtNumP.Text) <= 0)
                        {
                            ShowMessge(1, "请正确输入要增加的商品数量！");
                            txtNumP.Focus();
                            txtNumP.Select(0, txtNumP.Text.Length);
                            return;
                        }
                        // Runs only after both checks pass. The panel then closes and txtID's text
                        // is selected for the next entry.
                        AddConsum();

                    }
                    pnlNum.Visible = false;
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Length);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnMemo_Click(object sender, EventArgs e)
        {
            try
            {
                // On OK, ParamInfo.ADD_MEMO is kept in btnMemo.Tag, which both print paths pass to
                // PrintAddConsmumTag.
                if (new AddMemoS("0", "0").ShowDialog() == DialogResult.OK)
                {
                    btnMemo.Tag=ParamInfo.ADD_MEMO;
                }
                txtID.Focus();
                txtID.Select(0, txtID.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // With an empty order nothing is printed.
                if (dtConsum.Rows.Count == 0)
                    return;
                DataTable dtPlace = CreatePrintTable(2);
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    DataRow newRow = dtPlace.NewRow();
                    // Lines with the ordered label print the name alone. Others get their
                    // BuyFlagName in angle brackets, and ORD carries the real OrderNo.
                    if (dtConsum.Rows[i]["BuyFlagName"].ToString() == "点单")
                    {
                        newRow["NM"] = dtConsum.Rows[i]["MenuName"].ToString();
                    }
                    else
                    {
                        newRow["NM"] = dtConsum.Rows[i]["MenuName"].ToString() + "<" + dtConsum.Rows[i]["BuyFlagName"].ToString() + ">";
                    }
                    newRow["NUM"] = Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()).ToString("0.0") + "/" + dtConsum.Rows[i]["UnitName"].ToString();
                    newRow["MSG"] = dtConsum.Rows[i]["Memos"].ToString();
                    newRow["ORD"] = dtConsum.Rows[i]["OrderNo"].ToString();
                    dtPlace.Rows.Add(newRow);
                }
                // Prints the whole list once, with an empty type, printer name and input id.
                PrintAddConsmumTag("顾客消费明细 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(), "", dtPlace, "");
                txtID.Focus();
                txtID.Select(0, txtID.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnAddConsum_Click(object sender, EventArgs e)
        {
            AddConsums();
        }

        
    }
}
