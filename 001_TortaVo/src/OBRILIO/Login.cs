using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 员工登录（TBUserInfo 的 UserID / PassWord），成功时设定 ParamInfo.USER_ID / USER_NAME 并返回 OK
    /// </summary>
    public class Login : BaseForm
    {
        private Label lbUserID;
        private TextBox txtUserID;
        private Label lbPassWord;
        private TextBox txtPassWord;
        private Button btnOK;
        private Button btnCancel;

        public Login()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbUserID = new System.Windows.Forms.Label();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.lbPassWord = new System.Windows.Forms.Label();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbUserID
            // 
            this.lbUserID.Location = new System.Drawing.Point(10, 20);
            this.lbUserID.Name = "lbUserID";
            this.lbUserID.Size = new System.Drawing.Size(80, 24);
            this.lbUserID.Text = "用户编号";
            this.lbUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(96, 22);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(180, 21);
            this.txtUserID.TabIndex = 0;
            this.txtUserID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUserID_KeyPress);
            // 
            // lbPassWord
            // 
            this.lbPassWord.Location = new System.Drawing.Point(10, 56);
            this.lbPassWord.Name = "lbPassWord";
            this.lbPassWord.Size = new System.Drawing.Size(80, 24);
            this.lbPassWord.Text = "登录密码";
            this.lbPassWord.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPassWord
            // 
            this.txtPassWord.Location = new System.Drawing.Point(96, 58);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(180, 21);
            this.txtPassWord.TabIndex = 1;
            this.txtPassWord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassWord_KeyPress);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(96, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "登  录";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(191, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 29);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "退  出";
            // 
            // Login
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 140);
            this.Controls.Add(this.lbUserID);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.lbPassWord);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "员工登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void txtUserID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                txtPassWord.Select();
            }
        }

        private void txtPassWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                btnOK.Select();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the user ID is required. An empty password is still queried and matches
                // only a row whose stored password is empty.
                if (txtUserID.Text.Trim() == "")
                {
                    ShowMsg("请输入用户编号！");
                    txtUserID.Focus();
                    return;
                }
                // LANGUAGE_FLAG is appended to pick the language-specific name column, which is
                // aliased back to UserName for the read below. Only rows with UseYN=0 can log in.
                // The ID is trimmed; the password is compared exactly as typed.
                strCom = "SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " UserName FROM TBUserInfo WHERE UserID=@UserID AND PassWord=@PassWord AND UseYN=0";
                DataTable dt = SqlHelper.ExecuteTables(strCom, new GPParameter("@UserID", txtUserID.Text.Trim()), new GPParameter("@PassWord", txtPassWord.Text));
                if (dt.Rows.Count == 0)
                {
                    ShowMsg("用户编号或密码不正确！");
                    txtPassWord.Text = "";
                    txtPassWord.Focus();
                    return;
                }
                ParamInfo.USER_ID = txtUserID.Text.Trim();
                ParamInfo.USER_NAME = dt.Rows[0]["UserName"].ToString();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
