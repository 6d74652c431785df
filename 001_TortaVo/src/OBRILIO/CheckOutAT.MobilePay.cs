/*
 * Runs the checkout form's secondary payment panels: bank payment confirmation, on-account payment
 * to a credit company with a searchable company list and a credit-limit check, per-dish price
 * overrides, and QR or barcode payments sent to a configured server. Each confirmed panel writes
 * its amount into a summary box on the main form (txtBank, txtGua or txtSy), calls ZhaoLing and
 * then returns focus to txtPriceF. The field txt holds the currently highlighted input, and most
 * focus moves paint the old one white and the new one light yellow, so txt has to be set before
 * these handlers run. strGZ suppresses the company search while selection code writes
 * txtCompanyGZ. Scanner input is told apart from typing by key timing, using dtStart and the tmAdd
 * timer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using TortaVo.Properties;
using TortaVo.Common.Function;


namespace TortaVo.OBRILIO
{
	/// <summary>
	/// BillDish 餐饮前台结算界面。
	/// </summary>
	public partial class CheckOutAT : TortaVo.Common.Controls.BaseForm
	{

        #region 参数定义

        /// <summary>
        /// 验证银联支付信息
        /// </summary>
        private void btnOKYH_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only an empty value or the literal text "0" is rejected here, so text such as
                // "0.0" passes this check.
                if (txtZFYH.Text.Trim() == "" || txtZFYH.Text.Trim() == "0")
                {
                    ShowMessge(1,"请正确输入支付金额！");
                    this.lbMsgYH.Text = "请正确输入支付金额！";
                    this.txtZFYH.Focus();
                    this.txtZFYH.Select(0, this.txtZFYH.Text.Length);
                    // Move the highlight from the previous input to the amount box so the user
                    // sees where the correction goes.
                    this.txt.BackColor = Color.White;
                    this.txt = txtZFYH;
                    this.txt.BackColor = Color.LightYellow;
                    return;
                }
                // The amount goes into the main form's bank field and the card number into its
                // Tag, and ZhaoLing runs only after both are written.
                this.txtBank.Text = this.txtZFYH.Text;
                this.txtBank.Tag = this.txtNunYH.Text;
                ZhaoLing();
                this.pnlYH.Visible = false;
                this.pnlNumKey.Visible = false; 
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
                this.txt.BackColor = Color.White;
                this.txt = txtPriceF;
                this.txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box, and the panel stays as it was when the
                // exception occurred.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 挂账按钮单击事件，返现挂账信息面板，进行挂账信息的输入工作
        /// </summary>
        private void chkGua_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The panel is cleared and the due amount is reloaded from Zhifu on every toggle,
                // on or off, so a company chosen earlier is never carried over.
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
                    this.txtCompanyGZ.Focus();
                    this.txtCompanyGZ.Select(0, this.txtCompanyGZ.Text.Length);
                    this.txt.BackColor = Color.White;
                    this.txt = txtCompanyGZ;
                    this.txt.BackColor = Color.LightYellow;
                }
                else
                {
                    // Unchecking throws away any confirmed on-account amount: txtGua goes back to
                    // 0.0 with an empty company Tag before ZhaoLing runs.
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
        /// 根据输入框的值模糊查询挂账单位信息
        /// </summary>
        private void txtCompanyGZ_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // strGZ is 1 while a selection handler writes the chosen name into this box, and
                // returning here stops the search from running again and reopening the list.
                if (strGZ == 1)
                {
                    return;
                } 
                // An empty box hides the suggestion list instead of querying with an empty
                // pattern, which would match every company.
                if (txtCompanyGZ.Text.Trim() == "")
                {
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false; 
                    return;
                }
                // Single quotes are doubled because the key is placed inside the SQL literal. The
                // key is matched against CompanyID, QueryID and the name column whose suffix is
                // ParamInfo.LANGUAGE_FLAG, and only rows with UseYn=0 and a States value other
                // than 'D' are offered.
                string keyGZ = txtCompanyGZ.Text.Replace("'", "''");
                strCom = "SELECT CompanyName"+ParamInfo.LANGUAGE_FLAG+" CompanyName,CompanyID FROM TBCreditCompany WHERE UseYn=0 AND States<>'D' AND (CompanyID LIKE '%" + keyGZ+"%' OR  QueryID LIKE '%" + keyGZ + "%' OR   CompanyName"+ParamInfo.LANGUAGE_FLAG+" LIKE '%" + keyGZ + "%')";
                DataTable dtable = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (dtable.Rows.Count > 0)
                {
                    // ValueMember is CompanyID, so SelectedValue later gives the ID that the
                    // detail query uses. When nothing matches, the list is hidden instead.
                    listGZ.DataSource = dtable;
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
        ///  挂账信息面板单击事件，隐藏前置的文本列表控件
        /// </summary>
        private void pnlGZ_Click(object sender, System.EventArgs e)
        {
            // Clicking the panel background closes the suggestion list and the keypad.
            listGZ.DataSource = null;
            listGZ.Visible = false;
            pnlNumKey.Visible = false; 
        }

        /// <summary>
        /// 清空挂账单位信息面板  
        /// 判断前置的文本列表框是否可见，可见时根据用户按键操作给前置文本框中的信息赋值
        /// 确定用户的选择正确后查询挂账单位的联系方式和信用信息供用户查询
        /// </summary>
        private void txtCompanyGZ_KeyDown(object sender, KeyEventArgs e)
        {

            // Keys are handled only while suggestions are shown. Key 40 (Down) moves focus into
            // the list so the arrow keys navigate it there, and key 13 (Enter) accepts the current
            // list selection.
            if (listGZ.Visible)
            {
                if (e.KeyValue == 40)//如果按的是下箭头
                {
                    listGZ.Focus();
                }
                else if (e.KeyValue == 13)
                {
                    // Enter with nothing selected changes nothing.
                    if (listGZ.SelectedItem == null)
                    {
                        return;
                    }
                    // strGZ surrounds the write so that txtCompanyGZ_TextChanged returns early
                    // instead of searching for the chosen name.
                    strGZ = 1;
                    this.txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                    this.txtCompanyGZ.Tag = this.listGZ.SelectedValue.ToString();
                    strGZ = 0;

                    // The company ID in the Tag drives the detail lookup. MaxMoney and
                    // CreditAmount are shown with one decimal (1500 becomes 1500.0), and
                    // btnOKGZ_Click later reads them back from these boxes for the limit check.
                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable dtgz = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dtgz.Rows.Count > 0)
                    { 
                        txtNameGZ.Text = dtgz.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = dtgz.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        this.txt.BackColor = Color.White;
                        this.txt = txtZFGZ;
                        this.txt.BackColor = Color.LightYellow;

                    }
                    else
                    {
                        // An ID with no matching row clears the Tag, which btnOKGZ_Click treats as
                        // no company chosen.
                        this.txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        this.txtCompanyGZ.Focus();
                        this.txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);

                        this.txt.BackColor = Color.White;
                        this.txt = txtCompanyGZ;
                        this.txt.BackColor = Color.LightYellow;
                    }
                    // Both outcomes close the list, and strGZ is reset to 0 again.
                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    strGZ = 0;
                }
            }
        }

        /// <summary>
        /// 给前置文本框赋值后，查询挂账单位的相关信息供用户参考
        /// </summary>
        private void listGZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys 38 and 40 (Up and Down) are left to the list's own navigation. Key 13
                // (Enter) accepts the selection, and any other key sends focus back to the text
                // box so typing continues there.
                if (e.KeyValue == 38 || e.KeyValue == 40)
                {
                    return;
                }
                else if (e.KeyValue == 13)
                {
                    // Repeats the selection and detail lookup of txtCompanyGZ_KeyDown and
                    // listGZ_MouseClick, so a change to one of the three usually belongs in all of
                    // them.
                    strGZ = 1;
                    this.txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                    this.txtCompanyGZ.Tag = this.listGZ.SelectedValue.ToString();
                    strGZ = 0;

                    strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                    DataTable dtgz = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dtgz.Rows.Count > 0)
                    { 
                        txtNameGZ.Text = dtgz.Rows[0]["Contact"].ToString();
                        txtTelGZ.Text = dtgz.Rows[0]["Tel"].ToString();
                        txtMaxGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                        txtMoneyGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                        lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        this.txt.BackColor = Color.White;
                        this.txt = txtZFGZ;
                        this.txt.BackColor = Color.LightYellow;

                    }
                    else
                    {
                        this.txtCompanyGZ.Tag = "";
                        lbMsgGZ.Text = "挂账单位信息不正确";
                        this.txtCompanyGZ.Focus();
                        this.txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);

                        this.txt.BackColor = Color.White;
                        this.txt = txtCompanyGZ;
                        this.txt.BackColor = Color.LightYellow;
                    }

                    listGZ.DataSource = null;
                    listGZ.Visible = false;
                    pnlNumKey.Visible = false;
                    strGZ = 0;
                }
                else
                {
                    this.txtCompanyGZ.Focus();
                    this.txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
                    this.txt.BackColor = Color.White;
                    this.txt = txtCompanyGZ;
                    this.txt.BackColor = Color.LightYellow;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 挂账金额输入框的键盘事件，输入完成后按CR,进行挂账操作
        /// </summary>
        private void txtZFGZ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the OK button instead of posting the amount directly, so
            // confirmation still goes through btnOKGZ_Click.
            if (e.KeyChar == 13)
            {
                btnOKGZ.Select(); 
            }
        }

        /// <summary>
        /// 单击此按钮开始进行挂账操作
        /// </summary>
        private void btnOKGZ_Click(object sender, System.EventArgs e)
        {
            try
            {
                // An empty Tag means no company was confirmed through the list, because typing a
                // name alone never sets it.
                if (txtCompanyGZ.Tag.ToString().Trim() == "")
                {
                    ShowMessge(1,"挂账单位信息不正确！");
                    lbMsgGZ.Text = "挂账单位信息不正确！";
                    return;
                }

                // Rejects an empty or "0" amount, and also any amount that would push the
                // company's used credit past its maximum. With MaxMoney 1000.0 and CreditAmount
                // 800.0, entering 250 gives 1050 and is refused, while 200 gives exactly 1000 and
                // passes. The values are parsed from the display boxes, so their text must be
                // valid decimals.
                if (txtZFGZ.Text.Trim() == "" || txtZFGZ.Text.Trim() == "0" ||
                    Convert.ToDecimal(txtMaxGZ.Text) < (Convert.ToDecimal(txtMoneyGZ.Text) + Convert.ToDecimal(txtZFGZ.Text)))
                {
                    // The inner test decides which of the two failures to report.
                    if (txtZFGZ.Text.Trim() == "" || txtZFGZ.Text.Trim() == "0")
                    {
                        ShowMessge(1,"请正确输入支付金额！");
                        lbMsgGZ.Text = "请正确输入支付金额！";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        this.txt.BackColor = Color.White;
                        this.txt = txtZFGZ;
                        this.txt.BackColor = Color.LightYellow;
                    }
                    else
                    {
                        ShowMessge(1,"挂账金额超出最大挂账限额！");
                        lbMsgGZ.Text = "挂账金额超出最大挂账限额！";
                        txtZFGZ.Focus();
                        txtZFGZ.Select(0, txtZFGZ.Text.Length);
                        this.txt.BackColor = Color.White;
                        this.txt = txtZFGZ;
                        this.txt.BackColor = Color.LightYellow; 
                    } 
                    return;
                }

                // The accepted amount and the company ID move to txtGua and its Tag, and the
                // company's current credit amount is kept in chkGua.Tag after the panel closes.
                this.txtGua.Text = txtZFGZ.Text;
                this.txtGua.Tag = txtCompanyGZ.Tag;
                this.chkGua.Tag = txtMoneyGZ.Text;

                ZhaoLing();
                this.pnlGZ.Visible = false;
                this.pnlNumKey.Visible = false; 
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
                this.txt.BackColor = Color.White;
                this.txt = txtPriceF;
                this.txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 为挂账单位信息控件赋值并查询挂账单位的选择
        /// </summary>
        private void listGZ_MouseClick(object sender, MouseEventArgs e)
        {

            try
            {
                // A mouse selection follows the same steps as the Enter handlers, with strGZ set
                // around the text write.
                strGZ = 1;
                this.txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
                this.txtCompanyGZ.Tag = this.listGZ.SelectedValue.ToString();
                strGZ = 0;
                strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
                DataTable dtgz = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (dtgz.Rows.Count > 0)
                { 
                    txtNameGZ.Text = dtgz.Rows[0]["Contact"].ToString();
                    txtTelGZ.Text = dtgz.Rows[0]["Tel"].ToString();
                    txtMaxGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
                    txtMoneyGZ.Text = Convert.ToDecimal(dtgz.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
                    lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";
                    txtZFGZ.Focus();
                    txtZFGZ.Select(0, txtZFGZ.Text.Length);
                    this.txt.BackColor = Color.White;
                    this.txt = txtZFGZ;
                    this.txt.BackColor = Color.LightYellow;

                }
                else
                {
                    this.txtCompanyGZ.Tag = "";
                    lbMsgGZ.Text = "挂账单位信息不正确";
                    this.txtCompanyGZ.Focus();
                    this.txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);

                    this.txt.BackColor = Color.White;
                    this.txt = txtCompanyGZ;
                    this.txt.BackColor = Color.LightYellow;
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

        /// <summary>
        /// 根据走单折扣按钮选择情况及关闭条件来确定折扣信息
        /// </summary>
        private void chkSY_CheckedChanged(object sender, System.EventArgs e)
        {
            // Turning off the override zeroes the running discount in txtSy and clears the memo
            // before CheckDosCoutInfo runs. Turning it on does nothing here, because prices are
            // then changed row by row by double-clicking.
            if (!chkSY.Checked)
            {
                txtSy.Text = "0.0";
                txtMemo.Text = "";
                CheckDosCoutInfo();
            }
        }

        /// <summary>
        /// 对指定的菜肴进行折扣信息的添加
        /// </summary>
        private void gvConsum_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A price override is allowed only when chkSY is on, a row is selected, IsDiscount is
            // true and BuyFlag is "1" or "5".
            if (!chkSY.Checked)
            {
                return;
            }
            if (gvConsum.SelectedRows.Count == 0)
            {
                return;
            }
            if (Convert.ToBoolean(gvConsum.SelectedRows[0].Cells["IsDiscount"].Value) &&
                (gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "1" ||
                gvConsum.SelectedRows[0].Cells["BuyFlag"].Value.ToString() == "5"))
            {
                txtPriceSY.Text = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                // The Tag keeps the unit price from before the edit so btnOKSY_Click can work out
                // how much was taken off.
                txtPriceSY.Tag = gvConsum.SelectedRows[0].Cells["ZPrice"].Value.ToString();
                pnlSY.Visible = true;
                txtPriceSY.Focus();
                txtPriceSY.Select(0, txtPriceSY.Text.Length);
                this.txt.BackColor = Color.White;
                this.txt = txtPriceSY;
                this.txt.BackColor = Color.LightYellow;
            }
        }

        /// <summary>
        /// 折扣金额输入框的键盘事件，输入完成后按CR,进行折扣操作
        /// </summary>
        private void txtPriceSY_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnOKSY.Select();
            }
        }

        /// <summary>
        /// 确定任意打折事件处理函数
        /// </summary>
        private void btnOKSY_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only empty input is rejected here; text that is not a number fails in
                // Convert.ToDecimal and ends in the catch below.
                if (txtPriceSY.Text.Trim() == "")
                {
                    ShowMessge(1,"请正确输入折后单价！");
                    return;
                }
                // The new unit price replaces ZPrice, and the line total is recalculated as ZPrice
                // × Counts × CountFlag, so 25 × 2 × 1 gives 50.
                gvConsum.SelectedRows[0].Cells["ZPrice"].Value = txtPriceSY.Text;
                gvConsum.SelectedRows[0].Cells["Price"].Value = Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value);
                // This row's reduction is added to the running total in txtSy. With 30 in the Tag,
                // a new price of 25, Counts 2 and CountFlag 1, txtSy grows by (30 − 25) × 2 × 1 =
                // 10. A price raised above the Tag value adds a negative amount. The Tag is reset
                // to the current ZPrice on each double-click, so repeated edits of one row each
                // add only their own difference.
                txtSy.Text = Convert.ToDecimal(Convert.ToDecimal(txtSy.Text) + ((Convert.ToDecimal(txtPriceSY.Tag) - Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["ZPrice"].Value)) * Convert.ToDecimal(gvConsum.SelectedRows[0].Cells["Counts"].Value) * Convert.ToInt32(gvConsum.SelectedRows[0].Cells["CountFlag"].Value))).ToString();

                ZhaoLing();

                txtMemo.Text = "因客人要求，进行任意打折";
                pnlSY.Visible = false;
                pnlNumKey.Visible = false; 
                this.txtPriceF.Focus();
                this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
                this.txt.BackColor = Color.White;
                this.txt = txtPriceF;
                this.txt.BackColor = Color.LightYellow;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 微信、支付宝支付
        /// <summary>
        /// 微信扫码支付
        /// </summary>
        private void btnWx_Click(object sender, EventArgs e)
        {
            // In chain mode (ISCHAIN 1), a nonzero card amount needs PING_YN "1" and MEMBER set.
            // Otherwise a message is shown and the handler stops before the payment panel opens.
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.ISCHAIN == 1)
                {
                    if (ParamInfo.PING_YN== "1")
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
            }
            // The same chain-mode requirement applies when txtPoint.Tag holds a nonzero value.
            if (txtPoint.Tag != null && txtPoint.Tag.ToString().Trim() != "" && txtPoint.Tag.ToString().Trim() != "0")
            {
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
            }

            // Separately from the checks above, LOGIN_GUBUM must equal 3 for the scan payment
            // panel to open.
            if (ParamInfo.LOGIN_GUBUM !=3)
            {
                MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                return;
            }

            //支付宝，微信支付按钮
            WxImg.Visible = false;
            pnlNumKey.Visible = false; 
            // The panel opens at the compact height of 210, which shows only the amount fields;
            // WXOK_Click enlarges it to 320 to show the QR image.
            pnlWX.Size = new Size(512, 210);
            pnlWX.Visible = true;
            txtTM.Text = "";
            lbPayTitle.Text = "微信支付";
            // The due box and the paid box both start at the Zhifu amount, and the paid amount
            // stays editable until WXOK_Click locks it.
            WXYS.Text = Zhifu();
            WXZF.Text = WXYS.Text;
            WXZF.Enabled = true;
            WXZF.Focus();
            WXZF.Select(0, WXZF.Text.Length);
            this.pnlNumKey.BringToFront();
        }

        /// <summary>
        ///微信支付确定按钮
        /// </summary>
        private void WXOK_Click(object sender, EventArgs e)
        {
            try
            {
                pnlWX.Size = new Size(512, 320);
                // Only empty text is refused here. The value is later parsed as a decimal, and
                // text that does not parse ends in the outer catch, which shows the failure image.
                if (WXZF.Text == "")
                {
                    MessageBox.Show("请正确输入实收金额！");
                    return;
                }
                WxImg.Visible = true;
                WXZF.Enabled = false;

                // An empty WEIXIN_PAY setting means no server call is made, and the panel shows
                // the NoPay image and message.
                if (ParamInfo.WEIXIN_PAY != "")
                {
                    WXMSG.Visible = false;
                    this.pnlNumKey.Visible = false; 
                    var wc = new WebClient();
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    var okNum = new System.Collections.Specialized.NameValueCollection();
                    // The form body has one field, var_data, whose parts are joined by ≌: a
                    // leading 2, VPN_ID, the trimmed txtInputID text and the amount multiplied by
                    // 100. Convert.ToInt32 rounds the scaled decimal to the nearest integer, with
                    // halves going to the even one, so 12.34 is sent as 1234 and 12.345 (1234.5)
                    // also as 1234.
                    okNum.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim()+"≌"+Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString());

                    try
                    {
                        // The host comes from the MSW_IP app setting. The response body is decoded
                        // as UTF-8 and passed to PictureBox.Load as an image location, so it has
                        // to be a path or URL that Load can open.
                        var testnum = wc.UploadValues("http://" + System.Configuration.ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/NativePay/GetWxPayQrCode/0", "POST", okNum);
                        var num = Encoding.UTF8.GetString(testnum);
                        WxImg.Load(num);
                    }
                    catch (Exception ex)
                    {
                        // Any network or image-load failure in the request falls back to the NoPay
                        // image and a failure message.
                        WxImg.Image = Resources.NoPay;
                        WXMSG.Text = "因服务器连接失败，无法微信支付" + "\n\r" + "详情请咨询电话：5550100";
                    }
                }
                else
                {
                    WxImg.Image = Resources.NoPay;
                    WXMSG.Text = "您的商户不支持微信支付业务" + "\n\r" + "详情请咨询电话：5550100";
                }
                // The cancel button moves below the image area of the enlarged panel; WXQX_Click
                // moves it back for the next compact opening.
                WXQX.Left = 14;
                WXQX.Top = 260;
                // Focus goes to txtTM so the customer's code can be scanned straight into it.
                txtTM.Focus();
            }
            catch (Exception ex)
            {
                WxImg.Image = Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付" + "\n\r" + "详情请咨询电话：5550100";
            }
        }

        /// <summary>
        /// 微信支付取消按钮
        /// </summary>
        private void WXQX_Click(object sender, EventArgs e)
        {
            // Puts the button back in its position for the compact 210-pixel layout that
            // btnWx_Click opens.
            WXQX.Left = 259;
            WXQX.Top = 156;
            pnlWX.Visible = false;
            pnlNumKey.Visible = false; 
        }

        /// <summary>
        /// 支付宝扫码支付
        /// </summary>
        private void btnAli_Click(object sender, EventArgs e)
        {
            try
            {
                // This handler skips the entitlement checks of btnWx_Click and the amount
                // confirmation step, and requests a QR image as soon as the panel opens. It shares
                // the panel, image box and WEIXIN_PAY setting with the WeChat path.
                txtTM.Text = "";
                txtTM.Focus();

                // The title text is also what BarcodePay tests to choose its branch, so the two
                // strings must stay identical.
                lbPayTitle.Text = "支付宝支付";
                WXYS.Text = Zhifu();
                pnlWX.Visible = true;
                if (ParamInfo.WEIXIN_PAY != "")
                {
                    WXMSG.Visible = false;
                    this.pnlNumKey.Visible = false; 
                    var wc = new WebClient();
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                    var okNum = new System.Collections.Specialized.NameValueCollection();
                    okNum.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim() + "≌0.01");

                    try
                    {
                        // Same request and image-loading pattern as WXOK_Click, sent to a
                        // different endpoint path.
                        var testnum = wc.UploadValues("http://" + System.Configuration.ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/PreCreate/AliPayQrCode/0", "POST", okNum);
                        var num = Encoding.UTF8.GetString(testnum);
                        WxImg.Load(num);
                    }
                    catch (Exception ex)
                    {

                        WxImg.Image = Resources.NoPay;
                        WXMSG.Text = "因服务器连接失败，无法微信支付" + "\n\r" + "详情请咨询电话：5550100";
                    }
                }
                else
                {
                    WxImg.Image = Resources.NoPay;
                    WXMSG.Text = "您的商户不支持微信支付业务" + "\n\r" + "详情请咨询电话：5550100";
                }
                txtTM.Focus();
            }
            catch (Exception ex)
            {
                WxImg.Image = Resources.NoPay;
                WXMSG.Text = "因服务器连接失败，无法微信支付" + "\n\r" + "详情请咨询电话：5550100";
            }
        }

        /// <summary>
        /// txtTM的输入，两次按键间隔小于35毫秒时视为扫码输入
        /// </summary>
        private void txtTM_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The time between consecutive key presses is measured, and a gap under 35 ms is taken
            // as scanner input and starts tmAdd. dtStart is updated on every key, slow ones
            // included, so only the gap to the key just before counts.
            DateTime dtEnd = DateTime.Now;

            ts = dtEnd.Subtract(dtStart);
  
            if (ts.TotalMilliseconds <35)//判断时间时否小于设定时间如果为是就执行后面代码  
            {
                tmAdd.Enabled = true;
            }

            dtStart = dtEnd;
        }

        /// <summary>
        /// txtTM的输入thictk事件
        /// </summary>
        private void tmAdd_Tick(object sender, EventArgs e) 
        {
            // Each tick checks for a pause. Once more than 100 ms has passed since the last key,
            // the scan is treated as complete, the timer is stopped and the payment is sent. While
            // keys keep arriving 10 ms apart, each tick returns without doing anything.
            if (DateTime.Now.Subtract(dtStart).TotalMilliseconds > 100)
            {
                scanYn = true;
                tmAdd.Enabled = false;
                BarcodePay();
            }
        }

        /// <summary>
        /// 支付处理
        /// </summary>
        private void btnBarCD_Click(object sender, EventArgs e)
        {
            // Lets the cashier send the code by hand when the timer did not trigger, for example
            // after typing it.
            BarcodePay();
        }
        /// <summary>
        /// 支付处理
        /// </summary>
        private void BarcodePay()
        {
            // Nothing is sent while txtTM is disabled or contains only blanks.
            if (txtTM.Enabled == false || txtTM.Text.Trim() == "")
            {
                return; 
            }
            // The branch is chosen by the panel title that btnWx_Click or btnAli_Click set.
            if (lbPayTitle.Text == "微信支付")
            {
                try
                {
                   
                    if (ParamInfo.WEIXIN_PAY != "")
                    {
                        WXMSG.Visible = false;
                        this.pnlNumKey.Visible = false; 
                        var wc = new WebClient();
                        wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

                        var okNum = new System.Collections.Specialized.NameValueCollection();
                        // Uses the same var_data layout as the QR request, with the scanned code
                        // added as a fifth part, so WXZF must still hold an amount that parses.
                        okNum.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + txtInputID.Text.Trim() + "≌" + Convert.ToInt32(Convert.ToDecimal(WXZF.Text) * 100).ToString()+ "≌" + txtTM.Text);

                        try
                        {
                            // The response text goes to WexinPayOK unchanged. Every failure path,
                            // whether a network error, a missing WEIXIN_PAY setting or an
                            // exception in building the request, passes the same fixed error
                            // string, so WexinPayOK handles all failures one way.
                            var testnum = wc.UploadValues("http://" + System.Configuration.ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/MicroPay/Run/0", "POST", okNum);
                            var num = Encoding.UTF8.GetString(testnum);
                            WexinPayOK(num);

                        }
                        catch (Exception ex)
                        {
                            WexinPayOK("1错误：");
                        }
                    }
                    else
                    {
                        WexinPayOK("1错误：");
                    }
                }
                catch (Exception ex)
                {
                    WexinPayOK("1错误：");
                }
            }
            else
            {
                // With any other title no request is made, and only the panel image changes to the
                // alizx resource.
                WxImg.Image = Resources.alizx;
            }
        }
        #endregion
    }
}
