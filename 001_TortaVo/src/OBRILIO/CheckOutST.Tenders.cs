/*
 * Runs the member-card, coupon, credit-account and free-discount tender panels of the checkout
 * form. Each handler checks the panel's input, writes the accepted amount and a key into a field
 * on the main form (txtCard, txtGua, txtSy or txtCoupon), and then calls ZhaoLing to recompute the
 * change. Zhifu supplies the amount due and CheckDosCoutInfo reapplies the chosen discount, so a
 * discount change must come before the amount-due fields are refreshed. The shared field txt
 * tracks the highlighted input box, strGZ stops the company search while code sets its text, and
 * strCom holds the most recent credit-company query.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.Common;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutST	: BaseForm
    {
        /// <summary>
        /// 刷卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCC_Click(object sender, EventArgs e)
        {
            // The numeric keypad panel is hidden before any check, so it is hidden on every exit
            // path, including the server check just below.
            pnlNumKey.Visible = false;
            // A card lookup needs the server, so the handler stops here when PING_YN is not "1".
            // This happens before the loading screen opens, so nothing needs closing.
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                return;
            }
            try
            {
                // The loading screen opens once here. Every early return below closes it with
                // LoadingHelper.CloseForm, and the catch closes it before rethrowing, so any new
                // exit path must close it too.
                LoadingHelper.ShowLoadingScreen();
                // WRITECARDID chooses where the card number comes from. "0" means a typed number
                // plus a password, "1" a swiped number with no password, and "2" a number read
                // from an M1 card. Any other value skips these checks and looks up whatever is
                // already in txtCardCC.
                if (ParamInfo.WRITECARDID == "0")
                {

                    // A missing card number clears the whole card panel through ReSetControl,
                    // which also empties txtCardCC.Tag. That makes btnOKCC refuse to commit until
                    // a lookup succeeds.
                    if (txtCardCC.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员卡号！");
                        lbMsgCC.Text = "请输入会员卡号！";
                        ReSetControl();
                        txtCardCC.Focus();
                        LoadingHelper.CloseForm();
                        return;
                    }
                    // A missing password keeps the typed card number and only moves focus, unlike
                    // the empty-card case above.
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
                else if (ParamInfo.WRITECARDID == "2")//m1卡
                {
                    // The card is read with Read(20), and only the text before the first '|' is
                    // used as the card number. An empty result falls into the same swipe-again
                    // message as mode "1".
                    M1Card m = new M1Card();
                    txtCardCC.Text = m.Read(20).Split('|')[0];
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
                // A reply of "0" means the card was not found. Any other reply is a record whose
                // fields are separated by '≌' and read by position below.
                string ret = gf.getServerMemberInfoByCard(txtCardCC.Text);
                if (ret == "0")
                {
                    ShowMsg("会员存储卡号不正确！");
                    lbMsgCC.Text = "会员存储卡号不正确！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    // The highlight moves in this order: the old txt is set to white, then txt is
                    // reassigned and coloured light yellow. Reassigning first would leave the
                    // previous box yellow.
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    LoadingHelper.CloseForm();
                    return;
                }

                // Fields are read by index up to 18, so a reply with fewer fields throws
                // IndexOutOfRangeException. The catch closes the loading screen and rethrows it.
                string[] allInfo = ret.Split('≌');

                // Empty fields 14 and 13 are replaced with "0". This lets the later
                // Convert.ToDecimal calls and the "0" comparisons work on them.
                if (allInfo[14].ToUpper() == "")
                {
                    allInfo[14] = "0";
                }
                if (allInfo[13].ToUpper() == "")
                {
                    allInfo[13] = "0";
                }
                if (ParamInfo.WRITECARDID == "0")
                {
                    // The password is checked only in typed mode "0". The comparison ignores case
                    // because both sides are upper-cased.
                    if (allInfo[4].ToUpper().ToUpper() != txtPWCC.Text.Trim().ToUpper())
                    {
                        ShowMsg("会员存储卡密码不正确！");
                        lbMsgCC.Text = "会员存储卡密码不正确！";
                        txtPWCC.Focus();
                        txtPWCC.Select(0, txtPWCC.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtPWCC;
                        txt.BackColor = Color.LightYellow;
                        LoadingHelper.CloseForm();
                        return;
                    }
                }

                // The card is rejected when fields 15 and 13 are both "0". The message says only
                // stored-value or points cards can settle a bill.
                if (allInfo[15].ToUpper() == "0" && allInfo[13].ToUpper() == "0")
                {
                    ShowMsg("只有会员卡类型为存储卡或积分卡支持结账！");
                    lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    LoadingHelper.CloseForm();
                    return;
                }

                // Field 10 equal to "1" rejects the card as disabled.
                if (allInfo[10] == "1")
                {
                    ShowMsg("因当前会员卡已被停用，不能进行结帐！");
                    lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    LoadingHelper.CloseForm();
                    return;
                }
                // "00000000" skips the expiry check. Otherwise field 11 and today are compared as
                // yyyyMMdd integers, whose numeric order matches calendar order. A card expiring
                // today still passes, because only a strictly smaller value rejects it.
                if (allInfo[11] != "00000000")
                {
                    if (System.Convert.ToInt32(allInfo[11]) < System.Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
                    {
                        ShowMsg("因当前会员卡已被过期，不能进行结帐！");
                        lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
                        txtCardCC.Focus();
                        txtCardCC.Select(0, txtCardCC.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtCardCC;
                        txt.BackColor = Color.LightYellow;
                        LoadingHelper.CloseForm();
                        return;
                    }
                }
                // txtCardCC.Tag takes field 0, and btnOKCC reads it as proof that a lookup
                // succeeded. Balance (field 9) and points (field 8) are shown with one decimal,
                // and their Tags keep fields 14 and 13.
                txtNameCC.Text = allInfo[1];
                txtCardCC.Tag = allInfo[0];
                txtTypeCC.Text = allInfo[18];
                txtMoneyCC.Text = Convert.ToDecimal(allInfo[9]).ToString("0.0");
                txtMoneyCC.Tag = allInfo[14];
                txtPointCC.Text = Convert.ToDecimal(allInfo[8]).ToString("0.0");
                txtPointCC.Tag = allInfo[13];
                if (System.Convert.ToDecimal(txtMoneyCC.Text) < System.Convert.ToDecimal(txtYSCC.Text))
                {
                    txtZFCC.Text = System.Convert.ToDecimal(txtMoneyCC.Text).ToString("0.0");
                }



                txtZFCC.Focus();
                txtZFCC.Select(0, txtZFCC.Text.Length);
                txt.BackColor = Color.White;
                // Field 14 is used as a discount id. When it is non-zero, its name is read from
                // TBDiscountType. The id is formatted with InvariantCulture so the SQL always gets
                // '.' as the decimal separator.
                cmbDisCount.Tag = allInfo[14];
                if (allInfo[14] != "0" && allInfo[14] != "")
                {
                    decimal discountId = Convert.ToDecimal(allInfo[14]);
                    cmbDisCount.Text = SqlHelper.ExecuteScalar("select DiscountName0 from TBDiscountType where DiscountId=" + discountId.ToString(CultureInfo.InvariantCulture)).ToString();
                }
                // The member discount is applied first, and then Zhifu recomputes the amount due.
                // Both the due and pay boxes take that discounted figure.
                CheckDosCoutInfo();
                txtYSCC.Text = Zhifu();
                txtZFCC.Text = txtYSCC.Text;
                txt = txtZFCC;
                txt.BackColor = Color.LightYellow;
                //带出所有信息
                if (Convert.ToDecimal(allInfo[13]) != 0 || Convert.ToDecimal(allInfo[14]) != 0)
                {
                    // Runs only when field 13 or field 14 is non-zero. It copies the member's
                    // name, id and points into the main form's member fields, which btnOKCC clears
                    // again if points are used to pay.
                    btnFind.Tag = txtCardCC.Text;
                    txtDisCount.Tag = allInfo[14];
                    txtDisCount.Text = "";
                    txtName.Text = allInfo[1];
                    txtName.Tag = allInfo[0];
                    txtPoint.Text = allInfo[8];
                    txtPoint.Tag = allInfo[13];
                }
                lbMsgCC.Text = "请输入支付金额后单击确定按钮进行存储卡结帐！";
                pnlNumKey.Visible = false;
                // On success the loading screen is closed here, the only non-error exit after the
                // checks.
                LoadingHelper.CloseForm();
            }
            catch (Exception ex)
            {
                LoadingHelper.CloseForm();
                // The loading screen is closed before the exception goes up, so it is never left
                // open on a failure.
                throw ex;
            }
        }
        /// <summary>
        /// 重置
        /// </summary>
        private void ReSetControl()
        {
            // Clears the card panel back to its empty state. An empty txtCardCC.Tag is what
            // btnOKCC checks, and the two amount boxes are refilled from Zhifu rather than zeroed.
            txtCardCC.Text = "";
            txtCardCC.Tag = "";
            txtNameCC.Text = "";
            txtTypeCC.Text = "";
            txtPointCC.Text = "0.0";
            txtPointCC.Tag = "";
            txtMoneyCC.Text = "0.0";
            txtMoneyCC.Tag = "";
            txtYSCC.Text =Zhifu();
            txtZFCC.Text = Zhifu();

        }
        /// <summary>
        /// 确定返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOKCC_Click(object sender, EventArgs e)
        {
           try
            {
                // Commits the card payment only after a successful btnCC_Click lookup, since only
                // that sets txtCardCC.Tag to a non-empty value.
                pnlNumKey.Visible = false;

                //检查会员卡是否已经赋值
                if (txtCardCC.Tag.ToString().Trim() == "")
                {
                    ShowMsg("请正确设定会员卡信息！");
                    lbMsgCC.Text = "请正确设定会员卡信息！";
                    ReSetControl();
                    txtCardCC.Focus();
                    txtCardCC.Select(0, txtCardCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCardCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // An empty or zero amount is rejected. Text that is not a number makes
                // Convert.ToDecimal throw, and the catch rethrows that exception.
                if (txtZFCC.Text.Trim() == "" || Convert.ToDecimal(txtZFCC.Text.Trim()) == 0)
                {
                    ShowMsg("请正确输入支付金额！");
                    lbMsgCC.Text = "请正确输入支付金额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // rdoCC pays from the stored balance and rdoJF pays from points. Each is capped by
                // its own box, so paying 50 with 40.0 points left is refused.
                if (rdoCC.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtMoneyCC.Text))
                {
                    ShowMsg("支付金额不能大于卡余额！");
                    lbMsgCC.Text = "支付金额不能大于卡余额！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                if (rdoJF.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtPointCC.Text))
                {
                    ShowMsg("支付金额不能大于卡积分！");
                    lbMsgCC.Text = "支付金额不能大于卡积分！";
                    txtZFCC.Focus();
                    txtZFCC.Select(0, txtZFCC.Text.Length); 
                    txt.BackColor = Color.White;
                    txt = txtZFCC;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // The payment is written back to the main form. txtCard holds the amount,
                // txtCard.Tag holds field 0 of the record, and chkCard.Tag holds the card number.
                // ZhaoLing then recomputes the change.
                txtCard.Text = txtZFCC.Text;
                txtCard.Tag = txtCardCC.Tag;
                chkCard.Tag = txtCardCC.Text;
                ZhaoLing();
                // When btnFind is enabled, the discount combo and coupon checkbox are re-enabled
                // and the discount is re-evaluated.
                if (btnFind.Enabled)
                {
                    cmbDisCount.Enabled = true;
                    chkCoupon.Enabled = true;
                    CheckDosCoutInfo();
                }

                if (rdoJF.Checked)
                {
                    // A points payment clears the member fields that btnCC_Click copied to the
                    // main form.
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtDisCount.Text = "";
                    txtName.Text = "";
                    txtName.Tag = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";

                }
                // The panel closes and focus returns to txtPriceF with its text selected, so the
                // next typed value replaces it.
                pnlCC.Visible = false;
                pnlNumKey.Visible = false;
                txtPriceF.Focus();
                txtPriceF.Select(0, txtPriceF.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;
                poupWinClose();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 处理是否在线刷卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkCoupon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Every toggle first closes any popup and clears payTxt and payId, so an earlier
                // payment-type choice does not carry over.
                poupWinClose();
                payTxt = "";
                payId = "";
                if (chkCoupon.Checked)
                {
                    // Each child of txtType is cast to Button and reset to the unselected colours.
                    // A child that is not a Button throws, and the catch shows the message.
                    for (int i = 0; i < txtType.Controls.Count; i++)
                    {
                        ((Button)txtType.Controls[i]).BackColor = Color.White;
                        ((Button)txtType.Controls[i]).ForeColor = SystemColors.Highlight;
                    }
                    // Turning on a coupon resets the discount to id "0", named 普通消费. The discount
                    // is recomputed before Zhifu, so the coupon panel shows the undiscounted
                    // amount due.
                    cmbDisCount.Tag = "0";
                    cmbDisCount.Text = "普通消费";
                    CheckDosCoutInfo();
                    txtYSDJ.Text = Zhifu();
                    txtDJ.Text = "";
                    xjDJ.Text = Zhifu();
                    xjDJ.Visible = true;
                    lbXJ.Visible = true;
                    txtMemoDJ.Visible = false;
                    txtType.Visible = true;
                    lbType.Text = "支付方式：";
                    btnOKDJ.Tag = "5";
                    pnlDJ.Visible = true;
                    txtDJ.Focus();
                }
                else
                {
                    // Turning the coupon off clears dzkq, hides the panel, zeroes txtCoupon and
                    // recomputes the change.
                    dzkq = "";
                    pnlDJ.Visible = false;
                    txtCoupon.Tag = "";
                    txtCoupon.Text = "0.0";
                    ZhaoLing();
                }
            }
            catch (Exception ex)
            {
                ShowMsg(ex.Message);
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkGua_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // All credit-panel fields are cleared on every toggle, so reopening the panel
                // always starts from an empty company selection.
                poupWinClose();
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
                // The panel's visibility follows the checkbox. Unchecking also zeroes txtGua and
                // recomputes the change, which removes any credit amount already applied.
                pnlGZ.Visible = chkGua.Checked;
                if (chkGua.Checked)
                {
                    txtCompanyGZ.Focus();
                }
                else
                {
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
        /// 输入文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCompanyGZ_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // strGZ is 1 while a selection handler writes the chosen company name into the
                // box. Returning here keeps that write from starting a new search and reopening
                // the list.
                if (strGZ == 1)
                {
                    return;
                }
                // Empty search text hides the suggestion list instead of querying for every
                // company.
                if (txtCompanyGZ.Text.Trim() == "")
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    return;
                }
                // Quotes are doubled so the text can sit inside the SQL literal.
                string search = txtCompanyGZ.Text.Replace("'", "''");
                // Matches the text anywhere in CompanyID, QueryID or the language-suffixed name
                // column, among rows with UseYn=0. The name column is aliased back to CompanyName,
                // so DisplayMember works whatever LANGUAGE_FLAG is.
                strCom = "SELECT CompanyName"+ParamInfo.LANGUAGE_FLAG+" CompanyName,CompanyID FROM TBCreditCompany WHERE UseYn=0 AND (CompanyID LIKE '%" + search + "%' OR  QueryID LIKE '%" + search + "%' OR   CompanyName" + ParamInfo.LANGUAGE_FLAG + " LIKE '%" + search + "%')";
                // With no matches the list is hidden. Otherwise it binds CompanyName for display
                // and CompanyID as the value that the selection handlers read.
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count > 0)
                {
                    listGZ.DataSource = dt;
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
        /// Clicking the panel background dismisses the suggestion list and the keypad.
        /// </summary>
        private void pnlGZ_Click(object sender, EventArgs e)
        {
            listGZ.DataSource = null;
            listGZ.Visible = false;
            pnlNumKey.Visible = false;
        }
        private void txtCompanyGZ_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys do nothing special unless the suggestion list is showing.
            if(listGZ.Visible == false)
            {
                return;
            }
            // Key code 40 is the Down arrow, which moves focus into the list. Key code 13 is
            // Enter, which picks the highlighted company without leaving the text box.
            if (e.KeyValue == 40)
            {
                listGZ.Focus();
                return;
            }
            if (e.KeyValue == 13)
            {
                // Without a highlighted item, Enter does nothing.
                if (listGZ.SelectedItem == null)
                {
                    return;
                }
                // The same selection steps appear in listGZ_KeyDown and listGZ_MouseClick, so a
                // change here must be made in all three. strGZ wraps only the Text write, so
                // TextChanged returns early for it.
                strGZ = 1;                
                txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                strGZ = 0;
                // Reads the contact, phone, limit (MaxMoney) and current outstanding credit
                // (CreditAmount) for the exact CompanyID. Both amounts are shown with one decimal
                // and later read by btnOKGZ_Click.
                strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count > 0)
                {
                    txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                    txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                    txtMaxGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                    txtMoneyGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                    lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length); 
                    txt.BackColor = Color.White;
                    txt = txtZFGZ;
                    txt.BackColor = Color.LightYellow;
                }
                else
                {
                    // An unknown id empties txtCompanyGZ.Tag, which btnOKGZ_Click rejects as
                    // invalid company information.
                    txtCompanyGZ.Tag = "";
                    lbMsgGZ.Text = "挂账单位信息不正确";
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length); 
                    txt.BackColor = Color.White;
                    txt = txtCompanyGZ;
                    txt.BackColor = Color.LightYellow;
                }
                // The list is hidden whether or not the company was found, and strGZ is set back
                // to 0.
                listGZ.DataSource = null;
                listGZ.Visible = false;
                pnlNumKey.Visible = false;
                strGZ = 0;
            }
        }
        private void listGZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Up (38) and Down (40) are left to the list's own item navigation.
                if (e.KeyValue == 38 || e.KeyValue == 40)
                {
                    return;
                }
                // Enter commits the highlighted company, the same as Enter in the text box and a
                // mouse click.
                if (e.KeyValue == 13)
                {
                    strGZ = 1;
                    txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                    txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                    strGZ = 0;
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable dt = SqlHelper.ExecuteTables(strCom);
                    if (dt.Rows.Count > 0)
                    {
                        txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtZFGZ;
                        txt.BackColor = Color.LightYellow;
                    }
                    else
                    {
                        txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        txtCompanyGZ.Focus();
                        txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtCompanyGZ;
                        txt.BackColor = Color.LightYellow;
                    }
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    strGZ = 0;
                }
                else
                {
                    // Any other key returns focus to the search box with its text selected, so
                    // typing replaces the search.
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCompanyGZ;
                    txt.BackColor = Color.LightYellow;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region 挂账
        private void txtZFGZ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the amount box only moves focus to the confirm button, so a second Enter
            // presses it.
            if (e.KeyChar == '\r')
            {
                btnOKGZ.Select();
            }
        }
        private void btnOKGZ_Click(object sender, EventArgs e)
        {
            try
            {
                pnlNumKey.Visible = false;
                // Every failure below also zeroes txtGua and clears its Tag, so no earlier credit
                // amount stays applied after a rejected attempt.
                if (txtCompanyGZ.Tag.ToString().Trim() == "")
                {
                    ShowMsg("挂账单位信息不正确！");
                    txtGua.Text = "0";
                    txtGua.Tag = "";
                    return;
                }
                if (txtZFGZ.Text.Trim() == "" || txtZFGZ.Text.Trim() == "0")
                {
                    ShowMsg("请正确输入支付金额！");
                    lbMsgGZ.Text = "请正确输入支付金额！";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFGZ;
                    txt.BackColor = Color.LightYellow;
                    txtGua.Text = "0";
                    txtGua.Tag = "";
                    return;
                }
                // A MaxMoney of 0 means no limit is checked. Otherwise outstanding plus this
                // amount may not exceed the limit. For example, with a limit of 1000.0 and 800.0
                // outstanding, 250 gives 1050 and is refused, while 200 gives exactly 1000 and is
                // accepted.
                if (System.Convert.ToDecimal(txtMaxGZ.Text) != 0)
                {
                    if (System.Convert.ToDecimal(txtMaxGZ.Text) < System.Convert.ToDecimal(txtMoneyGZ.Text) + System.Convert.ToDecimal(txtZFGZ.Text))
                    {
                        ShowMsg("挂账金额超出最大挂账限额！");
                        lbMsgGZ.Text = "挂账金额超出最大挂账限额！";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        txt.BackColor = Color.White;
                        txt = txtZFGZ;
                        txt.BackColor = Color.LightYellow;
                        txtGua.Text = "0";
                        txtGua.Tag = "";
                        return;
                    }
                }
                //回写            
                txtGua.Text = txtZFGZ.Text;
                // txtGua.Tag keeps the company id beside the amount, and ZhaoLing then recomputes
                // the change.
                txtGua.Tag = txtCompanyGZ.Tag;
                ZhaoLing();
                pnlGZ.Visible = false;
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
        private void listGZ_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A mouse click commits the clicked company with the same steps as the Enter paths
                // in the two KeyDown handlers.
                strGZ = 1;
                txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
                strGZ = 0;
                strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count > 0)
                {
                    txtNameGZ.Text = dt.Rows[0]["Contact"].ToString();
                    txtTelGZ.Text = dt.Rows[0]["Tel"].ToString();
                    txtMaxGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                    txtMoneyGZ.Text = System.Convert.ToDecimal(dt.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                    lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtZFGZ;
                    txt.BackColor = Color.LightYellow;
                }
                else
                {
                    txtCompanyGZ.Tag = "";
                    lbMsgGZ.Text = "挂账单位信息不正确";
                    txtCompanyGZ.Focus();
                    txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtCompanyGZ;
                    txt.BackColor = Color.LightYellow;
                }
                listGZ.DataSource = null;
                listGZ.Visible = false;
                pnlNumKey.Visible = false;
                strGZ = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #region 任意打折
        private void chkSY_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking free discount zeroes the total txtSy and clears the memo, then
            // re-evaluates the discount. Grid prices already edited through btnOKSY_Click are not
            // touched here.
            poupWinClose();
            if (chkSY.Checked == false)
            {
                txtSy.Text = "0.0";
                txtMemo.Text = "";
                CheckDosCoutInfo();
            }
        }
        private void gvConsum_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A row price can be edited only while free discount is checked and a row is selected.
            if (chkSY.Checked == false)
            {
                ShowMsg("请选择任意打折选项！");
                return;
            }
            if (gvConsum.SelectedRows.Count == 0)
            {
                return;
            }
            // Only rows whose IsDiscount is true and whose BuyFlag is "1" or "5" open the price
            // panel. Other rows are ignored without a message.
            if (System.Convert.ToBoolean(gvConsum.SelectedRows[0].Cells["IsDiscount"].Value) && (gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "5"))
            {
                txtPriceSY.Text = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                // Tag keeps the row's current unit price, so btnOKSY_Click can add only the
                // difference made by this edit.
                txtPriceSY.Tag = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                pnlSY.Visible = true;
                txtPriceSY.Focus();
                txtPriceSY.Select(0, txtPriceSY.Text.Length);
                txt.BackColor = Color.White;
                txt = txtPriceSY;
                txt.BackColor = Color.LightYellow;
            }
        }
        private void txtPriceSY_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter moves focus to the confirm button rather than clicking it.
                btnOKSY.Select();
            }
        }
        private void btnOKSY_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an empty price is rejected here. Text that is not a number throws in
                // Convert.ToDecimal and is shown by the catch.
                if (txtPriceSY.Text.Trim() == "")
                {
                    ShowMsg("请正确输入折后单价！");
                    return;
                }
                gvConsum.SelectedRows[0].Cells["ZPrice"].Value = txtPriceSY.Text;
                // The line total is rebuilt as the new unit price times Counts times CountFlag.
                gvConsum.SelectedRows[0].Cells["Price"].Value = Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value)* Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value);
                // txtSy grows by (old price minus new price) times Counts times CountFlag. For
                // example, an old price of 30, a new price of 25, Counts 2 and CountFlag 1 give a
                // Price of 50 and add 10 to txtSy. Repeated edits of the same row add up, because
                // Tag is reset from ZPrice on each double-click.
                txtSy.Text = (Convert.ToDecimal(txtSy.Text) + (Convert.ToDecimal(txtPriceSY.Tag) - Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value)) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value)).ToString();
                // ISROUNDING applies to the whole accumulated total. "1" rounds up, "2" rounds
                // down and "3" rounds to a whole number with decimal.Round's default to-even rule,
                // so 12.5 becomes 13, 12 and 12 in turn. Any other value leaves it unrounded.
                if (ParamInfo.ISROUNDING == "1")
                {
                    txtSy.Text = decimal.Ceiling(Convert.ToDecimal(txtSy.Text)).ToString("0.0");
                }
                if (ParamInfo.ISROUNDING == "2")
                {
                    txtSy.Text = decimal.Floor(Convert.ToDecimal(txtSy.Text)).ToString("0.0");

                }
                if (ParamInfo.ISROUNDING == "3")
                {
                    txtSy.Text = decimal.Round(Convert.ToDecimal(txtSy.Text), 0).ToString("0.0");
                }
                // The change is recomputed, and the memo is set to a fixed reason saying the
                // discount was made at the customer's request.
                ZhaoLing();
                txtMemo.Text = "因客人要求，进行任意打折";
                pnlSY.Visible = false;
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
    }
}
