/*
 * Handles payment results and the OK button of the CheckOutS form, passing each settlement to
 * GetCheckOut with a one-character code and an amount. A payment result picks a success or failure
 * image, and its first character chooses WeChat (code 6) or Alipay (code 7). The OK button settles
 * with code 0 and a zero amount. The other handlers reset the txtSy and memo fields or hide the QR
 * payment panel.
 */
namespace TortaVo.OBRILIO
{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using ZXing;

    public partial class CheckOutS : BaseForm
    {
        /// <summary>
        /// Text containing "错误：" counts as failure. A first character of "1" means WeChat and
        /// anything else means Alipay, so data must be non-empty or Substring throws.
        /// </summary>
        public void WexinPayOK(string data)
        {
            if (data.IndexOf("错误：") > -1)
            {
                this.WxImg.Image = Properties.Resources.NoPay;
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
                this.WxImg.Image = Properties.Resources.OKPay;
                if (data.Substring(0, 1) == "1")
                {
                    // The amount is WXYS minus WXZF, for example 50.00 minus 45.00 gives 5.00.
                    // Non-numeric text in either box makes Convert.ToDecimal throw, and nothing
                    // here catches it.
                    this.GetCheckOut("6", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                }
                else
                {
                    this.GetCheckOut("7", Convert.ToDecimal(this.WXYS.Text) - Convert.ToDecimal(this.WXZF.Text));
                }
            }
        }
        
        private void chkSY_CheckedChanged(object sender, EventArgs e)
        {
            // Only unchecking acts: the fields are reset before CheckDosCoutInfo recomputes.
            if (!this.chkSY.Checked)
            {
                this.txtSy.Text = "0.0";
                this.txtMemo.Text = "";
                this.CheckDosCoutInfo();
            }
        }

        private void WXQX_Click(object sender, EventArgs e)
        {
            // Puts WXQX back at 259,156 before the panel is hidden.
            this.WXQX.Left = 259;
            this.WXQX.Top = 156;
            this.pnlWX.Visible = false;
            this.btnQRPrint.Visible = false;
        }

        private void btnBarCD_Click(object sender, EventArgs e)
        {
            this.pnlWX.Visible = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Code 0 with a zero amount. Any exception is shown to the user instead of
                // propagating.
                this.GetCheckOut("0", new decimal(0));
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }
    }
}
