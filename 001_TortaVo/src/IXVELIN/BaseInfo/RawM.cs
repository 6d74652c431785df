/*
 * Lists raw materials, which are the TBMenuList rows with ClassID 3, and lets the user add, edit
 * or delete them. Adding and editing both open a RawS dialog. It gets an empty id for a new item
 * or the selected row's MenuID. The grid is reloaded unless the dialog returns DialogResult.No.
 * Deleting removes the item from TBMenuList and its rows from TBMenuSpeck, then reloads. Each
 * reload goes through GetDelivery, which also decides whether Edit and Delete are enabled.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class RawM : TortaVo.Common.Controls.BaseForm
    {
        public RawM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        private void RawM_Load(object sender, EventArgs e)
        {
            try
            {
                GetDelivery();
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取原材料信息
        /// </summary>
        private void GetDelivery()
        {
            try
            {
                // The unit name comes from TBUnit through the language-suffixed column, and the
                // cost price from the TBMenuSpeck row with SpeckID 1; the aliases UnitName and
                // CPrice match the grid columns' DataPropertyName.
                strCom = "SELECT MenuID,MenuName0,MenuName1,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBMenuList.UnitID) UnitName," +
                "(select CPrice from TBMenuSpeck where MenuID=TBMenuList.MenuID and SpeckID=1) CPrice " +
                "FROM TBMenuList WHERE ClassID=3";
                gvList.DataSource = SqlHelper.ExecuteTables(strCom);
                // An empty list disables Edit and Delete, since there is no row for them to act
                // on.
                if (gvList.Rows.Count == 0)
                {
                    btnEdit.Enabled = false;
                    btnDel.Enabled = false;
                    return;
                }
                // Both buttons are re-enabled on every non-empty load, because an earlier empty
                // load may have disabled them.
                btnEdit.Enabled = true;
                btnDel.Enabled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 增加原材料信息
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                RawS frm = new RawS("");
                // Any result other than No, including Cancel from closing the window, triggers a
                // reload.
                if (frm.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 双击字段修改
        /// </summary>
        private void gvList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Double-clicking behaves the same as the Edit button, reading MenuID from the
                // current row.
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的原材料信息！");
                    return;
                }
                RawS frm = new RawS(gvList.CurrentRow.Cells["MenuID"].Value.ToString());
                if (frm.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 修改原材料信息
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                //检测是否选择修改的原材料
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的原材料信息！");
                    return;
                }
                RawS frm = new RawS(gvList.CurrentRow.Cells["MenuID"].Value.ToString());
                if (frm.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 删除原材料信息
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvList.CurrentRow == null)
                {
                    ShowMsg("请选择要进行删除的原材料信息！");
                    return;
                }
                if (MessageBox.Show("您确定要删除当前原材料信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // MenuID is read once and passed as a parameter to both deletes, so both
                    // tables are cleared by the same key.
                    string menuId = gvList.CurrentRow.Cells["MenuID"].Value.ToString();

                    strCom = "DELETE FROM TBMenuList WHERE MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@MenuID", menuId) });

                    // The item's spec rows go too, including the SpeckID 1 row that supplies its
                    // cost price in the grid.
                    strCom = "DELETE FROM TBMenuSpeck WHERE MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@MenuID", menuId) });

                    base.ShowMsg("原材料信息删除成功！");
                    // Reloading also disables Edit and Delete if this was the last item.
                    GetDelivery();
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
