namespace TortaVo.IXVELIN.BaseInfo
{
    partial class DeliveryS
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeliveryS));
            this.cmbPrint0 = new System.Windows.Forms.ComboBox();
            this.lbPrint0 = new System.Windows.Forms.Label();
            this.txtID = new TortaVo.Common.Controls.NumTextBox();
            this.lbName1 = new System.Windows.Forms.Label();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.lbName0 = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbID = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.syslink = new System.Windows.Forms.LinkLabel();
            this.sysmsg = new System.Windows.Forms.Label();
            this.cmbPrint_tp = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPrint0 = new System.Windows.Forms.TextBox();
            this.cmbPaper_tp = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPrint_cnt = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbPrint0
            // 
            this.cmbPrint0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint0.FormattingEnabled = true;
            this.cmbPrint0.Location = new System.Drawing.Point(154, 107);
            this.cmbPrint0.Name = "cmbPrint0";
            this.cmbPrint0.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint0.TabIndex = 133;
            this.cmbPrint0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPrint0_KeyPress);
            // 
            // lbPrint0
            // 
            this.lbPrint0.Location = new System.Drawing.Point(3, 106);
            this.lbPrint0.Name = "lbPrint0";
            this.lbPrint0.Size = new System.Drawing.Size(145, 20);
            this.lbPrint0.TabIndex = 135;
            this.lbPrint0.Text = "后厨打印机名称";
            this.lbPrint0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(154, 13);
            this.txtID.MaxLength = 4;
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(172, 21);
            this.txtID.TabIndex = 118;
            this.txtID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtID_KeyPress);
            // 
            // lbName1
            // 
            this.lbName1.Location = new System.Drawing.Point(1, 212);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(145, 20);
            this.lbName1.TabIndex = 129;
            this.lbName1.Text = "部门名称(外)";
            this.lbName1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName1.Visible = false;
            // 
            // txtName1
            // 
            this.txtName1.AcceptsTab = true;
            this.txtName1.Location = new System.Drawing.Point(152, 210);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(57, 21);
            this.txtName1.TabIndex = 120;
            this.txtName1.Visible = false;
            this.txtName1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName1_KeyPress);
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(3, 45);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(145, 20);
            this.lbName0.TabIndex = 128;
            this.lbName0.Text = "部门名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName0
            // 
            this.txtName0.AcceptsTab = true;
            this.txtName0.Location = new System.Drawing.Point(154, 43);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(173, 21);
            this.txtName0.TabIndex = 119;
            this.txtName0.TextChanged += new System.EventHandler(this.txtName0_TextChanged);
            this.txtName0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName0_KeyPress);
            // 
            // lbID
            // 
            this.lbID.Location = new System.Drawing.Point(3, 15);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(145, 20);
            this.lbID.TabIndex = 126;
            this.lbID.Text = "部门编码";
            this.lbID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnPrint.BackgroundImage = global::TortaVo.Properties.Resources.subAdd0;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Location = new System.Drawing.Point(330, 111);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(15, 15);
            this.btnPrint.TabIndex = 137;
            this.btnPrint.Tag = "添加打印机";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Visible = false;
            this.btnPrint.MouseLeave += new System.EventHandler(this.btnPrint_MouseLeave);
            this.btnPrint.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnPrint_MouseMove);
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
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
            this.btnSave.Location = new System.Drawing.Point(239, 210);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 125;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // syslink
            // 
            this.syslink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.syslink.AutoSize = true;
            this.syslink.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.syslink.Location = new System.Drawing.Point(64, 241);
            this.syslink.Name = "syslink";
            this.syslink.Size = new System.Drawing.Size(57, 12);
            this.syslink.TabIndex = 153;
            this.syslink.TabStop = true;
            this.syslink.Text = "马上升级";
            this.syslink.Visible = false;
            this.syslink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.syslink_LinkClicked);
            // 
            // sysmsg
            // 
            this.sysmsg.AutoSize = true;
            this.sysmsg.Font = new System.Drawing.Font("宋体", 10F);
            this.sysmsg.ForeColor = System.Drawing.Color.Red;
            this.sysmsg.Location = new System.Drawing.Point(61, 217);
            this.sysmsg.Name = "sysmsg";
            this.sysmsg.Size = new System.Drawing.Size(49, 14);
            this.sysmsg.TabIndex = 152;
            this.sysmsg.Text = "label2";
            this.sysmsg.Visible = false;
            // 
            // cmbPrint_tp
            // 
            this.cmbPrint_tp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint_tp.FormattingEnabled = true;
            this.cmbPrint_tp.Items.AddRange(new object[] {
            "驱动打印机",
            "网络打印机"});
            this.cmbPrint_tp.Location = new System.Drawing.Point(154, 74);
            this.cmbPrint_tp.Name = "cmbPrint_tp";
            this.cmbPrint_tp.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint_tp.TabIndex = 154;
            this.cmbPrint_tp.SelectedIndexChanged += new System.EventHandler(this.cmbPrint_tp_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 15);
            this.label1.TabIndex = 155;
            this.label1.Text = "打印机类型";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPrint0
            // 
            this.txtPrint0.AcceptsTab = true;
            this.txtPrint0.Location = new System.Drawing.Point(154, 106);
            this.txtPrint0.Name = "txtPrint0";
            this.txtPrint0.Size = new System.Drawing.Size(173, 21);
            this.txtPrint0.TabIndex = 156;
            this.txtPrint0.Visible = false;
            // 
            // cmbPaper_tp
            // 
            this.cmbPaper_tp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPaper_tp.FormattingEnabled = true;
            this.cmbPaper_tp.Items.AddRange(new object[] {
            "60mmPOS打印纸",
            "80mmPOS打印纸"});
            this.cmbPaper_tp.Location = new System.Drawing.Point(155, 136);
            this.cmbPaper_tp.Name = "cmbPaper_tp";
            this.cmbPaper_tp.Size = new System.Drawing.Size(172, 20);
            this.cmbPaper_tp.TabIndex = 157;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 15);
            this.label2.TabIndex = 158;
            this.label2.Text = "打印纸类型";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbPrint_cnt
            // 
            this.cmbPrint_cnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint_cnt.FormattingEnabled = true;
            this.cmbPrint_cnt.Items.AddRange(new object[] {
            "0次",
            "1次",
            "2次",
            "3次"});
            this.cmbPrint_cnt.Location = new System.Drawing.Point(154, 166);
            this.cmbPrint_cnt.Name = "cmbPrint_cnt";
            this.cmbPrint_cnt.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint_cnt.TabIndex = 159;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 170);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(145, 15);
            this.label3.TabIndex = 160;
            this.label3.Text = "打印次数";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DeliveryS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 262);
            this.Controls.Add(this.cmbPrint_cnt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbPaper_tp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPrint0);
            this.Controls.Add(this.cmbPrint_tp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.syslink);
            this.Controls.Add(this.sysmsg);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.cmbPrint0);
            this.Controls.Add(this.lbPrint0);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lbName1);
            this.Controls.Add(this.txtName1);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbID);
            this.Name = "DeliveryS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "传菜部管理";
            this.Load += new System.EventHandler(this.DeliveryS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.ComboBox cmbPrint0;
        private System.Windows.Forms.Label lbPrint0;
        private TortaVo.Common.Controls.ImageButton btnSave;
        private TortaVo.Common.Controls.NumTextBox txtID;
        private System.Windows.Forms.Label lbName1;
        private System.Windows.Forms.TextBox txtName1;
        private System.Windows.Forms.Label lbName0;
        private System.Windows.Forms.TextBox txtName0;
        private System.Windows.Forms.Label lbID;
        private System.Windows.Forms.LinkLabel syslink;
        private System.Windows.Forms.Label sysmsg;
        private System.Windows.Forms.ComboBox cmbPrint_tp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPrint0;
        private System.Windows.Forms.ComboBox cmbPaper_tp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbPrint_cnt;
        private System.Windows.Forms.Label label3;
    }
}
