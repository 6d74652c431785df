/*
 * An empty dialog form built on BaseForm; its constructor only runs InitializeComponent, which
 * sets the size, font scaling, title and centring over the parent window.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.Talretec
{
    public  class JopM : BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        #region  构造函数

        public JopM()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so this check skips straight to the base
            // disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // JopM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 140);
            this.Name = "JopM";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "发布招聘";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
