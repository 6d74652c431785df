using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 修改数量：新的数量放在 ParamInfo.CHAN_NUM 中，确定时返回 OK
    /// </summary>
    public class ChangeNum : BaseForm
    {
        private Label lbNum;
        private NumTextBox txtNum;
        private Button btnOK;
        private Button btnCancel;

        public ChangeNum()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbNum = new System.Windows.Forms.Label();
            this.txtNum = new TortaVo.Common.Controls.NumTextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbNum
            // 
            this.lbNum.Location = new System.Drawing.Point(10, 20);
            this.lbNum.Name = "lbNum";
            this.lbNum.Size = new System.Drawing.Size(80, 24);
            this.lbNum.Text = "数    量";
            this.lbNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNum
            // 
            this.txtNum.Font = new System.Drawing.Font("宋体", 14F);
            this.txtNum.Location = new System.Drawing.Point(96, 18);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(180, 29);
            this.txtNum.TabIndex = 0;
            this.txtNum.Text = "1";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(96, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确  定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(191, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 29);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取  消";
            // 
            // ChangeNum
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 110);
            this.Controls.Add(this.lbNum);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeNum";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "修改数量";
            this.Load += new System.EventHandler(this.ChangeNum_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ChangeNum_Load(object sender, EventArgs e)
        {
            // Selecting the default "1" lets the first keystroke replace it.
            txtNum.Focus();
            txtNum.SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal num;
            // Any positive decimal passes, including fractions. There is no upper limit.
            if (!decimal.TryParse(txtNum.Text.Trim(), out num) || num <= 0)
            {
                ShowMsg("请输入正确的数量！");
                txtNum.Focus();
                txtNum.SelectAll();
                return;
            }
            ParamInfo.CHAN_NUM = num.ToString();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
