using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 电话外卖下单（送餐按钮或来电显示打开，phone 为来电号码）：按电话从外卖顾客表（TBTakeAway）带出地址与订餐次数，
    /// 按编码点菜；下单即按货到付款（现金）结账——与终端的电话外卖（SocketManager D0001，订单类别 2）相同：
    /// 写账单 TBCheckIn（餐台“外卖”）、TBEndConsumList、减库存，记入外卖订单 TBWaimaiList（状态 8）与 TBTakeAway，
    /// 在前台打印机打印带电话、地址的外卖单
    /// </summary>
    public class TakeAway : BaseForm
    {
        protected Label lbTel;
        protected TextBox txtTel;
        protected Label lbAdds;
        protected TextBox txtAdds;
        protected Label lbMemo;
        protected TextBox txtMemo;
        protected Label lbInfo;
        protected Label lbID;
        protected TextBox txtID;
        protected Label lbNum;
        protected NumTextBox txtNum;
        protected Button btnAdd;
        protected DataGridView gvList;
        private DataGridViewTextBoxColumn MenuName;
        private DataGridViewTextBoxColumn SPrice;
        private DataGridViewTextBoxColumn Counts;
        private DataGridViewTextBoxColumn Price;
        protected Label lbTotal;
        protected Button btnDel;
        protected Button btnOK;
        protected Button btnClose;

        private DataTable dtConsum;
        /// <summary>
        /// Sum of every row's Price, refreshed by SetTotal after each add or delete. It becomes the
        /// bill total, the cash received and the printed amount.
        /// </summary>
        private decimal total = 0;

        public TakeAway(string phone)
        {
            InitializeComponent();
            txtTel.Text = phone;
        }

        private void InitializeComponent()
        {
            this.lbTel = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.lbAdds = new System.Windows.Forms.Label();
            this.txtAdds = new System.Windows.Forms.TextBox();
            this.lbMemo = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.lbInfo = new System.Windows.Forms.Label();
            this.lbID = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.lbNum = new System.Windows.Forms.Label();
            this.txtNum = new TortaVo.Common.Controls.NumTextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.gvList = new System.Windows.Forms.DataGridView();
            this.MenuName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Counts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbTotal = new System.Windows.Forms.Label();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTel
            // 
            this.lbTel.Location = new System.Drawing.Point(10, 14);
            this.lbTel.Name = "lbTel";
            this.lbTel.Size = new System.Drawing.Size(70, 24);
            this.lbTel.Text = "联系电话";
            this.lbTel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(86, 16);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(160, 21);
            this.txtTel.TabIndex = 0;
            this.txtTel.Leave += new System.EventHandler(this.txtTel_Leave);
            // 
            // lbAdds
            // 
            this.lbAdds.Location = new System.Drawing.Point(10, 46);
            this.lbAdds.Name = "lbAdds";
            this.lbAdds.Size = new System.Drawing.Size(70, 24);
            this.lbAdds.Text = "送餐地址";
            this.lbAdds.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAdds
            // 
            this.txtAdds.Location = new System.Drawing.Point(86, 48);
            this.txtAdds.Name = "txtAdds";
            this.txtAdds.Size = new System.Drawing.Size(390, 21);
            this.txtAdds.TabIndex = 1;
            // 
            // lbMemo
            // 
            this.lbMemo.Location = new System.Drawing.Point(10, 78);
            this.lbMemo.Name = "lbMemo";
            this.lbMemo.Size = new System.Drawing.Size(70, 24);
            this.lbMemo.Text = "备    注";
            this.lbMemo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(86, 80);
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Size = new System.Drawing.Size(390, 21);
            this.txtMemo.TabIndex = 2;
            // 
            // lbInfo
            // 
            this.lbInfo.ForeColor = System.Drawing.Color.Blue;
            this.lbInfo.Location = new System.Drawing.Point(256, 14);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(220, 24);
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbID
            // 
            this.lbID.Location = new System.Drawing.Point(10, 112);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(70, 24);
            this.lbID.Text = "商品编码";
            this.lbID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(86, 114);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(160, 21);
            this.txtID.TabIndex = 3;
            this.txtID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtID_KeyPress);
            // 
            // lbNum
            // 
            this.lbNum.Location = new System.Drawing.Point(250, 112);
            this.lbNum.Name = "lbNum";
            this.lbNum.Size = new System.Drawing.Size(40, 24);
            this.lbNum.Text = "数量";
            this.lbNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(296, 114);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(80, 21);
            this.txtNum.TabIndex = 4;
            this.txtNum.Text = "1";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(391, 110);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 29);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "添  加";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // gvList
            // 
            this.gvList.AllowUserToAddRows = false;
            this.gvList.AllowUserToDeleteRows = false;
            this.gvList.AutoGenerateColumns = false;
            this.gvList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MenuName,
            this.SPrice,
            this.Counts,
            this.Price});
            this.gvList.Location = new System.Drawing.Point(10, 148);
            this.gvList.MultiSelect = false;
            this.gvList.Name = "gvList";
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.Size = new System.Drawing.Size(466, 220);
            this.gvList.TabIndex = 6;
            // 
            // MenuName
            // 
            this.MenuName.DataPropertyName = "MenuName";
            this.MenuName.HeaderText = "品名";
            this.MenuName.Name = "MenuName";
            this.MenuName.Width = 200;
            // 
            // SPrice
            // 
            this.SPrice.DataPropertyName = "SPrice";
            this.SPrice.HeaderText = "单价";
            this.SPrice.Name = "SPrice";
            this.SPrice.Width = 80;
            // 
            // Counts
            // 
            this.Counts.DataPropertyName = "Counts";
            this.Counts.HeaderText = "数量";
            this.Counts.Name = "Counts";
            this.Counts.Width = 80;
            // 
            // Price
            // 
            this.Price.DataPropertyName = "Price";
            this.Price.HeaderText = "金额";
            this.Price.Name = "Price";
            this.Price.Width = 80;
            // 
            // lbTotal
            // 
            this.lbTotal.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.lbTotal.ForeColor = System.Drawing.Color.Red;
            this.lbTotal.Location = new System.Drawing.Point(10, 378);
            this.lbTotal.Name = "lbTotal";
            this.lbTotal.Size = new System.Drawing.Size(180, 29);
            this.lbTotal.Text = "合计：0.0";
            this.lbTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(201, 378);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(85, 29);
            this.btnDel.TabIndex = 7;
            this.btnDel.Text = "删  除";
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(296, 378);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "下  单";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(391, 378);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "关  闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // TakeAway
            // 
            this.ClientSize = new System.Drawing.Size(490, 420);
            this.Controls.Add(this.lbTel);
            this.Controls.Add(this.txtTel);
            this.Controls.Add(this.lbAdds);
            this.Controls.Add(this.txtAdds);
            this.Controls.Add(this.lbMemo);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.lbID);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lbNum);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.gvList);
            this.Controls.Add(this.lbTotal);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TakeAway";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "电话外卖";
            this.Load += new System.EventHandler(this.TakeAway_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void TakeAway_Load(object sender, EventArgs e)
        {
            // Column names must match the grid's DataPropertyName values and the fields read when
            // saving and printing. Price and quantity columns are decimal so they can be summed
            // and multiplied.
            dtConsum = new DataTable();
            foreach (string col in new string[] { "MenuID", "MenuName", "UnitName", "PlaceID", "UnitID", "ClassID", "MenuType", "IsStock", "BuyFlag" })
            {
                dtConsum.Columns.Add(col, typeof(string));
            }
            foreach (string col in new string[] { "SPrice", "Counts", "Price", "CPrice", "MPrice", "Rate" })
            {
                dtConsum.Columns.Add(col, typeof(decimal));
            }
            gvList.DataSource = dtConsum;
            // Looks up the phone passed to the constructor as soon as the form opens.
            GetTakeAwayInfo();
        }

        private void txtTel_Leave(object sender, EventArgs e)
        {
            GetTakeAwayInfo();
        }

        /// <summary>
        /// 老顾客：带出上次的送餐地址与订餐次数、累计金额
        /// </summary>
        private void GetTakeAwayInfo()
        {
            lbInfo.Text = "";
            if (txtTel.Text.Trim() == "")
                return;
            DataTable dt = SqlHelper.ExecuteTables("SELECT Adds,Price,Counts FROM TBTakeAway WHERE Tel=@Tel", new GPParameter("@Tel", txtTel.Text.Trim()));
            if (dt.Rows.Count > 0)
            {
                // A saved address is filled in only when the box is empty. Leaving the phone box
                // again never overwrites an address the operator typed.
                if (txtAdds.Text.Trim() == "")
                {
                    txtAdds.Text = dt.Rows[0]["Adds"].ToString();
                }
                lbInfo.Text = "老顾客：订餐" + dt.Rows[0]["Counts"] + "次，累计" + Convert.ToDecimal(dt.Rows[0]["Price"]).ToString("0.0") + "元";
            }
            else
            {
                lbInfo.Text = "新顾客";
            }
        }

        private void txtID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Handled stops the Enter key from reaching the text box, so Enter only adds the
                // item.
                e.Handled = true;
                AddMenu();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddMenu();
        }

        /// <summary>
        /// 按编码或助记码（与主界面相同，编码可省略末位的规格号 1）加入菜品，同一菜品累加数量
        /// </summary>
        private void AddMenu()
        {
            decimal num;
            // Fractional quantities are allowed. Zero, negative or non-numeric input is rejected.
            if (!decimal.TryParse(txtNum.Text.Trim(), out num) || num <= 0)
            {
                ShowMsg("请输入正确的数量！");
                txtNum.Focus();
                return;
            }
            string id = txtID.Text.Trim();
            if (id == "")
            {
                txtID.Focus();
                return;
            }
            // The code is tried as typed and with a trailing 1, so typing 1001 also finds 10011.
            // Classes 1 and 3 are excluded, as are items not on sale, stopped, or with UseYn other
            // than 0. When several match, the first in menu order wins.
            strCom = "SELECT MenuID,MenuName0 MenuName,UnitName0 UnitName,SPrice,CPrice,MPrice,Rate,PlaceID,UnitID,ClassID,IsCompo,IsStock FROM ViewMenuList"
                + " WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID=@ID1 OR QueryID=@ID1 OR MenuID=@ID OR QueryID=@ID) ORDER BY COrderID,OrderID";
            DataTable dt = SqlHelper.ExecuteTables(strCom, new GPParameter("@ID1", id + "1"), new GPParameter("@ID", id));
            if (dt.Rows.Count == 0)
            {
                ShowMsg("条码有误，商品不存在！");
                txtID.Focus();
                txtID.SelectAll();
                return;
            }
            DataRow menu = dt.Rows[0];
            // Single quotes are doubled because the value goes into a DataTable filter expression.
            DataRow[] same = dtConsum.Select("MenuID='" + menu["MenuID"].ToString().Replace("'", "''") + "'");
            if (same.Length > 0)
            {
                // An item already in the list only gains quantity. Its amount is recomputed from
                // the stored unit price, e.g. 12.5 × 3 = 37.5.
                same[0]["Counts"] = Convert.ToDecimal(same[0]["Counts"]) + num;
                same[0]["Price"] = Convert.ToDecimal(same[0]["SPrice"]) * Convert.ToDecimal(same[0]["Counts"]);
            }
            else
            {
                DataRow dr = dtConsum.NewRow();
                dr["MenuID"] = menu["MenuID"].ToString();
                dr["MenuName"] = menu["MenuName"].ToString();
                dr["UnitName"] = menu["UnitName"].ToString();
                dr["PlaceID"] = menu["PlaceID"].ToString();
                dr["UnitID"] = menu["UnitID"].ToString();
                dr["ClassID"] = menu["ClassID"].ToString();
                dr["MenuType"] = menu["IsCompo"].ToString();
                dr["IsStock"] = menu["IsStock"].ToString();
                dr["BuyFlag"] = "1";
                dr["SPrice"] = Convert.ToDecimal(menu["SPrice"]);
                dr["Counts"] = num;
                dr["Price"] = Convert.ToDecimal(menu["SPrice"]) * num;
                dr["CPrice"] = Convert.ToDecimal(menu["CPrice"]);
                dr["MPrice"] = Convert.ToDecimal(menu["MPrice"]);
                dr["Rate"] = Convert.ToDecimal(menu["Rate"]);
                dtConsum.Rows.Add(dr);
            }
            SetTotal();
            txtID.Text = "";
            txtNum.Text = "1";
            txtID.Focus();
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            if (gvList.CurrentRow == null)
            {
                ShowMsg("请选择要删除的菜品！");
                return;
            }
            // The grid row index is used as the DataTable index. This holds only while the grid
            // shows the rows in table order.
            dtConsum.Rows.RemoveAt(gvList.CurrentRow.Index);
            SetTotal();
        }

        private void SetTotal()
        {
            total = 0;
            foreach (DataRow dr in dtConsum.Rows)
            {
                total += Convert.ToDecimal(dr["Price"]);
            }
            lbTotal.Text = "合计：" + total.ToString("0.0");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string tel = txtTel.Text.Trim();
            if (tel == "")
            {
                ShowMsg("请输入联系电话！");
                txtTel.Focus();
                return;
            }
            if (txtAdds.Text.Trim() == "")
            {
                ShowMsg("请输入送餐地址！");
                txtAdds.Focus();
                return;
            }
            if (dtConsum.Rows.Count == 0)
            {
                ShowMsg("请添加外卖的菜品！");
                txtID.Focus();
                return;
            }
            // Declared outside the try so the committed bill number is still available for
            // printing.
            string inputID = "";
            try
            {
                // Server time drives the bill number and the business day, so every terminal
                // counts the same way.
                DateTime now = gf.GetServerTime();
                using (GPConnection conn = new GPConnection())
                using (GPTransaction dbTrans = new GPTransaction(conn))
                {
                    inputID = SqlHelper.ExecuteScalar("SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)=@Date", new GPParameter("@Date", now.ToString("yyyyMMdd"))).ToString();
                    // The bill number is the date plus a four-digit sequence. If today's highest
                    // ends in 0041, the new one ends in 0042; an empty result starts at 0001.
                    inputID = now.ToString("yyyyMMdd") + (inputID == "" ? 1 : Convert.ToInt32(inputID.Substring(8, 4)) + 1).ToString("0000");
                    // 营业日：早于第一个时段开始时间的算前一天
                    string workTime = now.ToString("yyyyMMdd");
                    string fisTime = SqlHelper.ExecuteScalar("SELECT MIN(StartTime) FROM TBOrderList").ToString();
                    // The time as HHmm is compared as a number with the earliest period start. At
                    // 01:30 (130) against a start of 1000, the bill belongs to the previous day.
                    // With no periods, today is kept.
                    if (fisTime.Trim() != "" && Convert.ToInt32(now.ToString("HHmm")) < Convert.ToInt32(fisTime))
                    {
                        workTime = now.AddDays(-1).ToString("yyyyMMdd");
                    }
                    decimal cost = 0;
                    foreach (DataRow dr in dtConsum.Rows)
                    {
                        // Cost is CPrice times quantity summed over all items, e.g. 2 × 8.0 + 1 ×
                        // 5.0 = 21.0, saved as SumCost.
                        cost += Convert.ToDecimal(dr["CPrice"]) * Convert.ToDecimal(dr["Counts"]);
                    }
                    string nowText = now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The bill is written already settled: IsSettle 1, SettleType 4, the whole
                    // total as cash received. Opening and closing time, user, place and counter
                    // are the same.
                    GPParameter[] p = new GPParameter[] {
                        new GPParameter("@InputID", inputID), new GPParameter("@CheckInFlag", "2"), new GPParameter("@TableID", "外卖"),
                        new GPParameter("@GuestCount", "1"), new GPParameter("@GuestName", "外卖"), new GPParameter("@StrTime", nowText),
                        new GPParameter("@StrWorkTime", workTime), new GPParameter("@StrUserID", ParamInfo.USER_ID), new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID),
                        new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID), new GPParameter("@StrOrderID", "1"), new GPParameter("@GroupID", ""),
                        new GPParameter("@ConsumPrice", total), new GPParameter("@BaseConsume", "0"), new GPParameter("@Service", "0"),
                        new GPParameter("@Rate", "0"), new GPParameter("@SumShould", total), new GPParameter("@CardDisCount", "0"),
                        new GPParameter("@DisCountType", ""), new GPParameter("@DisCountCard", ""), new GPParameter("@PointCard", ""),
                        new GPParameter("@PointNum", "0"), new GPParameter("@SuiyiDisCount", "0"), new GPParameter("@DJDisCount", "0"),
                        new GPParameter("@ReceivedCard", "0"), new GPParameter("@MenberID", ""), new GPParameter("@CardID", ""),
                        new GPParameter("@ReceivedTicket", "0"), new GPParameter("@ReceivedIC", "0"), new GPParameter("@ICCardNO", ""),
                        new GPParameter("@ReceivedCredit", "0"), new GPParameter("@CompanyID", ""), new GPParameter("@IsSettle", "1"),
                        new GPParameter("@SettleType", "4"), new GPParameter("@ReceivedCash", total), new GPParameter("@SumCost", cost),
                        new GPParameter("@MPrice", "0"), new GPParameter("@Memos", "货到付款"), new GPParameter("@EndTime", nowText),
                        new GPParameter("@EndWorkTime", workTime), new GPParameter("@EndUserID", ParamInfo.USER_ID), new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID),
                        new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID), new GPParameter("@EndOrderID", "1"), new GPParameter("@Invoice", "0"),
                        new GPParameter("@Deposit", "0"), new GPParameter("@FanDate", "1900-01-01"), new GPParameter("@InputIDP", inputID) };
                    SqlHelper.ExecuteNonQuery(dbTrans, GetInserTBCheckInQuery(), p);

                    int orderNo = 0;
                    foreach (DataRow dr in dtConsum.Rows)
                    {
                        orderNo++;
                        SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBEndConsumList(),
                            new GPParameter("@InputID", inputID), new GPParameter("@OrderNo", orderNo), new GPParameter("@MenuID", dr["MenuID"].ToString()),
                            new GPParameter("@SPrice", dr["SPrice"]), new GPParameter("@ZPrice", dr["SPrice"]), new GPParameter("@CPrice", dr["CPrice"]),
                            new GPParameter("@MPrice", dr["MPrice"]), new GPParameter("@Rate", dr["Rate"]), new GPParameter("@BuyTime", nowText),
                            new GPParameter("@BuyFlag", dr["BuyFlag"].ToString()), new GPParameter("@TargetID", ""), new GPParameter("@BuyType", "0"),
                            new GPParameter("@Counts", dr["Counts"]), new GPParameter("@CountFlag", "1"), new GPParameter("@InUser", ParamInfo.USER_ID),
                            new GPParameter("@TerminalID", "0"), new GPParameter("@Memos", ""), new GPParameter("@PlaceID", dr["PlaceID"].ToString()),
                            new GPParameter("@MenuType", dr["MenuType"].ToString()), new GPParameter("@UnitID", dr["UnitID"].ToString()), new GPParameter("@ClassID", dr["ClassID"].ToString()),
                            new GPParameter("@SettleType", "4"), new GPParameter("@MenuName", dr["MenuName"].ToString()));
                        // Stock is changed through the same transaction as the bill. The IsStock
                        // flag is passed as 1 or 0.
                        SetStockInfo(dbTrans, dr["MenuID"].ToString(), Convert.ToDecimal(dr["Counts"]), 1, dr["IsStock"].ToString() == "1" ? 1 : 0);
                    }

                    // 外卖订单（与终端电话外卖的 Memos 格式相同）
                    string guid = Guid.NewGuid().ToString();
                    // The same guid keys the row and starts Memos. The remaining fields are
                    // ≌-separated, with the phone appearing twice. They must keep this order to
                    // match the terminal's phone orders.
                    string memos = guid + "⊥" + inputID + "≌" + tel + "≌" + total.ToString("0.0") + "≌立即送达≌货到付款≌" + txtMemo.Text.Trim() + "≌1≌" + tel + "≌电话";
                    SqlHelper.ExecuteNonQuery(dbTrans, "INSERT INTO TBWaimaiList (guid,InputID,Tel,Adds,States,Memos,paotuiNM,paotuiTel,openID,inDate,udate) VALUES (@guid,@InputID,@Tel,@Adds,@States,@Memos,'','','',@inDate,@udate)",
                        new GPParameter("@guid", guid), new GPParameter("@InputID", inputID), new GPParameter("@Tel", "电话：" + tel), new GPParameter("@Adds", txtAdds.Text.Trim()),
                        new GPParameter("@States", WaimaiList.ST_TEL), new GPParameter("@Memos", memos), new GPParameter("@inDate", nowText), new GPParameter("@udate", nowText));

                    // 外卖顾客：累计金额与次数
                    if (SqlHelper.ExecuteNonQuery(dbTrans, "UPDATE TBTakeAway SET Adds=@Adds,Price=Price+@Price,Counts=Counts+1 WHERE Tel=@Tel",
                        new GPParameter("@Adds", txtAdds.Text.Trim()), new GPParameter("@Price", total), new GPParameter("@Tel", tel)) == 0)
                    {
                        // Reached only when the update touched no row, i.e. a new phone. The
                        // customer starts with one order.
                        SqlHelper.ExecuteNonQuery(dbTrans, "INSERT INTO TBTakeAway (Tel,Adds,Price,Counts) VALUES (@Tel,@Adds,@Price,1)",
                            new GPParameter("@Tel", tel), new GPParameter("@Adds", txtAdds.Text.Trim()), new GPParameter("@Price", total));
                    }
                    // Nothing is committed unless every statement above succeeded. On any error
                    // the message is shown and the form stays open with nothing printed.
                    dbTrans.Commit();
                }
            }
            catch (Exception ex)
            {
                ShowMsg("发生错误：" + ex.Message);
                return;
            }

            // Printing comes after the commit, so only a saved order is printed, with the phone
            // and address on the slip.
            PrintCheckOutTagAPP(dtConsum, inputID, "外卖", total.ToString("0.0"), 0, total.ToString("0.0"), false, "0", "", "0", "0", "0", "", 0, "", tel, txtAdds.Text.Trim(), 2);
            ShowMsg("下单成功！");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
