using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 短信余额提醒：云端每日检查（SetSMSNotice）回复 "NO" 时由后台同步打开，可转到购买短信
    /// </summary>
    public class SMSTishi : BaseForm
    {
        private Label lbMsg;
        private Button btnBuy;
        private Button btnClose;

        public SMSTishi()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbMsg = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbMsg
            // 
            this.lbMsg.Location = new System.Drawing.Point(20, 20);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(300, 60);
            this.lbMsg.Text = "您的短信余额不足，会员消费、充值的短信通知将不能发送，请及时购买短信！";
            // 
            // btnBuy
            // 
            this.btnBuy.Location = new System.Drawing.Point(140, 90);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(85, 29);
            this.btnBuy.TabIndex = 0;
            this.btnBuy.Text = "购买短信";
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(235, 90);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭";
            // 
            // SMSTishi
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(340, 135);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.btnBuy);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMSTishi";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "短信提醒";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            // The purchase dialog is modal. The reminder closes once it returns, whether or not
            // anything was bought.
            new TortaVo.IXVELIN.Systems.frmSMS().ShowDialog();
            this.Close();
        }
    }
}
