namespace TortaVo.IXVELIN.Menbers
{
    partial class CardMoneyM
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.gbMenber = new System.Windows.Forms.GroupBox();
            this.txtAmount = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.Label();
            this.txtCard = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtSeache = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSeach = new System.Windows.Forms.Button();
            this.lbMoney = new System.Windows.Forms.Label();
            this.txtMoney1 = new System.Windows.Forms.TextBox();
            this.btnCange = new System.Windows.Forms.Button();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rdo1 = new System.Windows.Forms.RadioButton();
            this.rdo2 = new System.Windows.Forms.RadioButton();
            this.lbPW = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtPW = new System.Windows.Forms.TextBox();
            this.chkPrint = new System.Windows.Forms.CheckBox();
            this.gbMenber.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMenber
            // 
            this.gbMenber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbMenber.Controls.Add(this.txtAmount);
            this.gbMenber.Controls.Add(this.groupBox4);
            this.gbMenber.Controls.Add(this.label7);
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
            this.gbMenber.Location = new System.Drawing.Point(2, 1);
            this.gbMenber.Name = "gbMenber";
            this.gbMenber.Size = new System.Drawing.Size(843, 115);
            this.gbMenber.TabIndex = 207;
            this.gbMenber.TabStop = false;
            this.gbMenber.Text = "会员信息";
            // 
            // txtAmount
            // 
            this.txtAmount.AutoSize = true;
            this.txtAmount.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtAmount.Location = new System.Drawing.Point(717, 80);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(0, 12);
            this.txtAmount.TabIndex = 212;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.SystemColors.HotTrack;
            this.groupBox4.Location = new System.Drawing.Point(719, 99);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(90, 1);
            this.groupBox4.TabIndex = 211;
            this.groupBox4.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(660, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 210;
            this.label7.Text = "账户余额：";
            // 
            // txtTel
            // 
            this.txtTel.AutoSize = true;
            this.txtTel.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtTel.Location = new System.Drawing.Point(473, 79);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(0, 12);
            this.txtTel.TabIndex = 209;
            // 
            // txtCard
            // 
            this.txtCard.AutoSize = true;
            this.txtCard.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtCard.Location = new System.Drawing.Point(237, 79);
            this.txtCard.Name = "txtCard";
            this.txtCard.Size = new System.Drawing.Size(0, 12);
            this.txtCard.TabIndex = 209;
            // 
            // txtName
            // 
            this.txtName.AutoSize = true;
            this.txtName.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtName.Location = new System.Drawing.Point(67, 80);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(0, 12);
            this.txtName.TabIndex = 208;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.SystemColors.HotTrack;
            this.groupBox3.Location = new System.Drawing.Point(239, 99);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(150, 1);
            this.groupBox3.TabIndex = 207;
            this.groupBox3.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.HotTrack;
            this.groupBox2.Location = new System.Drawing.Point(475, 99);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(150, 1);
            this.groupBox2.TabIndex = 206;
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.HotTrack;
            this.groupBox1.Location = new System.Drawing.Point(69, 99);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(90, 1);
            this.groupBox1.TabIndex = 205;
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(412, 79);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 206;
            this.label4.Text = "手机号码：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(179, 80);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 204;
            this.label5.Text = "会员卡号：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 202;
            this.label2.Text = "会员姓名：";
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.txtSeache);
            this.panel2.Location = new System.Drawing.Point(543, 17);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(171, 37);
            this.panel2.TabIndex = 201;
            // 
            // txtSeache
            // 
            this.txtSeache.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtSeache.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSeache.Location = new System.Drawing.Point(2, 10);
            this.txtSeache.Name = "txtSeache";
            this.txtSeache.Size = new System.Drawing.Size(168, 14);
            this.txtSeache.TabIndex = 197;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(430, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 12);
            this.label1.TabIndex = 200;
            this.label1.Text = "会员卡号/手机号：";
            // 
            // btnSeach
            // 
            this.btnSeach.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSeach.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.btnSeach.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnSeach.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSeach.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnSeach.Location = new System.Drawing.Point(730, 17);
            this.btnSeach.Name = "btnSeach";
            this.btnSeach.Size = new System.Drawing.Size(103, 37);
            this.btnSeach.TabIndex = 199;
            this.btnSeach.Text = "查询会员";
            this.btnSeach.UseVisualStyleBackColor = false;
            this.btnSeach.Click += new System.EventHandler(this.btnSeach_Click);
            // 
            // lbMoney
            // 
            this.lbMoney.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lbMoney.AutoSize = true;
            this.lbMoney.Location = new System.Drawing.Point(265, 155);
            this.lbMoney.Name = "lbMoney";
            this.lbMoney.Size = new System.Drawing.Size(65, 12);
            this.lbMoney.TabIndex = 209;
            this.lbMoney.Text = "存款金额：";
            // 
            // txtMoney1
            // 
            this.txtMoney1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMoney1.Location = new System.Drawing.Point(2, 10);
            this.txtMoney1.Name = "txtMoney1";
            this.txtMoney1.Size = new System.Drawing.Size(134, 14);
            this.txtMoney1.TabIndex = 197;
            // 
            // btnCange
            // 
            this.btnCange.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCange.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.btnCange.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnCange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCange.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnCange.Location = new System.Drawing.Point(732, 143);
            this.btnCange.Name = "btnCange";
            this.btnCange.Size = new System.Drawing.Size(103, 37);
            this.btnCange.TabIndex = 208;
            this.btnCange.Text = "确认存款";
            this.btnCange.UseVisualStyleBackColor = false;
            this.btnCange.Click += new System.EventHandler(this.btnCange_Click);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(841, 339);
            this.webBrowser1.TabIndex = 205;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.txtMoney1);
            this.panel1.Location = new System.Drawing.Point(333, 143);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(140, 37);
            this.panel1.TabIndex = 210;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.webBrowser1);
            this.panel3.Location = new System.Drawing.Point(2, 192);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(843, 341);
            this.panel3.TabIndex = 211;
            // 
            // rdo1
            // 
            this.rdo1.AutoSize = true;
            this.rdo1.Checked = true;
            this.rdo1.Location = new System.Drawing.Point(130, 151);
            this.rdo1.Name = "rdo1";
            this.rdo1.Size = new System.Drawing.Size(47, 16);
            this.rdo1.TabIndex = 212;
            this.rdo1.TabStop = true;
            this.rdo1.Text = "存款";
            this.rdo1.UseVisualStyleBackColor = true;
            this.rdo1.CheckedChanged += new System.EventHandler(this.rdo1_CheckedChanged);
            // 
            // rdo2
            // 
            this.rdo2.AutoSize = true;
            this.rdo2.Location = new System.Drawing.Point(183, 152);
            this.rdo2.Name = "rdo2";
            this.rdo2.Size = new System.Drawing.Size(47, 16);
            this.rdo2.TabIndex = 213;
            this.rdo2.Text = "取款";
            this.rdo2.UseVisualStyleBackColor = true;
            this.rdo2.CheckedChanged += new System.EventHandler(this.rdo1_CheckedChanged);
            // 
            // lbPW
            // 
            this.lbPW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lbPW.AutoSize = true;
            this.lbPW.Location = new System.Drawing.Point(508, 155);
            this.lbPW.Name = "lbPW";
            this.lbPW.Size = new System.Drawing.Size(65, 12);
            this.lbPW.TabIndex = 214;
            this.lbPW.Text = "赠送金额：";
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.txtPW);
            this.panel4.Location = new System.Drawing.Point(576, 143);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(140, 37);
            this.panel4.TabIndex = 215;
            // 
            // txtPW
            // 
            this.txtPW.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPW.Location = new System.Drawing.Point(2, 10);
            this.txtPW.Name = "txtPW";
            this.txtPW.Size = new System.Drawing.Size(134, 14);
            this.txtPW.TabIndex = 197;
            // 
            // chkPrint
            // 
            this.chkPrint.AutoSize = true;
            this.chkPrint.Checked = true;
            this.chkPrint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPrint.Location = new System.Drawing.Point(14, 151);
            this.chkPrint.Name = "chkPrint";
            this.chkPrint.Size = new System.Drawing.Size(72, 16);
            this.chkPrint.TabIndex = 216;
            this.chkPrint.Text = "打印凭证";
            this.chkPrint.UseVisualStyleBackColor = true;
            // 
            // CardMoneyM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(847, 534);
            this.Controls.Add(this.chkPrint);
            this.Controls.Add(this.lbPW);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.rdo2);
            this.Controls.Add(this.rdo1);
            this.Controls.Add(this.gbMenber);
            this.Controls.Add(this.lbMoney);
            this.Controls.Add(this.btnCange);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Name = "CardMoneyM";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "会员存取款管理";
            this.Load += new System.EventHandler(this.CardMoneyM_Load);
            this.gbMenber.ResumeLayout(false);
            this.gbMenber.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox gbMenber;
        private System.Windows.Forms.Label txtTel;
        private System.Windows.Forms.Label txtCard;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtSeache;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSeach;
        private System.Windows.Forms.Label lbMoney;
        private System.Windows.Forms.TextBox txtMoney1;
        private System.Windows.Forms.Button btnCange;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label txtAmount;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rdo1;
        private System.Windows.Forms.RadioButton rdo2;
        private System.Windows.Forms.Label lbPW;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txtPW;
        private System.Windows.Forms.CheckBox chkPrint;
    }
}
