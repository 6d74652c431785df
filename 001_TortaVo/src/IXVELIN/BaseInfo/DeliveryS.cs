/*
 * A form that creates or edits one row of TBDelivery: an ID, two names, and the printer setup
 * (printer type, printer name or address, paper type, print count). On load, GetPrintInfo fills
 * the printer list and GetPlaceInfo fills the fields, either blank for a new ID or from the stored
 * row. btnSave_Click checks the input, then inserts or updates the row. The printer-type combo
 * switches between a printer drop-down and a free-text box, and that choice decides which
 * control's text is saved as Prints.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.Drawing.Printing;

namespace TortaVo.IXVELIN.BaseInfo
{
    public partial class DeliveryS : BaseForm
    {
        /// <summary>
        /// Empty means create mode; otherwise it is the DeliveryID being edited. It is set only in
        /// the constructor, so after a successful insert the form stays in create mode.
        /// </summary>
        string id_ = "";
        public DeliveryS(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        private void DeliveryS_Load(object sender, EventArgs e)
        {
            try
            {
                // The printer list is loaded first, so cmbPrint0 already has its items when
                // GetPlaceInfo sets the stored printer name into it.
                GetPrintInfo();
                GetPlaceInfo();

                // When LOGIN_GUBUM is 0, saving is disabled and a message plus a link are shown.
                // REG_YN picks the link text here and the dialog opened in syslink_LinkClicked, so
                // the two checks must stay in step.
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    btnSave.Enabled = false;
                    sysmsg.Text = "免费版无法使用此功能！";
                    sysmsg.Visible = true;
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
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void syslink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Uses the same REG_YN test as the load handler: 1 opens BuyService, any other value
            // opens Register.
            if (ParamInfo.REG_YN == 1)
            {
                new OBRILIO.BuyService().ShowDialog();
            }
            else
            {
                new OBRILIO.Register().ShowDialog();
            }
        }

        private void GetPlaceInfo()
        {
            try
            {
                // Create mode clears the fields and sets defaults: type index 0, paper index 0 and
                // print count index 1 (the "1次" item). The ID box stays editable.
                if (id_ == "")
                {
                    txtID.Text = "";
                    txtID.Enabled = true;
                    txtName0.Text = "";
                    txtName1.Text = "";
                    cmbPrint_tp.SelectedIndex = 0;
                    cmbPaper_tp.SelectedIndex = 0;
                    cmbPrint_cnt.SelectedIndex = 1;
                }
                else
                {
                    // Single quotes in the ID are doubled so the value can sit inside the quoted
                    // SQL literal.
                    strCom = "SELECT * FROM TBDelivery WHERE DeliveryID='" + id_.Replace("'", "''") + "'";
                    DataTable dataTable = SqlHelper.ExecuteTables(strCom);
                    if (dataTable.Rows.Count > 0)
                    {
                        txtName0.Text = dataTable.Rows[0]["Name0"].ToString();
                        // Only the text "1" selects the network layout. Any other stored value,
                        // including an empty one, falls through to the driver-printer layout.
                        if (dataTable.Rows[0]["Print_tp"].ToString() == "1")
                        {
                            cmbPrint_tp.SelectedIndex = 1;
                            lbPrint0.Text = "打印机IP地址";
                            cmbPrint0.Visible = false;
                            txtPrint0.Visible = true;
                            txtPrint0.Text = dataTable.Rows[0]["Prints"].ToString();
                            // The stored numbers are used directly as combo indexes. A value
                            // outside 0–1 for paper or 0–3 for count throws, and the catch below
                            // reports it.
                            cmbPaper_tp.SelectedIndex = Convert.ToInt32(dataTable.Rows[0]["Paper_tp"]);
                            cmbPrint_cnt.SelectedIndex = Convert.ToInt32(dataTable.Rows[0]["Print_cnt"]);
                        }
                        else
                        {
                            cmbPrint_tp.SelectedIndex = 0;
                            lbPrint0.Text = "请选择打印机";
                            txtPrint0.Visible = false;
                            cmbPrint0.Visible = true;
                            // All list rows share PrintID 0, so the stored printer is found by its
                            // display name, not by value.
                            cmbPrint0.Text = dataTable.Rows[0]["Prints"].ToString();
                            cmbPaper_tp.SelectedIndex = Convert.ToInt32(dataTable.Rows[0]["Paper_tp"]);
                            cmbPrint_cnt.SelectedIndex = Convert.ToInt32(dataTable.Rows[0]["Print_cnt"]);
                        }
                    }
                    else
                    {
                        // With no matching row, only the name is cleared, but the ID is still
                        // shown and locked below.
                        txtName0.Text = "";
                    }
                    txtID.Text = id_;
                    // The ID is the key used in the UPDATE's WHERE clause, so it cannot be changed
                    // while editing.
                    txtID.Enabled = false;
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // DialogResult.ToString() gives a name such as "OK" or "Cancel", never "", so the list
            // is reloaded whatever the dialog returns.
            if (new PrintM().ShowDialog().ToString().Trim() != "")
            {
                GetPrintInfo();
            }
        }
        private void GetPrintInfo()
        {
            try
            {

                // This query supplies the PrintID/PrintName column layout. The rows below are
                // appended to whatever it returns.
                strCom = "SELECT PrintID,PrintName FROM TBPrint where PrintID=0"; 
                DataTable dataTable = SqlHelper.ExecuteTables(strCom);
                DataRow Rows = dataTable.NewRow();
                // Columns are set by position: 0 is PrintID and 1 is PrintName. The first added
                // entry is the "不打印" option.
                Rows[0] = "0";
                Rows[1] = "不打印";
                dataTable.Rows.Add(Rows);

                PrintDocument Print = new PrintDocument();
                string currentPrinter = Print.PrinterSettings.PrinterName;
                // Each installed Windows printer is added with PrintID "0", so the name is the
                // only thing that tells entries apart.
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    Rows = dataTable.NewRow();
                    Rows[0] = "0";
                    Rows[1] = printerName;
                    dataTable.Rows.Add(Rows);
                }
                // Binding replaces any earlier list, so calling this again after PrintM closes
                // gives a fresh list.
                cmbPrint0.DataSource = dataTable;
                cmbPrint0.DisplayMember = "PrintName";
                cmbPrint0.ValueMember = "PrintID";
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order and stop at the first failure, putting focus on the field
                // that needs fixing.
                if (txtID.Text.Trim() == "")
                {
                    ShowMsg("请输入传菜部代码！");
                    txtID.Focus();
                    return;
                }
                if (txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入传菜部中文名称！");
                    txtName0.Focus();
                    return;
                }

                // An empty Name1 is filled from Name0 before saving, so Name1 is never stored
                // empty.
                if (txtName1.Text.Trim() == "")
                {
                    txtName1.Text = txtName0.Text;
                }
                GPParameter[] sqlParams = new GPParameter[7];
                if (id_.Trim() == "")
                {
                    // The duplicate check runs only in create mode; a count above 0 cancels the
                    // insert.
                    strCom = "SELECT COUNT(*) FROM TBDelivery WHERE DeliveryID='" + txtID.Text.Trim().Replace("'", "''") + "'";
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom).ToString()) > 0)
                    {
                        ShowMsg("此编号已经使用，请设定其它编号！");
                        return;
                    }

                    sqlParams[0] = new GPParameter("DeliveryID", txtID.Text);
                    sqlParams[1] = new GPParameter("Name0", txtName0.Text);
                    sqlParams[2] = new GPParameter("Name1", txtName1.Text);
                    // With type index 0 the drop-down's shown name is saved; otherwise the typed
                    // IP text is saved.
                    if (cmbPrint_tp.SelectedIndex == 0)
                    {
                        sqlParams[3] = new GPParameter("Prints", cmbPrint0.Text);
                    }
                    else
                    {
                        sqlParams[3] = new GPParameter("Prints", txtPrint0.Text);
                    }
                    
                    // Combo indexes are stored as numbers. For example, a network printer on 80mm
                    // paper printing twice saves Print_tp 1, Paper_tp 1, Print_cnt 2, and
                    // GetPlaceInfo maps these back to the same selections.
                    sqlParams[4] = new GPParameter("Print_tp", cmbPrint_tp.SelectedIndex);
                    sqlParams[5] = new GPParameter("Paper_tp", cmbPaper_tp.SelectedIndex);
                    sqlParams[6] = new GPParameter("Print_cnt", cmbPrint_cnt.SelectedIndex);
                    strCom = "INSERT INTO TBDelivery (DeliveryID,Name0,Name1,Prints,Print_tp,Paper_tp,Print_cnt)" +
                                "VALUES(@DeliveryID,@Name0,@Name1,@Prints,@Print_tp,@Paper_tp,@Print_cnt)";
                    SqlHelper.ExecuteNonQuery(strCom, sqlParams);
                    ShowMsg("传菜部信息新建成功！");
                    // id_ is still empty, so this reload clears the form for the next new entry
                    // instead of showing the saved row.
                    GetPlaceInfo();
                }
                else
                {
                    sqlParams[0] = new GPParameter("DeliveryID", txtID.Text);
                    sqlParams[1] = new GPParameter("Name0", txtName0.Text);
                    sqlParams[2] = new GPParameter("Name1", txtName1.Text);
                    if (cmbPrint_tp.SelectedIndex == 0)
                    {
                        sqlParams[3] = new GPParameter("Prints", cmbPrint0.Text);
                    }
                    else
                    {
                        sqlParams[3] = new GPParameter("Prints", txtPrint0.Text);
                    }
                    sqlParams[4] = new GPParameter("Print_tp", cmbPrint_tp.SelectedIndex);
                    sqlParams[5] = new GPParameter("Paper_tp", cmbPaper_tp.SelectedIndex);
                    sqlParams[6] = new GPParameter("Print_cnt", cmbPrint_cnt.SelectedIndex);
                    strCom = "UPDATE TBDelivery SET Name0=@Name0,Name1=@Name1,Prints=@Prints," +
                            "Print_tp=@Print_tp,Paper_tp=@Paper_tp,Print_cnt=@Print_cnt " +
                            "WHERE DeliveryID=@DeliveryID";
                    SqlHelper.ExecuteNonQuery(strCom, sqlParams);
                    ShowMsg("传菜部信息修改成功！");
                    // After an update the form closes; it does not reload.
                    Close();
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelivery_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void txtID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus along the chain txtID → txtName0 → txtName1 → cmbPrint0 → btnSave.
            if (e.KeyChar == '\r')
            {
                txtName0.Select();
            }
        }

        private void txtName0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtName1.Select();
            }
        }

        private void txtName1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                cmbPrint0.Select();
            }
        }

        private void cmbPrint0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnSave.Select();
            }
        }

        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            // MouseMove and MouseLeave swap between subAdd1 and subAdd0 to give the button a hover
            // look.
            btnPrint.BackgroundImage = global::TortaVo.Properties.Resources.subAdd0;
        }

        private void btnPrint_MouseMove(object sender, MouseEventArgs e)
        {
            btnPrint.BackgroundImage = global::TortaVo.Properties.Resources.subAdd1;
        }

        private void txtName0_TextChanged(object sender, EventArgs e)
        {
            // Every edit to Name0 overwrites Name1, including the text set while loading a row.
            txtName1.Text = txtName0.Text;
        }

        private void cmbPrint_tp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 shows the IP text box and index 0 shows the printer drop-down. GetPlaceInfo
            // sets the same layout directly when it changes this index.
            if (cmbPrint_tp.SelectedIndex == 1)
            {
                cmbPrint_tp.SelectedIndex = 1;
                lbPrint0.Text = "打印机IP地址";
                cmbPrint0.Visible = false;
                txtPrint0.Visible = true;
            }
            else
            {
                lbPrint0.Text = "请选择打印机";
                txtPrint0.Visible = false;
                cmbPrint0.Visible = true;
            }
        }
    }
}
