/*
 * Shows the rows of TBTableArea in a grid, sorted by Orderid, and lets the user add, edit or
 * delete them. Add and edit open AreaS with an AreaID, which is empty for a new row. The grid
 * reloads through GetAreaInfo unless the dialog returns No. Delete runs a DELETE by AreaID, sets
 * ParamInfo.ADMIN_CHANGE to "1", and then reloads. GetAreaInfo passes its errors up, so each
 * caller shows them in a message box.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.SQLite;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class AreaM : BaseForm
    {
        public AreaM()
        {
            InitializeComponent();
        }

        //窗体加载
        private void AreaM_Load(object sender, EventArgs e)
        {
            // Errors from the first load become an error box, so the form still opens with an
            // empty grid.
            try
            {
                GetAreaInfo();//获取房台区域信息
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取房台区域信息
        /// </summary>
        private void GetAreaInfo()
        {
            try
            {//查询语句
                strCom = "SELECT AreaID,AreaName0,AreaName1 FROM TBTableArea ORDER BY Orderid";
                SqlHelper.ExecuteTables(strCom);

                //绑定数据
                gvArea.DataSource = SqlHelper.ExecuteTables(strCom);
                // With no rows there is nothing to edit or delete, so both buttons are turned off.
                if (gvArea.Rows.Count == 0)
                {
                    btnDel.Enabled = false;
                    btnEdit.Enabled = false;
                }
                else
                {
                    // Selecting the first row gives CurrentRow a value, so edit and delete work at
                    // once.
                    gvArea.Rows[0].Selected = true;
                    btnDel.Enabled = true;
                    btnEdit.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除房台区域信息
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvArea.CurrentRow == null)
                {
                    ShowMsg("请选择要进行删除的房台区域信息！");
                    return;
                }
                // Only a Yes answer deletes the row. No closes the prompt and changes nothing.
                if (MessageBox.Show("您确实要删除此房台区域信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The id comes from the hidden AreaID column and is converted to Int64. A
                    // value that can't convert throws, and the catch below reports it.
                    strCom = "DELETE FROM TBTableArea WHERE AreaID=" + Convert.ToInt64(gvArea.CurrentRow.Cells["AreaID"].Value).ToString();
                    SqlHelper.ExecuteNonQuery(strCom);

                    //修改本地房台区域管理的缓存标识
                    ParamInfo.ADMIN_CHANGE = "1";
                    ShowMsg("房台区域信息删除成功！");
                    GetAreaInfo();//显示房台区域管理信息
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 新建房台区域信息
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AreaS AreaS = new AreaS("");
            // Any result other than No, such as OK or Cancel, reloads the grid.
            if(AreaS.ShowDialog()!=DialogResult.No)
                GetAreaInfo();
        }
        //修改房台区域
        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvArea.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的房台区域信息！");
                    return;
                }
                // The selected row's AreaID goes to AreaS as a string to pick the record to edit.
                AreaS AreaS = new AreaS(gvArea.CurrentRow.Cells["AreaID"].Value.ToString());
                if (AreaS.ShowDialog() != DialogResult.No)
                    GetAreaInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //修改房台区域
        private void gvArea_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // A double-click opens the same edit dialog as btnEdit_Click for the current row.
                // Any failure is shown by the catch.
                AreaS AreaS = new AreaS(gvArea.CurrentRow.Cells["AreaID"].Value.ToString());
                if (AreaS.ShowDialog() != DialogResult.No)
                    GetAreaInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
