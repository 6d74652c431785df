/*
 * Runs the payment steps of the consumption form: WeChat and Alipay QR or barcode payment,
 * printing a payment slip with the code, recalculating discounted totals, and member card lookup.
 * In QR mode (JIEZHANG_QRCODE "1"), btnAli_Click opens pnlWX and WXOK_Click posts the amount to
 * the server and loads the returned code image. A scanned customer code that reaches
 * Listener_ScanerEvent goes through BarcodePay to the server, and WexinPayOK turns the reply into
 * CheckoutInfo(3) for WeChat or CheckoutInfo(4) for Alipay. The text of lbPayTitle is the shared
 * state that picks the channel at every step. CheckDosCoutInfo rebuilds the grid prices and
 * txtPriceY from cmbDisCount, and btnCC_Click sets that combo from the member record.
 */
#region UsingList
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Data;
using System.Web;
using TortaVo.Common.Function;
using System.Xml.Serialization;
using TortaVo.OBRILIO;
using System.Collections.Specialized;
using Newtonsoft.Json;
using ZXing.Common;
using ZXing;
using TortaVo.Common.Controls;
using System.Drawing;
#endregion

namespace TortaVo.OBRILIO
{
    public partial class AddConsumB : TortaVo.Common.Controls.BaseForm
    {
        #region UIEvent

