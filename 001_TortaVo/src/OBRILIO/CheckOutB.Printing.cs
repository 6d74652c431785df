/*
 * Builds the checkout receipt from the form and handles the form's closing and scanner events.
 * btnPrint_Click and PrintTag each turn the consumption grid into item rows with name (NM), unit
 * price × quantity (NUM) and line amount (PC). Each also builds an array of summary lines from the
 * form's amount text boxes, then passes both to PrintCheckOutTag. The two builders differ: the
 * button version totals gifted items into an extra line and shows errors in a message box, while
 * PrintTag rethrows, has no gift line and also lists returned and transferred dishes when
 * PRINTBACK is "2". The remaining handlers close the form, stop the scan listener while closing,
 * show change on the customer display after closing, and copy scanned codes into the card box.
 */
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
        /// Prints the checkout receipt on demand; any failure in parsing, lookup or printing is
        /// caught at the end and shown as a message instead of escaping the click handler.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            //打印数据[结账单]
            try
            {
                // Running total of gifted items at their normal price (SPrice × Counts), printed
                // later as the gift amount line.
                decimal mc = 0;
                DataTable dt = this.CreatePrintTable(1);
                DataRow dr;
                // Paper type for place '01', queried on each print; "0" forces plain pricing on
                // every bought item, and any other value allows the member-price form below.
                string pn = SqlHelper.ExecuteScalar(" select  Paper_tp from TBPlace where PlaceID='01'").ToString();

                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                {
                    // BuyFlag picks the row type: "1" and "5" are charged items, "2" returned, "4"
                    // transferred, "3" gifted; rows with any other flag are left off the receipt.
                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        if (pn == "0")
                        {
                            // Plain pricing, e.g. SPrice 12.5 and Counts 2 give NUM "12.5×2" and
                            // PC "25.0", as the product is formatted to one decimal.
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = (Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value))).ToString("0.0");
                        }
                        else
                        {
                            // Member price is shown only when the PRINT_MEM_PRICE setting is "1"
                            // and the discount combo's selected value is not "0"; SelectedValue
                            // must be set or ToString throws and the catch reports it.
                            if (ParamInfo.PRINT_MEM_PRICE == "1" && this.cmbDisCount.SelectedValue.ToString() != "0")
                            {
                                // Shows the normal price with the discounted ZPrice in brackets
                                // and charges ZPrice, e.g. SPrice 20, ZPrice 18, Counts 3 give
                                // "20(18)×3" and PC "54.0".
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
                            // Returned dishes are listed only when PRINTBACK is "0", always with a
                            // zero amount, so they never add to the printed item total.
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
                            // Transferred dishes follow the same PRINTBACK "0" rule as returned
                            // ones and also print a zero amount.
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
                        // Gifted items are always listed, at zero amount, whatever PRINTBACK is.
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = "0.0";
                        dt.Rows.Add(dr);

                        // Gift value is still accumulated at full price so the summary can show
                        // how much was given away, e.g. two gifts at 15.0 add 30.0.
                        mc += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                    }
                }
                // Seventeen summary slots in a fixed order; slots whose condition below is false
                // stay null and are passed that way to PrintCheckOutTag.
                string[] pm = new string[17];
                pm[0] = "账单号：" + this.txtInputID.Text.Trim();
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    pm[1] = "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]";
                }
                else
                {
                    // Sequence mode prints four characters starting at index 8 of the trimmed bill
                    // number, so a bill number shorter than 12 characters throws and ends up in
                    // the message box.
                    pm[1] = "顺序号：" + this.txtInputID.Text.Trim().Substring(8, 4) + "   [" + this.txtGuestCount.Text + "位]";
                }
                // Payable amount starts from txtPriceY and is reduced below by each positive
                // prepaid or written-off amount; e.g. 120 with card 50 and bank 30 prints "40.0".
                decimal pc = Convert.ToDecimal(this.txtPriceY.Text);
                pm[2] = "消费 总 额：" + this.txtPrice.Text;
                // The minimum-charge line appears only when the consumption total is below the
                // minimum; every amount box must hold a number or Convert.ToDecimal throws.
                if (Convert.ToDecimal(this.txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                {
                    pm[3] = "最低 消 费：" + this.txtMin.Text;
                }
                // Deposit and service fee lines are printed only when positive and, unlike the
                // payments below, do not change the payable amount.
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
                    // Discount label depends on the discount combo: "0" means member-card
                    // discount; otherwise an empty txtName.Tag means scheme discount only, and a
                    // non-empty one means scheme plus member card.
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
                    // Stored-value card, coupon, bank card, company account and free discount
                    // amounts are each subtracted from the payable amount only when greater than
                    // zero.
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

                // Gift line is added only when at least one gifted row was found, so slot 12 stays
                // null otherwise.
                if (Convert.ToDecimal(mc) > 0)
                {
                    pm[12] = "赠送 金 额：" + mc.ToString("0.0");
                }
                // Payable amount is formatted to one decimal and may go negative if the deductions
                // exceed txtPriceY.
                pm[13] = "应付 金 额：" + pc.ToString("0.0");

                pm[14] = "操作员：" + ParamInfo.USER_NAME;
                // Print time uses the current culture's default date and time format.
                pm[15] = "打印时间：" + System.DateTime.Now.ToString();

                pm[16] = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";

                PrintCheckOutTag(dt, pm);
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; nothing is printed when any step above
                // fails.
                MessageBox.Show(ex.Message );
            }
        }

        //打印数据函数[结账单]
        private void PrintTag()
        {
            try
            {
                // Sixteen slots: the same layout as the button version minus the gift line, so the
                // payable amount, operator, time and shop lines sit one index earlier.
                string[] pm = new string[16];
                pm[0] = "账单号：" + this.txtInputID.Text.Trim();
                if (ParamInfo.PRINTNUMTYPE == "0")
                    pm[1] = "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]";
                else
                    pm[1] = "顺序号：" + this.txtInputID.Text.Trim().Substring(8, 4) + "   [" + this.txtGuestCount.Text + "位]";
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

                // Gifts are not totalled here, so the payable line moves into slot 12.
                pm[12] = "应付 金 额：" + pc.ToString("0.0");

                pm[13] = "操作员：" + ParamInfo.USER_NAME;
                pm[14] = "打印时间：" + System.DateTime.Now.ToString();

                pm[15] = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";

                DataTable dt;
                dt = this.CreatePrintTable(1);
                // The header lines are built before the item table here, so a bad amount box fails
                // before the paper-type query runs.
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
                            // Returned dishes are listed when PRINTBACK is "0" or "2", a wider
                            // rule than in btnPrint_Click.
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
                            // Transferred dishes use the same "0" or "2" PRINTBACK rule as
                            // returned ones here.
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
                        // Gifted rows print at zero amount, and their value is not added to any
                        // total in this method.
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
                // Errors go back to the caller instead of being shown, so whoever calls PrintTag
                // must handle them.
                throw ex;
            }
        }
        //打印数据函数[点餐单]
        private void PrintCookTag()
        {
            // Prints the order slip for the current bill number and table text through the
            // two-argument overload.
            PrintCookTag(txtInputID.Text, txtTable.Text);
        }
        #endregion

        #region 状态控制
        private void button1_Click(object sender, EventArgs e)
        {
            // Closing runs CheckOutB_FormClosing and then CheckOutB_FormClosed.
            this.Close();
        }
        //最终关闭
        private void CheckOutB_FormClosed(object sender, FormClosedEventArgs e)
        {
            // With a customer display configured (KEXIAN not "0"), the change amount from
            // txtPriceL is shown after the form has closed.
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
            // The scan hook raises events wherever focus is, so scans are ignored unless this form
            // is the active one.
            if (this != Form.ActiveForm) return;            //若当前不激活，则不允许操作
            if (this.pnlCC.Visible)
            {
                //请输入会员号
                if (codes.Result.Length > 1 && ParamInfo.WRITECARDID == "1")
                {
                    // A scan fills the card number only when the card panel is visible, the code
                    // is longer than one character and WRITECARDID is "1"; otherwise it is
                    // dropped.
                    this.txtCardCC.Text = codes.Result;
                }
            }
        }
        //窗体关闭,关闭自动扫描
        private void CheckOutB_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the scanner listener before the form goes away so no more scan events reach
            // this form.
            listener.Stop();
        }
        #endregion

        /// <summary>
        /// Releases the designer's component container when disposing, then lets the base form
        /// release its own resources.
        /// </summary>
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
