using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 主窗体下拉框
    /// </summary>
    public class GpComboBox : ComboBox
    {
    }
}
