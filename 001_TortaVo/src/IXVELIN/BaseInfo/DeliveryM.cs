/*
 * Lists the rows of TBDelivery in a read-only grid and lets the user add, edit or delete them.
 * GetDelivery reloads the grid and enables the edit and delete buttons only when rows exist, and
 * every handler calls it again after a change. Adding opens DeliveryS with an empty ID, while the
 * edit button and a double-click pass the selected row's DeliveryID. Errors reach the user through
 * each handler's message box.
 */
using System;
using System.Windows.Forms;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class DeliveryM : TortaVo.Common.Controls.BaseForm
    {
        public DeliveryM()
        {
            InitializeComponent();
        }

        private void DeliveryM_Load(object sender, EventArgs e)
        {
            try
            {
                GetDelivery();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void GetDelivery()
        {
            try
            {
                // The CASE shows Print_tp '1' as the network printer label and any other value,
                // NULL included, as the driver printer label, so the grid displays text rather
                // than the stored code.
                strCom = "SELECT DeliveryID,Name0,case Print_tp when '1' then '网络打印机' else '驱动打印机' end Print_tp,Prints FROM TBDelivery";
                gvDelivery.DataSource = TortaVo.Common.Function.SqlHelper.ExecuteTables(strCom);
                // An empty grid has nothing to edit or delete, so both buttons are disabled; a
                // reload that returns rows enables them again.
                if (gvDelivery.Rows.Count == 0)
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
                // Rethrows so the caller's catch shows the message, since Load and every click
                // handler wrap this call.
                throw;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DeliveryS frmFor = new DeliveryS("");
                // Any result other than No, Cancel included, reloads the grid.
                if (frmFor.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void gvPlace_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // CurrentRow is null when no row is current, for example after loading an empty
                // table.
                if (gvDelivery.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的传菜部信息！");
                    return;
                }
                DeliveryS frmFor = new DeliveryS(gvDelivery.CurrentRow.Cells["DeliveryID"].Value.ToString());
                if (frmFor.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvDelivery.CurrentRow == null)
                {
                    ShowMsg("请选择要进行修改的传菜部信息！");
                    return;
                }
                DeliveryS frmFor = new DeliveryS(gvDelivery.CurrentRow.Cells["DeliveryID"].Value.ToString());
                if (frmFor.ShowDialog() != DialogResult.No)
                {
                    GetDelivery();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (gvDelivery.CurrentRow == null)
                {
                    ShowMsg("请选择要进行删除的传菜部信息！");
                    return;
                }
                if (MessageBox.Show("您确定要删除当前传菜部信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Doubling single quotes keeps the ID one SQL string literal, so O'K is sent
                    // as 'O''K'.
                    strCom = "DELETE FROM TBDelivery WHERE DeliveryID='" + gvDelivery.CurrentRow.Cells["DeliveryID"].Value.ToString().Replace("'", "''") + "'";
                    TortaVo.Common.Function.SqlHelper.ExecuteNonQuery(strCom);

                    ShowMsg("传菜部信息删除成功！");
                    // Reloading after the delete also disables edit and delete if the last row was
                    // removed.
                    GetDelivery();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
