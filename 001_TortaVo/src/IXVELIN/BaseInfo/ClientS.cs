/*
 * Edits the terminal record that ties a dining table to an IP address in TBClientList. An empty id
 * opens the form for adding: the combo lists only tables with no terminal yet, and saving inserts
 * a row and then reloads the list so the table just used drops out. A non-empty id opens it for
 * editing: the combo also keeps that id's own table, GetClientInfo selects and locks it, and
 * saving updates the IP and closes the form with DialogResult.OK. Save is disabled when no table
 * can be chosen or the record is not found.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class ClientS : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// Table ID of the record being edited; an empty string means a new record is being added.
        /// </summary>
        private string id_ = "";
        public ClientS(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        private void ClientS_Load(object sender, EventArgs e)
        {
            try
            {
                // The combo must be filled first, because GetClientInfo selects by value, which
                // only works once the data source and ValueMember are set.
                GetTableInfo();
                if (this.cmbTable.Items.Count == 0)
                {
                    btnSave.Enabled = false;
                    return;
                }
                if (id_ == "")
                {
                    cmbTable.SelectedIndex = 0;
                    cmbTable.Enabled = true;
                    txtIp.Text = "";
                }
                else
                {
                    GetClientInfo();    //获取终端信息
                }
                txtIp.Select();
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取终端信息
        /// </summary>
        private void GetClientInfo()
        {
            try
            {
                // QuoteLiteral doubles any single quote inside the id, so a'b becomes 'a''b' in
                // the SQL text.
                this.strCom = "SELECT TableID,IP FROM TBClientList WHERE  TableID=" + QuoteLiteral(id_);
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                if (dt.Rows.Count == 0)
                {
                    btnSave.Enabled = false;
                    return;
                }
                // Selects the table by TableID, which matches the combo's ValueMember, and
                // disables the combo so an existing record cannot be moved to another table.
                this.cmbTable.SelectedValue = dt.Rows[0]["TableID"].ToString();
                this.cmbTable.Enabled = false;
                txtIp.Text = dt.Rows[0]["IP"].ToString();
            }
            catch (Exception excep)
            {
                throw excep;
            }
        }

        private static string QuoteLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// 获取餐台信息
        /// </summary>
        private void GetTableInfo()
        {
            try
            {
                if (id_.Trim() == "")
                {
                    // The language flag picks a name column variant, but the alias keeps it called
                    // TableName, so DisplayMember works in every language.
                    strCom = "SELECT TableID,TableName" + ParamInfo.LANGUAGE_FLAG + " TableName FROM TBTableList " +
                        "WHERE TableID NOT IN(SELECT TableID FROM TBClientList)";
                }
                else
                {
                    // In edit mode the record's own table is left out of the subquery, so it stays
                    // in the list next to the unassigned tables.
                    strCom = "SELECT TableID,TableName" + ParamInfo.LANGUAGE_FLAG + " TableName FROM TBTableList " +
                        "WHERE TableID NOT IN(SELECT TableID FROM TBClientList WHERE TableID<>" + QuoteLiteral(id_) + ")";
                }
                this.cmbTable.DataSource = SqlHelper.ExecuteTables(strCom);
                this.cmbTable.DisplayMember = "TableName";
                this.cmbTable.ValueMember = "TableID";

                if (cmbTable.Items.Count == 0)
                {
                    btnSave.Enabled = false;
                }
            }
            catch (Exception excep)
            {
                throw excep;
            }
        }

        /// <summary>
        /// 保存终端信息
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An IP made only of spaces counts as empty; any other text is saved exactly as
                // typed.
                if (txtIp.Text.Trim() == "")
                {
                    ShowMsg("请输入终端IP地址！");
                    txtIp.Focus();
                    return;
                }
                GPParameter[] parameters;
                if (id_.Trim() == "")
                {
                    parameters = new GPParameter[] {
                        new GPParameter("@TableID",cmbTable.SelectedValue.ToString()),
                        new GPParameter("@IP",txtIp.Text),
                        new GPParameter("@State","1"),
                    };
                    // State is written as 1 on both insert and update.
                    strCom = "INSERT INTO TBClientList (TableID,IP,State)VALUES(@TableID,@IP,@State)";
                    SqlHelper.ExecuteNonQuery(strCom, parameters);
                    // Reloads the combo so the table just assigned leaves the list; if no tables
                    // remain, GetTableInfo disables Save.
                    GetTableInfo();
                    ShowMsg("终端信息保存成功！");
                }
                else
                {
                    parameters = new GPParameter[] {
                        new GPParameter("@TableID",id_),
                        new GPParameter("@IP",txtIp.Text),
                        new GPParameter("@State","1"),
                    };
                    strCom = "UPDATE TBClientList SET IP=@IP,State=@State WHERE TableID=@TableID";
                    SqlHelper.ExecuteNonQuery(strCom, parameters);
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                    ShowMsg("终端信息保存成功！");
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
