/*
 * Dialog for creating or editing one row of TBTableType, which holds a name, a minimum charge, a
 * service share and a payment type. The id passed to the constructor decides the mode: an empty id
 * means a new row, and any other id loads the row with that TypeID. On Load, the payment-type list
 * is filled from TBComboList first, and then the record is read into the controls. The save button
 * then inserts or updates the row with parameterized SQL, and pressing Enter in most fields moves
 * focus onward.
 */
namespace TortaVo.IXVELIN.BaseInfo
{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class TableTypeS : BaseForm
    {
        private System.Windows.Forms.Label lbService;
        private System.Windows.Forms.Label lbBaseConsume;
        private System.Windows.Forms.ComboBox cmbOpenType;
        private System.Windows.Forms.Label lbOpenType;
        private System.Windows.Forms.TextBox txtName1;
        private System.Windows.Forms.TextBox txtName0;
        private System.Windows.Forms.Label lbName1;
        private System.Windows.Forms.Label lbName0;
        private NumTextBox txtBaseConsume;
        private ImageButton btnSave;
        private NumericUpDown txtService;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// txtService gets two decimal places, a maximum of 1 and the default minimum of 0. Its
        /// increment decimal has low bits 5 and scale 2 (from flags 0x20000), which is 0.05, so the
        /// share runs from 0.00 to 1.00 in 0.05 steps. txtName1 and its label are hidden, so the
        /// secondary name is filled only through code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TableTypeS));
            this.lbService = new System.Windows.Forms.Label();
            this.lbBaseConsume = new System.Windows.Forms.Label();
            this.cmbOpenType = new System.Windows.Forms.ComboBox();
            this.lbOpenType = new System.Windows.Forms.Label();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbName1 = new System.Windows.Forms.Label();
            this.lbName0 = new System.Windows.Forms.Label();
            this.txtBaseConsume = new NumTextBox();
            this.btnSave = new ImageButton();
            this.txtService = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.txtService)).BeginInit();
            base.SuspendLayout();
            this.lbService.Location = new System.Drawing.Point(3, 74);
            this.lbService.Name = "lbService";
            this.lbService.Size = new System.Drawing.Size(145, 15);
            this.lbService.TabIndex = 0x41;
            this.lbService.Text = "服务费提成";
            this.lbService.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbBaseConsume.Location = new System.Drawing.Point(3, 44);
            this.lbBaseConsume.Name = "lbBaseConsume";
            this.lbBaseConsume.Size = new System.Drawing.Size(145, 15);
            this.lbBaseConsume.TabIndex = 0x40;
            this.lbBaseConsume.Text = "最低消费";
            this.lbBaseConsume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmbOpenType.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cmbOpenType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOpenType.FormattingEnabled = true;
            this.cmbOpenType.Location = new System.Drawing.Point(0x9e, 0x66);
            this.cmbOpenType.Name = "cmbOpenType";
            this.cmbOpenType.Size = new System.Drawing.Size(0xae, 20);
            this.cmbOpenType.TabIndex = 0x3f;
            this.cmbOpenType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbOpenType_KeyPress);
            this.lbOpenType.Location = new System.Drawing.Point(3, 0x68);
            this.lbOpenType.Name = "lbOpenType";
            this.lbOpenType.Size = new System.Drawing.Size(145, 15);
            this.lbOpenType.TabIndex = 0x3e;
            this.lbOpenType.Text = "收款方式";
            this.lbOpenType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtName1.Location = new System.Drawing.Point(0x81, 0x92);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(0x2e, 0x15);
            this.txtName1.TabIndex = 0x3d;
            this.txtName1.Visible = false;
            this.txtName1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName1_KeyPress);
            this.txtName0.Location = new System.Drawing.Point(0x9f, 12);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(0xad, 0x15);
            this.txtName0.TabIndex = 60;
            this.txtName0.TextChanged += new System.EventHandler(this.txtName0_TextChanged);
            this.txtName0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName0_KeyPress);
            this.lbName1.Location = new System.Drawing.Point(-27, 0x94);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(145, 15);
            this.lbName1.TabIndex = 0x3b;
            this.lbName1.Text = "房台类型名称(外)";
            this.lbName1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName1.Visible = false;
            this.lbName0.Location = new System.Drawing.Point(3, 15);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(145, 15);
            this.lbName0.TabIndex = 0x3a;
            this.lbName0.Text = "房台类型名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtBaseConsume.Location = new System.Drawing.Point(0x9f, 0x2a);
            this.txtBaseConsume.Name = "txtBaseConsume";
            this.txtBaseConsume.Size = new System.Drawing.Size(0xad, 0x15);
            this.txtBaseConsume.TabIndex = 0x43;
            this.txtBaseConsume.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBaseConsume_KeyPress);
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.BackgroundImage = (Image) resources.GetObject("btnSave.BackgroundImage");
            this.btnSave.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(0xf4, 0x8d);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(0x57, 0x1d);
            this.btnSave.TabIndex = 0x45;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.txtService.DecimalPlaces = 2;
            this.txtService.Increment = new decimal(new int[] { 5, 0, 0, 0x20000 });
            this.txtService.Location = new System.Drawing.Point(0x9e, 0x49);
            this.txtService.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtService.Name = "txtService";
            this.txtService.Size = new System.Drawing.Size(0xad, 0x15);
            this.txtService.TabIndex = 70;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x174, 0xbc);
            base.Controls.Add(this.txtService);
            base.Controls.Add(this.btnSave);
            base.Controls.Add(this.txtBaseConsume);
            base.Controls.Add(this.lbService);
            base.Controls.Add(this.lbBaseConsume);
            base.Controls.Add(this.cmbOpenType);
            base.Controls.Add(this.lbOpenType);
            base.Controls.Add(this.txtName1);
            base.Controls.Add(this.txtName0);
            base.Controls.Add(this.lbName1);
            base.Controls.Add(this.lbName0);
            base.Name = "TableTypeS";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "房台类型管理";
            base.Load += new System.EventHandler(this.TableTypeS_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtService)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public TableTypeS(string id)
        {
            this.InitializeComponent();
            this.id_ = id;
        }

        private void TableTypeS_Load(object sender, EventArgs e)
        {
            try
            {
                // GetOpenType must run first, because GetTableTypeInfo sets SelectedIndex or
                // SelectedValue on the combo box, and that needs the data source in place. Any
                // exception from either call, including one caused by an empty list, is shown here
                // and the form stays open.
                this.GetOpenType();
                this.GetTableTypeInfo();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void GetOpenType()
        {
            try
            {
                this.strCom = "SELECT * FROM TBComboList WHERE ListName='OpenType' ORDER BY ItemSort";
                this.cmbOpenType.DataSource = SqlHelper.ExecuteTables(this.strCom);
                // The display column name is built by appending ParamInfo.LANGUAGE_FLAG to
                // ItemText, so the query result must contain a column with that combined name;
                // ItemValue is what gets saved as OpenType.
                this.cmbOpenType.DisplayMember = "ItemText" + ParamInfo.LANGUAGE_FLAG;
                this.cmbOpenType.ValueMember = "ItemValue";
            }
            catch
            {
                throw;
            }
        }

        private void GetTableTypeInfo()
        {
            try
            {
                if (this.id_ == "")
                {
                    this.txtName0.Text = "";
                    this.txtName1.Text = "";
                    this.txtBaseConsume.Text = "0";
                    this.txtService.Text = "0";
                    // On an empty list this index throws ArgumentOutOfRangeException, which the
                    // Load handler reports.
                    this.cmbOpenType.SelectedIndex = 0;
                }
                else
                {
                    long typeId;
                    // The TryParse result is not checked: a non-numeric id such as "abc" leaves
                    // typeId at 0, so the query looks for TypeID=0 and, when no such row exists,
                    // falls to the branch that disables saving. Only the parsed number goes into
                    // the SQL text.
                    long.TryParse(this.id_, out typeId);
                    this.strCom = "SELECT * FROM TBTableType WHERE TypeID=" + typeId;
                    using (DataTable table = SqlHelper.ExecuteTables(this.strCom))
                    {
                        if (table.Rows.Count > 0)
                        {
                            this.txtName0.Text = table.Rows[0]["TypeName0"].ToString();
                            // This must follow the txtName0 assignment: setting txtName0 fires
                            // TextChanged, which copies it into txtName1, and this line then
                            // restores the stored secondary name.
                            this.txtName1.Text = table.Rows[0]["TypeName1"].ToString();
                            this.txtBaseConsume.Text = table.Rows[0]["BaseConsume"].ToString();
                            this.txtService.Text = table.Rows[0]["Service"].ToString();
                            this.cmbOpenType.SelectedValue = table.Rows[0]["OpenType"].ToString();
                        }
                        else
                        {
                            this.txtName0.Text = "";
                            this.txtName1.Text = "";
                            this.txtBaseConsume.Text = "0";
                            this.txtService.Text = "0";
                            this.cmbOpenType.SelectedIndex = 0;
                            // With no matching row, the fields reset to their defaults and saving
                            // is disabled, so no UPDATE can run against a missing TypeID.
                            this.btnSave.Enabled = false;
                        }
                    }
                }
                this.txtName0.Focus();
            }
            catch
            {
                throw;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.txtName0.Text.Trim() == "")
                {
                    this.ShowMsg("请输入中文房台类型名称！");
                    this.txtName0.Focus();
                }
                else
                {
                    // A blank secondary name falls back to the main name, and blank numbers become
                    // "0", before either SQL path runs.
                    if (this.txtName1.Text.Trim() == "")
                    {
                        this.txtName1.Text = this.txtName0.Text;
                    }
                    if (this.txtBaseConsume.Text.Trim() == "")
                    {
                        this.txtBaseConsume.Text = "0";
                    }
                    if (this.txtService.Text.Trim() == "")
                    {
                        this.txtService.Text = "0";
                    }
                    if (this.id_ == "")
                    {
                        // SelectedValue is null when the combo box has no item, so ToString throws
                        // here; the catch below reports the error and nothing is written.
                        GPParameter[] param = new GPParameter[] { new GPParameter("@TypeName0", this.txtName0.Text), new GPParameter("@TypeName1", this.txtName1.Text), new GPParameter("@BaseConsume", this.txtBaseConsume.Text), new GPParameter("@Service", this.txtService.Text), new GPParameter("@OpenType", this.cmbOpenType.SelectedValue.ToString()) };
                        this.strCom = "INSERT INTO TBTableType (TypeName0,TypeName1,BaseConsume,Service,OpenType)VALUES(@TypeName0,@TypeName1,@BaseConsume,@Service,@OpenType)";
                        SqlHelper.ExecuteNonQuery(this.strCom, param);
                        this.ShowMsg("房台类型信息新建成功！");
                        // After an insert the form stays open and resets to its defaults, so
                        // several types can be entered in a row; id_ stays empty, so each further
                        // save inserts again.
                        this.txtName0.Text = "";
                        this.txtName1.Text = "";
                        this.txtBaseConsume.Text = "0";
                        this.txtService.Text = "0";
                        this.cmbOpenType.SelectedIndex = 0;
                        this.txtName0.Focus();
                    }
                    else
                    {
                        GPParameter[] updateParams = new GPParameter[] { new GPParameter("@TypeID", this.id_), new GPParameter("@TypeName0", this.txtName0.Text), new GPParameter("@TypeName1", this.txtName1.Text), new GPParameter("@BaseConsume", this.txtBaseConsume.Text), new GPParameter("@Service", this.txtService.Text), new GPParameter("@OpenType", this.cmbOpenType.SelectedValue.ToString()) };
                        this.strCom = "UPDATE TBTableType SET TypeName0=@TypeName0,TypeName1=@TypeName1,BaseConsume=@BaseConsume,Service=@Service,OpenType=@OpenType WHERE TypeID=@TypeID";
                        SqlHelper.ExecuteNonQuery(this.strCom, updateParams);
                        base.Close();
                        this.ShowMsg("房台类型信息修改成功！");
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void cmbOpenType_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the payment type moves focus to the save button, the last step of the
            // field-to-field Enter chain.
            if (e.KeyChar == '\r')
            {
                this.btnSave.Select();
            }
        }

        private void txtBaseConsume_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.txtService.Select();
            }
        }

        private void txtName0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.txtName1.Select();
            }
        }

        private void txtName0_TextChanged(object sender, EventArgs e)
        {
            // Each edit of the main name overwrites the secondary name, replacing whatever it
            // held.
            this.txtName1.Text = this.txtName0.Text;
        }

        private void txtName1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.txtBaseConsume.Select();
            }
        }

        private void txtService_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.cmbOpenType.Select();
            }
        }

        private IContainer components = null;
        /// <summary>
        /// An empty value means create mode; it is set only by the constructor, so the mode stays
        /// fixed for the life of the form.
        /// </summary>
        private string id_ = "";
    }
}
