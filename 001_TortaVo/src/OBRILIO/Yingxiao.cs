using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 营销（网络版以上）：打开云端的营销页面，与系统菜单中的同名项目相同——电子卡券、团购、广告
    /// </summary>
    public class Yingxiao : BaseForm
    {
        private Button btnCoupon;
        private Button btnTuangou;
        private Button btnGuanggao;

        public Yingxiao()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.btnCoupon = new System.Windows.Forms.Button();
            this.btnTuangou = new System.Windows.Forms.Button();
            this.btnGuanggao = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCoupon
            // 
            this.btnCoupon.Location = new System.Drawing.Point(20, 20);
            this.btnCoupon.Name = "btnCoupon";
            this.btnCoupon.Size = new System.Drawing.Size(110, 60);
            this.btnCoupon.TabIndex = 0;
            this.btnCoupon.Text = "电子卡券";
            this.btnCoupon.Click += new System.EventHandler(this.btnCoupon_Click);
            // 
            // btnTuangou
            // 
            this.btnTuangou.Location = new System.Drawing.Point(150, 20);
            this.btnTuangou.Name = "btnTuangou";
            this.btnTuangou.Size = new System.Drawing.Size(110, 60);
            this.btnTuangou.TabIndex = 1;
            this.btnTuangou.Text = "团购";
            this.btnTuangou.Click += new System.EventHandler(this.btnTuangou_Click);
            // 
            // btnGuanggao
            // 
            this.btnGuanggao.Location = new System.Drawing.Point(280, 20);
            this.btnGuanggao.Name = "btnGuanggao";
            this.btnGuanggao.Size = new System.Drawing.Size(110, 60);
            this.btnGuanggao.TabIndex = 2;
            this.btnGuanggao.Text = "广告";
            this.btnGuanggao.Click += new System.EventHandler(this.btnGuanggao_Click);
            // 
            // Yingxiao
            // 
            this.ClientSize = new System.Drawing.Size(410, 100);
            this.Controls.Add(this.btnCoupon);
            this.Controls.Add(this.btnTuangou);
            this.Controls.Add(this.btnGuanggao);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Yingxiao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "营销";
            this.ResumeLayout(false);
        }

        private void btnCoupon_Click(object sender, EventArgs e)
        {
            // Process.Start hands the URL to the system's default handler.
            System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Coupon");
        }

        private void btnTuangou_Click(object sender, EventArgs e)
        {
            // The shop id is passed so the page opens for this shop.
            System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Malls/systemLogin/0?shopId=" + ParamInfo.SHOP_ID);
        }

        private void btnGuanggao_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/About?flg=01");
        }
    }
}
