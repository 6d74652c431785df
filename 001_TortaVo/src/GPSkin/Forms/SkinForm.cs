using System.Windows.Forms;

namespace TortaVo.GPSkin.Forms
{
    /// <summary>
    /// 主窗体的皮肤基类（双缓冲绘制）
    /// </summary>
    public class SkinForm : Form
    {
        public SkinForm()
        {
            this.DoubleBuffered = true;
        }
    }
}
