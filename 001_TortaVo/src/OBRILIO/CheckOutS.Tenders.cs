/*
 * Recomputes a checkout bill and its split across tenders, and runs the pop-up panels for paying
 * by member card, voucher and credit account. CheckDosCoutInfo rebuilds line prices, discount and
 * amount due from the gvConsum grid. It then calls ZhaoLing, which works out the change, rounds it
 * and folds the rounding difference into the discount. Text boxes are the shared numeric state:
 * each tender panel fills one box (txtCard, txtCoupon, txtGua) and then calls one of these two
 * methods. Zhifu supplies the amount still unpaid, which each panel uses as its default payment.
 * The roundAdj and roundSale fields let ZhaoLing run repeatedly without stacking its rounding.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using Newtonsoft.Json;
using System.Collections.Specialized;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutS : BaseForm
    {
        #region 消费信息变化后折扣重新计算方法
        /********************************************************************
	        方法名：CheckDosCoutInfo
	        功  能：消费信息变化后重新计算折扣方法
	        参  数：
	        日  期： 2010-05-15
	        备  注：
        *********************************************************************/
        private void CheckDosCoutInfo()
        {
            // The bill subtotal is rebuilt by adding to txtPrice's text one row at a time, so it
            // is reset first. A payment already typed in txtPriceF is kept unless it is blank.
            try
            {
                this.txtPrice.Text = "0.0";
                if (this.txtPriceF.Text.Trim() == "")
                {
                    this.txtPriceF.Text = "0.0";
                }
                this.txtPriceY.Text = "0.0";
                this.txtSale.Text = "0.0";
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
                this.chkCoupon.Enabled = true;

                // xj collects the member-price total for memPrice, and fxj collects the total
                // discount that ends up in txtSale.
                Decimal xj = 0;
                decimal hy = 0;
                Decimal fxj = 0;
                for (int i = 0; i < this.gvConsum.Rows.Count; i++)//计算原价
                {
                    // Line totals are unit price × Counts × CountFlag. For example, SPrice 12.5,
                    // Counts 2 and CountFlag 1 give Price "25.0"; memPrices uses MPrice the same
                    // way.
                    this.gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    this.gvConsum.Rows[i].Cells["memPrices"].Value = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    // BuyFlag decides the row colour and how the row counts toward the subtotal.
                    // Flags 1 and 5 add SPrice × Counts with no CountFlag factor.
                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "5")
                    {
                        this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                        this.txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    }
                    else if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "3")
                    {
                        this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                        // A BuyFlag 3 row adds its full amount to both the subtotal and the
                        // discount, so it adds nothing to the amount due.
                        fxj = fxj + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString());
                        this.txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    }
                    else
                    {
                        this.gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                        // Any other BuyFlag value, including an empty one, adds the amount scaled
                        // by CountFlag.
                        this.txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    }
                    // The member-price total takes in every row whatever its BuyFlag, so it can
                    // differ from txtPrice.
                    xj = xj + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["memPrices"].Value.ToString().Trim());
                }
                DataTable xx;
                // Discount ID "0" skips discounting, so only BuyFlag 3 rows reach fxj. ID "10"
                // switches to member prices, and any other ID is read from the discount tables.
                if (cmbDisCount.SelectedValue.ToString() != "0")//计算折扣
                {
                    if (cmbDisCount.SelectedValue.ToString() == "10")//会员价
                    {
                        for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                        {
                            if (this.gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                // Only rows with IsDiscount "1" get the member price. The discount
                                // is the gap per unit times quantity; for example, SPrice 20,
                                // MPrice 18 and Counts 2 with CountFlag 1 adds 4.0 to fxj.
                                this.gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                                fxj = fxj + (Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString());
                            }
                        }
                    }
                    else//其它折扣
                    {
                        // LANGUAGE_FLAG is added to the column name to pick the localised name
                        // column. Only rows with UseYn=0 are read.
                        strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,"
                            + "Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID="
                            + cmbDisCount.SelectedValue.ToString();
                        DataTable xxlb = SqlHelper.ExecuteTables(strCom);
                        bool useDis = true;
                        // If the discount ID has no active row, no line is discounted, because the
                        // range lookup and the loop both sit inside this check.
                        if (xxlb.Rows.Count > 0)
                        {
                            if (xxlb.Rows[0]["DiscountFlag"].ToString() == "0")//全日折扣
                            {
                            }
                            else if (xxlb.Rows[0]["DiscountFlag"].ToString() == "1")//按星期折扣
                            {
                                // DayOfWeek.ToString() gives English day names such as "Monday",
                                // which must match the table's weekday columns. A "0" in today's
                                // column turns the discount off.
                                if (xxlb.Rows[0][System.DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                {
                                    useDis = false;//不参加此折扣
                                }
                            }
                            else if (xxlb.Rows[0]["DiscountFlag"].ToString() == "2")//按时间折扣
                            {
                                // Dates are compared as MMdd integers. For example, a day in
                                // mid-March gives 315, which falls inside StrDate 301 to EndDate
                                // 331. The year is ignored.
                                if (Convert.ToInt32(System.DateTime.Now.ToString("MMdd")) < Convert.ToInt32(xxlb.Rows[0]["StrDate"].ToString()) ||Convert.ToInt32(System.DateTime.Now.ToString("MMdd")) > Convert.ToInt32(xxlb.Rows[0]["EndDate"].ToString()))
                                {
                                    useDis = false;//不参加此折扣
                                }
                            }
                            else//不能出现的情况
                            {
                                // A DiscountFlag other than 0, 1 or 2 turns the discount off for
                                // every row.
                                useDis = false;
                            }
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID="
                                 + cmbDisCount.SelectedValue.ToString();
                            xx = SqlHelper.ExecuteTables(strCom);
                            // Putting useDis in the loop condition means a discount that is not
                            // valid today leaves every row at its base price.
                            for (int i = 0; useDis && i < this.gvConsum.Rows.Count; i++)//计算折扣
                            {
                                if (this.gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                                {
                                    // Each discountable row looks up its ClassID in the range
                                    // table and uses the first match. A class with no range row
                                    // keeps its base price.
                                    DataRow[] xxx = xx.Select("ClassID=" + this.gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                    if (xxx.Length > 0)
                                    {
                                        // DiscountValue is a multiplier. For example, SPrice 30,
                                        // Counts 2, CountFlag 1 and value 0.8 give ZPrice 24.0 and
                                        // Price 48.0, and add 30×2×0.2 = 12 to fxj.
                                        this.gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(xxx[0]["DiscountValue"].ToString())).ToString("0.0");
                                        this.gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * Convert.ToDecimal(xxx[0]["DiscountValue"].ToString())).ToString("0.0");
                                        fxj = fxj + Convert.ToDecimal(this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(xxx[0]["DiscountValue"].ToString()));
                                    }
                                }
                            }
                        }
                    }
                }

                this.txtSale.Text = fxj.ToString("0.0"); ;//赋值折扣金额
                // txtSale has just been rebuilt from scratch, so clearing roundSale stops ZhaoLing
                // from subtracting an old rounding adjustment from it.
                roundSale = null;
                memPrice = xj.ToString("0.0");

                // txtMin is a floor on the subtotal. For example, subtotal 80, minimum 100,
                // service 10 and discount 5 make the amount due 100 + 10 − 5 = 105.0.
                if (Convert.ToDecimal(this.txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                {
                    this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
                }
                else
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
                }
                // ZhaoLing may change txtSale and txtPriceY again by the rounding difference, so
                // the due figure computed just above is not final.
                ZhaoLing();

                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Rounding adjustment last added to txtSale, and the txtSale text it produced.
        private decimal roundAdj = 0;
        /// <summary>
        /// roundSale is non-null only after ZhaoLing has written txtSale. As long as txtSale still
        /// shows that text, roundAdj is known to be part of it and can be undone.
        /// </summary>
        private string roundSale = null;

        /********************************************************************
        方法名：ZhaoLing
        功  能：计算找零
        参  数：
        日  期： 2010-05-15
        备  注：
        *********************************************************************/
        private void ZhaoLing()
        {
            // When txtSale is unchanged since the last call, the previous rounding adjustment is
            // taken back out of the discount and the amount due. Repeated calls therefore round
            // from the same base. For example, a discount of 5.0 shown as 5.3 after a 0.3
            // adjustment goes back to 5.0.
            if (roundSale != null && this.txtSale.Text == roundSale)
            {
                this.txtSale.Text = (Convert.ToDecimal(this.txtSale.Text) - roundAdj).ToString("0.0");
                this.txtPriceY.Text = (Convert.ToDecimal(this.txtPriceY.Text) + roundAdj).ToString("0.0");
            }
            decimal decPriceF = 0;
            // A blank cash box counts as zero. Every other tender box must hold a number, or
            // Convert.ToDecimal throws.
            if (this.txtPriceF.Text.Trim() != "")//付款
            {
                decPriceF = Convert.ToDecimal(this.txtPriceF.Text);
            }

            // All tenders are added up and the amount due is subtracted, which gives the change;
            // the next line flips its sign.
            this.txtPriceL.Text = Convert.ToDecimal(decPriceF + Convert.ToDecimal(this.txtDeposit.Text) + Convert.ToDecimal(this.txtCard.Text)
                + Convert.ToDecimal(this.txtCoupon.Text) + Convert.ToDecimal(this.txtGua.Text) + Convert.ToDecimal(this.txtSy.Text) - Convert.ToDecimal(this.txtPriceY.Text)).ToString("0.0");//找零
            // The sign is flipped so that rounding works on the shortfall (due − paid), and
            // Ceiling or Floor then round in the customer's favour or the shop's.
            this.txtPriceL.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPriceL.Text) * (-1)).ToString("0.0");
            // sswrL first holds the unrounded shortfall. After the rounding step it becomes
            // unrounded − rounded, which is the amount later added to the discount.
            sswrL = Convert.ToDecimal(this.txtPriceL.Text);

            // ISROUNDING "1" rounds up, "2" rounds down and "3" rounds to nearest. Any other value
            // leaves the amount as it is, so sswrL ends at zero.
            if (ParamInfo.ISROUNDING == "1")//向上取整数
            {
                this.txtPriceL.Text = Math.Ceiling(Convert.ToDecimal(this.txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "2")//向下取整数
            {
                // For example, due 103.4 and paid 100 give a shortfall of 3.4, which floors to
                // 3.0, so sswrL is 0.4. If paid 100 on due 97.6 instead, −2.4 floors to −3.0 and
                // the change shown is 3.0.
                this.txtPriceL.Text = Math.Floor(Convert.ToDecimal(this.txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "3")//取整数
            {
                // Math.Round on a decimal with no mode uses banker's rounding, so a shortfall of
                // 2.5 becomes 2 and 3.5 becomes 4.
                this.txtPriceL.Text = Math.Round(Convert.ToDecimal(this.txtPriceL.Text), 0).ToString("0.0");
            }
            sswrL -= Convert.ToDecimal(this.txtPriceL.Text);
            this.txtPriceL.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPriceL.Text) * (-1)).ToString("0.0");

            // The rounding difference is booked as extra discount. In the 103.4 example the
            // discount grows by 0.4 and the due amount recomputed below becomes 103.0, so due and
            // change agree.
            this.txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtSale.Text) + sswrL).ToString("0.0");//赋值折扣金额
            roundAdj = sswrL;
            // Both the adjustment and the text it produced are saved for the check at the top of
            // the next call.
            roundSale = this.txtSale.Text;

            // This uses the same minimum-charge rule as CheckDosCoutInfo, now with the rounded
            // discount.
            if (Convert.ToDecimal(this.txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
            {
                this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
            }
            else
            {
                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
            }
        }

        // <summary>
        /// 计算支付金额
        /// </summary>
        /// <returns></returns>
        private string Zhifu()
        {
            // Returns the amount still to be paid as text. For example, due 105 with cash 50 and
            // card 30 gives "25.0", and overpayment gives a negative value. It reads txtPriceY as
            // it stands, so callers see the amount after ZhaoLing's rounding.
            decimal decPriceF = 0;
            if (this.txtPriceF.Text.Trim() != "")//付款
            {
                decPriceF = Convert.ToDecimal(this.txtPriceF.Text);
            }
            return Convert.ToDecimal(Convert.ToDecimal(this.txtPriceY.Text) - (decPriceF + Convert.ToDecimal(this.txtDeposit.Text) + Convert.ToDecimal(this.txtCard.Text)
                + Convert.ToDecimal(this.txtCoupon.Text) + Convert.ToDecimal(this.txtGua.Text) + Convert.ToDecimal(this.txtSy.Text))).ToString("0.0");
        }
        #endregion

        #region 移动存储卡
        private void pnlCunCar_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left-button press starts a drag. It records where the press landed inside the
            // panel and the panel's current bounds.
            if (e.Button == MouseButtons.Left) //判断鼠标左键按下
            {
                mouseDownPoint = e.Location;//记录鼠标坐标  
                rect = this.pnlCC.Bounds;
            }
        }

        private void pnlCunCar_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, only rect is moved and the form is repainted; the panel itself stays
            // put until the button is released.
            if (e.Button == MouseButtons.Left) //判断鼠标左键拖动
            {
                this.isDrag = true;
                // Taking the press offset away from the cursor position gives the panel's new
                // top-left corner in panel coordinates. getPointToForm then converts it to form
                // coordinates.
                rect.Location = this.getPointToForm(new Point(e.Location.X - mouseDownPoint.X, e.Location.Y - mouseDownPoint.Y));
                this.Refresh();
            }
        }

        private void pnlCunCar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The panel moves only if a move event happened, so a simple click leaves it where
                // it was.
                if (this.isDrag)
                {
                    this.isDrag = false;
                    this.pnlCC.Location = this.rect.Location;
                    this.Refresh();
                }
                this.reset();
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void reset()
        {
            // Clearing this state means the next drag cannot use a stale press point or stale
            // bounds.
            this.mouseDownPoint = Point.Empty;
            this.rect = Rectangle.Empty;
            this.isDrag = false;
        }

        /// <summary>
        /// 转换坐标,将光标处于面板中的坐标转换为相对为窗体的坐标
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point getPointToForm(Point p)
        {
            // A point is taken from the panel's client coordinates to screen coordinates and then
            // into the form's client coordinates.
            return this.PointToClient(pnlCC.PointToScreen(p));
        }
        #endregion

        #region 存储卡设置
        private void chkCard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both checking and unchecking start by clearing the member and card fields, so no
                // details from an earlier card remain.
                this.btnFind.Tag = "";
                this.txtDisCount.Tag = "";
                this.txtName.Text = "";
                this.txtPoint.Text = "0.0";
                this.txtPoint.Tag = "";
                this.txtCardCC.Text = "";
                this.txtCardCC.Tag = "";
                this.txtNameCC.Text = "";
                this.txtTypeCC.Text = "";
                this.txtPointCC.Text = "0.0";
                this.txtMoneyCC.Text = "0.0";
                this.lbMsgCC.Text = "请输入存储卡号和密码后单击查询按钮";
                this.btnOKCC.Enabled = true;
                if (this.btnFind.Tag != null)
                {
                    this.txtCardCC.Text = this.btnFind.Tag.ToString();
                }
                // The card panel is shown or hidden to match the box, and the discount is reset to
                // the first entry.
                this.pnlCC.Visible = this.chkCard.Checked;
                cmbDisCount.SelectedIndex = 0;

                // The due and payment boxes in the panel both start at the amount still unpaid.
                this.txtYSCC.Text = Zhifu();
                this.txtZFCC.Text = Zhifu();
                if (this.chkCard.Checked)
                {
                    // Card payment needs the server. If PING_YN is not "1" a message is shown and
                    // the method returns, but the panel has already been made visible.
                    if (ParamInfo.PING_YN != "1")
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                    this.txtCardCC.Focus();
                    this.txtCardCC.Select(0, this.txtCardCC.Text.Length);
                }
                else
                {
                    // Unchecking removes the card payment. The bill is then recomputed:
                    // CheckDosCoutInfo already runs ZhaoLing, and the second call undoes and
                    // reapplies the same rounding.
                    this.txtCard.Tag = "";
                    this.txtCard.Text = "0.0";
                    CheckDosCoutInfo();
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void txtCardCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the Enter key. Pressing it moves from the card number to the password, then
            // to the query button.
            if (e.KeyChar == '\r')
            {
                this.txtPWCC.Select();
            }
        }
        private void txtPWCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.btnCC.Select();
            }
        }
        private void txtZFCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.btnOKCC.Select();
            }
        }

        private void btnCC_Click(object sender, EventArgs e)
        {
            // The lookup fails early when the server is marked unreachable, before the loading
            // screen is shown.
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                return;
            }
            try
            {
                LoadingHelper.ShowLoadingScreen();
                // WRITECARDID chooses how the card is entered: "0" needs a typed number and
                // password, "1" needs only a number, and "2" reads an M1 card. Any other value
                // skips these checks.
                if (ParamInfo.WRITECARDID == "0")
                {
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员卡号！");
                        this.lbMsgCC.Text = "请输入会员卡号！";
                        // Every early return closes the loading screen itself, because the catch
                        // block runs only on exceptions.
                        ReSetControl();
                        txtCardCC.Focus();
                        LoadingHelper.CloseForm();
                        return;
                    }
                    if (txtPWCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员存储卡密码！");
                        this.lbMsgCC.Text = "请输入会员存储卡密码！";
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
                        this.lbMsgCC.Text = "请刷会员卡！";
                        ReSetControl();
                        txtCardCC.Focus();
                        LoadingHelper.CloseForm();
                        return;
                    }
                }
                else if (ParamInfo.WRITECARDID == "2")//M1读卡
                {
                    TortaVo.Common.Function.M1Card m1Card = new TortaVo.Common.Function.M1Card();
                    // Only the text before the first '|' in the card reader's result is used as
                    // the card number.
                    txtCardCC.Text = m1Card.Read(20).Split('|')[0];
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请刷会员卡！");
                        this.lbMsgCC.Text = "请刷会员卡！";
                        ReSetControl();
                        txtCardCC.Focus();
                        LoadingHelper.CloseForm();
                        return;
                    }
                }

                // The server returns "0" for an unknown card. Otherwise the result is a
                // '≌'-separated record whose fields are read by index below.
                string str = gf.getServerMemberInfoByCard(txtCardCC.Text);
                if (str == "0")
                {
                    ShowMsg("会员卡号不正确！");
                    this.lbMsgCC.Text = "会员卡号不正确！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, this.txtCardCC.Text.Length);
                    LoadingHelper.CloseForm();
                    return;
                }

                string[] info = str.Split('≌');
                if (ParamInfo.WRITECARDID == "0")
                {
                    // Only mode "0" checks the password, comparing it with field 4 without regard
                    // to case.
                    if (info[4].ToUpper() != txtPWCC.Text.Trim().ToUpper())
                    {
                        ShowMsg("会员卡密码不正确！");
                        this.lbMsgCC.Text = "会员卡密码不正确！";
                        txtPWCC.Focus();
                        txtPWCC.Select(0, this.txtPWCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                }
                // The card is refused for payment when fields 15 and 13 are both "0".
                if (info[15].ToUpper() == "0" && info[13].ToUpper() == "0")
                {
                    //不支持消费结账
                    ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                    this.lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, this.txtCardCC.Text.Length);
                    LoadingHelper.CloseForm();
                    return;
                }
                // A "1" in field 10 blocks the card.
                if (info[10] == "1")
                {
                    ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                    this.lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, this.txtCardCC.Text.Length);
                    LoadingHelper.CloseForm();
                    return;
                }

                // "00000000" in field 11 skips the expiry check. Any other value is read as a
                // yyyyMMdd integer, and the card is refused once that date is before today.
                if (info[11] != "00000000")
                {
                    if (Convert.ToInt32(info[11]) < Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd")))
                    {
                        ShowMsg("因当前会员卡已被过期，不能进行结帐！");
                        this.lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, this.txtCardCC.Text.Length);
                        LoadingHelper.CloseForm();
                        return;
                    }
                }
                this.txtNameCC.Text = info[1];
                // Field 0 is stored in txtCardCC.Tag. btnOKCC_Click treats an empty Tag as "no
                // card looked up".
                this.txtCardCC.Tag = info[0];
                this.txtTypeCC.Text = info[18];
                // Fields 9 and 8 become the shown balance and points, which btnOKCC_Click checks
                // the payment against for each pay mode.
                this.txtMoneyCC.Text = Convert.ToDecimal(info[9]).ToString("0.0");
                this.txtMoneyCC.Tag = info[14];
                this.txtPointCC.Text = Convert.ToDecimal(info[8]).ToString("0.0");
                this.txtPointCC.Tag = info[13];

                if (Convert.ToDecimal(this.txtMoneyCC.Text) < Convert.ToDecimal(this.txtYSCC.Text))
                {
                    this.txtZFCC.Text = Convert.ToDecimal(this.txtMoneyCC.Text).ToString("0.0");
                }
                // The card's discount ID is applied, and then the panel's due and payment are both
                // reset to the amount currently unpaid.
                this.cmbDisCount.SelectedValue = info[14];
                this.txtYSCC.Text = Zhifu();
                this.txtZFCC.Text = this.txtYSCC.Text;
                // When field 13 or 14 is non-zero, the card's details are copied into the main
                // member fields. Field 14 is also used as a list position in cmbDisCount.
                if (Convert.ToDecimal(info[13]) != 0 || Convert.ToDecimal(info[14]) != 0)
                {
                    this.btnFind.Tag = this.txtCardCC.Text;
                    this.txtDisCount.Tag = info[14];
                    this.txtDisCount.Text = "";
                    this.cmbDisCount.SelectedIndex=Convert.ToInt32(info[14]);
                    this.txtName.Text = info[1];
                    this.txtName.Tag = info[0];
                    this.txtPoint.Text = info[8];
                    this.txtPoint.Tag = info[13];
                }
                this.txtZFCC.Focus();
                this.txtZFCC.Select(0, this.txtZFCC.Text.Length);
                this.lbMsgCC.Text = "请输入支付金额后单击确定按钮进行存储卡结帐！";
                LoadingHelper.CloseForm();
            }
            catch (Exception ex)
            {
                // The loading screen is closed before rethrowing, so an error does not leave it
                // open.
                LoadingHelper.CloseForm();
                throw ex;
            }
        }
        private void ReSetControl()
        {
            // Clearing txtCardCC.Tag makes btnOKCC_Click refuse to pay until a new lookup
            // succeeds.
            this.txtCardCC.Text = "";
            this.txtCardCC.Tag = "";
            this.txtNameCC.Text = "";
            this.txtTypeCC.Text = "";
            this.txtPointCC.Text = "0.0";
            this.txtPointCC.Tag = "";
            this.txtMoneyCC.Text = "0.0";
            this.txtMoneyCC.Tag = "";
            this.txtYSCC.Text = Zhifu();
            this.txtZFCC.Text = Zhifu();
        }
        private void btnOKCC_Click(object sender, EventArgs e)
        {
            try
            {
                // Tag is set only by a successful lookup in btnCC_Click, so an empty Tag means no
                // valid card.
                if (this.txtCardCC.Tag.ToString().Trim() == "")
                {
                    ShowMsg("请正确设定会员卡信息！");
                    this.lbMsgCC.Text = ("请正确设定会员卡信息！");
                    ReSetControl();
                    this.txtCardCC.Focus();
                    return;
                }
                // A non-numeric amount makes Convert.ToDecimal throw here, and the exception is
                // rethrown from the catch.
                if (this.txtZFCC.Text.Trim() == "" || Convert.ToDecimal(this.txtZFCC.Text.Trim()) == 0)
                {
                    ShowMsg("请正确输入支付金额！");
                    this.lbMsgCC.Text = ("请正确输入支付金额！");
                    this.txtZFCC.Focus();
                    this.txtZFCC.Select(0, this.txtZFCC.Text.Length);
                    return;
                }
                // rdoCC pays from the stored balance and rdoJF pays from points. Each limits the
                // payment to its own figure.
                if (this.rdoCC.Checked && Convert.ToDecimal(this.txtZFCC.Text) > Convert.ToDecimal(this.txtMoneyCC.Text))
                {
                    ShowMsg("支付金额不能大于卡余额！");
                    this.lbMsgCC.Text = ("支付金额不能大于卡余额！");
                    this.txtZFCC.Focus();
                    this.txtZFCC.Select(0, this.txtZFCC.Text.Length);
                    return;
                }
                if (this.rdoJF.Checked && Convert.ToDecimal(this.txtZFCC.Text) > Convert.ToDecimal(this.txtPointCC.Text))
                {
                    ShowMsg("支付金额不能大于卡积分！");
                    this.lbMsgCC.Text = ("支付金额不能大于卡积分！");
                    this.txtZFCC.Focus();
                    this.txtZFCC.Select(0, this.txtZFCC.Text.Length);
                    return;
                }
                // The card payment goes into txtCard, and the card's field 0 and number are kept
                // on the Tags for later use.
                this.txtCard.Text = this.txtZFCC.Text;
                this.txtCard.Tag = this.txtCardCC.Tag;
                this.chkCard.Tag = this.txtCardCC.Text;
                if (this.btnFind.Enabled)
                {
                    this.cmbDisCount.Enabled = true;
                    this.chkCoupon.Enabled = true;
                }
                // Paying by points clears the member details that btnCC_Click may have copied into
                // the main form.
                if (this.rdoJF.Checked)
                {
                    this.btnFind.Tag = "";
                    this.txtDisCount.Tag = "";
                    this.txtDisCount.Text = "";
                    this.txtName.Text = "";
                    this.txtName.Tag = "";
                    this.txtPoint.Text = "0.0";
                    this.txtPoint.Tag = "";
                }
                this.pnlCC.Visible = false;
                // CheckDosCoutInfo recomputes the discount, due and change with the new card
                // tender included.
                CheckDosCoutInfo();
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 代金券设置
        private void chkCoupon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // dzkq holds the number of a verified electronic voucher. Every toggle clears it,
                // so a voucher must be checked again.
                this.dzkq = "";
                this.txtYSDJJ.Text = Zhifu();
                this.txtZFDJJ.Text = Zhifu();
                this.lbMsgDJJ.Text = "请输入代金券支付金额后单击确定按钮";
                this.pnlDJJ.Visible = this.chkCoupon.Checked;
                if (this.chkCoupon.Checked)
                {
                    this.txtZFDJJ.Focus();
                    this.txtZFDJJ.Select(0, this.txtZFDJJ.Text.Length);
                }
                else
                {
                    // Unchecking removes the voucher tender and recomputes the change without it.
                    this.dzkq = "";
                    this.txtCoupon.Tag = "";
                    this.txtCoupon.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btnOKDJJ_Click(object sender, EventArgs e)
        {
            try
            {
                // With chkKaquan ticked, the voucher number is verified on the server before any
                // amount is taken.
                if (chkKaquan.Checked)
                {
                    //电子卡券
                    if (txtKaquan.Text.Trim() == "")
                    {
                        ShowMsg("请输入要核销的电子卡券号码！");
                        return;
                    }
                    NameValueCollection postData = new NameValueCollection();
                    // The request sends VPN_ID and the voucher number joined by '≌', together with
                    // the current unpaid amount.
                    postData.Add("var_data", ParamInfo.VPN_ID + "≌" + txtKaquan.Text.Trim());
                    postData.Add("price", txtYSDJJ.Text);
                    string str = LoadingYun(postData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetDianziCoupon/0");
                    // An empty reply or one of the codes "DT", "XF" or "MIN" shows its own message
                    // and stops. Any other reply is taken as the voucher's amount.
                    if (str == "")
                    {
                        MessageBox.Show("因电子卡券号码无效，核销失败！");
                        return;
                    }
                    if (str == "DT")
                    {
                        MessageBox.Show("因电子卡券有效期已过，核销失败！");
                        return;
                    }
                    if (str == "XF")
                    {
                        MessageBox.Show("因电子卡券已经消费，核销失败！");
                        return;
                    }
                    if (str == "MIN")
                    {
                        MessageBox.Show("因消费总额小于电子卡券最低消费额，核销失败！");
                        return;
                    }
                    dzkq = txtKaquan.Text.Trim();
                    this.txtZFDJJ.Text = str;
                }

                // Only a blank amount or exactly "0" is rejected here. Other text goes to
                // ZhaoLing, and a parse failure there is shown by the catch.
                if (this.txtZFDJJ.Text.Trim() == "" || this.txtZFDJJ.Text.Trim() == "0")
                {
                    ShowMsg("请正确输入支付金额！");
                    this.lbMsgDJJ.Text = ("请正确输入支付金额！");
                    this.txtZFDJJ.Focus();
                    this.txtZFDJJ.Select(0, this.txtZFDJJ.Text.Length);
                    return;
                }
                this.txtCoupon.Text = this.txtZFDJJ.Text;
                // The tender's Tag holds the text of the payment type chosen in cmbZhifu.
                this.txtCoupon.Tag = this.cmbZhifu.Text;

                ZhaoLing();

                this.pnlDJJ.Visible = false;
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
            }
            catch (Exception ex)
            {
                // Errors in this handler are shown to the user rather than rethrown, unlike in the
                // card handlers.
                MessageBox.Show(ex.Message);
            }
        }

        private void txtZFDJJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.btnOKDJJ.Select();
            }
        }

        private void chkKaquan_CheckedChanged(object sender, EventArgs e)
        {
            // The voucher number box can be edited only while electronic vouchers are selected.
            txtKaquan.Enabled = chkKaquan.Checked;
            txtKaquan.Focus();
        }
        #endregion

        #region 挂帐设置
        private void chkGua_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both checking and unchecking start by clearing the company search, its result
                // list and the panel amounts.
                this.txtCompanyGZ.Text = "";
                this.txtCompanyGZ.Tag = "";
                this.listGZ.Items.Clear();
                this.txtNameGZ.Text = "";
                this.txtTelGZ.Text = "";
                this.txtMaxGZ.Text = "0.0";
                this.txtMoneyGZ.Text = "0.0";
                this.txtYSGZ.Text = Zhifu();
                this.txtZFGZ.Text = Zhifu();
                this.lbMsgGZ.Text = "请选择要进行挂账的单位信息";
                this.pnlGZ.Visible = chkGua.Checked;
                if (this.chkGua.Checked)
                {
                    this.txtCompanyGZ.Focus();
                }
                else
                {
                    // Unchecking removes the credit-account tender and recomputes the change.
                    this.txtGua.Tag = "";
                    this.txtGua.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtCompanyGZ_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // While strGZ is 1, text changes start no search.
                if (strGZ == 1)
                {
                    return;
                }
                if (this.txtCompanyGZ.Text.Trim() == "")
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    return;
                }
                // Single quotes are doubled so the typed text stays inside the SQL string
                // literals.
                string key = this.txtCompanyGZ.Text.Replace("'", "''");
                // The text is matched anywhere within the company ID, the query code or the
                // localised company name, and only active companies (UseYn=0) are searched.
                strCom = "SELECT CompanyName" + ParamInfo.LANGUAGE_FLAG + " CompanyName,CompanyID FROM TBCreditCompany WHERE UseYn=0 AND (CompanyID LIKE '%" + key + "%' OR  QueryID LIKE '%" + key + "%' OR   CompanyName" + ParamInfo.LANGUAGE_FLAG + " LIKE '%" + key + "%')";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count > 0)
                {
                    // Matches are bound with the name shown and CompanyID as the value. When there
                    // are no matches the list is unbound and hidden.
                    this.listGZ.DataSource = dt;
                    this.listGZ.DisplayMember = "CompanyName";
                    this.listGZ.ValueMember = "CompanyID";
                    this.listGZ.Visible = true;
                }
                else
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void pnlGZ_Click(object sender, EventArgs e)
        {
            // Clicking the panel background closes the company search list.
            this.listGZ.DataSource = null;
            listGZ.Visible = false;
        }
        #endregion
    }
}
