/*
 * Handles three checkout actions on the CheckOutA form: editing a dish's price by hand, showing a
 * WeChat Pay or Alipay QR code, and charging a customer's scanned payment code. Double-clicking a
 * grid row opens pnlSY, and confirming writes the new unit price back into that row. The WeChat
 * and Alipay buttons share pnlWX and its controls; lbPayTitle records which one is open, and
 * BarcodePay reads it later. Each request posts a "≌"-joined var_data field to the host named by
 * the MSW_IP app setting, and any request failure shows the NoPay image.
 */
#region

using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Properties;
using Newtonsoft.Json;

#endregion

namespace TortaVo.OBRILIO
{
    public partial class CheckOutA : Common.Controls.BaseForm
    {
        #region 由打 折
        private void gvConsum_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A price can be edited only while chkSY is ticked.
            if (!chkSY.Checked)
            {
                ShowMessge(1, "请选择任意打折选项！");
                return;
            }

            if (gvConsum.SelectedRows.Count == 0) return;
            // A row qualifies only if IsDiscount is true and BuyFlag is "1" or "5";
            // double-clicking any other row does nothing.
            if (Convert.ToBoolean(gvConsum.SelectedRows[0].Cells["IsDiscount"].Value) == true && (gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "5"))
            {
                txtPriceSY.Text = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                // The Tag keeps the price from before the edit so btnOKSY_Click can work out how
                // much was taken off.
                txtPriceSY.Tag = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                pnlSY.Visible = true;
                txtPriceSY.Focus();
                txtPriceSY.Select(0, txtPriceSY.Text.Length);
            }
        }
        private void txtPriceSY_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter only moves focus to the OK button, so the user presses Enter again to confirm.
            if (e.KeyChar == '\r') btnOKSY.Select();
        }

        private void btnOKSY_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtPriceSY.Text.Trim() == "")
                {
                    ShowMessge(1, "请正确输入折后单价！");
                    return;
                }

                // Uses the row selected when the panel opened, so the grid selection must not
                // change while pnlSY is shown.
                gvConsum.SelectedRows[0].Cells["ZPrice"].Value = txtPriceSY.Text;
                // Line total is unit price × Counts × CountFlag; for example 15 × 2 × 1 gives 30.
                gvConsum.SelectedRows[0].Cells["Price"].Value = Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value);
                // Adds (old price − new price) × Counts × CountFlag to txtSy; for example,
                // lowering 20 to 15 on 2 items with CountFlag 1 adds 10.
                txtSy.Text = Convert.ToDecimal(Convert.ToDecimal(txtSy.Text) + (Convert.ToDecimal(txtPriceSY.Tag) - Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value)) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value)).ToString();
                ZhaoLing();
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

        #region 微信，支付宝

        private void btnWx_Click(object sender, EventArgs e)
        {
            // When a card amount or member points are in use on a chain store, the server must be
            // reachable (PING_YN "1") and MEMBER must be set.
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.ISCHAIN == 1)
                {
                    if (ParamInfo.PING_YN == "1")
                    {
                        if(ParamInfo.MEMBER==false)
                        {
                            MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                }
            }
            if (txtPoint.Tag != null && txtPoint.Tag.ToString().Trim() != "" && txtPoint.Tag.ToString().Trim() != "0")
            {
                if (ParamInfo.ISCHAIN == 1)
                {
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (ParamInfo.MEMBER == false)
                        {
                            MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                }
            }
            // Every card and point check above is skipped for stores that are not chains, but
            // LOGIN_GUBUM must still be 3.
            if (ParamInfo.LOGIN_GUBUM != 3)
            {
                MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                return;
            }
            wxFlg = 1;
            WxImg.Visible = false;
            // The panel opens short, with just the amount fields; WXOK_Click enlarges it to 320 to
            // show the QR image.
            pnlWX.Size = new System.Drawing.Size(512, 210);
            pnlWX.Visible = true;
            txtTM.Text = "";
            lbPayTitle.Text = "微信支付";

            WXYS.Text = Zhifu();

            // The amount received starts at the amount due, from Zhifu(), and the cashier can
            // change it before confirming.
            WXZF.Text = WXYS.Text;
            WXZF.Enabled = true;

            WXZF.Focus();
            WXZF.Select(0, WXZF.Text.Length);
        }

        /// <summary>
        /// 微信支付
        /// </summary>
        private void WXOK_Click(object sender, EventArgs e)
        {
            try
            {
                wxFlg = 1;
                // wxFlg is set here as well as in btnWx_Click.
                pnlWX.Size = new System.Drawing.Size(512, 320);
                if (WXZF.Text == "")
                {
                    MessageBox.Show("请正确输入实收金额！");
                    return;
                }

                WxImg.Visible = true;
                WXZF.Enabled = false;

                if (ParamInfo.WEIXIN_PAY != "")
                {
                    WXMSG.Visible = false;
                    var webClient = new WebClient();
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    var parameters = new NameValueCollection();
                    // Sends "2", VPN_ID, txtInputID and the amount in hundredths, joined by "≌";
                    // 12.34 becomes 1234, and Convert.ToInt32 rounds any third decimal place.
                    parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString());
                    byte[] responseArray;
                    string result;
                    try
                    {
                        responseArray = webClient.UploadValues(
                            "http://" + ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/NativePay/GetWxPayQrCode/0",
                            "POST", parameters);
                        result = Encoding.UTF8.GetString(responseArray);
                        // The server's reply is read as an image location, and WxImg loads the QR
                        // code from it.
                        WxImg.Load(result);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the request or the image load lands here, so the cashier
                        // sees the NoPay image instead of an exception.
                        WxImg.Image = Resources.NoPay;
                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：5550100";
                    }

                }
                else
                {
                    WxImg.Image = Resources.NoPay;
                    WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：5550100";
                }
                // The cancel button moves below the enlarged panel; WXQX_Click puts it back.
                WXQX.Left = 14;
                WXQX.Top = 260;
                // Focus goes to txtTM so that a payment code scanned from the customer's phone
                // arrives there.
                txtTM.Focus();
            }
            catch (Exception)
            {
                WxImg.Image = Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：5550100";
            }
        }
        private void WXQX_Click(object sender, EventArgs e)
        {
            // Clearing wxFlg and hiding the panel ends any WeChat Pay session started by
            // btnWx_Click or WXOK_Click.
            wxFlg = 0;
            WXQX.Left = 259;
            WXQX.Top = 156;
            pnlWX.Visible = false;
        }

        private void btnAli_Click(object sender, EventArgs e)
        {
            try
            {
                txtTM.Text = "";
                txtTM.Focus();
                // The title is set to this text, so BarcodePay later shows the alizx image instead
                // of sending a WeChat Pay charge.
                lbPayTitle.Text = "支付宝支付";

                WXYS.Text = Zhifu();

                pnlWX.Visible = true;
                if (ParamInfo.WEIXIN_PAY != "")
                {
                    WXMSG.Visible = false;
                    var webClient = new WebClient();
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    var parameters = new NameValueCollection();
                    // The last field is the literal text "0.01", not an amount taken from WXZF.
                    parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim() + "≌0.01");
                    byte[] responseArray;
                    string result;
                    try
                    {
                        // Unlike the WeChat Pay flow, this request runs as soon as the button is
                        // pressed; there is no confirm step and no card or login check.
                        responseArray = webClient.UploadValues(
                            "http://" + ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/PreCreate/AliPayQrCode/0",
                            "POST", parameters);
                        result = Encoding.UTF8.GetString(responseArray);
                        WxImg.Load(result);
                    }
                    catch (Exception ex)
                    {
                        WxImg.Image = Resources.NoPay;
                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：5550100";
                    }
                }
                else
                {
                    WxImg.Image = Resources.NoPay;
                    WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：5550100";
                }
                txtTM.Focus();
            }
            catch (Exception)
            {
                WxImg.Image = Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：5550100";
            }
        }

        /// <summary>
        /// 判断是否是通过扫描枪扫描进来的
        /// </summary>
        private void txtTM_KeyPress(object sender, KeyPressEventArgs e)
        {
            // ts is the time since the previous key; dtStart is shared with tmAdd_Tick.
            var dtEnd = DateTime.Now;
            ts = dtEnd.Subtract(dtStart);
            // A scanner types much faster than a person, so two keys under 35 ms apart start
            // tmAdd; for example, keys at 0, 20 and 40 ms turn it on, while typing 200 ms apart
            // never does.
            if (ts.TotalMilliseconds < 35) {tmAdd.Enabled = true; }
            // Each key resets dtStart, so tmAdd waits until 100 ms after the last character.
            dtStart = dtEnd;
        }

        private void tmAdd_Tick(object sender, EventArgs e)
        {
            // If no key has come for 100 ms, the scan is taken as complete; switching the timer
            // off makes BarcodePay run once per scan.
            if (DateTime.Now.Subtract(dtStart).TotalMilliseconds > 100)
            {
                scanYn = true;
                tmAdd.Enabled = false;
                BarcodePay();
            }
        }

        private void btnBarCD_Click(object sender, EventArgs e)
        {
            // Lets the cashier submit a code typed by hand, which never starts the timer.
            BarcodePay();
        }
        #endregion
        
        /// <summary>
        /// 支付方式
        /// </summary>
        private void BarcodePay()
        {
            // Nothing is sent while txtTM is disabled or empty, so a stray timer tick or button
            // press does no harm.
            if (txtTM.Enabled == false||txtTM.Text.Trim()=="") return;
 
            if (lbPayTitle.Text == "微信支付")
            {
                try
                {
                    if (ParamInfo.WEIXIN_PAY != "")
                    {
                        WXMSG.Visible = false;
                        var webClient = new WebClient();
                        webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                        var parameters = new NameValueCollection();
                        // Same fields as the QR request, with the scanned code added as a fifth
                        // field and sent to the MicroPay endpoint.
                        parameters.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString() + "≌" + txtTM.Text);
                        byte[] responseArray;
                        string result;
                        try
                        {
                            responseArray = webClient.UploadValues("http://" + ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/MicroPay/Run/0", "POST", parameters);
                            result = Encoding.UTF8.GetString(responseArray);
                            // WexinPayOK receives the raw server reply, or the fixed "1错误：" text
                            // when the request cannot be made.
                            WexinPayOK(result);
                        }
                        catch (Exception ex)
                        {
                            WexinPayOK("1错误：");
                        }

                    }
                    else
                    {
                        WexinPayOK("1错误：");
                    }
                }
                catch (Exception ex)
                {
                    WexinPayOK("1错误：");
                }
            }
            else
            {
                // Any title other than the WeChat one, in practice the Alipay panel, only shows
                // the alizx image; no request is sent.
                WxImg.Image = Resources.alizx;
            }
        }
    }
}
