using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 叫号（终端命令 B0004 在后台线程启动）：大字显示所叫的号码并语音播报
    /// </summary>
    public class Jiaohao : BaseForm
    {
        private string number;

        public Jiaohao(string number)
        {
            this.number = number;
            Label lbNumber = new Label();
            lbNumber.Dock = DockStyle.Fill;
            lbNumber.TextAlign = ContentAlignment.MiddleCenter;
            lbNumber.Font = new Font(lbNumber.Font.FontFamily, 48F, FontStyle.Bold);
            lbNumber.Text = number;
            this.Controls.Add(lbNumber);
            this.ClientSize = new Size(400, 200);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Jiaohao";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "叫号";
            this.TopMost = true;
        }

        /// <summary>
        /// 线程入口：播报号码并显示窗体，关闭后线程结束
        /// </summary>
        public void start()
        {
            // ShowDialog blocks the calling thread until the window is closed, so the number is
            // announced first and the thread ends only after the window is dismissed.
            GlovalFunction.PalyYin(number);
            this.ShowDialog();
        }
    }
}
