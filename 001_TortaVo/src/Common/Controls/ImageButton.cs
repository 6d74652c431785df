using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 以背景图片显示的按钮
    /// </summary>
    public class ImageButton : Button
    {
    }
}
