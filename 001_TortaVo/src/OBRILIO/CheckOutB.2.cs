using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.Drawing.Drawing2D;


namespace TortaVo.OBRILIO
{
    public partial class CheckOutB : BaseForm
    {
        #region 打印数据
        /// <summary>
        /// Builds the checkout bill from the consumption grid and the totals boxes. It reads every
        /// amount from the text boxes with Convert.ToDecimal, so an empty or non-numeric box ends
        /// in the catch and only a message box is shown.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            //打印数据[结账单]
            try
            {
                // Running value of gifted dishes (BuyFlag 3) at list price. It is printed as its
                // own line but never taken off the amount due.
                decimal mc = 0;
                DataTable dt = this.CreatePrintTable(1);
                DataRow dr;
                // The paper type of place '01' decides the price layout of every row. "0" always
                // prints list price times count and ignores member prices.
                string pn = SqlHelper.ExecuteScalar(" select  Paper_tp from TBPlace where PlaceID='01'").ToString();

                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                {
                    // Flags 1 and 5 are charged rows. 2 and 4 are shown with a marker at 0.0, 3 is
                    // gifted, and any other flag is left off the bill.
                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        if (pn == "0")
                        {
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                        }
                        else
                        {
                            // The member price in brackets is shown only when PRINT_MEM_PRICE is
                            // "1" and the discount selector is not "0". The line total then uses
                            // ZPrice, e.g. SPrice 20, ZPrice 18, count 2 prints "20(18)×2" and
                            // 36.0.
                            if (ParamInfo.PRINT_MEM_PRICE == "1" && this.cmbDisCount.SelectedValue.ToString() != "0")
                            {
                                dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "(" + this.gvConsum.Rows[i].Cells["ZPrice"].Value.ToString() + ")×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["ZPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                            }
                            else
                            {
                                dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                    {
                        //退菜
                        if (ParamInfo.PRINTBACK == "0")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                    {
                        //转菜
                        if (ParamInfo.PRINTBACK == "0")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                    {
                        //赠送
                        dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = "0.0";
                        dt.Rows.Add(dr);

                        // Gifted value is SPrice × Counts, e.g. 12 × 3 adds 36 to mc.
                        mc += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                    }
                }
                // Seventeen fixed slots, one per bill line. Slots whose condition fails stay null,
                // so PrintCheckOutTag sees null for lines that do not apply.
                string[] pm = new string[17];
                pm[0] = "账单号：" + this.txtInputID.Text.Trim();
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    pm[1] = "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]";
                }
                else
                {
                    // Needs an input ID of at least 12 characters. A shorter ID makes Substring
                    // throw.
                    pm[1] = "顺序号：" + this.txtInputID.Text.Trim().Substring(8, 4) + "   [" + this.txtGuestCount.Text + "位]";
                }
                // The amount due starts from txtPriceY, not txtPrice. Each non-cash payment or
                // free discount below is subtracted, e.g. 300 minus card 100 minus coupon 50
                // leaves 150.0 to pay.
                decimal pc = Convert.ToDecimal(this.txtPriceY.Text);
                pm[2] = "消费 总 额：" + this.txtPrice.Text;
                // The minimum-spend line appears only when the total is below the minimum.
                if (Convert.ToDecimal(this.txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                {
                    pm[3] = "最低 消 费：" + this.txtMin.Text;
                }
                if (Convert.ToDecimal(this.txtDeposit.Text) > 0)
                {
                    pm[4] = "押金 金 额：" + this.txtDeposit.Text;
                }
                if (Convert.ToDecimal(this.txtService.Text) > 0)
                {
                    pm[5] = "服  务  费：" + this.txtService.Text;
                }
                // The discount label depends on the selector. "0" means member card. Otherwise an
                // empty txtName.Tag means a plan discount, and a non-empty Tag means both a plan
                // and a card discount.
                if (Convert.ToDecimal(this.txtSale.Text) > 0)
                {
                    if (this.cmbDisCount.SelectedValue.ToString() == "0")
                    {
                        pm[6] = "会员卡打折：" + this.txtSale.Text;
                    }
                    else
                    {
                        // txtName.Tag must not be null here, or ToString throws.
                        if (this.txtName.Tag.ToString().Trim() == "")
                        {
                            pm[6] = "方案 打 折：" + this.txtSale.Text;
                        }
                        else
                        {
                            pm[6] = "打折方案/会员卡打折：" + this.txtSale.Text;
                        }
                    }
                }
                if (Convert.ToDecimal(this.txtCard.Text) > 0)
                {
                    pm[7] = "存储卡支付：" + this.txtCard.Text;
                    pc -= Convert.ToDecimal(this.txtCard.Text);
                }
                if (Convert.ToDecimal(this.txtCoupon.Text) > 0)
                {
                    pm[8] = "代金券卡支付：" + this.txtCoupon.Text;
                    pc -= Convert.ToDecimal(this.txtCoupon.Text);
                }
                if (Convert.ToDecimal(this.txtBank.Text) > 0)
                {
                    pm[9] = "银行卡支付：" + this.txtBank.Text;
                    pc -= Convert.ToDecimal(this.txtBank.Text);
                }
                if (Convert.ToDecimal(this.txtGua.Text) > 0)
                {
                    pm[10] = "单位 挂 账：" + this.txtGua.Text;
                    pc -= Convert.ToDecimal(this.txtGua.Text);
                }
                if (Convert.ToDecimal(this.txtSy.Text) > 0)
                {
                    pm[11] = "任意 打 折：" + this.txtSy.Text;
                    pc -= Convert.ToDecimal(this.txtSy.Text);
                }

                // The gifted line is printed only for a positive gifted total.
                if (Convert.ToDecimal(mc) > 0)
                {
                    pm[12] = "赠送 金 额：" + mc.ToString("0.0");
                }
                // Rounded to one decimal for printing only. The subtraction itself is exact
                // decimal.
                pm[13] = "应付 金 额：" + pc.ToString("0.0");

                pm[14] = "操作员：" + ParamInfo.USER_NAME;
                pm[15] = "打印时间：" + System.DateTime.Now.ToString();

                pm[16] = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";

                // The layout of pm and dt must match what PrintCheckOutTag expects for table type
                // 1.
                PrintCheckOutTag(dt, pm);
            }
            catch (Exception ex)
            {
                // Print errors are reported to the operator and not rethrown, so checkout goes on.
                MessageBox.Show(ex.Message );
            }
        }

        //打印数据函数[结账单]
        private void PrintTag()
        {
            // Same bill as btnPrint_Click without the gifted-total line, so it uses 16 slots and
            // index 12 is the amount due. Any change to one bill layout must be mirrored in the
            // other.
            try
            {
                // Indexes here are one lower from slot 12 on than in btnPrint_Click, because no
                // gifted line is kept.
                string[] pm = new string[16];
                pm[0] = "账单号：" + this.txtInputID.Text.Trim();
                if (ParamInfo.PRINTNUMTYPE == "0")
                    pm[1] = "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]";
                else
                    pm[1] = "顺序号：" + this.txtInputID.Text.Trim().Substring(8, 4) + "   [" + this.txtGuestCount.Text + "位]";
                // The amount due starts from txtPriceY and the payments below are subtracted, as
                // in btnPrint_Click.
                decimal pc = Convert.ToDecimal(this.txtPriceY.Text);
                pm[2] = "消费 总 额：" + this.txtPrice.Text;
                if (Convert.ToDecimal(this.txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                {
                    pm[3] = "最低 消 费：" + this.txtMin.Text;
                }
                if (Convert.ToDecimal(this.txtDeposit.Text) > 0)
                {
                    pm[4] = "押金 金 额：" + this.txtDeposit.Text;
                }
                if (Convert.ToDecimal(this.txtService.Text) > 0)
                {
                    pm[5] = "服  务  费：" + this.txtService.Text;
                }
                if (Convert.ToDecimal(this.txtSale.Text) > 0)
                {
                    if (this.cmbDisCount.SelectedValue.ToString() == "0")
                    {
                        pm[6] = "会员卡打折：" + this.txtSale.Text;
                    }
                    else
                    {
                        if (this.txtName.Tag.ToString().Trim() == "")
                        {
                            pm[6] = "方案 打 折：" + this.txtSale.Text;
                        }
                        else
                        {
                            pm[6] = "打折方案/会员卡打折：" + this.txtSale.Text;
                        }
                    }
                }
                if (Convert.ToDecimal(this.txtCard.Text) > 0)
                {
                    pm[7] = "存储卡支付：" + this.txtCard.Text;
                    pc -= Convert.ToDecimal(this.txtCard.Text);
                }
                if (Convert.ToDecimal(this.txtCoupon.Text) > 0)
                {
                    pm[8] = "代金券卡支付：" + this.txtCoupon.Text;
                    pc -= Convert.ToDecimal(this.txtCoupon.Text);
                }
                if (Convert.ToDecimal(this.txtBank.Text) > 0)
                {
                    pm[9] = "银行卡支付：" + this.txtBank.Text;
                    pc -= Convert.ToDecimal(this.txtBank.Text);
                }
                if (Convert.ToDecimal(this.txtGua.Text) > 0)
                {
                    pm[10] = "单位 挂 账：" + this.txtGua.Text;
                    pc -= Convert.ToDecimal(this.txtGua.Text);
                }
                if (Convert.ToDecimal(this.txtSy.Text) > 0)
                {
                    pm[11] = "任意 打 折：" + this.txtSy.Text;
                    pc -= Convert.ToDecimal(this.txtSy.Text);
                }

                pm[12] = "应付 金 额：" + pc.ToString("0.0");

                pm[13] = "操作员：" + ParamInfo.USER_NAME;
                pm[14] = "打印时间：" + System.DateTime.Now.ToString();

                pm[15] = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";

                DataTable dt;
                dt = this.CreatePrintTable(1);
                string pn = SqlHelper.ExecuteScalar(" select  Paper_tp from TBPlace where PlaceID='01'").ToString();

                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                {
                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                    {
                        DataRow dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        if (pn == "0")
                        {
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                        }
                        else
                        {
                            if (ParamInfo.PRINT_MEM_PRICE == "1" && this.cmbDisCount.SelectedValue.ToString() != "0")
                            {
                                dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "(" + this.gvConsum.Rows[i].Cells["ZPrice"].Value.ToString() + ")×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["ZPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                            }
                            else
                            {
                                dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                    {
                        //退菜
                        if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                        {
                            DataRow dr = dt.NewRow();
                            dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                    {
                        //转菜
                        if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                        {
                            DataRow dr = dt.NewRow();
                            dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                    {
                        //赠送
                        DataRow dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = "0.0";
                        dt.Rows.Add(dr);
                    }
                }
                PrintCheckOutTag(dt, pm);
            }
            catch (Exception ex)
            {
                // Rethrows to the caller, unlike btnPrint_Click, so the caller decides how a print
                // failure is handled.
                throw ex;
            }
        }
        //打印数据函数[点餐单]
        private void PrintCookTag()
        {
            // Prints kitchen order tickets per place, then serving tickets grouped by delivery
            // printer.
            DateTime date = gf.GetServerTime();
            DataTable dtAll = this.CreatePrintTable(2);
            DataTable dt = this.CreatePrintTable(2);
            DataRow[] drAll;
            DataRow newrow;
            string PName = "";
            string PPaper = "";
            string Pmtype = "";
            string PCount = "";

            //菜单打印
            try
            {
                #region 获取菜谱数据
                //获取菜单数据
                strCom = "SELECT A.OrderNo OrderNo,A.MenuID MenuID,B.MenuName0 MenuName, B.PlaceID PlaceID,A.BuyFlag BuyFlag,A.Memos Memos,B.UnitName0 UnitName,A.Counts Counts,A.ClassID ClassID FROM TBConsumList A INNER JOIN ViewMenuList AS B ON A.MenuID = B.MenuID  WHERE A.InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                // All dishes of this bill with their place. Set meals are expanded into their
                // parts before routing, so each part goes to its own kitchen.
                DataTable dtTemp = SqlHelper.ExecuteTables(strCom);     //菜谱临时表
                // ClassID 2 rows are set meals.
                DataRow[] TCmenu = dtTemp.Select("ClassID=2");          //套餐菜谱临时表
                DataTable dtTCList = new DataTable();                   //套餐菜品列表
                if (TCmenu.Length > 0)                                  //若有套餐菜品
                {
                    for (int i = 0; i < TCmenu.Length; i++)             //遍历打印菜品
                    {
                        // Components of one set meal, each with its own place and unit.
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + TCmenu[i]["MenuID"].ToString().Replace("'", "''") + "'";
                        dtTCList = SqlHelper.ExecuteTables(strCom);
                        for (int j = 0; j < dtTCList.Rows.Count; j++)
                        {
                            newrow = dtTemp.NewRow();
                            newrow["MenuID"] = dtTCList.Rows[j]["SubMenuID"].ToString();
                            newrow["MenuName"] = dtTCList.Rows[j]["MenuName"].ToString();
                            newrow["PlaceID"] = dtTCList.Rows[j]["PlaceID"].ToString();
                            // Each component inherits the set's BuyFlag, memo and order number, so
                            // a gifted set prints its parts as gifted.
                            newrow["BuyFlag"] = TCmenu[i]["BuyFlag"].ToString();
                            newrow["Memos"] = TCmenu[i]["Memos"].ToString();
                            newrow["UnitName"] = dtTCList.Rows[j]["UnitName"].ToString();
                            // Component count is the per-set quantity times the sets ordered, e.g.
                            // 2 per set × 3 sets gives 6.
                            newrow["Counts"] = Convert.ToDecimal(dtTCList.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(TCmenu[i]["Counts"].ToString());
                            newrow["OrderNo"] = TCmenu[i]["OrderNo"].ToString();
                            dtTemp.Rows.Add(newrow);
                        }
                        // The set row itself is dropped after its parts are added, so the set name
                        // never reaches a kitchen. Removing is done through the TCmenu array, not
                        // by index into dtTemp, so the removal does not disturb this loop.
                        dtTemp.Rows.Remove(TCmenu[i]);
                    }
                }
                #endregion

                #region 获取打印部位
                //获取打印部位
                strCom = " SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt FROM TBPlace WHERE IsConsume=1";
                DataTable dtPart = SqlHelper.ExecuteTables(strCom);
                for (int i = 0; i < dtPart.Rows.Count; i++)
                {
                    // Places with a print count of 0 get no kitchen ticket.
                    if (Convert.ToInt32(dtPart.Rows[i]["Print_cnt"]) > 0)               //若选择打印
                    {
                        Pmtype = dtPart.Rows[i]["Print_tp"].ToString();                 //打印模板
                        PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();          //纸张类型
                        PCount = dtPart.Rows[i]["Print_cnt"].ToString().Trim();         //打印张数
                        dt = this.CreatePrintTable(2);                                  //打印数据表

                        // Selects this place's dishes after set expansion.
                        drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                        for (int j = 0; j < drAll.Length; j++)
                        {
                            newrow = dt.NewRow();
                            #region 位赋值
                            // Only flag "1" counts as normal. Every other flag in this table gets
                            // the gifted marker.
                            if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                            {
                                newrow["NM"] = drAll[j]["MenuName"].ToString();
                            }
                            else
                            {
                                newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                            }

                            // Quantity shown with one decimal and the unit, e.g. 2 and 份 gives
                            // "2.0/份".
                            newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                            newrow["MSG"] = drAll[j]["Memos"].ToString();
                            newrow["ORD"] = drAll[j]["OrderNo"].ToString();
                            #endregion
                            dt.Rows.Add(newrow);
                        }
                        // No ticket is printed for a place with no dishes.
                        if (drAll.Length > 0)
                        {
                            #region 厨房打印
                            // A blank printer or "不打印" means skip. "本地打印" maps to an empty printer
                            // name, which is passed on as is.
                            if (dtPart.Rows[i]["Print0"].ToString().Trim() == "")
                            {
                                PName = "不打印";
                            }
                            else if (dtPart.Rows[i]["Print0"].ToString().Trim() == "不打印")
                            {
                                PName = "不打印";
                            }
                            else if (dtPart.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                            {
                                PName = "";
                            }
                            else
                            {
                                PName = dtPart.Rows[i]["Print0"].ToString().Trim();
                            }

                            if (PName != "不打印")
                            {
                                // PRINTTYPE1 "0" prints one ticket holding all the place's dishes.
                                // Any other value prints a separate ticket per dish, each copied
                                // into a fresh one-row table.
                                if (ParamInfo.PRINTTYPE1 == "0")
                                {
                                    if (ParamInfo.PRINTNUMTYPE == "0")
                                    {
                                        PrintAddConsmumTagByPage("点餐单 (" + txtTable.Text.Trim() + ")",
                                            "即起", "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                                    }
                                    else
                                    {
                                        // The title uses the input ID from character 9 on, so the
                                        // ID must be longer than 8 characters.
                                        PrintAddConsmumTagByPage("点餐单 (" + txtInputID.Text.Substring(8) + ")",
                                            "即起", "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                                    }
                                }
                                else
                                {
                                    for (int k = 0; k < dt.Rows.Count; k++)
                                    {
                                        dtAll = this.CreatePrintTable(2);
                                        DataRow drs = dtAll.NewRow();
                                        for (int m = 0; m < dt.Columns.Count; m++)
                                        {
                                            drs[m] = dt.Rows[k][m];
                                        }
                                        dtAll.Rows.Add(drs);
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTagByPage("点餐单 (" + txtTable.Text.Trim() + ")",
                                                "即起", "", PName, Pmtype, PPaper, PCount, dtAll, txtInputID.Text);
                                        }
                                        else
                                        {
                                            PrintAddConsmumTagByPage("点餐单 (" + txtInputID.Text.Substring(8) + ")",
                                                "即起", "", PName, Pmtype, PPaper, PCount, dtAll, txtInputID.Text);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
                #endregion

                #region 传菜
                //取打印传菜数据[外送配送方式不为空]
                strCom = "";
                // Ordered by printer, so places sharing a delivery printer come in a row and are
                // merged into one serving ticket.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtPart = SqlHelper.ExecuteTables(strCom);
                PName = "";
                dt = this.CreatePrintTable(2);
                //新增传菜
                for (int i = 0; i < dtPart.Rows.Count; i++)
                {
                    if (Convert.ToInt32(dtPart.Rows[i]["Print_cnt"]) > 0)               //若选择打印
                    {
                        Pmtype = dtPart.Rows[i]["Print_tp"].ToString().Trim();          //打印模板
                        PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();          //纸张类型
                        PCount = dtPart.Rows[i]["Print_cnt"].ToString().Trim();         //打印张数
                        // The same printer as the previous row, or the first row, keeps adding to
                        // the current ticket.
                        if (PName == dtPart.Rows[i]["Print0"].ToString().Trim() || PName == "")
                        {
                            #region 相同打印机
                            PName = dtPart.Rows[i]["Print0"].ToString().Trim();         //打印机
                            drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drAll.Length; j++)
                            {
                                // With PRINT_CHUANCAI "0", dishes of place '01' are left off
                                // serving tickets.
                                if (ParamInfo.PRINT_CHUANCAI == "0" && drAll[j]["PlaceID"].ToString() == "01")
                                {
                                    //如果指定不打印厨房，则跳过
                                    continue;
                                }
                                newrow = dt.NewRow();
                                #region 位赋值
                                if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString();
                                }
                                else
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                                }

                                newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                                newrow["MSG"] = drAll[j]["Memos"].ToString();
                                // Serving tickets carry order number "0", not the dish's own.
                                newrow["ORD"] = "0";
                                #endregion
                                dt.Rows.Add(newrow);
                            }
                            #endregion
                        }
                        else
                        {
                            #region 不同打印机
                            //若打印数量打印，再清空，重新装载
                            if (dt.Rows.Count > 0)
                            {
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                {
                                    PrintAddConsmumTagByPage("传菜单 (" + txtTable.Text.Trim() + ")", txtInputID.Text.Substring(8), "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                                }
                                else
                                {
                                    PrintAddConsmumTagByPage("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                                }
                            }

                            dt = this.CreatePrintTable(2);                              //打印数据表
                            PName = dtPart.Rows[i]["Print0"].ToString().Trim();         //打印机
                            PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();      //纸张类型

                            //复制菜单项
                            drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drAll.Length; j++)
                            {
                                if (ParamInfo.PRINT_CHUANCAI == "0" && drAll[j]["PlaceID"].ToString() == "01")
                                {
                                    //如果指定不打印厨房，则跳过
                                    continue;
                                }
                                newrow = dt.NewRow();
                                #region 位赋值
                                if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString();
                                }
                                else
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                                }

                                newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                                newrow["MSG"] = drAll[j]["Memos"].ToString();
                                newrow["ORD"] = "0";
                                #endregion
                                dt.Rows.Add(newrow);
                            }
                            #endregion
                        }
                    }
                }
                //打印最后一张
                if (dt.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + txtTable.Text.Trim() + ")", txtInputID.Text.Substring(8), "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                    }
                    else
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", PName, Pmtype, PPaper, PCount, dt, txtInputID.Text);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Rethrows, so a failure stops the remaining tickets and reaches the caller.
                throw ex;
            }
        }
        #endregion

        #region 状态控制
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //最终关闭
        private void CheckOutB_FormClosed(object sender, FormClosedEventArgs e)
        {
            // When the customer display is enabled, it shows the change amount as the form closes.
            if (ParamInfo.KEXIAN != "0")
            {
                //单项显示找零金额
                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData(this.txtPriceL.Text);
            }
        }
        //扫描数据结果处理
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            // Scans are ignored while another form is active. This keeps a scanner input from
            // filling this form behind a dialog.
            if (this != Form.ActiveForm) return;            //若当前不激活，则不允许操作
            if (this.pnlCC.Visible)
            {
                //请输入会员号
                if (codes.Result.Length > 1 && ParamInfo.WRITECARDID == "1")
                {
                    this.txtCardCC.Text = codes.Result;
                }
            }
        }
        //窗体关闭,关闭自动扫描
        private void CheckOutB_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The scanner hook is stopped before closing so no scan events arrive at a disposed
            // form.
            listener.Stop();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
