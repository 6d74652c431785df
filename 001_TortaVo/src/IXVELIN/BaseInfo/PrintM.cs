using System.Drawing.Printing;
using System.Windows.Forms;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.BaseInfo
{
    /// <summary>
    /// 打印机（由 DeliveryS 打开，其按钮不显示）：列出本机已安装的打印机
    /// </summary>
    public class PrintM : BaseForm
    {
        public PrintM()
        {
            ListBox lstPrint = new ListBox();
            lstPrint.Dock = DockStyle.Fill;
            // The printer list is read once, when the form is built, so printers added while it is
            // open do not appear.
            foreach (string printName in PrinterSettings.InstalledPrinters)
            {
                lstPrint.Items.Add(printName);
            }
            this.Controls.Add(lstPrint);
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintM";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "打印机";
        }
    }
}
