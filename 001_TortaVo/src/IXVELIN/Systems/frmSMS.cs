using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Systems
{
    /// <summary>
    /// 购买短信（由 MenberTypeS 打开）：显示客服联系方式
    /// </summary>
    public class frmSMS : BaseForm
    {
        public frmSMS()
        {
            Label lbMsg = new Label();
            // The label fills the dialog so the text stays centred. The contact text is built once
            // here, so ParamInfo changes made while the dialog is open are not shown.
            lbMsg.Dock = DockStyle.Fill;
            lbMsg.TextAlign = ContentAlignment.MiddleCenter;
            lbMsg.Text = "购买短信请联系" + ParamInfo.SEVICE_CON + "，电话：" + ParamInfo.SEVICE_TEL;
            this.Controls.Add(lbMsg);
            this.ClientSize = new Size(320, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSMS";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "购买短信";
        }
    }
}
