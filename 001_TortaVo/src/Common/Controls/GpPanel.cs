using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 面板
    /// </summary>
    public class GpPanel : Panel
    {
    }
}
