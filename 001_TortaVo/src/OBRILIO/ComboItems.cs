using System;
using System.Data;
using System.Windows.Forms;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 下拉选择框：列出 DataSource 的各行（显示 DisplayMember），单击或回车选中一项后返回 OK，
    /// 选中项的文字与值在 SelectText / SelectValue 中；Esc 或离开窗口时返回 Cancel。
    /// </summary>
    public class ComboItems : Form
    {
        private ListBox lstItems;

        public string SelectText = "";
        public object SelectValue = null;

        public ComboItems()
        {
            InitializeComponent();
        }

        public DataTable DataSource
        {
            set { lstItems.DataSource = value; }
        }

        public string DisplayMember
        {
            set { lstItems.DisplayMember = value; }
        }

        public string ValueMember
        {
            set { lstItems.ValueMember = value; }
        }

        private void InitializeComponent()
        {
            this.lstItems = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstItems
            // 
            this.lstItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstItems.Font = new System.Drawing.Font("宋体", 14F);
            this.lstItems.IntegralHeight = false;
            this.lstItems.Name = "lstItems";
            this.lstItems.TabIndex = 0;
            this.lstItems.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstItems_MouseClick);
            this.lstItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstItems_KeyDown);
            // 
            // ComboItems
            // 
            this.ClientSize = new System.Drawing.Size(200, 260);
            this.Controls.Add(this.lstItems);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "ComboItems";
            this.ShowInTaskbar = false;
            this.Text = "选择方案";
            this.Deactivate += new System.EventHandler(this.ComboItems_Deactivate);
            this.ResumeLayout(false);
        }

        // 选中当前项并关闭
        private void SelectItem()
        {
            // A click on the empty area below the items, or Enter with no selection, leaves the
            // list open.
            if (lstItems.SelectedIndex < 0)
            {
                return;
            }
            SelectText = lstItems.GetItemText(lstItems.SelectedItem);
            SelectValue = lstItems.SelectedValue;
            // On a modal form this closes it. On Cancel, SelectText and SelectValue keep their
            // defaults.
            DialogResult = DialogResult.OK;
        }

        private void lstItems_MouseClick(object sender, MouseEventArgs e)
        {
            SelectItem();
        }

        private void lstItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SelectItem();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void ComboItems_Deactivate(object sender, EventArgs e)
        {
            // Deactivate also fires while the form closes after a choice. The None check keeps
            // that OK from being turned into Cancel.
            if (Visible && DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
