using System.Windows.Forms;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.Menbers
{
    /// <summary>
    /// 设定返积分范围（由 MenberTypeS 打开）。本版本中没有保存返积分范围的数据，只是一个普通对话框
    /// </summary>
    public class PointRange : BaseForm
    {
        public PointRange()
        {
            // Only window settings are made here. The dialog has no controls and saves nothing, so
            // its result carries no data.
            this.ClientSize = new System.Drawing.Size(300, 120);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PointRange";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设定返积分范围";
        }
    }
}
