namespace TortaVo.IXVELIN.Menbers
{
    partial class MenberTypeS
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenberTypeS));
            this.lbDefaultPoint = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbName0 = new System.Windows.Forms.Label();
            this.lbIsPoint = new System.Windows.Forms.Label();
            this.lbIsDiscount = new System.Windows.Forms.Label();
            this.txtDefaultPoint = new TortaVo.Common.Controls.NumTextBox();
            this.cmbIsDiscount = new System.Windows.Forms.ComboBox();
            this.btnIsDiscount = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.txtPoint = new System.Windows.Forms.NumericUpDown();
            this.cmbDefault = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnArea = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.ErjiFenxiao = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.YijiFenxiao = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnFanwei = new System.Windows.Forms.LinkLabel();
            this.cmbSMS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.lbSMS = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErjiFenxiao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YijiFenxiao)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDefaultPoint
            // 
            this.lbDefaultPoint.Location = new System.Drawing.Point(-2, 38);
            this.lbDefaultPoint.Name = "lbDefaultPoint";
            this.lbDefaultPoint.Size = new System.Drawing.Size(145, 15);
            this.lbDefaultPoint.TabIndex = 22;
            this.lbDefaultPoint.Text = "加盟会员赠送积分";
            this.lbDefaultPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName0
            // 
            this.txtName0.Location = new System.Drawing.Point(149, 9);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(173, 21);
            this.txtName0.TabIndex = 20;
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(-2, 15);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(145, 15);
            this.lbName0.TabIndex = 18;
            this.lbName0.Text = "会员类型名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbIsPoint
            // 
            this.lbIsPoint.Location = new System.Drawing.Point(-2, 67);
            this.lbIsPoint.Name = "lbIsPoint";
            this.lbIsPoint.Size = new System.Drawing.Size(145, 15);
            this.lbIsPoint.TabIndex = 24;
            this.lbIsPoint.Text = "消费本人返积分比例";
            this.lbIsPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbIsDiscount
            // 
            this.lbIsDiscount.Location = new System.Drawing.Point(-2, 150);
            this.lbIsDiscount.Name = "lbIsDiscount";
            this.lbIsDiscount.Size = new System.Drawing.Size(145, 15);
            this.lbIsDiscount.TabIndex = 25;
            this.lbIsDiscount.Text = "打折方案选择";
            this.lbIsDiscount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefaultPoint
            // 
            this.txtDefaultPoint.Location = new System.Drawing.Point(149, 36);
            this.txtDefaultPoint.Name = "txtDefaultPoint";
            this.txtDefaultPoint.Size = new System.Drawing.Size(172, 21);
            this.txtDefaultPoint.TabIndex = 27;
            // 
            // cmbIsDiscount
            // 
            this.cmbIsDiscount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsDiscount.FormattingEnabled = true;
            this.cmbIsDiscount.Location = new System.Drawing.Point(149, 144);
            this.cmbIsDiscount.Name = "cmbIsDiscount";
            this.cmbIsDiscount.Size = new System.Drawing.Size(172, 20);
            this.cmbIsDiscount.TabIndex = 28;
            // 
            // btnIsDiscount
            // 
            this.btnIsDiscount.BackColor = System.Drawing.Color.Transparent;
            this.btnIsDiscount.BackgroundImage = global::TortaVo.Properties.Resources.subAdd0;
            this.btnIsDiscount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnIsDiscount.FlatAppearance.BorderSize = 0;
            this.btnIsDiscount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnIsDiscount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnIsDiscount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnIsDiscount.Location = new System.Drawing.Point(328, 148);
            this.btnIsDiscount.Name = "btnIsDiscount";
            this.btnIsDiscount.Size = new System.Drawing.Size(15, 15);
            this.btnIsDiscount.TabIndex = 111;
            this.btnIsDiscount.UseVisualStyleBackColor = false;
            this.btnIsDiscount.Click += new System.EventHandler(this.btnIsDiscount_Click);
            this.btnIsDiscount.MouseLeave += new System.EventHandler(this.btnIsDiscount_MouseLeave);
            this.btnIsDiscount.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnIsDiscount_MouseMove);
            this.btnIsDiscount.Enter += new System.EventHandler(this.btnIsDiscount_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(331, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(14, 14);
            this.label2.TabIndex = 112;
            this.label2.Text = "*";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(236, 263);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(85, 29);
            this.btnSave.TabIndex = 114;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtPoint
            // 
            this.txtPoint.DecimalPlaces = 2;
            this.txtPoint.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.txtPoint.Location = new System.Drawing.Point(149, 63);
            this.txtPoint.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtPoint.Name = "txtPoint";
            this.txtPoint.Size = new System.Drawing.Size(173, 21);
            this.txtPoint.TabIndex = 115;
            this.txtPoint.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbDefault
            // 
            this.cmbDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefault.FormattingEnabled = true;
            this.cmbDefault.Items.AddRange(new object[] {
            "否",
            "是"});
            this.cmbDefault.Location = new System.Drawing.Point(149, 170);
            this.cmbDefault.Name = "cmbDefault";
            this.cmbDefault.Size = new System.Drawing.Size(172, 20);
            this.cmbDefault.TabIndex = 117;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(-2, 175);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(145, 15);
            this.label3.TabIndex = 116;
            this.label3.Text = "是否默认类型";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnArea
            // 
            this.btnArea.BackColor = System.Drawing.Color.Transparent;
            this.btnArea.BackgroundImage = global::TortaVo.Properties.Resources.wenhao;
            this.btnArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnArea.FlatAppearance.BorderSize = 0;
            this.btnArea.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnArea.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArea.Location = new System.Drawing.Point(329, 172);
            this.btnArea.Name = "btnArea";
            this.btnArea.Size = new System.Drawing.Size(15, 15);
            this.btnArea.TabIndex = 118;
            this.btnArea.Tag = "默认类型";
            this.toolTip1.SetToolTip(this.btnArea, "给不是本店注册的连锁店会员默认绑定会员类型");
            this.btnArea.UseVisualStyleBackColor = false;
            // 
            // toolTip1
            // 
            this.toolTip1.ForeColor = System.Drawing.Color.Teal;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipTitle = "会员类型管理";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.BackgroundImage = global::TortaVo.Properties.Resources.wenhao;
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(330, 198);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(15, 15);
            this.button1.TabIndex = 127;
            this.button1.Tag = "发送短信";
            this.toolTip1.SetToolTip(this.button1, "会员每次消费后通过短信发送会员卡余额和积分余额，会员生日祝福等信息");
            this.button1.UseVisualStyleBackColor = false;
            // 
            // ErjiFenxiao
            // 
            this.ErjiFenxiao.DecimalPlaces = 2;
            this.ErjiFenxiao.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.ErjiFenxiao.Location = new System.Drawing.Point(149, 90);
            this.ErjiFenxiao.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ErjiFenxiao.Name = "ErjiFenxiao";
            this.ErjiFenxiao.Size = new System.Drawing.Size(173, 21);
            this.ErjiFenxiao.TabIndex = 120;
            this.ErjiFenxiao.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(-2, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(145, 15);
            this.label4.TabIndex = 119;
            this.label4.Text = "二级会员返积分比例";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // YijiFenxiao
            // 
            this.YijiFenxiao.DecimalPlaces = 2;
            this.YijiFenxiao.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.YijiFenxiao.Location = new System.Drawing.Point(149, 117);
            this.YijiFenxiao.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.YijiFenxiao.Name = "YijiFenxiao";
            this.YijiFenxiao.Size = new System.Drawing.Size(173, 21);
            this.YijiFenxiao.TabIndex = 122;
            this.YijiFenxiao.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(-2, 121);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(145, 15);
            this.label5.TabIndex = 121;
            this.label5.Text = "一级会员返积分比例";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(328, 95);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(101, 12);
            this.linkLabel1.TabIndex = 123;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "三级分销是什么？";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnFanwei
            // 
            this.btnFanwei.AutoSize = true;
            this.btnFanwei.Location = new System.Drawing.Point(332, 70);
            this.btnFanwei.Name = "btnFanwei";
            this.btnFanwei.Size = new System.Drawing.Size(89, 12);
            this.btnFanwei.TabIndex = 124;
            this.btnFanwei.TabStop = true;
            this.btnFanwei.Text = "设定返积分范围";
            this.btnFanwei.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnFanwei_LinkClicked);
            // 
            // cmbSMS
            // 
            this.cmbSMS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSMS.FormattingEnabled = true;
            this.cmbSMS.Items.AddRange(new object[] {
            "不发送短信",
            "发送短信"});
            this.cmbSMS.Location = new System.Drawing.Point(150, 196);
            this.cmbSMS.Name = "cmbSMS";
            this.cmbSMS.Size = new System.Drawing.Size(172, 20);
            this.cmbSMS.TabIndex = 126;
            this.cmbSMS.SelectedIndexChanged += new System.EventHandler(this.cmbSMS_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(-1, 201);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 15);
            this.label1.TabIndex = 125;
            this.label1.Text = "是否给会员发送短信";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(326, 225);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(53, 12);
            this.linkLabel2.TabIndex = 183;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "购买短信";
            this.linkLabel2.Visible = false;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // lbSMS
            // 
            this.lbSMS.AutoSize = true;
            this.lbSMS.ForeColor = System.Drawing.Color.Red;
            this.lbSMS.Location = new System.Drawing.Point(147, 225);
            this.lbSMS.Name = "lbSMS";
            this.lbSMS.Size = new System.Drawing.Size(131, 12);
            this.lbSMS.TabIndex = 182;
            this.lbSMS.Text = "可发送的短信个数 0 个";
            this.lbSMS.Visible = false;
            // 
            // MenberTypeS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 304);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.lbSMS);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmbSMS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnFanwei);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.YijiFenxiao);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ErjiFenxiao);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnArea);
            this.Controls.Add(this.cmbDefault);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPoint);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnIsDiscount);
            this.Controls.Add(this.cmbIsDiscount);
            this.Controls.Add(this.txtDefaultPoint);
            this.Controls.Add(this.lbIsDiscount);
            this.Controls.Add(this.lbIsPoint);
            this.Controls.Add(this.lbDefaultPoint);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbName0);
            this.Name = "MenberTypeS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "会员类型管理";
            this.Load += new System.EventHandler(this.MenberTypeS_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErjiFenxiao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YijiFenxiao)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
