using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 外卖订单列表（TBWaimaiList）：云端推送的扫码/平台订单由主界面交给 AddConsums，退单、完成、状态变化、
    /// 退款由 OrderCancel、OrderEnd、OrderChangeStates、OrderRefund 记入；主界面在订单到来时经线程 bg（Main）/
    /// bc（MainC）打开本窗体。
    /// 订单内容与 Memos 同格式（“≌”分隔：0 单号、1 顾客、2 金额、3 送达时间、4 付款方式、5 备注、…、9 电话、10 地址）。
    /// 状态 States：0 新订单，1 等待跑腿接单（Daijia），2 跑腿已接单（云端 Paotui 消息），4 已接单，6 店内配送
    /// （终端 D0003），7 已完成，8 电话外卖（TakeAway），9 已取消，10 退款；其它为云端给出的状态。
    /// </summary>
    public class WaimaiList : BaseForm
    {
        public const string ST_NEW = "0";
        public const string ST_PAOTUI = "1";
        public const string ST_END = "7";
        public const string ST_TEL = "8";
        public const string ST_CANCEL = "9";
        public const string ST_REFUND = "10";

        private DataGridView gvList;
        private DataGridViewTextBoxColumn guid;
        private DataGridViewTextBoxColumn Tel;
        private DataGridViewTextBoxColumn Adds;
        private DataGridViewTextBoxColumn StatesName;
        private DataGridViewTextBoxColumn paotuiNM;
        private DataGridViewTextBoxColumn paotuiTel;
        private DataGridViewTextBoxColumn inDate;
        private Label lbMsg;
        private Button btnRefresh;
        private Button btnClose;

        public WaimaiList()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.gvList = new System.Windows.Forms.DataGridView();
            this.guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Adds = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StatesName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paotuiNM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paotuiTel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.inDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbMsg = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).BeginInit();
            this.SuspendLayout();
            // 
            // gvList
            // 
            this.gvList.AllowUserToAddRows = false;
            this.gvList.AllowUserToDeleteRows = false;
            this.gvList.AutoGenerateColumns = false;
            this.gvList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.guid,
            this.Tel,
            this.Adds,
            this.StatesName,
            this.paotuiNM,
            this.paotuiTel,
            this.inDate});
            this.gvList.Location = new System.Drawing.Point(10, 10);
            this.gvList.MultiSelect = false;
            this.gvList.Name = "gvList";
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.Size = new System.Drawing.Size(760, 380);
            this.gvList.TabIndex = 0;
            // 
            // guid
            // 
            this.guid.DataPropertyName = "guid";
            this.guid.HeaderText = "订单号";
            this.guid.Name = "guid";
            this.guid.Width = 140;
            // 
            // Tel
            // 
            this.Tel.DataPropertyName = "Tel";
            this.Tel.HeaderText = "电话";
            this.Tel.Name = "Tel";
            this.Tel.Width = 110;
            // 
            // Adds
            // 
            this.Adds.DataPropertyName = "Adds";
            this.Adds.HeaderText = "地址";
            this.Adds.Name = "Adds";
            this.Adds.Width = 180;
            // 
            // StatesName
            // 
            this.StatesName.DataPropertyName = "StatesName";
            this.StatesName.HeaderText = "状态";
            this.StatesName.Name = "StatesName";
            this.StatesName.Width = 80;
            // 
            // paotuiNM
            // 
            this.paotuiNM.DataPropertyName = "paotuiNM";
            this.paotuiNM.HeaderText = "配送员";
            this.paotuiNM.Name = "paotuiNM";
            this.paotuiNM.Width = 70;
            // 
            // paotuiTel
            // 
            this.paotuiTel.DataPropertyName = "paotuiTel";
            this.paotuiTel.HeaderText = "配送电话";
            this.paotuiTel.Name = "paotuiTel";
            this.paotuiTel.Width = 100;
            // 
            // inDate
            // 
            this.inDate.DataPropertyName = "inDate";
            this.inDate.HeaderText = "下单时间";
            this.inDate.Name = "inDate";
            this.inDate.Width = 130;
            // 
            // lbMsg
            // 
            this.lbMsg.ForeColor = System.Drawing.Color.Red;
            this.lbMsg.Location = new System.Drawing.Point(10, 400);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(560, 29);
            this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(590, 400);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(85, 29);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "刷  新";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(685, 400);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关  闭";
            // 
            // WaimaiList
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(780, 440);
            this.Controls.Add(this.gvList);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "WaimaiList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "外卖订单";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.WaimaiList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            this.ResumeLayout(false);
        }

        private void WaimaiList_Load(object sender, EventArgs e)
        {
            LoadList();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadList();
        }

        /// <summary>
        /// 当天的外卖订单，新单在前
        /// </summary>
        private void LoadList()
        {
            // inDate is compared as text. A stored "yyyy-MM-dd HH:mm:ss" value from today sorts
            // after the bare date, so today's rows match.
            DataTable dt = SqlHelper.ExecuteTables("SELECT guid,Tel,Adds,States,paotuiNM,paotuiTel,inDate FROM TBWaimaiList WHERE inDate>=@inDate ORDER BY inDate DESC",
                new GPParameter("@inDate", DateTime.Now.ToString("yyyy-MM-dd")));
            // The query has no StatesName column, so it is added and filled here for the grid
            // column bound to it.
            dt.Columns.Add("StatesName");
            foreach (DataRow dr in dt.Rows)
            {
                dr["StatesName"] = GetStatesName(dr["States"].ToString());
            }
            gvList.DataSource = dt;
        }

        public static string GetStatesName(string states)
        {
            switch (states)
            {
                case ST_NEW: return "新订单";
                case ST_PAOTUI: return "等待跑腿";
                case "2": return "跑腿已接单";
                case "4": return "已接单";
                case "6": return "配送中";
                case ST_END: return "已完成";
                case ST_TEL: return "电话外卖";
                case ST_CANCEL: return "已取消";
                case ST_REFUND: return "退款";
            }
            // Codes not listed here are shown as the raw number.
            return states;
        }

        /// <summary>
        /// 窗体已显示（在自己的线程上）时刷新列表，并显示提示
        /// </summary>
        private void ShowChange(string msg)
        {
            // BeginInvoke needs a window handle. Before the form is shown, only the message is
            // kept; WaimaiList_Load then reads the new rows.
            if (!IsHandleCreated)
            {
                // An empty message leaves the previous prompt on screen.
                if (msg != "")
                    lbMsg.Text = msg;
                return;
            }
            // Callers run on the push thread, so the reload is queued onto the form's own thread.
            BeginInvoke(new MethodInvoker(delegate
            {
                if (msg != "")
                    lbMsg.Text = msg;
                LoadList();
            }));
        }

        private void SetStates(string id, string states)
        {
            // An unknown guid updates no row, and no row is inserted for it.
            SqlHelper.ExecuteNonQuery("UPDATE TBWaimaiList SET States=@States,udate=@udate WHERE guid=@guid",
                new GPParameter("@States", states), new GPParameter("@udate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@guid", id));
        }

        /// <summary>
        /// 云端推送的新订单记入外卖订单表；同一订单号只记一次
        /// </summary>
        public void AddConsums(string status)
        {
            string[] info = status.Split('≌');
            // The first field may carry "⊥" and then InputID. Without "⊥", InputID is stored
            // empty.
            string[] id = info[0].Split('⊥');
            // A repeated push of the same order number inserts nothing but still refreshes and
            // shows the prompt.
            if (Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(*) FROM TBWaimaiList WHERE guid=@guid", new GPParameter("@guid", id[0]))) == 0)
            {
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Phone and address are taken only when fields 9 and 10 exist. The full message is
                // kept in Memos.
                SqlHelper.ExecuteNonQuery("INSERT INTO TBWaimaiList (guid,InputID,Tel,Adds,States,Memos,paotuiNM,paotuiTel,openID,inDate,udate) VALUES (@guid,@InputID,@Tel,@Adds,@States,@Memos,'','','',@inDate,@udate)",
                    new GPParameter("@guid", id[0]), new GPParameter("@InputID", id.Length > 1 ? id[1] : ""),
                    new GPParameter("@Tel", info.Length > 9 ? info[9] : ""), new GPParameter("@Adds", info.Length > 10 ? info[10] : ""),
                    new GPParameter("@States", ST_NEW), new GPParameter("@Memos", status), new GPParameter("@inDate", now), new GPParameter("@udate", now));
            }
            ShowChange("新订单：" + id[0]);
        }

        public void OrderCancel(string id, string msg)
        {
            SetStates(id, ST_CANCEL);
            ShowChange(msg);
        }

        public void OrderEnd(string id)
        {
            SetStates(id, ST_END);
            ShowChange("");
        }

        public void OrderChangeStates(string id, string states)
        {
            SetStates(id, states);
            ShowChange("");
        }

        public void OrderRefund(string id, string msg)
        {
            SetStates(id, ST_REFUND);
            ShowChange("顾客申请退款：" + msg);
        }

        /// <summary>
        /// 在新线程上显示（Main 用 bg，MainC 用 bc）
        /// </summary>
        public void bg()
        {
            // ShowDialog blocks the calling thread until the form closes, so it must run on its
            // own thread.
            this.ShowDialog();
        }

        public void bc()
        {
            this.ShowDialog();
        }
    }
}
