using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 只能输入数字（含小数点、负号）的文本框
    /// </summary>
    public class NumTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control keys such as Backspace pass through. The position and count of '.' and '-'
            // are not checked.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '-')
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }
    }
}
