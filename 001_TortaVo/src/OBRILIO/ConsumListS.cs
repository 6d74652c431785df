using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 账单查询：所选营业日已结账的账单（TBCheckIn）与其消费明细（TBEndConsumList），合计按结账方式分列，
    /// 可在前台打印机打印结帐单查询（PrintCountListTag）
    /// </summary>
    public class ConsumListS : BaseForm
    {
        private Label lbDate;
        private DateTimePicker dtpDate;
        private Button btnFind;
        private DataGridView gvCheckIn;
        private DataGridViewTextBoxColumn InputID;
        private DataGridViewTextBoxColumn TableID;
        private DataGridViewTextBoxColumn ConsumPrice;
        private DataGridViewTextBoxColumn SumShould;
        private DataGridViewTextBoxColumn Memos;
        private DataGridViewTextBoxColumn EndTime;
        private DataGridViewTextBoxColumn EndUserID;
        private DataGridView gvConsum;
        private DataGridViewTextBoxColumn MenuName;
        private DataGridViewTextBoxColumn SPrice;
        private DataGridViewTextBoxColumn Counts;
        private DataGridViewTextBoxColumn BuyFlagName;
        private Label lbTotal;
        private Button btnPrint;
        private Button btnClose;

        private DataTable dtCheckIn;
        private string[] rp = new string[0];

        public ConsumListS()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbDate = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.btnFind = new System.Windows.Forms.Button();
            this.gvCheckIn = new System.Windows.Forms.DataGridView();
            this.InputID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TableID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConsumPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumShould = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Memos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndUserID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gvConsum = new System.Windows.Forms.DataGridView();
            this.MenuName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Counts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BuyFlagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbTotal = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gvCheckIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDate
            // 
            this.lbDate.Location = new System.Drawing.Point(10, 12);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(70, 24);
            this.lbDate.Text = "营业日期";
            this.lbDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(86, 14);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(120, 21);
            this.dtpDate.TabIndex = 0;
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(216, 10);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(85, 29);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "查  询";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // gvCheckIn
            // 
            this.gvCheckIn.AllowUserToAddRows = false;
            this.gvCheckIn.AllowUserToDeleteRows = false;
            this.gvCheckIn.AutoGenerateColumns = false;
            this.gvCheckIn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InputID,
            this.TableID,
            this.ConsumPrice,
            this.SumShould,
            this.Memos,
            this.EndTime,
            this.EndUserID});
            this.gvCheckIn.Location = new System.Drawing.Point(10, 48);
            this.gvCheckIn.MultiSelect = false;
            this.gvCheckIn.Name = "gvCheckIn";
            this.gvCheckIn.ReadOnly = true;
            this.gvCheckIn.RowHeadersVisible = false;
            this.gvCheckIn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvCheckIn.Size = new System.Drawing.Size(560, 360);
            this.gvCheckIn.TabIndex = 2;
            this.gvCheckIn.SelectionChanged += new System.EventHandler(this.gvCheckIn_SelectionChanged);
            // 
            // InputID
            // 
            this.InputID.DataPropertyName = "InputID";
            this.InputID.HeaderText = "账单号";
            this.InputID.Name = "InputID";
            this.InputID.Width = 100;
            // 
            // TableID
            // 
            this.TableID.DataPropertyName = "TableID";
            this.TableID.HeaderText = "餐台";
            this.TableID.Name = "TableID";
            this.TableID.Width = 50;
            // 
            // ConsumPrice
            // 
            this.ConsumPrice.DataPropertyName = "ConsumPrice";
            this.ConsumPrice.HeaderText = "消费金额";
            this.ConsumPrice.Name = "ConsumPrice";
            this.ConsumPrice.Width = 70;
            // 
            // SumShould
            // 
            this.SumShould.DataPropertyName = "SumShould";
            this.SumShould.HeaderText = "应收金额";
            this.SumShould.Name = "SumShould";
            this.SumShould.Width = 70;
            // 
            // Memos
            // 
            this.Memos.DataPropertyName = "Memos";
            this.Memos.HeaderText = "结账方式";
            this.Memos.Name = "Memos";
            this.Memos.Width = 80;
            // 
            // EndTime
            // 
            this.EndTime.DataPropertyName = "EndTime";
            this.EndTime.HeaderText = "结账时间";
            this.EndTime.Name = "EndTime";
            this.EndTime.Width = 130;
            // 
            // EndUserID
            // 
            this.EndUserID.DataPropertyName = "EndUserID";
            this.EndUserID.HeaderText = "收银员";
            this.EndUserID.Name = "EndUserID";
            this.EndUserID.Width = 55;
            // 
            // gvConsum
            // 
            this.gvConsum.AllowUserToAddRows = false;
            this.gvConsum.AllowUserToDeleteRows = false;
            this.gvConsum.AutoGenerateColumns = false;
            this.gvConsum.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MenuName,
            this.SPrice,
            this.Counts,
            this.BuyFlagName});
            this.gvConsum.Location = new System.Drawing.Point(580, 48);
            this.gvConsum.Name = "gvConsum";
            this.gvConsum.ReadOnly = true;
            this.gvConsum.RowHeadersVisible = false;
            this.gvConsum.Size = new System.Drawing.Size(300, 360);
            this.gvConsum.TabIndex = 3;
            // 
            // MenuName
            // 
            this.MenuName.DataPropertyName = "MenuName";
            this.MenuName.HeaderText = "品名";
            this.MenuName.Name = "MenuName";
            this.MenuName.Width = 120;
            // 
            // SPrice
            // 
            this.SPrice.DataPropertyName = "SPrice";
            this.SPrice.HeaderText = "单价";
            this.SPrice.Name = "SPrice";
            this.SPrice.Width = 60;
            // 
            // Counts
            // 
            this.Counts.DataPropertyName = "Counts";
            this.Counts.HeaderText = "数量";
            this.Counts.Name = "Counts";
            this.Counts.Width = 50;
            // 
            // BuyFlagName
            // 
            this.BuyFlagName.DataPropertyName = "BuyFlagName";
            this.BuyFlagName.HeaderText = "类别";
            this.BuyFlagName.Name = "BuyFlagName";
            this.BuyFlagName.Width = 50;
            // 
            // lbTotal
            // 
            this.lbTotal.Location = new System.Drawing.Point(10, 416);
            this.lbTotal.Name = "lbTotal";
            this.lbTotal.Size = new System.Drawing.Size(680, 40);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(700, 420);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(85, 29);
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "打  印";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(795, 420);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "关  闭";
            // 
            // ConsumListS
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(890, 465);
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.gvCheckIn);
            this.Controls.Add(this.gvConsum);
            this.Controls.Add(this.lbTotal);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConsumListS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "账单查询";
            this.Load += new System.EventHandler(this.ConsumListS_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gvCheckIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).EndInit();
            this.ResumeLayout(false);
        }

        private void ConsumListS_Load(object sender, EventArgs e)
        {
            LoadList();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            LoadList();
        }

        /// <summary>
        /// 已结账账单的合计（where 为 TBCheckIn 的条件）：账单数、人数、消费额、现金、会员卡与积分、卡券、挂账、
        /// 优惠、赠送、微信、支付宝、外卖
        /// </summary>
        internal static DataRow GetTotals(string where, params GPParameter[] ps)
        {
            // Cash, Weixin and Ali all split ReceivedCash by SettleType 4, 6 and 7. Cash under any
            // other SettleType is counted in none of them. Card is card plus ticket. The where
            // text is pasted in as SQL, so its values must come through ps.
            string sql = "SELECT COUNT(*) Cnt,COALESCE(SUM(GuestCount),0) Guests,COALESCE(SUM(ConsumPrice),0) ConsumPrice,"
                + "COALESCE(SUM(CASE WHEN SettleType=4 THEN ReceivedCash ELSE 0 END),0) Cash,COALESCE(SUM(ReceivedCard+ReceivedTicket),0) Card,"
                + "COALESCE(SUM(ReceivedIC),0) IC,COALESCE(SUM(ReceivedCredit),0) Credit,COALESCE(SUM(CardDisCount+DJDisCount),0) DisCount,"
                + "COALESCE(SUM(SuiyiDisCount),0) Zeng,COALESCE(SUM(CASE WHEN SettleType=6 THEN ReceivedCash ELSE 0 END),0) Weixin,"
                + "COALESCE(SUM(CASE WHEN SettleType=7 THEN ReceivedCash ELSE 0 END),0) Ali,COALESCE(SUM(CASE WHEN TableID='外卖' THEN SumShould ELSE 0 END),0) Waimai"
                + " FROM TBCheckIn WHERE IsSettle=1 AND " + where;
            // An aggregate with no GROUP BY returns one row even when nothing matches. COALESCE
            // turns each empty sum into 0, so Rows[0] and Money never meet a missing row or
            // DBNull.
            return SqlHelper.ExecuteTables(sql, ps).Rows[0];
        }

        internal static string Money(DataRow dr, string col)
        {
            // Keeps one decimal place, e.g. 12.34 gives "12.3".
            return Convert.ToDecimal(dr[col]).ToString("0.0");
        }

        private void LoadList()
        {
            // The business day is matched as a yyyyMMdd string on EndWorkTime.
            GPParameter date = new GPParameter("@EndWorkTime", dtpDate.Value.ToString("yyyyMMdd"));
            dtCheckIn = SqlHelper.ExecuteTables("SELECT InputID,TableID,ConsumPrice,SumShould,Memos,EndTime,EndUserID FROM TBCheckIn WHERE IsSettle=1 AND EndWorkTime=@EndWorkTime ORDER BY InputID", date);
            gvCheckIn.DataSource = dtCheckIn;
            DataRow t = GetTotals("EndWorkTime=@EndWorkTime", new GPParameter("@EndWorkTime", dtpDate.Value.ToString("yyyyMMdd")));
            // rp keeps the fixed order that PrintCountListTag reads. Index 1 (guests) is not shown
            // in the label below. Weixin and Ali are merged into one entry, e.g. 30 + 20.5 gives
            // "50.5".
            rp = new string[] { t["Cnt"].ToString(), t["Guests"].ToString(), Money(t, "ConsumPrice"), Money(t, "Cash"), Money(t, "Card"), Money(t, "IC"), Money(t, "Credit"),
                Money(t, "DisCount"), Money(t, "Zeng"), (Convert.ToDecimal(t["Weixin"]) + Convert.ToDecimal(t["Ali"])).ToString("0.0"), Money(t, "Waimai") };
            lbTotal.Text = "账单数：" + rp[0] + "   消费总额：" + rp[2] + "   现金：" + rp[3] + "   会员卡：" + rp[4] + "   其它：" + rp[5]
                + "\n挂账：" + rp[6] + "   优惠：" + rp[7] + "   赠送：" + rp[8] + "   微信/支付宝：" + rp[9] + "   外卖：" + rp[10];
            ShowConsum();
        }

        private void gvCheckIn_SelectionChanged(object sender, EventArgs e)
        {
            ShowConsum();
        }

        private void ShowConsum()
        {
            string inputID = gvCheckIn.CurrentRow == null ? "" : gvCheckIn.CurrentRow.Cells["InputID"].Value.ToString();
            strCom = "SELECT MenuName,SPrice,Counts,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=TBEndConsumList.BuyFlag) BuyFlagName FROM TBEndConsumList WHERE InputID=@InputID ORDER BY OrderNo";
            gvConsum.DataSource = SqlHelper.ExecuteTables(strCom, new GPParameter("@InputID", inputID));
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (dtCheckIn.Rows.Count == 0)
            {
                ShowMsg("没有可打印的账单！");
                return;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("TableID");
            dt.Columns.Add("Price");
            dt.Columns.Add("Time");
            foreach (DataRow dr in dtCheckIn.Rows)
            {
                // The TableID column carries the bill number. An EndTime longer than 15 characters
                // is cut to characters 11-15, which is the HH:mm part of a yyyy-MM-dd HH:mm:ss
                // text.
                dt.Rows.Add(dr["InputID"].ToString(), Convert.ToDecimal(dr["SumShould"]).ToString("0.0"), dr["EndTime"].ToString().Length > 15 ? dr["EndTime"].ToString().Substring(11, 5) : dr["EndTime"].ToString());
            }
            PrintCountListTag(dt, rp);
        }
    }
}
