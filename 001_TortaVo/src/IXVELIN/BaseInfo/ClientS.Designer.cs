namespace TortaVo.IXVELIN.BaseInfo
{
    partial class ClientS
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientS));
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.cmbTable = new System.Windows.Forms.ComboBox();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.lbIP = new System.Windows.Forms.Label();
            this.lbTable = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            this.btnSave.Location = new System.Drawing.Point(238, 76);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 49;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cmbTable
            // 
            this.cmbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTable.FormattingEnabled = true;
            this.cmbTable.Location = new System.Drawing.Point(152, 10);
            this.cmbTable.Name = "cmbTable";
            this.cmbTable.Size = new System.Drawing.Size(173, 20);
            this.cmbTable.TabIndex = 54;
            // 
            // txtIp
            // 
            this.txtIp.AcceptsTab = true;
            this.txtIp.Location = new System.Drawing.Point(152, 39);
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(173, 21);
            this.txtIp.TabIndex = 53;
            // 
            // lbIP
            // 
            this.lbIP.Location = new System.Drawing.Point(1, 45);
            this.lbIP.Name = "lbIP";
            this.lbIP.Size = new System.Drawing.Size(145, 15);
            this.lbIP.TabIndex = 52;
            this.lbIP.Text = "IP地址";
            this.lbIP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbTable
            // 
            this.lbTable.Location = new System.Drawing.Point(1, 15);
            this.lbTable.Name = "lbTable";
            this.lbTable.Size = new System.Drawing.Size(145, 15);
            this.lbTable.TabIndex = 51;
            this.lbTable.Text = "餐台信息";
            this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ClientS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 123);
            this.Controls.Add(this.cmbTable);
            this.Controls.Add(this.txtIp);
            this.Controls.Add(this.lbIP);
            this.Controls.Add(this.lbTable);
            this.Controls.Add(this.btnSave);
            this.Name = "ClientS";
            this.Text = "终端信息管理";
            this.Load += new System.EventHandler(this.ClientS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TortaVo.Common.Controls.ImageButton btnSave;
        private System.Windows.Forms.ComboBox cmbTable;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.Label lbIP;
        private System.Windows.Forms.Label lbTable;
    }
}
