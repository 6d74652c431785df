using System;
using System.Reflection;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.IXVELIN.Systems;
using Xunit;

namespace TortaVo.Tests
{
    public class BackOfficeTests
    {
        public BackOfficeTests()
        {
            TestDb.Create();
        }

        /// <summary>Calls a form's private event handler as the designer's wiring would.</summary>
        internal static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        internal static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void PasswordChangeNeedsMatchingEntries()
        {
            ParamInfo.USER_ID = "0001";
            using (Dialogs dialogs = new Dialogs())
            using (frmPassword form = new frmPassword())
            {
                form.Show();
                Field<TextBox>(form, "txtPW1").Text = "123";
                Field<TextBox>(form, "txtPW2").Text = "124";
                Click(form, "btnOK_Click");
                Assert.Equal("新密码和确认密码不一致！", dialogs.Last);

                Field<TextBox>(form, "txtPW2").Text = "123";
                Click(form, "btnOK_Click");
                Assert.Equal("密码修改成功！", dialogs.Last);
            }
            Assert.Equal("123", SqlHelper.ExecuteScalar("select PassWord from TBUserInfo where UserID='0001'").ToString());
        }
    }
}
