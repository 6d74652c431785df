using System;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 跑腿：为当天还没有配送员的外卖订单（TBWaimaiList）向云端呼叫跑腿。订单状态经 /Shops/Zalnotia_V2/UpdateState/0
    /// 报给云端（同终端的 D0003），本地记为等待跑腿接单；跑腿接单后云端以 Paotui 消息送回配送员（主界面记入本表）。
    /// </summary>
    public class Daijia : BaseForm
    {
        private DataGridView gvList;
        private DataGridViewTextBoxColumn guid;
        private DataGridViewTextBoxColumn Tel;
        private DataGridViewTextBoxColumn Adds;
        private DataGridViewTextBoxColumn StatesName;
        private DataGridViewTextBoxColumn inDate;
        private Button btnOK;
        private Button btnClose;

        public Daijia()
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
            this.inDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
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
            this.inDate});
            this.gvList.Location = new System.Drawing.Point(10, 10);
            this.gvList.MultiSelect = false;
            this.gvList.Name = "gvList";
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.Size = new System.Drawing.Size(620, 300);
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
            this.Adds.Width = 160;
            // 
            // StatesName
            // 
            this.StatesName.DataPropertyName = "StatesName";
            this.StatesName.HeaderText = "状态";
            this.StatesName.Name = "StatesName";
            this.StatesName.Width = 70;
            // 
            // inDate
            // 
            this.inDate.DataPropertyName = "inDate";
            this.inDate.HeaderText = "下单时间";
            this.inDate.Name = "inDate";
            this.inDate.Width = 130;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(450, 320);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "呼叫跑腿";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(545, 320);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 29);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关  闭";
            // 
            // Daijia
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(640, 360);
            this.Controls.Add(this.gvList);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Daijia";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "跑腿";
            this.Load += new System.EventHandler(this.Daijia_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            this.ResumeLayout(false);
        }

        private void Daijia_Load(object sender, EventArgs e)
        {
            LoadList();
        }

        /// <summary>
        /// 当天没有配送员、未完成也未取消的外卖订单
        /// </summary>
        private void LoadList()
        {
            // inDate is compared with today's yyyy-MM-dd text, so everything from midnight on
            // matches. paotuiNM='' keeps only orders that have no courier yet.
            DataTable dt = SqlHelper.ExecuteTables("SELECT guid,Tel,Adds,States,inDate FROM TBWaimaiList WHERE inDate>=@inDate AND paotuiNM='' AND States IN (0,1,4,8) ORDER BY inDate DESC",
                new GPParameter("@inDate", DateTime.Now.ToString("yyyy-MM-dd")));
            // StatesName is filled in here from States, because the query returns only the code.
            dt.Columns.Add("StatesName");
            foreach (DataRow dr in dt.Rows)
            {
                dr["StatesName"] = WaimaiList.GetStatesName(dr["States"].ToString());
            }
            gvList.DataSource = dt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (gvList.CurrentRow == null)
            {
                ShowMsg("请选择要配送的外卖订单！");
                return;
            }
            // Calling a courier needs the cloud, so this stops when PING_YN is not "1".
            if (ParamInfo.PING_YN != "1")
            {
                ShowMsg("因服务器无法连接，无法使用此功能！");
                return;
            }
            string id = gvList.CurrentRow.Cells["guid"].Value.ToString();
            NameValueCollection param = new NameValueCollection();
            param.Add("id", id);
            param.Add("st", WaimaiList.ST_PAOTUI);
            try
            {
                string rData = LoadingYun(param, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/UpdateState/0");
                // Only the exact reply OK counts as success. Any other text is shown, and the
                // local order is left unchanged.
                if (rData != "OK")
                {
                    ShowMsg(rData);
                    return;
                }
            }
            catch (Exception)
            {
                ShowMsg("云端服务器连接失败,请检查您的网络是否畅通后，请重新试一下");
                return;
            }
            // The local state changes only after the cloud has accepted it, so both sides agree on
            // ST_PAOTUI.
            SqlHelper.ExecuteNonQuery("UPDATE TBWaimaiList SET States=@States,udate=@udate WHERE guid=@guid",
                new GPParameter("@States", WaimaiList.ST_PAOTUI), new GPParameter("@udate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@guid", id));
            ShowMsg("已呼叫跑腿，请等待跑腿接单！");
            LoadList();
        }
    }
}
