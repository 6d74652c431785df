using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 扫码点餐确认（AddConsumQR 对货到付款的扫码订单打开）：显示餐台与所点菜品，确定则开台下单，取消则不下单
    /// </summary>
    public class ScanOrder : BaseForm
    {
        /// <summary>
        /// tbMenu must have MenuName, Counts and Memos columns. Rows are copied into the grid as
        /// text, so later changes to tbMenu do not show here.
        /// </summary>
        public ScanOrder(string tableName, DataTable tbMenu)
        {
            Label lbTable = new Label();
            lbTable.Dock = DockStyle.Top;
            lbTable.Height = 30;
            lbTable.TextAlign = ContentAlignment.MiddleLeft;
            lbTable.Text = "顾客扫码点餐：" + tableName;

            DataGridView gvMenu = new DataGridView();
            gvMenu.Dock = DockStyle.Fill;
            gvMenu.ReadOnly = true;
            gvMenu.AllowUserToAddRows = false;
            gvMenu.RowHeadersVisible = false;
            gvMenu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gvMenu.Columns.Add("MenuName", "菜品名称");
            gvMenu.Columns.Add("Counts", "数量");
            gvMenu.Columns.Add("Memos", "备注");
            foreach (DataRow dr in tbMenu.Rows)
            {
                gvMenu.Rows.Add(dr["MenuName"].ToString(), dr["Counts"].ToString(), dr["Memos"].ToString());
            }

            // Both buttons close the dialog through DialogResult. The caller opens the table only
            // on OK.
            Button btnOK = new Button();
            btnOK.Text = "确认开台";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(150, 8, 90, 28);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(250, 8, 90, 28);
            Panel pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 44;
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);

            // The Fill grid is added first, so it docks last and takes only the space left between
            // the top label and the bottom panel.
            this.Controls.Add(gvMenu);
            this.Controls.Add(lbTable);
            this.Controls.Add(pnlButtons);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(360, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanOrder";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "扫码点餐";
            this.TopMost = true;
        }
    }
}
