/*
 * Runs the checkout form's payment side panels for the member discount card, the stored-value or
 * points card, vouchers and bank cards. Each panel's handler writes the chosen card or amount into
 * form fields and control Tags. It then calls CheckDosCoutInfo to reprice the order grid or
 * ZhaoLing to recompute change. CheckDosCoutInfo resets every row to its base price and then
 * applies discounts through GetDiscoutInfo, so repeated calls never stack the same discount. The
 * shared field txt tracks which input box is highlighted, and every focus change swaps its colour.
 */
using System;
using System.Data;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using System.Data.SQLite;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
namespace TortaVo.OBRILIO
{
public partial class CheckOutAT : BaseForm
{
    #region 会员卡或优惠券
        ////查询会员卡信息
        private void btnFind_Click(object sender, EventArgs e)
        {
            // When the member card box is empty, the member state is cleared. Otherwise the card
            // is looked up locally and then on the server, and its discount and points settings
            // are stored in Tags for CheckDosCoutInfo.
            try
            {
                // For chain stores, member cards work only when the server is reachable (PING_YN
                // "1") and MEMBER is set; otherwise the lookup stops with a message.
                if (ParamInfo.ISCHAIN == 1)
                {
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (!ParamInfo.MEMBER)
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

                // An empty card number cancels the member: the Tags that drive discounts are
                // blanked and prices are recomputed without the member discount.
                if (txtDisCount.Text.Trim() == "")
                {
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtName.Text = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                    lbUser.Enabled = true;
                    lbUserJian.Enabled = true;
                    chkCoupon.Enabled = true;

                    CheckDosCoutInfo();
                    return;
                }

                // With ISPOINT "0", lbUser.Tag becomes "0", which makes CheckDosCoutInfo skip the
                // discount keyed by lbUser.Tag.
                if (ParamInfo.ISPOINT == "0")//暂时不计算积分
                {
                    lbUser.Tag = "0";//积分不参与计算
                    lbUser.Enabled = false;
                    lbUserJian.Enabled = false;
                }
                else
                {
                    lbUser.Enabled = true;
                    lbUserJian.Enabled = true;
                }

                // Card numbers are matched on CardID with single quotes doubled, and rows with
                // States 'D' are excluded. The name gets the member type name appended in
                // parentheses, and IsPoint, IsDiscount and IsDeposit come from the member's type.
                strCom = "SELECT MenberID,MenberName" + ParamInfo.LANGUAGE_FLAG + "||'('||(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " MenberTypeName FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)||')' MenberName ,Point,Amount,(SELECT IsPoint FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsPoint,(SELECT IsDiscount FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDiscount,(SELECT IsDeposit FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDeposit FROM TBMenberInfo WHERE CardID='" + txtDisCount.Text.Replace("'", "''") + "' AND States<>'D'";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                GlovalFunction gfun = new GlovalFunction();

                // If there is no local row, the server is asked. A reply of "0" means the card is
                // unknown; any other reply leads to a re-query that reads IsPoint, IsDiscount and
                // IsDeposit straight from TBMenberInfo.
                if (dt.Rows.Count == 0)//查询中无记录。表示不存在该会员
                {
                    if (gfun.getServerMemberInfoByCard(txtDisCount.Text) == "0")
                    {
                        ShowMessge(MsgLev.Error, "会员卡号不正确！"); return;
                    }
                    else
                    {
                        strCom = "SELECT MenberID,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName ,Point,Amount,IsPoint,IsDiscount, IsDeposit FROM TBMenberInfo WHERE CardID='" + txtDisCount.Text.Replace("'", "''") + "' AND States<>'D'";
                        dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    }
                }
                else
                {
                    // When a local row exists, a non-empty server reply is split on '≌'. Its first
                    // two parts overwrite the local Point and Amount, so the server figures win.
                    string memberdata = gfun.checkServerMemberInfo(txtDisCount.Text);

                    if (memberdata.Length > 0)
                    {
                        dt.Rows[0]["Point"] = memberdata.Split('≌')[0];
                        dt.Rows[0]["Amount"] = memberdata.Split('≌')[1];
                    }
                }

                // A card must allow points or discounts; a card with both flags zero is rejected
                // before any form state changes.
                if (Convert.ToDecimal(dt.Rows[0]["IsPoint"].ToString()) == 0 && Convert.ToDecimal(dt.Rows[0]["IsDiscount"].ToString()) == 0)
                {
                    ShowMessge(MsgLev.Error, "只有积分卡或打折卡才能使用！"); return;
                }
                //输入会员卡，优惠券作废
                chkCard.Checked = false;
                // Entering a member card cancels any card payment: chkCard is unchecked and
                // txtCard's amount and member id are cleared.
                txtCard.Text = "0.0";
                txtCard.Tag = "";
                    
                // btnFind.Tag keeps the card number and txtDisCount.Tag keeps the IsDiscount
                // value. CheckDosCoutInfo passes that value to GetDiscoutInfo as a DiscountID.
                btnFind.Tag = txtDisCount.Text;
                txtDisCount.Tag = dt.Rows[0]["IsDiscount"].ToString();
                txtDisCount.Text = "";
                txtName.Text = dt.Rows[0]["MenberName"].ToString();
                txtName.Tag = dt.Rows[0]["MenberID"].ToString();
                txtPoint.Text = dt.Rows[0]["Point"].ToString();
                txtPoint.Tag = dt.Rows[0]["IsPoint"].ToString();


                // The grid and totals are recomputed so the new member discount shows at once.
                CheckDosCoutInfo();
            }
            catch (Exception ex) {   MessageBox.Show(ex.Message);            }
        }

        /// <summary>
        /// Recomputes the order: resets each row to undiscounted prices and applies up to two
        /// discounts. It then works out the amount due, rounds it and refreshes change.
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                // txt holds the highlighted input box; the previous one is turned white before
                // txtPriceF becomes the yellow one.
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;

                chkCoupon.Enabled = true;

                // txtSale is the running discount total that GetDiscoutInfo adds to, so it must be
                // zeroed before the loop and before any discount is applied.
                txtSale.Text = "0.0";
                for (int i = 0; i < gvConsum.Rows.Count; i++)
                {
                    // ZPrice is reset to the unit price SPrice. Price is reset to SPrice × Counts
                    // × CountFlag, so earlier discounts are undone before new ones are applied.
                    gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString())).ToString("0.0");
                    gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                }

                // The discount keyed by lbUser.Tag is applied unless the tag is "0"; if ISCOUPON
                // is "0", vouchers are also switched off.
                if (lbUser.Tag.ToString() != "0")
                {
                    GetDiscoutInfo(lbUser.Tag.ToString());

                    if (ParamInfo.ISCOUPON == "0")//如果不支持优惠券
                    {
                        txtCoupon.Text = "0.0";
                        chkCoupon.Checked = false;
                        chkCoupon.Enabled = false;
                    }
                }

                // The member card's discount is applied after any lbUser discount. Both subtract
                // from SPrice-based amounts, so 10% and 20% discounts together take 30% off a row.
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

                if (txtPriceF.Text.Trim() == "")
                {
                    txtPriceF.Text = "0.0";
                }

                // The base is the larger of the order price and the minimum charge txtMin; service
                // is added and discount taken off. Example: price 80, minimum 100, service 10,
                // discount 5 gives 105.0.
                if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(txtMin.Text))
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }
                else
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }
                // sswrY first holds the unrounded amount due. After rounding it holds unrounded
                // minus rounded; for example, 123.4 rounded up to 124.0 leaves -0.6.
                sswrY = Convert.ToDecimal(txtPriceY.Text);
                {
                    // ISROUNDING picks the rounding: "1" rounds up, "2" rounds down and "3" uses
                    // Math.Round, which on decimal sends halves to the even whole number (12.5
                    // gives 12, 13.5 gives 14). Any other value leaves the amount unrounded.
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
                        txtPriceY.Text = Math.Round(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                    }
                }
                sswrY -= Convert.ToDecimal(txtPriceY.Text);

                // Change is recomputed only after the final amount due is set.
                ZhaoLing();

                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Applies one discount to the grid if it exists in TBDiscountType with UseYn 0 and is
        /// valid today. discountID goes into the SQL as a bare number.
        /// </summary>
        private void GetDiscoutInfo(string discountID)
        {
            try
            {
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + discountID;
                DataTable discountdt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (discountdt.Rows.Count > 0)//有时段折扣
                {
                    // A DiscountFlag of "0" means always valid and falls through with an empty
                    // branch. "1" checks today's weekday column, where DayOfWeek.ToString() gives
                    // names such as "Monday" that match the column names, and a "0" there skips
                    // the discount. "2" needs today's MMdd to lie within StrDate..EndDate. Any
                    // other flag applies no discount.
                    if (discountdt.Rows[0]["DiscountFlag"].ToString() == "0")
                    {
                    }
                    else if (discountdt.Rows[0]["DiscountFlag"].ToString() == "1")
                    {
                        if (discountdt.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0") //星期
                        {
                            return;
                        }
                    }
                    else if (discountdt.Rows[0]["DiscountFlag"].ToString() == "2")
                    {
                        // MMdd is compared as an integer, so a date in March becomes a three-digit
                        // number such as 315 and is checked against StrDate and EndDate the same
                        // way.
                        if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(discountdt.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(discountdt.Rows[0]["EndDate"].ToString()))
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                    // TBDiscountRange gives a DiscountValue per dish class; classes missing from
                    // it get no discount.
                    strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + discountID;
                    DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);

                    for (int i = 0; i < gvConsum.Rows.Count; i++)//计算折扣
                    {
                        // Only rows whose IsDiscount cell is "1" are discounted, and the first
                        // matching range row is used.
                        if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                        {
                            DataRow[] dr = dt.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                            if (dr.Length > 0)
                            {
                                // Each step removes SPrice × (1 − DiscountValue) per unit.
                                // Example: SPrice 20, value 0.8, Counts 2, CountFlag 1 turns
                                // ZPrice 20 into 16 and Price 40 into 32, and adds 8 to txtSale.
                                gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["ZPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()))).ToString("0.0");
                                gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()))).ToString("0.0");
                                txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(dr[0]["DiscountValue"].ToString()))).ToString("0.0");
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }
        //移动会员卡面板
        #region 移动会员卡面板
        /// <summary>
        /// 光标按下时执行 
        /// </summary>
        private void pnlCunCar_MouseDown(object sender, MouseEventArgs e)
        {
            // Saves the press point in panel coordinates and the panel's current bounds; MouseMove
            // works from both.
            if (e.Button == MouseButtons.Left)
            {
                //记录光标拖动的初始位置 
                mouseDownPoint = e.Location;

                rect = pnlCC.Bounds;
            }
        }

        /// <summary> 
        /// 光标移动时执行 
        /// </summary> 
        private void pnlCunCar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // isDrag records that the mouse really moved, so MouseUp moves the panel only
                // after a drag and not after a plain click.
                isDrag = true;
                //计算光标的移动量，并将其转化为窗体的移动距离 
                rect.Location = getPointToForm(new Point(e.Location.X - mouseDownPoint.X, e.Location.Y - mouseDownPoint.Y));
                Refresh();
            }
        }

        /// <summary> 
        /// 光标弹起时执行 
        /// </summary>  
        private void pnlCunCar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (isDrag)
                {
                    isDrag = false;
                    //将窗体移动到指定位置 
                    pnlCC.Location = rect.Location;
                    Refresh();
                }

                //重置部分参数 
                reset();
            }
        }

        /// <summary> 
        /// 重置拖动参数 
        /// </summary>  
        private void reset()
        {
            mouseDownPoint = Point.Empty;
            rect = Rectangle.Empty;
            isDrag = false;
        }

        /// <summary> 
        /// 将控件拖动的位置转化为窗体拖动的位置 
        /// </summary>  
        private Point getPointToForm(Point p)
        {
            // Going through screen coordinates turns a point relative to pnlCC into the same point
            // relative to the form.
            return PointToClient(pnlCC.PointToScreen(p));
        }
        #endregion
        /// <summary>
        /// 会员卡输入面板
        /// </summary>
        private void chkCard_CheckedChanged(object sender, EventArgs e)
        {
            // Every toggle clears the member discount and the stored-value panel's fields,
            // recomputes prices and amounts, then shows or hides the panel to match the checkbox.
            try
            {
                //输入会员卡，优惠券作废
                btnFind.Tag = "";
                txtDisCount.Tag = "";
                txtDisCount.Text = "";
                txtName.Text = "";
                txtName.Tag = "";
                txtPoint.Text = "0.0";
                txtPoint.Tag = "";
                lbUser.Enabled = true;
                lbUserJian.Enabled = true;
                chkCoupon.Enabled = true;

                CheckDosCoutInfo();

                txtCardCC.Text = "";
                txtCardCC.Tag = "";
                txtPWCC.Text = "";
                txtNameCC.Text = "";
                txtTypeCC.Text = "";
                txtPointCC.Text = "0.0";
                txtMoneyCC.Text = "0.0";
                // The expected and paid amounts both start at Zhifu()'s value, so the pay box
                // defaults to the whole amount asked for.
                txtYSCC.Text = Zhifu();
                txtZFCC.Text = Zhifu();
                lbMsgCC.Text = "请输入存储卡号和密码后单击查询按钮";
                btnOKCC.Enabled = true;

                #region 会员卡不能孤立
                if (btnFind.Tag != null)
                {
                    txtCardCC.Text = btnFind.Tag.ToString();
                }
                #endregion

                // The panel is shown before the chain checks below, so it stays visible even when
                // those checks return early.
                pnlCC.Visible = chkCard.Checked;

                if (chkCard.Checked)
                {
                    #region 会员卡支持结账
                    // This is the same chain-store server and MEMBER requirement as in
                    // btnFind_Click, checked only when the panel opens.
                    if (ParamInfo.ISCHAIN == 1)
                    {
                        if (ParamInfo.PING_YN == "1")
                        {
                            if (!ParamInfo.MEMBER)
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
                    #endregion

                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                }
                else
                {
                    // Unchecking drops the card payment: the keypad is hidden, txtCard's amount
                    // and member id are cleared and change is recomputed.
                    pnlNumKey.Visible = false;
                    txtCard.Tag = "";
                    txtCard.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Enter (character 13) moves from the card number to the password; the next two handlers
        /// move on to the lookup and OK buttons the same way.
        /// </summary>
        private void txtCardCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                txtPWCC.Select();
            }
        }

        private void txtPWCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnCC.Select();
            }
        }

        private void txtZFCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnOKCC.Select();
            }
        }

        /// <summary>
        /// Checks the stored-value card number and password and loads the card's balance, points
        /// and type into the panel. It sets txtCardCC.Tag to the member id, and btnOKCC_Click
        /// requires that tag.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            try
            {
                #region 数据检查
                // An empty card number also resets the whole panel, so stale member data can't
                // stay next to a blank card box.
                if (txtCardCC.Text.Trim() == "")
                {
                    ShowMessge(MsgLev.Error, "请输入会员存储卡号！"); lbMsgCC.Text = "请输入会员存储卡号！";
                    ReSetControl();
                    txtCardCC.Focus();
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                if (txtPWCC.Text.Trim() == "")
                {
                    ShowMessge(MsgLev.Error, "请输入会员存储卡密码！"); lbMsgCC.Text = "请输入会员存储卡密码！";
                    txtPWCC.Focus();
                    txt.BackColor = Color.White;
                    txt = txtPWCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                #endregion
                strCom = "SELECT MenberID,PassWord,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)MenberTypeName,(SELECT IsPoint FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsPoint,(SELECT IsDiscount FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDiscount, (SELECT IsDeposit FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDeposit,Point,Amount,IsUse,EndDate FROM TBMenberInfo WHERE States<>'D' AND CardID='" + txtCardCC.Text.Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                GlovalFunction gfun = new GlovalFunction();
                if (dt.Rows.Count == 0)//查询中无记录。表示不存在该会员
                {
                    if (gfun.getServerMemberInfoByCard(txtCardCC.Text) == "0")
                    {
                        ShowMessge(MsgLev.Error, "会员存储卡号不正确！"); lbMsgCC.Text = "会员存储卡号不正确！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtCardCC;
                        txt.BackColor = Color.LightYellow;
                        return;
                    }
                    else
                    {
                        strCom = "SELECT MenberID,PassWord,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)MenberTypeName, IsPoint, IsDiscount,IsDeposit,Point,Amount,IsUse,EndDate FROM TBMenberInfo WHERE States<>'D' AND CardID='" + txtCardCC.Text.Replace("'", "''") + "'";
                        dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    }
                }
                else
                {
                    // The server reply's third '≌' part replaces the local password, so the
                    // password check below uses the server's value when one is returned.
                    string memberdata = gfun.checkServerMemberInfo(txtCardCC.Text);

                    if (memberdata.Length > 0)
                    {
                        dt.Rows[0]["Point"] = memberdata.Split('≌')[0];
                        dt.Rows[0]["Amount"] = memberdata.Split('≌')[1];
                        dt.Rows[0]["PassWord"] = memberdata.Split('≌')[2];
                    }
                }

                // The password check ignores case and trims only the typed value.
                if (dt.Rows[0]["PassWord"].ToString().ToUpper() != txtPWCC.Text.Trim().ToUpper())
                {
                    ShowMessge(MsgLev.Error, "会员存储卡密码不正确！"); lbMsgCC.Text = "会员存储卡密码不正确！";
                    txtPWCC.Focus();
                    txtPWCC.Select(0, txtPWCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtPWCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }

                // Only cards whose type allows deposits or points can pay; discount-only cards are
                // refused here.
                if (dt.Rows[0]["IsDeposit"].ToString().ToUpper() == "0" && dt.Rows[0]["IsPoint"].ToString().ToUpper() == "0")
                {
                    ShowMessge(MsgLev.Error, "只有会员卡类型为存储卡或积分卡支持结账！"); lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }

                // IsUse "1" marks a disabled card.
                if (dt.Rows[0]["IsUse"].ToString() == "1")
                {
                    ShowMessge(MsgLev.Error, "因当前会员卡已被停用，不能进行结帐！"); lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }

                // An EndDate of all zeros skips the expiry check. Otherwise yyyyMMdd values are
                // compared as integers, so a later date is always the larger number.
                if (dt.Rows[0]["EndDate"].ToString() != "00000000")
                {
                    if (Convert.ToInt32(dt.Rows[0]["EndDate"].ToString()) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
                    {
                        ShowMessge(MsgLev.Error, "因当前会员卡已被过期，不能进行结帐！"); lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtCardCC;
                        txt.BackColor = Color.LightYellow;
                        return;
                    }
                }


                txtNameCC.Text = dt.Rows[0]["MenberName"].ToString();
                txtCardCC.Tag = dt.Rows[0]["MenberID"].ToString();
                txtTypeCC.Text = dt.Rows[0]["MenberTypeName"].ToString();
                txtMoneyCC.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
                // The Tags keep IsDiscount on txtMoneyCC and IsPoint on txtPointCC next to the
                // displayed balance and points.
                txtMoneyCC.Tag = dt.Rows[0]["IsDiscount"].ToString();
                txtPointCC.Text = Convert.ToDecimal(dt.Rows[0]["Point"].ToString()).ToString("0.0");
                txtPointCC.Tag = dt.Rows[0]["IsPoint"].ToString();

                // The pay box is capped at the card balance; for example, a balance of 50.0
                // against 80.0 due sets the payment to 50.0.
                if (Convert.ToDecimal(txtMoneyCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                {
                    txtZFCC.Text = Convert.ToDecimal(txtMoneyCC.Text).ToString("0.0");
                }

                txtZFCC.Focus();
                txtZFCC.Select(0, txtZFCC.Text.Length);
                txt.BackColor = Color.White;
                txt = txtZFCC;
                txt.BackColor = Color.LightYellow;

                lbMsgCC.Text = "请输入支付金额后单击确定按钮进行存储卡结帐！";
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Clears every stored-value panel field and Tag and sets the amounts back to Zhifu()'s
        /// value; a new card must then be looked up again before OK is accepted.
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

        //支付存储卡结账
        private void btnOKCC_Click(object sender, EventArgs e)
        {
            try
            {
                #region 数据检查
                // An empty txtCardCC.Tag means no card has passed btnCC_Click's checks, so the
                // payment is refused and the panel is reset.
                if (txtCardCC.Tag.ToString().Trim() == "")
                {
                    ShowMessge(MsgLev.Error, "请正确设定会员卡信息！"); lbMsgCC.Text = "请正确设定会员卡信息！";
                    ReSetControl();
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // Text that is not a number makes Convert.ToDecimal throw; the catch passes that
                // exception on.
                if (txtZFCC.Text.Trim() == "" || Convert.ToDecimal(txtZFCC.Text.Trim()) == 0)
                {
                    ShowMessge(MsgLev.Error, "请正确输入支付金额！"); lbMsgCC.Text = "请正确输入支付金额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // rdoCC pays from the cash balance and rdoJF pays with points, and each is limited
                // by its own figure on the card.
                if (rdoCC.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtMoneyCC.Text))
                {
                    ShowMessge(MsgLev.Error, "支付金额不能大于卡余额！"); lbMsgCC.Text = "支付金额不能大于卡余额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                if (rdoJF.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtPointCC.Text))
                {
                    ShowMessge(MsgLev.Error, "支付金额不能大于卡积分！"); lbMsgCC.Text = "支付金额不能大于卡积分！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                #endregion

                // The payment goes to the main form: txtCard gets the amount and the member id,
                // and chkCard.Tag gets the card number. ZhaoLing then recomputes change.
                txtCard.Text = txtZFCC.Text;
                txtCard.Tag = txtCardCC.Tag;

                //是否使用会员卡
                chkCard.Tag = txtCardCC.Text;
                ZhaoLing();

                //输入会员卡，优惠券作废
                if (btnFind.Enabled)
                {
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtDisCount.Text = "";
                    txtName.Text = "";
                    txtName.Tag = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                    lbUser.Enabled = true;
                    lbUserJian.Enabled = true;
                    chkCoupon.Enabled = true;

                    CheckDosCoutInfo();
                }

                pnlCC.Visible = false;
                pnlNumKey.Visible = false;

                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex) { throw ex; }
        }
        #endregion

        #region 代金券
        /// <summary>
        /// Opening the voucher panel fills in the amount due and focuses the pay box. Closing it
        /// hides the keypad, clears the voucher amount and recomputes change.
        /// </summary>
        private void chkCoupon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtYSDJJ.Text = Zhifu();
                txtZFDJJ.Text = Zhifu();
                lbMsgDJJ.Text = "请输入代金卷支付金额后单击确定按钮";

                pnlDJJ.Visible = chkCoupon.Checked;
                if (chkCoupon.Checked)
                {
                    txtZFDJJ.Focus();
                    txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFDJJ;
                    txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;
                    txtCoupon.Tag = "";
                    txtCoupon.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Copies the voucher amount into txtCoupon and recomputes change. Unlike the other
        /// handlers here, errors are shown in a message box instead of being passed on.
        /// </summary>
        private void btnOKDJJ_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an empty value or the exact text "0" is rejected at this point.
                if (txtZFDJJ.Text.Trim() == "" || txtZFDJJ.Text.Trim() == "0")
                {
                    ShowMessge(MsgLev.Error, "请正确输入支付金额！"); lbMsgDJJ.Text = "请正确输入支付金额！";
                    txtZFDJJ.Focus();
                    txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFDJJ;
                    txt.BackColor = Color.LightYellow;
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
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void txtZFDJJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnOKDJJ.Select();
            }
        }
        #endregion

        #region 银行卡
        /// <summary>
        /// The bank card panel works like the voucher panel, except that it also clears the card
        /// number box. Unchecking it clears txtBank and recomputes change.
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
                    txt.BackColor = Color.White;
                    txt = txtNunYH;
                    txt.BackColor = Color.LightYellow;
                }
                else
                {
                    pnlNumKey.Visible = false;
                    txtBank.Tag = "";
                    txtBank.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex) { throw ex; }

        }

        /// <summary>
        /// Enter moves from the bank card number to the amount, and then from the amount to the OK
        /// button.
        /// </summary>
        private void txtNunYH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                txtZFYH.Select();
            }
        }

        private void txtZFYH_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnOKYH.Select();
            }
        }
        #endregion
    }
}
