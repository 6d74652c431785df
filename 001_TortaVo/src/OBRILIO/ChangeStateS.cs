/*
 * Designer-only dialog that keeps the id passed to its constructor in id_. InitializeComponent
 * sets only its size, centered-on-parent position and a title about changing table state, and adds
 * no controls.
 */
using System.Windows.Forms;

namespace TortaVo.OBRILIO
{
    public class ChangeStateS : TortaVo.Common.Controls.BaseForm
    {
        private string id_ = "";
        private System.ComponentModel.IContainer components = null;
        #region Windows Form Designer generated code

        public ChangeStateS(string id)
        {
            InitializeComponent();
            // Assigned after layout; until then id_ holds an empty string.
            id_ = id;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ChangeStateS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "ChangeStateS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "餐台状态修改";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
