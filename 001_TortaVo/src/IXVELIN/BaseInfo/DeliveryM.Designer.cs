namespace TortaVo.IXVELIN.BaseInfo
{
    partial class DeliveryM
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeliveryM));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsBtn0 = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnDel = new System.Windows.Forms.ToolStripButton();
            this.gvDelivery = new System.Windows.Forms.DataGridView();
            this.DeliveryID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Name0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Print_tp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Prints = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tsBtn0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvDelivery)).BeginInit();
            this.SuspendLayout();
            // 
            // tsBtn0
            // 
            this.tsBtn0.AutoSize = false;
            this.tsBtn0.BackColor = System.Drawing.Color.Transparent;
            this.tsBtn0.Dock = System.Windows.Forms.DockStyle.None;
            this.tsBtn0.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsBtn0.ImageScalingSize = new System.Drawing.Size(50, 45);
            this.tsBtn0.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnEdit,
            this.btnDel});
            this.tsBtn0.Location = new System.Drawing.Point(1, 1);
            this.tsBtn0.Name = "tsBtn0";
            this.tsBtn0.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsBtn0.Size = new System.Drawing.Size(200, 70);
            this.tsBtn0.TabIndex = 17;
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Font = new System.Drawing.Font("宋体", 1F);
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Yellow;
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0, 1, 0, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(54, 49);
            this.btnAdd.Text = "新建备注";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEdit.Margin = new System.Windows.Forms.Padding(5, 1, 0, 20);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(54, 49);
            this.btnEdit.Text = "修改备注";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDel
            // 
            this.btnDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
            this.btnDel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDel.Margin = new System.Windows.Forms.Padding(5, 1, 0, 20);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(54, 49);
            this.btnDel.Text = "删除备注";
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // gvDelivery
            // 
            this.gvDelivery.AllowUserToAddRows = false;
            this.gvDelivery.AllowUserToDeleteRows = false;
            this.gvDelivery.AllowUserToOrderColumns = true;
            this.gvDelivery.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvDelivery.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gvDelivery.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gvDelivery.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvDelivery.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeliveryID,
            this.Name0,
            this.Print_tp,
            this.Prints,
            this.colAuto});
            this.gvDelivery.EnableHeadersVisualStyles = false;
            this.gvDelivery.Location = new System.Drawing.Point(5, 60);
            this.gvDelivery.MultiSelect = false;
            this.gvDelivery.Name = "gvDelivery";
            this.gvDelivery.ReadOnly = true;
            this.gvDelivery.RowHeadersVisible = false;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Lime;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.gvDelivery.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.gvDelivery.RowTemplate.Height = 23;
            this.gvDelivery.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvDelivery.Size = new System.Drawing.Size(577, 373);
            this.gvDelivery.TabIndex = 18;
            this.gvDelivery.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvPlace_CellMouseDoubleClick);
            // 
            // DeliveryID
            // 
            this.DeliveryID.DataPropertyName = "DeliveryID";
            this.DeliveryID.HeaderText = "传菜部代码";
            this.DeliveryID.Name = "DeliveryID";
            this.DeliveryID.ReadOnly = true;
            // 
            // Name0
            // 
            this.Name0.DataPropertyName = "Name0";
            this.Name0.HeaderText = "传菜部名称";
            this.Name0.Name = "Name0";
            this.Name0.ReadOnly = true;
            this.Name0.Width = 200;
            // 
            // Print_tp
            // 
            this.Print_tp.DataPropertyName = "Print_tp";
            this.Print_tp.HeaderText = "打印机类型";
            this.Print_tp.Name = "Print_tp";
            this.Print_tp.ReadOnly = true;
            // 
            // Prints
            // 
            this.Prints.DataPropertyName = "Prints";
            this.Prints.HeaderText = "传菜打印机名称";
            this.Prints.Name = "Prints";
            this.Prints.ReadOnly = true;
            this.Prints.Width = 150;
            // 
            // colAuto
            // 
            this.colAuto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAuto.HeaderText = "";
            this.colAuto.Name = "colAuto";
            this.colAuto.ReadOnly = true;
            // 
            // DeliveryM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 437);
            this.Controls.Add(this.gvDelivery);
            this.Controls.Add(this.tsBtn0);
            this.Name = "DeliveryM";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "传菜部管理";
            this.Load += new System.EventHandler(this.DeliveryM_Load);
            this.tsBtn0.ResumeLayout(false);
            this.tsBtn0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvDelivery)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsBtn0;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnEdit;
        private System.Windows.Forms.ToolStripButton btnDel;
        private System.Windows.Forms.DataGridView gvDelivery;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeliveryID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Name0;
        private System.Windows.Forms.DataGridViewTextBoxColumn Print_tp;
        private System.Windows.Forms.DataGridViewTextBoxColumn Prints;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAuto;
    }
}
