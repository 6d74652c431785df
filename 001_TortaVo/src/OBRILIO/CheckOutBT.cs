/*
 * Applies member-card discounts to the checkout grid and runs the pop-up payment panels for a
 * member storage card, a voucher, a bank card and a credit account. GetDiscoutInfo lowers the
 * ZPrice and Price cells of discountable grid rows and adds each reduction to txtSale. Each
 * payment checkbox shows its panel with the amount prefilled from Zhifu, and unchecking it zeroes
 * the matching summary textbox and calls ZhaoLing. The member, voucher and bank OK buttons copy
 * the entered amount into txtCard, txtCoupon or txtBank, keep the card or account key in that
 * box's Tag, and call ZhaoLing. The shared field txt holds the highlighted input: each switch
 * paints the old box white and the new one light yellow.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutBT : BaseForm
    {
        /// <summary>
        /// Applies the discount that discountID names to every grid row whose IsDiscount cell is
        /// "1". Each reduction is subtracted from the row's current ZPrice and Price values and
        /// added to txtSale's current value, so the result builds on whatever those cells and
        /// txtSale already hold. Prices are written back as strings rounded to one decimal.
        /// </summary>
        private void GetDiscoutInfo(string discountID)
        {
            try
            {
                //自动根据会员卡参加对应的活动优惠

                if (discountID == "10") //普通会员卡折扣
                {
                    // ID "10" skips the discount tables entirely and uses each row's own SPrice
                    // minus MPrice as the per-unit reduction.
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                        {
                            // Example: SPrice 20, MPrice 18 and ZPrice 20 give a per-unit
                            // reduction of 2, so ZPrice becomes "18.0".
                            gvConsum.Rows[i].Cells["ZPrice"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["ZPrice"].Value.ToString()) - (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()))).ToString("0.0");//折扣价格
                            // The line total drops by the per-unit reduction times Counts times
                            // CountFlag. With the numbers above, Counts 2 and CountFlag 1, a Price
                            // of 40 becomes "36.0".
                            gvConsum.Rows[i].Cells["Price"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value.ToString()) - (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()))* Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())* Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");//折扣价格×数量
                            // The same line reduction, 4.0 in the example, is added to the running
                            // concession shown in txtSale, so txtSale must already hold a number.
                            txtSale.Text = (Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) *Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()))).ToString("0.0");
                        }
                    }

                    return;
                }

                // Reads the discount header. LANGUAGE_FLAG is appended to the name column and
                // aliased back to DiscountName, so callers see one column name in any language.
                // Only rows with UseYn=0 are found, and if none is found nothing changes.
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + discountID;
                DataTable GetDiscoutBasic = SqlHelper.ExecuteTables(strCom);
                if (GetDiscoutBasic.Rows.Count > 0)
                {
                    // DiscountFlag picks when the discount applies: "0" every day, "1" on marked
                    // weekdays, "2" within a month-day range. Any other value leaves the grid
                    // untouched.
                    if (GetDiscoutBasic.Rows[0]["DiscountFlag"].ToString() == "0")
                    {
                        //每天都使用的折扣
                    }
                    else if (GetDiscoutBasic.Rows[0]["DiscountFlag"].ToString() == "1")
                    {
                        //按周几 使用的折扣
                        if (GetDiscoutBasic.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                        {
                            // DayOfWeek.ToString() gives English names such as "Monday", which
                            // match the weekday columns. A "0" in today's column means the
                            // discount is off today.
                            return;
                        }
                    }
                    else if (GetDiscoutBasic.Rows[0]["DiscountFlag"].ToString() == "2")
                    {
                        //按月日期起止 使用的折扣
                        if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(GetDiscoutBasic.Rows[0]["StrDate"].ToString()) ||
                            Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(GetDiscoutBasic.Rows[0]["EndDate"].ToString()))
                        {
                            // Dates compare as MMdd integers: March 15 is "0315", or 315, and it
                            // falls inside a StrDate of "0301" (301) to an EndDate of "0331"
                            // (331). A day below StrDate or above EndDate skips the discount.
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                    // TBDiscountRange maps each ClassID covered by this discount to a
                    // DiscountValue, which the code below treats as the fraction of SPrice that
                    // remains payable.
                    strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + discountID;
                    DataTable GetClassInfo = SqlHelper.ExecuteTables(strCom);
                    for (int i = 0; i < gvConsum.Rows.Count; i++)//循环每行单据信息
                    {
                        if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                        {
                            // ClassID is put into the filter without quotes, so it is compared as
                            // a number. When several range rows match, only the first is used.
                            DataRow[] drs = GetClassInfo.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                            if (drs.Length > 0)//相应的商品或商品类被设置了折扣
                            {
                                // Example: DiscountValue 0.8 and SPrice 20 take 20 × (1 − 0.8) = 4
                                // off ZPrice, so a ZPrice of 20 becomes "16.0".
                                gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["ZPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * (1 - Convert.ToDecimal(drs[0]["DiscountValue"].ToString()))).ToString("0.0");//折扣价格
                                // The line total drops by SPrice × Counts × CountFlag × (1 −
                                // DiscountValue). With Counts 3 and CountFlag 1, a Price of 60
                                // becomes "48.0". The same 12 is then added to txtSale as the
                                // concession.
                                gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drs[0]["DiscountValue"].ToString()))).ToString("0.0");//折扣价格×数量
                                //让利金额计算
                                txtSale.Text = (Convert.ToDecimal(txtSale.Text) + (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())) * (1 - Convert.ToDecimal(drs[0]["DiscountValue"].ToString()))).ToString("0.0");
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        #region 会员卡

        /// <summary>
        /// Starts a drag of the member-card panel by recording where the left button went down and
        /// the panel's current bounds in rect.
        /// </summary>
        private void pnlCunCar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseDownPoint = e.Location;
                rect = pnlCC.Bounds;
            }
        }
        /// <summary>
        /// While the left button is held, moves rect by the pointer's offset from the press point.
        /// pnlCC itself does not move until the button is released.
        /// </summary>
        private void pnlCunCar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDrag = true;
                // The offset is measured in pnlCC's coordinates. getPointToForm maps it to form
                // coordinates, giving where the panel's top-left corner would land.
                rect.Location = getPointToForm(new Point(e.Location.X - mouseDownPoint.X, e.Location.Y - mouseDownPoint.Y));
                this.Refresh();
            }
        }
        /// <summary>
        /// On left-button release after a drag, moves pnlCC to the tracked location. reset runs
        /// even without a drag, so the next press starts from a clean state.
        /// </summary>
        private void pnlCunCar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {

                if (isDrag)
                {
                    isDrag = false;
                    pnlCC.Location = rect.Location;
                    this.Refresh();
                }
                reset();
            }
        }

        /// <summary>
        /// Clears the drag state. isDrag must be false here, or the next release would move the
        /// panel to an empty rectangle.
        /// </summary>
        private void reset()
        {
            mouseDownPoint = Point.Empty;
            rect = Rectangle.Empty;
            isDrag = false;
        }
        /// <summary>
        /// Converts a point in pnlCC's client coordinates to the form's client coordinates by going
        /// through screen coordinates.
        /// </summary>
        private Point getPointToForm(Point p)
        {
            return this.PointToClient(pnlCC.PointToScreen(p));
        }

        /// <summary>
        /// Toggling the member-card option always clears the member discount fields and the
        /// storage-card panel first, so a fresh card query is needed each time. The panel's
        /// visibility follows the checkbox.
        /// </summary>
        private void chkCard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                btnFind.Tag = "";
                txtDisCount.Tag = "";
                txtDisCount.Text = "";
                txtName.Text = "";
                txtName.Tag = "";
                txtPoint.Text = "0.0";
                txtPoint.Tag = "";
                cmbDisCount.Enabled = true;
                chkCoupon.Enabled = true;
                // cmbDisCount and chkCoupon are re-enabled before CheckDosCoutInfo runs, so that
                // method sees them active.
                CheckDosCoutInfo();

                txtCardCC.Text = "";
                txtCardCC.Tag = "";
                txtPWCC.Text = "";
                txtNameCC.Text = "";
                txtTypeCC.Text = "";
                txtPointCC.Text = "0.0";
                txtMoneyCC.Text = "0.0";
                // Both the amount due and the amount to pay start at Zhifu's value, and the
                // member's balance or the user can lower the amount to pay later.
                txtYSCC.Text = Zhifu();
                txtZFCC.Text = Zhifu();
                lbMsgCC.Text = "请输入存储卡号和密码后单击查询按钮";
                btnOKCC.Enabled = true;

                if (btnFind.Tag != null)
                {
                    txtCardCC.Text = btnFind.Tag.ToString();
                }
                
                pnlCC.Visible = chkCard.Checked;
                if (chkCard.Checked)
                {
                    // When PING_YN is not "1" the panel still opens, but no card is focused, and
                    // btnCC_Click refuses the lookup for the same reason.
                    if (ParamInfo.PING_YN != "1")
                    {
                        ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }

                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    // Moves the yellow highlight to the card-number box. The old txt is painted
                    // white first, so only one box is ever highlighted.
                    txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;

                    // Unchecking removes the member-card payment amount and its member key, then
                    // ZhaoLing is called with the cleared amount.
                    txtCard.Tag = "";
                    txtCard.Text = "0.0";

                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pressing Enter moves from card number to password, and from password to the query
        /// button, so the keyboard alone can complete the lookup.
        /// </summary>
        private void txtCardCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtPWCC.Select();
            }
        }
        private void txtPWCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnCC.Select();
            }
        }
        private void txtZFCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKCC.Select();
            }
        }
        /// <summary>
        /// Looks up the member card on the server, checks its password, type, status and expiry,
        /// and fills the panel with the member's balance and points. Every early return closes the
        /// loading screen that is opened just below.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            if (ParamInfo.PING_YN != "1")
            {
                ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                return;
            }

            try
            {
                LoadingHelper.ShowLoadingScreen();

                #region 获取会员卡信息：卡号，密码，放入txtCardCC.Text，txtPWCC.Text

                // WRITECARDID "0" means the number and password are typed, so both are required.
                // "1" means the number is swiped into txtCardCC, so only the number is needed. "2"
                // reads the number from an M1 card.
                if (ParamInfo.WRITECARDID == "0")//非刷卡
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员卡号！");
                        lbMsgCC.Text = "请输入会员卡号！";
                        ReSetControl();
                        txtCardCC.Focus();

                        LoadingHelper.CloseForm();
                        return;
                    }
                    // A missing password does not call ReSetControl, so the typed card number is
                    // kept for the retry.
                    if (txtPWCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员存储卡密码！");
                        lbMsgCC.Text = "请输入会员存储卡密码！";
                        LoadingHelper.CloseForm();
                        txtPWCC.Focus();
                        return;
                    }
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请刷会员卡！");
                        lbMsgCC.Text = "请刷会员卡！";
                        ReSetControl();
                        txtCardCC.Focus();

                        LoadingHelper.CloseForm();
                        return;
                    }


                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    M1Card card = new M1Card();
                    // Only the text before the first '|' of the card read is used as the card
                    // number.
                    txtCardCC.Text = card.Read(20).Split('|')[0];

                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请刷会员卡！");
                        lbMsgCC.Text = "请刷会员卡！";
                        ReSetControl();
                        txtCardCC.Focus();

                        LoadingHelper.CloseForm();
                        return;
                    }
                }

                #endregion

                // The server returns "0" for an unknown card. Otherwise it returns the member's
                // fields joined by '≌', which are read below by position.
                string getMemberInfo = gf.getServerMemberInfoByCard(txtCardCC.Text);
                if (getMemberInfo == "0")
                {
                    LoadingHelper.CloseForm();
                    ShowMsg("会员卡号不正确！");
                    lbMsgCC.Text = "会员存储卡号不正确！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;

                    LoadingHelper.CloseForm();
                    return;
                }
                string[] sMInfo = getMemberInfo.Split('≌');

                if (ParamInfo.WRITECARDID == "0")//非刷卡
                {
                    // The password is checked only in typed mode, and it is compared
                    // case-insensitively after trimming the input.
                    if (sMInfo[4].ToUpper() != txtPWCC.Text.Trim().ToUpper())
                    {
                        ShowMsg("会员存储卡密码不正确！");
                        lbMsgCC.Text = "会员存储卡密码不正确！";
                        txtPWCC.Focus();
                        txtPWCC.Select(0, txtPWCC.Text.Length);
                        txt.BackColor = Color.White; txt = txtPWCC; txt.BackColor = Color.LightYellow;

                        LoadingHelper.CloseForm();
                        return;
                    }
                }

                // A card is rejected when fields 15 and 13 are both "0"; the message says only
                // storage or points cards may pay.
                if ((sMInfo[15] == "0") && (sMInfo[13] == "0"))
                {
                    ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                    lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;

                    LoadingHelper.CloseForm();
                    return;
                }
                // Field 10 equal to "1" marks the card as disabled in the message shown.
                if (sMInfo[10] == "1")
                {
                    ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                    lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;

                    LoadingHelper.CloseForm();
                    return;
                }
                // "00000000" in field 11 means no expiry date. Any other value is an eight-digit
                // yyyyMMdd date compared numerically with today, so an earlier day gives a smaller
                // number and the card counts as expired.
                if (sMInfo[11] != "00000000")
                {
                    if (Convert.ToInt32(sMInfo[11]) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
                    {
                        ShowMsg("因当前会员卡已被过期，不能进行结帐！");
                        lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;

                        LoadingHelper.CloseForm();
                        return;
                    }
                }

                txtNameCC.Text = sMInfo[1];
                // txtCardCC.Tag receives field 0, the member key. btnOKCC_Click treats an empty
                // Tag as "no successful lookup yet".
                txtCardCC.Tag = sMInfo[0];
                txtTypeCC.Text = sMInfo[18];
                txtMoneyCC.Text = Convert.ToDecimal(sMInfo[9]).ToString("0.0");
                // Field 14 goes into txtMoneyCC.Tag and is also set as cmbDisCount's selected
                // discount type further down. Field 13 is kept in txtPointCC.Tag.
                txtMoneyCC.Tag = sMInfo[14];
                txtPointCC.Text = Convert.ToDecimal(sMInfo[8]).ToString("0.0");
                txtPointCC.Tag = sMInfo[13];

                if (Convert.ToDecimal(txtMoneyCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                {
                    txtZFCC.Text = Convert.ToDecimal(txtMoneyCC.Text).ToString("0.0");
                }

                txtZFCC.Focus();
                txtZFCC.Select(0, txtZFCC.Text.Length);
                txt.BackColor = Color.White;

                // The discount type is set before Zhifu is called again, and the amount to pay is
                // then set equal to the new amount due.
                cmbDisCount.SelectedValue = sMInfo[14];
                txtYSCC.Text = Zhifu();
                txtZFCC.Text = txtYSCC.Text;

                txt = txtZFCC; txt.BackColor = Color.LightYellow;

                lbMsgCC.Text = "请输入支付金额后单击确定按钮进行存储卡结帐！";

                LoadingHelper.CloseForm();
            }
            catch (Exception ex)
            {
                LoadingHelper.CloseForm();
                throw ex;
            }
        }

        /// <summary>
        /// Empties the storage-card panel, including both Tags. Clearing txtCardCC.Tag means
        /// btnOKCC_Click will refuse to pay until another lookup succeeds.
        /// </summary>
        private void ReSetControl()
        {
            txtCardCC.Text = "";
            txtCardCC.Tag = "";
            txtPWCC.Text = "";
            txtNameCC.Text = "";
            txtTypeCC.Text = "";
            txtPointCC.Text = "0.0";
            txtPointCC.Tag = "";
            txtMoneyCC.Text = "0.0";
            txtMoneyCC.Tag = "";
            txtYSCC.Text = Zhifu();
            txtZFCC.Text = Zhifu();
        }
        /// <summary>
        /// Confirms the member-card payment. It requires a successful lookup and a non-zero amount,
        /// and the amount may not exceed the balance (rdoCC) or the points (rdoJF). Text that is
        /// not a number makes Convert.ToDecimal throw, and the catch rethrows it.
        /// </summary>
        private void btnOKCC_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtCardCC.Tag.ToString().Trim() == "")
                {
                    ShowMsg("请正确设定会员卡信息！");
                    lbMsgCC.Text = "请正确设定会员卡信息！";
                    ReSetControl();
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtCardCC; txt.BackColor = Color.LightYellow;
                    return;
                }

                if ((txtZFCC.Text.Trim() == "") || (Convert.ToDecimal(txtZFCC.Text.Trim()) == 0))
                {
                    ShowMsg("请正确输入支付金额！");
                    lbMsgCC.Text = "请正确输入支付金额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFCC; txt.BackColor = Color.LightYellow;
                    return;
                }

                if (rdoCC.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtMoneyCC.Text))
                {
                    ShowMsg("支付金额不能大于卡余额！");
                    lbMsgCC.Text = "支付金额不能大于卡余额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFCC; txt.BackColor = Color.LightYellow;
                    return;
                }
                if (rdoJF.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtPointCC.Text))
                {
                    ShowMsg("支付金额不能大于卡积分！");
                    lbMsgCC.Text = "支付金额不能大于卡积分！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFCC; txt.BackColor = Color.LightYellow;
                    return;
                }

                //付款方式

                txtCard.Text = txtZFCC.Text;
                // txtCard.Tag keeps the member key and chkCard.Tag keeps the card number for the
                // payment summary. ZhaoLing then runs with the new amount.
                txtCard.Tag = txtCardCC.Tag;
                chkCard.Tag = txtCardCC.Text;
                ZhaoLing();

                //根据会员卡打折

                //普通折扣
                if (btnFind.Enabled)
                {
                    cmbDisCount.Enabled = true;
                    chkCoupon.Enabled = true;
                    // The discount controls are re-enabled and re-checked only while btnFind is
                    // enabled.
                    CheckDosCoutInfo();
                }

                if (rdoJF.Checked)
                {
                    // Paying with points (rdoJF) clears the member discount fields set on the main
                    // form.
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtDisCount.Text = "";
                    txtName.Text = "";
                    txtName.Tag = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                }

                pnlCC.Visible = false;
                pnlNumKey.Visible = false;

                // Closes the panels and returns the highlight to txtPriceF, the main payment
                // input.
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 代金券

        /// <summary>
        /// Toggling the voucher option resets the amount due and the amount to pay to Zhifu's
        /// value. Unchecking also zeroes txtCoupon and calls ZhaoLing.
        /// </summary>
        private void chkCoupon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtYSDJJ.Text = Zhifu();
                txtZFDJJ.Text = Zhifu();
                lbMsgDJJ.Text = "请输入代金券支付金额后单击确定按钮";

                pnlDJJ.Visible = chkCoupon.Checked;
                if (chkCoupon.Checked)
                {
                    txtZFDJJ.Focus();
                    txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFDJJ; txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;

                    txtCoupon.Tag = "";
                    txtCoupon.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Copies the voucher amount into txtCoupon once it is not empty and not "0". Errors here
        /// are shown in a message box instead of being rethrown.
        /// </summary>
        private void btnOKDJJ_Click(object sender, EventArgs e)
        {
            try
            {
                if ((txtZFDJJ.Text.Trim() == "") || (txtZFDJJ.Text.Trim() == "0"))
                {
                    ShowMsg("请正确输入支付金额！");
                    lbMsgDJJ.Text = "请正确输入支付金额！";
                    txtZFDJJ.Focus();
                    txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFDJJ; txt.BackColor = Color.LightYellow;
                    return;
                }

                txtCoupon.Text = txtZFDJJ.Text;
                ZhaoLing();

                pnlDJJ.Visible = false;
                pnlNumKey.Visible = false;

                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtZFDJJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKDJJ.Select();
            }
        }

        #endregion

        #region 银行卡

        /// <summary>
        /// Toggling the bank-card option clears the card number and resets both amounts to Zhifu's
        /// value. Unchecking zeroes txtBank and calls ZhaoLing.
        /// </summary>
        private void chkBank_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtNunYH.Text = "";
                txtYSYH.Text = Zhifu();
                txtZFYH.Text = Zhifu();
                lbMsgYH.Text = "请输入银行卡号和支付金额后单击确定按钮";

                pnlYH.Visible = chkBank.Checked;

                if (chkBank.Checked)
                {
                    txtNunYH.Focus();
                    txtNunYH.Select(0, txtNunYH.Text.Length);
                    txt.BackColor = Color.White; txt = txtNunYH; txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;

                    txtBank.Tag = "";
                    txtBank.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Pressing Enter moves from the bank card number to the amount, and from the amount to the
        /// OK button.
        /// </summary>
        private void txtNunYH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtZFYH.Select();
            }
        }
        private void txtZFYH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKYH.Select();
            }
        }
        /// <summary>
        /// Stores the bank payment, with the amount in txtBank.Text and the card number in
        /// txtBank.Tag, as long as the amount is not empty and not "0".
        /// </summary>
        private void btnOKYH_Click(object sender, EventArgs e)
        {
            try
            {
                if ((txtZFYH.Text.Trim() == "") || (txtZFYH.Text.Trim() == "0"))
                {
                    ShowMsg("请正确输入支付金额！");
                    lbMsgYH.Text = "请正确输入支付金额！";
                    txtZFYH.Focus();
                    txtZFYH.Select(0, txtZFYH.Text.Length);
                    txt.BackColor = Color.White; txt = txtZFYH; txt.BackColor = Color.LightYellow;
                    return;
                }

                txtBank.Text = txtZFYH.Text;
                txtBank.Tag = txtNunYH.Text;
                ZhaoLing();

                pnlYH.Visible = false;
                pnlNumKey.Visible = false;

                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 挂账

        /// <summary>
        /// Toggling the credit-account option clears the chosen company, its contact and limit
        /// figures, and the suggestion list. Unchecking also zeroes txtGua and calls ZhaoLing.
        /// </summary>
        private void chkGua_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtCompanyGZ.Text = "";
                txtCompanyGZ.Tag = "";
                listGZ.Items.Clear();
                txtNameGZ.Text = "";
                txtTelGZ.Text = "";
                txtMaxGZ.Text = "0.0";
                txtMoneyGZ.Text = "0.0";
                txtYSGZ.Text = Zhifu();
                txtZFGZ.Text = Zhifu();
                lbMsgGZ.Text = "请选择要进行挂账的单位信息";

                pnlGZ.Visible = chkGua.Checked;
                if (chkGua.Checked)
                {
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    txt.BackColor = Color.White; txt = txtCompanyGZ; txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;

                    txtGua.Tag = "";
                    txtGua.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Searches credit companies as the user types. strGZ is 1 while code sets this text after
        /// a selection, which stops that assignment from starting a new search.
        /// </summary>
        private void txtCompanyGZ_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (strGZ == 1)
                {
                    return;
                }

                if (txtCompanyGZ.Text.Trim() == "")
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    return;
                }

                // Single quotes are doubled, so a keyword that contains a quote stays inside the
                // SQL string literal. The keyword is matched anywhere in CompanyID, QueryID or the
                // language-specific name.
                string keyword = txtCompanyGZ.Text.Replace("'", "''");
                strCom = "SELECT CompanyName" + ParamInfo.LANGUAGE_FLAG + " CompanyName,CompanyID FROM TBCreditCompany WHERE UseYn=0 AND (CompanyID LIKE '%" + keyword + "%' OR  QueryID LIKE '%" + keyword + "%' OR " +
                 "  CompanyName" + ParamInfo.LANGUAGE_FLAG + " LIKE '%" + keyword + "%')";
                DataTable queryDt = SqlHelper.ExecuteTables(strCom);
                if (queryDt.Rows.Count > 0)
                {
                    // The list shows CompanyName and carries CompanyID as its value, which the
                    // Enter handlers below read.
                    listGZ.DataSource = queryDt;
                    listGZ.DisplayMember = "CompanyName";
                    listGZ.ValueMember = "CompanyID";

                    listGZ.Visible = true;
                }
                else
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Clicking the panel background hides the suggestion list and the number keypad.
        /// </summary>
        private void pnlGZ_Click(object sender, EventArgs e)
        {
            listGZ.DataSource = null;
            listGZ.Visible = false;
            pnlNumKey.Visible = false;
        }

        /// <summary>
        /// Key code 40 (Down) moves focus into the suggestion list. Key code 13 (Enter) takes the
        /// highlighted suggestion, if there is one.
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
                    if (listGZ.SelectedItem == null)
                    {
                        return;
                    }

                    // strGZ is raised around the text assignment so txtCompanyGZ_TextChanged
                    // returns at once instead of searching again.
                    strGZ = 1;
                    txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                    txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                    strGZ = 0;
                    // Loads the contact, phone, credit limit (MaxMoney) and current credit amount
                    // for the chosen CompanyID. If no row is found, the Tag is cleared so the
                    // company counts as unselected.
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable queryDt = SqlHelper.ExecuteTables(strCom);
                    if (queryDt.Rows.Count > 0)
                    {
                        txtNameGZ.Text = queryDt.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = queryDt.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = Convert.ToDecimal(queryDt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(queryDt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        txt.BackColor = Color.White; txt = txtZFGZ; txt.BackColor = Color.LightYellow;
                    }
                    else
                    {
                        txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        txtCompanyGZ.Focus();
                        txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                        txt.BackColor = Color.White; txt = txtCompanyGZ; txt.BackColor = Color.LightYellow;
                    }

                    // Whether the company was found or not, the suggestion list is cleared and
                    // hidden, and strGZ is set back to 0.
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    strGZ = 0;
                }
            }
        }

        /// <summary>
        /// Inside the suggestion list, Up (38) and Down (40) are left to the list's own navigation,
        /// and Enter (13) selects the company the same way as Enter in the search box. Any other
        /// key sends focus back to the search box so typing goes on there.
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
                    // With nothing selected, SelectedValue is null and ToString throws. The catch
                    // below shows that error in a message box.
                    txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                    txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                    strGZ = 0;
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable queryDt = SqlHelper.ExecuteTables(strCom);
                    if (queryDt.Rows.Count > 0)
                    {
                        txtNameGZ.Text = queryDt.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = queryDt.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = Convert.ToDecimal(queryDt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(queryDt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        txt.BackColor = Color.White; txt = txtZFGZ; txt.BackColor = Color.LightYellow;
                    }
                    else
                    {
                        txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        txtCompanyGZ.Focus();
                        txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                        txt.BackColor = Color.White; txt = txtCompanyGZ; txt.BackColor = Color.LightYellow;
                    }

                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    strGZ = 0;
                }
                else
                {
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    txt.BackColor = Color.White; txt = txtCompanyGZ; txt.BackColor = Color.LightYellow;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Pressing Enter in the credit amount box moves focus to the credit OK button.
        /// </summary>
        private void txtZFGZ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKGZ.Select();
            }
        }
        #endregion
    }
}
