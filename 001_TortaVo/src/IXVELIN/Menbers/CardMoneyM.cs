/*
 * A member card deposit and withdrawal form that finds a member through a server lookup, shows
 * that member's page in the embedded browser, and posts deposits or withdrawals for them. The
 * search handler sets MID and the read-only member labels. The confirm handler needs a non-empty
 * MID, checks the two text boxes according to the selected radio button, posts the operation, and
 * optionally prints a receipt from the reply. The radio handler switches the second text box
 * between a gift amount and a member password. The loading screen is shown before slow steps and
 * closed when a request returns or a browser page finishes loading.
 */
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class CardMoneyM : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// Empty means no member is selected. Only a successful search sets it, each search clears
        /// it first, and btnCange_Click refuses to post while it is empty.
        /// </summary>
        private String MID = "";

        #region 初始化
        public CardMoneyM()
        {
            // Shown before the form exists and closed in webBrowser1_DocumentCompleted, once the
            // page that the Load handler requests has finished loading.
            LoadingHelper.ShowLoadingScreen();
            InitializeComponent();
        }

        //加载会员信息
        private void CardMoneyM_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Uses mid "0" to load the page before any member has been searched.
                GetMenberInfo("0");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "系统错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fires after every completed navigation, so each GetMenberInfo call ends by closing
        /// whatever loading screen is still open.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            LoadingHelper.CloseForm();
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="mid"></param>
        private void GetMenberInfo(String mid)
        {
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            // Setting Url starts an asynchronous navigation, so this returns before the page has
            // loaded; the query carries ParamInfo.SHOP_ID as sid and the given member id as mid.
            webBrowser1.Url = new Uri(ParamInfo.HTTPS + ParamInfo.MSW_IP +
                "/Shops/Haocanyin_V2/MenberCardMoney/0?sid=" + ParamInfo.SHOP_ID + "&mid=" + mid);
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 查询会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeach_Click(object sender, System.EventArgs e)
        {
            // Only an exactly empty box is rejected; text made only of spaces is still sent to the
            // server.
            if (txtSeache.Text == "")
            {
                ShowMsg("请输入要查询的会员卡号或手机号！");
            }
            else
            {
                // Clears the previous member first, so a lookup that fails leaves MID empty and
                // blocks btnCange_Click.
                MID = "";
                txtName.Text = "";
                txtTel.Text = "";
                txtCard.Text = "";
                LoadingHelper.ShowLoadingScreen();
                NameValueCollection param = new NameValueCollection();
                param.Add("sid", ParamInfo.VPN_ID);
                param.Add("mid", txtSeache.Text);
                try
                {
                    String result = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP +
                        "/Shops/Haocanyin_V2/GetMenberInfoByCardMoney/0");
                    // A blank or whitespace-only reply is treated as no matching member.
                    if (result.Trim() == "")
                    {
                        LoadingHelper.CloseForm();
                        ShowMsg("会员信息有误！");
                    }
                    else
                    {
                        // The reply is read as at least five '≌'-separated fields: id, name, card
                        // number, phone and balance. Fewer fields make an index throw, which goes
                        // to the catch below and shows the connection-failure message.
                        String[] userInfo = result.Split('≌');
                        MID = userInfo[0];
                        txtName.Text = userInfo[1];
                        txtCard.Text = userInfo[2];
                        txtTel.Text = userInfo[3];
                        txtAmount.Text = userInfo[4]+"元";
                        // Reloads the browser page for the member id that was just found.
                        GetMenberInfo(userInfo[0]);
                    }
                    LoadingHelper.CloseForm();
                }
                catch (Exception)
                {
                    LoadingHelper.CloseForm();
                    System.Windows.Forms.MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                }
            }
        }//查询会员


        /// <summary>
        /// 存款或取款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCange_Click(object sender, System.EventArgs e)
        {
            if (MID == "")
            {
                ShowMsg("请选择会员信息！");
            }
            else
            {
                Decimal balance = 0;
                // Deposit mode: the second box is an optional gift amount, and zero is accepted
                // for both amounts because only negatives are rejected.
                if (rdo1.Checked)
                {
                    if (txtMoney1.Text == "")
                    {
                        ShowMsg("请输入存款金额！");
                        return;
                    }
                    if (txtPW.Text == "")
                    {
                        // Writing "0" back into the box means both the request and the receipt use
                        // 0 for a blank gift.
                        txtPW.Text = "0";
                    }
                    // TryParse only checks that the text parses; the amounts are parsed again with
                    // Convert.ToDecimal wherever they are needed.
                    if (!Decimal.TryParse(txtMoney1.Text, out balance))
                    {
                        ShowMsg("请输入正确存款金额！");
                        return;
                    }
                    if (!Decimal.TryParse(txtPW.Text, out balance))
                    {
                        ShowMsg("请输入正确赠送金额！");
                        return;
                    }
                    if (Convert.ToDecimal(txtMoney1.Text) < 0)
                    {
                        ShowMsg("存款金额不能小于零！");
                        return;
                    }

                    if (Convert.ToDecimal(txtPW.Text) < 0)
                    {
                        ShowMsg("赠送金额不能小于零！");
                        return;
                    }

                }
                else
                {
                    // Withdrawal mode: the second box holds the member password, which must be
                    // non-empty but is not parsed.
                    if (txtMoney1.Text == "")
                    {
                        ShowMsg("请输入取款金额！");
                        return;
                    }
                    if (txtPW.Text == "")
                    {
                        ShowMsg("请输入会员密码！");
                        return;
                    }
                    if (!Decimal.TryParse(txtMoney1.Text, out balance))
                    {
                        ShowMsg("请输入正确取款金额！");
                        return;
                    }
                    if (Convert.ToDecimal(txtMoney1.Text) < 0)
                    {
                        ShowMsg("取款金额不能小于零！");
                        return;
                    }
                }
                LoadingHelper.ShowLoadingScreen();
                NameValueCollection param = new NameValueCollection();
                param.Add("sid", ParamInfo.VPN_ID);
                param.Add("mid", MID);
                // flg is "1" for a deposit and "2" for a withdrawal. money and pw are sent as the
                // raw box text, so a deposit of 100 with a blank gift sends money=100 and pw=0.
                if (rdo1.Checked)
                {
                    param.Add("flg", "1");
                }
                else
                {
                    param.Add("flg", "2");
                }
                param.Add("money", txtMoney1.Text);
                param.Add("pw", txtPW.Text);
                param.Add("uid", ParamInfo.USER_ID);
                param.Add("unm", ParamInfo.USER_NAME);
                try
                {
                    String result = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP +
                        "/Shops/Haocanyin_V2/SaveCardMoney/0");
                    // Success needs a '|' after the first character. The text after it is read as
                    // the new balance, so a reply like x|250.5 prints 250.5. Any other reply is
                    // shown to the user as the message.
                    if (result.IndexOf('|') > 0)
                    {
                        LoadingHelper.CloseForm();
                        GetMenberInfo(MID);
                        // The receipt reads the name and card labels from the last search and the
                        // amount boxes as entered, so it must be built before the boxes are
                        // cleared below. The "0.0" format rounds to one decimal, so 12.34 prints
                        // as 12.3.
                        if (chkPrint.Checked)
                        {
                            String strType = "";
                            String[] msg = new String[0];
                            if (rdo2.Checked)
                            {
                                strType = "会员取款凭证";
                                msg = new String[3];
                                msg[0] = txtName.Text + "(" + txtCard.Text + ")";                                                               
                                msg[1] = "取款金额：" + Convert.ToDecimal(txtMoney1.Text).ToString("0.0") + "元";
                                msg[2] = "会员余额：" + Convert.ToDecimal(result.Split('|')[1]).ToString("0.0")  + "元";
                            }
                            else
                            {
                                strType = "会员存款凭证";
                                msg = new String[5];
                                msg[0] = txtName.Text + "(" + txtCard.Text + ")";
                                msg[1] = "存款金额：" + Convert.ToDecimal(txtMoney1.Text).ToString("0.0") + "元";
                                msg[2] = "赠送金额：" + Convert.ToDecimal(txtPW.Text).ToString("0.0") + "元";
                                // The total line adds the deposit and the gift, so a deposit of
                                // 100 with a gift of 20 prints 120.0.
                                msg[3] = "发生总额：" + Convert.ToDecimal(Convert.ToDecimal(txtMoney1.Text) + Convert.ToDecimal(txtPW.Text)).ToString("0.0") + "元";
                                msg[4] = "会员余额：" + Convert.ToDecimal(result.Split('|')[1]).ToString("0.0") + "元";
                            }
                            PrintMemberMoney(strType, msg);
                        }
                        txtMoney1.Text = "";
                        txtPW.Text = "";
                        if (rdo1.Checked)
                        {
                            ShowMsg("会员存款成功！");
                        }
                        else
                        {
                            ShowMsg("会员取款成功！");
                        }
                    }
                    else
                    {
                        LoadingHelper.CloseForm();
                        ShowMsg(result);
                    }

                }
                catch (Exception)
                {
                    LoadingHelper.CloseForm();
                    System.Windows.Forms.MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                }
            }
        }//存款或取款

        /// <summary>
        /// Both radio buttons use this handler, and it runs for the button being cleared as well as
        /// the one being checked; both calls end in the same state, driven by rdo1.Checked.
        /// </summary>
        private void rdo1_CheckedChanged(object sender, EventArgs e)
        {           
             // Clears the box so a gift amount typed in deposit mode is not sent as a password
             // after switching, or the other way round.
             txtPW.Text = "";
            if (rdo1.Checked)
            {
                lbPW.Text = "赠送金额：";
                // '\0' shows the text unmasked for amounts, while '*' masks the password in
                // withdrawal mode.
                txtPW.PasswordChar = '\0';

                lbMoney.Text = "存款金额：";
                btnCange.Text = "确认存款";
            }
            else
            {
                lbPW.Text = "会员密码：";
                txtPW.PasswordChar = '*';

                lbMoney.Text = "取款金额：";
                btnCange.Text = "确认取款";
            }
        }

        #endregion
    }
}
