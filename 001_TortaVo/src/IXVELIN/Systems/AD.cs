using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Systems
{
    /// <summary>
    /// 客显副屏：左侧为广告（店名与广告语），右侧为当前账单（单号、餐台、消费明细、应收金额）与收款二维码。
    /// 主界面在第二屏打开（KEXIAN "1"），结账窗体按名称 "AD" 找到它并填写 lbID、lbTable、lbMoney、setList、imgQR。
    /// </summary>
    public class AD : BaseForm
    {
        private Label lbShop;
        private Label lbAd;
        private Panel pnlBill;
        private Label lbIDT;
        public Label lbID;
        private Label lbTableT;
        public Label lbTable;
        private ListView lvList;
        private ColumnHeader colName;
        private ColumnHeader colNum;
        private ColumnHeader colPrice;
        private Label lbMoneyT;
        public Label lbMoney;
        public PictureBox imgQR;

        public AD()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbShop = new System.Windows.Forms.Label();
            this.lbAd = new System.Windows.Forms.Label();
            this.pnlBill = new System.Windows.Forms.Panel();
            this.lbIDT = new System.Windows.Forms.Label();
            this.lbID = new System.Windows.Forms.Label();
            this.lbTableT = new System.Windows.Forms.Label();
            this.lbTable = new System.Windows.Forms.Label();
            this.lvList = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colNum = new System.Windows.Forms.ColumnHeader();
            this.colPrice = new System.Windows.Forms.ColumnHeader();
            this.lbMoneyT = new System.Windows.Forms.Label();
            this.lbMoney = new System.Windows.Forms.Label();
            this.imgQR = new System.Windows.Forms.PictureBox();
            this.pnlBill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgQR)).BeginInit();
            this.SuspendLayout();
            // 
            // lbShop
            // 
            this.lbShop.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbShop.Font = new System.Drawing.Font("宋体", 28F, System.Drawing.FontStyle.Bold);
            this.lbShop.ForeColor = System.Drawing.Color.White;
            this.lbShop.Name = "lbShop";
            this.lbShop.Size = new System.Drawing.Size(480, 80);
            this.lbShop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbAd
            // 
            this.lbAd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbAd.Font = new System.Drawing.Font("宋体", 20F);
            this.lbAd.ForeColor = System.Drawing.Color.White;
            this.lbAd.Name = "lbAd";
            this.lbAd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlBill
            // 
            this.pnlBill.BackColor = System.Drawing.Color.White;
            this.pnlBill.Controls.Add(this.lbIDT);
            this.pnlBill.Controls.Add(this.lbID);
            this.pnlBill.Controls.Add(this.lbTableT);
            this.pnlBill.Controls.Add(this.lbTable);
            this.pnlBill.Controls.Add(this.lvList);
            this.pnlBill.Controls.Add(this.lbMoneyT);
            this.pnlBill.Controls.Add(this.lbMoney);
            this.pnlBill.Controls.Add(this.imgQR);
            this.pnlBill.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBill.Name = "pnlBill";
            this.pnlBill.Size = new System.Drawing.Size(320, 480);
            // 
            // lbIDT
            // 
            this.lbIDT.Location = new System.Drawing.Point(10, 10);
            this.lbIDT.Name = "lbIDT";
            this.lbIDT.Size = new System.Drawing.Size(60, 24);
            this.lbIDT.Text = "单  号：";
            this.lbIDT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbID
            // 
            this.lbID.Location = new System.Drawing.Point(70, 10);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(240, 24);
            this.lbID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbTableT
            // 
            this.lbTableT.Location = new System.Drawing.Point(10, 38);
            this.lbTableT.Name = "lbTableT";
            this.lbTableT.Size = new System.Drawing.Size(60, 24);
            this.lbTableT.Text = "餐  台：";
            this.lbTableT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbTable
            // 
            this.lbTable.Location = new System.Drawing.Point(70, 38);
            this.lbTable.Name = "lbTable";
            this.lbTable.Size = new System.Drawing.Size(240, 24);
            this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lvList
            // 
            this.lvList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colNum,
            this.colPrice});
            this.lvList.FullRowSelect = true;
            this.lvList.Location = new System.Drawing.Point(10, 68);
            this.lvList.Name = "lvList";
            this.lvList.Size = new System.Drawing.Size(300, 240);
            this.lvList.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "品名";
            this.colName.Width = 160;
            // 
            // colNum
            // 
            this.colNum.Text = "数量";
            this.colNum.Width = 60;
            // 
            // colPrice
            // 
            this.colPrice.Text = "单价";
            this.colPrice.Width = 70;
            // 
            // lbMoneyT
            // 
            this.lbMoneyT.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold);
            this.lbMoneyT.Location = new System.Drawing.Point(10, 316);
            this.lbMoneyT.Name = "lbMoneyT";
            this.lbMoneyT.Size = new System.Drawing.Size(100, 30);
            this.lbMoneyT.Text = "应收：";
            this.lbMoneyT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMoney
            // 
            this.lbMoney.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold);
            this.lbMoney.ForeColor = System.Drawing.Color.Red;
            this.lbMoney.Location = new System.Drawing.Point(110, 316);
            this.lbMoney.Name = "lbMoney";
            this.lbMoney.Size = new System.Drawing.Size(200, 30);
            this.lbMoney.Text = "0.0";
            this.lbMoney.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // imgQR
            // 
            this.imgQR.Location = new System.Drawing.Point(85, 352);
            this.imgQR.Name = "imgQR";
            this.imgQR.Size = new System.Drawing.Size(120, 120);
            this.imgQR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgQR.Visible = false;
            // 
            // AD
            // 
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.Controls.Add(this.lbAd);
            this.Controls.Add(this.lbShop);
            this.Controls.Add(this.pnlBill);
            this.Name = "AD";
            this.ShowInTaskbar = false;
            this.Text = "AD";
            this.Load += new System.EventHandler(this.AD_Load);
            this.pnlBill.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgQR)).EndInit();
            this.ResumeLayout(false);
        }

        private void AD_Load(object sender, EventArgs e)
        {
            // Shop name and slogan are read once on load. Later ParamInfo changes show only after
            // the form is reopened.
            lbShop.Text = ParamInfo.SHOP_NM;
            lbAd.Text = ParamInfo.GUANGGAOYU;
        }

        /// <summary>
        /// 显示账单明细：各行的 nm（品名）、num（数量）、price（单价）
        /// </summary>
        public void setList(DataTable dt)
        {
            // Clearing first makes each call replace the whole bill, and an empty table leaves the
            // list blank. Rows need nm, num and price columns. A DBNull cell shows as empty text.
            lvList.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                lvList.Items.Add(new ListViewItem(new string[] { dr["nm"].ToString(), dr["num"].ToString(), dr["price"].ToString() }));
            }
        }
    }
}
