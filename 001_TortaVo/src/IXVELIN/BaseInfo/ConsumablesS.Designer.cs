#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;

#endregion

namespace TortaVo.IXVELIN.BaseInfo {
    partial class ConsumablesS {
        private NumTextBox   txtID;
        private Label       lbMenuID;
        private Label       lbName0;
        private Label       lbName1;
        private TextBox     txtName0;
        private TextBox     txtName1;
        private NumTextBox   txtCPrice;
        private Label       lbCPrice;
        private Label       lbUnitID;
        private ComboBox    cmbUnitID;
        private ImageButton btnSave;


        #region Windows 窗体设计器生成的代码
        /// <summary>
        ///     必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private LinkLabel   syslink;
        private Label       sysmsg;

        /// <summary>
        ///     清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     设计器支持所需的方法 - 不要修改
        ///     使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsumablesS));
            this.txtID = new TortaVo.Common.Controls.NumTextBox();
            this.lbMenuID = new System.Windows.Forms.Label();
            this.lbName0 = new System.Windows.Forms.Label();
            this.lbName1 = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.txtCPrice = new TortaVo.Common.Controls.NumTextBox();
            this.lbCPrice = new System.Windows.Forms.Label();
            this.lbUnitID = new System.Windows.Forms.Label();
            this.cmbUnitID = new System.Windows.Forms.ComboBox();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.syslink = new System.Windows.Forms.LinkLabel();
            this.sysmsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(108, 7);
            this.txtID.MaxLength = 5;
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(174, 21);
            this.txtID.TabIndex = 75;
            this.txtID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtID_KeyPress);
            // 
            // lbMenuID
            // 
            this.lbMenuID.Location = new System.Drawing.Point(3, 14);
            this.lbMenuID.Name = "lbMenuID";
            this.lbMenuID.Size = new System.Drawing.Size(100, 14);
            this.lbMenuID.TabIndex = 78;
            this.lbMenuID.Text = "消耗品编号";
            this.lbMenuID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(3, 41);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(100, 14);
            this.lbName0.TabIndex = 79;
            this.lbName0.Text = "消耗品名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName1
            // 
            this.lbName1.Location = new System.Drawing.Point(3, 136);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(100, 14);
            this.lbName1.TabIndex = 80;
            this.lbName1.Text = "消耗品名称(外)";
            this.lbName1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName1.Visible = false;
            // 
            // txtName0
            // 
            this.txtName0.Location = new System.Drawing.Point(108, 34);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(174, 21);
            this.txtName0.TabIndex = 76;
            this.txtName0.TextChanged += new System.EventHandler(this.txtName0_TextChanged);
            this.txtName0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName0_KeyPress);
            // 
            // txtName1
            // 
            this.txtName1.Location = new System.Drawing.Point(108, 130);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(40, 21);
            this.txtName1.TabIndex = 77;
            this.txtName1.Visible = false;
            this.txtName1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName1_KeyPress);
            // 
            // txtCPrice
            // 
            this.txtCPrice.Location = new System.Drawing.Point(108, 87);
            this.txtCPrice.Name = "txtCPrice";
            this.txtCPrice.Size = new System.Drawing.Size(174, 21);
            this.txtCPrice.TabIndex = 82;
            this.txtCPrice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCPrice_KeyPress);
            // 
            // lbCPrice
            // 
            this.lbCPrice.Location = new System.Drawing.Point(3, 93);
            this.lbCPrice.Name = "lbCPrice";
            this.lbCPrice.Size = new System.Drawing.Size(100, 14);
            this.lbCPrice.TabIndex = 84;
            this.lbCPrice.Text = "采购成本价";
            this.lbCPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbUnitID
            // 
            this.lbUnitID.Location = new System.Drawing.Point(3, 64);
            this.lbUnitID.Name = "lbUnitID";
            this.lbUnitID.Size = new System.Drawing.Size(100, 14);
            this.lbUnitID.TabIndex = 83;
            this.lbUnitID.Text = "计量单位";
            this.lbUnitID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbUnitID
            // 
            this.cmbUnitID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnitID.FormattingEnabled = true;
            this.cmbUnitID.Location = new System.Drawing.Point(108, 61);
            this.cmbUnitID.Name = "cmbUnitID";
            this.cmbUnitID.Size = new System.Drawing.Size(174, 20);
            this.cmbUnitID.TabIndex = 81;
            this.cmbUnitID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbUnitID_KeyPress);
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
            this.btnSave.Location = new System.Drawing.Point(195, 125);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 127;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // syslink
            // 
            this.syslink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.syslink.AutoSize = true;
            this.syslink.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.syslink.Location = new System.Drawing.Point(28, 152);
            this.syslink.Name = "syslink";
            this.syslink.Size = new System.Drawing.Size(31, 12);
            this.syslink.TabIndex = 151;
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
            this.sysmsg.Location = new System.Drawing.Point(27, 132);
            this.sysmsg.Name = "sysmsg";
            this.sysmsg.Size = new System.Drawing.Size(49, 14);
            this.sysmsg.TabIndex = 150;
            this.sysmsg.Text = "label2";
            this.sysmsg.Visible = false;
            // 
            // ConsumablesS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 174);
            this.Controls.Add(this.syslink);
            this.Controls.Add(this.sysmsg);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtCPrice);
            this.Controls.Add(this.lbCPrice);
            this.Controls.Add(this.lbUnitID);
            this.Controls.Add(this.cmbUnitID);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lbMenuID);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.lbName1);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.txtName1);
            this.Name = "ConsumablesS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "消耗品管理";
            this.Load += new System.EventHandler(this.ConsumablesS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
