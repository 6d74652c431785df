/*
 * Windows form for finding a member and then changing or resetting that member's password through
 * HTTP calls to a remote service built from ParamInfo.HTTPS and ParamInfo.MSW_IP. A search posts
 * the shop ID and the typed card or phone number, then splits the '≌'-separated reply into fields.
 * It keeps the member ID in MID and the stored password in PW for the two password actions. Both
 * actions need ParamInfo.PING_YN to be "1" and a non-empty MID, and both post a
 * "shop≌member≌password" string. An empty reply from the service means success; any other reply is
 * shown to the user as an error.
 */
namespace TortaVo.IXVELIN.Menbers{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class PassWordM : BaseForm
    {
        private Label lbMessage;
        private GroupBox gbMenber;
        private Label txtTel;
        private Label txtCard;
        private Label txtName;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private Label label4;
        private Label label5;
        private Label label2;
        private Panel panel2;
        private TextBox txtSeache;
        private Label label1;
        private Button btnSeach;
        private Panel panel1;
        private TextBox txtNewPW1;
        private Label label3;
        private Button btnCange;
        private Panel panel3;
        private TextBox txtNewPW;
        private Label label6;
        private Panel panel4;
        private TextBox txtOldPW;
        private Label label7;
        private Button button1;
        private IContainer components = null;
        /// <summary>
        /// Member ID from the last successful search. Empty means no member is selected, and both
        /// password actions stop at that check.
        /// </summary>
        private string MID = "";
        /// <summary>
        /// Password returned by the lookup. The old-password check compares against this value
        /// locally, and the service is not asked.
        /// </summary>
        private string PW = "";

