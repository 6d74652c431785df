/*
 * Totals the current order, applies member or time-based discounts and rounding, and opens the
 * popup panels for member-card, coupon and authorization checkout. CheckDosCoutInfo is the shared
 * pricing step. It reads cmbDisCount.Tag as the active discount and writes txtPrice, txtPriceY and
 * txtPriceL, which the popup handlers then copy into their own fields before passing a mode number
 * to CheckoutInfo. A member lookup fills arrMember from a server string, and btnOKCC checks
 * arrMember.Length to know whether a card was found. The field txt tracks which text box the
 * on-screen keypad pnlNumKey types into, and each keypad-opening handler moves its highlight.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Runtime.Remoting.Messaging;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using TortaVo.GPSkin.Forms;
using System.Collections.Specialized;
using TortaVo.IXVELIN.Systems;

namespace TortaVo.OBRILIO
{
    public partial class MainT : SkinForm
    {
        #region 显示单据总金额

        /// <summary>
        /// Recomputes totals from gvConsum. txtPrice is the list total (SPrice×Counts). txtPriceY
        /// is the payable amount (SPrice×Counts×CountFlag, less discounts, then rounded). txtPriceL
        /// is txtPriceF minus the payable amount. Every row needs convertible SPrice, Counts and
        /// CountFlag cells, and discounted rows also need IsDiscount, MPrice and ClassID, or
        /// Convert throws. The fields salePrice (total discount) and sswrY (rounding difference)
        /// are also set here.
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                // Both totals restart from zero on every call, so calling this again after a
                // discount change does not accumulate.
                txtPrice.Text = "0.0";
                // dzPrice stays 0 when txtPriceF is blank, so txtPriceL then shows the payable
                // amount as a negative.
                decimal dzPrice = new decimal(0);
                if (txtPriceF.Text.Trim() != "")
                {
                    dzPrice = Convert.ToDecimal(txtPriceF.Text);
                }
                txtPriceY.Text = "0.0";

                chkCoupon.Enabled = true;

                for (int i = 0; i < gvConsum.Rows.Count; i++)
                {

                    // Example: SPrice 20, Counts 2, CountFlag 1 gives Price "40.0" and adds 40 to
                    // both txtPrice and txtPriceY. CountFlag only enters Price and txtPriceY, so a
                    // CountFlag of 0 keeps the row in txtPrice but adds nothing payable.
                    gvConsum.Rows[i].Cells["Price"].Value =
                    (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                    * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                    * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                        * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    txtPriceY.Text = Convert.ToDecimal((Convert.ToDecimal(txtPriceY.Text)
                        + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                        * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                        * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()))).ToString("0.0");
                }
                // salePrice collects the discount amount from whichever branch below runs and is
                // subtracted from txtPriceY once, after the branches.
                salePrice = new decimal(0);

                //菜品打折

                if (cmbDisCount.Tag.ToString() != "0")
                {
                    // A Tag of "0" skips discounting entirely. "10" switches discounted rows to
                    // their MPrice. Any other value is parsed as a DiscountID and looked up in
                    // TBDiscountType.
                    if (cmbDisCount.Tag.ToString() == "10")
                    {
                        for (int i = 0; i < gvConsum.Rows.Count; i++)
                        {
                            if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                // Only rows whose IsDiscount cell is "1" change. Example: SPrice
                                // 20, MPrice 16, Counts 2, CountFlag 1 shows Price "32.0" and adds
                                // (20-16)×2×1 = 8 to salePrice.
                                gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString())
                                    * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                    * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");

                                salePrice = salePrice +
                                    (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                                    - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()))
                                     * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                     * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString());

                            }
                        }
                    }
                    else
                    {

                        //单位时间打折
                        //DiscountID,DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault

                        int discountId = Convert.ToInt32(cmbDisCount.Tag.ToString());

                        // LANGUAGE_FLAG is appended to the DiscountName column and the result is
                        // aliased back to DiscountName, so a language-specific column is read.
                        // Only rows with UseYn=0 match, and the ID was parsed to int just above.
                        strCom = "SELECT DiscountID,DiscountName"
                              + ParamInfo.LANGUAGE_FLAG
                              + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID="
                              + discountId;

                        DataTable dtDis = SqlHelper.ExecuteTables(strCom);
                        // disValid starts true, so DiscountFlag "0" applies the discount with no
                        // date test. If no TBDiscountType row is found, nothing is discounted.
                        bool disValid = true;

                        if (dtDis.Rows.Count > 0)
                        {
                            if (dtDis.Rows[0]["DiscountFlag"].ToString() == "0")
                            {

                            }
                            else if (dtDis.Rows[0]["DiscountFlag"].ToString() == "1")
                            {
                                // DayOfWeek.ToString() gives English names such as "Monday", which
                                // are used directly as column names. A "0" in today's column
                                // cancels the discount.
                                if (dtDis.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                {
                                    disValid = false;
                                }
                            }
                            else if (dtDis.Rows[0]["DiscountFlag"].ToString() == "2")
                            {
                                // Dates are compared as MMdd integers. For example, today 0315
                                // becomes 315, which lies inside StrDate 0301 and EndDate 0331.
                                // Outside the window the discount is cancelled.
                                if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dtDis.Rows[0]["StrDate"].ToString())
                                    || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dtDis.Rows[0]["EndDate"].ToString()))
                                {
                                    disValid = false;
                                }
                            }
                            else
                            {
                                // Any DiscountFlag other than "0", "1" or "2" cancels the
                                // discount.
                                disValid = false;
                            }



                            // TBDiscountRange supplies one DiscountValue multiplier per menu class
                            // for this discount.
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID="
                                + discountId;

                            DataTable dtDisR = SqlHelper.ExecuteTables(strCom);
                            // Putting disValid in the loop condition means a failed day or date
                            // test skips every row, leaving the undiscounted Price values computed
                            // above.
                            for (int i = 0; disValid && i < gvConsum.Rows.Count; i++)
                            {

                                if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                                {
                                    // Only the first range row for the class is used. A class with
                                    // no range row keeps its full price.
                                    DataRow[] drowDis = dtDisR.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());

                                    if (drowDis.Length > 0)
                                    {
                                        // Example: SPrice 20, Counts 2, CountFlag 1, DiscountValue
                                        // 0.8 shows Price "32.0" and adds 20×2×1×(1-0.8) = 8 to
                                        // salePrice.
                                        gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                            * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())
                                            * Convert.ToDecimal(drowDis[0]["DiscountValue"].ToString())).ToString("0.0");

                                        salePrice = salePrice +
                                       Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())
                                         * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())
                                         * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())
                                            * (new decimal(1) - Convert.ToDecimal(drowDis[0]["DiscountValue"].ToString()));
                                    }
                                }

                            }


                        }


                    }

                }
                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - salePrice).ToString("0.0");
                // sswrY holds the unrounded payable amount first, so the rounding difference can
                // be taken after the rounding mode is applied.
                sswrY = Convert.ToDecimal(txtPriceY.Text);
                // ISROUNDING "1" rounds up, "2" rounds down and "3" rounds to nearest; any other
                // value leaves the amount as is. Example: 37.4 becomes 38.0, 37.0 and 37.0
                // respectively.
                if (ParamInfo.ISROUNDING == "1")
                {
                    txtPriceY.Text = (decimal.Ceiling(Convert.ToDecimal(txtPriceY.Text))).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "2")
                {
                    txtPriceY.Text = (decimal.Floor(Convert.ToDecimal(txtPriceY.Text))).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "3")
                {
                    // decimal.Round without a mode sends halves to the even neighbour, so 36.5
                    // becomes 36 and 37.5 becomes 38.
                    txtPriceY.Text = (decimal.Round(Convert.ToDecimal(txtPriceY.Text))).ToString("0.0");
                }

                // sswrY ends as unrounded minus rounded. For example, 37.4 rounded up gives -0.6,
                // and rounded down gives 0.4.
                sswrY = sswrY - Convert.ToDecimal(txtPriceY.Text);

                // Example: txtPriceF 50 and a payable amount of 38.0 show txtPriceL "12.0".
                txtPriceL.Text = Convert.ToDecimal(Convert.ToDecimal(dzPrice) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");

            }
            catch (Exception ex)
            {
                // Conversion or database errors are passed on to the caller.
                throw ex;
            }

        }

        #endregion

        #region 多项消费窗口取消


        /// <summary>
        /// Hides only the multi-item panel; order data is untouched.
        /// </summary>
        private void btnItemCancel_Click(object sender, EventArgs e)
        {
            pnlItems.Visible = false;
        }

        #endregion

        #region 关闭会员窗口

        /// <summary>
        /// Hides all seven popup panels, including both keypads, so that opening one popup does not
        /// leave another visible behind it.
        /// </summary>
        private void poupWinClose()
        {

            pnlWX.Visible = false;
            pnlCC.Visible = false;
            pnlDJ.Visible = false;
            pnlNum.Visible = false;
            pnlKeybord.Visible = false;
            pnlNumKey.Visible = false;
            pnlItems.Visible = false;

        }


        /// <summary>
        /// Clicking the main grid dismisses any open popup.
        /// </summary>
        private void gvMain_MouseClick(object sender, MouseEventArgs e)
        {
            poupWinClose();
        }
        #endregion

        #region 会员消费


        /// <summary>
        /// Opens the member-card checkout panel, provided dtConsum has at least one row. arrMember
        /// is emptied so btnOKCC refuses to settle until btnCC has found a card.
        /// </summary>
        private void chkCard_Click(object sender, EventArgs e)
        {

            poupWinClose();
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
                return;
            }
            arrMember = new string[0];
            payTxt = "现金支付";
            txtCardCC.Text = "";
            // The password box is pre-filled with "000000".
            txtPWCC.Text = "000000";
            txtNameCC.Text = "";
            txtTypeCC.Text = "";
            txtMoneyCC.Text = "0.0";
            txtPointCC.Text = "0.0";
            // The panel starts with the totals last computed by CheckDosCoutInfo; btnCC recomputes
            // them once the card's discount is known.
            txtFXCC.Text = txtPrice.Text;
            txtYSCC.Text = txtPriceY.Text;
            pnlCC.Visible = true;
            // Both payment options start unchecked, and btnCC enables them according to the card.
            rdoCC.Checked = false;
            rdoJF.Checked = false;
            txtCardCC.Focus();
        }

        #region 查找会员卡


        /// <summary>
        /// Looks up a member card on the server, rejects it if it is unusable, fills the member
        /// panel and re-prices the order with the card's discount. It requires ParamInfo.PING_YN to
        /// be "1". ParamInfo.WRITECARDID selects the input mode: "0" is a typed number plus
        /// password, "1" a number only, and "2" a number read through M1Card. Any other value skips
        /// the input checks.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            pnlNumKey.Visible = false;
            if (ParamInfo.PING_YN != "1")
            {
                bf.ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                return;
            }
            try
            {

                // From here on, every exit path, including the catch, calls
                // LoadingHelper.CloseForm so the loading screen does not stay open.
                TortaVo.Common.Controls.LoadingHelper.ShowLoadingScreen();

                if (ParamInfo.WRITECARDID == "0")
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        this.bf.ShowMsg("请输入会员卡号！");
                        lbMsgCC.Text = "请输入会员卡号！";
                        txtCardCC.Focus();
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }

                    if (txtPWCC.Text.Trim() == "")
                    {
                        this.bf.ShowMsg("请输入会员存储卡密码！");
                        lbMsgCC.Text = "请输入会员存储卡密码！";
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        txtPWCC.Focus();
                        return;
                    }
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        this.bf.ShowMsg("请刷会员卡！");
                        lbMsgCC.Text = "请刷会员卡！";
                        txtCardCC.Focus();
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }
                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    M1Card m1c = new M1Card();
                    // The read result is split on '|' and only the part before the first separator
                    // is used as the card number.
                    txtCardCC.Text = m1c.Read(20).Split('|')[0];
                    if (txtCardCC.Text.Trim() == "")
                    {

                        this.bf.ShowMsg("请刷会员卡！");
                        lbMsgCC.Text = "请刷会员卡！";
                        txtCardCC.Focus();
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }
                }

                // A reply of "0" means no matching card. Otherwise the fields are separated by '≌'
                // and read by position below.
                string getCardStr = gf.getServerMemberInfoByCard(txtCardCC.Text);

                if (getCardStr == "0")
                {
                    this.bf.ShowMsg("会员卡号不正确！");
                    lbMsgCC.Text = "会员卡号不正确！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }

                arrMember = getCardStr.Split('≌');

                if (ParamInfo.WRITECARDID == "0")
                {
                    // The password is checked only in mode "0", case-insensitively, against field
                    // 4.
                    if (arrMember[4].ToUpper() != txtPWCC.Text.Trim().ToUpper())
                    {
                        this.bf.ShowMsg("会员卡密码不正确！");
                        lbMsgCC.Text = "会员卡密码不正确！";
                        txtPWCC.Focus();
                        txtPWCC.Select(0, txtPWCC.Text.Length);
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }
                }

                // A card is refused when fields 15 and 13 are both "0"; the message says only
                // stored-value or points cards may settle.
                if (arrMember[15].ToUpper() == "0" && arrMember[13].ToUpper() == "0")
                {
                    this.bf.ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                    lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }

                // Field 10 equal to "1" blocks settlement.
                if (arrMember[10] == "1")
                {
                    this.bf.ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                    lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                // Field 11 is compared as a yyyyMMdd integer with today's date. "00000000" skips
                // the test, and any earlier value blocks settlement.
                if (arrMember[11] != "00000000")
                {
                    if (Convert.ToInt32(arrMember[11]) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
                    {
                        this.bf.ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                        lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }
                }
                // Name, ID (in Tag) and type come from fields 1, 0 and 18. The money box shows
                // field 9 and the points box shows field 8, while their Tags keep fields 14 and
                // 13.
                txtNameCC.Text = arrMember[1];
                txtCardCC.Tag = arrMember[0];
                txtTypeCC.Text = arrMember[18];
                txtMoneyCC.Text = Convert.ToDecimal(arrMember[9]).ToString("0.0");
                txtMoneyCC.Tag = arrMember[14];

                txtPointCC.Text = Convert.ToDecimal(arrMember[8]).ToString("0.0");
                txtPointCC.Tag = arrMember[13];

                // Field 14 becomes the discount ID that CheckDosCoutInfo reads from
                // cmbDisCount.Tag. "0" means ordinary pricing; any other value takes its display
                // name from TBDiscountType.
                cmbDisCount.Tag = arrMember[14];
                if (arrMember[14] == "0")
                {
                    cmbDisCount.Text = "普通消费";
                    cmbDisCount.Tag = "0";
                }
                else
                {
                    cmbDisCount.Tag = arrMember[14];//卡类型
                    cmbDisCount.Text = SqlHelper.ExecuteScalar("select DiscountName0 from TBDiscountType where DiscountId=" + Convert.ToInt32(arrMember[14])).ToString();
                }

                // The order is re-priced with the member's discount, and the new payable amount is
                // copied into the panel.
                CheckDosCoutInfo();
                txtYSCC.Text = txtPriceY.Text;
                string strMsg = "";
                // Stored-value payment is offered only when field 15 is nonzero. Points payment is
                // enabled in both branches that follow.
                if (Convert.ToDecimal(arrMember[15]) == new decimal(0))
                {
                    rdoCC.Checked = false;
                    rdoCC.Enabled = false;
                    strMsg = "";
                }
                else
                {
                    rdoCC.Enabled = true;
                    strMsg = "存值卡结账";
                }
                if (strMsg == "")
                {
                    rdoJF.Enabled = true;
                    strMsg = "返积分或积分结账";
                }
                else
                {
                    rdoJF.Enabled = true;
                    strMsg = strMsg + ",返积分或积分结账";
                }

                // A nonzero field 14 adds the discount note to the message.
                if (Convert.ToDecimal(arrMember[14]) != new decimal(0))
                {
                    if (strMsg == "")
                    {
                        strMsg = "打折";
                    }
                    else
                    {
                        strMsg = strMsg + ",打折";
                    }
                }

                #region 检查会员是否是积分卡或赠送卡
                // When fields 13 and 14 are both zero, stored-value payment is forced on and both
                // choices are locked. Field 15 must then be nonzero, or the check above would have
                // refused the card.
                if (Convert.ToDecimal(arrMember[13]) == new decimal(0) &&
                    Convert.ToDecimal(arrMember[14]) == new decimal(0))
                {
                    rdoCC.Checked = true;
                    rdoCC.Enabled = false;
                    rdoJF.Checked = false;
                    rdoJF.Enabled = false;
                }
                #endregion

                #region 显示会员优惠信息
                if (strMsg != "")
                {
                    lbMsgCC.Text = "此卡可享受" + strMsg;
                }
                #endregion

                TortaVo.Common.Controls.LoadingHelper.CloseForm();

            }
            catch (Exception ex)
            {
                TortaVo.Common.Controls.LoadingHelper.CloseForm();
                // The exception propagates after the loading screen has been closed.
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// The two radio buttons are kept exclusive by hand: checking one unchecks the other.
        /// </summary>
        private void rdoCC_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoCC.Checked)
            {
                rdoJF.Checked = false;
            }
        }

        private void rdoJF_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoJF.Checked)
            {
                rdoCC.Checked = false;
            }
        }

        #region 存值卡结账

        /// <summary>
        /// Settles through CheckoutInfo with mode 1, but only after btnCC has filled arrMember.
        /// Stored-value payment needs txtMoneyCC to be at least the payable amount txtYSCC, and
        /// points payment compares txtPointCC the same way. With neither option checked, no balance
        /// test is made.
        /// </summary>
        private void btnOKCC_Click(object sender, EventArgs e)
        {


            if (arrMember.Length == 0)
            {
                this.bf.ShowMsg("请选择会员信息！");
                return;
            }

            if (rdoCC.Checked)
            {
                if (Convert.ToDecimal(txtMoneyCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                {
                    bf.ShowMsg("存值卡余额不足，不能结账！");
                    return;
                }
            }

            if (rdoJF.Checked)
            {
                if (Convert.ToDecimal(txtPointCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                {
                    bf.ShowMsg("存值卡余额不足，不能结账！");
                    return;
                }
            }

            CheckoutInfo(1, "");

        }
        #endregion

        #region 关闭存值卡结账窗口
        /// <summary>
        /// Closes the member panel and any keypad; arrMember keeps whatever the last lookup stored.
        /// </summary>
        private void btnFHCC_Click(object sender, EventArgs e)
        {
            poupWinClose();
            pnlCC.Visible = false;
        }

        #endregion

        #endregion

        #region 迭加优惠方式的优惠券

        /// <summary>
        /// Opens the shared pnlDJ panel in coupon mode (Tag "5"). It clears the member, the
        /// discount and the payment-type selection, and shows the payment-type buttons. The casts
        /// require every child of txtType to be a Button.
        /// </summary>
        private void chkCoupon_Click(object sender, EventArgs e)
        {
            poupWinClose();
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
                return;
            }
            arrMember = new string[0];
            payTxt = "";
            payId = "";
            for (int i = 0; i < txtType.Controls.Count; i++)
            {
                ((Button)(txtType.Controls[i])).BackColor = Color.White;
                ((Button)(txtType.Controls[i])).ForeColor = SystemColors.Highlight;
            }

            // Only the combo is reset to ordinary pricing. txtYSDJ and xjDJ take txtPriceY as it
            // currently stands.
            cmbDisCount.Tag = "0";
            cmbDisCount.Text = "普通消费";
            txtYSDJ.Text = txtPriceY.Text;
            txtDJ.Text = "";
            xjDJ.Text = txtPriceY.Text;
            xjDJ.Visible = true;
            lbXJ.Visible = true;
            txtMemoDJ.Visible = false;
            txtType.Visible = true;
            lbType.Text = "支付方式：";
            // btnOKDJ passes this Tag to CheckoutInfo as the mode, and Tag "5" also requires a
            // payment type in payId.
            btnOKDJ.Tag = "5";
            pnlDJ.Visible = true;
            txtDJ.Focus();
        }
        #endregion

        #region 授权键

        /// <summary>
        /// Opens pnlDJ in authorization mode (Tag "2"). The payment-type buttons and remainder box
        /// are hidden and a memo box is shown instead.
        /// </summary>
        private void chkSY_Click(object sender, EventArgs e)
        {
            poupWinClose();
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
                return;
            }
            arrMember = new string[0];
            cmbDisCount.Tag = "0";
            cmbDisCount.Text = "普通消费";
            txtYSDJ.Text = txtPriceY.Text;
            txtDJ.Text = "";
            xjDJ.Visible = false;
            lbXJ.Visible = false;
            txtMemoDJ.Visible = true;
            txtType.Visible = false;
            lbType.Text = "备注：";
            btnOKDJ.Tag = "2";
            pnlDJ.Visible = true;
            txtDJ.Focus();
        }
        #endregion

        #region 电子代金券

        #region 选择优惠顺序及方式


        /// <summary>
        /// Keeps the remainder current: xjDJ shows the payable amount minus the typed discount, for
        /// example 50.0 - 12 = "38.0". Blank input shows the full payable amount, and unparsable
        /// text leaves xjDJ unchanged.
        /// </summary>
        private void txtDJ_TextChanged(object sender, EventArgs e)
        {
            if (txtDJ.Text.Trim() == "")
            {
                xjDJ.Text = txtYSDJ.Text;
            }
            else
            {
                decimal djPrice;
                if (decimal.TryParse(txtDJ.Text, out djPrice))
                {
                    xjDJ.Text = Convert.ToDecimal(Convert.ToDecimal(txtYSDJ.Text) - djPrice).ToString("0.0");
                }
            }
        }
        #endregion

        #region 选择步骤
        /// <summary>
        /// Confirms pnlDJ. When txtKaquan is enabled, the e-coupon is first checked with the server
        /// by posting ParamInfo.VPN_ID and the code joined by '≌', plus the payable amount.
        /// Afterwards btnOKDJ.Tag is converted to int and used as the checkout mode.
        /// </summary>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            if (txtKaquan.Enabled)
            {
                if (txtKaquan.Text.Trim() == "")
                {
                    bf.ShowMsg("请输入要核销的电子卡券号码！");
                    return;
                }
                NameValueCollection par = new NameValueCollection();
                par.Add("var_data", ParamInfo.VPN_ID + "≌" + txtKaquan.Text.Trim());
                par.Add("price", txtYSDJ.Text);
                string strResult = bf.LoadingYun(par, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetDianziCoupon/0");

                // The server replies "" for an unknown code, or "DT", "XF" or "MIN" for the
                // rejections named in the messages. Any other reply is taken as the coupon amount.
                if (strResult == "")
                {
                    MessageBox.Show("因电子卡券号码无效，核销失败！");
                    return;
                }
                if (strResult == "DT")
                {
                    MessageBox.Show("因电子卡券有效期已过，核销失败！");
                    return;
                }
                if (strResult == "XF")
                {
                    MessageBox.Show("因电子卡券已经消费，核销失败！");
                    return;
                }
                if (strResult == "MIN")
                {
                    MessageBox.Show("因消费总额小于电子卡券最低消费额，核销失败！");
                    return;
                }
                // dzkq keeps the accepted code. Writing the amount into txtDJ fires
                // txtDJ_TextChanged, which refreshes xjDJ.
                dzkq = txtKaquan.Text.Trim();
                txtDJ.Text = strResult;
            }
            pnlNumKey.Visible = false;
            // Coupon mode stops here without a payment type. In every other case a blank discount
            // is set to "0" before checkout.
            if (btnOKDJ.Tag.ToString() == "5" && payId == "")
            {
                this.bf.ShowMsg("请选择支付方式！");
                return;
            }
            else
            {
                if (txtDJ.Text.Trim() == "")
                {
                    txtDJ.Text = "0";
                }
            }
            

            CheckoutInfo(Convert.ToInt32(btnOKDJ.Tag), "");




        }

        #endregion

        #region 选择返回


        /// <summary>
        /// Leaves pnlDJ by hiding every popup.
        /// </summary>
        private void btnOKFH_Click(object sender, EventArgs e)
        {
            poupWinClose();
        }

        #endregion

        #region 在优惠金额文本框内单击打开键盘
        /// <summary>
        /// txt is the box the keypad types into. The previous target loses its highlight and this
        /// box gets LightYellow, so txt must already hold a control before the first click. The
        /// keypad sits 150 pixels left of and 50 below pnlDJ's corner.
        /// </summary>
        private void txtDJ_MouseClick(object sender, MouseEventArgs e)
        {
            txtDJ.Focus();
            txtDJ.Select(0, txtDJ.Text.Length);
            txt.BackColor = Color.White;
            txt = txtDJ;
            txt.BackColor = Color.LightYellow;
            pnlNumKey.Location = new Point(pnlDJ.Location.X - 150, pnlDJ.Location.Y + 50);
            pnlNumKey.Visible = true;
            pnlNumKey.BringToFront();
        }

        #endregion

        #region 在优惠号码框内单击打开键盘

        /// <summary>
        /// Same keypad pattern for the coupon number box, but placed 50 pixels above pnlDJ's
        /// corner.
        /// </summary>
        private void txtKaquan_MouseDown(object sender, MouseEventArgs e)
        {
            txtKaquan.Focus();
            txtKaquan.Select(0, txtKaquan.Text.Length);
            txt.BackColor = Color.White;
            txt = txtKaquan;
            txt.BackColor = Color.LightYellow;
            pnlNumKey.Location = new Point(pnlDJ.Location.X - 150, pnlDJ.Location.Y - 50);
            pnlNumKey.Visible = true;
            pnlNumKey.BringToFront();
        }

        #endregion

        #endregion

        #region 站外点菜



        /// <summary>
        /// Marks the selected order line with BuyFlag "6" and name "外" unless it is already "外",
        /// then recolours every row. Flags 1 and 5 are black, 3 and 6 blue, and all others red. The
        /// grid row index is used as the dtConsum row index, so grid rows must stay in table order.
        /// </summary>
        private void btnWai_Click(object sender, EventArgs e)
        {
            if (gvConsum.SelectedRows.Count == 0)
            {
                return;
            }
            if (dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"].ToString() == "外")
            {
                return;
            }
            else
            {
                dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlag"] = "6";
                dtConsum.Rows[gvConsum.SelectedRows[0].Index]["BuyFlagName"] = "外";
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "1" || dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "5")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    else if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "3" || dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "6")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                    }
                    else
                    {

                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                    }
                }
            }
        }

        #endregion

        #region 关闭扫码支付

        /// <summary>
        /// Closes the QR payment view. With more than one screen attached, it also hides imgQR on
        /// the open form named "AD", if that form exists.
        /// </summary>
        private void btnPayFH_Click(object sender, EventArgs e)
        {
            poupWinClose();
            Screen[] sc = Screen.AllScreens;
            if (sc.Length > 1)
            {

                AD frmAd = (AD)System.Windows.Forms.Application.OpenForms["AD"];
                if (frmAd != null)
                {
                    frmAd.imgQR.Visible = false;
                }

            }
        }



        #endregion

        /// <summary>
        /// Targets the keypad at the card box, fixing its height at 255 and placing it 200 pixels
        /// left of pnlCC.
        /// </summary>
        private void txtCardCC_MouseClick(object sender, MouseEventArgs e)
        {
            txtCardCC.Focus();
            txt.BackColor = Color.White;
            txt = txtCardCC;
            txt.BackColor = Color.LightYellow;
            pnlNumKey.Height = 255;
            pnlNumKey.Location = new Point(pnlCC.Location.X - 200, pnlCC.Location.Y + 40);
            pnlNumKey.BringToFront();
            pnlNumKey.Visible = true;
        }

        /// <summary>
        /// Same keypad placement as the card box, targeting the password box.
        /// </summary>
        private void txtPWCC_MouseClick(object sender, MouseEventArgs e)
        {
            txtPWCC.Focus();
            txt.BackColor = Color.White;
            txt = txtPWCC;
            txt.BackColor = Color.LightYellow;
            pnlNumKey.Height = 255;
            pnlNumKey.Location = new Point(pnlCC.Location.X - 200, pnlCC.Location.Y + 40);
            pnlNumKey.BringToFront();
            pnlNumKey.Visible = true;
        }

        /// <summary>
        /// Calls a pickup for the selected check-in. When TBCheckIn has a GuestName for that
        /// InputID, it posts MenberID, the shop ID and an order number to the server, then plays
        /// the number through GlovalFunction.PalyYin. The order number is the four characters at
        /// offset 8 of InputID, converted to int (so "0012" becomes "12"); InputID therefore needs
        /// at least 12 characters.
        /// </summary>
        private void btnLingcan_Click(object sender, EventArgs e)
        {
            if (gvMain.Rows.Count == 0)
            {
                return;
            }
            if (gvMain.SelectedRows.Count == 0)
            {
                return;
            }

            // Single quotes in InputID are doubled for the SQL literal. Rows[0] requires that a
            // matching check-in exists.
            DataTable dtCount = SqlHelper.ExecuteTables("select MenberID,GuestName from TBCheckIn where InputID='" + gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Replace("'", "''") + "'");
            if (dtCount.Rows[0]["GuestName"].ToString() != "")
            {
                NameValueCollection par = new NameValueCollection();
                par.Add("oid", dtCount.Rows[0]["MenberID"].ToString());
                par.Add("ord", Convert.ToInt32(gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Substring(8, 4)).ToString());
                par.Add("shopId", ParamInfo.SHOP_ID);
                string strResult = bf.LoadingYun(par, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/ScanQRQucan/0");

                GlovalFunction.PalyYin(Convert.ToInt32(gvMain.SelectedRows[0].Cells["InputID"].Value.ToString().Substring(8, 4)).ToString());

            }
        }

        /// <summary>
        /// Settles every table at once. Check-ins with IsSettle 2 become 1 with UpState 0, every
        /// TBConsumList row is copied to the end list with SettleType 4, then TBConsumList is
        /// emptied and the grids reloaded.
        /// </summary>
        private void btnQingtai_Click(object sender, EventArgs e)
        {
            SqlHelper.ExecuteNonQuery("update TBCheckIn set IsSettle=1,UpState=0 where IsSettle=2");
            DataTable dtCom = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList");
            strCom = "SELECT MenuID,SPrice FROM ViewMenuList";
            DataTable dtMenu = SqlHelper.ExecuteTables(strCom);

            DataRow[] drowCom;
            for (int i = 0; i < dtCom.Rows.Count; i++)
            {
                // The 23 parameters are filled in the order below, one set per TBConsumList row.
                GPParameter[] gp = new GPParameter[23];
                gp[0] = new GPParameter("@InputID", dtCom.Rows[i]["InputID"].ToString());
                gp[1] = new GPParameter("@OrderNo", dtCom.Rows[i]["OrderNo"].ToString());
                gp[2] = new GPParameter("@MenuID", dtCom.Rows[i]["MenuID"].ToString());
                // SPrice takes the current menu price from ViewMenuList when the item is found,
                // and otherwise the stored line price. ZPrice keeps the stored line price in both
                // cases.
                drowCom = dtMenu.Select("MenuID='" + dtCom.Rows[i]["MenuID"].ToString() + "'");
                if (drowCom.Length > 0)
                {
                    gp[3] = new GPParameter("@SPrice", drowCom[0]["SPrice"].ToString());
                }
                else
                {
                    gp[3] = new GPParameter("@SPrice", dtCom.Rows[i]["SPrice"].ToString());
                }

                gp[4] = new GPParameter("@ZPrice", dtCom.Rows[i]["SPrice"].ToString());
                gp[5] = new GPParameter("@CPrice", dtCom.Rows[i]["CPrice"].ToString());
                gp[6] = new GPParameter("@MPrice", dtCom.Rows[i]["MPrice"].ToString());
                gp[7] = new GPParameter("@Rate", dtCom.Rows[i]["Rate"].ToString());

                // BuyTime is re-parsed and written back as "yyyy-MM-dd HH:mm:ss" text.
                gp[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dtCom.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

                gp[9] = new GPParameter("@BuyFlag", dtCom.Rows[i]["BuyFlag"].ToString());
                gp[10] = new GPParameter("@TargetID", dtCom.Rows[i]["TargetID"].ToString());
                gp[11] = new GPParameter("@BuyType", dtCom.Rows[i]["BuyType"].ToString());
                gp[12] = new GPParameter("@Counts", dtCom.Rows[i]["Counts"].ToString());
                gp[13] = new GPParameter("@CountFlag", dtCom.Rows[i]["CountFlag"].ToString());
                gp[14] = new GPParameter("@InUser", dtCom.Rows[i]["InUser"].ToString());
                gp[15] = new GPParameter("@TerminalID", dtCom.Rows[i]["TerminalID"].ToString());
                gp[16] = new GPParameter("@Memos", dtCom.Rows[i]["Memos"].ToString());
                gp[17] = new GPParameter("@PlaceID", dtCom.Rows[i]["PlaceID"].ToString());
                gp[18] = new GPParameter("@MenuType", dtCom.Rows[i]["MenuType"].ToString());
                gp[19] = new GPParameter("@UnitID", dtCom.Rows[i]["UnitID"].ToString());
                gp[20] = new GPParameter("@ClassID", dtCom.Rows[i]["ClassID"].ToString());
                gp[21] = new GPParameter("@SettleType", "4");
                gp[22] = new GPParameter("@MenuName", dtCom.Rows[i]["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery(bf.GetInsertTBEndConsumList(), gp);
            }
            // The delete runs only after the loop has copied every row, and an exception inside
            // the loop stops execution before the delete is reached.
            SqlHelper.ExecuteNonQuery("delete from TBConsumList");
            // Reloads the main list, rebuilds dtConsum as a fresh table and rebinds the order grid
            // to it.
            GetConsumMain();
            CreateConsumTable();
            gvConsum.DataSource = dtConsum;
            bf.ShowMsg("全部清台成功！");
        }

        /// <summary>
        /// Closes popups, then opens the keypad for the table number box, 900 pixels from the
        /// form's right edge and 60 pixels from the top.
        /// </summary>
        private void txtTable_MouseClick(object sender, MouseEventArgs e)
        {
            poupWinClose();
            txtTable.Focus();
            txtTable.Select(0, txtTable.Text.Length);
            txt.BackColor = Color.White;
            txt = txtTable;
            txt.BackColor = Color.LightYellow;
            pnlNumKey.Height = 255;
            pnlNumKey.Location = new Point(this.Width - 900, 60);
            pnlNumKey.Visible = true;
        }
    }
}
