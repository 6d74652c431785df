/*
 * Reprices the items in the consumption grid, applies a discount and a configured rounding rule,
 * and drives the payment pop-up panels of a point-of-sale form: the member-card panel, the amount
 * panel in payment-method mode, and the same panel in remark mode. The member-card path looks up a
 * member on the server and loads its balance, points and discount into the panel. It then calls
 * CheckDosCoutInfo to reprice the grid, and btnOKCC later hands off to CheckoutInfo. The panels
 * share form fields such as arrMember, payId, dzkq and cmbDisCount.Tag, and the handlers that open
 * a panel reset them. A single on-screen number pad is moved and re-targeted through the txt field
 * by the textbox click handlers.
 */
namespace TortaVo.OBRILIO
{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using TortaVo.IXVELIN.Systems;
    using System;
    using System.Collections.Specialized;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class AddConsumBT : BaseForm
    {
        /// <summary>
        /// Rebuilds all price figures from the grid. txtPrice is the sum of SPrice×Counts,
        /// txtPriceY is the same sum weighted by CountFlag minus the discount saving in salePrice
        /// and then rounded, sswrY is the amount removed by rounding, and txtPriceL is txtPriceF
        /// minus txtPriceY. The discount is chosen from cmbDisCount.Tag, so callers must set that
        /// tag first. Example: one row with SPrice 12, Counts 2 and CountFlag 1 and no discount
        /// gives a row Price of 24.0, txtPrice 24.0 and txtPriceY 24.0.
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                // Both totals restart at zero text because the loop below accumulates them by
                // parsing and re-formatting the textbox text on each row.
                this.txtPrice.Text = "0.0";
                decimal num2 = 0M;
                // An empty received amount counts as zero, so the change figure at the end can
                // still be computed.
                if (this.txtPriceF.Text.Trim() != "")
                {
                    num2 = Convert.ToDecimal(this.txtPriceF.Text);
                }
                this.txtPriceY.Text = "0.0";
                this.chkCoupon.Enabled = true;
                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                {
                    // Row price is SPrice×Counts×CountFlag. txtPrice leaves out CountFlag and
                    // txtPriceY includes it, so a row with CountFlag 0 adds to the full total but
                    // not to the payable one.
                    this.gvConsum.Rows[i].Cells["Price"].Value = ((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    this.txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + (Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()))).ToString("0.0");
                    this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPriceY.Text) + ((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()))).ToString("0.0");
                }
                // Collects the money taken off by the discount; it is subtracted from txtPriceY
                // after the switch.
                this.salePrice = 0M;
                switch (this.cmbDisCount.Tag.ToString())
                {
                    // For tag "10", discountable rows (IsDiscount "1") are repriced from MPrice
                    // instead of SPrice. The saving per row is (SPrice−MPrice)×Counts×CountFlag,
                    // so SPrice 20, MPrice 16, Counts 3 and CountFlag 1 give a Price of 48.0 and a
                    // saving of 12.
                    case "10":
                        for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                        {
                            if (this.gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                this.gvConsum.Rows[i].Cells["Price"].Value = ((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                                this.salePrice += ((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString());
                            }
                        }
                        break;

                    // Tag "0" keeps the undiscounted prices set by the first loop.
                    case "0":
                        break;

                    default:
                        {
                            // Any other tag is read as a DiscountID. A non-numeric tag throws
                            // here, and the exception leaves the method through the catch.
                            int discountId = Convert.ToInt32(this.cmbDisCount.Tag.ToString());
                            this.strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + discountId.ToString();
                            DataTable dataTable = SqlHelper.ExecuteTables(this.strCom);
                            // When no active (UseYn=0) discount row matches, nothing is discounted
                            // and the grid keeps its full prices.
                            if (dataTable.Rows.Count > 0)
                            {
                                // With DiscountFlag "1" the discount is valid only on weekdays
                                // whose column is not "0". DayOfWeek.ToString() yields English
                                // names such as "Monday", which match the selected column names.
                                if (dataTable.Rows[0]["DiscountFlag"].ToString() == "1")
                                {
                                    if (dataTable.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                    {
                                        break;
                                    }
                                }
                                else if (dataTable.Rows[0]["DiscountFlag"].ToString() == "2")
                                {
                                    // With DiscountFlag "2" today's month and day are compared as
                                    // the integer MMdd against StrDate and EndDate. For example,
                                    // the 15th of March becomes 315, which must lie between the
                                    // two bounds. A range whose StrDate is larger than its EndDate
                                    // matches no day.
                                    if ((Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dataTable.Rows[0]["StrDate"].ToString())) || (Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dataTable.Rows[0]["EndDate"].ToString())))
                                    {
                                        break;
                                    }
                                }
                                else if (dataTable.Rows[0]["DiscountFlag"].ToString() != "0")
                                {
                                    // Any flag other than 0, 1 or 2 skips the discount; flag "0"
                                    // falls through with no day or date restriction.
                                    break;
                                }
                                // Loads per-class rates. Rows whose ClassID has no entry keep the
                                // full price set by the first loop.
                                this.strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + discountId.ToString();
                                DataTable rangeTable = SqlHelper.ExecuteTables(this.strCom);
                                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                                {
                                    if (this.gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                                    {
                                        // DataTable.Select filters the loaded rates by the row's
                                        // ClassID; when several match, only the first is used.
                                        DataRow[] rows = rangeTable.Select("ClassID=" + this.gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                        if (rows.Length > 0)
                                        {
                                            // DiscountValue acts as a multiplier: Price =
                                            // base×DiscountValue and saving =
                                            // base×(1−DiscountValue). A base of 50 with
                                            // DiscountValue 0.8 gives a Price of 40.0 and a saving
                                            // of 10.
                                            this.gvConsum.Rows[i].Cells["Price"].Value = (((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())) * Convert.ToDecimal(rows[0]["DiscountValue"].ToString())).ToString("0.0");
                                            this.salePrice += ((Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())) * (1M - Convert.ToDecimal(rows[0]["DiscountValue"].ToString()));
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
                // The payable total drops by the saving; sswrY keeps this pre-rounding amount.
                this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPriceY.Text) - this.salePrice).ToString("0.0");
                this.sswrY = Convert.ToDecimal(this.txtPriceY.Text);
                // ISROUNDING "1" rounds up to a whole unit, "2" rounds down, and "3" rounds to the
                // nearest unit using decimal.Round's default banker's rounding, where 2.5 becomes
                // 2. Any other value leaves the amount as is. For 47.6 the three cases give 48.0,
                // 47.0 and 48.0.
                switch (ParamInfo.ISROUNDING)
                {
                    case "1":
                        this.txtPriceY.Text = decimal.Ceiling(Convert.ToDecimal(this.txtPriceY.Text)).ToString("0.0");
                        break;

                    case "2":
                        this.txtPriceY.Text = decimal.Floor(Convert.ToDecimal(this.txtPriceY.Text)).ToString("0.0");
                        break;

                    case "3":
                        this.txtPriceY.Text = decimal.Round(Convert.ToDecimal(this.txtPriceY.Text), 0).ToString("0.0");
                        break;
                }
                // sswrY becomes the pre-rounding amount minus the rounded one, for example 47.6−48
                // = −0.4 when rounding up, and 0 when no rounding applies.
                this.sswrY -= Convert.ToDecimal(this.txtPriceY.Text);
                // Received minus payable; the result is negative when less was received than is
                // due.
                this.txtPriceL.Text = Convert.ToDecimal(Convert.ToDecimal(num2) - Convert.ToDecimal(this.txtPriceY.Text)).ToString("0.0");
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private void btnItemCancel_Click(object sender, EventArgs e)
        {
            this.pnlItems.Visible = false;
        }

        /// <summary>
        /// Hides every pop-up panel, including both number pads and the item panel. The click
        /// handlers below call it so that clicking elsewhere dismisses whichever panel is open.
        /// </summary>
        private void poupWinClose()
        {
            this.pnlWX.Visible = false;
            this.pnlCC.Visible = false;
            this.pnlDJ.Visible = false;
            this.pnlNum.Visible = false;
            this.pnlKeybord.Visible = false;
            this.pnlNumKey.Visible = false;
            this.pnlItems.Visible = false;
        }

        private void AddConsumB_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
        }

        private void groupBox1_Enter_1(object sender, EventArgs e)
        {
            this.poupWinClose();
        }

        private void gvMain_MouseClick(object sender, MouseEventArgs e)
        {
            this.poupWinClose();
        }

        /// <summary>
        /// Opens the member-card panel. It refuses when dtConsum has no rows. Clearing arrMember
        /// makes btnOKCC refuse to check out until btnCC has loaded a member.
        /// </summary>
        private void chkCard_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
            if (this.dtConsum.Rows.Count == 0)
            {
                this.ShowMsg("未发现新增的菜品信息！");
            }
            else
            {
                this.arrMember = new string[0];
                this.payTxt = "现金支付";
                this.txtCardCC.Text = "";
                // The password box starts as six zeros.
                this.txtPWCC.Text = "000000";
                this.txtNameCC.Text = "";
                this.txtTypeCC.Text = "";
                this.txtMoneyCC.Text = "0.0";
                this.txtPointCC.Text = "0.0";
                // These show the current totals before any member discount; btnCC overwrites the
                // due and paid fields after repricing.
                this.txtFXCC.Text = this.txtPrice.Text;
                this.txtYSCC.Text = this.txtPriceY.Text;
                this.txtSSCC.Text = this.txtPriceY.Text;
                this.pnlCC.Visible = true;
                this.rdoCC.Checked = false;
                this.rdoJF.Checked = false;
                this.txtCardCC.Focus();
            }
        }

        /// <summary>
        /// Looks up the card and prepares the panel for checkout. The card number is read according
        /// to ParamInfo.WRITECARDID: "0" uses the typed card and password, "1" uses the card field
        /// only, and "2" reads the card through M1Card. The member is then fetched from the server
        /// and checked for password, card type, status and expiry. The handler needs PING_YN to be
        /// "1". Every early return closes the loading screen, because it is shown before validation
        /// starts.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            this.pnlNumKey.Visible = false;
            if (ParamInfo.PING_YN != "1")
            {
                this.ShowMsg("因服务器无法连接，不能使用会员卡功能！");
            }
            else
            {
                try
                {
                    LoadingHelper.ShowLoadingScreen();
                    if (ParamInfo.WRITECARDID == "0")
                    {
                        if (this.txtCardCC.Text.Trim() == "")
                        {
                            this.ShowMsg("请输入会员卡号！");
                            this.lbMsgCC.Text = "请输入会员卡号！";
                            this.txtCardCC.Focus();
                            LoadingHelper.CloseForm();
                            return;
                        }
                        if (this.txtPWCC.Text.Trim() == "")
                        {
                            this.ShowMsg("请输入会员存储卡密码！");
                            this.lbMsgCC.Text = "请输入会员存储卡密码！";
                            LoadingHelper.CloseForm();
                            this.txtPWCC.Focus();
                            return;
                        }
                    }
                    else if (ParamInfo.WRITECARDID == "1")
                    {
                        if (this.txtCardCC.Text.Trim() == "")
                        {
                            this.ShowMsg("请刷会员卡！");
                            this.lbMsgCC.Text = "请刷会员卡！";
                            this.txtCardCC.Focus();
                            LoadingHelper.CloseForm();
                            return;
                        }
                    }
                    else if (ParamInfo.WRITECARDID == "2")
                    {
                        M1Card card = new M1Card();
                        // The value read from the card is split on '|', and its first part is used
                        // as the card number.
                        this.txtCardCC.Text = card.Read(20).Split('|')[0];
                        if (this.txtCardCC.Text.Trim() == "")
                        {
                            this.ShowMsg("请刷会员卡！");
                            this.lbMsgCC.Text = "请刷会员卡！";
                            this.txtCardCC.Focus();
                            LoadingHelper.CloseForm();
                            return;
                        }
                    }
                    string memberInfo = this.gf.getServerMemberInfoByCard(this.txtCardCC.Text);
                    // A reply of "0" means no member matched the card.
                    if (memberInfo == "0")
                    {
                        this.ShowMsg("会员卡号不正确！");
                        this.lbMsgCC.Text = "会员卡号不正确！";
                        this.txtCardCC.Focus();
                        this.txtCardCC.Select(0, this.txtCardCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                    // The member record is a '≌'-delimited list read by position, with indexes up
                    // to 18 used below. A shorter reply throws, and the catch then closes the
                    // loading screen and rethrows.
                    this.arrMember = memberInfo.Split('≌');
                    if (ParamInfo.WRITECARDID == "0")
                    {
                        // The password is compared case-insensitively, and only in mode "0".
                        if (this.arrMember[4].ToUpper() != this.txtPWCC.Text.Trim().ToUpper())
                        {
                            this.ShowMsg("会员卡密码不正确！");
                            this.lbMsgCC.Text = "会员卡密码不正确！";
                            this.txtPWCC.Focus();
                            this.txtPWCC.Select(0, this.txtPWCC.Text.Length);
                            LoadingHelper.CloseForm();
                            return;
                        }
                    }
                    // The card is rejected when fields 15 and 13 are both "0". Field 15 also
                    // decides below whether the stored-value option is enabled.
                    if ((this.arrMember[15].ToUpper() == "0") && (this.arrMember[13].ToUpper() == "0"))
                    {
                        this.ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                        this.lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                        this.txtCardCC.Focus();
                        this.txtCardCC.Select(0, this.txtCardCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                    if (this.arrMember[10] == "1")
                    {
                        this.ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                        this.lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                        this.txtCardCC.Focus();
                        this.txtCardCC.Select(0, this.txtCardCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                    // Field 11 is a yyyyMMdd value compared as an integer with today's date.
                    // "00000000" skips the check; any earlier value rejects the card.
                    if ((this.arrMember[11] != "00000000") && (Convert.ToInt32(this.arrMember[11]) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd"))))
                    {
                        this.ShowMsg("因当前会员卡已被过期，不能进行结帐！");
                        this.lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        this.txtCardCC.Focus();
                        this.txtCardCC.Select(0, this.txtCardCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                    this.txtNameCC.Text = this.arrMember[1];
                    // The member id from field 0 is kept in the card box's Tag. Field 14 is the
                    // member's discount id.
                    this.txtCardCC.Tag = this.arrMember[0];
                    this.txtTypeCC.Text = this.arrMember[18];
                    this.txtMoneyCC.Text = Convert.ToDecimal(this.arrMember[9]).ToString("0.0");
                    this.txtMoneyCC.Tag = this.arrMember[14];
                    this.txtPointCC.Text = Convert.ToDecimal(this.arrMember[8]).ToString("0.0");
                    this.txtPointCC.Tag = this.arrMember[13];
                    this.cmbDisCount.Tag = this.arrMember[14];
                    // Field 14 "0" sets the tag to "0", so CheckDosCoutInfo applies no discount.
                    // Otherwise the discount name is looked up, and the tag sends CheckDosCoutInfo
                    // down its DiscountID path, or down the MPrice path if the value is "10".
                    if (this.arrMember[14] == "0")
                    {
                        this.cmbDisCount.Text = "普通消费";
                        this.cmbDisCount.Tag = "0";
                    }
                    else
                    {
                        this.cmbDisCount.Tag = this.arrMember[14];
                        this.cmbDisCount.Text = SqlHelper.ExecuteScalar("SELECT DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName FROM TBDiscountType WHERE DiscountId=" + Convert.ToInt32(this.arrMember[14]).ToString()).ToString();
                    }
                    // Repricing must come before copying txtPriceY into the due and paid fields,
                    // so that they include the member discount.
                    this.CheckDosCoutInfo();
                    this.txtYSCC.Text = this.txtPriceY.Text;
                    this.txtSSCC.Text = this.txtPriceY.Text;
                    // Builds the text naming the options this card allows. The points option is
                    // always appended, so the text is never empty when it is shown.
                    string checkOutType = "";
                    if (Convert.ToDecimal(this.arrMember[15]) == 0M)
                    {
                        this.rdoCC.Checked = false;
                        this.rdoCC.Enabled = false;
                        checkOutType = "";
                    }
                    else
                    {
                        this.rdoCC.Enabled = true;
                        checkOutType = "存值卡结账";
                    }
                    if (checkOutType == "")
                    {
                        this.rdoJF.Enabled = true;
                        checkOutType = "返积分或积分结账";
                    }
                    else
                    {
                        this.rdoJF.Enabled = true;
                        checkOutType = checkOutType + ",返积分或积分结账";
                    }
                    if (Convert.ToDecimal(this.arrMember[14]) != 0M)
                    {
                        if (checkOutType == "")
                        {
                            checkOutType = "打折";
                        }
                        else
                        {
                            checkOutType = checkOutType + ",打折";
                        }
                    }
                    // Fields 13 and 14 both zero (and field 15 non-zero, or the card was rejected
                    // above) force the stored-value option on and lock both radio buttons.
                    if ((Convert.ToDecimal(this.arrMember[13]) == 0M) && (Convert.ToDecimal(this.arrMember[14]) == 0M))
                    {
                        this.rdoCC.Checked = true;
                        this.rdoCC.Enabled = false;
                        this.rdoJF.Checked = false;
                        this.rdoJF.Enabled = false;
                    }
                    if (checkOutType != "")
                    {
                        this.lbMsgCC.Text = "此卡可享受" + checkOutType;
                    }
                    LoadingHelper.CloseForm();
                }
                catch (Exception exception)
                {
                    LoadingHelper.CloseForm();
                    throw exception;
                }
            }
        }

        /// <summary>
        /// This handler and the next keep at most one of the stored-value and points options
        /// checked.
        /// </summary>
        private void rdoCC_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoCC.Checked)
            {
                this.rdoJF.Checked = false;
            }
        }

        private void rdoJF_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoJF.Checked)
            {
                this.rdoCC.Checked = false;
            }
        }

        /// <summary>
        /// Requires a loaded member, then checks the stored balance (stored-value option) or the
        /// points (points option) against the paid amount in txtSSCC before calling CheckoutInfo
        /// with mode 1. When neither option is checked, no balance check runs.
        /// </summary>
        private void btnOKCC_Click(object sender, EventArgs e)
        {
            if (this.arrMember.Length == 0)
            {
                this.ShowMsg("请选择会员信息！");
            }
            else
            {
                if (this.rdoCC.Checked && (Convert.ToDecimal(this.txtMoneyCC.Text) < Convert.ToDecimal(this.txtSSCC.Text)))
                {
                    this.ShowMsg("存值卡余额不足，不能结账！");
                    return;
                }
                if (this.rdoJF.Checked && (Convert.ToDecimal(this.txtPointCC.Text) < Convert.ToDecimal(this.txtSSCC.Text)))
                {
                    this.ShowMsg("存值卡余额不足，不能结账！");
                    return;
                }
                this.CheckoutInfo(1, "");
            }
        }

        private void btnFHCC_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
            this.pnlCC.Visible = false;
        }

        /// <summary>
        /// Opens the amount panel in payment-method mode: btnOKDJ.Tag becomes "5", and the member,
        /// payId and coupon number dzkq are cleared. Every payment-method button in txtType is
        /// reset to white. The discount tag is reset without repricing the grid, so the due amount
        /// is the current txtPriceY.
        /// </summary>
        private void chkCoupon_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
            if (this.dtConsum.Rows.Count == 0)
            {
                this.ShowMsg("未发现新增的菜品信息！");
            }
            else
            {
                this.arrMember = new string[0];
                this.payTxt = "";
                this.payId = "";
                for (int i = 0; i < this.txtType.Controls.Count; i++)
                {
                    ((Button)this.txtType.Controls[i]).BackColor = Color.White;
                    ((Button)this.txtType.Controls[i]).ForeColor = SystemColors.Highlight;
                }
                this.dzkq = "";
                this.cmbDisCount.Tag = "0";
                this.cmbDisCount.Text = "普通消费";
                this.txtYSDJ.Text = this.txtPriceY.Text;
                this.txtDJ.Text = "";
                this.xjDJ.Text = this.txtPriceY.Text;
                this.xjDJ.Visible = true;
                this.lbXJ.Visible = true;
                this.txtMemoDJ.Visible = false;
                this.txtType.Visible = true;
                this.lbKaquan.Visible = true;
                this.txtKaquan.Visible = true;
                // The coupon box starts disabled, and btnOKDJ only redeems a coupon while that box
                // is enabled.
                this.txtKaquan.Enabled = false;
                this.lbType.Text = "支付方式：";
                this.btnOKDJ.Tag = "5";
                this.pnlDJ.Visible = true;
                this.txtDJ.Focus();
            }
        }

        /// <summary>
        /// Opens the same amount panel in remark mode: the tag becomes "2", the payment-method and
        /// coupon controls are hidden, and the memo box is shown instead.
        /// </summary>
        private void chkSY_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
            if (this.dtConsum.Rows.Count == 0)
            {
                this.ShowMsg("未发现新增的菜品信息！");
            }
            else
            {
                this.arrMember = new string[0];
                this.cmbDisCount.Tag = "0";
                this.cmbDisCount.Text = "普通消费";
                this.txtYSDJ.Text = this.txtPriceY.Text;
                this.txtDJ.Text = "";
                this.xjDJ.Visible = false;
                this.lbXJ.Visible = false;
                this.txtMemoDJ.Visible = true;
                this.txtType.Visible = false;
                this.lbKaquan.Visible = false;
                this.txtKaquan.Visible = false;
                this.lbType.Text = "备注：";
                this.btnOKDJ.Tag = "2";
                this.pnlDJ.Visible = true;
                this.txtDJ.Focus();
            }
        }

        /// <summary>
        /// Shows the due amount minus the typed deduction; empty or non-numeric input shows the
        /// full due amount. Due 58.0 with an input of 8 shows 50.0.
        /// </summary>
        private void txtDJ_TextChanged(object sender, EventArgs e)
        {
            decimal dj;
            if (txtDJ.Text.Trim() == "" || !decimal.TryParse(txtDJ.Text, out dj))
            {
                xjDJ.Text = txtYSDJ.Text;
            }
            else
            {
                xjDJ.Text = (Convert.ToDecimal(txtYSDJ.Text) - dj).ToString("0.0");
            }
        }

        /// <summary>
        /// If the coupon box is enabled, the coupon is redeemed on the server first. An empty
        /// result, "DT", "XF" or "MIN" aborts; any other result becomes the deduction in txtDJ,
        /// which refreshes xjDJ. Payment-method mode ("5") then requires payId, an empty deduction
        /// becomes "0", and CheckoutInfo receives the panel tag as its mode.
        /// </summary>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            if (this.txtKaquan.Enabled)
            {
                if (this.txtKaquan.Text.Trim() == "")
                {
                    this.ShowMsg("请输入要核销的电子卡券号码！");
                    return;
                }
                NameValueCollection param = new NameValueCollection();
                // The request carries VPN_ID and the coupon number joined by '≌', plus the current
                // due amount.
                param.Add("var_data", ParamInfo.VPN_ID + "≌" + this.txtKaquan.Text.Trim());
                param.Add("price", this.txtYSDJ.Text);
                string result = this.LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/GetDianziCoupon/0");
                if (result == "")
                {
                    MessageBox.Show("因电子卡券号码无效，核销失败！");
                    return;
                }
                if (result == "DT")
                {
                    MessageBox.Show("因电子卡券有效期已过，核销失败！");
                    return;
                }
                if (result == "XF")
                {
                    MessageBox.Show("因电子卡券已经消费，核销失败！");
                    return;
                }
                if (result == "MIN")
                {
                    MessageBox.Show("因消费总额小于电子卡券最低消费额，核销失败！");
                    return;
                }
                // The redeemed number is kept in dzkq until chkCoupon clears it.
                this.dzkq = this.txtKaquan.Text.Trim();
                this.txtDJ.Text = result;
            }
            if (this.btnOKDJ.Tag.ToString() == "5" && this.payId == "")
            {
                this.ShowMsg("请选择支付方式！");
            }
            else
            {
                if (this.txtDJ.Text.Trim() == "")
                {
                    this.txtDJ.Text = "0";
                }
                this.CheckoutInfo(Convert.ToInt32(this.btnOKDJ.Tag), "");
            }
        }

        private void btnOKFH_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
        }

        /// <summary>
        /// Makes the deduction box the number pad's target: its text is selected and highlighted,
        /// and the pad is placed to the left of the panel.
        /// </summary>
        private void txtDJ_MouseClick(object sender, MouseEventArgs e)
        {
            this.txtDJ.Focus();
            this.txtDJ.Select(0, this.txtDJ.Text.Length);
            this.txt.BackColor = Color.White;
            this.txt = (TextBox)sender;
            this.txt = this.txtDJ;
            this.txt.BackColor = Color.LightYellow;
            this.pnlNumKey.Location = new Point(this.pnlDJ.Location.X - 200, this.pnlDJ.Location.Y + 20);
            this.pnlNumKey.Visible = true;
            this.pnlNumKey.BringToFront();
        }

        /// <summary>
        /// Makes the coupon box the number pad's target, with the pad placed above the panel.
        /// </summary>
        private void txtKaquan_MouseDown(object sender, MouseEventArgs e)
        {
            this.txtKaquan.Focus();
            this.txt.BackColor = Color.White;
            this.txt = (TextBox)sender;
            this.txt.BackColor = Color.LightYellow;
            this.txt.Select(0, this.txt.Text.Length);
            this.pnlNumKey.BringToFront();
            this.pnlNumKey.Location = new Point(this.pnlDJ.Location.X, this.pnlDJ.Location.Y - 50);
            this.pnlNumKey.Visible = true;
            this.pnlNumKey.BringToFront();
        }

        /// <summary>
        /// Marks the selected row's BuyFlag as "6" and its BuyFlagName as "外" unless it already has
        /// that name. Then every row is recolored: flags 1 and 5 black, 3 and 6 blue, all others
        /// red. The grid row index is used as the dtConsum row index, so both must stay in the same
        /// order.
        /// </summary>
        private void btnWai_Click(object sender, EventArgs e)
        {
            if (this.gvConsum.SelectedRows.Count != 0)
            {
                if (this.dtConsum.Rows[this.gvConsum.SelectedRows[0].Index]["BuyFlagName"].ToString() != "外")
                {
                    this.dtConsum.Rows[this.gvConsum.SelectedRows[0].Index]["BuyFlag"] = "6";
                    this.dtConsum.Rows[this.gvConsum.SelectedRows[0].Index]["BuyFlagName"] = "外";
                    for (int i = 0; i < this.dtConsum.Rows.Count; i++)
                    {
                        if ((this.dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "1") || (this.dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "5"))
                        {
                            this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                        }
                        else if ((this.dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "3") || (this.dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "6"))
                        {
                            this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                        }
                        else
                        {
                            this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes the pop-ups and, when more than one screen is attached, hides the QR image on an
        /// open "AD" form.
        /// </summary>
        private void btnPayFH_Click(object sender, EventArgs e)
        {
            this.poupWinClose();
            Screen[] allScreens = Screen.AllScreens;
            if (allScreens.Length > 1)
            {
                AD view = (AD)Application.OpenForms["AD"];
                if (view != null)
                {
                    view.imgQR.Visible = false;
                }
            }
        }

        /// <summary>
        /// The number pad is set to height 255 and placed beside the card panel for the card box;
        /// the password handler below does the same.
        /// </summary>
        private void txtCardCC_MouseClick(object sender, MouseEventArgs e)
        {
            this.pnlNumKey.Height = 255;
            this.pnlNumKey.BringToFront();
            this.txtCardCC.Focus();
            this.txt.BackColor = Color.White;
            this.txt = this.txtCardCC;
            this.txt.BackColor = Color.LightYellow;
            this.pnlNumKey.Location = new Point(this.pnlCC.Location.X - 200, this.pnlCC.Location.Y + 40);
            this.pnlNumKey.Visible = true;
        }

        private void txtPWCC_MouseClick(object sender, MouseEventArgs e)
        {
            this.pnlNumKey.Height = 255;
            this.pnlNumKey.BringToFront();
            this.txtPWCC.Focus();
            this.txt.BackColor = Color.White;
            this.txt = this.txtPWCC;
            this.txt.BackColor = Color.LightYellow;
            this.pnlNumKey.Location = new Point(this.pnlCC.Location.X - 200, this.pnlCC.Location.Y + 40);
            this.pnlNumKey.Visible = true;
        }

        /// <summary>
        /// For the selected order, reads the check-in row by InputID, with quotes doubled for the
        /// SQL literal. It stops when GuestName is empty. Otherwise it sends the member id and an
        /// order number to the server and plays that number. The number is characters 8–11 of
        /// InputID parsed as an integer, so "0042" at that position becomes 42. An InputID shorter
        /// than 12 characters, or a missing check-in row, throws.
        /// </summary>
        private void btnLingcan_Click(object sender, EventArgs e)
        {
            if (this.gvMain.Rows.Count != 0)
            {
                if (this.gvMain.SelectedRows == null || this.gvMain.SelectedRows.Count == 0)
                {
                    return;
                }
                DataTable dataTable = SqlHelper.ExecuteTables("select MenberID,GuestName from TBCheckIn where InputID='" + this.gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Replace("'", "''") + "'");
                if (dataTable.Rows[0]["GuestName"].ToString() == "")
                {
                    return;
                }
                NameValueCollection param = new NameValueCollection();
                param.Add("oid", dataTable.Rows[0]["MenberID"].ToString());
                param.Add("ord", Convert.ToInt32(this.gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Substring(8, 4)).ToString());
                param.Add("shopId", ParamInfo.SHOP_ID);
                this.LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/ScanQRQucan/0");
                GlovalFunction.PalyYin(Convert.ToInt32(this.gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Substring(8, 4)).ToString());
            }
        }

        /// <summary>
        /// Stops the listener when the form closes.
        /// </summary>
        private void AddConsumBT_FormClosing(object sender, FormClosingEventArgs e)
        {
            listener.Stop();
        }

        /// <summary>
        /// Makes the paid-amount box the number pad's target. The pad is made taller (335) and
        /// placed above and to the left of the card panel.
        /// </summary>
        private void txtSSCC_MouseClick(object sender, MouseEventArgs e)
        {
            this.txtSSCC.Focus();
            this.txtSSCC.Select(0, this.txtSSCC.Text.Length);
            this.txt.BackColor = Color.White;
            this.txt = this.txtSSCC;
            this.txt.BackColor = Color.LightYellow;
            this.pnlNumKey.Height = 335;
            this.pnlNumKey.Location = new Point(this.pnlCC.Location.X - 240, this.pnlCC.Location.Y - 120);
            this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
            this.pnlNumKey.BringToFront();
            this.pnlNumKey.Visible = true;
        }

        /// <summary>
        /// Disposes the designer-created components before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
