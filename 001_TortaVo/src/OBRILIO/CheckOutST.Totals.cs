/*
 * Computes the checkout totals for one table's bill: it resets the form, reprices every row of
 * gvConsum for the selected member or discount card, and derives the discount, amount due and
 * change. CheckDosCoutInfo rebuilds txtPrice and txtSale from the grid rows. It then sets
 * txtPriceY to the larger of the bill and the minimum charge, plus service, minus discount, and
 * finishes by calling ZhaoLing. ZhaoLing works out the change from the tendered amount and every
 * payment field, applies the configured rounding, and folds the rounding difference into the
 * discount. It records that difference in roundAdj and roundSale so the next call can take it back
 * out first. Member lookup and the stored-value card checkbox both clear member state and trigger
 * a full recomputation; the remaining handlers close popup panels, drag the card panel and move
 * focus on Enter.
 */
#define DEBUG
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Net.Sockets;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace TortaVo.OBRILIO
{
    public partial class CheckOutST : TortaVo.Common.Controls.BaseForm
    {
        #region 界面初始化
        /// <summary>
        /// Resets every field before a checkout. Amount fields get the text "0.0" rather than an
        /// empty string because the totals code parses each of them with Convert.ToDecimal, which
        /// throws a FormatException on "". The table name comes from TBTableList with any single
        /// quotes in id_ doubled before the id is spliced into the query.
        /// </summary>
        void FomartControl()
        {
            txtInputID.Text = "";
            //台号
            txtTable.Text = SqlHelper.ExecuteScalar("SELECT TableName"+ParamInfo.LANGUAGE_FLAG+" TableName FROM TBTableList WHERE TableID='"+(id_ ?? "").Replace("'", "''")+"'").ToString();
            //应收金额
            txtPrice.Text = "0.0";
            //会员卡号
            txtDisCount.Text = "";
            // Only when WRITECARDID is "0" can the member card number be typed by hand; any other
            // value disables the box.
            if (ParamInfo.WRITECARDID == "0")
            {
                txtDisCount.Enabled = true;
            }
            else
            {
                txtDisCount.Enabled = false;
            }
            // btnFind.Tag later holds the card number of the member that was found (set in
            // btnFind_Click), so clearing it here means no member is attached yet.
            btnFind.Tag = "";
            txtDisCount.Tag = "";
            //会员姓名
            txtName.Text = "";
            txtName.Tag = "";
            //当前积分
            txtPoint.Text = "0.0"; 
            //最低消费
            txtMin.Text = "0.0"; 
            //服务费
            txtService.Text = "0.0";
            //折扣金额
            txtSale.Text="0.0";
            //台位费
            txtDeposit.Text="0.0";
            //包房优惠金额
            txtPriceY.Text = "0.0";
            //实收金额
            txtPriceF.Text = "0.0";
            //找零金额
            txtPriceL.Text = "0.0";
            //存储卡
            txtCard.Text = "0.0";
            //电子券
            txtCoupon.Text = "0.0";
            //挂账
            txtGua.Text = "0.0";
            txtGua.Tag = "";
            //剩余应收
            txtSy.Text = "0.0";
            //备注
            txtMemo.Text = "";
        }
        #endregion
        #region 文本框按回车键
        /// <summary>
        /// Pressing Enter in the tendered-amount box only moves focus to the OK button; it does not
        /// confirm the payment.
        /// </summary>
        private void txtPriceF_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar((int)Keys.Return))
            {
                btnOK.Select();
            }
        }
        #endregion

        #region 按钮效果设置
        #region 查找会员按钮效果
        private void btnFind_MouseHover(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = TortaVo.Properties.Resources.btnFind2;
        }

        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = TortaVo.Properties.Resources.btnFind1;
        }
        #endregion

        #region 备注按钮效果
        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            btnPrint.BackgroundImage = TortaVo.Properties.Resources.btnPrint1;
        }
        private void btnPrint_MouseMove(object sender, MouseEventArgs e)
        {
            btnPrint.BackgroundImage = TortaVo.Properties.Resources.btnPrint2;
        }
        #endregion
        #region 查看商品按钮效果
        private void btnPrice_MouseHover(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = TortaVo.Properties.Resources.btnPrice2;
        }

        private void btnPrice_MouseLeave(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = TortaVo.Properties.Resources.btnPrice1;
        }
        #endregion
        #endregion

        #region 分摊按钮进入时全选
        /// <summary>
        /// Whenever btnFind receives focus, focus is pushed on to txtPriceF with its text selected.
        /// The shared field txt tracks the highlighted box: the old one goes back to white before
        /// txt is repointed and the new one turns light yellow.
        /// </summary>
        private void btnFind_Enter(object sender, EventArgs e)
        {
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
            txt.BackColor = Color.White;
            txt = txtPriceF;
            txt.BackColor = Color.LightYellow;
        }
        #endregion

        #region 计算找零金额
        /// <summary>
        /// Every edit to the tendered amount reruns ZhaoLing. The customer display is updated only
        /// when KEXIAN is not "0" and strFlag is 0.
        /// </summary>
        private void txtPriceF_TextChanged(object sender, EventArgs e)
        {
            ZhaoLing();
            if (ParamInfo.KEXIAN != "0" && this.strFlag == 0)
            {
                disliay.DispiayType = CustomerDispiayType.Recive;
                disliay.DisplayData(this.txtPriceF.Text);
            }   
        }
        #endregion

        #region 取消其他所有操作
        /// <summary>
        /// Clicking the background closes every popup panel. A payment checkbox is unchecked only
        /// while its amount is still "0.0", so a card, coupon or credit amount that was already
        /// applied stays selected.
        /// </summary>
        private void groupBox_Click(object sender, EventArgs e)
        {
           
            pnlCC.Visible = false;
            pnlNumKey.Visible = false;
           
            if (txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            if (txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlGZ.Visible = false;
            if (txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
            }
            pnlDJ.Visible = false;
            pnlSY.Visible = false;
            pnlWX.Visible = false;
        }

        /// <summary>
        /// Does the same as groupBox_Click, except that it also clears txtGua.Tag when no credit
        /// amount was entered.
        /// </summary>
        private void gvConsum_MouseClick(object sender, MouseEventArgs e)
        {
            
            pnlCC.Visible = false;
            pnlNumKey.Visible = false;
            
            if (txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            if (txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlGZ.Visible = false;
            if (txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
                txtGua.Tag = "";
            }
            pnlSY.Visible = false;
            pnlDJ.Visible = false;
            pnlWX.Visible = false;
        }
        #endregion

        #region 折扣卡选择后计算折扣信息
        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // While strFlag is 1 a selection change is ignored and the totals are left as they
                // are.
                if (strFlag == 1)
                {
                    return;
                }
                CheckDosCoutInfo();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 搜索会员信息
        /// <summary>
        /// Looks up a member card and applies its discount. The lookup needs PING_YN to be "1". An
        /// empty card number detaches any member, re-enables the discount combo and recomputes.
        /// Otherwise the returned string is "0" for an unknown card, or else a record split on '≌'.
        /// In that record, field 14 is the discount id, fields 0 and 1 are the member tag and name,
        /// field 8 is the points and field 13 is the point tag.
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
                if (txtDisCount.Text.Trim() == "")
                {
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtName.Text = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                    cmbDisCount.Enabled = true;
                    chkCoupon.Enabled = true;
                    CheckDosCoutInfo();

                    return;
                }
                // Once the loading screen is shown, it is closed on each exit path below,
                // including the catch block.
                Common.Controls.LoadingHelper.ShowLoadingScreen();
                string strRes = gf.getServerMemberInfoByCard(txtDisCount.Text.ToString());
                if (strRes == "0")//会员卡号不存在
                {
                    ShowMsg("会员卡号不正确！");
                    Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                string[] strRess = strRes.Split('≌');
                //以下为会员结算方式标志
                if (System.Convert.ToDecimal(strRess[13]) == 0 && System.Convert.ToDecimal(strRess[14]) == 0)
                {
                    Common.Controls.LoadingHelper.CloseForm();
                    ShowMsg("只有积分卡或打折卡才能使用！");
                    return;
                }
                // Unchecking chkCard can raise chkCard_CheckedChanged, which clears btnFind.Tag,
                // the member fields and cmbDisCount.Tag. That is why the member values are
                // assigned after this line, so the handler's resets are overwritten.
                chkCard.Checked = false;
                txtCard.Text = "0.0";
                txtCard.Tag = "";
                btnFind.Tag = txtDisCount.Text;
                cmbDisCount.Tag = strRess[14];
                // The discount id is parsed as a decimal and formatted with the invariant culture
                // before it goes into the SQL, so a non-numeric field 14 throws here before any
                // query runs.
                cmbDisCount.Text = SqlHelper.ExecuteScalar("SELECT DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName FROM TBDiscountType WHERE DiscountId=" + System.Convert.ToDecimal(strRess[14]).ToString(CultureInfo.InvariantCulture)).ToString();
                txtName.Text = strRess[1];
                txtName.Tag = strRess[0];
                txtPoint.Text = strRess[8];
                txtPoint.Tag = strRess[13];
                CheckDosCoutInfo();
                poupWinClose();
                Common.Controls.LoadingHelper.CloseForm();
            }
            catch (Exception ex)
            {
                Common.Controls.LoadingHelper.CloseForm();
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 计算折扣信息
        /// <summary>
        /// Rebuilds every row price and the bill totals from scratch. Each row's Price and
        /// memPrices are recomputed from SPrice or MPrice times Counts times CountFlag, which
        /// overwrites any earlier discounted value. txtPrice sums the list prices of the rows and
        /// dSale collects the discount. Gift rows (BuyFlag 3) add their full price to both, so they
        /// net to zero in the amount due. For example, a gift row with SPrice 20 and Counts 2 adds
        /// 40 to txtPrice and 40 to dSale.
        /// </summary>
        private void CheckDosCoutInfo()
        {
            try
            {
                //应收金额
                txtPrice.Text = "0.0";
                if (txtPriceF.Text.Trim() == "")
                {
                    txtPriceF.Text = "0.0"; 
                }
                //包房优惠金额
                txtPriceY.Text = "0.0";
                //折扣金额
                txtSale.Text = "0.0";

                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                chkCoupon.Enabled = true;
                //会员价合计金额
                decimal dMeage = 0;
                //计算折扣金额
                decimal dSale = 0;
                for (int i = 0; i < gvConsum.Rows.Count; i++)
                {                        
                    // Starting from the list price makes the method idempotent: calling it twice
                    // does not apply a discount on top of an already discounted Price.
                    gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    gvConsum.Rows[i].Cells["memPrices"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    //非折扣项目
                    if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "5")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    }
                        //赠送项目
                    else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString().Trim() == "3")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                        dSale += Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString());
                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString())).ToString("0.0");
                    }
                    else
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                    }
                    // dMeage sums the member price of every row whatever its BuyFlag, and is later
                    // stored in memPrice.
                    dMeage += Convert.ToDecimal(gvConsum.Rows[i].Cells["memPrices"].Value.ToString().Trim());
                }
                //公费消费时
                if (cmbDisCount.Tag.ToString() != "0")
                {
                    // Tag "10" reprices discountable rows at member price. For example, SPrice 30,
                    // MPrice 25, Counts 2 and CountFlag 1 give a Price of 50.0 and add 10 to
                    // dSale.
                    if (cmbDisCount.Tag.ToString() == "10")
                    {
                        for (int i = 0; i < gvConsum.Rows.Count; i++)
                        {
                            if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                                dSale += (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString());
                            }
                        }
                    }
                    else if (cmbDisCount.Tag.ToString() != "0" && cmbDisCount.Tag.ToString() != "")
                    {
                        //读取折扣信息
                        strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + System.Convert.ToDecimal(cmbDisCount.Tag.ToString()).ToString(CultureInfo.InvariantCulture);
                        // The discount type is applied only if an active row (UseYn=0) exists.
                        // DiscountFlag 0 always applies. Flag 1 reads the column named by
                        // DayOfWeek.ToString(), such as "Monday", and skips when it holds "0".
                        // Flag 2 compares today's MMdd as an integer, so 0315 becomes 315, with
                        // StrDate and EndDate; when StrDate is greater than EndDate no date falls
                        // inside. Any other flag skips.
                        DataTable dtbDisCountType = SqlHelper.ExecuteTables(strCom);
                        if (dtbDisCountType.Rows.Count > 0)
                        {
                            if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "0")
                            {

                            }
                            else if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "1")
                            {
                                if (dtbDisCountType.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                                {
                                    // Skipping jumps past the per-row discount, so the totals are
                                    // finished from the undiscounted prices gathered above.
                                    goto ApplyTotals;
                                }
                            }
                            else if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "2")
                            {
                                if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dtbDisCountType.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dtbDisCountType.Rows[0]["EndDate"].ToString()))
                                {
                                    goto ApplyTotals;
                                }
                            }
                            else
                            {
                                goto ApplyTotals;
                            }
                            //验证当前用户折扣卡信息是否在折扣期限内，折扣类型不是无效的情况下才允许继续优惠
                            //读取折扣信息
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + System.Convert.ToDecimal(cmbDisCount.Tag.ToString()).ToString(CultureInfo.InvariantCulture);
                            DataTable dtbDisCountRange = SqlHelper.ExecuteTables(strCom);

                            //遍历gridview
                            for (int i = 0; i < gvConsum.Rows.Count; i++)
                            {                           
                                //是否可打折项目
                                if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                                {
                                    //查有没有此项目打折信息
                                    DataRow[] drs = dtbDisCountRange.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                    // Only the first TBDiscountRange row for the item's ClassID is
                                    // used, and DiscountValue acts as a price multiplier. For
                                    // example, SPrice 50, Counts 1, CountFlag 1 and value 0.8 give
                                    // a ZPrice and Price of 40.0 and add 10 to dSale. Rows whose
                                    // class has no range entry keep their full price.
                                    if (drs.Length > 0)                                   
                                    {
                                        gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(drs[0]["DiscountValue"].ToString())).ToString("0.0");
                                        gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * Convert.ToDecimal(drs[0]["DiscountValue"].ToString())).ToString("0.0");                                       
                                        //计算折扣金额
                                        dSale += Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drs[0]["DiscountValue"].ToString()));
                                    }
                                }
                            }
                        }                        
                    }
                    
                }
            // roundSale is set to null so that ZhaoLing does not subtract a stale rounding
            // adjustment from this freshly computed discount. Due is the larger of txtPrice and
            // txtMin, plus service, minus discount. For example, price 95, minimum 100, service 5
            // and discount 10 give 95.0.
            ApplyTotals:
                txtSale.Text = dSale.ToString("0.0");
                roundSale = null;
                memPrice = dMeage.ToString("0.0");
                if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }
                else
                {
                    txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
                }                


                    // ZhaoLing is called last so that rounding is applied on top of the new due
                    // amount.
                    ZhaoLing();
                    txtPriceF.Focus();
                    txtPriceF.Select(0, txtPriceF.Text.Length);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 计算找零信息
        // Rounding adjustment last added to txtSale, and the txtSale text it produced.
        private decimal roundAdj = 0;
        /// <summary>
        /// A null roundSale means no rounding adjustment is waiting to be taken out.
        /// </summary>
        private string roundSale = null;

        /// <summary>
        /// Computes the change and rounds it according to ISROUNDING. The rounding residue is
        /// pushed into the discount so that the due amount moves with it. Example with due 87.6 and
        /// tendered 100: the negated change -12.4 is rounded up by Math.Ceiling (mode 1) to -12.0,
        /// so sswrL is -0.4, the change is 12.0, the discount drops by 0.4 and the due becomes
        /// 88.0. Mode 2 (Floor) gives a change of 13.0 and a due of 87.0. Mode 3 uses
        /// decimal.Round, whose default rounds a .5 to the even integer.
        /// </summary>
        private void ZhaoLing()
        {
            // The previous adjustment is undone only if txtSale still shows exactly the text that
            // call produced. If anything else rewrote txtSale in the meantime, the old adjustment
            // is simply dropped rather than subtracted.
            if (roundSale != null && txtSale.Text == roundSale)
            {
                txtSale.Text = (Convert.ToDecimal(txtSale.Text) - roundAdj).ToString("0.0");
                txtPriceY.Text = (Convert.ToDecimal(txtPriceY.Text) + roundAdj).ToString("0.0");
            }
            decimal dSY = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                dSY = Convert.ToDecimal(txtPriceF.Text);
            }
            // The sum of the tendered amount, deposit, card, coupon, credit and txtSy, minus the
            // due, is the change. It is negated before rounding so that the Ceiling and Floor
            // modes round toward less change and more change respectively.
            txtPriceL.Text = Convert.ToDecimal(dSY + Convert.ToDecimal(txtDeposit.Text) + Convert.ToDecimal(txtCard.Text) + Convert.ToDecimal(txtCoupon.Text) + Convert.ToDecimal(txtGua.Text) + Convert.ToDecimal(txtSy.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            txtPriceL.Text = (Convert.ToDecimal(txtPriceL.Text) * -1).ToString("0.0");

            sswrL = Convert.ToDecimal(txtPriceL.Text);

            if (ParamInfo.ISROUNDING == "1")
            {
                txtPriceL.Text = Math.Ceiling(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "2")
            {
                txtPriceL.Text = Math.Floor(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "3")
            {
                txtPriceL.Text = decimal.Round(Convert.ToDecimal(txtPriceL.Text), 0).ToString("0.0");
            }
            // sswrL becomes the amount that rounding removed, taken in the negated sign.
            sswrL = sswrL - Convert.ToDecimal(txtPriceL.Text);

            txtPriceL.Text = (Convert.ToDecimal(txtPriceL.Text) * -1).ToString("0.0");
            // Due is recomputed below from the adjusted discount. The adjustment stays in txtSale
            // until the next call takes it back out before rounding again.
            txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + sswrL).ToString("0.0");
            roundAdj = sswrL;
            roundSale = txtSale.Text;

            // Due is recomputed from the adjusted discount with the same rule as CheckDosCoutInfo,
            // so that the due, the change and the discount stay consistent with one another.
            if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
            {
                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
            }
            else
            {
                txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
            }
            setKexian();
        }
        #endregion

        #region 计算找剩余金额
        /// <summary>
        /// Returns the amount still owed: the due minus the tendered amount and every other payment
        /// field, formatted to one decimal but not rounded. The result is negative when the
        /// customer has overpaid. An empty tendered box counts as zero.
        /// </summary>
        private string Zhifu()
        {
            decimal dSY = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                dSY = Convert.ToDecimal(txtPriceF.Text);
            }
            return Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - (dSY + Convert.ToDecimal(txtDeposit.Text) + Convert.ToDecimal(txtCard.Text) + Convert.ToDecimal(txtCoupon.Text) + Convert.ToDecimal(txtGua.Text) + Convert.ToDecimal(txtSy.Text))).ToString("0.0");
        }
        #endregion

        #region 读取折扣信息
        /// <summary>
        /// Applies the same discount rules as CheckDosCoutInfo, but adds directly into txtSale and
        /// returns early instead of jumping. It never resets txtSale or recomputes the due, so
        /// calling it twice without resetting txtSale doubles the discount. For tag "10" it also
        /// sets ZPrice to the member price.
        /// </summary>
        private void GetDiscoutInfo(string discountID)
        {
            try
            {
                //公费消费时按特指账单消费金额优惠
                if (discountID == "10")
                {
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {                     
                        //是否可打折项目
                        if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                        {
                            gvConsum.Rows[i].Cells["ZPrice"].Value = gvConsum.Rows[i].Cells["MPrice"].Value.ToString();
                            gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                            txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value.ToString())) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
                        }
                    }
                }
                //别的折扣消费
                else
                {
                    //读取折扣信息
                    strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + System.Convert.ToDecimal(discountID).ToString(CultureInfo.InvariantCulture);
                    DataTable dtbDisCountType = SqlHelper.ExecuteTables(strCom);
                    if (dtbDisCountType.Rows.Count > 0)
                    {
                        if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "0")
                        {

                        }
                        else if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "1")
                        {
                            if (dtbDisCountType.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                            {
                                return;
                            }
                        }
                        else if (dtbDisCountType.Rows[0]["DiscountFlag"].ToString() == "2")
                        {
                            if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dtbDisCountType.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dtbDisCountType.Rows[0]["EndDate"].ToString()))
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                        //验证当前用户折扣卡信息是否在折扣期限内，折扣类型不是无效的情况下才允许继续优惠
                        //读取折扣信息
                        strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + System.Convert.ToDecimal(discountID).ToString(CultureInfo.InvariantCulture);
                        DataTable dtbDisCountRange = SqlHelper.ExecuteTables(strCom);

                        //遍历gridview
                        for (int i = 0; i < gvConsum.Rows.Count; i++)
                        {

                            //是否可打折项目
                            if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
                            {
                                //查有没有此项目打折信息
                                DataRow[] drs = dtbDisCountRange.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                if (drs.Length > 0)
                                {
                                    gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(drs[0]["DiscountValue"].ToString())).ToString("0.0");
                                    gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * Convert.ToDecimal(drs[0]["DiscountValue"].ToString())).ToString("0.0");
                                    //计算折扣金额
                                    txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drs[0]["DiscountValue"].ToString()))).ToString("0.0");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 存储卡Panel移动
        /// <summary>
        /// A drag records the press point and the panel bounds. Each move stores a new location in
        /// rect, and only a release after a real move commits rect to pnlCC, after which reset
        /// clears the state.
        /// </summary>
        private void pnlCunCar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mouseDownPoint = e.Location;
                this.rect = this.pnlCC.Bounds;
            }
        }

        private void pnlCunCar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isDrag = true;
                // The cursor's offset from the press point is measured in pnlCC coordinates and
                // mapped through screen coordinates into form client coordinates by
                // getPointToForm.
                this.rect.Location = getPointToForm(new Point(e.Location.X - this.mouseDownPoint.X, e.Location.Y - this.mouseDownPoint.Y));
                this.Refresh();
            }
        }

        private void pnlCunCar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.isDrag)
                {
                    this.isDrag = false;
                    pnlCC.Location = this.rect.Location;
                    this.Refresh();
                }
                this.reset();
            }
        }

        private void reset()
        {
            this.mouseDownPoint = Point.Empty;
            this.rect = Rectangle.Empty;
            this.isDrag = false;
        }

        private Point getPointToForm(Point p)
        {
            return this.PointToClient(pnlCC.PointToScreen(p));
        }
        #endregion

        #region 使用存储卡消费
        /// <summary>
        /// Both checking and unchecking detach any member, clear the card panel, reset the discount
        /// to "普通消费" (Tag "0") and recompute the totals. The card amount fields are prefilled from
        /// Zhifu after that recomputation, so they reflect the undiscounted bill.
        /// </summary>
        private void chkCard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                poupWinClose();
                btnFind.Tag = "";
                txtDisCount.Tag = "";
                txtName.Text = "";
                txtPoint.Text = "0.0";
                txtPoint.Tag = "";
                txtCardCC.Text = "";
                txtCardCC.Tag = "";
                txtNameCC.Text = "";
                txtTypeCC.Text = "";
                txtPointCC.Text = "0.0";
                txtMoneyCC.Text = "0.0";
                lbMsgCC.Text = "请输入存储卡号和密码后单击查询按钮";
                btnOKCC.Enabled = true;
                if (btnFind.Tag != null)
                {
                    txtCardCC.Text = btnFind.Tag.ToString();
                }
                pnlCC.Visible = chkCard.Checked;
                cmbDisCount.Tag = "0";
                cmbDisCount.Text = "普通消费";
                CheckDosCoutInfo();
                txtYSCC.Text = Zhifu();
                txtZFCC.Text = Zhifu();

                // The panel has already been made visible above, so an unreachable server only
                // shows a message and skips focusing the card box.
                if (chkCard.Checked)
                {
                    if (ParamInfo.PING_YN != "1")
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);

                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                 }
                else
                {
                    // Unchecking removes the card payment and reruns ZhaoLing so that the change
                    // no longer counts the card amount.
                    pnlNumKey.Visible = false;
                    //还原支付方式为未选择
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
        /// Pressing Enter moves focus from the card number to the password box, and from there to
        /// the query button.
        /// </summary>
        private void txtCardCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar((int)Keys.Return))
            {
                txtPWCC.Select();
            }
        }

        private void txtPWCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar((int)Keys.Return))
            {
                btnCC.Select();
            }
        }

        /// <summary>
        /// Pressing Enter in the card payment amount moves focus to the card panel's OK button.
        /// </summary>
        private void txtZFCC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar((int)Keys.Return))
            {
                btnOKCC.Select();
            }
        }
        #endregion
    }
}
