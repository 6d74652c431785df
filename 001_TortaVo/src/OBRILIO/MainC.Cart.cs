/*
 * Keeps a checkout cart as the DataTable dtConsum, mirrored one-to-one by index in the gvConsum
 * ListView. AddConsum copies the selected gvList row into the cart, while AddConsumCZ builds a row
 * from a weighed-item barcode and a database lookup. Both methods then call CheckDisCountInfo,
 * which rebuilds every row's Price, the subtotal txtPrice, the amount due txtPriceY, the saving
 * lbYouhui and the change lbZhaoling. The recalculation applies the discount chosen in cmbDisCount
 * and the rounding mode in ParamInfo.ISROUNDING. ProcessCmdKey maps function and arrow keys to
 * cart actions. CreateConsumTable must run before any row is added, and the Delete and Right keys
 * rely on the row index and item index staying aligned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.IO.Ports;

namespace TortaVo.OBRILIO
{
    public partial class MainC : TortaVo.GPSkin.Forms.SkinForm
    {
        #region 共通方法
        /// <summary>
        /// 增加消费信息
        /// </summary>
        private void AddConsum()
        {
            try
            {
                // With nothing selected in gvList, nothing is added and no message is shown.
                if (gvList.SelectedRows.Count == 0)
                {
                    return;
                }

                //是否沽清
                if (gvList.SelectedRows[0].Cells["IsGuqing0"].Value.ToString() == "0")
                {
                    // A value of "0" in IsGuqing0 blocks the sale: the method shows a message and
                    // leaves the cart unchanged.
                    bf.ShowMsg("因此产品已沽清，暂停销售！");
                    return;
                }

                //库存不足判断 
                if (gvList.SelectedRows[0].Cells["IsStock0"].Value.ToString() == "1"  //需要库存管理
                    && Convert.ToDecimal(gvList.SelectedRows[0].Cells["Stock0"].Value.ToString()) <= 0)
                {
                    // The stock prompt appears only when the item uses stock control (IsStock0 is
                    // "1") and Stock0 is at or below zero, for example 0 or -2. Answering Yes adds
                    // the item anyway.
                    if (MessageBox.Show("库存不足，是否要进行销售？", "库存不足", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Each column is filled from the gvList cell of the same name with a 0 suffix. The
                // exception is MenuType, which is taken from IsCompo0.
                DataRow drNew = dtConsum.NewRow();

                drNew["MenuID"] = gvList.SelectedRows[0].Cells["MenuID0"].Value.ToString();
                drNew["MenuName"] = gvList.SelectedRows[0].Cells["MenuName0"].Value.ToString();
                drNew["ClassID"] = gvList.SelectedRows[0].Cells["ClassID0"].Value.ToString();
                drNew["SPrice"] = gvList.SelectedRows[0].Cells["SPrice0"].Value.ToString();
                // A new plain row starts at count 1 with no discount, so PriceZ and Price both
                // equal the shelf price. A shelf price of 12.5 gives a Price of 12.5.
                drNew["Discount"] = "1";
                drNew["PriceZ"] = gvList.SelectedRows[0].Cells["SPrice0"].Value.ToString();
                drNew["Counts"] = "1";
                // The strings assigned to decimal columns are converted by the DataTable on set,
                // so a cell that is not numeric throws here and the row is never added.
                drNew["Price"] = Convert.ToDecimal(Convert.ToDecimal(drNew["PriceZ"]) * Convert.ToDecimal(drNew["Counts"])); ;
                drNew["UnitName"] = gvList.SelectedRows[0].Cells["UnitName0"].Value.ToString();
                drNew["ClassName"] = gvList.SelectedRows[0].Cells["ClassName0"].Value.ToString();
                drNew["InDate"] = gf.GetServerTime();
                drNew["InUser"] = ParamInfo.USER_NAME;
                drNew["UnitID"] = gvList.SelectedRows[0].Cells["UnitID0"].Value.ToString();
                drNew["CPrice"] = gvList.SelectedRows[0].Cells["CPrice0"].Value.ToString();
                drNew["MPrice"] = gvList.SelectedRows[0].Cells["MPrice0"].Value.ToString();
                drNew["Rate"] = gvList.SelectedRows[0].Cells["Rate0"].Value.ToString();
                drNew["PlaceID"] = gvList.SelectedRows[0].Cells["PlaceID0"].Value.ToString();
                drNew["InFlag"] = "1";  //线上
                drNew["BuyFlag"] = "1";
                drNew["Memos"] = "";
                drNew["TargetID"] = "";
                drNew["OrderNo"] = "0";
                drNew["IsStock"] = gvList.SelectedRows[0].Cells["IsStock0"].Value.ToString();
                drNew["MenuType"] = gvList.SelectedRows[0].Cells["IsCompo0"].Value.ToString();
                // CountFlag is a multiplier in every Price formula in CheckDisCountInfo, so "1"
                // leaves the line total unchanged.
                drNew["CountFlag"] = "1";
                drNew["IsDiscount"] = gvList.SelectedRows[0].Cells["IsDiscount0"].Value.ToString();

                dtConsum.Rows.Add(drNew);
                // IsChengzhong must be "0" before CheckDisCountInfo runs. A DBNull value would not
                // match "0" and would send the row down the weighed path, which reads the empty
                // ChengzhongPrice.
                drNew["IsChengzhong"] = "0";

                // The list columns are name, shelf price, discounted unit price, count and line
                // total. CheckDisCountInfo later overwrites sub-items 2 and 4, and the Right key
                // rewrites sub-item 3.
                ListViewItem lvItem = new ListViewItem(new string[] { drNew["MenuName"].ToString(), drNew["SPrice"].ToString(), Convert.ToDecimal(Convert.ToDecimal(drNew["SPrice"].ToString()) * Convert.ToDecimal(drNew["Discount"])).ToString("0.0"), "1.0", Convert.ToDecimal(Convert.ToDecimal(drNew["PriceZ"]) * Convert.ToDecimal(drNew["Counts"])).ToString("0.0") });
                gvConsum.Items.Add(lvItem);
                // Selecting the new item makes it the target of the Right (quantity) and Delete
                // keys.
                gvConsum.Items[gvConsum.Items.Count - 1].Selected = true;
                CheckDisCountInfo();

                //判断显示设备是否开启
                if (ParamInfo.KEXIAN != "0")
                {
                    // When KEXIAN is not "0", its value completes the "COM" port name. A new
                    // CustomerDisplay is created on every add and shows txtPriceY, which is the
                    // amount due after discounts. Any exception from the display is swallowed, so
                    // the item stays in the cart.
                    try
                    {
                        disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                        disliay.DispiayType = CustomerDispiayType.Total;
                        disliay.DisplayData(txtPriceY.Text);
                    }
                    catch (Exception ex)
                    { }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 增加称重消费信息
        /// </summary>
        private void AddConsumCZ(string menuId)
        {
            try
            {
                // The MenuID is built from characters 1 to 6 of the code plus a trailing "1", with
                // single quotes doubled. The query finds the item only when IsSale is 1, IsStop is
                // 0, UseYn is 0 and ClassID is neither 1 nor 3.
                string strCom = "SELECT MenuID,MenuName0 MenuName,UnitName0 UnitName,SPrice,Stock,IsSale IsGuqing,IsStock,CPrice,MPrice,Rate,PlaceID,UnitID,ClassID,ClassName0 ClassName,IsCompo,IsDiscount FROM ViewMenuList WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND MenuID = '" + menuId.Substring(1,6).Replace("'", "''") + "1'";
                DataTable dtSql = SqlHelper.ExecuteTables(strCom);
                if(dtSql.Rows.Count == 0)
                {
                    // An unmatched code shows a message and adds nothing.
                    MessageBox.Show("商品信息有误！");
                    return;
                }

                // The code needs at least 17 characters, or Substring throws. Characters 7 to 11
                // give the total price with three whole digits, and characters 12 to 16 give the
                // weight with two whole digits.
                string strNumber = menuId.Substring(12,5);
                    strNumber = strNumber.Substring(0,2) + "." + strNumber.Substring(2); 
                decimal intNum = Convert.ToDecimal(strNumber);
                strNumber = menuId.Substring(7,5);
                strNumber = strNumber.Substring(0,3) + "." + strNumber.Substring(3);
                // Worked example: characters 7 to 11 of "01250" become 12.50, and characters 12 to
                // 16 of "00500" become 0.5. The derived unit price is then 25.0.
                decimal strPrice = Convert.ToDecimal(strNumber);
                // A weight field of all zeros makes intNum 0, so this division throws
                // DivideByZeroException and nothing is added.
                decimal strSPrice = strPrice / intNum;

                DataRow drNew = dtConsum.NewRow();

                drNew["MenuID"] = dtSql.Rows[0]["MenuID"].ToString();
                drNew["MenuName"] = dtSql.Rows[0]["MenuName"].ToString();
                drNew["ClassID"] = dtSql.Rows[0]["ClassID"].ToString();
                // SPrice holds the derived unit price, PriceZ the catalogue price, Counts the
                // weight and Price the barcode total, which ChengzhongPrice keeps. CheckDisCountInfo
                // rebuilds Price for weighed rows from ChengzhongPrice, not from SPrice × Counts.
                drNew["SPrice"] = strSPrice.ToString("0.0");
                drNew["Discount"] = "1";
                // PriceZ keeps the catalogue price from the query, while SPrice holds the price
                // derived from the barcode.
                drNew["PriceZ"] = Convert.ToDecimal(dtSql.Rows[0]["SPrice"].ToString()).ToString("0.0");
                // Counts holds the weight, so the list's count column shows 0.5 for a weight of
                // 0.500.
                drNew["Counts"] = intNum.ToString("0.0");
                drNew["Price"] = strPrice.ToString("0.0");
                drNew["ChengzhongPrice"] = strPrice.ToString("0.0");
                drNew["UnitName"] = dtSql.Rows[0]["UnitName"].ToString();
                drNew["ClassName"] = dtSql.Rows[0]["ClassName"].ToString();
                drNew["InDate"] = gf.GetServerTime();
                drNew["InUser"] = ParamInfo.USER_NAME;
                drNew["UnitID"] = dtSql.Rows[0]["UnitID"].ToString();
                drNew["CPrice"] = dtSql.Rows[0]["CPrice"].ToString();
                drNew["MPrice"] = dtSql.Rows[0]["MPrice"].ToString();
                drNew["Rate"] = dtSql.Rows[0]["Rate"].ToString();
                drNew["PlaceID"] = dtSql.Rows[0]["PlaceID"].ToString();
                drNew["InFlag"] = "1";  //线上
                drNew["BuyFlag"] = "1";
                drNew["Memos"] = "";
                drNew["TargetID"] = "";
                drNew["OrderNo"] = "0";
                drNew["IsStock"] = dtSql.Rows[0]["IsStock"].ToString();
                drNew["MenuType"] = dtSql.Rows[0]["IsCompo"].ToString();
                drNew["CountFlag"] = "1";
                drNew["IsDiscount"] = dtSql.Rows[0]["IsDiscount"].ToString();
                // IsChengzhong is set to "1" before the row is added, which routes this row
                // through the barcode-total branches of CheckDisCountInfo.
                drNew["IsChengzhong"] = "1";

                dtConsum.Rows.Add(drNew);

                // Both price columns show the derived unit price, and the total column shows the
                // barcode total unchanged.
                ListViewItem lvItem = new ListViewItem(new string[] { drNew["MenuName"].ToString(), strSPrice.ToString("0.0"), strSPrice.ToString("0.0"), intNum.ToString("0.0"), strPrice.ToString("0.0") });
                gvConsum.Items.Add(lvItem);
                gvConsum.Items[gvConsum.Items.Count - 1].Selected = true;
                // The recalculation sets txtPriceY before the customer display reads it.
                CheckDisCountInfo();

                //判断显示设备是否开启
                if (ParamInfo.KEXIAN != "0")
                {
                    // This display block behaves the same way as the one in AddConsum.
                    try
                    {
                        disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                        disliay.DispiayType = CustomerDispiayType.Total;
                        disliay.DisplayData(txtPriceY.Text);
                    }
                    catch (Exception ex)
                    { }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 产生消费信息表
        /// </summary>
        private void CreateConsumTable()
        {
            try
            {
                // The totals, the paid amount and the input box are reset to zero strings.
                // CheckDisCountInfo and txtZhifu_TextChanged parse these boxes as decimals, so
                // they cannot be left blank.
                txtPrice.Text = "0.0";
                lbYouhui.Text = "0.0";
                txtPriceY.Text = "0.0";
                txtZhifu.Text = "0.0";
                txtID.Text = "";
                lbZhaoling.Text = "0.0";

                // Replacing the table discards every earlier cart row. gvConsum is not cleared in
                // this method.
                dtConsum = new DataTable();

                DataColumn dc = new DataColumn("States", typeof(string));

                dc = new DataColumn("MenuID", typeof(string));     //菜品编号
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("MenuName", typeof(string));   //菜品名称
                dtConsum.Columns.Add(dc);

                // SPrice, Discount, PriceZ, Counts, Price, CPrice, MPrice and ChengzhongPrice are
                // decimal columns. The string values assigned elsewhere are converted when they
                // are set.
                dc = new DataColumn("SPrice", typeof(decimal));     //售价
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("Discount", typeof(decimal));  //折扣
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("PriceZ", typeof(decimal));   //折后单价
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("Counts", typeof(decimal));    //数量
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("Price", typeof(decimal));    //总计
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("BuyFlag", typeof(string));
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("BuyFlagName", typeof(string));   
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("UnitName", typeof(string));  //单位
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("ClassName", typeof(string));  //菜品分类
                dtConsum.Columns.Add(dc);

                // InDate is a DateTime column, so the value from gf.GetServerTime must convert to
                // a date.
                dc = new DataColumn("InDate", typeof(DateTime));   //消费时间
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("InUser", typeof(string));     //发生人
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("UnitID", typeof(string));      //单位编码
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("ClassID", typeof(string));    //菜品分类编码
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("CPrice", typeof(decimal));    //成本价
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("MPrice", typeof(decimal));    //会员价
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("Rate", typeof(string));        //税加成比率
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("PlaceID", typeof(string));     //产地
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("InFlag", typeof(string));     //线上消费
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("Memos", typeof(string));      //备注
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("TargetID", typeof(string));   //赠送方
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("OrderNo", typeof(string));    //排序号
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("IsStock", typeof(string));
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("MenuType", typeof(string));
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("CountFlag", typeof(string));
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("IsDiscount", typeof(string));
                dtConsum.Columns.Add(dc);

                dc = new DataColumn("IsChengzhong", typeof(string));
                dtConsum.Columns.Add(dc);

                // Only AddConsumCZ sets ChengzhongPrice. On plain rows it stays DBNull, and that
                // is harmless only because plain rows take the other branch in CheckDisCountInfo.
                dc = new DataColumn("ChengzhongPrice", typeof(decimal));   //称重条码金额
                dtConsum.Columns.Add(dc);

                // The table has no rows yet, so AcceptChanges here only starts it from a committed
                // state.
                dtConsum.AcceptChanges();

                BindingSource bs = new BindingSource();
                bs.DataSource = dtConsum;

                // Focus returns to the code box with all of its text selected, ready for the next
                // entry.
                txtID.Focus();
                txtID.Select(0, txtID.Text.Length);

            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // ProcessCmdKey sees keys before the focused control does. Each case returns true to
            // consume its key, so a focused text box never receives these arrow, Space or Delete
            // keys. Other keys go to the base implementation.
            switch (keyData)
            {
                case System.Windows.Forms.Keys.F2:         //编号
                    // The F2, F3 and F4 keys focus a box and select its whole text, so typing
                    // replaces the old value.
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Length);
                    return true;

                case System.Windows.Forms.Keys.F3:           //金额
                    txtPriceY.Focus();
                    txtPriceY.Select(0, txtPriceY.Text.Length);
                    return true;

                case System.Windows.Forms.Keys.F4:           //支付金额
                    txtZhifu.Focus();
                    txtZhifu.Select(0, txtZhifu.Text.Length);
                    return true;

                case System.Windows.Forms.Keys.F5:           //其他支付
                    // F5 to F9, F11 and F12 only delegate to their payment, gift, hold and recall
                    // routines.
                    QitaZhifu();
                    return true;

                case System.Windows.Forms.Keys.F6:           //支付宝
                    AliPay();
                    return true;

                case System.Windows.Forms.Keys.F7:           //微信支付
                    WeixinPay();
                    return true;

                case System.Windows.Forms.Keys.F8:           //会员卡
                    MemberCheckOut();
                    return true;

                case System.Windows.Forms.Keys.F9:          //赠送
                    ZengSong();
                    return true;

                case System.Windows.Forms.Keys.F10:        //打印小票
                    // A new PrintDocument reports the system default printer. The fixed control
                    // string is sent to that printer unchanged through RawPrinterHelper.
                    PrintDocument pd = new PrintDocument();
                    string strPrinterName = pd.PrinterSettings.PrinterName; //default printer.
                    string cmdString = "\x1B" + "p" + '\0' + '<' + '\xFF'; //printer command
                    RawPrinterHelper.SendStringToPrinter(strPrinterName, cmdString);
                    return true;

              case System.Windows.Forms.Keys.F11:      //挂单
                    GuaDan();
                    return true;

                case System.Windows.Forms.Keys.F12:      //接单
                    Jiedan();
                    return true;
                case System.Windows.Forms.Keys.Left:      //称重
                    // The Left key starts the weighing routine instead of moving a cursor.
                    ChengZhong();
                    return true;
                case System.Windows.Forms.Keys.Right:           //会员卡号
                    // The Right key changes the quantity of the selected cart line. It needs both
                    // a non-empty cart and a selected item; otherwise it shows a message and
                    // consumes the key.
                    if (dtConsum.Rows.Count == 0)
                    {
                        bf.ShowMsg("请选择商品商品信息！");
                        return true;
                    }

                    if (gvConsum.SelectedItems.Count == 0)
                    {
                        bf.ShowMsg("请选择商品商品信息！");
                        return true;
                    }

                    // isAct stays 1 while the ChangeNum dialog is open, and it is reset to 0 only
                    // when the dialog returns OK.
                    isAct = 1;
                    if (new ChangeNum().ShowDialog() == DialogResult.OK)
                    {
                        // The item index is used as the dtConsum row index, which depends on the
                        // two collections staying aligned. A non-numeric CHAN_NUM throws during
                        // the conversion.
                        dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Counts"] = ParamInfo.CHAN_NUM;
                        gvConsum.SelectedItems[0].SubItems[3].Text = Convert.ToDecimal(ParamInfo.CHAN_NUM).ToString("0.0");
                        // The preview total is the displayed unit price times the new count: 12.5
                        // × 3 gives 37.5. CheckDisCountInfo then recomputes it. For a weighed row,
                        // Price is rebuilt from ChengzhongPrice, so the new count does not change
                        // its total.
                        gvConsum.SelectedItems[0].SubItems[4].Text = Convert.ToDecimal(Convert.ToDecimal(gvConsum.SelectedItems[0].SubItems[2].Text) * Convert.ToDecimal(ParamInfo.CHAN_NUM)).ToString("0.0");
                        CheckDisCountInfo();
                        isAct = 0;
                    }
                    return true;

                case System.Windows.Forms.Keys.Space:          //结算
                    // Space starts checkout with the arguments 0 and an empty string.
                    CheckoutInfo(0,"");
                    return true;

                case System.Windows.Forms.Keys.Up:      //光标向上移
                    // The Up key moves within gvList while that grid is visible and within the
                    // cart otherwise. The grid branch assumes a row is selected whenever rows
                    // exist.
                    if (gvList.Visible)
                    {
                        if (gvList.Rows.Count > 0)
                        {
                            if (gvList.SelectedRows[0].Index > 0)
                            {
                                gvList.Rows[gvList.SelectedRows[0].Index - 1].Selected = true;
                                // Scrolling sets the newly selected row as the first displayed
                                // row, which keeps it in view.
                                gvList.FirstDisplayedScrollingRowIndex = gvList.SelectedRows[0].Index;
                            }
                        }
                    }
                    else
                    {
                        if (gvConsum.Items.Count > 0)
                        {
                            if (gvConsum.SelectedItems.Count > 0)
                            {
                                // Moving up from the first item clamps to index 0, so the
                                // selection stays on the first item.
                                int intRow = gvConsum.SelectedItems[0].Index - 1;
                                if (intRow < 0)
                                {
                                    intRow = 0;
                                }
                                gvConsum.Items[intRow].Selected = true;
                                gvConsum.SelectedItems[0].Focused = true;
                            }
                            else
                            {
                                // With no item selected, the first cart item becomes the
                                // selection.
                                gvConsum.Items[0].Selected = true;
                                gvConsum.SelectedItems[0].Focused = true;
                            }

                        }

                    }
                    return true;

                case System.Windows.Forms.Keys.Down:      //光标向下移
                    if (gvList.Visible)
                    {
                        if (gvList.Rows.Count > 0)
                        {
                            // The Down key stops at the last row, because the move happens only
                            // when a row exists below the current one.
                            if (gvList.Rows.Count > gvList.SelectedRows[0].Index + 1)
                            {
                                gvList.Rows[gvList.SelectedRows[0].Index + 1].Selected = true;
                                gvList.FirstDisplayedScrollingRowIndex = gvList.SelectedRows[0].Index;
                            }
                        }
                    }
                    else
                    {
                        if (gvConsum.Items.Count > 0)
                        {
                            if (gvConsum.SelectedItems.Count > 0)
                            {
                                int intRow = gvConsum.SelectedItems[0].Index + 1;
                                // The cart selection likewise stays on the last item when no item
                                // follows it.
                                if (gvConsum.Items.Count > intRow)
                                {
                                    gvConsum.Items[intRow].Selected = true;
                                    gvConsum.SelectedItems[0].Focused = true;
                                }
                            }
                            else
                            {
                                gvConsum.Items[0].Selected = true;
                                gvConsum.SelectedItems[0].Focused = true;
                            }

                        }

                    }

                    return true;

                case System.Windows.Forms.Keys.Delete:      //消费消除
                    if (gvConsum.Items.Count > 0)
                    {
                        if (gvConsum.SelectedItems.Count > 0)
                        {
                            //当前操作的Index
                            int i = gvConsum.SelectedItems[0].Index;

                            //优惠金额的增减
                            txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(dtConsum.Rows[i]["Price"])).ToString("0.0");
                            // These subtractions adjust the totals before the removal, but
                            // CheckDisCountInfo resets both boxes to "0.0" and re-sums the
                            // remaining rows, so its values are the ones that stay.
                            txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) - Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]))).ToString("0.0");

                            // Delete only marks the row, and it stays in Rows until the
                            // AcceptChanges call at the start of CheckDisCountInfo. Removing the
                            // list item now makes both collections line up once that call runs.
                            dtConsum.Rows[i].Delete();
                            gvConsum.Items[i].Remove();

                            //删除后光标上移一行
                            if (gvConsum.Items.Count > i)
                            {
                                // After a deletion the selection goes to the item that moved into
                                // the removed position, or to the previous one when the last item
                                // was deleted.
                                gvConsum.Items[i].Selected = true;
                            }
                            else
                            {
                                if (i > 0)
                                {
                                    gvConsum.Items[i - 1].Selected = true;
                                }
                                else
                                {
                                    if (gvConsum.Items.Count > 0)
                                    {
                                        gvConsum.Items[i].Selected = true;
                                    }
                                }
                            }

                            // The recalculation commits the pending delete and re-sums all totals
                            // without the removed row.
                            CheckDisCountInfo();


                        }
                    }

                    return true;
                case System.Windows.Forms.Keys.Escape:      //ESC关闭弹出窗口
                    // Escape is handed to poupWinClose.
                    poupWinClose();
                    return true;
            }

            // Keys with no case above keep their default handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 计算折扣后的支付信息
        /// </summary>
        private void CheckDisCountInfo()
        {
            try
            {
                // Before CreateConsumTable has run there is no cart, and no totals are touched.
                if (dtConsum == null)
                {
                    return;
                }

                // Committing first removes rows marked by the Delete key, so index i below refers
                // to the same line in dtConsum and in gvConsum.Items.
                dtConsum.AcceptChanges();
                // salePrice collects the discount amount for this pass. It is subtracted from
                // txtPriceY once, at the Message label.
                salePrice = 0;

                txtPrice.Text = "0.0";
                // The paid amount is kept unless it is blank, so the change can be recomputed
                // against the new amount due.
                if (txtZhifu.Text.Trim() == "")
                {
                    txtZhifu.Text = "0.0";
                }
                txtPriceY.Text = "0.0";
                chkCoupon.Enabled = true;    //重置优惠券状态（未使用）

                //计算小计合计部分
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    // Plain rows are rebuilt from SPrice × Counts × CountFlag on every pass:
                    // SPrice 12.5, Counts 2 and CountFlag 1 give a Price of 25.0. Weighed rows
                    // start from their barcode total in ChengzhongPrice instead.
                    if (dtConsum.Rows[i]["isChengzhong"].ToString() == "0")
                    {
                        dtConsum.Rows[i]["Price"] = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString())).ToString("0.0");

                        // txtPrice sums SPrice × Counts without CountFlag, while txtPriceY
                        // includes CountFlag. With CountFlag at 1 the two totals match.
                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString())).ToString("0.0");
                        txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) + Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString())).ToString("0.0");

                        // The list shows the rebuilt line total and the shelf unit price. Any
                        // discount pass below may overwrite both.
                        gvConsum.Items[i].SubItems[4].Text = dtConsum.Rows[i]["Price"].ToString();
                        gvConsum.Items[i].SubItems[2].Text = Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]).ToString("0.0");
                    }
                    else
                    {
                        // For weighed rows, the barcode total times CountFlag is written back into
                        // Price, so a discount taken on an earlier pass is not taken again.
                        dtConsum.Rows[i]["Price"] = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["ChengzhongPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString())).ToString("0.0");

                        // A weighed row adds its barcode total to both the subtotal and the amount
                        // due.
                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(dtConsum.Rows[i]["Price"].ToString())).ToString("0.0");
                        txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) + Convert.ToDecimal(dtConsum.Rows[i]["Price"].ToString())).ToString("0.0");

                        gvConsum.Items[i].SubItems[4].Text = dtConsum.Rows[i]["Price"].ToString();
                        gvConsum.Items[i].SubItems[2].Text = Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]).ToString("0.0");
                    }
                }

                //如果有特别折扣
                if (cmbDisCount.SelectedValue.ToString() != "0")
                {


                    //会员折扣率对全部商品起效
                    if (cmbDisCount.SelectedValue.ToString() == "10")
                    {
                        // The discount value "10" switches eligible plain rows to member pricing.
                        // With SPrice 12.5, MPrice 10 and Counts 2, Price becomes 20.0 and
                        // salePrice grows by 5.0. Weighed rows and rows whose IsDiscount is not
                        // "1" keep their prices.
                        for (int i = 0; i < dtConsum.Rows.Count; i++)
                        {
                            if (dtConsum.Rows[i]["IsDiscount"].ToString() == "1")
                            {
                                if (dtConsum.Rows[i]["isChengzhong"].ToString() == "0")
                                {

                                    dtConsum.Rows[i]["Price"] = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["MPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString())).ToString("0.0");
                                    salePrice += (Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) - Convert.ToDecimal(dtConsum.Rows[i]["MPrice"].ToString())) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString());

                                    gvConsum.Items[i].SubItems[4].Text = dtConsum.Rows[i]["Price"].ToString();
                                    // The unit-price column shows MPrice times CountFlag.
                                    gvConsum.Items[i].SubItems[2].Text = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["MPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString())).ToString("0.0");
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other value is looked up in TBDiscountType through the shared strCom
                        // field. If no row is found, no discount is applied and salePrice stays 0.
                        strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + Convert.ToInt32(cmbDisCount.SelectedValue.ToString());
                        DataTable dt = SqlHelper.ExecuteTables(strCom);
                        if (dt.Rows.Count > 0)
                        {
                            //有效性判断
                            if (dt.Rows[0]["DiscountFlag"].ToString() == "0")
                            {
                            }
                            else if (dt.Rows[0]["DiscountFlag"].ToString() == "1")
                            {
                                // DayOfWeek.ToString() gives the English day name, such as
                                // "Monday", which selects the matching column. A "0" in that
                                // column skips the whole discount.
                                if (dt.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                { goto Message; }  //当前周几无效
                            }
                            else if (dt.Rows[0]["DiscountFlag"].ToString() == "2")
                            {
                                // Today's date is compared as an MMdd number, with both ends
                                // inclusive. For example, 5 March becomes 305, which lies inside a
                                // range of 301 to 331.
                                if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dt.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dt.Rows[0]["EndDate"].ToString()))
                                {
                                    goto Message;  //当前日期无效
                                }
                            }
                            else
                            {
                                // A DiscountFlag other than 0, 1 or 2 skips the discount. The goto
                                // still reaches the subtraction and rounding, with salePrice at 0.
                                goto Message;
                            }

                            // The discount is set per class. A row whose ClassID has no range
                            // entry keeps its price, and when several entries match, only the
                            // first is used.
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + Convert.ToInt32(cmbDisCount.SelectedValue.ToString());
                            DataTable dt1 = SqlHelper.ExecuteTables(strCom);

                            for (int i = 0; i < dtConsum.Rows.Count; i++)
                            {
                                if (dtConsum.Rows[i]["IsDiscount"].ToString() == "1")
                                {
                                    DataRow[] dr = dt1.Select("ClassID=" + dtConsum.Rows[i]["ClassID"].ToString());
                                    if (dr.Length > 0)
                                    {
                                        if (dtConsum.Rows[i]["isChengzhong"].ToString() == "0")
                                        {
                                            // With SPrice 12.5, Counts 2, CountFlag 1 and
                                            // DiscountValue 0.8, Price becomes 20.0 and salePrice
                                            // grows by 12.5 × 2 × 0.2 = 5.0.
                                            dtConsum.Rows[i]["Price"] = (Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * Convert.ToDecimal(dr[0]["DiscountValue"].ToString())).ToString("0.0");
                                            salePrice += Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()));

                                            gvConsum.Items[i].SubItems[4].Text = dtConsum.Rows[i]["Price"].ToString();
                                            gvConsum.Items[i].SubItems[2].Text = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * Convert.ToDecimal(dr[0]["DiscountValue"].ToString())).ToString("0.0");

                                        }
                                        else
                                        {
                                            // For a weighed row, Price was already reset to
                                            // ChengzhongPrice × CountFlag in the first loop. The
                                            // saving is estimated from the derived unit price
                                            // times the weight: 25.0 × 0.5 × 0.2 gives 2.5.
                                            dtConsum.Rows[i]["Price"] = (Convert.ToDecimal(dtConsum.Rows[i]["Price"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * Convert.ToDecimal(dr[0]["DiscountValue"].ToString())).ToString("0.0");
                                            salePrice += Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()));

                                            gvConsum.Items[i].SubItems[4].Text = dtConsum.Rows[i]["Price"].ToString();
                                            gvConsum.Items[i].SubItems[2].Text = Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[i]["SPrice"].ToString()) * Convert.ToDecimal(dtConsum.Rows[i]["CountFlag"].ToString()) * Convert.ToDecimal(dr[0]["DiscountValue"].ToString())).ToString("0.0");
                                        }

                                    }
                                }
                            }
                        }
                    }

                }
            // Every path arrives here, including the early gotos. txtPriceY then holds the
            // undiscounted sum, so subtracting salePrice gives the amount due after discounts.
            Message:

                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - salePrice).ToString("0.0");

                // Rounding mode 1 rounds up, so 19.2 becomes 20.0. Mode 2 rounds down, so 19.8
                // becomes 19.0. Any other value leaves the amount unrounded.
                if (ParamInfo.ISROUNDING == "1")
                {
                    txtPriceY.Text = Math.Ceiling(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "2")
                {
                    txtPriceY.Text = Math.Floor(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "3")
                {
                    // decimal.Round with zero places uses banker's rounding, so 12.5 becomes 12.0
                    // while 13.5 becomes 14.0.
                    txtPriceY.Text = decimal.Round(Convert.ToDecimal(txtPriceY.Text), 0).ToString("0.0");
                }


                //找零计算
                txtZhifu_TextChanged(txtZhifu, EventArgs.Empty);

                // The saving is the subtotal minus the final amount due, so it includes any
                // rounding change. A subtotal of 25.0 with 20.0 due shows 5.0.
                lbYouhui.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");

                // The code box is cleared and focused for the next scan, with the caret at the
                // end.
                txtID.Text = "";
                txtID.Focus();
                txtID.Select(txtID.Text.Length, 0);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 支付区域TEXT值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtZhifu_TextChanged(object sender, EventArgs e)
        {
            // An empty or unfinished paid box such as "." counts as 0, so the change shows as
            // minus the amount due.
            decimal paid;
            // Otherwise the change is the paid amount minus the amount due. Paying 50 against 37.5
            // due shows 12.5, and paying 30 shows -7.5. CheckDisCountInfo also calls this handler
            // directly after it changes the amount due.
            if (!decimal.TryParse(txtZhifu.Text, out paid))
            {
                lbZhaoling.Text = Convert.ToDecimal(0 - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            }
            else
                lbZhaoling.Text = Convert.ToDecimal(paid - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
        }

        /// <summary>
        /// 特殊折扣的切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While strFlag is 1, a change of discount is ignored and the totals stay as they are.
            // Any other value triggers a full recalculation.
            if (strFlag == 1)
            {
                return;
            }
            CheckDisCountInfo();

            // Focus returns to the code box, with the caret at the end of its text.
            txtID.Focus();
            txtID.Select(txtID.Text.Length, 0);
        }

        #endregion
    }
}
