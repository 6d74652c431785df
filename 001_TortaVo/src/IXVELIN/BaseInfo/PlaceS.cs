/*
 * Edits one TBPlace record, a department with its printing settings, in a dialog. An empty id
 * passed to the constructor opens a blank new record, and any other id loads that row. On load,
 * the yes/no combos are bound from TBComboList and the record fills the fields. The printer and
 * delivery lists are then built from the installed printers and TBDelivery and set to the stored
 * choices. The isF flag stays 0 until that sequence ends, so change events raised by binding do
 * not rebuild the lists. Save validates the input, then inserts or updates all twelve columns
 * through named parameters, storing several combos by position rather than by bound value.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using TortaVo.Properties;

namespace TortaVo.IXVELIN.BaseInfo
{
    /// <summary>
    /// Relies on strCom from BaseForm to hold the SQL text of each query and on ShowMsg for
    /// validation and success messages.
    /// </summary>
    public class PlaceS : BaseForm
    {

        /// <summary>
        /// Position 0 is read and saved as IsConsume "1", position 1 as "0". When a record loads at
        /// position 1, the printer controls are hidden.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbConsume;
        private System.Windows.Forms.Label lbConsume;
        private System.Windows.Forms.Label lbOrder;
        private System.Windows.Forms.Label lbName1;
        /// <summary>
        /// Holds a network printer's IP address. It is shown in place of cmbPrint0 only while
        /// cmbPrint_tp is at index 1.
        /// </summary>
        private System.Windows.Forms.TextBox txtPrint0;
        private System.Windows.Forms.ComboBox cmbStock;
        private System.Windows.Forms.Label lbName0;
        private System.Windows.Forms.TextBox txtName0;
        private System.Windows.Forms.Label lbStock;
        private System.Windows.Forms.Label lbID;
        /// <summary>
        /// Department code, at most two characters by MaxLength. It stays editable only for a new
        /// record.
        /// </summary>
        private NumTextBox txtID;
        private NumTextBox txtOrder;
        private ImageButton btnSave;
        private System.Windows.Forms.Label lbFront;
        private System.Windows.Forms.ComboBox cmbFront;
        private System.Windows.Forms.ComboBox cmbPrint1;
        private System.Windows.Forms.ComboBox cmbPrint0;
        private System.Windows.Forms.Label lbPrint1;
        private System.Windows.Forms.Label lbPrint0;
        private System.Windows.Forms.Button btnDelivery;
        /// <summary>
        /// Index 0 means a driver printer picked from cmbPrint0, and index 1 a network printer
        /// typed into txtPrint0. The index itself is saved as Print_tp.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbPrint_tp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbPaper_tp;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Items run from 0次 to 3次, so the saved index equals the count. For example, index 2
        /// stores Print_cnt 2.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbPrint_cnt;
        private System.Windows.Forms.Label label3;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceS));
            this.cmbConsume = new System.Windows.Forms.ComboBox();
            this.lbConsume = new System.Windows.Forms.Label();
            this.lbOrder = new System.Windows.Forms.Label();
            this.lbName1 = new System.Windows.Forms.Label();
            this.txtPrint0 = new System.Windows.Forms.TextBox();
            this.cmbStock = new System.Windows.Forms.ComboBox();
            this.lbName0 = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbStock = new System.Windows.Forms.Label();
            this.lbID = new System.Windows.Forms.Label();
            this.txtID = new TortaVo.Common.Controls.NumTextBox();
            this.txtOrder = new TortaVo.Common.Controls.NumTextBox();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.lbFront = new System.Windows.Forms.Label();
            this.cmbFront = new System.Windows.Forms.ComboBox();
            this.cmbPrint1 = new System.Windows.Forms.ComboBox();
            this.cmbPrint0 = new System.Windows.Forms.ComboBox();
            this.lbPrint1 = new System.Windows.Forms.Label();
            this.lbPrint0 = new System.Windows.Forms.Label();
            this.btnDelivery = new System.Windows.Forms.Button();
            this.cmbPrint_tp = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPaper_tp = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPrint_cnt = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbConsume
            // 
            this.cmbConsume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConsume.FormattingEnabled = true;
            this.cmbConsume.Items.AddRange(new object[] {
            "58",
            "78"});
            this.cmbConsume.Location = new System.Drawing.Point(155, 158);
            this.cmbConsume.Name = "cmbConsume";
            this.cmbConsume.Size = new System.Drawing.Size(172, 20);
            this.cmbConsume.TabIndex = 6;
            this.cmbConsume.SelectedIndexChanged += new System.EventHandler(this.cmbConsume_SelectedIndexChanged);
            this.cmbConsume.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbConsume_KeyPress);
            // 
            // lbConsume
            // 
            this.lbConsume.Location = new System.Drawing.Point(4, 160);
            this.lbConsume.Name = "lbConsume";
            this.lbConsume.Size = new System.Drawing.Size(145, 15);
            this.lbConsume.TabIndex = 69;
            this.lbConsume.Text = "是否出品";
            this.lbConsume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbOrder
            // 
            this.lbOrder.Location = new System.Drawing.Point(4, 130);
            this.lbOrder.Name = "lbOrder";
            this.lbOrder.Size = new System.Drawing.Size(145, 15);
            this.lbOrder.TabIndex = 68;
            this.lbOrder.Text = "顺序号";
            this.lbOrder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName1
            // 
            this.lbName1.Location = new System.Drawing.Point(-56, 335);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(131, 15);
            this.lbName1.TabIndex = 65;
            this.lbName1.Text = "部门名称(外)";
            this.lbName1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName1.Visible = false;
            // 
            // txtPrint0
            // 
            this.txtPrint0.AcceptsTab = true;
            this.txtPrint0.Location = new System.Drawing.Point(154, 217);
            this.txtPrint0.Name = "txtPrint0";
            this.txtPrint0.Size = new System.Drawing.Size(173, 21);
            this.txtPrint0.TabIndex = 2;
            this.txtPrint0.Visible = false;
            this.txtPrint0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName1_KeyPress);
            // 
            // cmbStock
            // 
            this.cmbStock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStock.FormattingEnabled = true;
            this.cmbStock.Items.AddRange(new object[] {
            "58",
            "78"});
            this.cmbStock.Location = new System.Drawing.Point(155, 99);
            this.cmbStock.Name = "cmbStock";
            this.cmbStock.Size = new System.Drawing.Size(172, 20);
            this.cmbStock.TabIndex = 3;
            this.cmbStock.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbStock_KeyPress);
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(3, 45);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(145, 15);
            this.lbName0.TabIndex = 62;
            this.lbName0.Text = "部门名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName0
            // 
            this.txtName0.AcceptsTab = true;
            this.txtName0.Location = new System.Drawing.Point(154, 43);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(173, 21);
            this.txtName0.TabIndex = 1;
            this.txtName0.TextChanged += new System.EventHandler(this.txtName0_TextChanged);
            this.txtName0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName0_KeyPress);
            // 
            // lbStock
            // 
            this.lbStock.Location = new System.Drawing.Point(4, 101);
            this.lbStock.Name = "lbStock";
            this.lbStock.Size = new System.Drawing.Size(145, 15);
            this.lbStock.TabIndex = 60;
            this.lbStock.Text = "是否仓库";
            this.lbStock.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbID
            // 
            this.lbID.Location = new System.Drawing.Point(3, 15);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(145, 15);
            this.lbID.TabIndex = 59;
            this.lbID.Text = "部门编码";
            this.lbID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(154, 13);
            this.txtID.MaxLength = 2;
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(172, 21);
            this.txtID.TabIndex = 0;
            this.txtID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtID_KeyPress);
            // 
            // txtOrder
            // 
            this.txtOrder.Location = new System.Drawing.Point(155, 128);
            this.txtOrder.Name = "txtOrder";
            this.txtOrder.Size = new System.Drawing.Size(172, 21);
            this.txtOrder.TabIndex = 5;
            this.txtOrder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOrder_KeyPress);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(240, 333);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbFront
            // 
            this.lbFront.Location = new System.Drawing.Point(4, 72);
            this.lbFront.Name = "lbFront";
            this.lbFront.Size = new System.Drawing.Size(145, 15);
            this.lbFront.TabIndex = 71;
            this.lbFront.Text = "是否吧台";
            this.lbFront.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFront
            // 
            this.cmbFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFront.FormattingEnabled = true;
            this.cmbFront.Items.AddRange(new object[] {
            "58",
            "78"});
            this.cmbFront.Location = new System.Drawing.Point(155, 70);
            this.cmbFront.Name = "cmbFront";
            this.cmbFront.Size = new System.Drawing.Size(172, 20);
            this.cmbFront.TabIndex = 4;
            this.cmbFront.SelectedIndexChanged += new System.EventHandler(this.cmbFront_SelectedIndexChanged);
            this.cmbFront.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbFront_KeyPress);
            // 
            // cmbPrint1
            // 
            this.cmbPrint1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint1.FormattingEnabled = true;
            this.cmbPrint1.Location = new System.Drawing.Point(155, 296);
            this.cmbPrint1.Name = "cmbPrint1";
            this.cmbPrint1.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint1.TabIndex = 112;
            this.cmbPrint1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPrint1_KeyPress);
            // 
            // cmbPrint0
            // 
            this.cmbPrint0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint0.FormattingEnabled = true;
            this.cmbPrint0.Location = new System.Drawing.Point(155, 218);
            this.cmbPrint0.Name = "cmbPrint0";
            this.cmbPrint0.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint0.TabIndex = 111;
            this.cmbPrint0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPrint0_KeyPress);
            // 
            // lbPrint1
            // 
            this.lbPrint1.Location = new System.Drawing.Point(4, 302);
            this.lbPrint1.Name = "lbPrint1";
            this.lbPrint1.Size = new System.Drawing.Size(145, 15);
            this.lbPrint1.TabIndex = 115;
            this.lbPrint1.Text = "传菜部名称";
            this.lbPrint1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbPrint0
            // 
            this.lbPrint0.Location = new System.Drawing.Point(4, 223);
            this.lbPrint0.Name = "lbPrint0";
            this.lbPrint0.Size = new System.Drawing.Size(145, 15);
            this.lbPrint0.TabIndex = 114;
            this.lbPrint0.Text = "请选择打印机";
            this.lbPrint0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDelivery
            // 
            this.btnDelivery.BackColor = System.Drawing.Color.Transparent;
            this.btnDelivery.BackgroundImage = global::TortaVo.Properties.Resources.subAdd0;
            this.btnDelivery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelivery.FlatAppearance.BorderSize = 0;
            this.btnDelivery.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDelivery.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDelivery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelivery.Location = new System.Drawing.Point(330, 298);
            this.btnDelivery.Name = "btnDelivery";
            this.btnDelivery.Size = new System.Drawing.Size(15, 15);
            this.btnDelivery.TabIndex = 117;
            this.btnDelivery.Tag = "添加打印机";
            this.btnDelivery.UseVisualStyleBackColor = false;
            this.btnDelivery.MouseLeave += new System.EventHandler(this.btnDelivery_MouseLeave);
            this.btnDelivery.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnDelivery_MouseMove);
            this.btnDelivery.Click += new System.EventHandler(this.btnDelivery_Click);
            // 
            // cmbPrint_tp
            // 
            this.cmbPrint_tp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint_tp.FormattingEnabled = true;
            this.cmbPrint_tp.Items.AddRange(new object[] {
            "驱动打印机",
            "网络打印机"});
            this.cmbPrint_tp.Location = new System.Drawing.Point(155, 188);
            this.cmbPrint_tp.Name = "cmbPrint_tp";
            this.cmbPrint_tp.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint_tp.TabIndex = 118;
            this.cmbPrint_tp.SelectedIndexChanged += new System.EventHandler(this.cmbPrint_tp_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 190);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 15);
            this.label1.TabIndex = 119;
            this.label1.Text = "打印机类型";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbPaper_tp
            // 
            this.cmbPaper_tp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPaper_tp.FormattingEnabled = true;
            this.cmbPaper_tp.Location = new System.Drawing.Point(154, 244);
            this.cmbPaper_tp.Name = "cmbPaper_tp";
            this.cmbPaper_tp.Size = new System.Drawing.Size(172, 20);
            this.cmbPaper_tp.TabIndex = 121;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 248);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 15);
            this.label2.TabIndex = 122;
            this.label2.Text = "打印纸类型";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbPrint_cnt
            // 
            this.cmbPrint_cnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrint_cnt.FormattingEnabled = true;
            this.cmbPrint_cnt.Items.AddRange(new object[] {
            "0次",
            "1次",
            "2次",
            "3次"});
            this.cmbPrint_cnt.Location = new System.Drawing.Point(155, 270);
            this.cmbPrint_cnt.Name = "cmbPrint_cnt";
            this.cmbPrint_cnt.Size = new System.Drawing.Size(172, 20);
            this.cmbPrint_cnt.TabIndex = 161;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 274);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(145, 15);
            this.label3.TabIndex = 162;
            this.label3.Text = "打印次数";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PlaceS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 374);
            this.Controls.Add(this.cmbPrint_cnt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbPaper_tp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbPrint_tp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDelivery);
            this.Controls.Add(this.cmbPrint1);
            this.Controls.Add(this.cmbPrint0);
            this.Controls.Add(this.lbPrint1);
            this.Controls.Add(this.lbPrint0);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtOrder);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.cmbFront);
            this.Controls.Add(this.lbFront);
            this.Controls.Add(this.cmbConsume);
            this.Controls.Add(this.lbConsume);
            this.Controls.Add(this.lbOrder);
            this.Controls.Add(this.lbName1);
            this.Controls.Add(this.txtPrint0);
            this.Controls.Add(this.cmbStock);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbStock);
            this.Controls.Add(this.lbID);
            this.Name = "PlaceS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "打印机管理";
            this.Load += new System.EventHandler(this.PlaceS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stays 0 during PlaceS_Load so that SelectedIndexChanged events raised by binding and by
        /// GetPlaceInfo do not call GetPrintInfo. It is set to 1 only after all three load steps
        /// are done.
        /// </summary>
        int isF = 0;//是否刷新标志

        /// <summary>
        /// PlaceID of the record being edited; an empty string means a new record. It is never
        /// changed after construction, which decides whether btnSave_Click inserts or updates.
        /// </summary>
        string id_ = "";

        public PlaceS(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        /// <summary>
        /// The order matters: the yes/no combos must be bound before GetPlaceInfo selects their
        /// positions. GetPrintInfo runs last and applies the stored printer and delivery choices
        /// once those lists exist.
        /// </summary>
        private void PlaceS_Load(object sender, EventArgs e)
        {
            try
            {
                GetListInfo();
                GetPlaceInfo();
                GetPrintInfo();
                isF = 1;
            }
            catch (Exception ex)
            {
                // Only an exception from GetListInfo reaches here, because the other two steps
                // catch their own. In that case the later steps and setting isF are skipped.
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置打印纸类型
        /// </summary>
        /// <param name="gb">0：打印机类型;1:打印机</param>
        void setPaperType(int gb)
        {
            // The list is rebuilt from scratch. Both modes get the two receipt widths at indices 0
            // and 1, and gb 1 adds six label sizes at indices 2 to 7.
            cmbPaper_tp.Items.Clear();
            cmbPaper_tp.Items.Add("60mmPOS打印纸");
            cmbPaper_tp.Items.Add("80mmPOS打印纸");
            if (gb == 1)
            {
                cmbPaper_tp.Items.Add("30*20贴纸打印纸");
                cmbPaper_tp.Items.Add("40*20贴纸打印纸");
                cmbPaper_tp.Items.Add("40*30贴纸打印纸");
                cmbPaper_tp.Items.Add("50*30贴纸打印纸");
                cmbPaper_tp.Items.Add("50*40贴纸打印纸");
                cmbPaper_tp.Items.Add("60*40贴纸打印纸");
            }
            // Clearing the items drops the selection, so the first entry is reselected. Any stored
            // Paper_tp must therefore be applied after this call.
            cmbPaper_tp.SelectedIndex = 0;
        }

        /// <summary>
        /// 显示部门信息
        /// </summary>
        private void GetPlaceInfo()
        {
            try
            {
                // New record: blank fields, order 1, driver printer with the full paper list, and
                // print count index 1 (one copy).
                if (id_ == "") //新增
                {
                    txtID.Text = "";
                    txtID.Enabled = true;
                    txtName0.Text = "";
                    txtPrint0.Text = "";
                    txtOrder.Text = "1";

                    cmbPrint_tp.SelectedIndex = 0;
                    setPaperType(1);
                    cmbPaper_tp.SelectedIndex = 0;
                    cmbPrint_cnt.SelectedIndex = 1;
                }
                else
                {
                    // Single quotes in the id are doubled so the value stays inside the SQL string
                    // literal.
                    strCom = "SELECT * FROM TBPlace WHERE PlaceID='" + id_.Replace("'", "''") + "'";
                    DataTable dt = SqlHelper.ExecuteTables(strCom);
                    if (dt.Rows.Count > 0)
                    {
                        txtName0.Text = dt.Rows[0]["PlaceName0"].ToString();

                        // The stored "1" maps to position 0 of the YesNo list and anything else to
                        // position 1. btnSave_Click uses the same positional mapping in reverse,
                        // so the first row of that list must be the yes entry.
                        if (dt.Rows[0]["IsFront"].ToString() == "1")
                        {
                            cmbFront.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbFront.SelectedIndex = 1;
                        }
                        if (dt.Rows[0]["IsStock"].ToString() == "1")
                        {
                            cmbStock.SelectedIndex = 0;
                        }
                        else
                        {
                            cmbStock.SelectedIndex = 1;
                        }
                        if (dt.Rows[0]["IsConsume"].ToString() == "1")
                        {
                            cmbConsume.SelectedIndex = 0;
                           
                        }
                        else
                        {
                            cmbConsume.SelectedIndex = 1;
                        }
                        // Print_tp "1" is a network printer: the IP box replaces the printer
                        // combo, and only the two receipt paper sizes are offered.
                        if (dt.Rows[0]["Print_tp"].ToString() == "1")
                        {
                            cmbPrint_tp.SelectedIndex = 1;
                            lbPrint0.Text = "打印机IP地址";
                            cmbPrint0.Visible = false;
                            txtPrint0.Visible = true;
                            txtPrint0.Text = dt.Rows[0]["Print0"].ToString();
                            setPaperType(0);
                        }
                        else
                        {
                            cmbPrint_tp.SelectedIndex = 0;
                            lbPrint0.Text = "请选择打印机";
                            txtPrint0.Visible = false;
                            cmbPrint0.Visible = true;
                            // On the first load cmbPrint0 is not yet bound. GetPrintInfo, which
                            // runs next, reads Print0 again and applies it to the bound list.
                            cmbPrint0.Text = dt.Rows[0]["Print0"].ToString();
                            setPaperType(1);
                        }
                        // Like Print0, this is applied again by GetPrintInfo once cmbPrint1 has
                        // its DeliveryID list.
                        cmbPrint1.SelectedValue = dt.Rows[0]["DeliveryID"].ToString();
                        txtOrder.Text = dt.Rows[0]["OrderID"].ToString();
                        // Paper_tp is an index into the list setPaperType just built, so it has to
                        // follow that call. Setting it earlier would be overwritten by
                        // setPaperType's reset to 0.
                        cmbPaper_tp.SelectedIndex =Convert.ToInt32(dt.Rows[0]["Paper_tp"]);
                        cmbPrint_cnt.SelectedIndex = Convert.ToInt32(dt.Rows[0]["Print_cnt"]);
                    }
                    else
                    {
                        // No row for this id: the fields are filled as for a new record, but the
                        // id below is still shown and locked, so saving runs an UPDATE.
                        txtName0.Text = "";
                        txtPrint0.Text = "";
                        txtOrder.Text = "1";

                        cmbPrint_tp.SelectedIndex = 0;
                        setPaperType(1);
                        cmbPaper_tp.SelectedIndex = 0;
                        cmbPrint_cnt.SelectedIndex = 1;
                    }
                    // An existing id cannot be edited, because the UPDATE keys on id_ rather than
                    // on txtID.
                    txtID.Text = id_;
                    txtID.Enabled = false;

                    // For department "01", the name and the IsFront choice cannot be changed.
                    if (id_ == "01")
                    {
                        txtName0.Enabled = false;
                        cmbFront.Enabled = false;
                    }
                    // Position 1 (IsConsume not "1") hides every printer control. Otherwise the
                    // printer type decides whether the combo or the IP box is shown.
                    if (cmbConsume.SelectedIndex == 1)
                    {
                        cmbPrint_tp.Visible = false;
                        txtPrint0.Visible = false;
                        lbPrint0.Visible = false;
                        lbPrint1.Visible = false;
                        cmbPrint0.Visible = false;
                        cmbPrint1.Visible = false;
                    }
                    else
                    {
                        cmbPrint_tp.Visible = true;
                        lbPrint0.Visible = true;
                        lbPrint1.Visible = true;
                        cmbPrint1.Visible = true;
                        // The saved Print_tp is read again here because the visibility set in the
                        // branch above may have been overridden by the consume check.
                        if (dt.Rows[0]["Print_tp"].ToString() == "1")
                        {
                            cmbPrint0.Visible = false;
                            txtPrint0.Visible = true;
                        }
                        else
                        {
                            txtPrint0.Visible = false;
                            cmbPrint0.Visible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 获取下拉框值
        /// </summary>
        private void GetListInfo()
        {
            try
            {
                // LANGUAGE_FLAG is appended to the column name to pick a language-specific text
                // column, aliased back to ItemText so DisplayMember stays the same.
                strCom = "SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText,ItemValue FROM TBComboList WHERE ListName='YesNo'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                // Each combo gets its own copy. Combos bound to one table in the same
                // BindingContext share a position, so changing one would change the others.
                cmbStock.DataSource = dt.Copy();
                cmbStock.DisplayMember = "ItemText";
                cmbStock.ValueMember = "ItemValue";
                cmbConsume.DataSource = dt.Copy();
                cmbConsume.DisplayMember = "ItemText";
                cmbConsume.ValueMember = "ItemValue";
                cmbFront.DataSource = dt.Copy();
                cmbFront.DisplayMember = "ItemText";
                cmbFront.ValueMember = "ItemValue";


            }
            catch (Exception ex)
            {
                // The exception is rethrown so PlaceS_Load reports it and skips the rest of the
                // load sequence.
                throw ex;
            }
        }

        /// <summary>
        /// 打印机信息
        /// </summary>
        private void GetPrintInfo()
        {
            try
            {
                // These defaults apply to a new record: the 不打印 entry, and DeliveryID "0", which
                // selects the 没有传菜部 row added below.
                string PrintName = "不打印";
                string pID = "0";
                if (id_ != "")
                {
                    // The row is read again here so the stored choices are restored each time this
                    // method runs, including when called from the change handlers and after the
                    // delivery dialog.
                    DataTable dt = SqlHelper.ExecuteTables("select * from tbPlace where PlaceID='" + id_.Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        PrintName = dt.Rows[0]["Print0"].ToString();
                        pID = dt.Rows[0]["DeliveryID"].ToString().Trim();
                    }
                }
              
                // The query supplies the PrintID/PrintName column layout that the entries below
                // are added to.
                strCom = "SELECT PrintID,PrintName FROM TBPrint where PrintID=''";
                DataTable dtPrint = SqlHelper.ExecuteTables(strCom);
                DataRow dr = dtPrint.NewRow();
                // The 不打印 entry is placed first with PrintID 999999.
                dr[0] = "999999";
                dr[1] = "不打印";
                dtPrint.Rows.InsertAt(dr, 0);
                PrintDocument p = new PrintDocument();
                string strPrinterName = p.PrinterSettings.PrinterName;
                // Every installed printer gets PrintID "0", so only the name tells them apart.
                // That is why the printer is restored and saved by Text rather than SelectedValue.
                foreach (string printName in PrinterSettings.InstalledPrinters)
                {
                    dr = dtPrint.NewRow();
                    dr[0] = "0";
                    dr[1] = printName;
                    dtPrint.Rows.Add(dr);
                }
                dtPrint.AcceptChanges();
                // A copy is bound so the combo does not share its rows with dtPrint, which is
                // reassigned to the delivery query below.
                cmbPrint0.DataSource = dtPrint.Copy();
                cmbPrint0.DisplayMember = "PrintName";
                cmbPrint0.ValueMember = "PrintID";
                cmbPrint0.Text = PrintName;
                strCom = "SELECT DeliveryID,Name" + ParamInfo.LANGUAGE_FLAG + " Names FROM TBDelivery";
                dtPrint = SqlHelper.ExecuteTables(strCom);
                dr = dtPrint.NewRow();
                // A DeliveryID "0" row is put first. It matches the "0" that btnSave_Click writes
                // when the department does not output orders.
                dr[0] = "0";
                dr[1] = "没有传菜部";
                dtPrint.Rows.InsertAt(dr, 0);
                cmbPrint1.DataSource = dtPrint;
                cmbPrint1.DisplayMember = "Names";
                cmbPrint1.ValueMember = "DeliveryID";
                cmbPrint1.SelectedValue = pID;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After load, changing this choice rebuilds both printer lists and resets them to the
        /// values saved in the database, not to any unsaved selection.
        /// </summary>
        private void cmbFront_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (isF == 1) GetPrintInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same as cmbFront: it reloads the lists after load, but the visibility of the printer
        /// controls does not change here.
        /// </summary>
        private void cmbConsume_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (isF == 1) GetPrintInfo(); 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in order and stop at the first failure, moving focus to the field
                // that failed.
                if (txtID.Text.Trim() == "")
                {
                    ShowMsg("请输入部门代码(只能输入2位的数字)！");
                    txtID.Focus();
                    return;
                }
                if (txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入打印名称！");
                    txtName0.Focus();
                    return;
                }
                if (cmbPrint_tp.SelectedIndex == 1 && txtPrint0.Text.Trim() == "")
                {
                    ShowMsg("请输入打印机IP地址！");
                    txtPrint0.Focus();
                    return;
                }
                if (cmbPrint_tp.SelectedIndex == 0 && cmbPrint0.Text.Trim() == "")
                {
                    ShowMsg("请选择打印机！");
                    txtPrint0.Focus();
                    return;
                }
                // An empty order number is saved as 1.
                if (txtOrder.Text.Trim() == "")
                {
                    txtOrder.Text = "1";
                }
                // The positions 0 to 11 follow the column order of both the INSERT and the UPDATE,
                // and every slot is filled on each path.
                GPParameter[] param = new GPParameter[12];

                if (id_.Trim() == "")
                {
                    // The duplicate check runs only for new records, because the code of an
                    // existing record cannot be edited.
                    strCom = "SELECT COUNT(*) FROM TBPlace WHERE PlaceID='" + txtID.Text.Trim().Replace("'", "''") + "'";
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom).ToString()) > 0)
                    {
                        ShowMsg("此编号已经使用，请设定其它编号！");
                        return;
                    }
                    param[0] = new GPParameter("PlaceID", txtID.Text);
                    param[1] = new GPParameter("PlaceName0", txtName0.Text);
                    // PlaceName1 always gets the same text as PlaceName0, since the form has no
                    // separate field for it.
                    param[2] = new GPParameter("PlaceName1", txtName0.Text);
                    if (cmbFront.SelectedIndex == 0)
                    {
                        param[3] = new GPParameter("IsFront", "1");
                    }
                    else
                    {
                        param[3] = new GPParameter("IsFront", "0"); 
                    }
                    if (cmbStock.SelectedIndex == 0)
                    {
                        param[4] = new GPParameter("IsStock", "1");
                    }
                    else
                    {
                        param[4] = new GPParameter("IsStock", "0");
                    }
                    // For a department that outputs orders, Print0 holds either the selected
                    // printer's name or the typed IP address, depending on the printer type.
                    if (cmbConsume.SelectedIndex == 0)
                    {
                        param[5] = new GPParameter("IsConsume", "1");
                        if (cmbPrint_tp.SelectedIndex == 0)
                        {
                            param[6] = new GPParameter("Print0", cmbPrint0.Text);
                        }
                        else
                        {
                            param[6] = new GPParameter("Print0", txtPrint0.Text);
                        }
                        
                        param[7] = new GPParameter("DeliveryID", cmbPrint1.SelectedValue);
                    }
                    else
                    {
                        // For a department that does not output orders, the printer is cleared and
                        // DeliveryID is set to "0", whatever the hidden controls still hold.
                        param[5] = new GPParameter("IsConsume", "0");
                        param[6] = new GPParameter("Print0", "");
                        param[7] = new GPParameter("DeliveryID", "0");
                    }

                    param[8] = new GPParameter("OrderID", txtOrder.Text);
                    // The printer type, paper type and print count are stored as combo indices.
                    // GetPlaceInfo turns them back into selections in the same way.
                    param[9] = new GPParameter("Print_tp", cmbPrint_tp.SelectedIndex);
                    param[10] = new GPParameter("Paper_tp", cmbPaper_tp.SelectedIndex);
                    param[11] = new GPParameter("Print_cnt", (object)cmbPrint_cnt.SelectedIndex);
                    
                    strCom = "INSERT INTO TBPlace (PlaceID,PlaceName0,PlaceName1,IsFront,IsStock,IsConsume,Print0,DeliveryID,OrderID,Print_tp,Paper_tp,Print_cnt)VALUES(@PlaceID,@PlaceName0,@PlaceName1,@IsFront,@IsStock,@IsConsume,@Print0,@DeliveryID,@OrderID,@Print_tp,@Paper_tp,@Print_cnt)";
                    SqlHelper.ExecuteNonQuery(strCom, param);
                    ShowMsg("打印信息新建成功！");

                    // id_ is still empty after an insert, so GetPlaceInfo takes the new-record
                    // branch. The form is cleared for another entry and stays open.
                    GetPlaceInfo();
                }
                else
                {
                    // The key comes from id_, the id the form was opened with.
                    param[0] = new GPParameter("PlaceID", id_);
                    param[1] = new GPParameter("PlaceName0", txtName0.Text);
                    param[2] = new GPParameter("PlaceName1", txtName0.Text);
                    if (cmbFront.SelectedIndex == 0)
                    {
                        param[3] = new GPParameter("IsFront", "1");
                    }
                    else
                    {
                        param[3] = new GPParameter("IsFront", "0"); 
                    }
                    if (cmbStock.SelectedIndex == 0)
                    {
                        param[4] = new GPParameter("IsStock", "1");
                    }
                    else
                    {
                        param[4] = new GPParameter("IsStock", "0");
                    }
                    if (cmbConsume.SelectedIndex == 0)
                    {
                        param[5] = new GPParameter("IsConsume", "1");
                        if (cmbPrint_tp.SelectedIndex == 0)
                        {
                            param[6] = new GPParameter("Print0", cmbPrint0.Text);
                        }
                        else
                        {
                            param[6] = new GPParameter("Print0", txtPrint0.Text);
                        }
                        
                        param[7] = new GPParameter("DeliveryID", cmbPrint1.SelectedValue);
                    }
                    else
                    {
                        param[5] = new GPParameter("IsConsume", "0");
                        param[6] = new GPParameter("Print0", "");
                        param[7] = new GPParameter("DeliveryID", "0");
                    }
                    param[8] = new GPParameter("OrderID", txtOrder.Text);
                    param[9] = new GPParameter("Print_tp", cmbPrint_tp.SelectedIndex);
                    param[10] = new GPParameter("Paper_tp", cmbPaper_tp.SelectedIndex);
                    param[11] = new GPParameter("Print_cnt", (object)cmbPrint_cnt.SelectedIndex );
                    strCom = "UPDATE TBPlace SET PlaceName0=@PlaceName0,PlaceName1=@PlaceName1,IsFront=@IsFront,IsStock=@IsStock,IsConsume=@IsConsume,Print0=@Print0,DeliveryID=@DeliveryID,OrderID=@OrderID,Print_tp=@Print_tp,Paper_tp=@Paper_tp,Print_cnt=@Print_cnt WHERE PlaceID=@PlaceID";
                    SqlHelper.ExecuteNonQuery(strCom, param);
                    ShowMsg("打印信息修改成功！");
                    // Unlike an insert, a successful update closes the form.
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelivery_Click(object sender, EventArgs e)
        {
            try
            {

                // A DialogResult name is never empty, so the printer and delivery lists are
                // reloaded after the dialog closes, whatever it returned.
                if (new DeliveryM().ShowDialog().ToString().Trim() != "")
                {
                    GetPrintInfo();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enter moves focus along a fixed chain: txtID, txtName0, txtPrint0, cmbStock, cmbFront,
        /// txtOrder, cmbConsume, cmbPrint0, cmbPrint1 and then btnSave.
        /// </summary>
        private void txtID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtName0.Select();
            }
        }

        private void txtName0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtPrint0.Select();
            }
        }
        /// <summary>
        /// Despite its name, this handler is attached to txtPrint0 in InitializeComponent.
        /// </summary>
        private void txtName1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                cmbStock.Select();
            }
        }

        private void cmbStock_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                cmbFront.Select();
            }
        }

        private void cmbFront_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtOrder.Select();
            }
        }

        private void txtOrder_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                cmbConsume.Select();
            }
        }

        private void cmbConsume_KeyPress(object sender, KeyPressEventArgs e)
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
                cmbPrint1.Select();
            }
        }

        private void cmbPrint1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnSave.Select();
            }
        }

        private void txtName0_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The subAdd0 image is restored when the pointer leaves; MouseMove below switches to
        /// subAdd1 to show a hover state.
        /// </summary>
        private void btnDelivery_MouseLeave(object sender, EventArgs e)
        {
            btnDelivery.BackgroundImage = Properties.Resources.subAdd0;
        }

        private void btnDelivery_MouseMove(object sender, MouseEventArgs e)
        {
            btnDelivery.BackgroundImage = Properties.Resources.subAdd1;
        }

        /// <summary>
        /// This also fires when GetPlaceInfo sets the printer type in code, not only when the user
        /// changes it.
        /// </summary>
        private void cmbPrint_tp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPrint_tp.SelectedIndex == 1)
            {
                cmbPrint_tp.SelectedIndex = 1;
                lbPrint0.Text = "打印机IP地址";
                cmbPrint0.Visible = false;
                txtPrint0.Visible = true;
                // Switching the type rebuilds the paper list and resets the paper choice to its
                // first entry.
                setPaperType(0);
            }
            else
            {
                lbPrint0.Text = "请选择打印机";
                txtPrint0.Visible = false;
                cmbPrint0.Visible = true;
                setPaperType(1);
            }
        }

    }
}
