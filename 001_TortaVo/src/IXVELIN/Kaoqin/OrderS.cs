/*
 * Edits a single row of TBOrderList, which holds two names plus a start and end time stored as
 * four-digit HHmm strings. The id passed to the constructor decides the mode: an empty string
 * opens a blank form for a new row, and any other value loads that OrderID. On load the row is
 * read into the controls first, then the edition check on ParamInfo.LOGIN_GUBUM may disable saving
 * and show an upgrade or register link. Saving validates the inputs, rejects a start time already
 * used by another row, and then inserts or updates.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.Kaoqin
{
    /// <summary>
    /// 市别单个操作窗口
    /// </summary>
    public partial class OrderS : BaseForm
    {
        /// <summary>
        /// Empty means a new row; otherwise it is the OrderID, which is inserted into the SQL text
        /// as is in GetOrderInfo and in the duplicate check in btnSave_Click.
        /// </summary>
        string id_ = "";

        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="id">编号</param>
        public OrderS(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        private void OrderS_Load(object sender, EventArgs e)
        {
            try
            {
                GetOrderInfo();

                #region 非专业版本无法使用此功能
                // For LOGIN_GUBUM 0 or 1 the save button is turned off after GetOrderInfo may have
                // enabled it, so this check has to run after the load. Any other value leaves the
                // button as GetOrderInfo set it.
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    btnSave.Enabled = false;

                    sysmsg.Text = "免费版无法使用此功能！";
                    sysmsg.Visible = true;

                    // REG_YN 1 chooses the upgrade text and any other value the register text;
                    // syslink_LinkClicked makes the same choice to pick which dialog to open.
                    if (ParamInfo.REG_YN == 1)
                    {
                        syslink.Text = "马上升级";
                    }
                    else
                    {
                        syslink.Text = "马上注册";
                    }

                    syslink.Visible = true;

                    return;
                }

                if (ParamInfo.LOGIN_GUBUM == 1)
                {
                    btnSave.Enabled = false;

                    sysmsg.Text = "专业版无法使用此功能！";
                    sysmsg.Visible = true;
                    syslink.Text = "马上升级";
                    syslink.Visible = true;

                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region 版本申请连接点击动作
        private void syslink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ParamInfo.REG_YN == 1)
            {
                new TortaVo.OBRILIO.BuyService().ShowDialog();
            }
            else
            {
                new TortaVo.OBRILIO.Register().ShowDialog();
            }
        }
        #endregion

        #region 取得市别信息
        /// <summary>
        /// 取得市别信息
        /// </summary>
        private void GetOrderInfo()
        {
            try
            {
                // A new row gets empty names and default times of 09:30 and 20:30 on today's date;
                // only the time part matters, because saving formats the values with HHmm.
                if (id_.Trim() == "")
                {
                    txtName0.Text = "";
                    txtName1.Text = "";
                    dtpStrTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 09:30"));
                    dtpEndTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 20:30"));
                }
                else
                {
                    strCom = "SELECT * FROM TBOrderList WHERE OrderID=" + id_;

                    using (DataTable table = SqlHelper.ExecuteTables(strCom))
                    {
                        if (table.Rows.Count > 0)
                        {
                            txtName0.Text = table.Rows[0]["OrderName0"].ToString();
                            txtName1.Text = table.Rows[0]["OrderName1"].ToString();

                            // Stored times are HHmm text, so "0930" is split into "09" and "30"
                            // and parsed as today at 09:30. A value of any other trimmed length,
                            // including empty, falls back to the default.
                            if (table.Rows[0]["StartTime"].ToString().Trim().Length == 4)
                            {
                                dtpStrTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd " +
                                    table.Rows[0]["StartTime"].ToString().Trim().Substring(0, 2) +
                                    ":" + table.Rows[0]["StartTime"].ToString().Trim().Substring(2, 2)));
                            }
                            else
                            {
                                dtpStrTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 09:30"));
                            }
                            if (table.Rows[0]["EndTime"].ToString().Trim().Length == 4)
                            {
                                dtpEndTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd " +
                                    table.Rows[0]["EndTime"].ToString().Trim().Substring(0, 2) +
                                    ":" + table.Rows[0]["EndTime"].ToString().Trim().Substring(2, 2)));
                            }
                            else
                                dtpEndTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 20:30"));

                            btnSave.Enabled = true;
                        }
                        else
                        {
                            // When the OrderID matches no row, the form is blanked and saving is
                            // disabled, since the update would change no row.
                            txtName0.Text = "";
                            txtName1.Text = "";
                            dtpStrTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 09:30"));
                            dtpEndTime.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 20:30"));
                            btnSave.Enabled = false;
                        }
                    }
                }

                txtName0.Focus();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入市别中文名称！");

                    txtName0.Focus();

                    return;
                }
                // Both pickers carry today's date, so this compares times of day only. For
                // example, 09:30 to 20:30 passes, while an end equal to or earlier than the start,
                // such as 22:00 to 06:00, is rejected.
                if (dtpEndTime.Value <= dtpStrTime.Value)
                {
                    ShowMsg("上班时间不能大于下班时间！");
                    return;
                }
                // A blank second name is filled from the first, which has already been checked as
                // non-blank, so both name columns are written with text.
                if (txtName1.Text.Trim() == "")
                {
                    txtName1.Text = txtName0.Text;
                }

                #region 新建或编辑

                if (id_.Trim() == "")
                {
                    // Start times must be unique across TBOrderList; for a new row, any existing
                    // match blocks the insert.
                    strCom = "SELECT COUNT(*) FROM TBOrderList WHERE StartTime='" + dtpStrTime.Value.ToString("HHmm") + "'";
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom).ToString()) > 0)
                    {
                        ShowMsg("当前设定的开始时间已经使用！");
                        return;
                    }

                    GPParameter[] paras = new GPParameter[4];
                    paras[0] = new GPParameter("@OrderName0", txtName0.Text);
                    paras[1] = new GPParameter("@OrderName1", txtName1.Text);
                    paras[2] = new GPParameter("@StartTime", dtpStrTime.Value.ToString("HHmm"));
                    paras[3] = new GPParameter("@EndTime", dtpEndTime.Value.ToString("HHmm"));

                    strCom = "INSERT INTO TBOrderList (OrderName0,OrderName1,StartTime,EndTime)" +
                        "VALUES(@OrderName0,@OrderName1,@StartTime,@EndTime)";

                    SqlHelper.ExecuteNonQuery(strCom, paras);
                }
                else
                {
                    // When editing, the row's own OrderID is excluded, so saving it with its start
                    // time unchanged does not count as a collision.
                    strCom = "SELECT COUNT(*) FROM TBOrderList WHERE OrderID<>'"+id_+"' AND StartTime='" + dtpStrTime.Value.ToString("HHmm") + "'";
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom).ToString()) > 0)
                    {
                        ShowMsg("当前设定的开始时间已经使用！");
                        return;
                    }

                    GPParameter[] paras = new GPParameter[5];
                    paras[0] = new GPParameter("@OrderID", id_);
                    paras[1] = new GPParameter("@OrderName0", txtName0.Text);
                    paras[2] = new GPParameter("@OrderName1", txtName1.Text);
                    paras[3] = new GPParameter("@StartTime", dtpStrTime.Value.ToString("HHmm"));
                    paras[4] = new GPParameter("@EndTime", dtpEndTime.Value.ToString("HHmm"));

                    strCom = "UPDATE TBOrderList SET OrderName0=@OrderName0,OrderName1=@OrderName1," +
                        "StartTime=@StartTime,EndTime=@EndTime WHERE OrderID=@OrderID";

                    SqlHelper.ExecuteNonQuery(strCom, paras);

                    // Only the edit path sets DialogResult to OK and closes the form; the new-row
                    // path leaves the form open with its values. The success message after this
                    // block runs in both cases.
                    DialogResult = DialogResult.OK;
                    Close();
                }

                #endregion

                ShowMsg("市别信息保存成功！");
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 接收回车按键动作
        /// <summary>
        /// Enter moves focus from the name to the second name, then to the start time, then to
        /// save; the end-time picker has no handler in this chain.
        /// </summary>
        private void txtName0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar=='\r')
            {
                txtName1.Select();
            }
        }

        private void txtName1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                dtpStrTime.Select();
            }
        }

        private void dtpStrTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnSave.Select();
            }
        }
        #endregion

        /// <summary>
        /// Every change to the first name overwrites the second, so text typed into txtName1 is
        /// replaced whenever txtName0 is edited afterwards.
        /// </summary>
        private void txtName0_TextChanged(object sender, EventArgs e)
        {
            txtName1.Text = txtName0.Text;
        }
    }
}