        /// <summary>
        /// Confirms the amount in pnlWX. In QR mode it asks the server for a payment code image for
        /// the amount in WXZF and shows it. Otherwise it checks out at once with type 4 for Alipay
        /// or 3 for WeChat and an empty data string.
        /// </summary>
        private void WXOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only mode "1" goes to the server; any other value skips the amount check and
                // settles the bill directly.
                if (ParamInfo.JIEZHANG_QRCODE == "1")
                {
                    //1.本地调用服务端接口
                    if (WXZF.Text == "") { MessageBox.Show("请正确输入实收金额！"); return; }
                    decimal wxzf = 0;
                    // The amount is parsed here only to reject bad input. Each request below
                    // converts WXZF.Text again on its own.
                    if (!decimal.TryParse(WXZF.Text, out wxzf)) { MessageBox.Show("请正确输入实收金额！"); return; }
                    // Grows the panel to 512x320 so the code image fits. It also locks WXZF so the
                    // amount printed later by btnQRPrint matches the amount sent to the server.
                    pnlWX.Size = new Size(512, 320);
                    WxImg.Visible = true;
                    WXZF.Enabled = false;
                    if (lbPayTitle.Text == "微信支付")
                    {
                        if (ParamInfo.WEIXIN_PAY != "")
                        {
                            WXMSG.Visible = false;
                            NameValueCollection param = new NameValueCollection();
                            // The fields are joined with "≌": a leading "2", VPN_ID, a
                            // yyyyMMddHHmmss timestamp and the amount in integer fen. For example,
                            // 12.50 becomes 1250; Convert.ToInt32 rounds a half fen to even, so
                            // 12.345 becomes 1234.
                            param.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString());
                            try
                            {
                                // LoadingYun's return value is used directly as the image location
                                // for PictureBox.Load. Any failure in either the request or the
                                // load falls into the catch and shows the NoPay image.
                                var returnstr = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/GetWxPayQrCode/0");
                                WxImg.Load(returnstr);
                            }
                            catch (Exception ex) //微信支付提示
                            {
                                WxImg.Image = Properties.Resources.NoPay;
                                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                            }
                        }
                        else { WxImg.Image = Properties.Resources.NoPay; WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL; }
                    }
                    else
                    {
                        if (ParamInfo.ALI_PAY != "")
                        {
                            if (ParamInfo.WEIXIN_PAY != "")
                            {
                                WXMSG.Visible = false;
                                NameValueCollection param = new NameValueCollection();
                                // Unlike the WeChat request, this one appends a random number from
                                // 1 to 9999 to the timestamp and sends WXZF.Text exactly as typed,
                                // in yuan, not converted to fen.
                                param.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text);
                                try
                                {
                                    var returnstr = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/PreCreate/AliPayQrCode/0");
                                    WxImg.Load(returnstr);
                                }
                                catch (Exception ex) //微信支付提示
                                {
                                    WxImg.Image = Properties.Resources.NoPay;
                                    WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }
                            else { WxImg.Image = Properties.Resources.NoPay; WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL; }
                        }
                        else { WxImg.Image = Properties.Resources.NoPay; WXMSG.Text = "您的商户不支持支付宝支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL; }
                    }
                    // Moves the cancel button to the bottom-left of the enlarged panel. WXQX_Click
                    // and a successful WexinPayOK move it back to 259,156.
                    WXQX.Left = 14; WXQX.Top = 260;
                    btnQRPrint.Visible = true;
                    // Puts focus on txtTM because BarcodePay acts only when txtTM is enabled and
                    // holds text.
                    txtTM.Focus();
                }
                else
                {
                    if (lbPayTitle.Text == "支付宝支付")
                    {
                        // With no server, the cashier confirms the payment by hand. Type 4 is
                        // passed for Alipay and 3 for WeChat, the same codes WexinPayOK uses for
                        // server replies.
                        CheckoutInfo(4, "");
                        pnlWX.Visible = false;
                    }
                    else
                    {
                        CheckoutInfo(3, "");
                        pnlWX.Visible = false;
                    }
                }
            }
            catch (Exception ex) //微信支付提示
            {
                // This outer catch covers errors outside the inner request blocks. It shows the
                // same WeChat failure text even when the panel is in Alipay mode.
                WxImg.Image = Properties.Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
            }
        }
        /// <summary>
        /// Cancels the QR panel and restores the cancel button position that WXOK_Click changed.
        /// </summary>
        private void WXQX_Click(object sender, EventArgs e)
        {
            WXQX.Left = 259; WXQX.Top = 156;
            pnlWX.Visible = false; btnQRPrint.Visible = false;
        }

        /// <summary>
        /// Opens the Alipay panel for the current bill and defaults the paid amount to the payable
        /// total txtPriceY, selecting it so typing replaces it.
        /// </summary>
        private void btnAli_Click(object sender, EventArgs e)
        {
            if (gvConsum.Rows.Count == 0)
            {
                ShowMsg("未发现新增的菜品信息！"); return;
            }
            if (ParamInfo.JIEZHANG_QRCODE == "1")
            {
                // QR mode needs network registration. When LOGIN_GUBUM is 0, the registration
                // dialog opens modally and the panel is not shown.
                if (ParamInfo.LOGIN_GUBUM == 0) { ShowMsg("因未申请网络认证，不能使用此功能！"); new TortaVo.OBRILIO.Register().ShowDialog(); return; }
                lbPayTitle.Text = "支付宝支付"; WxImg.Visible = false;
                // The panel stays at the smaller 512x210 with no image until WXOK_Click fetches
                // one.
                pnlWX.Size = new Size(512, 210);

                pnlWX.Visible = true;
                txtTM.Text = ""; WXYS.Text = txtPriceY.Text; WXZF.Text = WXYS.Text;
                WXZF.Enabled = true; WXZF.Focus(); WXZF.Select(0, WXZF.Text.Length);
            }
            else
            {
                // Without server QR mode, a fixed code image is read from this relative path,
                // which resolves against the process working directory.
                if (!File.Exists("ZHIFUBAO_ZHIFU_QRCODE.jpg")) { ShowMsg("请设定支付宝支付二维码！"); return; }
                lbPayTitle.Text = "支付宝支付"; WxImg.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg"); WxImg.Visible = true;
                // Here the confirm button moves to the bottom-left because the static image is
                // shown at once at full panel size.
                WXOK.Left = 14; WXOK.Top = 260; pnlWX.Size = new Size(512, 320);

                pnlWX.Visible = true;
                txtTM.Text = ""; WXYS.Text = txtPriceY.Text; WXZF.Text = WXYS.Text;
                WXZF.Enabled = true; WXZF.Focus(); WXZF.Select(0, WXZF.Text.Length);
            }
        }
        /// <summary>
        /// Routes scanner input only while this form is the active form. With pnlWX open the code
        /// is sent to BarcodePay; with pnlCC open it fills the card number, but only when
        /// WRITECARDID is "1".
        /// </summary>
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            if (!ReferenceEquals(this, Form.ActiveForm)) { return; }
            if (pnlWX.Visible) //微信支付
            {
                // Results of zero or one character are ignored, so stray single keystrokes do not
                // start a payment.
                if (codes.Result.Length > 1)
                {
                    BarcodePay(codes.Result);
                }
            }
            else if (pnlCC.Visible) //会员卡
            {
                if (codes.Result.Length > 1 && ParamInfo.WRITECARDID == "1")
                {
                    txtCardCC.Text = codes.Result;
                }
            }
        }
        //微信支付
        private void BarcodePay(string code)
        {
            // The scanned code comes from the parameter, yet txtTM must be enabled and non-blank,
            // which ties the scan to an open payment panel.
            if (!this.txtTM.Enabled) return;
            if (this.txtTM.Text.Trim() == "") return;
            if (lbPayTitle.Text == "微信支付")
            {
                try
                {
                    if (ParamInfo.WEIXIN_PAY != "")
                    {
                        WXMSG.Visible = false;
                        NameValueCollection param = new NameValueCollection();
                        // Same field layout as the QR request plus the customer's code as a fifth
                        // "≌" field. The amount is in fen, for example 30.00 becomes 3000.
                        param.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString() + "≌" + code);
                       
                        try
                        {
                            var returnstr = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/MicroPay/Run/0");
                            WexinPayOK(returnstr);
                        }
                        catch (Exception ex) //微信支付提示
                        {
                            // Errors are passed on as "1错误：…" so that WexinPayOK, which reads the
                            // first character and looks for "错误：", shows the WeChat failure text.
                            WexinPayOK("1错误：" + ex.Message);
                        }
                        
                    }
                    else
                    {
                        WexinPayOK("1错误：未开通微信支付");
                    }
                }
                catch (Exception ex) //微信支付提示
                {
                    WexinPayOK("1错误：" + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (ParamInfo.ALI_PAY != "")
                    {
                        WXMSG.Visible = false;
                        NameValueCollection param = new NameValueCollection();
                        // The Alipay barcode request sends the amount as typed in yuan, not in
                        // fen.
                        param.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text + "≌" + code);


                        try
                        {
                            var returnstr = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/BarcodePay/AliPayBarCode/0");
                            WexinPayOK(returnstr);
                        }
                        catch (Exception ex) //微信支付提示
                        {
                            // The "2" prefix makes WexinPayOK report an Alipay failure.
                            WexinPayOK("2错误：" + ex.Message);
                        }
                        
                    }
                    else
                    {
                        WexinPayOK("2错误：未开通支付宝支付");
                    }
                }
                catch (Exception ex) //微信支付提示
                {
                    WexinPayOK("2错误：" + ex.Message);
                }
            }
        }
        //打印二维码
        private void btnQRPrint_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable Table = CreatePrintTable(1);
                DataRow dr;decimal meatc = 0;
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    // BuyFlag 1 and 5 lines print at their grid Price and count toward the total
                    // meatc.
                    if (dtConsum.Rows[i]["BuyFlag"].ToString() == "1" || dtConsum.Rows[i]["BuyFlag"].ToString() == "5")
                    {
                        dr = Table.NewRow();
                        dr["NM"] = dtConsum.Rows[i]["MenuName"].ToString(); dr["NUM"] = dtConsum.Rows[i]["SPrice"].ToString() + "×" + dtConsum.Rows[i]["Counts"].ToString();
                        dr["PC"] = Convert.ToDecimal(dtConsum.Rows[i]["Price"]).ToString("0.0");
                        Table.Rows.Add(dr); meatc += Convert.ToDecimal(dtConsum.Rows[i]["Price"]);
                    }
                    else if (dtConsum.Rows[i]["BuyFlag"].ToString() == "2")
                    {
                        // Returned (2) and transferred (4) lines print only when PRINTBACK is "0"
                        // or "2". They show 0.0 and never add to meatc.
                        if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                        {
                            dr = Table.NewRow();
                            dr["NM"] = dtConsum.Rows[i]["MenuName"].ToString() + "(退)"; dr["NUM"] = dtConsum.Rows[i]["SPrice"].ToString() + "×" + dtConsum.Rows[i]["Counts"].ToString();
                            dr["PC"] = "0.0"; Table.Rows.Add(dr);
                        }
                    }
                    else if (dtConsum.Rows[i]["BuyFlag"].ToString() == "4")
                    {
                        if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                        {
                            dr = Table.NewRow();
                            dr["NM"] = dtConsum.Rows[i]["MenuName"].ToString() + "(转)"; dr["NUM"] = dtConsum.Rows[i]["SPrice"].ToString() + "×" + dtConsum.Rows[i]["Counts"].ToString();
                            dr["PC"] = "0.0"; Table.Rows.Add(dr);
                        }
                    }
                    else if (dtConsum.Rows[i]["BuyFlag"].ToString() == "3")
                    {
                        dr = Table.NewRow();
                        dr["NM"] = dtConsum.Rows[i]["MenuName"].ToString() + "(赠)"; dr["NUM"] = dtConsum.Rows[i]["SPrice"].ToString() + "×" + dtConsum.Rows[i]["Counts"].ToString();
                        // Gift lines print at 0.0 but add their list value SPrice×Counts to meatc.
                        // This makes the gift value appear in the discount line below.
                        dr["PC"] = "0.0"; Table.Rows.Add(dr); meatc += Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]);
                    }
                    // This is a separate if rather than an else-if, but BuyFlag "6" matches none
                    // of the branches above, so each row is still counted once.
                    if (dtConsum.Rows[i]["BuyFlag"].ToString() == "6")
                    {
                        dr = Table.NewRow();
                        dr["NM"] = dtConsum.Rows[i]["MenuName"].ToString() + "(外)"; dr["NUM"] = dtConsum.Rows[i]["SPrice"].ToString() + "×" + dtConsum.Rows[i]["Counts"].ToString();
                        dr["PC"] = Convert.ToDecimal(dtConsum.Rows[i]["Price"]).ToString("0.0");
                        Table.Rows.Add(dr);  meatc += Convert.ToDecimal(dtConsum.Rows[i]["Price"]);
                    }
                }
                // The third slot receives "应付金额" directly when there is no discount, leaving slot
                // five empty.
                string[] strSumInfo = new string[5] { "账单号：", "餐台号：" + txtTable.Text, "消费总额：" + meatc.ToString("0.0"), string.Empty, string.Empty };
                if (meatc != Convert.ToDecimal(txtPriceY.Text))
                {
                    // The discount is the difference between the line total and the payable total.
                    // For example, meatc 80 and txtPriceY 72 print "优惠金额：8.0", and the payable
                    // line shows WXZF.
                    strSumInfo[3] = "优惠金额：" + Convert.ToDecimal(meatc - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                    strSumInfo[4] = "应付金额：" + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                }
                else
                {
                    strSumInfo[3] = "应付金额：" + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                }
                if(lbPayTitle.Text== "微信支付")
                {
                    // The last argument "1" marks WeChat and "2" marks Alipay, the same prefixes
                    // the server replies use.
                    PrintWeixinPayTag(Table, strSumInfo, (Image)WxImg.Image.Clone(), "1");
                }
                else
                {
                    PrintWeixinPayTag(Table, strSumInfo, (Image)WxImg.Image.Clone(), "2");
                }
            }
            catch (Exception ex) { throw ex; }
        }
        //微信二维码处理
        public void WexinPayOK(string data)
        {
            if (data.IndexOf("错误：") > -1) //微信支付提示
            {
                WxImg.Image = Properties.Resources.NoPay;
                // The first character is read with Substring(0, 1), so an empty reply would throw
                // here.
                if (data.Substring(0, 1) == "1")
                {
                    WXMSG.Text = "微信支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
                else
                {
                    WXMSG.Text = "支付宝支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
            }
            else
            {
                // A reply starting with any other character does nothing except move the cancel
                // button back.
                if (data.Substring(0, 1) == "1") { CheckoutInfo(3, data); } else if (data.Substring(0, 1) == "2") { CheckoutInfo(4, data); }
                WXQX.Left = 259; WXQX.Top = 156;
            }
        }
        #endregion
        private void chkSY_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// strFlag 1 blocks recalculation. This lets code fill or change the combo without
        /// recomputing prices.
        /// </summary>
        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try { if (strFlag == 1) { return; } CheckDosCoutInfo(); }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        #region 更新打折信息
        /// <summary>
        /// Recomputes every grid line price and the totals from scratch. txtPrice gets the list
        /// total and txtPriceY gets the payable total after discount and rounding. sswrY gets the
        /// amount removed by rounding, and txtPriceL the change owed from the received amount
        /// txtPriceF.
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                txtPrice.Text = "0.0";
                // A blank received amount becomes 0.0 so the change calculation at the end can
                // parse it.
                if (txtPriceF.Text.Trim() == "") { txtPriceF.Text = "0.0"; }
                txtPriceY.Text = "0.0"; txtPriceF.Focus(); txtPriceF.Select(0, txtPriceF.Text.Length);
                chkCoupon.Enabled = true;
                for (int i = 0; i < gvConsum.Rows.Count; i++)//重新计算金额
                {
                    // The base price is SPrice×Counts×CountFlag. For example, 20×2×1 gives 40.0.
                    // txtPrice adds SPrice×Counts without CountFlag, while txtPriceY includes it.
                    gvConsum.Rows[i].Cells["Price"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                }
                // salePrice holds the total discount for this pass and is subtracted from
                // txtPriceY after the loops.
                salePrice = 0;
                if (cmbDisCount.SelectedValue.ToString() != "0")
                {
                    //打折后的单价计算
                    if (cmbDisCount.SelectedValue.ToString() == "10")
                    {
                        for (int i = 0; i < gvConsum.Rows.Count; i++)//重新计算金额
                        {
                            if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                // For the "10" option, discountable lines are repriced at MPrice.
                                // For example, MPrice 18 with 2 items gives 36.0 and adds
                                // (20−18)×2 = 4 to salePrice.
                                gvConsum.Rows[i].Cells["Price"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                                salePrice += (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString());
                            }
                        }
                    }
                    else
                    {
                        //打折后的单价计算
                        strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + Convert.ToInt64(cmbDisCount.SelectedValue).ToString();
                        // The discount is applied only if an active (UseYn=0) TBDiscountType row
                        // exists. With no row, prices stay at the base prices from the first loop.
                        DataTable Disc = SqlHelper.ExecuteTables(strCom);
                        bool discValid = true;
                        if (Disc.Rows.Count > 0)
                        {
                            // DiscountFlag "0" always applies, "1" depends on the weekday, "2" on
                            // a date window, and any other value disables the discount.
                            if (Disc.Rows[0]["DiscountFlag"].ToString() == "0")
                            {
                                //有效
                            }
                            else if (Disc.Rows[0]["DiscountFlag"].ToString() == "1")
                            {
                                //星期设定
                                if (Disc.Rows[0][System.DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                {
                                    discValid = false;
                                }
                            }
                            else if (Disc.Rows[0]["DiscountFlag"].ToString() == "2")
                            {
                                //日期
                                if (Convert.ToInt32(System.DateTime.Now.ToString("MMdd")) < Convert.ToInt32(Disc.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(System.DateTime.Now.ToString("MMdd")) > Convert.ToInt32(Disc.Rows[0]["EndDate"].ToString()))
                                {
                                    discValid = false;
                                }
                            }
                            else
                            {
                                discValid = false;
                            }
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + Convert.ToInt64(cmbDisCount.SelectedValue).ToString();
                            DataTable DiscRange = SqlHelper.ExecuteTables(strCom);
                            // The discValid condition ends the loop at once when the discount does
                            // not apply, leaving base prices.
                            for (int i = 0; discValid && i < gvConsum.Rows.Count; i++)//重新计算金额
                            {
                                if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                                {
                                    // The rate is looked up by the line's ClassID in
                                    // TBDiscountRange. Lines whose class has no range row keep
                                    // their base price.
                                    DataRow[] dr = DiscRange.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                    if (dr.Length > 0)
                                    {
                                        // DiscountValue is a multiplier. For example, 0.8 turns 40
                                        // into 32.0 and adds 40×0.2 = 8 to salePrice.
                                        gvConsum.Rows[i].Cells["Price"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * Convert.ToDecimal(dr[0]["DiscountValue"].ToString())).ToString("0.0");
                                        salePrice += Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()));
                                    }
                                }
                            }
                        }
                    }
                }
                // Subtracts the discount from the base total, for example 80 − 8 = 72.0.
                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - salePrice).ToString("0.0");
                // Keeps the unrounded total so that after rounding sswrY holds the unrounded minus
                // the rounded amount. For example, 72.4 rounded up to 73 leaves sswrY = −0.6.
                sswrY = Convert.ToDecimal(txtPriceY.Text);
                // ISROUNDING "1" rounds up to a whole yuan, "2" rounds down, "3" rounds to
                // nearest, and any other value keeps the exact total.
                if (ParamInfo.ISROUNDING == "1")
                {
                    //向上取整
                    txtPriceY.Text = Math.Ceiling(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "2")
                {
                    //向下取整
                    txtPriceY.Text = Math.Floor(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "3")
                {
                    // Math.Round on a decimal rounds halves to even, so 72.5 becomes 72 and 73.5
                    // becomes 74.
                    txtPriceY.Text = Math.Round(Convert.ToDecimal(txtPriceY.Text), 0).ToString("0.0");
                }

                sswrY -= Convert.ToDecimal(txtPriceY.Text);
                // Change is the received amount minus the payable total. For example, 100 received
                // against 73 gives 27.0, and it goes negative when too little was entered.
                txtPriceL.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                txtPriceF.Focus(); txtPriceF.Select(0, txtPriceF.Text.Length);
            }
            catch (Exception ex) { throw ex; }

        }
        #endregion

        /// <summary>
        /// Hides all four payment popups. Clicks on the form background, groupBox1 and gvMain call
        /// this.
        /// </summary>
        private void poupWinClose()
        {
            pnlWX.Visible = false; pnlCC.Visible = false; pnlDJJ.Visible = false; pnlDJ.Visible = false;
        }
        private void AddConsumB_Click(object sender, EventArgs e)
        {
            poupWinClose();
        }

        private void groupBox1_Enter_1(object sender, EventArgs e)
        {
            poupWinClose();
        }
        private void gvMain_MouseClick(object sender, MouseEventArgs e)
        {
            poupWinClose();
        }
        
               

        #region 会员刷卡
        /// <summary>
        /// Opens the member card panel with fields reset. Any previous card data in arrMember is
        /// cleared, the password defaults to "000000", and the expected and paid amounts start from
        /// the current payable total.
        /// </summary>
        private void chkCard_Click(object sender, EventArgs e)
        {
            poupWinClose();
            if (dtConsum.Rows.Count == 0) { ShowMsg("未发现新增的菜品信息！"); return; }

            arrMember = new string[0]; cmbZhifu.SelectedIndex = 0;
            

            txtCardCC.Text = ""; txtPWCC.Text = "000000";
            txtNameCC.Text = "";
            txtTypeCC.Text = "";
            txtMoneyCC.Text = "0.0";
            txtPointCC.Text = "0.0";

            txtFXCC.Text = txtPrice.Text;
            txtYSCC.Text = txtPriceY.Text;
            txtSSCC.Text = txtPriceY.Text;
            pnlCC.Visible = true;
            rdoCC.Checked = false;
            rdoJF.Checked = false;
            txtCardCC.Focus();
        }
        /// <summary>
        /// Looks up a member card on the server and fills the panel. Each check that fails shows a
        /// message in both a dialog and lbMsgCC, moves focus and closes the loading screen before
        /// returning. This holds the invariant that the loading screen never stays open.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            if(ParamInfo.PING_YN != "1") { ShowMsg("因服务器无法连接，不能使用会员卡功能！"); return; }
            try
            {
                LoadingHelper.ShowLoadingScreen();
                // WRITECARDID chooses the card input: "0" is a typed number plus password, "1" is
                // a swiped or scanned number, and "2" reads the card through M1Card.
                if (ParamInfo.WRITECARDID == "0")
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员卡号！"); lbMsgCC.Text = "请输入会员卡号！"; txtCardCC.Focus(); LoadingHelper.CloseForm(); return;
                    }
                    if (txtPWCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员存储卡密码！"); lbMsgCC.Text = "请输入会员存储卡密码！"; LoadingHelper.CloseForm(); txtPWCC.Focus(); return;
                    }
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    if (txtCardCC.Text.Trim() == "") { ShowMsg("请刷会员卡！"); lbMsgCC.Text = "请刷会员卡！"; txtCardCC.Focus(); LoadingHelper.CloseForm(); return; }
                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    M1Card mcard = new M1Card();
                    // Only the text before the first '|' of the card read is used as the card
                    // number.
                    txtCardCC.Text = mcard.Read(20).Split('|')[0];
                    if (txtCardCC.Text.Trim() == "") { ShowMsg("请刷会员卡！"); lbMsgCC.Text = "请刷会员卡！"; txtCardCC.Focus(); LoadingHelper.CloseForm(); return; }
                }

                // A reply of "0" means no such card. Otherwise the reply is a "≌"-separated record
                // indexed below.
                string strCom = gf.getServerMemberInfoByCard(txtCardCC.Text);
                if (strCom == "0")
                {
                    ShowMsg("会员卡号不正确！"); lbMsgCC.Text = "会员卡号不正确！";
                    txtCardCC.Focus(); txtCardCC.Select(0, txtCardCC.Text.Length); LoadingHelper.CloseForm(); return;
                }

                arrMember = strCom.Split('≌');

                if (ParamInfo.WRITECARDID == "0")
                {
                    // The password in field 4 is compared without regard to case, and only in
                    // typed-entry mode.
                    if (arrMember[4].ToUpper() != txtPWCC.Text.Trim().ToUpper())
                    {
                        ShowMsg("会员卡密码不正确！"); lbMsgCC.Text = "会员卡密码不正确！";
                        txtPWCC.Focus(); txtPWCC.Select(0, txtPWCC.Text.Length); LoadingHelper.CloseForm(); return;
                    }
                }
                // A card with "0" in both field 15 and field 13 cannot be used to settle.
                if (arrMember[15].ToUpper() == "0" && arrMember[13].ToUpper() == "0")
                {
                    ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！"); lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus(); txtCardCC.Select(0, txtCardCC.Text.Length); LoadingHelper.CloseForm(); return;
                }
                if (arrMember[10].ToString() == "1")
                {
                    ShowMsg("因当前会员卡已被停用，不能进行结帐！"); lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus(); txtCardCC.Select(0, txtCardCC.Text.Length); LoadingHelper.CloseForm(); return;
                }
                // Field 11 is an expiry in yyyyMMdd form, and "00000000" means no expiry. It is
                // compared as an integer with today, so a date before today is refused.
                if (arrMember[11] != "00000000")
                {
                    if (Convert.ToInt32(arrMember[11]) < Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd")))
                    {
                        ShowMsg("因当前会员卡已被停用，不能进行结帐！"); lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus(); txtCardCC.Select(0, txtCardCC.Text.Length); LoadingHelper.CloseForm(); return;
                    }
                }
                txtNameCC.Text = arrMember[1]; 
                txtCardCC.Tag = arrMember[0];
                txtTypeCC.Text = arrMember[18];
                txtMoneyCC.Text = Convert.ToDecimal(arrMember[9]).ToString("0.0"); 
                txtMoneyCC.Tag = arrMember[14]; //折扣

                txtPointCC.Text = Convert.ToDecimal(arrMember[8]).ToString("0.0");
                txtPointCC.Tag = arrMember[13];//是否可返积分

                // Setting the discount combo to the card's discount can raise
                // cmbDisCount_SelectedIndexChanged and recompute txtPriceY. That is why the
                // expected and paid amounts are copied afterwards.
                cmbDisCount.SelectedValue = arrMember[14];
                txtYSCC.Text = txtPriceY.Text;
                txtSSCC.Text = txtPriceY.Text;
                string strMsg = "";
                // Stored-value payment is offered only when field 15 is nonzero. Points are always
                // enabled here, so the message always lists them. For example, field 15 of 1 and
                // field 14 of 0.9 give "存值卡结账,返积分或积分结账,打折".
                if (Convert.ToDecimal(arrMember[15]) == 0) { rdoCC.Checked = false; rdoCC.Enabled = false; strMsg = ""; } else { rdoCC.Enabled = true; strMsg = "存值卡结账"; }
                if (strMsg == "") { rdoJF.Enabled = true; strMsg = "返积分或积分结账"; } else { rdoJF.Enabled = true; strMsg += ",返积分或积分结账"; }
                if (Convert.ToDecimal(arrMember[14]) != 0) { if (strMsg == "") { strMsg = "打折"; } else { strMsg += ",打折"; } }
                // When both field 13 and field 14 are zero, stored-value payment is forced and
                // both choices are locked.
                if (Convert.ToDecimal(arrMember[13]) == 0 && Convert.ToDecimal(arrMember[14]) == 0)
                {
                   
                    rdoCC.Checked = true; rdoCC.Enabled = false;
                    rdoJF.Checked = false; rdoJF.Enabled = false;
                }
                if (strMsg != "")
                {
                    lbMsgCC.Text = "此卡可享受" + strMsg;
                }
                LoadingHelper.CloseForm();
            }
            catch (Exception ex) { LoadingHelper.CloseForm(); throw ex; }
        }
        /// <summary>
        /// This handler and the next one keep at most one of the two payment choices checked.
        /// </summary>
        private void rdoCC_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoCC.Checked) { rdoJF.Checked = false; }
        }
        private void rdoJF_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoJF.Checked) { rdoCC.Checked = false; }
        }
        
        #endregion
        
    }
}
