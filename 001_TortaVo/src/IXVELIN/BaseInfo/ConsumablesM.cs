/*
 * Lists consumable items, meaning the TBMenuList rows with ClassID 1, in a read-only grid and lets
 * the user add, edit or delete them. GetDelivery runs the query, binds the result to gvList and
 * sets whether edit and delete are enabled; it runs on load and again after any dialog or delete
 * that may have changed data. Adding opens ConsumablesS with an empty string, and editing opens it
 * with the selected row's MenuID. Each handler catches exceptions and shows them in an error box,
 * so a failure leaves the grid as it was.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class ConsumablesM : BaseForm
    {
        public ConsumablesM()
        {
            InitializeComponent();
        }

        private void ConsumablesM_Load(object sender, EventArgs e)
        {
            try
            {
                // Errors that GetDelivery rethrows land here and are shown in a box instead of
                // stopping the form from opening.
                GetDelivery();
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region 取得消耗品信息
        private void GetDelivery()
        {
            try
            {
                // The unit name column is picked by appending ParamInfo.LANGUAGE_FLAG to UnitName,
                // and the cost price comes from the TBMenuSpeck row with SpeckID 1. Both are
                // scalar subqueries, so an item with no matching row is still listed, with a null
                // in that column.
                strCom = "SELECT MenuID,MenuName0,MenuName1,(SELECT UnitName"+ParamInfo.LANGUAGE_FLAG+" FROM TBUnit WHERE UnitID=TBMenuList.UnitID) UnitName,(select CPrice from TBMenuSpeck where MenuID=TBMenuList.MenuID and SpeckID=1) CPrice FROM TBMenuList WHERE ClassID=1";
                gvList.DataSource = SqlHelper.ExecuteTables(strCom);

                // Edit and delete need a selected row, so they are disabled when the query returns
                // nothing and re-enabled on any later reload that finds rows.
                if (gvList.Rows.Count == 0)
                {
                    btnEdit.Enabled = false;
                    btnDel.Enabled = false;
                }
                else
                {
                    btnEdit.Enabled = true;
                    btnDel.Enabled = true;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 新建
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result;

                result = new ConsumablesS("").ShowDialog();

                // Any result other than No, including Cancel or OK, triggers a reload.
                if (result != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 修改

        #region 双击表格
        private void gvList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // CurrentRow can be null when the grid is empty; this check stops the Cells lookup
                // below from failing.
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的消耗品信息！");
                    return;
                }

                DialogResult result;

                result = new ConsumablesS(gvList.CurrentRow.Cells["MenuID"].Value.ToString()).ShowDialog();

                if (result != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 修改
        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的消耗品信息！");
                    return;
                }

                DialogResult result;

                result = new ConsumablesS(gvList.CurrentRow.Cells["MenuID"].Value.ToString()).ShowDialog();

                if (result != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #endregion

        #region 删除
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行删除的消耗品信息！");
                    return;
                }

                if (MessageBox.Show("您确定要删除当前消耗品信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The item is removed from TBMenuList first and its price rows from
                    // TBMenuSpeck second, in separate calls. If the second call fails, the error
                    // box appears, the first delete stays done and the grid is not reloaded.
                    GPParameter[] paras = new GPParameter[1];
                    paras[0] = new GPParameter("@MenuID", gvList.CurrentRow.Cells["MenuID"].Value.ToString());

                    strCom = "DELETE FROM TBMenuList WHERE MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(strCom, paras);

                    paras = new GPParameter[1];
                    paras[0] = new GPParameter("@MenuID", gvList.CurrentRow.Cells["MenuID"].Value.ToString());

                    strCom = "DELETE FROM TBMenuSpeck WHERE MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(strCom, paras);

                    ShowMsg("消耗品信息删除成功！");
                    // Reloading after the deletes also recomputes whether edit and delete are
                    // enabled.
                    GetDelivery();
                }
            }
            catch (Exception ex)
            {
                //系统错误
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
