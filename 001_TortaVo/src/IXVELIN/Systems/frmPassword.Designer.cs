namespace TortaVo.IXVELIN.Systems
{
    partial class frmPassword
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TortaVo.IXVELIN.Systems.frmPassword));
            this.btnOK = new TortaVo.Common.Controls.ImageButton();
            this.txtPW2 = new System.Windows.Forms.TextBox();
            this.lbPW2 = new System.Windows.Forms.Label();
            this.txtPW1 = new System.Windows.Forms.TextBox();
            this.lbPW1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(163, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 163;
            this.btnOK.Text = "修改密码";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtPW2
            // 
            this.txtPW2.Location = new System.Drawing.Point(96, 74);
            this.txtPW2.Name = "txtPW2";
            this.txtPW2.Size = new System.Drawing.Size(155, 21);
            this.txtPW2.TabIndex = 161;
            this.txtPW2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPW2_KeyPress);
            // 
            // lbPW2
            // 
            this.lbPW2.BackColor = System.Drawing.Color.Transparent;
            this.lbPW2.Location = new System.Drawing.Point(10, 71);
            this.lbPW2.Name = "lbPW2";
            this.lbPW2.Size = new System.Drawing.Size(80, 24);
            this.lbPW2.TabIndex = 162;
            this.lbPW2.Text = "确认密码";
            this.lbPW2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPW1
            // 
            this.txtPW1.Location = new System.Drawing.Point(96, 32);
            this.txtPW1.Name = "txtPW1";
            this.txtPW1.Size = new System.Drawing.Size(155, 21);
            this.txtPW1.TabIndex = 159;
            this.txtPW1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPW1_KeyPress);
            // 
            // lbPW1
            // 
            this.lbPW1.BackColor = System.Drawing.Color.Transparent;
            this.lbPW1.Location = new System.Drawing.Point(10, 29);
            this.lbPW1.Name = "lbPW1";
            this.lbPW1.Size = new System.Drawing.Size(80, 24);
            this.lbPW1.TabIndex = 160;
            this.lbPW1.Text = "新密码";
            this.lbPW1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 176);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPW2);
            this.Controls.Add(this.lbPW2);
            this.Controls.Add(this.txtPW1);
            this.Controls.Add(this.lbPW1);
            this.Name = "frmPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "密码管理";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TortaVo.Common.Controls.ImageButton btnOK;
        private System.Windows.Forms.TextBox txtPW2;
        private System.Windows.Forms.Label lbPW2;
        private System.Windows.Forms.TextBox txtPW1;
        private System.Windows.Forms.Label lbPW1;



    }
}
