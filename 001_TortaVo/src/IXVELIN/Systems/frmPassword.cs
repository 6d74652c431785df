/*
 * Lets the user set a new password by typing it twice. Pressing Enter moves focus from the first
 * box to the second, then to the button. Clicking the button checks both entries and then writes
 * the first one to TBUserInfo for the user in ParamInfo.USER_ID.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Systems
{
    public partial class frmPassword : TortaVo.Common.Controls.BaseForm
    {
        public frmPassword()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

        }
        #region 窗体事件
        private void txtPW1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                txtPW2.Select();
            }
        }

        private void txtPW2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                btnOK.Select();
            }
        }

        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The blank checks trim, but the equality check below compares the raw text, so
                // "abc " and "abc" count as different.
                if (txtPW1.Text.Trim() == "")
                {
                    ShowMsg("请输入新密码！");
                    txtPW1.Focus();
                    return;
                }

                if (txtPW2.Text.Trim() == "")
                {
                    ShowMsg("请输入确认密码！");
                    txtPW2.Focus();
                    return;
                }

                if (txtPW1.Text != txtPW2.Text)
                {
                    ShowMsg("新密码和确认密码不一致！");
                    txtPW1.Focus();
                    return;
                }

                // Single quotes are doubled so they stay inside the SQL string literals; the
                // password is stored untrimmed.
                strCom = "UPDATE TBUserInfo SET PassWord='" + txtPW1.Text.Replace("'", "''") + "' WHERE UserID='"
                        + Convert.ToString(ParamInfo.USER_ID).Replace("'", "''") + "'";
                SqlHelper.ExecuteNonQuery(strCom);
                ShowMsg("密码修改成功！");
            }
            catch (Exception ex)
            {
                // Any failure, including a database error, shows only the exception message, and
                // both boxes keep their text.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }


    }
}
