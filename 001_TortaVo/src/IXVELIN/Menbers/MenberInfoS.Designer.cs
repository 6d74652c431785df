namespace TortaVo.IXVELIN.Menbers
{
    partial class MenberInfoS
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenberInfoS));
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.cmbIsUse = new System.Windows.Forms.ComboBox();
            this.txtphone = new System.Windows.Forms.TextBox();
            this.dtpBirthday = new System.Windows.Forms.DateTimePicker();
            this.cmbSex = new System.Windows.Forms.ComboBox();
            this.cmbMenberType = new System.Windows.Forms.ComboBox();
            this.txtCardID = new System.Windows.Forms.TextBox();
            this.txtMenberID = new System.Windows.Forms.Label();
            this.lbIsUse = new System.Windows.Forms.Label();
            this.lbphone = new System.Windows.Forms.Label();
            this.lbBirthday = new System.Windows.Forms.Label();
            this.lbSex = new System.Windows.Forms.Label();
            this.lbMenberTypeID = new System.Windows.Forms.Label();
            this.lbMenberID = new System.Windows.Forms.Label();
            this.lbCardID = new System.Windows.Forms.Label();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbName1 = new System.Windows.Forms.Label();
            this.lbName0 = new System.Windows.Forms.Label();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.lbMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkEndDate
            // 
            this.chkEndDate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEndDate.Location = new System.Drawing.Point(1, 226);
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.Size = new System.Drawing.Size(145, 15);
            this.chkEndDate.TabIndex = 9;
            this.chkEndDate.Text = "有效期至";
            this.chkEndDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEndDate.UseVisualStyleBackColor = true;
            this.chkEndDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chkEndDate_KeyPress);
            this.chkEndDate.CheckedChanged += new System.EventHandler(this.chkEndDate_CheckedChanged);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Location = new System.Drawing.Point(152, 220);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(172, 21);
            this.dtpEndDate.TabIndex = 10;
            this.dtpEndDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dtpEndDate_KeyPress);
            // 
            // cmbIsUse
            // 
            this.cmbIsUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsUse.FormattingEnabled = true;
            this.cmbIsUse.Location = new System.Drawing.Point(152, 191);
            this.cmbIsUse.Name = "cmbIsUse";
            this.cmbIsUse.Size = new System.Drawing.Size(172, 20);
            this.cmbIsUse.TabIndex = 8;
            this.cmbIsUse.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbIsUse_KeyPress);
            // 
            // txtphone
            // 
            this.txtphone.Location = new System.Drawing.Point(152, 39);
            this.txtphone.Name = "txtphone";
            this.txtphone.Size = new System.Drawing.Size(172, 21);
            this.txtphone.TabIndex = 7;
            this.txtphone.TextChanged += new System.EventHandler(this.txtphone_TextChanged);
            this.txtphone.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtphone_KeyPress);
            // 
            // dtpBirthday
            // 
            this.dtpBirthday.Location = new System.Drawing.Point(152, 162);
            this.dtpBirthday.Name = "dtpBirthday";
            this.dtpBirthday.Size = new System.Drawing.Size(172, 21);
            this.dtpBirthday.TabIndex = 6;
            this.dtpBirthday.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dtpBirthday_KeyPress);
            // 
            // cmbSex
            // 
            this.cmbSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSex.FormattingEnabled = true;
            this.cmbSex.Location = new System.Drawing.Point(152, 133);
            this.cmbSex.Name = "cmbSex";
            this.cmbSex.Size = new System.Drawing.Size(172, 20);
            this.cmbSex.TabIndex = 5;
            this.cmbSex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSex_KeyPress);
            // 
            // cmbMenberType
            // 
            this.cmbMenberType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMenberType.FormattingEnabled = true;
            this.cmbMenberType.Location = new System.Drawing.Point(152, 103);
            this.cmbMenberType.Name = "cmbMenberType";
            this.cmbMenberType.Size = new System.Drawing.Size(172, 20);
            this.cmbMenberType.TabIndex = 4;
            this.cmbMenberType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbMenberType_KeyPress);
            // 
            // txtCardID
            // 
            this.txtCardID.Location = new System.Drawing.Point(152, 72);
            this.txtCardID.Name = "txtCardID";
            this.txtCardID.Size = new System.Drawing.Size(172, 21);
            this.txtCardID.TabIndex = 3;
            this.txtCardID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCardID_KeyPress);
            // 
            // txtMenberID
            // 
            this.txtMenberID.BackColor = System.Drawing.Color.White;
            this.txtMenberID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMenberID.Location = new System.Drawing.Point(338, 18);
            this.txtMenberID.Name = "txtMenberID";
            this.txtMenberID.Size = new System.Drawing.Size(10, 21);
            this.txtMenberID.TabIndex = 81;
            this.txtMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtMenberID.Visible = false;
            // 
            // lbIsUse
            // 
            this.lbIsUse.Location = new System.Drawing.Point(1, 196);
            this.lbIsUse.Name = "lbIsUse";
            this.lbIsUse.Size = new System.Drawing.Size(145, 15);
            this.lbIsUse.TabIndex = 80;
            this.lbIsUse.Text = "当前状态";
            this.lbIsUse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbphone
            // 
            this.lbphone.Location = new System.Drawing.Point(1, 45);
            this.lbphone.Name = "lbphone";
            this.lbphone.Size = new System.Drawing.Size(145, 15);
            this.lbphone.TabIndex = 79;
            this.lbphone.Text = "手机号码";
            this.lbphone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbBirthday
            // 
            this.lbBirthday.Location = new System.Drawing.Point(1, 168);
            this.lbBirthday.Name = "lbBirthday";
            this.lbBirthday.Size = new System.Drawing.Size(145, 15);
            this.lbBirthday.TabIndex = 78;
            this.lbBirthday.Text = "生日";
            this.lbBirthday.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbSex
            // 
            this.lbSex.Location = new System.Drawing.Point(1, 138);
            this.lbSex.Name = "lbSex";
            this.lbSex.Size = new System.Drawing.Size(145, 15);
            this.lbSex.TabIndex = 77;
            this.lbSex.Text = "性别";
            this.lbSex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbMenberTypeID
            // 
            this.lbMenberTypeID.Location = new System.Drawing.Point(1, 108);
            this.lbMenberTypeID.Name = "lbMenberTypeID";
            this.lbMenberTypeID.Size = new System.Drawing.Size(145, 15);
            this.lbMenberTypeID.TabIndex = 76;
            this.lbMenberTypeID.Text = "会员类型";
            this.lbMenberTypeID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbMenberID
            // 
            this.lbMenberID.Location = new System.Drawing.Point(343, 18);
            this.lbMenberID.Name = "lbMenberID";
            this.lbMenberID.Size = new System.Drawing.Size(10, 15);
            this.lbMenberID.TabIndex = 75;
            this.lbMenberID.Text = "会员编号";
            this.lbMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbMenberID.Visible = false;
            // 
            // lbCardID
            // 
            this.lbCardID.Location = new System.Drawing.Point(1, 78);
            this.lbCardID.Name = "lbCardID";
            this.lbCardID.Size = new System.Drawing.Size(145, 15);
            this.lbCardID.TabIndex = 73;
            this.lbCardID.Text = "会员卡号";
            this.lbCardID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName1
            // 
            this.txtName1.Location = new System.Drawing.Point(338, 12);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(10, 21);
            this.txtName1.TabIndex = 2;
            this.txtName1.Visible = false;
            this.txtName1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName1_KeyPress);
            // 
            // txtName0
            // 
            this.txtName0.Location = new System.Drawing.Point(152, 12);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(172, 21);
            this.txtName0.TabIndex = 1;
            this.txtName0.TextChanged += new System.EventHandler(this.txtName0_TextChanged);
            this.txtName0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName0_KeyPress);
            // 
            // lbName1
            // 
            this.lbName1.Location = new System.Drawing.Point(343, 74);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(10, 15);
            this.lbName1.TabIndex = 70;
            this.lbName1.Text = "会员名称(外)";
            this.lbName1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName1.Visible = false;
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(1, 18);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(145, 15);
            this.lbName0.TabIndex = 69;
            this.lbName0.Text = "会员名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.btnSave.Location = new System.Drawing.Point(237, 264);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // linkLabel2
            // 
            this.linkLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel2.Location = new System.Drawing.Point(12, 294);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(31, 12);
            this.linkLabel2.TabIndex = 83;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "马上升级";
            this.linkLabel2.Visible = false;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // lbMsg
            // 
            this.lbMsg.AutoSize = true;
            this.lbMsg.Font = new System.Drawing.Font("宋体", 10F);
            this.lbMsg.ForeColor = System.Drawing.Color.Red;
            this.lbMsg.Location = new System.Drawing.Point(11, 271);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(49, 14);
            this.lbMsg.TabIndex = 82;
            this.lbMsg.Text = "label2";
            this.lbMsg.Visible = false;
            // 
            // MenberInfoS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 319);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkEndDate);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.cmbIsUse);
            this.Controls.Add(this.txtphone);
            this.Controls.Add(this.dtpBirthday);
            this.Controls.Add(this.cmbSex);
            this.Controls.Add(this.cmbMenberType);
            this.Controls.Add(this.txtCardID);
            this.Controls.Add(this.txtMenberID);
            this.Controls.Add(this.lbIsUse);
            this.Controls.Add(this.lbphone);
            this.Controls.Add(this.lbBirthday);
            this.Controls.Add(this.lbSex);
            this.Controls.Add(this.lbMenberTypeID);
            this.Controls.Add(this.lbMenberID);
            this.Controls.Add(this.lbCardID);
            this.Controls.Add(this.txtName1);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbName1);
            this.Controls.Add(this.lbName0);
            this.Name = "MenberInfoS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "会员信息管理";
            this.Load += new System.EventHandler(this.MenberInfoS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkEndDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.ComboBox cmbIsUse;
        private System.Windows.Forms.TextBox txtphone;
        private System.Windows.Forms.DateTimePicker dtpBirthday;
        private System.Windows.Forms.ComboBox cmbSex;
        private System.Windows.Forms.ComboBox cmbMenberType;
        private System.Windows.Forms.TextBox txtCardID;
        private System.Windows.Forms.Label txtMenberID;
        private System.Windows.Forms.Label lbIsUse;
        private System.Windows.Forms.Label lbphone;
        private System.Windows.Forms.Label lbBirthday;
        private System.Windows.Forms.Label lbSex;
        private System.Windows.Forms.Label lbMenberTypeID;
        private System.Windows.Forms.Label lbMenberID;
        private System.Windows.Forms.Label lbCardID;
        private System.Windows.Forms.TextBox txtName1;
        private System.Windows.Forms.TextBox txtName0;
        private System.Windows.Forms.Label lbName1;
        private System.Windows.Forms.Label lbName0;
        private TortaVo.Common.Controls.ImageButton btnSave;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label lbMsg;
    }
}
