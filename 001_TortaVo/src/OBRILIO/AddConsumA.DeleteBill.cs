/*
 * Deletes the bill selected in gvMain inside a transaction the caller supplies. It first reverses
 * stock for each consumed dish, expanding set menus into their component dishes, and then either
 * archives and voids a settled bill or simply removes an unsettled one. For a settled bill it also
 * lowers the table amount, undoes member point and card movements, stores those movements in
 * memberReversal for the caller to send, and prints return slips per kitchen place and delivery
 * slips per delivery printer. Every step rereads the bill's InputID from gvMain.CurrentRow, so
 * that row must stay selected for the whole call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using TortaVo.Common.Function;
using System.Data.SQLite;
using TortaVo.Common.Controls;
using System.Drawing;
namespace TortaVo.OBRILIO
{
    public partial class AddConsumA : BaseForm
    {
        #region 删除订单明细****************************************
        // The member reversal for the server, sent by the caller once dbTrans has committed.
        private string memberReversal = "";

        /// <summary>
        /// Writes to stock, consumption, check-in, table, member and card tables go through
        /// dbTrans, while the SELECTs run through SqlHelper without it. memberReversal is filled
        /// only on the settled path and only for non-zero changes, so the caller reads it after
        /// this method returns. Any exception is rethrown to the caller, which owns dbTrans.
        /// </summary>
        private void DeleteCheckInfo(SQLiteTransaction dbTrans)
        {
            try
            {
                // Cleared first so a value left by an earlier call is never sent again; it stays
                // empty for unsettled bills and for settled bills with no point or card change.
                memberReversal = "";
                //删除指定账单账务数据
                strCom = "SELECT A.MenuID MenuID,A.Counts Counts,A.MenuType MenuType,B.MenuName0 MenuName," +
                         "B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName " +
                         "FROM TBConsumList A LEFT JOIN TBMenuList AS B ON A.MenuID = B.MenuID " +
                         "LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.InputID='" +
                         gvMain.CurrentRow.Cells["InputID"].Value.ToString()
                         + "' AND (A.BuyFlag=1 OR A.BuyFlag=3 OR A.BuyFlag=5 OR A.BuyFlag=6) ";
                // LEFT JOINs keep a consumption row even when its menu or unit row is missing;
                // MenuName, PlaceID, IsStock and UnitName then come back as DBNull and read as
                // empty strings below. Only rows whose BuyFlag is 1, 3, 5 or 6 are selected.
                DataTable dtData = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                // dtDataCopy becomes the print list. It starts as the consumption rows, gets one
                // row appended per set-menu component below, and later loses its set-menu rows
                // before printing.
                DataTable dtDataCopy = dtData.Copy();
                DataRow drNew;
                string strPlaceID;
                for (int i = 0; i < dtData.Rows.Count; i++)
                {
                    // A MenuType of "1" is handled as a set menu: stock is adjusted for its
                    // components from TBMenuCompose rather than for the set row itself.
                    if (dtData.Rows[i]["MenuType"].ToString() == "1")
                    {//删除套菜库存
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName," +
                                 "B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName " +
                                 "FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID " +
                                 "INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.MenuID="
                                 + dtData.Rows[i]["MenuID"].ToString();
                        // INNER JOINs drop any component whose menu or unit row is missing, so
                        // such a component gets no stock call and no print row.
                        DataTable dtMenuCom = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                        for (int p = 0; p < dtMenuCom.Rows.Count; p++)
                        {
                            strPlaceID = "";
                            // A PlaceID listing several places falls back to ParamInfo.PLACE_ID;
                            // for example "2,5" uses PLACE_ID, "3" uses "3", and an empty PlaceID
                            // splits into one empty element and yields "".
                            if (dtMenuCom.Rows[p]["PlaceID"].ToString().Split(',').Length > 1)
                            {
                                strPlaceID = ParamInfo.PLACE_ID;
                            }
                            else
                            {
                                strPlaceID = dtMenuCom.Rows[p]["PlaceID"].ToString().Split(',')[0];
                            }

                            // Both branches pass the same -1 and place; only the fourth argument
                            // follows IsStock, 1 when IsStock is "1" and 0 otherwise.
                            if (dtMenuCom.Rows[p]["IsStock"].ToString() == "1")
                            {
                                // The component quantity is Nums times the set's Counts; a
                                // component with Nums 2 on a set ordered 3 times gives 6.
                                SetStockInfo(dbTrans, dtMenuCom.Rows[p]["SubMenuID"].ToString(),
                                    Convert.ToDecimal(dtMenuCom.Rows[p]["Nums"].ToString()) * Convert.ToDecimal(dtData.Rows[i]["Counts"].ToString()),
                                    -1, 1, strPlaceID);
                            }
                            else
                            {
                                SetStockInfo(dbTrans, dtMenuCom.Rows[p]["SubMenuID"].ToString(),
                                     Convert.ToDecimal(dtMenuCom.Rows[p]["Nums"].ToString()) * Convert.ToDecimal(dtData.Rows[i]["Counts"].ToString()),
                                    -1, 0, strPlaceID);
                            }

                            // The component row keeps its original PlaceID text rather than
                            // strPlaceID, so printing later matches it to places by that exact
                            // string. MenuType is left unset, so the later MenuType='1' filter
                            // keeps these rows.
                            drNew = dtDataCopy.NewRow();
                            drNew["MenuID"] = dtMenuCom.Rows[p]["SubMenuID"].ToString();
                            drNew["MenuName"] = dtMenuCom.Rows[p]["MenuName"].ToString();
                            drNew["PlaceID"] = dtMenuCom.Rows[p]["PlaceID"].ToString();
                            drNew["UnitName"] = dtMenuCom.Rows[p]["UnitName"].ToString();
                            drNew["Counts"] = Convert.ToDecimal(dtMenuCom.Rows[p]["Nums"].ToString()) * Convert.ToDecimal(dtData.Rows[i]["Counts"].ToString());
                            dtDataCopy.Rows.Add(drNew);
                        }
                    }
                    else
                    {//删除单品库存
                        strPlaceID = "";
                        // Single dishes use the same place rule as components. DataTable column
                        // lookup falls back to a case-insensitive match, so "placeID" reads the
                        // PlaceID column.
                        if (dtData.Rows[i]["placeID"].ToString().Split(',').Length > 1)
                        {
                            strPlaceID = ParamInfo.PLACE_ID;
                        }
                        else
                        {
                            strPlaceID = dtData.Rows[i]["placeID"].ToString().Split(',')[0];
                        }
                        // As with components, only the fourth argument differs, following IsStock;
                        // the quantity is the row's Counts.
                        if (dtData.Rows[i]["IsStock"].ToString() == "1")
                        {
                            SetStockInfo(dbTrans, dtData.Rows[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtData.Rows[i]["Counts"].ToString())
                                , -1, 1, strPlaceID);
                        }
                        else
                        {
                            SetStockInfo(dbTrans, dtData.Rows[i]["MenuID"].ToString(),
                                Convert.ToDecimal(dtData.Rows[i]["Counts"].ToString())
                                , -1, 0, strPlaceID);
                        }
                    }
                }

                // Only a bill whose IsSettle cell reads exactly 已结账 takes the archive, reversal
                // and printing path; any other text falls to the plain delete at the end.
                if (gvMain.CurrentRow.Cells["IsSettle"].Value.ToString() == "已结账")
                {
                    //存储已结账订单账务历史
                    DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, "SELECT * FROM TBConsumList WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "'");
                    // Every consumption row of the bill is archived, including BuyFlag values
                    // excluded from the stock query above.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // SPrice is refetched from gf.GetMenuPrice, ZPrice keeps the row's stored
                        // SPrice, and BuyTime is rewritten as yyyy-MM-dd HH:mm:ss. SettleType is
                        // fixed at "3", matching the value written to TBCheckIn below.
                        SQLiteParameter[] SqlData ={
										   new SQLiteParameter("@InputID",dt.Rows[i]["InputID"].ToString()),
										   new SQLiteParameter("@OrderNo",dt.Rows[i]["OrderNo"].ToString()),
										   new SQLiteParameter("@MenuID",dt.Rows[i]["MenuID"].ToString()),
										   new SQLiteParameter("@SPrice",gf.GetMenuPrice(dt.Rows[i]["MenuID"].ToString())),
										   new SQLiteParameter("@ZPrice",dt.Rows[i]["SPrice"].ToString()),
										   new SQLiteParameter("@CPrice",dt.Rows[i]["CPrice"].ToString()),
										   new SQLiteParameter("@MPrice",dt.Rows[i]["MPrice"].ToString()),
										   new SQLiteParameter("@Rate",dt.Rows[i]["Rate"].ToString()),
										   new SQLiteParameter("@BuyTime",Convert.ToDateTime(dt.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")),
										   new SQLiteParameter("@BuyFlag",dt.Rows[i]["BuyFlag"].ToString()),
										   new SQLiteParameter("@TargetID",dt.Rows[i]["TargetID"].ToString()),
										   new SQLiteParameter("@BuyType",dt.Rows[i]["BuyType"].ToString()),
										   new SQLiteParameter("@Counts",dt.Rows[i]["Counts"].ToString()),
										   new SQLiteParameter("@CountFlag",dt.Rows[i]["CountFlag"].ToString()),
										   new SQLiteParameter("@InUser",dt.Rows[i]["InUser"].ToString()),
										   new SQLiteParameter("@TerminalID",dt.Rows[i]["TerminalID"].ToString()),
										   new SQLiteParameter("@Memos",dt.Rows[i]["Memos"].ToString()),
										   new SQLiteParameter("@PlaceID",dt.Rows[i]["PlaceID"].ToString()),
										   new SQLiteParameter("@MenuType",dt.Rows[i]["MenuType"].ToString()),
										   new SQLiteParameter("@UnitID",dt.Rows[i]["UnitID"].ToString()),
										   new SQLiteParameter("@ClassID",dt.Rows[i]["ClassID"].ToString()),
										   new SQLiteParameter("@SettleType","3"),
										   new SQLiteParameter("@MenuName",dt.Rows[i]["MenuName"].ToString())
										};
                        // The insert text comes from GetInsertTBEndConsumList and is run once per
                        // row within dbTrans.
                        SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, GetInsertTBEndConsumList(), SqlData);
                    }
                    // The delete must follow the archive loop, because the loop reads these rows
                    // from the database before they are removed.
                    strCom = "DELETE FROM TBConsumList WHERE InputID=@InputID";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                        new SQLiteParameter[] { new SQLiteParameter("@InputID", gvMain.CurrentRow.Cells["InputID"].Value.ToString()) });
                    // The check-in row is kept rather than deleted; it is marked settled with
                    // ReceivedCash 0 and SettleType 3.
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, "UPDATE TBCheckIn SET IsSettle=1,ReceivedCash=0,SettleType=3 WHERE InputID=@InputID",
                        new SQLiteParameter[] { new SQLiteParameter("@InputID", gvMain.CurrentRow.Cells["InputID"].Value.ToString()) });
                    // The table's Amount drops by the bill's ConsumPrice from the grid; id_ is
                    // bound as the TableID.
                    strCom = "UPDATE TBTableList SET Amount=Amount-@ConsumPrice WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                        new SQLiteParameter[] {
                            new SQLiteParameter("@ConsumPrice", gvMain.CurrentRow.Cells["ConsumPrice"].Value.ToString()),
                            new SQLiteParameter("@TableID", id_) });
                    //退积分和卡消费
                    decimal decPoint = 0, decCard = 0;
                    // Read outside dbTrans; Rows[0] expects the check-in row to exist. The
                    // PointNum and ReceivedCard it supplies are not changed by the update above.
                    DataTable dtblCheckIn = SqlHelper.ExecuteTables(CommandType.Text, "select * from TBCheckIn  WHERE InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString() + "'");
                    // PointNum is compared as trimmed text, so only an exact "0" skips it. Points
                    // earned by the bill are taken back; PointNum 10 subtracts 10 from Point and
                    // sets decPoint to -10.
                    if (dtblCheckIn.Rows[0]["PointNum"].ToString().Trim() != "0")
                    {//消费积分
                        strCom = "UPDATE TBMenberInfo SET Point=Point-@PointNum,States='U' WHERE MenberID=@MenberID";
                        SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                            new SQLiteParameter[] {
                                new SQLiteParameter("@PointNum", dtblCheckIn.Rows[0]["PointNum"].ToString().Trim()),
                                new SQLiteParameter("@MenberID", dtblCheckIn.Rows[0]["MenberID"].ToString().Trim()) });
                        decPoint = Convert.ToDecimal(dtblCheckIn.Rows[0]["PointNum"].ToString().Trim()) * -1;
                    }
                    if (dtblCheckIn.Rows[0]["ReceivedCard"].ToString().Trim() != "0")
                    {//消费卡
                        // The flag must be read here, before the delete further down removes the
                        // Flag 3 and Flag 5 card rows for this bill.
                        object objFlag = SqlHelper.ExecuteScalar(CommandType.Text, "select Flag from TBCardBusiness where  InputID='" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Trim() + "' AND (Flag=3 or Flag = 5)");
                        // Flag 3 returns ReceivedCard to the member's Amount and counts it in
                        // decCard; any other flag returns it to Point instead.
                        if (objFlag.ToString() == "3")
                        {//储值消费
                            strCom = "UPDATE TBMenberInfo SET Amount=Amount+@ReceivedCard,States='U' WHERE MenberID=@MenberID";
                            decCard = Convert.ToDecimal(dtblCheckIn.Rows[0]["ReceivedCard"].ToString().Trim());
                        }
                        else
                        {
                            strCom = "UPDATE TBMenberInfo SET Point=Point+@ReceivedCard,States='U' WHERE MenberID=@MenberID";
                            // Adds to any point reversal above; PointNum 10 with ReceivedCard 25
                            // under a non-3 flag gives decPoint -10 + 25 = 15 and decCard 0.
                            decPoint += Convert.ToDecimal(dtblCheckIn.Rows[0]["ReceivedCard"].ToString().Trim());
                        }
                        SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                            new SQLiteParameter[] {
                                new SQLiteParameter("@ReceivedCard", dtblCheckIn.Rows[0]["ReceivedCard"].ToString().Trim()),
                                new SQLiteParameter("@MenberID", dtblCheckIn.Rows[0]["MenberID"].ToString().Trim()) });
                    }
                    // Removes the card movements for this bill after their amounts have been
                    // returned to the member.
                    strCom = "DELETE FROM TBCardBusiness WHERE InputID=@InputID AND (Flag=3 or Flag = 5)";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                        new SQLiteParameter[] { new SQLiteParameter("@InputID", gvMain.CurrentRow.Cells["InputID"].Value.ToString().Trim()) });
                    //上传服务端
                    if (decPoint != 0 || decCard != 0)
                    {
                        // The server is told only about non-zero changes, after the commit. The
                        // fields are joined with "≌" in a fixed order: VPN_ID, member, points,
                        // card amount, InputID.
                        memberReversal = ParamInfo.VPN_ID + "≌" + dtblCheckIn.Rows[0]["MenberID"].ToString().Trim() + "≌" +
                             decPoint.ToString() + "≌" + decCard.ToString() + "≌" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Trim();
                    }
                    //打印退菜单
                    DataTable dtblPlace = CreatePrintTable(2);
                    // dtblPlaceNo holds a one-row copy of a print line whenever slips are printed
                    // one item per slip.
                    DataTable dtblPlaceNo = CreatePrintTable(2);
                    string strPrint = "";
                    //移除套菜信息
                    DataRow[] drData1 = dtDataCopy.Select("MenuType='1'");
                    // Set-menu rows are dropped so only single dishes and the appended components
                    // print; the components never had MenuType set, so they stay.
                    for (int i = 0; i < drData1.Length; i++)
                    {
                        dtDataCopy.Rows.Remove(drData1[i]);
                    }
                    // Return slips go to each place with IsConsume=1, one slip batch per place.
                    strCom = "SELECT PlaceID,Print0 FROM TBPlace WHERE IsConsume=1";
                    DataTable dtPlace = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    for (int i = 0; i < dtPlace.Rows.Count; i++)
                    {
                        // A fresh table per place keeps lines from one place off another place's
                        // slip.
                        dtblPlace = CreatePrintTable(2);
                        // Rows match only when their PlaceID text equals this place's PlaceID
                        // exactly, so a row carrying "2,5" matches only a place whose PlaceID is
                        // "2,5".
                        DataRow[] drNow = dtDataCopy.Select("PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'");
                        for (int j = 0; j < drNow.Length; j++)
                        {
                            drNew = dtblPlace.NewRow();
                            drNew["NM"] = drNow[j]["MenuName"].ToString() + "<退单>";
                            // NUM is the count with one decimal and the unit name, so Counts 6
                            // prints as "6.0/" followed by the unit.
                            drNew["NUM"] = Convert.ToDecimal(drNow[j]["Counts"].ToString()).ToString("0.0") + "/" + drNow[j]["UnitName"].ToString();
                            drNew["MSG"] = "";
                            drNew["ORD"] = "0";
                            dtblPlace.Rows.Add(drNew);
                        }
                        // A place with no matching rows prints nothing.
                        if (drNow.Length > 0)
                        {
                            // A place listing several kitchens prints to the empty printer name,
                            // the same value used for 本地打印.
                            if (dtPlace.Rows[i]["PlaceID"].ToString().IndexOf(',') > -1)//多厨房
                            {//取总打是否打印
                                strPrint = "";
                            }
                            else
                            {
                                // An empty Print0 and 不打印 both mean no slip, 本地打印 maps to the
                                // empty printer name, and any other Print0 text is passed as the
                                // printer name.
                                if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "")
                                {
                                    strPrint = "不打印";
                                }
                                else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "不打印")
                                {
                                    strPrint = "不打印";
                                }
                                else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                                {
                                    strPrint = "";
                                }
                                else
                                {
                                    strPrint = dtPlace.Rows[i]["Print0"].ToString().Trim();
                                }
                            }
                            if (strPrint != "不打印")
                            {
                                // PRINTTYPE1 "0" prints the whole place table on one slip; any
                                // other value prints one slip per item.
                                if (ParamInfo.PRINTTYPE1 == "0")
                                {
                                    // Each slip is printed ParamInfo.PRINTPAGE1 times;
                                    // Convert.ToInt32 throws if that setting is not a whole
                                    // number.
                                    for (int j = 0; j < Convert.ToInt32(ParamInfo.PRINTPAGE1); j++)
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTag("退菜单 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(),
                                                             strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                        }
                                        else
                                        {
                                            // With PRINTNUMTYPE not "0" the title shows the
                                            // InputID from its ninth character onward, so
                                            // Substring(8) needs an InputID of at least 8
                                            // characters.
                                            PrintAddConsmumTag("退菜单 (" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Substring(8) + ")", "",
                                                btnMemo.Tag.ToString(), strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    // Per-item mode: 3 lines with PRINTPAGE1 2 give 6 slips, each
                                    // carrying one copied row.
                                    for (int k = 0; k < dtblPlace.Rows.Count; k++)
                                    {
                                        dtblPlaceNo = CreatePrintTable(2);

                                        DataRow drPlaceNo = dtblPlaceNo.NewRow();
                                        for (int l = 0; l < dtblPlace.Columns.Count; l++)
                                        {
                                            drPlaceNo[l] = dtblPlace.Rows[k][l];
                                        }
                                        dtblPlaceNo.Rows.Add(drPlaceNo);
                                        for (int j = 0; j < Convert.ToInt32(ParamInfo.PRINTPAGE1); j++)
                                        {
                                            if (ParamInfo.PRINTNUMTYPE == "0")
                                            {
                                                PrintAddConsmumTag("退菜单 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(),
                                                                 strPrint, dtblPlaceNo, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                            }
                                            else
                                            {
                                                PrintAddConsmumTag("退菜单 (" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Substring(8) + ")", "",
                                                    btnMemo.Tag.ToString(), strPrint, dtblPlaceNo, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    strCom = "";
                    // Delivery slips cover consume places linked to a delivery point, sorted by
                    // printer so places sharing a printer come together.
                    strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0 FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                    dtPlace = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    strPrint = "";
                    dtblPlace = CreatePrintTable(2);
                    for (int i = 0; i < dtPlace.Rows.Count; i++)
                    {
                        // Consecutive places with the same printer are gathered into one table; an
                        // empty strPrint marks the start of the first group.
                        if (strPrint == dtPlace.Rows[i]["Print0"].ToString().Trim() || strPrint == "")
                        {
                            strPrint = dtPlace.Rows[i]["Print0"].ToString().Trim();
                            DataRow[] drNow = dtDataCopy.Select("PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drNow.Length; j++)
                            {
                                drNew = dtblPlace.NewRow();
                                drNew["NM"] = drNow[j]["MenuName"].ToString() + "<退单>";
                                drNew["NUM"] = Convert.ToDecimal(drNow[j]["Counts"].ToString()).ToString("0.0") + "/" + drNow[j]["UnitName"].ToString();
                                drNew["MSG"] = "";
                                drNew["ORD"] = "0";
                                dtblPlace.Rows.Add(drNew);
                            }
                        }
                        else
                        {
                            // When the printer changes, the gathered group is printed as one slip
                            // before a new group starts; groups flushed here ignore PRINTTYPE2.
                            if (dtblPlace.Rows.Count > 0)
                            {
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                {
                                    PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(),
                                        strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                }
                                else
                                {
                                    PrintAddConsmumTag("传菜单 (" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Substring(8) + ")", "", btnMemo.Tag.ToString(),
                                        strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                }
                            }
                            // The table is reset so the new printer's group starts empty.
                            dtblPlace = CreatePrintTable(2);

                            strPrint = dtPlace.Rows[i]["Print0"].ToString().Trim();
                            DataRow[] drNow = dtDataCopy.Select("PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drNow.Length; j++)
                            {
                                drNew = dtblPlace.NewRow();
                                drNew["NM"] = drNow[j]["MenuName"].ToString() + "<退单>";
                                drNew["NUM"] = Convert.ToDecimal(drNow[j]["Counts"].ToString()).ToString("0.0") + "/" + drNow[j]["UnitName"].ToString();
                                drNew["MSG"] = "";
                                drNew["ORD"] = "0";
                                dtblPlace.Rows.Add(drNew);
                            }
                        }
                    }
                    // The last group is flushed after the loop, since no printer change follows
                    // it; only this flush follows PRINTTYPE2.
                    if (dtblPlace.Rows.Count > 0)
                    {
                        if (ParamInfo.PRINTNUMTYPE == "0")
                        {
                            // PRINTTYPE2 "0" prints the group on one slip; any other value prints
                            // one slip per line.
                            if (ParamInfo.PRINTTYPE2 == "0")
                            {
                                PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(),
                                strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                            }
                            else
                            {
                                for (int l = 0; l < dtblPlace.Rows.Count; l++)
                                {
                                    dtblPlaceNo = CreatePrintTable(2);

                                    DataRow drPlaceNo = dtblPlaceNo.NewRow();
                                    for (int k = 0; k < dtblPlace.Columns.Count; k++)
                                    {
                                        drPlaceNo[k] = dtblPlace.Rows[l][k];
                                    }
                                    dtblPlaceNo.Rows.Add(drPlaceNo);
                                    PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "", btnMemo.Tag.ToString(),
                                        strPrint, dtblPlaceNo, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (ParamInfo.PRINTTYPE2 == "0")
                            {
                                PrintAddConsmumTag("传菜单 (" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Substring(8) + ")", "",
                                btnMemo.Tag.ToString(), strPrint, dtblPlace, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                            }
                            else
                            {
                                for (int l = 0; l < dtblPlace.Rows.Count; l++)
                                {
                                    dtblPlaceNo = CreatePrintTable(2);

                                    DataRow drPlaceNo = dtblPlaceNo.NewRow();
                                    for (int k = 0; k < dtblPlace.Columns.Count; k++)
                                    {
                                        drPlaceNo[k] = dtblPlace.Rows[l][k];
                                    }
                                    dtblPlaceNo.Rows.Add(drPlaceNo);
                                    PrintAddConsmumTag("传菜单 (" + gvMain.CurrentRow.Cells["InputID"].Value.ToString().Substring(8) + ")", "",
                                    btnMemo.Tag.ToString(), strPrint, dtblPlaceNo, gvMain.CurrentRow.Cells["InputID"].Value.ToString());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An unsettled bill is removed outright: its consumption rows and check-in row
                    // are deleted, with no archive, no table, member or card change and no
                    // printing.
                    strCom = "DELETE FROM TBConsumList WHERE InputID=@InputID";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                        new SQLiteParameter[] { new SQLiteParameter("@InputID", gvMain.CurrentRow.Cells["InputID"].Value.ToString()) });
                    strCom = "DELETE FROM TBCheckIn WHERE InputID=@InputID";
                    SqlHelper.ExecuteNonQuery(dbTrans, CommandType.Text, strCom,
                        new SQLiteParameter[] { new SQLiteParameter("@InputID", gvMain.CurrentRow.Cells["InputID"].Value.ToString()) });
                }
                // These reload the form's grids from the database. The reads run outside dbTrans,
                // so the caller reloads the bills and the menu again after the commit.
                GetConsumMain();
                GetAddConsumType();
                // The menu list is reloaded for the ID in txtID.
                GetMenuList(txtID.Text);
                // CreateConsumTable builds dtConsum, which is then bound to gvConsum; the binding
                // must come after it.
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;
            }
            catch (Exception ex) { throw ex; }
        }

        #endregion
    }
}
