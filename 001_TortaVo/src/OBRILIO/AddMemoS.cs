using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 点菜备注 / 退菜数量：flag "0" 输入整单备注，确定后放在 ParamInfo.ADD_MEMO；
    /// flag "1" 输入退菜数量（1 到 counts 之间，默认 counts）与退菜原因，确定后数量放在 ParamInfo.BACK_NUM、原因放在 ParamInfo.ADD_MEMO。
    /// </summary>
    public class AddMemoS : BaseForm
    {
        private Label lbNum;
        private NumTextBox txtNum;
        private Label lbMemo;
        private TextBox txtMemo;
        private Button btnOK;
        private Button btnCancel;

        private string flag_ = "0";
        private decimal counts_ = 0;

        public AddMemoS(string flag, string counts)
        {
            InitializeComponent();
            flag_ = flag;
            // counts must parse as a decimal. It is both the upper limit for the returned quantity
            // and the default value shown.
            counts_ = Convert.ToDecimal(counts);
            if (flag_ == "1")
            {
                Text = "顾客退菜";
                lbMemo.Text = "退菜原因";
                // The "0.##" format drops trailing zeros, so 3 shows as "3" and 2.50 shows as
                // "2.5".
                txtNum.Text = counts_.ToString("0.##");
            }
            else
            {
                lbNum.Visible = false;
                txtNum.Visible = false;
                txtMemo.Text = ParamInfo.ADD_MEMO;
            }
        }

        private void InitializeComponent()
        {
            this.lbNum = new System.Windows.Forms.Label();
            this.txtNum = new TortaVo.Common.Controls.NumTextBox();
            this.lbMemo = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbNum
            // 
            this.lbNum.Location = new System.Drawing.Point(10, 18);
            this.lbNum.Name = "lbNum";
            this.lbNum.Size = new System.Drawing.Size(70, 21);
            this.lbNum.Text = "退菜数量";
            this.lbNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(86, 18);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(100, 21);
            this.txtNum.TabIndex = 0;
            // 
            // lbMemo
            // 
            this.lbMemo.Location = new System.Drawing.Point(10, 50);
            this.lbMemo.Name = "lbMemo";
            this.lbMemo.Size = new System.Drawing.Size(70, 21);
            this.lbMemo.Text = "备注";
            this.lbMemo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(86, 50);
            this.txtMemo.MaxLength = 50;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Size = new System.Drawing.Size(220, 21);
            this.txtMemo.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(122, 90);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(218, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            // 
            // AddMemoS
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 132);
            this.Controls.Add(this.lbNum);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lbMemo);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMemoS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "点菜备注";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (flag_ == "1")
            {
                decimal num;
                // The accepted range is 0 < num <= counts_. With counts 3, both 0 and 3.5 are
                // rejected.
                if (!decimal.TryParse(txtNum.Text.Trim(), out num) || num <= 0 || num > counts_)
                {
                    ShowMessge(1, "请正确输入退菜数量！");
                    txtNum.Focus();
                    txtNum.Select(0, txtNum.Text.Length);
                    return;
                }
                ParamInfo.BACK_NUM = num.ToString();
            }
            // This runs in both modes, so in return mode the reason overwrites ADD_MEMO. Cancel
            // leaves ParamInfo unchanged.
            ParamInfo.ADD_MEMO = txtMemo.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
