namespace TortaVo.IXVELIN.Menbers
{
    partial class CardMoneyS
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CardMoneyS));
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.lbPassWord = new System.Windows.Forms.Label();
            this.lbService = new System.Windows.Forms.Label();
            this.lbAmount = new System.Windows.Forms.Label();
            this.ddlFlag = new System.Windows.Forms.ComboBox();
            this.lbFlag = new System.Windows.Forms.Label();
            this.txtCardID = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.Label();
            this.txtMenberID = new System.Windows.Forms.Label();
            this.lbMenberID = new System.Windows.Forms.Label();
            this.lbCardID = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.txtService = new TortaVo.Common.Controls.NumTextBox();
            this.txtAmount = new TortaVo.Common.Controls.NumTextBox();
            this.SuspendLayout();
            // 
            // txtPassWord
            // 
            this.txtPassWord.Location = new System.Drawing.Point(152, 189);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(171, 21);
            this.txtPassWord.TabIndex = 144;
            this.txtPassWord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassWord_KeyPress);
            // 
            // lbPassWord
            // 
            this.lbPassWord.Location = new System.Drawing.Point(1, 195);
            this.lbPassWord.Name = "lbPassWord";
            this.lbPassWord.Size = new System.Drawing.Size(145, 15);
            this.lbPassWord.TabIndex = 143;
            this.lbPassWord.Text = "会员卡密码";
            this.lbPassWord.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbService
            // 
            this.lbService.Location = new System.Drawing.Point(1, 165);
            this.lbService.Name = "lbService";
            this.lbService.Size = new System.Drawing.Size(145, 15);
            this.lbService.TabIndex = 142;
            this.lbService.Text = "赠送金额";
            this.lbService.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbAmount
            // 
            this.lbAmount.Location = new System.Drawing.Point(1, 135);
            this.lbAmount.Name = "lbAmount";
            this.lbAmount.Size = new System.Drawing.Size(145, 15);
            this.lbAmount.TabIndex = 141;
            this.lbAmount.Text = "发生金额";
            this.lbAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ddlFlag
            // 
            this.ddlFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlFlag.FormattingEnabled = true;
            this.ddlFlag.Location = new System.Drawing.Point(152, 100);
            this.ddlFlag.Name = "ddlFlag";
            this.ddlFlag.Size = new System.Drawing.Size(172, 20);
            this.ddlFlag.TabIndex = 140;
            this.ddlFlag.SelectedIndexChanged += new System.EventHandler(this.ddlFlag_SelectedIndexChanged);
            this.ddlFlag.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ddlFlag_KeyPress);
            // 
            // lbFlag
            // 
            this.lbFlag.Location = new System.Drawing.Point(1, 105);
            this.lbFlag.Name = "lbFlag";
            this.lbFlag.Size = new System.Drawing.Size(145, 15);
            this.lbFlag.TabIndex = 139;
            this.lbFlag.Text = "存取款区分";
            this.lbFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCardID
            // 
            this.txtCardID.BackColor = System.Drawing.Color.White;
            this.txtCardID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCardID.Location = new System.Drawing.Point(152, 69);
            this.txtCardID.Name = "txtCardID";
            this.txtCardID.Size = new System.Drawing.Size(172, 21);
            this.txtCardID.TabIndex = 138;
            this.txtCardID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.White;
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Location = new System.Drawing.Point(152, 39);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(172, 21);
            this.txtName.TabIndex = 137;
            this.txtName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMenberID
            // 
            this.txtMenberID.BackColor = System.Drawing.Color.White;
            this.txtMenberID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMenberID.Location = new System.Drawing.Point(152, 9);
            this.txtMenberID.Name = "txtMenberID";
            this.txtMenberID.Size = new System.Drawing.Size(172, 21);
            this.txtMenberID.TabIndex = 136;
            this.txtMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMenberID
            // 
            this.lbMenberID.Location = new System.Drawing.Point(1, 15);
            this.lbMenberID.Name = "lbMenberID";
            this.lbMenberID.Size = new System.Drawing.Size(145, 15);
            this.lbMenberID.TabIndex = 135;
            this.lbMenberID.Text = "会员编号";
            this.lbMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbCardID
            // 
            this.lbCardID.Location = new System.Drawing.Point(1, 75);
            this.lbCardID.Name = "lbCardID";
            this.lbCardID.Size = new System.Drawing.Size(145, 15);
            this.lbCardID.TabIndex = 134;
            this.lbCardID.Text = "会员卡号";
            this.lbCardID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName
            // 
            this.lbName.Location = new System.Drawing.Point(1, 45);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(145, 15);
            this.lbName.TabIndex = 133;
            this.lbName.Text = "会员名称";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.btnSave.Location = new System.Drawing.Point(236, 225);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 147;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtService
            // 
            this.txtService.Location = new System.Drawing.Point(152, 159);
            this.txtService.Name = "txtService";
            this.txtService.Size = new System.Drawing.Size(171, 21);
            this.txtService.TabIndex = 146;
            this.txtService.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtService_KeyPress);
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(152, 129);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(171, 21);
            this.txtAmount.TabIndex = 145;
            this.txtAmount.Text = "0";
            this.txtAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAmount_KeyPress);
            // 
            // CardMoneyS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(359, 274);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtService);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.lbPassWord);
            this.Controls.Add(this.lbService);
            this.Controls.Add(this.lbAmount);
            this.Controls.Add(this.ddlFlag);
            this.Controls.Add(this.lbFlag);
            this.Controls.Add(this.txtCardID);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtMenberID);
            this.Controls.Add(this.lbMenberID);
            this.Controls.Add(this.lbCardID);
            this.Controls.Add(this.lbName);
            this.Name = "CardMoneyS";
            this.Text = "会员存取款管理";
            this.Load += new System.EventHandler(this.CardMoneyS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtPassWord;
        private System.Windows.Forms.Label lbPassWord;
        private System.Windows.Forms.Label lbService;
        private System.Windows.Forms.Label lbAmount;
        private System.Windows.Forms.ComboBox ddlFlag;
        private System.Windows.Forms.Label lbFlag;
        private System.Windows.Forms.Label txtCardID;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Label txtMenberID;
        private System.Windows.Forms.Label lbMenberID;
        private System.Windows.Forms.Label lbCardID;
        private System.Windows.Forms.Label lbName;
        private TortaVo.Common.Controls.NumTextBox txtAmount;
        private TortaVo.Common.Controls.NumTextBox txtService;
        private TortaVo.Common.Controls.ImageButton btnSave;
    }
}
