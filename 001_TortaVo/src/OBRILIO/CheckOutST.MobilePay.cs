/*
 * Runs the mobile-payment part of the checkout form. It opens a WeChat or Alipay payment panel,
 * shows a fixed or server-generated QR code, accepts a scanned customer barcode, prints a payment
 * slip and finally closes the bill through GetCheckOut. btnWx_Click and btnAli_Click prepare pnlWX
 * and set lbPayTitle, whose text WXOK_Click, btnQRPrint_Click and BarcodePay then read to tell the
 * two services apart. WXYS holds the amount due and WXZF the amount collected, and their
 * difference is what GetCheckOut receives. When ParamInfo.JIEZHANG_QRCODE is "1" the flow goes
 * through the server via LoadingYun; otherwise a fixed local QR image is shown and WXOK settles
 * directly, with a second screen mirroring the code on the AD form's imgQR.
 */
namespace TortaVo.OBRILIO
{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using TortaVo.IXVELIN.Systems;
    using TortaVo.Properties;
    using System;
    using System.Collections.Specialized;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public partial class CheckOutST : BaseForm
    {
        /// <summary>
        /// Opens the WeChat panel. A non-zero card amount or an active points tag first requires
        /// ParamInfo.PING_YN to be "1"; otherwise a message is shown and nothing opens. txtCard
        /// must hold a number, because Convert.ToDecimal throws on empty or non-numeric text.
        /// </summary>
        private void btnWx_Click(object sender, EventArgs e)
        {
            // poupWinClose runs before any check, so popups close even when a check below returns
            // early.
            poupWinClose();
            string strReaderCardID = txtCard.Text.ToString();
            if (Convert.ToDecimal(strReaderCardID) != 0m)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因未申请网络认证，不能使用此功能！");
                    return;
                }
            }
            // The points check counts as active unless the tag is null, blank or "0".
            if (!((this.txtPoint.Tag == null) || (this.txtPoint.Tag.ToString().Trim() == "") || (this.txtPoint.Tag.ToString().Trim() == "0")))
            {
                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因未申请网络认证，不能使用此功能！");
                    return;
                }
            }
            // Server mode: the code is only requested later by WXOK_Click, so this branch opens
            // the amount-entry stage with the image hidden and the panel 210 pixels tall.
            if (ParamInfo.JIEZHANG_QRCODE == "1")
            {
                // A LOGIN_GUBUM of 0 blocks server payment and opens the Register dialog modally
                // instead of the panel.
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("因未申请网络认证，不能使用此功能！");
                    new Register().ShowDialog();
                }
                else
                {
                    this.WxImg.Visible = false;
                    this.pnlNumKey.Visible = false;
                    this.btnPayFH.Visible = false;
                    // During amount entry the cancel button sits at (268,123). WXOK_Click moves it
                    // down once a code is shown, and WXQX_Click puts it back here.
                    this.WXQX.Location = new Point(0x10c, 0x7b);
                    this.pnlWX.Size = new Size(0x23e, 210);
                    this.pnlWX.Visible = true;
                    this.txtTM.Text = "";
                    this.lbPayTitle.Text = "微信支付";
                    // WXYS gets the result of Zhifu() and is later taken as the amount due. WXZF
                    // starts with the same value and is fully selected so that typing replaces it;
                    // for example, with 128.0 due the cashier can type 120.
                    this.WXYS.Text = this.Zhifu();
                    this.WXZF.Text = this.WXYS.Text;
                    this.WXZF.Enabled = true;
                    this.WXZF.Focus();
                    this.WXZF.Select(0, this.WXZF.Text.Length);
                    this.pnlNumKey.BringToFront();
                }
            }
            else
            {
                // Static mode: a fixed QR image file in the working directory is required. Without
                // it the user is asked to set one and the panel stays closed.
                if (!File.Exists("WEIXIN_ZHIFU_QRCODE.jpg"))
                {
                    ShowMsg("请设定微信支付二维码！");
                    return;
                }
                this.btnQRPrint.Visible = true;
                this.lbPayTitle.Text = "微信支付";
                this.WxImg.Load("WEIXIN_ZHIFU_QRCODE.jpg");
                this.WxImg.Visible = true;
                // WXOK becomes the checkout button at (85,215), since in this mode clicking it
                // settles the bill without contacting the server.
                this.WXOK.Left = 0x55;
                this.WXOK.Text = "结  账";
                this.WXOK.Top = 0xd7;
                this.btnQRPrint.Visible = true;
                this.pnlWX.Size = new Size(0x23e, 0x136);
                this.pnlWX.Visible = true;
                this.txtTM.Text = "";
                // With more than one screen, the same image is also shown on the AD form if that
                // form is open; if it is not open, this step is skipped.
                Screen[] screenArray = Screen.AllScreens;
                if (screenArray.Length > 1)
                {
                    AD ad = (AD) Application.OpenForms["AD"];
                    if (ad != null)
                    {
                        ad.imgQR.Load("WEIXIN_ZHIFU_QRCODE.jpg");
                        ad.imgQR.Visible = true;
                    }
                }
                this.WXYS.Text = this.Zhifu();
                this.WXZF.Text = this.WXYS.Text;
                this.WXZF.Enabled = true;
                this.WXZF.Focus();
                this.WXZF.Select(0, this.WXZF.Text.Length);
            }
        }

        /// <summary>
        /// Builds and prints a payment slip. It combines a 13-slot array of bill, table and amount
        /// lines with an item table taken from gvConsum. Slots whose condition is not met stay
        /// null.
        /// </summary>
        private void btnQRPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string[] strArray = new string[13];
                strArray[0] = "账单号：" + this.txtInputID.Text.Trim();
                strArray[1] = "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]";
                decimal num = Convert.ToDecimal(this.txtPriceY.Text);
                strArray[2] = "消费 总 额：" + this.txtPrice.Text;
                // The minimum-spend line appears only when the bill total is below txtMin.
                if (Convert.ToDecimal(this.txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                {
                    strArray[3] = "最低 消 费：" + this.txtMin.Text;
                }
                if (Convert.ToDecimal(this.txtDeposit.Text) > 0m)
                {
                    strArray[4] = "押金 金 额：" + this.txtDeposit.Text;
                }
                if (Convert.ToDecimal(this.txtService.Text) > 0m)
                {
                    strArray[5] = "服  务  费：" + this.txtService.Text;
                }
                if (Convert.ToDecimal(this.txtSale.Text) > 0m)
                {
                    // The discount label depends on whether cmbDisCount.Tag is "0" and whether
                    // txtName.Tag is blank. Both Tags must be non-null here, or ToString throws.
                    if (this.cmbDisCount.Tag.ToString() == "0")
                    {
                        strArray[6] = "会员卡打折：" + this.txtSale.Text;
                    }
                    else if (this.txtName.Tag.ToString().Trim() == "")
                    {
                        strArray[6] = "方案 打 折：" + this.txtSale.Text;
                    }
                    else
                    {
                        strArray[6] = "打折方案/会员卡打折：" + this.txtSale.Text;
                    }
                }
                if (Convert.ToDecimal(this.txtCard.Text) > 0m)
                {
                    strArray[7] = "存储卡支付：" + this.txtCard.Text;
                    num -= Convert.ToDecimal(this.txtCard.Text);
                }
                if (Convert.ToDecimal(this.txtCoupon.Text) > 0m)
                {
                    strArray[8] = "代金券卡支付：" + this.txtCoupon.Text;
                    num -= Convert.ToDecimal(this.txtCoupon.Text);
                }
                if (Convert.ToDecimal(this.txtGua.Text) > 0m)
                {
                    strArray[10] = "单位 挂 账：" + this.txtGua.Text;
                    num -= Convert.ToDecimal(this.txtGua.Text);
                }
                if (Convert.ToDecimal(this.txtSy.Text) > 0m)
                {
                    strArray[11] = "任意 打 折：" + this.txtSy.Text;
                    num -= Convert.ToDecimal(this.txtSy.Text);
                }
                // The payable line comes from WXZF, the collected amount, formatted with one
                // decimal, so 95.26 prints as 95.3.
                strArray[12] = "应付 金 额：" + Convert.ToDecimal(this.WXZF.Text).ToString("0.0");
                DataTable dtItem = this.CreatePrintTable(1);
                DataRow row;
                int num2;
                // With PRINTBACK "0" or "2", each grid row prints on its own according to BuyFlag.
                // Flags 1 and 5 print as normal lines, 2 as a returned line scaled by CountFlag,
                // and 4 and 3 as transferred and gift lines with amount 0.0; rows with any other
                // BuyFlag are left out.
                if ((ParamInfo.PRINTBACK == "0") || (ParamInfo.PRINTBACK == "2"))
                {
                    for (num2 = 0; num2 < this.gvConsum.Rows.Count; num2++)
                    {
                        if ((this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "1") || (this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "5"))
                        {
                            row = dtItem.NewRow();
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString();
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[num2].Cells["Counts"].Value.ToString();
                            // The line amount is SPrice times Counts, so 12.5 × 2 gives "25.0".
                            row["PC"] = (Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["Counts"].Value)).ToString("0.0");
                            dtItem.Rows.Add(row);
                        }
                        else if (this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            row = dtItem.NewRow();
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString() + "(退)";
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[num2].Cells["Counts"].Value.ToString();
                            // The sign follows CountFlag, so a CountFlag of -1 with 12.5 × 2 gives
                            // "-25.0".
                            row["PC"] = (((Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["Counts"].Value)) * Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["CountFlag"].Value.ToString()))).ToString("0.0");
                            dtItem.Rows.Add(row);
                        }
                        else if (this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            row = dtItem.NewRow();
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString() + "(转)";
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[num2].Cells["Counts"].Value.ToString();
                            row["PC"] = "0.0";
                            dtItem.Rows.Add(row);
                        }
                        else if (this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            row = dtItem.NewRow();
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString() + "(赠)";
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[num2].Cells["Counts"].Value.ToString();
                            row["PC"] = "0.0";
                            dtItem.Rows.Add(row);
                        }
                    }
                }
                else
                {
                    // Otherwise rows are merged per MenuID. A copy of the grid's DataTable is
                    // consumed as rows are matched, so each dish is counted once.
                    DataTable table = ((DataTable) this.gvConsum.DataSource).Copy();
                    for (num2 = 0; num2 < this.gvConsum.Rows.Count; num2++)
                    {
                        row = dtItem.NewRow();
                        // Gift rows (BuyFlag 3) still print one by one with amount 0.0. The row
                        // created just above is replaced and never added.
                        if (this.gvConsum.Rows[num2].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            row = dtItem.NewRow();
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString() + "(赠)";
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[num2].Cells["Counts"].Value.ToString();
                            row["PC"] = "0.0";
                            dtItem.Rows.Add(row);
                        }
                        else
                        {
                            row["NM"] = this.gvConsum.Rows[num2].Cells["MenuName"].Value.ToString();
                            row["NUM"] = "0";
                            // The copy is walked backwards so that RemoveAt does not shift rows
                            // still to be visited. Each row with this MenuID adds CountFlag ×
                            // Counts and is then removed; rows of 3 with CountFlag 1 and 1 with
                            // CountFlag -1 give NUM "2.0".
                            for (int i = table.Rows.Count - 1; i >= 0; i--)
                            {
                                if (this.gvConsum.Rows[num2].Cells["MenuID"].Value.ToString() == table.Rows[i]["MenuID"].ToString())
                                {
                                    row["NUM"] = (Convert.ToDecimal(row["NUM"]) + (Convert.ToDecimal(table.Rows[i]["CountFlag"]) * Convert.ToDecimal(table.Rows[i]["Counts"]))).ToString("0.0");
                                    table.Rows.RemoveAt(i);
                                }
                            }
                            // A later grid row whose MenuID was already consumed finds no matches
                            // and keeps NUM 0, so it is skipped here. A dish whose net count is
                            // zero or negative is skipped too.
                            if (Convert.ToDecimal(row["NUM"]) <= 0m)
                            {
                                continue;
                            }
                            // The amount is computed from the merged count before NUM is rewritten
                            // as "price×count" text; SPrice 12.5 with count 2.0 gives "25.0" and
                            // "12.5×2.0".
                            row["PC"] = (Convert.ToDecimal(this.gvConsum.Rows[num2].Cells["SPrice"].Value) * Convert.ToDecimal(row["NUM"])).ToString("0.0");
                            row["NUM"] = this.gvConsum.Rows[num2].Cells["SPrice"].Value.ToString() + "×" + row["NUM"];
                            dtItem.Rows.Add(row);
                        }
                    }
                }
                // The slip type passed to PrintWeixinPayTag is "1" under the WeChat title and "2"
                // otherwise. The image is cloned so the print job gets its own copy of the code
                // shown.
                if (this.lbPayTitle.Text == "微信支付")
                {
                    this.PrintWeixinPayTag(dtItem, strArray, (Image) this.WxImg.Image.Clone(), "1");
                }
                else
                {
                    this.PrintWeixinPayTag(dtItem, strArray, (Image) this.WxImg.Image.Clone(), "2");
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Confirms the amount in the payment panel. In server mode it requests a code for WXZF and
        /// displays it, without calling GetCheckOut itself; in static mode it settles at once
        /// through GetCheckOut. Any exception not caught inside ends with the NoPay image and a
        /// connection message.
        /// </summary>
        private void WXOK_Click(object sender, EventArgs e)
        {
            try
            {
                string str;
                decimal num;
                Screen[] screenArray;
                AD ad;
                NameValueCollection parameters;
                if (ParamInfo.JIEZHANG_QRCODE == "1")
                {
                    if (this.WXZF.Text == "")
                    {
                        MessageBox.Show("请正确输入实收金额！");
                    }
                    else
                    {
                        // An empty or non-numeric amount stops here with a message and leaves the
                        // panel in entry mode.
                        num = 0m;
                        if (!decimal.TryParse(this.WXZF.Text, out num))
                        {
                            MessageBox.Show("请正确输入实收金额！");
                        }
                        else
                        {
                            // Once the amount is valid, the panel grows to 310 pixels, the image
                            // is shown and WXZF is disabled. This fixes the amount used both for
                            // the request and for the later settlement.
                            this.pnlWX.Size = new Size(0x23e, 0x136);
                            this.WxImg.Visible = true;
                            this.WXZF.Enabled = false;
                            if (this.lbPayTitle.Text == "微信支付")
                            {
                                // An empty ParamInfo.WEIXIN_PAY means WeChat payment is not
                                // enabled for the merchant, which is shown with the NoPay image.
                                if (!(ParamInfo.WEIXIN_PAY == ""))
                                {
                                    this.WXMSG.Visible = false;
                                    this.pnlNumKey.Visible = false;
                                    parameters = new NameValueCollection();
                                    // Fields are joined with ≌: a leading "2", VPN_ID, the bill
                                    // number from txtInputID, and the amount in fen as an integer.
                                    // Convert.ToInt32 rounds after the ×100, so 12.50 becomes
                                    // 1250.
                                    parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + this.txtInputID.Text.Trim() + "≌" + Convert.ToInt32(Convert.ToDecimal(this.WXZF.Text) * 100m).ToString());
                                    try
                                    {
                                        // WxImg.Load uses the string returned by LoadingYun as the
                                        // image location, and the image is then mirrored to the AD
                                        // form on a second screen. A failure is caught here, so
                                        // the panel shows NoPay and no exception is rethrown.
                                        str = this.LoadingYun(parameters, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/GetWxPayQrCode/0");
                                        this.WxImg.Load(str);
                                        screenArray = Screen.AllScreens;
                                        if (screenArray.Length > 1)
                                        {
                                            ad = (AD) Application.OpenForms["AD"];
                                            if (ad != null)
                                            {
                                                ad.imgQR.Image = this.WxImg.Image;
                                                ad.imgQR.Visible = true;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        this.WxImg.Image = Resources.NoPay;
                                        this.WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                    }
                                }
                                else
                                {
                                    this.WxImg.Image = Resources.NoPay;
                                    this.WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }
                            else if (!(ParamInfo.ALI_PAY == ""))
                            {
                                this.WXMSG.Visible = false;
                                parameters = new NameValueCollection();
                                // The Alipay request uses a generated order number instead of the
                                // bill number: the current time as yyyyMMddHHmmss followed by a
                                // random value from 1 to 9999. It also sends WXZF's text as it
                                // stands rather than converted to fen.
                                parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 0x2710).ToString() + "≌" + this.WXZF.Text);
                                try
                                {
                                    str = this.LoadingYun(parameters, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/PreCreate/AliPayQrCode/0");
                                    this.WxImg.Load(str);
                                    screenArray = Screen.AllScreens;
                                    if (screenArray.Length > 1)
                                    {
                                        ad = (AD) Application.OpenForms["AD"];
                                        if (ad != null)
                                        {
                                            ad.imgQR.Image = this.WxImg.Image;
                                            ad.imgQR.Visible = true;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    this.WxImg.Image = Resources.NoPay;
                                    this.WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }
                            else
                            {
                                this.WxImg.Image = Resources.NoPay;
                                this.WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                            }
                            // Once a code or error image is shown, cancel moves to (70,215) beside
                            // the print button, and focus goes to txtTM.
                            this.WXQX.Left = 0x46;
                            this.WXQX.Top = 0xd7;
                            this.btnQRPrint.Visible = true;
                            this.txtTM.Focus();
                        }
                    }
                }
                else
                {
                    // Static mode settles with type "6" for WeChat and "7" for Alipay, passing due
                    // minus collected; 100 due and 95 collected passes 5.
                    if (this.lbPayTitle.Text == "微信支付")
                    {
                        this.GetCheckOut("6", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                    }
                    else
                    {
                        this.GetCheckOut("7", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                    }
                    this.pnlWX.Visible = false;
                }
            }
            catch (Exception)
            {
                // This outer catch covers errors outside the inner try blocks, such as a
                // non-numeric amount in the static-mode settlement, and shows the same connection
                // message.
                this.WxImg.Image = Resources.NoPay;
                this.WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
            }
        }

        /// <summary>
        /// Cancels the payment. The cancel button returns to its entry position, the panel, keypad
        /// and print button are hidden, and the code on the customer screen is hidden too.
        /// </summary>
        private void WXQX_Click(object sender, EventArgs e)
        {
            this.WXQX.Left = 0x10c;
            this.WXQX.Top = 0x7b;
            this.pnlWX.Visible = false;
            this.pnlNumKey.Visible = false;
            this.btnQRPrint.Visible = false;
            Screen[] screenArray = Screen.AllScreens;
            if (screenArray.Length > 1)
            {
                AD ad = (AD) Application.OpenForms["AD"];
                if (ad != null)
                {
                    ad.imgQR.Visible = false;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as btnWx_Click for Alipay, with two differences. The card and
        /// points checks require LOGIN_GUBUM to be non-zero and open Register when it is 0, and the
        /// static branch takes the amount due from txtPriceY rather than Zhifu().
        /// </summary>
        private void btnAli_Click(object sender, EventArgs e)
        {
            poupWinClose();
            string strReaderCardID = this.txtCard.Text.ToString();
            if (Convert.ToDecimal(strReaderCardID) != 0m)
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    ShowMsg("因未申请网络认证，不能使用此功能！");
                    new Register().ShowDialog();
                    return;
                }
            }
            if (!((this.txtPoint.Tag == null) || (this.txtPoint.Tag.ToString().Trim() == "") || (this.txtPoint.Tag.ToString().Trim() == "0")))
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    ShowMsg("因未申请网络认证，不能使用此功能！");
                    new Register().ShowDialog();
                    return;
                }
            }
            if (ParamInfo.JIEZHANG_QRCODE == "1")
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("因未申请网络认证，不能使用此功能！");
                    new Register().ShowDialog();
                }
                else
                {
                    this.WxImg.Visible = false;
                    this.pnlNumKey.Visible = false;
                    this.btnPayFH.Visible = false;
                    this.WXQX.Location = new Point(0x10c, 0x7b);
                    this.pnlWX.Size = new Size(0x23e, 210);
                    this.pnlWX.Visible = true;
                    this.txtTM.Text = "";
                    this.lbPayTitle.Text = "支付宝支付";
                    this.WXYS.Text = this.Zhifu();
                    this.WXZF.Text = this.WXYS.Text;
                    this.WXZF.Enabled = true;
                    this.WXZF.Focus();
                    this.WXZF.Select(0, this.WXZF.Text.Length);
                    this.pnlNumKey.BringToFront();
                }
            }
            else
            {
                // Static Alipay mode needs its own fixed image file, which is checked and loaded
                // the same way as the WeChat one.
                if (!File.Exists("ZHIFUBAO_ZHIFU_QRCODE.jpg"))
                {
                    ShowMsg("请设定支付宝支付二维码！");
                    return;
                }
                this.btnQRPrint.Visible = true;
                this.lbPayTitle.Text = "支付宝支付";
                this.WxImg.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg");
                this.WxImg.Visible = true;
                this.WXOK.Left = 0x55;
                this.WXOK.Text = "结  账";
                this.WXOK.Top = 0xd7;
                this.btnQRPrint.Visible = true;
                this.pnlWX.Size = new Size(0x23e, 0x136);
                this.pnlWX.Visible = true;
                this.txtTM.Text = "";
                Screen[] screenArray = Screen.AllScreens;
                if (screenArray.Length > 1)
                {
                    AD ad = (AD) Application.OpenForms["AD"];
                    if (ad != null)
                    {
                        ad.imgQR.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg");
                        ad.imgQR.Visible = true;
                    }
                }
                this.WXYS.Text = this.txtPriceY.Text;
                this.WXZF.Text = this.WXYS.Text;
                this.WXZF.Enabled = true;
                this.WXZF.Focus();
                this.WXZF.Select(0, this.WXZF.Text.Length);
            }
        }

        /// <summary>
        /// Scanner input is handled only while this form is the active form. With pnlWX open, any
        /// result longer than one character is treated as a payment code. Otherwise, with pnlCC
        /// open and WRITECARDID "1", the result fills the card field.
        /// </summary>
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            if (this == Form.ActiveForm)
            {
                if (this.pnlWX.Visible)
                {
                    if (codes.Result.Length <= 1)
                    {
                        return;
                    }
                    this.BarcodePay(codes.Result);
                }
                else if (this.pnlCC.Visible && ((codes.Result.Length > 1) && (ParamInfo.WRITECARDID == "1")))
                {
                    this.txtCardCC.Text = codes.Result;
                }
            }
        }

        /// <summary>
        /// Sends a scanned customer code to the server for the service named by lbPayTitle. It does
        /// nothing unless txtTM is enabled and non-blank, even though the code itself comes from
        /// the parameter. Every outcome ends in WexinPayOK: errors become text that starts with "1"
        /// for WeChat or "2" for Alipay followed by 错误：, which WexinPayOK recognises.
        /// </summary>
        private void BarcodePay(string code)
        {
            if (this.txtTM.Enabled && (this.txtTM.Text.Trim() != ""))
            {
                NameValueCollection parameters;
                string str;
                Exception exception;
                if (this.lbPayTitle.Text == "微信支付")
                {
                    try
                    {
                        if (!(ParamInfo.WEIXIN_PAY == ""))
                        {
                            this.WXMSG.Visible = false;
                            this.pnlNumKey.Visible = false;
                            parameters = new NameValueCollection();
                            // These are the same fields as the WeChat QR request, with the scanned
                            // code appended as a fifth field.
                            parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + this.txtInputID.Text.Trim() + "≌" + Convert.ToInt32(Convert.ToDecimal(this.WXZF.Text) * 100m).ToString() + "≌" + code);
                            try
                            {
                                str = this.LoadingYun(parameters, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/MicroPay/Run/0");
                                this.WexinPayOK(str);
                            }
                            catch (Exception exception2)
                            {
                                exception = exception2;
                                this.WexinPayOK("1错误：" + exception.Message);
                            }
                        }
                        else
                        {
                            this.WexinPayOK("1错误：未开通微信支付");
                        }
                    }
                    catch (Exception exception3)
                    {
                        exception = exception3;
                        this.WexinPayOK("1错误：" + exception.Message);
                    }
                }
                else
                {
                    try
                    {
                        if (!(ParamInfo.ALI_PAY == ""))
                        {
                            this.WXMSG.Visible = false;
                            parameters = new NameValueCollection();
                            // These are the same fields as the Alipay QR request, with the scanned
                            // code appended.
                            parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 0x2710).ToString() + "≌" + this.WXZF.Text + "≌" + code);
                            try
                            {
                                str = this.LoadingYun(parameters, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/BarcodePay/AliPayBarCode/0");
                                this.WexinPayOK(str);
                            }
                            catch (Exception exception4)
                            {
                                exception = exception4;
                                this.WexinPayOK("2错误：" + exception.Message);
                            }
                        }
                        else
                        {
                            this.WexinPayOK("2错误：未开通支付宝支付");
                        }
                    }
                    catch (Exception exception5)
                    {
                        exception = exception5;
                        this.WexinPayOK("2错误：" + exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Interprets a payment result string. Text containing 错误： counts as a failure: the NoPay
        /// image is shown and the first character picks the message, "1" for WeChat and anything
        /// else for Alipay. Any other text counts as success: OKPay is shown and the bill settles
        /// through GetCheckOut, with a first character of "1" choosing type "6" and anything else
        /// "7".
        /// </summary>
        public void WexinPayOK(string data)
        {
            if (!(data.IndexOf("错误：") <= -1))
            {
                this.WxImg.Image = Resources.NoPay;
                if (data.Substring(0, 1) == "1")
                {
                    this.WXMSG.Text = "微信支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
                else
                {
                    this.WXMSG.Text = "支付宝支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
            }
            else
            {
                this.WxImg.Image = Resources.OKPay;
                if (data.Substring(0, 1) == "1")
                {
                    // The amount passed is due minus collected, read from WXYS and WXZF as they
                    // stood when the panel was confirmed.
                    this.GetCheckOut("6", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                }
                else
                {
                    this.GetCheckOut("7", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                }
            }
        }

        /// <summary>
        /// The plain checkout button closes popups and settles with type "0" and a zero difference.
        /// Exceptions are shown to the user in a message box and not propagated.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.poupWinClose();
                this.GetCheckOut("0", 0m);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }
    }
}
