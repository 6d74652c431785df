using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 免费注册：向云端提交商家名称与联系电话，注册结果在下次登录云端时生效
    /// </summary>
    public class Register : BaseForm
    {
        private Label lbName;
        private TextBox txtName;
        private Label lbTel;
        private TextBox txtTel;
        private Button btnOK;

        public Register()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lbTel = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbName
            // 
            this.lbName.Location = new System.Drawing.Point(10, 20);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(80, 24);
            this.lbName.Text = "商家名称";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(96, 22);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 21);
            this.txtName.TabIndex = 0;
            // 
            // lbTel
            // 
            this.lbTel.Location = new System.Drawing.Point(10, 56);
            this.lbTel.Name = "lbTel";
            this.lbTel.Size = new System.Drawing.Size(80, 24);
            this.lbTel.Text = "联系电话";
            this.lbTel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(96, 58);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(180, 21);
            this.txtTel.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(188, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "免费注册";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // Register
            // 
            this.ClientSize = new System.Drawing.Size(300, 140);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lbTel);
            this.Controls.Add(this.txtTel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "免费注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == "")
            {
                ShowMsg("请输入商家名称！");
                txtName.Focus();
                return;
            }
            if (txtTel.Text.Trim() == "")
            {
                ShowMsg("请输入联系电话！");
                txtTel.Focus();
                return;
            }
            NameValueCollection data = new NameValueCollection();
            // The cloud receives one string: VPN_ID, name and phone joined by ≌, in that order.
            data.Add("var_data", ParamInfo.VPN_ID + "≌" + txtName.Text.Trim() + "≌" + txtTel.Text.Trim());
            try
            {
                // 云端回复 "1" 为注册成功，其它为云端给出的原因
                string rData = LoadingYun(data, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/Register/0");
                // Only the exact reply "1" counts as success. Any other text is shown as the
                // reason, and the form stays open for another try.
                if (rData == "1")
                {
                    ShowMsg("注册成功，请重新登录！");
                    // OK tells the caller the shop is now registered.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    ShowMsg(rData);
                }
            }
            catch (Exception)
            {
                // Any exception shows this connection message, not only a network failure.
                ShowMsg("云端服务器连接失败,请检查您的网络是否畅通后，请重新试一下");
            }
        }
    }
}
