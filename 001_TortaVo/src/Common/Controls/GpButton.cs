using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 主窗体功能按钮
    /// </summary>
    public class GpButton : Button
    {
    }
}
