/*
 * Handles the checkout form's secondary payment steps: charging part of the bill to a
 * credit-account company, overriding one item's discounted unit price, and taking WeChat Pay or
 * Alipay payments by a fixed QR image, a server-generated QR code or a scanned customer barcode.
 * It also prints a slip that carries the QR picture. Company picks made by keyboard or mouse all
 * run the same lookup against TBCreditCompany, and btnOKGZ_Click later checks the fields that
 * lookup filled against the entered amount. The two payment buttons fill the shared pnlWX panel
 * and set lbPayTitle, whose text WXOK_Click, BarcodePay and btnQRPrint_Click compare to choose
 * their WeChat or Alipay branch. Results reach the form's totals through txtGua, txtSy, ZhaoLing
 * and GetCheckOut.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using TortaVo.Common.Function;
using System.IO;
using System.Net.Sockets;
using BaseForm = TortaVo.Common.Controls.BaseForm;
using TortaVo.Common.Controls;
using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutS : BaseForm
    {
        #region 挂账输入框和显示出来的下拉框事件

        /// <summary>
        /// Keyboard handling for the company text box while the match list is shown. Down (key code
        /// 40) moves focus into listGZ so the arrow keys scroll it, and Enter (13) takes the
        /// highlighted entry. Keys are ignored whenever the list is hidden. The Enter branch
        /// repeats the lookup in listGZ_KeyDown and listGZ_MouseClick, so a change to one usually
        /// needs the other two.
        /// </summary>
        private void txtCompanyGZ_KeyDown(object sender, KeyEventArgs e)
        {
            if (listGZ.Visible)
            {
                if (e.KeyValue == 40)
                {
                    listGZ.Focus();
                }
                else if (e.KeyValue == 13)
                {
                    // Enter with nothing highlighted returns without touching the text box or
                    // closing the list.
                    if (listGZ.SelectedItem == null) return;
                    // strGZ is 1 only while Text and Tag are rewritten; TextChanged fires
                    // synchronously on the Text assignment, so any handler reading strGZ at that
                    // moment sees 1.
                    strGZ = 1;
                    txtCompanyGZ.Text = this.listGZ.GetItemText(this.listGZ.SelectedItem);
                    // Tag carries the company ID taken from the list's value, while Text carries
                    // the display name; btnOKGZ_Click reads the ID from Tag.
                    txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                    strGZ = 0;
                    // The contact column name gets ParamInfo.LANGUAGE_FLAG appended and is aliased
                    // back to Contact, so the row read below always uses the name Contact; single
                    // quotes in the ID are doubled to keep the SQL literal intact.
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany"
                               + " WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable dt = SqlHelper.ExecuteTables(strCom);
                    if (dt.Rows.Count > 0)
                    {
                        txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                        // Limit and current balance are shown with one decimal place, e.g. 1000
                        // becomes 1000.0; btnOKGZ_Click parses these texts back to decimals for
                        // its limit check.
                        txtMaxGZ.Text = Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    }
                    else
                    {
                        // An unknown ID clears Tag to an empty string, which btnOKGZ_Click
                        // rejects, so no charge is applied until a company that exists is picked.
                        txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        txtCompanyGZ.Focus();
                        txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    }
                    // The list is unbound and hidden on both outcomes, so it closes whether or not
                    // the company was found.
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    strGZ = 0;
                }
            }
        }

        /// <summary>
        /// Keys pressed inside the match list. Up (38) and Down (40) fall through to the ListBox's
        /// own navigation, Enter (13) takes the highlighted company exactly as txtCompanyGZ_KeyDown
        /// does, and any other key sends focus back to the text box so further typing lands there.
        /// </summary>
        private void listGZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyValue == 38 || e.KeyValue == 40)
                {

                }
                else if (e.KeyValue == 13)
                {
                    strGZ = 1;
                    txtCompanyGZ.Text = this.listGZ.GetItemText(this.listGZ.SelectedItem);
                    txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                    strGZ = 0;
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany"
                               + " WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable dt = SqlHelper.ExecuteTables(strCom);
                    if (dt.Rows.Count > 0)
                    {
                        txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    }
                    else
                    {
                        txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        txtCompanyGZ.Focus();
                        txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    }
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    strGZ = 0;
                }
                else
                {
                    txtCompanyGZ.Focus();
                }
            }
            catch (Exception ex)
            {
                // Lookup or conversion errors, such as an empty MaxMoney that Convert.ToDecimal
                // cannot parse, are shown in a message box instead of propagating out of the
                // event.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Enter in the amount box moves focus to the OK button, so a second Enter presses it.
        /// </summary>
        private void txtZFGZ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKGZ.Select();
            }
        }

        /// <summary>
        /// Validates and applies a credit-account charge. Each rejection also resets txtGua to 0
        /// with an empty Tag, so an amount accepted earlier is withdrawn rather than left standing.
        /// </summary>
        private void btnOKGZ_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtCompanyGZ.Tag.ToString().Trim() == "")
                {
                    this.ShowMsg("挂账单位信息不正确！");
                    txtGua.Text = "0";
                    txtGua.Tag = "";
                    return;
                }
                // Only the literal texts empty and 0 are caught here; anything else is parsed
                // later by Convert.ToDecimal, and a parse failure lands in the catch below.
                if (txtZFGZ.Text.Trim() == "" || txtZFGZ.Text.Trim() == "0")
                {
                    this.ShowMsg("请正确输入支付金额！");
                    lbMsgGZ.Text = "请正确输入支付金额！";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    txtGua.Text = "0";
                    txtGua.Tag = "";
                    return;
                }
                // A limit of 0 skips the check entirely. Otherwise the new balance must stay
                // within the limit: with MaxMoney 1000.0, CreditAmount 800.0 and an entry of 250,
                // 1000 < 1050 rejects it, while an entry of 200 gives 1000 < 1000, which is false,
                // so it passes.
                if (Convert.ToDecimal(txtMaxGZ.Text) != 0)
                {
                    if (Convert.ToDecimal(txtMaxGZ.Text) < Convert.ToDecimal(txtMoneyGZ.Text) + Convert.ToDecimal(txtZFGZ.Text))
                    {
                        this.ShowMsg("挂账金额超出最大挂账限额！");
                        lbMsgGZ.Text = "挂账金额超出最大挂账限额！";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        txtGua.Text = "0";
                        txtGua.Tag = "";
                        return;
                    }
                }
                // The amount and the company ID are stored together on txtGua; ZhaoLing is called
                // only after both are set, then the panel closes and focus returns to txtPriceF.
                txtGua.Text = txtZFGZ.Text;
                txtGua.Tag = txtCompanyGZ.Tag;
                ZhaoLing();
                pnlGZ.Visible = false;
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Mouse pick from the match list; it runs the same lookup and panel update as the two
        /// Enter handlers.
        /// </summary>
        private void listGZ_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                strGZ = 1;
                txtCompanyGZ.Text = this.listGZ.GetItemText(this.listGZ.SelectedItem);
                txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                strGZ = 0;
                strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany"
                           + " WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count > 0)
                {
                    txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                    txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                    txtMaxGZ.Text = Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                    txtMoneyGZ.Text = Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                    lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length);
                }
                else
                {
                    txtCompanyGZ.Tag = "";
                    lbMsgGZ.Text = "挂账单位信息不正确";
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                }
                listGZ.DataSource = null;
                listGZ.Visible = false;
                strGZ = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 任意折扣
        /// <summary>
        /// Opens the price-override panel for the selected grid row. It needs the chkSY option
        /// ticked and a selected row, and only rows whose IsDiscount is true and whose BuyFlag is 1
        /// or 5 qualify; other rows are ignored without a message.
        /// </summary>
        private void gvConsum_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!chkSY.Checked)
            {
                this.ShowMsg("请选择任意打折选项！");
                return;
            }
            if (gvConsum.SelectedRows.Count == 0)
            {
                return;
            }
            if (Convert.ToBoolean(gvConsum.SelectedRows[0].Cells["IsDiscount"].Value) == true
                          && (gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "1"
                 || gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "5"))
            {
                txtPriceSY.Text = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                // Tag keeps the unit price as it was before editing; btnOKSY_Click needs it to
                // work out how much the override took off.
                txtPriceSY.Tag = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                pnlSY.Visible = true;
                txtPriceSY.Focus();
                txtPriceSY.Select(0, txtPriceSY.Text.Length);
            }
        }

        private void txtPriceSY_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKSY.Select();
            }
        }

        /// <summary>
        /// Writes the new unit price into the selected row and adds the reduction to txtSy. Price
        /// becomes ZPrice × Counts × CountFlag, and txtSy grows by (old ZPrice − new ZPrice) ×
        /// Counts × CountFlag. Example: old 20, new 15, Counts 2, CountFlag 1 gives Price 30 and
        /// adds 10 to txtSy; entering a higher price makes the addition negative.
        /// </summary>
        private void btnOKSY_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtPriceSY.Text.Trim() == "")
                {
                    this.ShowMsg("请正确输入折后单价！");
                    return;
                }
                // ZPrice is overwritten first, so both formulas below read the new price back from
                // the cell and the old price only from txtPriceSY.Tag.
                gvConsum.SelectedRows[0].Cells["ZPrice"].Value = txtPriceSY.Text;
                gvConsum.SelectedRows[0].Cells["Price"].Value = Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value);
                // Overrides add up in txtSy: editing the same row twice, 20 to 15 and then 15 to
                // 12 with Counts 2, adds 10 and then 6, because Tag is reset to the current price
                // each time the panel opens.
                txtSy.Text = Convert.ToDecimal(Convert.ToDecimal(txtSy.Text) + (Convert.ToDecimal(txtPriceSY.Tag) - Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value)) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value)).ToString();
                ZhaoLing();
                // The memo text is replaced, not appended, on every override.
                txtMemo.Text = "因客人要求，进行任意打折";
                pnlSY.Visible = false;
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Starts a WeChat Pay collection. If txtCard is non-zero, or txtPoint.Tag holds a value
        /// other than empty or 0, PING_YN must be 1 or the action stops. JIEZHANG_QRCODE then picks
        /// the mode: 1 opens the compact panel for a server-generated code after checking
        /// LOGIN_GUBUM, and any other value shows the fixed QR image file.
        /// </summary>
        private void btnWx_Click(object sender, EventArgs e)
        {
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，无法使用此功能！");
                    return;
                }
            }
            // The empty if-branch is the pass case: only a non-empty, non-zero point tag triggers
            // the connectivity check.
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
            {
            }
            else
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，无法使用此功能！");
                    return;
                }
            }
            if (ParamInfo.JIEZHANG_QRCODE == "1")
            {
                // LOGIN_GUBUM 0 blocks the online mode and opens the Register dialog modally; the
                // method returns afterwards, so the payment panel is not shown and the button must
                // be pressed again.
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("因未申请网络认证，不能使用此功能！");
                    Register re = new Register();
                    re.ShowDialog();
                    return;
                }
                else
                {
                    // The image stays hidden and the panel is 210 pixels high until WXOK_Click
                    // fetches a code and enlarges it to 320.
                    WxImg.Visible = false;
                    pnlWX.Size = new Size(512, 210);
                    pnlWX.Visible = true;
                    txtTM.Text = "";
                    lbPayTitle.Text = "微信支付";
                    // The due amount and the editable amount both start at Zhifu()'s result; in
                    // the fixed-image mode WXOK_Click passes their difference to GetCheckOut.
                    WXYS.Text = Zhifu();
                    WXZF.Text = WXYS.Text;
                    WXZF.Enabled = true;
                    WXZF.Focus();
                    WXZF.Select(0, WXZF.Text.Length);
                }
            }
            else
            {
                // The file name is relative, so it resolves against the process's current working
                // directory.
                if (!System.IO.File.Exists("WEIXIN_ZHIFU_QRCODE.jpg"))
                {
                    this.ShowMsg("请设定微信支付二维码！");
                    return;
                }
                btnQRPrint.Visible = true;
                lbPayTitle.Text = "微信支付";
                WxImg.Load("WEIXIN_ZHIFU_QRCODE.jpg");
                WxImg.Visible = true;
                WXOK.Left = 14;
                WXOK.Top = 260;
                pnlWX.Size = new Size(512, 320);
                pnlWX.Visible = true;
                txtTM.Text = "";
                lbPayTitle.Text = "微信支付";
                WXYS.Text = Zhifu();
                WXZF.Text = WXYS.Text;
                WXZF.Enabled = true;
                WXZF.Focus();
                WXZF.Select(0, WXZF.Text.Length);
            }
        }

        /// <summary>
        /// Confirms the amount in pnlWX. In online mode (JIEZHANG_QRCODE 1) it asks the server for
        /// a QR code for the entered amount, shows it and moves focus to txtTM; otherwise it
        /// settles directly through GetCheckOut with the gap between due and entered amounts, e.g.
        /// due 100 and entered 95 passes 5.
        /// </summary>
        private void WXOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (ParamInfo.JIEZHANG_QRCODE == "1")
                {
                    if (WXZF.Text == "")
                    {
                        MessageBox.Show("请正确输入实收金额！");
                        return;
                    }
                    decimal de = 0;
                    // Text that does not parse as a decimal is rejected before the panel is
                    // enlarged and WXZF is locked.
                    if (!decimal.TryParse(WXZF.Text, out de))
                    {
                        MessageBox.Show("请正确输入实收金额！");
                        return;
                    }
                    pnlWX.Size = new Size(512, 320);
                    WxImg.Visible = true;
                    // WXZF is disabled so the amount sent for the QR code stays fixed in the
                    // panel; BarcodePay reads the same WXZF.Text.
                    WXZF.Enabled = false;
                    if (lbPayTitle.Text == "微信支付")
                    {
                        // An empty WEIXIN_PAY setting means no request is made; the NoPay picture
                        // and a notice with the service phone are shown instead.
                        if (ParamInfo.WEIXIN_PAY != "")
                        {
                            WXMSG.Visible = false;
                            NameValueCollection nv = new NameValueCollection();
                            // var_data is a ≌-separated string: a leading 2, VPN_ID, an order
                            // number made of the 14-digit timestamp followed directly by a random
                            // 1 to 9999 (so 15 to 18 digits), and the amount × 100.
                            // Convert.ToInt32 rounds to the nearest integer with ties to even, so
                            // 12.50 becomes 1250 and 0.125 becomes 12.
                            nv.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100));
                            try
                            {
                                string text = LoadingYun(nv, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/GetWxPayQrCode/0");
                                // The server reply is used as an image location; PictureBox.Load
                                // fetches it synchronously, and a failure in either the request or
                                // the load falls to the catch, which shows the NoPay picture and
                                // the service phone.
                                WxImg.Load(text);
                            }
                            catch (Exception ex)
                            {
                                WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                            }
                        }
                        else
                        {
                            WxImg.Image = TortaVo.Properties.Resources.NoPay;
                            WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                        }
                    }
                    else
                    {
                        if (ParamInfo.ALI_PAY != "")
                        {
                            WXMSG.Visible = false;
                            NameValueCollection nv = new NameValueCollection();
                            // The Alipay payload has the same layout, but the amount is sent
                            // exactly as typed in WXZF rather than multiplied by 100, e.g. 12.50
                            // stays 12.50.
                            nv.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text);
                            try
                            {
                                string text = LoadingYun(nv, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/PreCreate/AliPayQrCode/0");
                                WxImg.Load(text);
                            }
                            catch (Exception ex)
                            {
                                WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                WXMSG.Text = "因服务器连接失败，无法支付宝支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                            }
                        }
                        else
                        {
                            WxImg.Image = TortaVo.Properties.Resources.NoPay;
                            WXMSG.Text = "您的商户不支持支付宝支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                        }
                    }
                    // WXQX is repositioned inside the enlarged panel and btnQRPrint is shown so
                    // the displayed code can be printed; focus goes to txtTM, which BarcodePay
                    // requires to be non-empty.
                    WXQX.Left = 14;
                    WXQX.Top = 260;
                    btnQRPrint.Visible = true;
                    txtTM.Focus();
                }
                else
                {
                    // Fixed-image mode makes no server call: GetCheckOut receives 6 when the title
                    // is the WeChat one and 7 otherwise, with due minus entered as the second
                    // argument.
                    if (lbPayTitle.Text == "微信支付")
                    {
                        GetCheckOut("6", Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text));
                    }
                    else
                    {
                        GetCheckOut("7", Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text));
                    }
                    pnlWX.Visible = false;
                }
            }
            catch (Exception ax)
            {
                // Any exception escaping the branches above, such as a conversion error, ends here
                // and shows the NoPay picture with a connection-failure message.
                WxImg.Image = TortaVo.Properties.Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
            }
        }

        /// <summary>
        /// Alipay counterpart of btnWx_Click with the same connectivity and registration checks; it
        /// sets lbPayTitle to the Alipay title, which is what later routes WXOK_Click, BarcodePay
        /// and btnQRPrint_Click to their Alipay branches.
        /// </summary>
        private void btnAli_Click(object sender, EventArgs e)
        {
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，无法使用此功能！");
                    return;
                }
            }
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
            {
            }
            else
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，无法使用此功能！");
                    return;
                }
            }
            if (ParamInfo.JIEZHANG_QRCODE == "1")
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("因未申请网络认证，不能使用此功能！");
                    Register re = new Register();
                    re.ShowDialog();
                    return;
                }
                else
                {
                    WxImg.Visible = false;
                    pnlWX.Size = new Size(512, 210);
                    pnlWX.Visible = true;
                    txtTM.Text = "";
                    lbPayTitle.Text = "支付宝支付";
                    WXYS.Text = Zhifu();
                    WXZF.Text = WXYS.Text;
                    WXZF.Enabled = true;
                    WXZF.Focus();
                    WXZF.Select(0, WXZF.Text.Length);
                }
            }
            else
            {
                // Uses its own fixed QR file name, also resolved against the current working
                // directory.
                if (!System.IO.File.Exists("ZHIFUBAO_ZHIFU_QRCODE.jpg"))
                {
                    this.ShowMsg("请设定支付宝支付二维码！");
                    return;
                }
                btnQRPrint.Visible = true;
                lbPayTitle.Text = "支付宝支付";
                WxImg.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg");
                WxImg.Visible = true;
                WXOK.Left = 14;
                WXOK.Top = 260;
                pnlWX.Size = new Size(512, 320);
                pnlWX.Visible = true;
                txtTM.Text = "";
                WXYS.Text = txtPriceY.Text;
                WXZF.Text = WXYS.Text;
                WXZF.Enabled = true;
                WXZF.Focus();
                WXZF.Select(0, WXZF.Text.Length);
            }
        }

        /// <summary>
        /// Routes a scanner hook result to whichever panel is open. Scans are ignored unless this
        /// form is the active form, and results of one character or less are dropped. pnlWX takes
        /// priority: with it open the code goes to BarcodePay; otherwise, with pnlCC open and
        /// WRITECARDID 1, it fills txtCardCC.
        /// </summary>
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            if (!this.Equals(System.Windows.Forms.Form.ActiveForm))
            {
                return;
            }
            if (pnlWX.Visible)
            {
                if (codes.Result.Length > 1)
                {
                    BarcodePay(codes.Result);
                }
            }
            else if (pnlCC.Visible)
            {
                if (codes.Result.Length > 1 && ParamInfo.WRITECARDID == "1")
                {
                    txtCardCC.Text = codes.Result;
                }
            }
        }


        /// <summary>
        /// Charges a customer's payment barcode. It does nothing unless txtTM is enabled and
        /// non-empty, while the scanned code itself comes from the argument. Past that check, every
        /// outcome goes to WexinPayOK: the server's reply text, or an error text prefixed with 1 in
        /// the WeChat branch and 2 in the Alipay branch.
        /// </summary>
        private void BarcodePay(string code)
        {
            if (!txtTM.Enabled || txtTM.Text.Trim() == "")
            {
                return;
            }
            if (lbPayTitle.Text == "微信支付")
            {
                try
                {
                    if (ParamInfo.WEIXIN_PAY != "")
                    {
                        WXMSG.Visible = false;
                        NameValueCollection nv = new NameValueCollection();
                        // The payload matches WXOK_Click's QR request plus the code as a fifth
                        // field; the amount is WXZF.Text × 100, e.g. 8.80 becomes 880.
                        nv.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100) + "≌" + code);
                        try
                        {
                            // The reply string is passed on unchanged, so WexinPayOK receives
                            // either the server's text or one of the prefixed error texts.
                            string text = LoadingYun(nv, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/MicroPay/Run/0");
                            WexinPayOK(text);
                        }
                        catch (Exception ex)
                        {
                            WexinPayOK("1错误：" + ex.Message);
                        }
                    }
                    else
                    {
                        WexinPayOK("1错误：未开通微信支付");
                    }
                }
                catch (Exception ex)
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
                        NameValueCollection nv = new NameValueCollection();
                        // Alipay sends the amount as typed and the scanned code as the fifth
                        // field.
                        nv.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text + "≌" + code);
                        try
                        {
                            string text = LoadingYun(nv, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/BarcodePay/AliPayBarCode/0");
                            WexinPayOK(text);
                        }
                        catch (Exception ex)
                        {
                            WexinPayOK("2错误：" + ex.Message);
                        }
                    }
                    else
                    {
                        WexinPayOK("2错误：未开通支付宝支付");
                    }
                }
                catch (Exception ex)
                {
                    WexinPayOK("2错误：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Prints a payment slip with the bill summary, item lines and the QR picture currently in
        /// WxImg. yue is a fixed 13-slot array; slots whose condition is false stay null and slot 9
        /// is never filled, so the print call receives null entries.
        /// </summary>
        private void btnQRPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string[] yue = new string[13];
                yue[0] = "账单号：" + txtInputID.Text.Trim();
                yue[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                decimal numberUI = Convert.ToDecimal(txtPriceY.Text);
                yue[2] = "消费 总 额：" + txtPrice.Text;
                // The minimum-spend line appears only when the consumption total is below the
                // minimum, e.g. a total of 80 with a minimum of 100.
                if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                {
                    yue[3] = "最低 消 费：" + txtMin.Text;
                }
                if (Convert.ToDecimal(txtDeposit.Text) > 0)
                {
                    yue[4] = "押金 金 额：" + txtDeposit.Text;
                }
                if (Convert.ToDecimal(txtService.Text) > 0)
                {
                    yue[5] = "服  务  费：" + txtService.Text;
                }
                if (Convert.ToDecimal(txtSale.Text) > 0)
                {
                    // The discount label depends on cmbDisCount: value 0 gets one label, otherwise
                    // the text depends on whether txtName.Tag is empty. Both are read only when
                    // txtSale is positive.
                    if (cmbDisCount.SelectedValue.ToString() == "0")
                    {
                        yue[6] = "会员卡打折：" + txtSale.Text;
                    }
                    else
                    {
                        if (txtName.Tag.ToString().Trim() == "")
                        {
                            yue[6] = "方案 打 折：" + txtSale.Text;
                        }
                        else
                        {
                            yue[6] = "打折方案/会员卡打折：" + txtSale.Text;
                        }
                    }
                }
                if (Convert.ToDecimal(txtCard.Text) > 0)
                {
                    yue[7] = "存储卡支付：" + txtCard.Text;
                    numberUI = numberUI - Convert.ToDecimal(txtCard.Text);
                }
                if (Convert.ToDecimal(txtCoupon.Text) > 0)
                {
                    yue[8] = "代金券卡支付：" + txtCoupon.Text;
                    numberUI = numberUI - Convert.ToDecimal(txtCoupon.Text);
                }
                if (Convert.ToDecimal(txtGua.Text) > 0)
                {
                    yue[10] = "单位 挂 账：" + txtGua.Text;
                    numberUI = numberUI - Convert.ToDecimal(txtGua.Text);
                }
                if (Convert.ToDecimal(txtSy.Text) > 0)
                {
                    yue[11] = "任意 打 折：" + txtSy.Text;
                    numberUI = numberUI - Convert.ToDecimal(txtSy.Text);
                }
                // The payable line is the amount in WXZF with one decimal, e.g. 95 prints as 95.0.
                yue[12] = "应付 金 额：" + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                DataTable mytable = CreatePrintTable(1);
                DataRow dr;
                // PRINTBACK 0 or 2 prints one line per grid row; any other value merges rows by
                // MenuID in the else branch.
                if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                {
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        // BuyFlag 1 and 5 print SPrice × Counts; 2 also multiplies by CountFlag
                        // and adds a marker to the name; 4 and 3 print a zero amount with their
                        // own markers; rows with any other BuyFlag are left out. Example: SPrice
                        // 12 and Counts 3 print 12×3 and 36.0.
                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                        {
                            dr = mytable.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                            mytable.Rows.Add(dr);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            dr = mytable.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                            mytable.Rows.Add(dr);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            dr = mytable.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString(); ;
                            dr["PC"] = "0.0";
                            mytable.Rows.Add(dr);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            dr = mytable.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString(); ;
                            dr["PC"] = "0.0";
                            mytable.Rows.Add(dr);
                        }
                    }
                }
                else
                {
                    // Merged mode: each MenuID is printed once, on the first grid row where it
                    // appears, with its quantity summed over a copy of the bound DataTable.
                    DataTable dtCopy = ((DataTable)gvConsum.DataSource).Copy();
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        dr = mytable.NewRow();
                        // BuyFlag 3 rows are never merged: each prints its own zero-amount line
                        // and skips the rest of the loop.
                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            dr = mytable.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString(); ;
                            dr["PC"] = "0.0";
                            mytable.Rows.Add(dr);
                            continue;
                        }
                        // An earlier non-3 row with the same MenuID means this item was already
                        // printed, so this row is skipped; for rows A, A, B only the first A and B
                        // produce lines.
                        bool seenMenu = false;
                        for (int k = 0; k < i; k++)
                        {
                            if (gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() != "3"
                                && gvConsum.Rows[k].Cells["MenuID"].Value.ToString() == gvConsum.Rows[i].Cells["MenuID"].Value.ToString())
                            {
                                seenMenu = true;
                                break;
                            }
                        }
                        if (seenMenu)
                        {
                            continue;
                        }
                        dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        dr["NUM"] = "0";
                        // The sum runs over every table row with this MenuID, BuyFlag 3 rows
                        // included, adding CountFlag × Counts; e.g. Counts 2 and Counts 1, both
                        // with CountFlag 1, total 3.0.
                        for (int j = 0; j < dtCopy.Rows.Count; j++)
                        {
                            if (gvConsum.Rows[i].Cells["MenuID"].Value.ToString() == dtCopy.Rows[j]["MenuID"].ToString())
                            {
                                dr["NUM"] = Convert.ToDecimal(Convert.ToDecimal(dr["NUM"]) + Convert.ToDecimal(dtCopy.Rows[j]["CountFlag"]) * Convert.ToDecimal(dtCopy.Rows[j]["Counts"])).ToString("0.0");
                            }
                        }
                        // Items whose total is zero or negative print nothing; otherwise the
                        // amount is this row's SPrice times the total, and NUM is rewritten from
                        // the bare number to price×total, e.g. 12×3.0 with amount 36.0.
                        if (Convert.ToDecimal(dr["NUM"]) > 0)
                        {
                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(dr["NUM"])).ToString("0.0");
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + dr["NUM"];
                            mytable.Rows.Add(dr);
                        }
                    }
                }
                // The slip gets a clone of the displayed picture, so printing holds its own Image
                // instance; the last argument is 1 for the WeChat title and 2 otherwise.
                if (lbPayTitle.Text == "微信支付")
                {
                    this.PrintWeixinPayTag(mytable, yue, (Image)WxImg.Image.Clone(), "1");
                }
                else
                {
                    this.PrintWeixinPayTag(mytable, yue, (Image)WxImg.Image.Clone(), "2");
                }
            }
            catch (Exception ex)
            {
                // Errors are rethrown to the caller of this click handler rather than shown in a
                // message box.
                throw ex;
            }
        }
    }
}
