using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutBT : BaseForm
    {
        #region 控件
        private Label txtInputID;
        private Label txtTable;
        private Label txtGuestCount;
        private Label txtName;
        private Label txtPoint;
        private TextBox txtDisCount;
        private Button btnFind;
        private ComboBox cmbDisCount;
        private DataGridView gvConsum;
        private DataGridViewTextBoxColumn InputID;
        private Label txtPrice;
        private Label txtMin;
        private Label txtService;
        private Label txtSale;
        private Label txtPriceY;
        private NumTextBox txtPriceF;
        private Label txtPriceL;
        private Label txtDeposit;
        private Label txtCard;
        private Label txtCoupon;
        private Label txtBank;
        private Label txtGua;
        private Label txtSy;
        private TextBox txtMemo;
        private NumTextBox txtJEDJ;
        private Panel pnlNumKey;
        private CheckBox chkCard;
        private Panel pnlCC;
        private TextBox txtCardCC;
        private TextBox txtPWCC;
        private Button btnCC;
        private Label txtNameCC;
        private Label txtTypeCC;
        private Label txtMoneyCC;
        private Label txtPointCC;
        private Label txtYSCC;
        private NumTextBox txtZFCC;
        private RadioButton rdoCC;
        private RadioButton rdoJF;
        private Label lbMsgCC;
        private ImageButton btnOKCC;
        private CheckBox chkCoupon;
        private Panel pnlDJJ;
        private Label txtYSDJJ;
        private NumTextBox txtZFDJJ;
        private Label lbMsgDJJ;
        private ImageButton btnOKDJJ;
        private CheckBox chkBank;
        private Panel pnlYH;
        private TextBox txtNunYH;
        private Label txtYSYH;
        private NumTextBox txtZFYH;
        private Label lbMsgYH;
        private ImageButton btnOKYH;
        private CheckBox chkGua;
        private Panel pnlGZ;
        private TextBox txtCompanyGZ;
        private ListBox listGZ;
        private Label txtNameGZ;
        private Label txtTelGZ;
        private Label txtMaxGZ;
        private Label txtMoneyGZ;
        private Label txtYSGZ;
        private NumTextBox txtZFGZ;
        private Label lbMsgGZ;
        private ImageButton btnOKGZ;
        #endregion

        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 餐台
        private String id_ = "";
        // 账单与消费明细（tbCheckIn、TBConsumList）
        private DataSet ds = new DataSet();
        // 当前输入框（触摸键盘）
        private TextBox txt;
        // 应收、找零的四舍五入差额
        private decimal sswrY = 0;
        private decimal sswrL = 0;
        // 选中的挂账单位
        private int strGZ = 0;
        // 拖动会员卡面板
        private bool isDrag = false;
        private Rectangle rect = Rectangle.Empty;
        private Point mouseDownPoint = Point.Empty;
        // ---------------------------------

        private void PrintCookTag()
        {
            PrintCookTag(txtInputID.Text, txtTable.Text);
        }

        /// <summary>
        /// 按打折方案与会员卡重算明细、折扣、应收（零头 sswrY）与找零
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                // txt must already point at a text box before this runs, otherwise this line
                // throws. The old target's highlight is cleared before txtPriceF becomes the
                // touch-keyboard target.
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;

                chkCoupon.Enabled = true;

                // The sale total is reset to zero on every recalculation, before any discount
                // scheme is applied.
                txtSale.Text = "0.0";
                for (int i = 0; i < gvConsum.Rows.Count; i++)
                {
                    // Each row goes back to its undiscounted state. Price = SPrice × Counts ×
                    // CountFlag, so 12.5 × 2 × 1 gives "25.0". A null cell throws.
                    gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())).ToString("0.0");
                    gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                }

                // "0" means no scheme is selected. If both the combo and txtDisCount.Tag hold a
                // scheme, GetDiscoutInfo runs twice, and the Tag one runs last.
                if (cmbDisCount.SelectedValue.ToString() != "0")
                {
                    GetDiscoutInfo(cmbDisCount.SelectedValue.ToString());

                    if (ParamInfo.ISCOUPON == "0")//如果不支持优惠券
                    {
                        txtCoupon.Text = "0.0";
                        chkCoupon.Checked = false;
                        chkCoupon.Enabled = false;
                    }
                }

                if (txtDisCount.Tag.ToString().Trim() != "")
                {
                    GetDiscoutInfo(txtDisCount.Tag.ToString().Trim());

                    if (ParamInfo.ISCOUPON == "0")//如果不支持优惠券
                    {
                        txtCoupon.Text = "0.0";
                        chkCoupon.Checked = false;
                        chkCoupon.Enabled = false;
                    }
                }

                // An empty paid field becomes "0.0" so the conversions below do not fail.
                if (txtPriceF.Text.Trim() == "")
                {
                    txtPriceF.Text = "0.0";
                }

                // The minimum charge replaces the consumption unless consumption exceeds it. With
                // Price 80, Min 100, Service 10 and Sale 5, the payable amount is 105.0.
                if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(txtMin.Text))
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }
                else
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }
                // sswrY = unrounded minus rounded. For 105.4, mode "1" gives 106.0 (sswrY -0.6)
                // and mode "2" gives 105.0 (sswrY 0.4). Any other mode leaves it unrounded, so
                // sswrY is 0.
                sswrY = Convert.ToDecimal(txtPriceY.Text);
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
                    // Math.Round rounds halves to even, so 104.5 becomes 104.0 and 105.5 becomes
                    // 106.0.
                    txtPriceY.Text = Math.Round(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                sswrY -= Convert.ToDecimal(txtPriceY.Text);

                // Change must be computed from the already-rounded payable amount.
                ZhaoLing();

                txtPriceF.Focus();
                // Done again because txtPriceF's text may have changed, so the selection covers
                // its current length.
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// 找零 = 实付 + 押金 + 储值卡 + 代金券 + 银行卡 + 挂账 + 任意打折 - 应收，零头记入 sswrL
        /// </summary>
        private void ZhaoLing()
        {
            // An empty paid field counts as zero. Every other amount label must hold a number,
            // otherwise the conversion throws.
            decimal deOther = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);
            }
            // With paid 100, deposit 50 and payable 106, change is 44.0. A negative result means
            // money is still owed.
            this.txtPriceL.Text = Convert.ToDecimal(deOther + Convert.ToDecimal(txtDeposit.Text)
                                                    + Convert.ToDecimal(txtCard.Text) + Convert.ToDecimal(txtCoupon.Text)
                                                    + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                                    + Convert.ToDecimal(txtSy.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            //零头
            this.sswrL = Convert.ToDecimal(txtPriceL.Text);
            if (ParamInfo.ISROUNDING == "1")
            {
                // Ceiling on a negative change moves it toward zero, so -5.5 becomes -5.0.
                txtPriceL.Text = Math.Ceiling(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "2")
            {
                txtPriceL.Text = Math.Floor(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "3")
            {
                txtPriceL.Text = Math.Round(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            this.sswrL = this.sswrL - Convert.ToDecimal(txtPriceL.Text);
        }

        /// <summary>
        /// 扣除已输入的各种支付后仍需支付的金额（不扣押金）
        /// </summary>
        private String Zhifu()
        {
            // Unlike ZhaoLing, the deposit is not subtracted here.
            decimal deOther = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);
            }
            // With payable 106, paid 50 and card 20, the result is "36.0". It goes negative once
            // payments exceed the payable amount.
            return Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - (deOther + Convert.ToDecimal(txtCard.Text)
                                                    + Convert.ToDecimal(txtCoupon.Text)
                                                    + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                                    + Convert.ToDecimal(txtSy.Text))).ToString("0.0");
        }
    }
}