        public PassWordM()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handler for the change-password button (btnCange). Checks run in order and stop at the
        /// first failure, showing a message and focusing the field concerned. The order is: member
        /// selected, all three boxes filled, new password equal to confirmation, old password equal
        /// to PW.
        /// </summary>
        private void btnSave1_Click(object sender, EventArgs e)
        {
            // Any value other than exactly "1", including null, blocks the action before any input
            // is checked.
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用此功能！");
                return;
            }
            try
            {
                string text1;
                if (this.MID == "")
                {
                    this.ShowMsg("请选择会员信息！");
                    return;
                }
                if (this.txtOldPW.Text.Trim() == "")
                {
                    this.ShowMsg("请输入会员原密码！");
                    this.txtOldPW.Focus();
                    return;
                }
                if (this.txtNewPW.Text.Trim() == "")
                {
                    this.ShowMsg("请输入会员新密码！");
                    this.txtNewPW.Focus();
                    return;
                }
                if (this.txtNewPW1.Text.Trim() == "")
                {
                    this.ShowMsg("请输入会员确认新密码！");
                    this.txtNewPW1.Focus();
                    return;
                }
                if (this.txtNewPW.Text.Trim() != this.txtNewPW1.Text.Trim())
                {
                    this.ShowMsg("会员新密码和确认密码不一致！");
                    this.txtNewPW.Select();
                    return;
                }
                // Ordinal, case-sensitive comparison of the trimmed input against the looked-up
                // password.
                if (this.txtOldPW.Text.Trim() != this.PW)
                {
                    this.ShowMsg("会员原密码不正确！");
                    this.txtOldPW.Select();
                    return;
                }
                NameValueCollection collection = new NameValueCollection();
                // Example: VPN_ID "S1", MID "42" and new password "abc" give "S1≌42≌ABC" under the
                // key var_data. The new password is upper-cased before sending.
                string text2 = ParamInfo.VPN_ID + "≌";
                text2 = (text2 + this.MID + "≌") + this.txtNewPW.Text.ToUpper();
                collection.Add("var_data", text2);
                try
                {
                    text1 = LoadingYun(collection, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/ChangeMemberPassword/0");
                    // A reply that is not blank after trimming is treated as a server-side error
                    // message, and the success message is skipped.
                    if (text1.Trim() != "")
                    {
                        MessageBox.Show(text1);
                        return;
                    }
                }
                catch (Exception exception)
                {
                    // Request failures are logged and the user is pointed to the service phone
                    // number. The outer catch only covers errors raised by earlier steps.
                    LogHelper1.WriteLine("PasswordM/btnSave1_Click:" + exception.Message);
                    MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                    return;
                }
                this.ShowMsg("会员密码修改成功！");
            }
            catch (Exception exception2)
            {
                MessageBox.Show(exception2.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Handler for button1 (恢复密码). It sets the password to "000000", the value lbMessage
        /// announces, without asking for the old password. Answering No to the confirmation does
        /// nothing.
        /// </summary>
        private void btnSave2_Click(object sender, EventArgs e)
        {
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用此功能！");
                return;
            }
            try
            {
                string text1;
                if (this.MID == "")
                {
                    this.ShowMsg("请选择会员信息！");
                    return;
                }
                if (MessageBox.Show("您确实要恢复此会员密码信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    NameValueCollection collection = new NameValueCollection();
                    string text2 = ParamInfo.VPN_ID + "≌";
                    // Example: VPN_ID "S1" and MID "42" give "S1≌42≌000000".
                    text2 = (text2 + this.MID + "≌") + "000000";
                    collection.Add("var_data", text2);
                    try
                    {
                        text1 = LoadingYun(collection, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/ChangeMemberPassword/0");
                        if (text1.Trim() != "")
                        {
                            MessageBox.Show(text1);
                            return;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogHelper1.WriteLine("PassWrodM/btnSave2_Click:" + exception.Message);
                        MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                        return;
                    }
                    this.ShowMsg("会员密码恢复成功！");
                }
            }
            catch (Exception exception2)
            {
                MessageBox.Show(exception2.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Handler for the search button. Only an exactly empty box is rejected, so whitespace or
        /// padded input is sent untrimmed as the mid parameter.
        /// </summary>
        private void btnSeach_Click(object sender, EventArgs e)
        {
            if (this.txtSeache.Text == "")
            {
                this.ShowMsg("请输入要查询的会员卡号或手机号！");
            }
            else
            {
                // MID and the display labels are cleared before the request, so a blank reply or a
                // failed request leaves no member selected.
                this.MID = "";
                this.txtName.Text = "";
                this.txtTel.Text = "";
                this.txtCard.Text = "";
                LoadingHelper.ShowLoadingScreen();
                NameValueCollection collection = new NameValueCollection();
                collection.Add("sid", ParamInfo.VPN_ID);
                collection.Add("mid", this.txtSeache.Text);
                try
                {
                    string[] textArray1;
                    string text = LoadingYun(collection, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetMenberInfoByChangePW/0");
                    if (text.Trim() != "")
                    {
                        // The loading screen is closed on every path before any message box
                        // appears.
                        LoadingHelper.CloseForm();
                        // Reply field order is ID, name, card number, phone, password. Indexes 0
                        // to 4 are read directly.
                        textArray1 = text.Split(new char[] { '≌' });
                        this.MID = textArray1[0];
                        this.txtName.Text = textArray1[1];
                        this.txtCard.Text = textArray1[2];
                        this.txtTel.Text = textArray1[3];
                        this.PW = textArray1[4];
                    }
                    else
                    {
                        LoadingHelper.CloseForm();
                        this.ShowMsg("会员信息有误！");
                    }
                }
                catch (Exception)
                {
                    LoadingHelper.CloseForm();
                    MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing managed resources, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Besides placing controls, it wires btnSeach to btnSeach_Click, btnCange
        /// to btnSave1_Click, button1 to btnSave2_Click and the form Load event to PassWordM_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMessage = new Label();
            this.gbMenber = new GroupBox();
            this.txtTel = new Label();
            this.txtCard = new Label();
            this.txtName = new Label();
            this.groupBox3 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.groupBox1 = new GroupBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label2 = new Label();
            this.panel2 = new Panel();
            this.txtSeache = new TextBox();
            this.label1 = new Label();
            this.btnSeach = new Button();
            this.panel1 = new Panel();
            this.txtNewPW1 = new TextBox();
            this.label3 = new Label();
            this.btnCange = new Button();
            this.panel3 = new Panel();
            this.txtNewPW = new TextBox();
            this.label6 = new Label();
            this.panel4 = new Panel();
            this.txtOldPW = new TextBox();
            this.label7 = new Label();
            this.button1 = new Button();
            this.gbMenber.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            base.SuspendLayout();
            this.lbMessage.ForeColor = Color.Red;
            this.lbMessage.Location = new Point(0x1e8, 0xcf);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new Size(0x87, 0x2b);
            this.lbMessage.TabIndex = 0xa2;
            this.lbMessage.Text = "恢复后的密码为 000000";
            this.lbMessage.TextAlign = ContentAlignment.MiddleLeft;
            this.gbMenber.Controls.Add(this.txtTel);
            this.gbMenber.Controls.Add(this.txtCard);
            this.gbMenber.Controls.Add(this.txtName);
            this.gbMenber.Controls.Add(this.groupBox3);
            this.gbMenber.Controls.Add(this.groupBox2);
            this.gbMenber.Controls.Add(this.groupBox1);
            this.gbMenber.Controls.Add(this.label4);
            this.gbMenber.Controls.Add(this.label5);
            this.gbMenber.Controls.Add(this.label2);
            this.gbMenber.Controls.Add(this.panel2);
            this.gbMenber.Controls.Add(this.label1);
            this.gbMenber.Controls.Add(this.btnSeach);
            this.gbMenber.Location = new Point(1, 8);
            this.gbMenber.Name = "gbMenber";
            this.gbMenber.Size = new Size(0x2e8, 0x73);
            this.gbMenber.TabIndex = 0xa3;
            this.gbMenber.TabStop = false;
            this.gbMenber.Text = "会员信息";
            this.txtTel.AutoSize = true;
            this.txtTel.ForeColor = SystemColors.HotTrack;
            this.txtTel.Location = new Point(0x232, 0x4f);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new Size(0, 0xc);
            this.txtTel.TabIndex = 0xd1;
            this.txtCard.AutoSize = true;
            this.txtCard.ForeColor = SystemColors.HotTrack;
            this.txtCard.Location = new Point(0x123, 0x4f);
            this.txtCard.Name = "txtCard";
            this.txtCard.Size = new Size(0, 0xc);
            this.txtCard.TabIndex = 0xd1;
            this.txtName.AutoSize = true;
            this.txtName.ForeColor = SystemColors.HotTrack;
            this.txtName.Location = new Point(0x43, 80);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(0, 0xc);
            this.txtName.TabIndex = 0xd0;
            this.groupBox3.BackColor = SystemColors.HotTrack;
            this.groupBox3.Location = new Point(0x125, 0x63);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(170, 1);
            this.groupBox3.TabIndex = 0xcf;
            this.groupBox3.TabStop = false;
            this.groupBox2.BackColor = SystemColors.HotTrack;
            this.groupBox2.Location = new Point(0x234, 0x63);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(170, 1);
            this.groupBox2.TabIndex = 0xce;
            this.groupBox2.TabStop = false;
            this.groupBox1.BackColor = SystemColors.HotTrack;
            this.groupBox1.Location = new Point(0x45, 0x63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x77, 1);
            this.groupBox1.TabIndex = 0xcd;
            this.groupBox1.TabStop = false;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0x1f5, 0x4f);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x41, 12);
            this.label4.TabIndex = 0xce;
            this.label4.Text = "手机号码：";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0xe9, 80);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x41, 12);
            this.label5.TabIndex = 0xcc;
            this.label5.Text = "会员卡号：";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 0x4f);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x41, 12);
            this.label2.TabIndex = 0xca;
            this.label2.Text = "会员姓名：";
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.txtSeache);
            this.panel2.Location = new Point(0x1b9, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0xab, 0x25);
            this.panel2.TabIndex = 0xc9;
            this.txtSeache.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtSeache.BorderStyle = BorderStyle.None;
            this.txtSeache.Location = new Point(2, 10);
            this.txtSeache.Name = "txtSeache";
            this.txtSeache.Size = new Size(0xa8, 14);
            this.txtSeache.TabIndex = 0xc5;
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x148, 0x21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x6b, 12);
            this.label1.TabIndex = 200;
            this.label1.Text = "会员卡号/手机号：";
            this.btnSeach.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSeach.BackColor = Color.FromArgb(0xc0, 0xff, 0xc0);
            this.btnSeach.FlatAppearance.BorderColor = Color.LightSteelBlue;
            this.btnSeach.FlatStyle = FlatStyle.Flat;
            this.btnSeach.ForeColor = SystemColors.Highlight;
            this.btnSeach.Location = new Point(628, 20);
            this.btnSeach.Name = "btnSeach";
            this.btnSeach.Size = new Size(0x67, 0x25);
            this.btnSeach.TabIndex = 0xc7;
            this.btnSeach.Text = "查询会员";
            this.btnSeach.UseVisualStyleBackColor = false;
            this.btnSeach.Click += new EventHandler(this.btnSeach_Click);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.txtNewPW1);
            this.panel1.Location = new Point(0x1fa, 148);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(110, 0x25);
            this.panel1.TabIndex = 0xcf;
            this.txtNewPW1.BorderStyle = BorderStyle.None;
            this.txtNewPW1.Location = new Point(2, 10);
            this.txtNewPW1.Name = "txtNewPW1";
            this.txtNewPW1.PasswordChar = '*';
            this.txtNewPW1.Size = new Size(0x69, 14);
            this.txtNewPW1.TabIndex = 0xc5;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x1ad, 160);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x4d, 12);
            this.label3.TabIndex = 0xce;
            this.label3.Text = "确认新密码：";
            this.btnCange.BackColor = Color.FromArgb(0xc0, 0xff, 0xc0);
            this.btnCange.FlatAppearance.BorderColor = Color.LightSteelBlue;
            this.btnCange.FlatStyle = FlatStyle.Flat;
            this.btnCange.ForeColor = SystemColors.Highlight;
            this.btnCange.Location = new Point(0x275, 148);
            this.btnCange.Name = "btnCange";
            this.btnCange.Size = new Size(0x67, 0x25);
            this.btnCange.TabIndex = 205;
            this.btnCange.Text = "修改密码";
            this.btnCange.UseVisualStyleBackColor = false;
            this.btnCange.Click += new EventHandler(this.btnSave1_Click);
            this.panel3.BorderStyle = BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.txtNewPW);
            this.panel3.Location = new Point(0x129, 148);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(110, 0x25);
            this.panel3.TabIndex = 0xd1;
            this.txtNewPW.BorderStyle = BorderStyle.None;
            this.txtNewPW.Location = new Point(2, 10);
            this.txtNewPW.Name = "txtNewPW";
            this.txtNewPW.PasswordChar = '*';
            this.txtNewPW.Size = new Size(0x69, 14);
            this.txtNewPW.TabIndex = 0xc5;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0xdd, 160);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x4d, 12);
            this.label6.TabIndex = 0xd0;
            this.label6.Text = "会员新密码：";
            this.panel4.BorderStyle = BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.txtOldPW);
            this.panel4.Location = new Point(0x58, 148);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(110, 0x25);
            this.panel4.TabIndex = 0xd3;
            this.txtOldPW.BorderStyle = BorderStyle.None;
            this.txtOldPW.Location = new Point(2, 10);
            this.txtOldPW.Name = "txtOldPW";
            this.txtOldPW.PasswordChar = '*';
            this.txtOldPW.Size = new Size(0x69, 14);
            this.txtOldPW.TabIndex = 0xc5;
            this.label7.AutoSize = true;
            this.label7.Location = new Point(12, 160);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x4d, 12);
            this.label7.TabIndex = 0xd2;
            this.label7.Text = "会员原密码：";
            this.button1.BackColor = Color.FromArgb(0xc0, 0xff, 0xc0);
            this.button1.FlatAppearance.BorderColor = Color.LightSteelBlue;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = SystemColors.Highlight;
            this.button1.Location = new Point(0x275, 210);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x67, 0x25);
            this.button1.TabIndex = 0xd4;
            this.button1.Text = "恢复密码";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.btnSave2_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.White;
            base.ClientSize = new Size(0x2f3, 0x10b);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.panel4);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.panel3);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.btnCange);
            base.Controls.Add(this.gbMenber);
            base.Controls.Add(this.lbMessage);
            base.Name = "PassWordM";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PassWordM";
            base.Load += new EventHandler(this.PassWordM_Load);
            this.gbMenber.ResumeLayout(false);
            this.gbMenber.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Nothing is prepared at load. All member state comes from a search.
        /// </summary>
        private void PassWordM_Load(object sender, EventArgs e)
        {
        }
    }
}
