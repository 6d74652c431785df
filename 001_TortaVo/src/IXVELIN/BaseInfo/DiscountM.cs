using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.BaseInfo
{
    /// <summary>
    /// 打折方案管理：TBDiscountType 为方案（每天 / 按星期 / 按日期 MMdd 有效），
    /// TBDiscountRange 为各菜品类别的折扣（实付比例，1 为不打折）
    /// </summary>
    public class DiscountM : BaseForm
    {
        private static readonly string[] WEEK = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        private static readonly string[] WEEK_NM = { "一", "二", "三", "四", "五", "六", "日" };

        private DataGridView gvList;
        private Label lbName0;
        private TextBox txtName0;
        private Label lbFlag;
        private ComboBox cmbFlag;
        private CheckBox[] chkWeek = new CheckBox[7];
        private Label lbDate;
        private NumTextBox txtStrDate;
        private NumTextBox txtEndDate;
        private CheckBox chkDefault;
        private CheckBox chkUse;
        private DataGridView gvRange;
        private Button btnNew;
        private Button btnSave;
        private Button btnDel;

        // 当前编辑的方案，"" 为新建
        private string id_ = "";

        public DiscountM()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.gvList = new System.Windows.Forms.DataGridView();
            this.lbName0 = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbFlag = new System.Windows.Forms.Label();
            this.cmbFlag = new System.Windows.Forms.ComboBox();
            this.lbDate = new System.Windows.Forms.Label();
            this.txtStrDate = new TortaVo.Common.Controls.NumTextBox();
            this.txtEndDate = new TortaVo.Common.Controls.NumTextBox();
            this.chkDefault = new System.Windows.Forms.CheckBox();
            this.chkUse = new System.Windows.Forms.CheckBox();
            this.gvRange = new System.Windows.Forms.DataGridView();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // gvList
            // 
            this.gvList.AllowUserToAddRows = false;
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.Location = new System.Drawing.Point(10, 10);
            this.gvList.Name = "gvList";
            this.gvList.Size = new System.Drawing.Size(200, 360);
            this.gvList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvList_CellClick);
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(220, 12);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(70, 24);
            this.lbName0.Text = "方案名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName0
            // 
            this.txtName0.Location = new System.Drawing.Point(296, 14);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(200, 21);
            // 
            // lbFlag
            // 
            this.lbFlag.Location = new System.Drawing.Point(220, 42);
            this.lbFlag.Name = "lbFlag";
            this.lbFlag.Size = new System.Drawing.Size(70, 24);
            this.lbFlag.Text = "有效时间";
            this.lbFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFlag
            // 
            this.cmbFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFlag.Items.AddRange(new object[] { "每天", "按星期", "按日期" });
            this.cmbFlag.Location = new System.Drawing.Point(296, 44);
            this.cmbFlag.Name = "cmbFlag";
            this.cmbFlag.Size = new System.Drawing.Size(200, 20);
            // 
            // chkWeek
            // 
            for (int i = 0; i < 7; i++)
            {
                this.chkWeek[i] = new System.Windows.Forms.CheckBox();
                this.chkWeek[i].Location = new System.Drawing.Point(296 + i * 40, 70);
                this.chkWeek[i].Name = "chk" + WEEK[i];
                this.chkWeek[i].Size = new System.Drawing.Size(40, 20);
                this.chkWeek[i].Text = WEEK_NM[i];
                this.Controls.Add(this.chkWeek[i]);
            }
            // 
            // lbDate
            // 
            this.lbDate.Location = new System.Drawing.Point(220, 94);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(70, 24);
            this.lbDate.Text = "日期(月日)";
            this.lbDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStrDate
            // 
            this.txtStrDate.Location = new System.Drawing.Point(296, 96);
            this.txtStrDate.MaxLength = 4;
            this.txtStrDate.Name = "txtStrDate";
            this.txtStrDate.Size = new System.Drawing.Size(90, 21);
            // 
            // txtEndDate
            // 
            this.txtEndDate.Location = new System.Drawing.Point(406, 96);
            this.txtEndDate.MaxLength = 4;
            this.txtEndDate.Name = "txtEndDate";
            this.txtEndDate.Size = new System.Drawing.Size(90, 21);
            // 
            // chkDefault
            // 
            this.chkDefault.Location = new System.Drawing.Point(296, 124);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Size = new System.Drawing.Size(100, 20);
            this.chkDefault.Text = "默认方案";
            // 
            // chkUse
            // 
            this.chkUse.Location = new System.Drawing.Point(406, 124);
            this.chkUse.Name = "chkUse";
            this.chkUse.Size = new System.Drawing.Size(100, 20);
            this.chkUse.Text = "使用";
            // 
            // gvRange
            // 
            this.gvRange.AllowUserToAddRows = false;
            this.gvRange.RowHeadersVisible = false;
            this.gvRange.Location = new System.Drawing.Point(220, 150);
            this.gvRange.Name = "gvRange";
            this.gvRange.Size = new System.Drawing.Size(360, 180);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(310, 340);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(80, 29);
            this.btnNew.Text = "新  建";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(400, 340);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 29);
            this.btnSave.Text = "保  存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(490, 340);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(80, 29);
            this.btnDel.Text = "删  除";
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // DiscountM
            // 
            this.ClientSize = new System.Drawing.Size(590, 380);
            this.Controls.Add(this.gvList);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbFlag);
            this.Controls.Add(this.cmbFlag);
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.txtStrDate);
            this.Controls.Add(this.txtEndDate);
            this.Controls.Add(this.chkDefault);
            this.Controls.Add(this.chkUse);
            this.Controls.Add(this.gvRange);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscountM";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "打折方案管理";
            this.Load += new System.EventHandler(this.DiscountM_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void DiscountM_Load(object sender, EventArgs e)
        {
            try
            {
                GetDiscountList();
                SetDiscount("");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void GetDiscountList()
        {
            strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName FROM TBDiscountType ORDER BY DiscountID";
            gvList.DataSource = SqlHelper.ExecuteTables(strCom);
        }

        /// <summary>
        /// 显示方案及各类别折扣，id 为 "" 时为新建
        /// </summary>
        private void SetDiscount(string id)
        {
            id_ = id;
            DataTable dt = SqlHelper.ExecuteTables("SELECT * FROM TBDiscountType WHERE DiscountID=@DiscountID", new GPParameter("@DiscountID", id));
            DataRow dr = dt.Rows.Count > 0 ? dt.Rows[0] : null;
            txtName0.Text = dr == null ? "" : dr["DiscountName0"].ToString();
            cmbFlag.SelectedIndex = dr == null ? 0 : Convert.ToInt32(dr["DiscountFlag"]);
            for (int i = 0; i < 7; i++)
            {
                chkWeek[i].Checked = dr != null && dr[WEEK[i]].ToString() != "0";
            }
            txtStrDate.Text = dr == null ? "" : dr["StrDate"].ToString();
            txtEndDate.Text = dr == null ? "" : dr["EndDate"].ToString();
            chkDefault.Checked = dr != null && dr["IsDefault"].ToString() == "1";
            chkUse.Checked = dr == null || dr["UseYn"].ToString() == "0";
            // 各类别的折扣，未设定的类别为 1（不打折）
            strCom = "SELECT A.ClassID,A.ClassName" + ParamInfo.LANGUAGE_FLAG + " ClassName,IFNULL(B.DiscountValue,1.0) DiscountValue "
                   + "FROM TBMenuClass A LEFT JOIN TBDiscountRange B ON B.ClassID=A.ClassID AND B.DiscountID=@DiscountID ORDER BY A.OrderID";
            gvRange.DataSource = SqlHelper.ExecuteTables(strCom, new GPParameter("@DiscountID", id));
            gvRange.Columns["ClassID"].ReadOnly = true;
            gvRange.Columns["ClassName"].ReadOnly = true;
        }

        private void gvList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (gvList.CurrentRow != null)
            {
                SetDiscount(gvList.CurrentRow.Cells["DiscountID"].Value.ToString());
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            SetDiscount("");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入打折方案名称！");
                    txtName0.Focus();
                    return;
                }
                if (cmbFlag.SelectedIndex == 2 && (txtStrDate.Text.Trim().Length != 4 || txtEndDate.Text.Trim().Length != 4))
                {
                    ShowMsg("请输入有效日期(月日，如0101)！");
                    txtStrDate.Focus();
                    return;
                }
                foreach (DataGridViewRow row in gvRange.Rows)
                {
                    decimal value;
                    if (!decimal.TryParse(Convert.ToString(row.Cells["DiscountValue"].Value), out value) || value < 0 || value > 1)
                    {
                        ShowMsg("折扣请输入0到1之间的数值！");
                        return;
                    }
                }
                string id = id_ == "" ? (Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT IFNULL(MAX(DiscountID),0) FROM TBDiscountType")) + 1).ToString() : id_;
                using (GPConnection conn = new GPConnection())
                using (GPTransaction tran = new GPTransaction(conn))
                {
                    GPParameter[] pValue = new GPParameter[] {
                        new GPParameter("@DiscountID", id),
                        new GPParameter("@DiscountName", txtName0.Text.Trim()),
                        new GPParameter("@DiscountFlag", cmbFlag.SelectedIndex),
                        new GPParameter("@Monday", chkWeek[0].Checked ? 1 : 0),
                        new GPParameter("@Tuesday", chkWeek[1].Checked ? 1 : 0),
                        new GPParameter("@Wednesday", chkWeek[2].Checked ? 1 : 0),
                        new GPParameter("@Thursday", chkWeek[3].Checked ? 1 : 0),
                        new GPParameter("@Friday", chkWeek[4].Checked ? 1 : 0),
                        new GPParameter("@Saturday", chkWeek[5].Checked ? 1 : 0),
                        new GPParameter("@Sunday", chkWeek[6].Checked ? 1 : 0),
                        new GPParameter("@StrDate", txtStrDate.Text.Trim()),
                        new GPParameter("@EndDate", txtEndDate.Text.Trim()),
                        new GPParameter("@IsDefault", chkDefault.Checked ? 1 : 0),
                        new GPParameter("@UseYn", chkUse.Checked ? 0 : 1)
                    };
                    // 默认方案只有一个
                    if (chkDefault.Checked)
                    {
                        SqlHelper.ExecuteNonQuery(tran, "UPDATE TBDiscountType SET IsDefault=0");
                    }
                    SqlHelper.ExecuteNonQuery(tran, "DELETE FROM TBDiscountType WHERE DiscountID=@DiscountID", pValue[0]);
                    SqlHelper.ExecuteNonQuery(tran, "INSERT INTO TBDiscountType (DiscountID,DiscountName0,DiscountName1,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault,UseYn,OrderID) "
                        + "VALUES (@DiscountID,@DiscountName,@DiscountName,@DiscountFlag,@Monday,@Tuesday,@Wednesday,@Thursday,@Friday,@Saturday,@Sunday,@StrDate,@EndDate,@IsDefault,@UseYn,@DiscountID)", pValue);
                    SqlHelper.ExecuteNonQuery(tran, "DELETE FROM TBDiscountRange WHERE DiscountID=@DiscountID", pValue[0]);
                    foreach (DataGridViewRow row in gvRange.Rows)
                    {
                        SqlHelper.ExecuteNonQuery(tran, "INSERT INTO TBDiscountRange (DiscountID,ClassID,DiscountValue) VALUES (@DiscountID,@ClassID,@DiscountValue)",
                            pValue[0], new GPParameter("@ClassID", row.Cells["ClassID"].Value), new GPParameter("@DiscountValue", Convert.ToDecimal(row.Cells["DiscountValue"].Value)));
                    }
                    tran.Commit();
                }
                ShowMsg("打折方案保存成功！");
                GetDiscountList();
                SetDiscount(id);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (id_ == "")
                {
                    ShowMsg("请选择要进行删除的打折方案！");
                    return;
                }
                if (MessageBox.Show("您确实要删除此打折方案吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SqlHelper.ExecuteNonQuery("DELETE FROM TBDiscountRange WHERE DiscountID=@DiscountID", new GPParameter("@DiscountID", id_));
                    SqlHelper.ExecuteNonQuery("DELETE FROM TBDiscountType WHERE DiscountID=@DiscountID", new GPParameter("@DiscountID", id_));
                    ShowMsg("打折方案删除成功！");
                    GetDiscountList();
                    SetDiscount("");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
