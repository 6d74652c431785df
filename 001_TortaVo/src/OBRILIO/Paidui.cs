using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 排队取号：按就餐人数发当天的下一个排队号，在前台打印机打印排队单（带本店小程序码）
    /// </summary>
    public class Paidui : BaseForm
    {
        private Label lbNum;
        private NumTextBox txtNum;
        private Label lbNoT;
        private Label lbNo;
        private Button btnOK;
        private Button btnClose;

        // 当天已发的排队号
        private static string noDate = "";
        /// <summary>
        /// Static, so the count is shared by every Paidui window and is held only in memory. It
        /// starts again at 1 whenever the program restarts.
        /// </summary>
        private static int lastNo = 0;

        public Paidui()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbNum = new System.Windows.Forms.Label();
            this.txtNum = new TortaVo.Common.Controls.NumTextBox();
            this.lbNoT = new System.Windows.Forms.Label();
            this.lbNo = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbNum
            // 
            this.lbNum.Location = new System.Drawing.Point(10, 20);
            this.lbNum.Name = "lbNum";
            this.lbNum.Size = new System.Drawing.Size(80, 24);
            this.lbNum.Text = "就餐人数";
            this.lbNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(96, 22);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(180, 21);
            this.txtNum.TabIndex = 0;
            this.txtNum.Text = "2";
            // 
            // lbNoT
            // 
            this.lbNoT.Location = new System.Drawing.Point(10, 56);
            this.lbNoT.Name = "lbNoT";
            this.lbNoT.Size = new System.Drawing.Size(80, 24);
            this.lbNoT.Text = "排队号码";
            this.lbNoT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbNo
            // 
            this.lbNo.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.lbNo.ForeColor = System.Drawing.Color.Red;
            this.lbNo.Location = new System.Drawing.Point(96, 54);
            this.lbNo.Name = "lbNo";
            this.lbNo.Size = new System.Drawing.Size(180, 28);
            this.lbNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(96, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "取号打印";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(191, 96);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关  闭";
            // 
            // Paidui
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(300, 140);
            this.Controls.Add(this.lbNum);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lbNoT);
            this.Controls.Add(this.lbNo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Paidui";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "排队取号";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int num;
            if (!int.TryParse(txtNum.Text.Trim(), out num) || num <= 0)
            {
                ShowMsg("请输入就餐人数！");
                txtNum.Focus();
                return;
            }
            // The first ticket on a new calendar day resets the count, so numbering starts at 1
            // each day.
            if (noDate != DateTime.Now.ToString("yyyyMMdd"))
            {
                noDate = DateTime.Now.ToString("yyyyMMdd");
                lastNo = 0;
            }
            lastNo++;
            // Padded to three digits, so 7 prints as 007.
            lbNo.Text = lastNo.ToString("000");
            // 本店小程序码：系统菜单“云端管理”下载后存于 PRINT_TAGE_XCX.JPG
            Image img = File.Exists("PRINT_TAGE_XCX.JPG") ? Image.FromFile("PRINT_TAGE_XCX.JPG") : TortaVo.Properties.Resources.PRINT_TAGE_XCX;
            PrintPaiduiTag("排 队 单", new string[] { "排队号码：" + lbNo.Text, "就餐人数：" + num + "位" }, img);
        }
    }
}
