using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Systems
{
    /// <summary>
    /// 关于我们（帮助菜单）：系统版本与服务商的联系方式
    /// </summary>
    public class frmAbout : BaseForm
    {
        private PictureBox picLogo;
        private Label lbVersion;
        private Label lbService;
        private Label lbTel;
        private Label lbSite;
        private Button btnOK;

        public frmAbout()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbService = new System.Windows.Forms.Label();
            this.lbTel = new System.Windows.Forms.Label();
            this.lbSite = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Image = global::TortaVo.Properties.Resources.sys_version;
            this.picLogo.Location = new System.Drawing.Point(20, 20);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(80, 80);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lbVersion
            // 
            this.lbVersion.Location = new System.Drawing.Point(110, 20);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(260, 20);
            // 
            // lbService
            // 
            this.lbService.Location = new System.Drawing.Point(110, 44);
            this.lbService.Name = "lbService";
            this.lbService.Size = new System.Drawing.Size(260, 20);
            // 
            // lbTel
            // 
            this.lbTel.Location = new System.Drawing.Point(110, 68);
            this.lbTel.Name = "lbTel";
            this.lbTel.Size = new System.Drawing.Size(260, 20);
            // 
            // lbSite
            // 
            this.lbSite.Location = new System.Drawing.Point(110, 92);
            this.lbSite.Name = "lbSite";
            this.lbSite.Size = new System.Drawing.Size(260, 20);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(285, 126);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确  定";
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(390, 170);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbService);
            this.Controls.Add(this.lbTel);
            this.Controls.Add(this.lbSite);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "关于我们";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            lbVersion.Text = "系统版本：" + ParamInfo.VERSION;
            lbService.Text = "服  务  商：" + ParamInfo.SEVICE_CON;
            lbTel.Text = "服务电话：" + ParamInfo.SEVICE_TEL;
            lbSite.Text = "网      站：www." + ParamInfo.MSW_IP;
        }
    }
}
