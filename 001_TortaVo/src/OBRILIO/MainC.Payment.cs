/*
 * Handles checkout for the current table order on the main form. The confirm button, the
 * other-payment/coupon popup, the member-card popup and the WeChat Pay/Alipay panel each end in
 * CheckoutInfo with a payment type code: 0, 1, 3, 4, or whatever btnOKDJ.Tag holds (QitaZhifu sets
 * it to 5). They share several fields: dtConsum holds the items being billed, arrMember holds the
 * member record split from the server reply (an empty array means no member is selected), and dzkq
 * holds a redeemed e-coupon number. poupWinClose hides all three popups before any one is shown,
 * so only one is visible at a time. Server calls go through bf.LoadingYun, which posts a
 * "≌"-delimited var_data field. InsertConsum writes one consumption row inside a transaction that
 * the caller supplies.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Windows.Forms;
using TortaVo.Properties;

namespace TortaVo.OBRILIO
{
    public partial class MainC : TortaVo.GPSkin.Forms.SkinForm
    {
        /// <summary>
        /// 插入餐桌消费明细表
        /// </summary>
        private void InsertConsum(TortaVo.Common.Function.GPTransaction dbTrans,DataRow dr,
            string inputID,int orderNum,DateTime inTime,int countFlag,string type)
        {
            // Any failure while building or running the insert is rethrown, so the caller that
            // owns dbTrans can see it and decide whether to roll back.
            try
            {
                // The array length of 23 must match the 23 placeholders in the VALUES list below.
                // UpState is written as a literal, so it has no parameter.
                TortaVo.Common.Function.GPParameter[] param = new TortaVo.Common.Function.GPParameter[23];

                // inputID and orderNum come from the caller; every other item value is read by
                // column name from dr, which must contain all of these columns.
                param[0] = new TortaVo.Common.Function.GPParameter("@InputID", inputID);
                param[1] = new TortaVo.Common.Function.GPParameter("@OrderNo", orderNum);
                param[2] = new TortaVo.Common.Function.GPParameter("@MenuID", dr["MenuID"].ToString());
                param[3] = new TortaVo.Common.Function.GPParameter("@SPrice", dr["SPrice"].ToString());
                // ZPrice is filled from the SPrice column, so at insert time the two columns hold
                // the same value.
                param[4] = new TortaVo.Common.Function.GPParameter("@ZPrice", dr["SPrice"].ToString());
                param[5] = new TortaVo.Common.Function.GPParameter("@CPrice", dr["CPrice"].ToString());
                param[6] = new TortaVo.Common.Function.GPParameter("@MPrice", dr["MPrice"].ToString());
                param[7] = new TortaVo.Common.Function.GPParameter("@Rate", dr["Rate"].ToString());
                // The purchase time is sent as text in year-month-day hour:minute:second form with
                // a 24-hour clock.
                param[8] = new TortaVo.Common.Function.GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                param[9] = new TortaVo.Common.Function.GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                param[10] = new TortaVo.Common.Function.GPParameter("@TargetID", dr["TargetID"].ToString());
                // BuyType and TerminalID are fixed at "0" for every row this method inserts.
                param[11] = new TortaVo.Common.Function.GPParameter("@BuyType", "0");
                param[12] = new TortaVo.Common.Function.GPParameter("@Counts", dr["Counts"].ToString());
                // countFlag and type (stored as SettleType) are supplied by the caller; they are
                // not read from the row.
                param[13] = new TortaVo.Common.Function.GPParameter("@CountFlag", countFlag);
                // InUser comes from the global ParamInfo.USER_ID, so the row is attributed to
                // whoever is logged in, not to anything in dr.
                param[14] = new TortaVo.Common.Function.GPParameter("@InUser", TortaVo.Common.Function.ParamInfo.USER_ID);
                param[15] = new TortaVo.Common.Function.GPParameter("@TerminalID", "0");
                param[16] = new TortaVo.Common.Function.GPParameter("@Memos", dr["Memos"].ToString());
                param[17] = new TortaVo.Common.Function.GPParameter("@PlaceID", dr["PlaceID"].ToString());
                param[18] = new TortaVo.Common.Function.GPParameter("@MenuType", dr["MenuType"].ToString());
                param[19] = new TortaVo.Common.Function.GPParameter("@UnitID", dr["UnitID"].ToString());
                param[20] = new TortaVo.Common.Function.GPParameter("@ClassID", dr["ClassID"].ToString());
                param[21] = new TortaVo.Common.Function.GPParameter("@SettleType", type);
                param[22] = new TortaVo.Common.Function.GPParameter("@MenuName", dr["MenuName"].ToString());

                // strCom is a form-level field, not a local variable. Any other code that builds
                // SQL in it must not run between this assignment and the execute call.
                strCom = "INSERT INTO TBEndConsumList ";
                strCom += "(InputID,";
                strCom += "OrderNo,";
                strCom += "MenuID,";
                strCom += "SPrice,";
                strCom += "ZPrice,";
                strCom += "CPrice,";
                strCom += "MPrice,";
                strCom += "Rate,";
                strCom += "BuyTime,";
                strCom += "BuyFlag,";
                strCom += "TargetID,";
                strCom += "BuyType,";
                strCom += "Counts,";
                strCom += "CountFlag,";
                strCom += "InUser,";
                strCom += "TerminalID,";
                strCom += "Memos,";
                strCom += "PlaceID,";
                strCom += "MenuType,";
                strCom += "UnitID,";
                strCom += "ClassID,";
                strCom += "SettleType,";
                strCom += "MenuName,";
                // UpState is the last column and gets the literal 0 at the end of the VALUES list.
                strCom += "UpState)";
                strCom += "VALUES";
                strCom += "(@InputID,";
                strCom += "@OrderNo,";
                strCom += "@MenuID,";
                strCom += "@SPrice,";
                strCom += "@ZPrice,";
                strCom += "@CPrice,";
                strCom += "@MPrice,";
                strCom += "@Rate,";
                strCom += "@BuyTime,";
                strCom += "@BuyFlag,";
                strCom += "@TargetID,";
                strCom += "@BuyType,";
                strCom += "@Counts,";
                strCom += "@CountFlag,";
                strCom += "@InUser,";
                strCom += "@TerminalID,";
                strCom += "@Memos,";
                strCom += "@PlaceID,";
                strCom += "@MenuType,";
                strCom += "@UnitID,";
                strCom += "@ClassID,";
                strCom += "@SettleType,";
                strCom += "@MenuName,";
                strCom += "0)";

                // The statement runs on the caller's transaction. Nothing is committed here; the
                // caller commits or rolls back.
                TortaVo.Common.Function.SqlHelper.ExecuteNonQuery(dbTrans, strCom, param);
            }
            catch (Exception err)
            {
                // Rethrowing lets the caller's transaction handling see the failure.
                throw err;
            }
        }

        /// <summary>
        /// 提交结账数据
        /// </summary>        
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The plain confirm button checks out with type 0 and no payment reply data.
            CheckoutInfo(0,"");
        }

        /// <summary>
        /// 隐藏二次结账窗口
        /// </summary>
        private void poupWinClose()
        {
            // Hides all three payment popups so the next popup opens alone.
            pnlWX.Visible = false;
            pnlCC.Visible = false;
            pnlDJ.Visible = false;
            txtID.Focus();
            // Puts the caret after the existing text in txtID so typing continues from the end.
            txtID.Select(txtID.Text.Length, 0);
        }
        /// <summary>
        /// 代金券结账
        /// </summary>
        private void chkCoupon_Click(object sender, EventArgs e)
        {
            // The coupon button opens the same other-payment popup as QitaZhifu.
            QitaZhifu();
        }

        /// <summary>
        /// 其它支付     
        /// </summary>
        private void QitaZhifu()
        {
            // Any open payment popup is closed before this one is shown.
            poupWinClose();

            // Checkout is refused when dtConsum has no new items.
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
            }
            else
            {
                // Clears any earlier e-coupon number and member selection so they cannot carry
                // over into this checkout.
                dzkq = "";
                arrMember = new string[0];
                lbType.Visible = true;
                cmbType.Visible = true;
                cmbType.SelectedIndex = 0;
                // txtYSDJ holds the amount due, copied from txtPriceY. xjDJ starts at that same
                // amount because no voucher amount has been entered yet.
                txtYSDJ.Text = txtPriceY.Text;
                txtDJ.Text = "";
                xjDJ.Text = txtPriceY.Text;
                // The memo defaults to the other-payment label; the cashier can edit it.
                txtMemoDJ.Text = "其它支付";
                xjDJ.Visible = true;
                lbXJ.Visible = true;
                // The Tag is read back as an integer in btnOKDJ_Click and passed to CheckoutInfo,
                // so this popup checks out as type 5.
                btnOKDJ.Tag = "5";
                // Centres the panel on the form. For example, a form 1024 wide with a panel 400
                // wide gives x = (1024 - 400) / 2 = 312.
                pnlDJ.Location = new Point((this.Width - pnlDJ.Width) / 2, (this.Height - pnlDJ.Height) / 2);
                pnlDJ.Visible = true;
                txtDJ.Focus();
            }
        }
 
        /// <summary>
        /// 结账完成确定按扭
        /// </summary>        
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            // The e-coupon check runs only when the card-coupon box is ticked. Otherwise the
            // entered voucher amount is used as typed.
            if (chkKaquan.Checked == true)
            {
                if (txtKaquan.Text.Trim() == "")
                {
                    bf.ShowMsg("请输入要核销的电子卡券号码！");
                    return;
                }

                NameValueCollection nvcMsg4 = new NameValueCollection();
                // var_data is the shop's VPN_ID and the coupon number joined by "≌". The amount
                // due is sent separately so the server can check the minimum spend.
                nvcMsg4.Add("var_data", TortaVo.Common.Function.ParamInfo.VPN_ID + "≌" + txtKaquan.Text.Trim());
                nvcMsg4.Add("price", txtYSDJ.Text);

                string rmsg = bf.LoadingYun(nvcMsg4, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetDianziCoupon/0");

                // The server reply is either one of the failure codes tested here or the coupon's
                // value. An empty reply means the number is not valid.
                if (rmsg == "")
                {
                    MessageBox.Show("因电子卡券号码无效，核销失败！");
                    return;
                }
                // "DT" means the coupon has expired, "XF" means it was already used, and "MIN"
                // means the bill is below the coupon's minimum spend. Each shows a message and
                // stops the checkout.
                if (rmsg == "DT")
                {
                    MessageBox.Show("因电子卡券有效期已过，核销失败！");
                    return;
                }
                if (rmsg == "XF")
                {
                    MessageBox.Show("因电子卡券已经消费，核销失败！");
                    return;
                }
                if (rmsg == "MIN")
                {
                    MessageBox.Show("因消费总额小于电子卡券最低消费额，核销失败！");
                    return;
                }

                // Any other reply is accepted as the coupon amount. Writing it into txtDJ fires
                // txtDJ_TextChanged, which recomputes the remaining amount in xjDJ. dzkq keeps the
                // redeemed number.
                dzkq = txtKaquan.Text.Trim();
                txtDJ.Text = rmsg;
            }

            // Without the coupon box ticked, control reaches here directly and the checkout type
            // is taken from the Tag (5 from QitaZhifu).
            CheckoutInfo(Convert.ToInt32(btnOKDJ.Tag),"");
        }

        /// <summary>
        /// 改变优惠券金额时处理
        /// </summary>
        private void txtDJ_TextChanged(object sender, EventArgs e)
        {
            // With no voucher amount entered, the remaining amount equals the full amount due.
            if (txtDJ.Text.Trim() == "")
            {
                xjDJ.Text = txtYSDJ.Text;
            }
            else
            {
                decimal dj;
                // Text that does not parse as a number leaves xjDJ at its previous value; nothing
                // is reset.
                if (decimal.TryParse(txtDJ.Text, out dj))
                {
                    // Remaining amount = amount due minus voucher, with one decimal place. For
                    // example, 120 due and a 20 voucher give "100.0".
                    xjDJ.Text = Convert.ToDecimal(Convert.ToDecimal(txtYSDJ.Text) - dj).ToString("0.0");
                }
            }
        }

        #region 点击现金处理
        /// <summary>
        /// 实收金额改变处理
        /// </summary>
        private void txtPriceY_TextChanged(object sender, EventArgs e)
        {
            // An empty received amount shows zero change. Otherwise the change calculation in
            // txtZhifu_TextChanged is rerun so it uses the new total.
            if (txtPriceY.Text == "")
            {
                lbZhaoling.Text = "0.0";
            }
            else
            {
                // txtZhifu is passed as the sender so the handler behaves as if that box had
                // changed.
                txtZhifu_TextChanged(txtZhifu, EventArgs.Empty);
            }
        }
        #endregion

        #region 点击会员卡按扭处理
        /// <summary>
        /// The member-card button opens the member checkout popup.
        /// </summary>
        private void chkCard_Click(object sender, EventArgs e)
        {
            MemberCheckOut();
        }
        /// <summary>
        /// 会员卡结账
        /// </summary>
        private void MemberCheckOut()
        {
            // Any open payment popup is closed first, and checkout is refused when there are no
            // new items.
            poupWinClose();

            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
            }
            else
            {
                // Clearing arrMember makes btnOKCC_Click refuse to check out until a card has been
                // read successfully.
                arrMember = new string[0];
                cmbType.SelectedIndex = 0;
                txtCardCC.Text = "";
                // The password box is pre-filled with six zeros. This matters only in typed-entry
                // mode, where btnCC_Click compares it with the stored password.
                txtPWCC.Text = "000000";
                txtNameCC.Text = "";
                txtTypeCC.Text = "";
                txtMoneyCC.Text = "0.0";
                txtPointCC.Text = "0.0";
                // txtFXCC shows txtPrice, while txtYSCC shows txtPriceY, the amount actually
                // charged.
                txtFXCC.Text = txtPrice.Text;
                txtYSCC.Text = txtPriceY.Text;
                pnlCC.Location = new Point((this.Width - pnlCC.Width) / 2, (this.Height - pnlCC.Height) / 2);
                pnlCC.Visible = true;
                // Both payment options start unchecked. btnCC_Click enables them or forces one
                // according to the card's features.
                rdoCC.Checked = false;
                rdoJF.Checked = false;
                txtCardCC.Focus();
            }
        }

        /// <summary>
        /// 存储卡结账
        /// </summary>        
        private void rdoCC_CheckedChanged(object sender, EventArgs e)
        {
            // The two options are kept mutually exclusive by hand: ticking one clears the other.
            if (rdoCC.Checked == true)
            {
                rdoJF.Checked = false;
            }
        }

        /// <summary>
        /// 积分结账
        /// </summary>        
        private void rdoJF_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoJF.Checked == true)
            {
                rdoCC.Checked = false;
            }
        }

        #region 磁卡结账
        /// <summary>
        /// 读卡
        /// </summary>        
        private void btnCC_Click(object sender, EventArgs e)
        {
            // Member cards need the server. The lookup is refused unless PING_YN is "1".
            if (TortaVo.Common.Function.ParamInfo.PING_YN != "1")
            {
                bf.ShowMsg("因服务器无法连接，不能使用会员卡功能！");
            }
            else
            {
                try
                {
                    // The loading screen is shown here, and every early return below closes it
                    // first so it is never left open.
                    TortaVo.Common.Controls.LoadingHelper.ShowLoadingScreen();
                    // WRITECARDID selects how the card number is entered. "0" means typed number
                    // plus password, "1" means swiped into the text box with no password, and "2"
                    // means read from the M1 card reader.
                    if (TortaVo.Common.Function.ParamInfo.WRITECARDID == "0")
                    {
                        //输入
                        if (txtCardCC.Text.Trim() == "")
                        {
                            bf.ShowMsg("请输入会员卡号！");
                            lbMsgCC.Text = "请输入会员卡号！";
                            txtCardCC.Focus();
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            return;
                        }

                        if (txtPWCC.Text.Trim() == "")
                        {
                            bf.ShowMsg("请输入会员存储卡密码！");
                            lbMsgCC.Text = "请输入会员存储卡密码！";
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            txtPWCC.Focus();
                            return;
                        }
                    }
                    else if (TortaVo.Common.Function.ParamInfo.WRITECARDID == "1")
                    {
                        if (txtCardCC.Text.Trim() == "")
                        {
                            bf.ShowMsg("请刷会员卡！");
                            lbMsgCC.Text = "请刷会员卡！";
                            txtCardCC.Focus();
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            return;
                        }
                    }
                    else if (TortaVo.Common.Function.ParamInfo.WRITECARDID == "2")
                    {                        
                        TortaVo.Common.Function.M1Card m1 = new TortaVo.Common.Function.M1Card();
                        // Reads from the card reader (the argument is 20) and keeps the text
                        // before the first '|' as the card number.
                        txtCardCC.Text = m1.Read(20).Split('|')[0];

                        if (txtCardCC.Text.Trim() == "")
                        {
                            bf.ShowMsg("请刷会员卡！");
                            lbMsgCC.Text = "请刷会员卡！";
                            txtCardCC.Focus();
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            return;
                        }
                    }

                    // The server returns "0" for an unknown card. Otherwise it returns the member
                    // record as "≌"-separated fields, which are indexed below.
                    string rmsg = gf.getServerMemberInfoByCard(txtCardCC.Text);

                    if (rmsg == "0")
                    {
                        bf.ShowMsg("会员卡号不正确！");
                        lbMsgCC.Text = "会员卡号不正确！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }

                    arrMember = rmsg.Split('≌');

                    if (TortaVo.Common.Function.ParamInfo.WRITECARDID == "0")
                    {
                        // The password is checked only in typed-entry mode and is compared without
                        // regard to case.
                        if (arrMember[4].ToUpper() != txtPWCC.Text.Trim().ToUpper())
                        {
                            bf.ShowMsg("会员卡密码不正确！");
                            lbMsgCC.Text = "会员卡密码不正确！";
                            txtPWCC.Focus();
                            txtPWCC.Select(0, txtPWCC.Text.Length);
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            return;
                        }
                    }

                    // A card whose fields 15 and 13 are both "0" is refused; the message says only
                    // stored-value or points cards can pay.
                    if (arrMember[15] == "0" && arrMember[13] == "0")
                    {
                        bf.ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                        lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }

                    // Field 10 equal to "1" marks the card as disabled.
                    if (arrMember[10] == "1")
                    {
                        bf.ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                        lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        TortaVo.Common.Controls.LoadingHelper.CloseForm();
                        return;
                    }

                    // Field 11 is an expiry date in yyyyMMdd form, and "00000000" means it never
                    // expires. Because yyyyMMdd digits sort in date order, comparing the two
                    // values as integers tells whether the card has expired.
                    if (arrMember[11] != "00000000")
                    {
                        if (Convert.ToInt32(arrMember[11]) < Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd")))
                        {
                            bf.ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                            lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                            txtCardCC.Focus();
                            txtCardCC.Select(0, txtCardCC.Text.Length);
                            TortaVo.Common.Controls.LoadingHelper.CloseForm();
                            return;
                        }
                    }


                    // The member's id goes into txtCardCC.Tag. The discount code (field 14) and
                    // points flag (field 13) go into the Tags of the balance and points boxes for
                    // later use in checkout.
                    txtNameCC.Text = arrMember[1];
                    txtCardCC.Tag = arrMember[0];
                    txtTypeCC.Text = arrMember[18];
                    txtMoneyCC.Text = Convert.ToDecimal(arrMember[9]).ToString("0.0");
                    txtMoneyCC.Tag = arrMember[14];
                    txtPointCC.Text = Convert.ToDecimal(arrMember[8]).ToString("0.0");
                    txtPointCC.Tag = arrMember[13];
                    // Selecting the card's discount code in cmbDisCount applies the member
                    // discount to the bill.
                    cmbDisCount.SelectedValue = arrMember[14];

                    txtYSCC.Text = txtPriceY.Text;
                    string msg = "";

                    // The stored-value option is available only when field 15 is non-zero.
                    if (Convert.ToDecimal(arrMember[15]) == 0)
                    {
                        rdoCC.Checked = false;
                        rdoCC.Enabled = false;
                        msg = "";
                    }
                    else
                    {
                        rdoCC.Enabled = true;
                        msg = "存值卡结账";
                    }

                    // The points option is always enabled. These steps only build the text of what
                    // the card offers.
                    if (msg == "")
                    {
                        rdoJF.Enabled = true;
                        msg = "返积分或积分结账";
                    }
                    else
                    {
                        rdoJF.Enabled = true;
                        msg += ",返积分或积分结账";
                    }

                    // A non-zero discount code adds the discount wording to the message.
                    if (Convert.ToDecimal(arrMember[14]) != 0)
                    {
                        if (msg == "")
                        {
                            msg = "打折";
                        }
                        else
                        {
                            msg += ",打折";
                        }
                    }

                    // When the card has neither the points flag nor a discount, stored value is
                    // forced as the payment method and both options are locked.
                    if (Convert.ToDecimal(arrMember[13]) == 0 && Convert.ToDecimal(arrMember[14]) == 0)
                    {
                        rdoCC.Checked = true;
                        rdoCC.Enabled = false;
                        rdoJF.Checked = false;
                        rdoJF.Enabled = false;
                    }

                    if (msg != "")
                    {
                        // The combined feature list is shown to the cashier, for example stored
                        // value, points and discount separated by commas.
                        lbMsgCC.Text = "此卡可享受" + msg;
                    }
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                }
                catch(Exception err)
                {
                    // The loading screen is closed before rethrowing so a failed lookup does not
                    // leave it on screen.
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    throw err;
                }
            }
        }
        #endregion
        #region 提交会员结账
        private void btnOKCC_Click(object sender, EventArgs e)
        {
            // arrMember is empty until btnCC_Click has read and accepted a card.
            if (arrMember.Length == 0)
            {
                bf.ShowMsg("请选择会员信息！");
            }
            else
            {
                // A stored-value payment needs a balance at least equal to the amount due. For
                // example, a balance of 80.0 against 100.0 due is refused.
                if (rdoCC.Checked == true)
                {
                    if (Convert.ToDecimal(txtMoneyCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                    {
                        bf.ShowMsg("存值卡余额不足，不能结账！");
                        return;
                    }
                }

                if (rdoJF.Checked == true)
                {
                    // A points payment compares the points balance directly with the amount due,
                    // one point to one currency unit.
                    if (Convert.ToDecimal(txtPointCC.Text) < Convert.ToDecimal(txtYSCC.Text))
                    {
                        bf.ShowMsg("存值卡余额不足，不能结账！");
                        return;
                    }
                }

                // Member checkout uses type 1. With neither option ticked it still proceeds, for
                // example to apply only the discount.
                CheckoutInfo(1,"");
            }
        }
        #endregion
        #endregion

        private void WXQX_Click(object sender, EventArgs e)
        {
            // Closes only the QR payment panel; the other popups are not touched.
            pnlWX.Visible = false;
        }

        private void btnQRPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds the printed bill with columns NM (name), NUM (price × count) and PC (line
                // amount). dcm accumulates the goods total used for the discount line.
                DataTable dt = bf.CreatePrintTable(1);
                DataRow dr;
                decimal dcm = 0;

                for (int j = 0; j < dtConsum.Rows.Count; j++)
                {
                    // BuyFlag "1" and "5" are ordinary charged items: they print with their Price
                    // and add that Price to the total.
                    if (dtConsum.Rows[j]["BuyFlag"].ToString() == "1" || dtConsum.Rows[j]["BuyFlag"].ToString() == "5")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = dtConsum.Rows[j]["MenuName"].ToString();
                        dr["NUM"] = dtConsum.Rows[j]["SPrice"].ToString() + "×" + dtConsum.Rows[j]["Counts"].ToString();
                        dr["PC"] = Convert.ToDecimal(dtConsum.Rows[j]["Price"]).ToString("0.0");
                        dt.Rows.Add(dr);
                        dcm = dcm + Convert.ToDecimal(dtConsum.Rows[j]["Price"]);
                    }
                    else if (dtConsum.Rows[j]["BuyFlag"].ToString() == "2")
                    {
                        // Returned items (flag "2") print with a "(退)" mark and zero amount, and
                        // only when PRINTBACK is "0" or "2". They never add to the total.
                        if (TortaVo.Common.Function.ParamInfo.PRINTBACK == "0" || TortaVo.Common.Function.ParamInfo.PRINTBACK == "2")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = dtConsum.Rows[j]["MenuName"].ToString() + "(退)";
                            dr["NUM"] = dtConsum.Rows[j]["SPrice"].ToString() + "×" + dtConsum.Rows[j]["Counts"].ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (dtConsum.Rows[j]["BuyFlag"].ToString() == "4")
                    {
                        // Transferred items (flag "4") follow the same PRINTBACK rule, with a
                        // "(转)" mark and zero amount.
                        if (TortaVo.Common.Function.ParamInfo.PRINTBACK == "0" || TortaVo.Common.Function.ParamInfo.PRINTBACK == "2")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = dtConsum.Rows[j]["MenuName"].ToString() + "(转)";
                            dr["NUM"] = dtConsum.Rows[j]["SPrice"].ToString() + "×" + dtConsum.Rows[j]["Counts"].ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (dtConsum.Rows[j]["BuyFlag"].ToString() == "3")
                    {
                        // Gifts (flag "3") print at zero, but their full value SPrice × Counts is
                        // added to the total so it shows up in the discount line. For example, 18
                        // × 2 adds 36.
                        dr = dt.NewRow();
                        dr["NM"] = dtConsum.Rows[j]["MenuName"].ToString() + "(赠)";
                        dr["NUM"] = dtConsum.Rows[j]["SPrice"].ToString() + "×" + dtConsum.Rows[j]["Counts"].ToString();
                        dr["PC"] = "0.0";
                        dt.Rows.Add(dr);
                        dcm = dcm + Convert.ToDecimal(dtConsum.Rows[j]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[j]["Counts"]);
                    }
                    // Flag "6" items are tested with a separate if rather than else-if. Since the
                    // flags differ, a row still matches only one branch. They print with a "(外)"
                    // mark and are charged like ordinary items.
                    if (dtConsum.Rows[j]["BuyFlag"].ToString() == "6")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = dtConsum.Rows[j]["MenuName"].ToString() + "(外)";
                        dr["NUM"] = dtConsum.Rows[j]["SPrice"].ToString() + "×" + dtConsum.Rows[j]["Counts"].ToString();
                        dr["PC"] = Convert.ToDecimal(dtConsum.Rows[j]["Price"]).ToString("0.0");
                        dt.Rows.Add(dr);
                        dcm = dcm + Convert.ToDecimal(dtConsum.Rows[j]["Price"]);
                    }

                }

                // zd holds the footer lines: the bill-number label, an empty line, the goods
                // total, and then either a discount line plus a payable line, or just the payable
                // line (leaving zd[4] null).
                string[] zd = new string[] { "账单号：", "", "消费总额：" + dcm.ToString("0.0"), null, null };
                // When the goods total differs from the charged amount, the difference is printed
                // as a discount. For example, a total of 136 charged at 100 prints 36.0.
                if(dcm!=Convert.ToDecimal(txtPriceY.Text))
                {
                    zd[3] = "优惠金额：" + Convert.ToDecimal(dcm-Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                    zd[4] = "应付金额：" + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                }
                else
                {
                    zd[3] = "应付金额：" + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                }
                
                // The last argument tells the printer which service's code is shown: "1" for
                // WeChat Pay, "2" for Alipay. The QR image is cloned, so the print job gets its
                // own copy instead of the picture box's image.
                if (lbPayTitle.Text == "微信支付")
                {
                    bf.PrintWeixinPayTag(dt, zd, (Image)WxImg.Image.Clone(),"1");
                }
                else
                {
                    bf.PrintWeixinPayTag(dt, zd, (Image)WxImg.Image.Clone(), "2");
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 条码支付
        /// </summary>
        private void BarcodePay(string code)
        {
            // The panel title decides which service the scanned code is sent to.
            if (lbPayTitle.Text == "微信支付")
            {
                try
                {
                    if (TortaVo.Common.Function.ParamInfo.WEIXIN_PAY != "")
                    {
                        WXMSG.Visible = false;
                        NameValueCollection nvcMsg3 = new NameValueCollection();
                        // var_data is "2", VPN_ID, an order number made from the current timestamp
                        // plus a random number from 1 to 9999, the amount in hundredths (12.50
                        // becomes 1250), and the scanned code, all joined by "≌".
                        nvcMsg3.Add("var_data", "2" + "≌" + TortaVo.Common.Function.ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100) + "≌" + code);

                        try
                        {
                            string localUrl = bf.LoadingYun(nvcMsg3, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/MicroPay/Run/0");
                            // The server reply goes straight to WexinPayOK. Errors are built with
                            // a leading "1" so WexinPayOK knows the failure was on the WeChat
                            // side.
                            WexinPayOK(localUrl);
                        }
                        catch (Exception e)
                        {
                            WexinPayOK("1错误：" + e.Message);
                        }
                    }
                    else
                    {
                        WexinPayOK("1错误：未开通微信支付");
                    }
                }
                catch (Exception e)
                {
                    WexinPayOK("1错误：" + e.Message);
                }
            }
            else
            {
                try
                {
                    if (TortaVo.Common.Function.ParamInfo.ALI_PAY != "")
                    {
                        WXMSG.Visible = false;
                        NameValueCollection nvcMsg3 = new NameValueCollection();
                        // The Alipay request sends the amount text as it stands, without
                        // converting it to hundredths.
                        nvcMsg3.Add("var_data", "2" + "≌" + TortaVo.Common.Function.ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text + "≌" + code);

                        try
                        {
                            // Alipay results and errors carry a leading "2", which WexinPayOK uses
                            // to pick the Alipay message or checkout type.
                            string localUrl = bf.LoadingYun(nvcMsg3, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/BarcodePay/AliPayBarCode/0");
                            WexinPayOK(localUrl);
                        }
                        catch (Exception e)
                        {
                            WexinPayOK("2错误：" + e.Message);
                        }
                    }
                    else
                    {
                        WexinPayOK("2错误：未开通支付宝支付");
                    }
                }
                catch (Exception e)
                {
                    WexinPayOK("2错误：" + e.Message);
                }
            }
        }

        /// <summary>
        /// 微信支付成功
        /// </summary>
        /// <param name="data"></param>
        public void WexinPayOK(string data)
        {
            // Any text containing the error marker counts as a failure. The leading digit chooses
            // which service's failure message is shown, together with the support phone number.
            if (data.IndexOf("错误：") > -1)
            {
                WxImg.Image = Resources.NoPay;
                if (data.Substring(0,1) == "1")
                {
                    WXMSG.Text = "微信支付失败\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                }
                else
                {
                    WXMSG.Text = "支付宝支付失败\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                }
            }
            else
            {
                // On success the first character selects checkout type 3 (WeChat Pay) or 4
                // (Alipay), and the whole reply is passed on. A reply starting with any other
                // character does nothing.
                if (data.Substring(0, 1) == "1")
                {
                    CheckoutInfo(3, data);
                }
                else if (data.Substring(0, 1) == "2")
                {
                    CheckoutInfo(4, data);
                }
            }
        }

        /// <summary>
        /// 微信支付
        /// </summary>
        private void btnWX_Click(object sender, EventArgs e)
        {
            // The WeChat Pay button opens the QR payment panel.
            WeixinPay();            
        }

        private void WeixinPay()
        {
            poupWinClose();

            // Checkout is refused when there are no new items, and focus returns to txtID.
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
            }
            else if (TortaVo.Common.Function.ParamInfo.JIEZHANG_QRCODE == "1")
            {
                // This mode needs LOGIN_GUBUM to be at least 2; the message names the lower
                // editions that are refused.
                if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM < 2)
                {
                    bf.ShowMsg("免费版或专业版无法使用此功能！");
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Trim().Length);
                }
                else
                {
                    lbPayTitle.Text = "微信支付";
                    WxImg.Visible = false;
                    pnlWX.Location = new Point((this.Width - pnlWX.Width) / 2, (this.Height - pnlWX.Height) / 2);
                    pnlWX.Visible = true;

                    txtTM.Text = "";
                    // WXYS shows txtPrice and WXZF shows txtPriceY. WXZF is locked because the
                    // generated code is tied to that amount.
                    WXYS.Text = txtPrice.Text;
                    WXZF.Text = txtPriceY.Text;
                    WXZF.Enabled = false;
                    try
                    {
                        if (WXZF.Text == "")
                        {
                            bf.ShowMsg("请正确输入实收金额！");
                            txtID.Focus();
                            txtID.Select(0, txtID.Text.Trim().Length);
                            return;
                        }

                        decimal c = 0;
                        // The amount must parse as a decimal before it is multiplied into
                        // hundredths below.
                        if (!decimal.TryParse(WXZF.Text, out c))
                        {
                            bf.ShowMsg("请正确输入实收金额！");
                            txtID.Focus();
                            txtID.Select(0, txtID.Text.Trim().Length);
                            return;
                        }

                        WxImg.Visible = true;

                        if (TortaVo.Common.Function.ParamInfo.WEIXIN_PAY != "")
                        {
                            WXMSG.Visible = false;
                            NameValueCollection nvcMsg3 = new NameValueCollection();
                            // Same var_data layout as the barcode request but without a scanned
                            // code: marker, VPN_ID, timestamp-plus-random order number, and amount
                            // in hundredths.
                            nvcMsg3.Add("var_data", "2" + "≌" + TortaVo.Common.Function.ParamInfo.VPN_ID + "≌" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100));

                            try
                            {
                                string localUrl = bf.LoadingYun(nvcMsg3, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/NativePay/GetWxPayQrCode/0");
                                // The server reply is used as the image location, so the picture
                                // box loads the QR code from it.
                                WxImg.Load(localUrl);
                            }
                            catch(Exception err)
                            {
                                // If the request or image load fails, the no-pay image and the
                                // connection message replace the QR code.
                                WxImg.Image = Resources.NoPay;
                                WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                            }                            
                        }
                        else
                        {
                            WxImg.Image = Resources.NoPay;
                            WXMSG.Text = "您的商户不支持微信支付业务\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                        }
                        // Focus moves to txtTM, which was cleared when the panel opened.
                        txtTM.Focus();
                    }
                    catch (Exception err)
                    {
                        WxImg.Image = Resources.NoPay;
                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                    }
                }
            }
            else
            {
                // Static-code mode refuses only LOGIN_GUBUM 0, and it needs
                // WEIXIN_ZHIFU_QRCODE.jpg in the working directory.
                if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 0)
                {
                    bf.ShowMsg("免费版无法使用此功能！");
                }
                else if (!System.IO.File.Exists("WEIXIN_ZHIFU_QRCODE.jpg"))
                {
                    bf.ShowMsg("请设定微信支付二维码！");
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Trim().Length);
                }
                else
                {
                    lbPayTitle.Text = "微信支付";

                    WxImg.Load("WEIXIN_ZHIFU_QRCODE.jpg");
                    WxImg.Visible = true;
                    // The panel is given a fixed 512×320 size before it is centred.
                    pnlWX.Size = new Size(512, 320);
                    pnlWX.Location = new Point((this.Width - pnlWX.Width) / 2, (this.Height - pnlWX.Height) / 2);
                    pnlWX.Visible = true;

                    txtTM.Text = "";
                    lbPayTitle.Text = "微信支付";
                    // Both amount boxes start at txtPriceY. WXZF is editable and selected so the
                    // cashier can type over the amount received.
                    WXYS.Text = txtPriceY.Text;
                    WXZF.Text = WXYS.Text;
                    WXZF.Enabled = true;
                    WXZF.Focus();
                    WXZF.Select(0, WXZF.Text.Length);
                }
            }
        }

        /// <summary>
        /// 支付宝支付
        /// </summary>
        private void btnAli_Click(object sender, EventArgs e)
        {
            // The Alipay button calls AliPay.
            AliPay();
        }
    }
}
