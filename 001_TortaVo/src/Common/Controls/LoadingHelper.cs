using System.Drawing;
using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 加载中提示窗
    /// </summary>
    public static class LoadingHelper
    {
        private static Form loading;

        public static void ShowLoadingScreen()
        {
            // One shared instance. Repeated calls reuse it rather than stacking windows.
            if (loading == null)
            {
                loading = new Form();
                loading.FormBorderStyle = FormBorderStyle.None;
                loading.StartPosition = FormStartPosition.CenterScreen;
                loading.ShowInTaskbar = false;
                loading.Size = new Size(240, 60);
                Label label = new Label();
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.Text = "正在加载，请稍候...";
                loading.Controls.Add(label);
            }
            loading.Show();
            // Paints at once, so the label shows even if the UI thread stays busy right after.
            loading.Refresh();
        }

        public static void CloseForm()
        {
            if (loading != null)
            {
                loading.Close();
                // A closed form cannot be shown again, so the next ShowLoadingScreen builds a new
                // one.
                loading = null;
            }
        }
    }
}
