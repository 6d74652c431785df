namespace TortaVo.OBRILIO
{
    public partial class AddConsumA
    {
        private System.Windows.Forms.Button btnPrint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbMenu = new System.Windows.Forms.Label();
            this.txtMenu = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtNum = new TortaVo.Common.Controls.NumTextBox();
            this.lbNum = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.lbID = new System.Windows.Forms.Label();
            this.btnOK = new TortaVo.Common.Controls.ImageButton();
            this.tabMenu = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.gvList = new System.Windows.Forms.DataGridView();
            this.gvConsum = new System.Windows.Forms.DataGridView();
            this.txtTable = new System.Windows.Forms.Label();
            this.lbTable = new System.Windows.Forms.Label();
            this.btnAddConsum = new TortaVo.Common.Controls.ImageButton();
            this.btnMemo = new System.Windows.Forms.Button();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.tvClass = new System.Windows.Forms.TreeView();
            this.pnlNum = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtNumP = new TortaVo.Common.Controls.NumTextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lbNumP = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.gvMain = new System.Windows.Forms.DataGridView();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMan = new TortaVo.Common.Controls.NumTextBox();
            this.txtPrice = new System.Windows.Forms.Label();
            this.lbPrice = new System.Windows.Forms.Label();
            this.btnZhong = new TortaVo.Common.Controls.ImageButton();
            this.btnZhong1 = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.IsSettle = new System.Windows.Forms.DataGridViewLinkColumn();
            this.InputID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StrTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DelMenu = new System.Windows.Forms.DataGridViewLinkColumn();
            this.ConsumPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReceivedCash = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GuestCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.auto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Stock0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsGuqing0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsStock0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rate0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuType0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlaceID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsCompo0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.States = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Counts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BuyFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BuyFlagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlaceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Memos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TargetID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsStock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            this.tabMenu.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.pnlNum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbTable);
            this.groupBox1.Controls.Add(this.txtTable);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtMan);
            this.groupBox1.Controls.Add(this.cmbType);
            this.groupBox1.Controls.Add(this.btnMemo);
            this.groupBox1.Location = new System.Drawing.Point(8, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 56);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基础信息";
            this.groupBox1.Click += new System.EventHandler(this.groupBox1_Click);
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // lbTable
            // 
            this.lbTable.Location = new System.Drawing.Point(6, 22);
            this.lbTable.Name = "lbTable";
            this.lbTable.Size = new System.Drawing.Size(50, 21);
            this.lbTable.Text = "餐台";
            this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbTable_MouseClick);
            // 
            // txtTable
            // 
            this.txtTable.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtTable.ForeColor = System.Drawing.Color.DarkRed;
            this.txtTable.Location = new System.Drawing.Point(60, 22);
            this.txtTable.Name = "txtTable";
            this.txtTable.Size = new System.Drawing.Size(110, 21);
            this.txtTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbTable_MouseClick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(170, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 21);
            this.label3.Text = "人数";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMan
            // 
            this.txtMan.Location = new System.Drawing.Point(214, 22);
            this.txtMan.MaxLength = 3;
            this.txtMan.Name = "txtMan";
            this.txtMan.Size = new System.Drawing.Size(50, 21);
            this.txtMan.TabIndex = 0;
            this.txtMan.Text = "1";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(274, 22);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(90, 20);
            this.cmbType.TabIndex = 1;
            // 
            // btnMemo
            // 
            this.btnMemo.BackgroundImage = global::TortaVo.Properties.Resources.btnMin1;
            this.btnMemo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMemo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMemo.Location = new System.Drawing.Point(374, 18);
            this.btnMemo.Name = "btnMemo";
            this.btnMemo.Size = new System.Drawing.Size(96, 28);
            this.btnMemo.TabIndex = 2;
            this.btnMemo.Text = "整单备注";
            this.btnMemo.UseVisualStyleBackColor = false;
            this.btnMemo.Click += new System.EventHandler(this.btnMemo_Click);
            this.btnMemo.MouseLeave += new System.EventHandler(this.btnMemo_MouseLeave);
            this.btnMemo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnMemo_MouseMove);
            // 
            // lbID
            // 
            this.lbID.Location = new System.Drawing.Point(8, 68);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(60, 21);
            this.lbID.Text = "编号(F2)";
            this.lbID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(72, 68);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(120, 21);
            this.txtID.TabIndex = 0;
            this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
            this.txtID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtID_KeyDown);
            // 
            // lbMenu
            // 
            this.lbMenu.Location = new System.Drawing.Point(196, 68);
            this.lbMenu.Name = "lbMenu";
            this.lbMenu.Size = new System.Drawing.Size(40, 21);
            this.lbMenu.Text = "菜品";
            this.lbMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMenu
            // 
            this.txtMenu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMenu.ForeColor = System.Drawing.Color.DarkBlue;
            this.txtMenu.Location = new System.Drawing.Point(240, 68);
            this.txtMenu.Name = "txtMenu";
            this.txtMenu.Size = new System.Drawing.Size(248, 21);
            this.txtMenu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbNum
            // 
            this.lbNum.Location = new System.Drawing.Point(8, 96);
            this.lbNum.Name = "lbNum";
            this.lbNum.Size = new System.Drawing.Size(60, 21);
            this.lbNum.Text = "数量(F3)";
            this.lbNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(72, 96);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(60, 21);
            this.txtNum.TabIndex = 1;
            this.txtNum.Text = "1";
            this.txtNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNum_KeyDown);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImage = global::TortaVo.Properties.Resources.btnAdd0;
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(140, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(96, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "增加(F4)";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnZhong
            // 
            this.btnZhong.BackgroundImage = global::TortaVo.Properties.Resources.btnAdd0;
            this.btnZhong.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnZhong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZhong.Location = new System.Drawing.Point(244, 92);
            this.btnZhong.Name = "btnZhong";
            this.btnZhong.Size = new System.Drawing.Size(120, 28);
            this.btnZhong.TabIndex = 3;
            this.btnZhong.Text = "秤重(F6)";
            this.btnZhong.UseVisualStyleBackColor = false;
            // 
            // btnZhong1
            // 
            this.btnZhong1.Location = new System.Drawing.Point(372, 92);
            this.btnZhong1.Name = "btnZhong1";
            this.btnZhong1.Size = new System.Drawing.Size(96, 28);
            this.btnZhong1.TabIndex = 4;
            this.btnZhong1.Text = "秤重";
            this.btnZhong1.Visible = false;
            // 
            // tabMenu
            // 
            this.tabMenu.Controls.Add(this.tabPage1);
            this.tabMenu.Controls.Add(this.tabPage2);
            this.tabMenu.Location = new System.Drawing.Point(8, 126);
            this.tabMenu.Name = "tabMenu";
            this.tabMenu.SelectedIndex = 0;
            this.tabMenu.Size = new System.Drawing.Size(480, 474);
            this.tabMenu.TabIndex = 5;
            this.tabMenu.SelectedIndexChanged += new System.EventHandler(this.tabMenu_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gvList);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(472, 448);
            this.tabPage1.Text = "菜品列表";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tvClass);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(472, 448);
            this.tabPage2.Text = "菜品分类";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // gvList
            // 
            this.gvList.AllowUserToAddRows = false;
            this.gvList.AllowUserToDeleteRows = false;
            this.gvList.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MenuID0,
            this.MenuName0,
            this.UnitName0,
            this.SPrice0,
            this.Stock0,
            this.IsGuqing0,
            this.IsStock0,
            this.CPrice0,
            this.MPrice0,
            this.Rate0,
            this.MenuType0,
            this.PlaceID0,
            this.UnitID0,
            this.ClassID0,
            this.ClassName0,
            this.IsCompo0,
            this.AutoCol});
            this.gvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvList.MultiSelect = false;
            this.gvList.Name = "gvList";
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            this.gvList.RowTemplate.Height = 23;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.TabIndex = 0;
            this.gvList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gvList_KeyDown);
            this.gvList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvList_CellMouseClick);
            this.gvList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvList_CellMouseDoubleClick);
            this.gvList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gvList_MouseClick);
            // 
            // MenuID0
            // 
            this.MenuID0.DataPropertyName = "MenuID0";
            this.MenuID0.HeaderText = "编号";
            this.MenuID0.Name = "MenuID0";
            this.MenuID0.ReadOnly = true;
            this.MenuID0.Width = 60;
            // 
            // MenuName0
            // 
            this.MenuName0.DataPropertyName = "MenuName0";
            this.MenuName0.HeaderText = "菜品名称";
            this.MenuName0.Name = "MenuName0";
            this.MenuName0.ReadOnly = true;
            this.MenuName0.Width = 130;
            // 
            // UnitName0
            // 
            this.UnitName0.DataPropertyName = "UnitName0";
            this.UnitName0.HeaderText = "单位";
            this.UnitName0.Name = "UnitName0";
            this.UnitName0.ReadOnly = true;
            this.UnitName0.Width = 50;
            // 
            // SPrice0
            // 
            this.SPrice0.DataPropertyName = "SPrice0";
            this.SPrice0.HeaderText = "单价";
            this.SPrice0.Name = "SPrice0";
            this.SPrice0.ReadOnly = true;
            this.SPrice0.Width = 60;
            // 
            // Stock0
            // 
            this.Stock0.DataPropertyName = "Stock0";
            this.Stock0.HeaderText = "库存";
            this.Stock0.Name = "Stock0";
            this.Stock0.ReadOnly = true;
            this.Stock0.Width = 60;
            // 
            // IsGuqing0
            // 
            this.IsGuqing0.DataPropertyName = "IsGuqing0";
            this.IsGuqing0.HeaderText = "沽清";
            this.IsGuqing0.Name = "IsGuqing0";
            this.IsGuqing0.ReadOnly = true;
            this.IsGuqing0.Visible = false;
            this.IsGuqing0.Width = 40;
            // 
            // IsStock0
            // 
            this.IsStock0.DataPropertyName = "IsStock0";
            this.IsStock0.HeaderText = "库存管理";
            this.IsStock0.Name = "IsStock0";
            this.IsStock0.ReadOnly = true;
            this.IsStock0.Visible = false;
            this.IsStock0.Width = 40;
            // 
            // CPrice0
            // 
            this.CPrice0.DataPropertyName = "CPrice0";
            this.CPrice0.HeaderText = "成本价";
            this.CPrice0.Name = "CPrice0";
            this.CPrice0.ReadOnly = true;
            this.CPrice0.Visible = false;
            this.CPrice0.Width = 40;
            // 
            // MPrice0
            // 
            this.MPrice0.DataPropertyName = "MPrice0";
            this.MPrice0.HeaderText = "会员价";
            this.MPrice0.Name = "MPrice0";
            this.MPrice0.ReadOnly = true;
            this.MPrice0.Visible = false;
            this.MPrice0.Width = 40;
            // 
            // Rate0
            // 
            this.Rate0.DataPropertyName = "Rate0";
            this.Rate0.HeaderText = "提成";
            this.Rate0.Name = "Rate0";
            this.Rate0.ReadOnly = true;
            this.Rate0.Visible = false;
            this.Rate0.Width = 40;
            // 
            // MenuType0
            // 
            this.MenuType0.DataPropertyName = "MenuType0";
            this.MenuType0.HeaderText = "类型";
            this.MenuType0.Name = "MenuType0";
            this.MenuType0.ReadOnly = true;
            this.MenuType0.Visible = false;
            this.MenuType0.Width = 40;
            // 
            // PlaceID0
            // 
            this.PlaceID0.DataPropertyName = "PlaceID0";
            this.PlaceID0.HeaderText = "出品部门";
            this.PlaceID0.Name = "PlaceID0";
            this.PlaceID0.ReadOnly = true;
            this.PlaceID0.Visible = false;
            this.PlaceID0.Width = 40;
            // 
            // UnitID0
            // 
            this.UnitID0.DataPropertyName = "UnitID0";
            this.UnitID0.HeaderText = "单位编号";
            this.UnitID0.Name = "UnitID0";
            this.UnitID0.ReadOnly = true;
            this.UnitID0.Visible = false;
            this.UnitID0.Width = 40;
            // 
            // ClassID0
            // 
            this.ClassID0.DataPropertyName = "ClassID0";
            this.ClassID0.HeaderText = "类别编号";
            this.ClassID0.Name = "ClassID0";
            this.ClassID0.ReadOnly = true;
            this.ClassID0.Visible = false;
            this.ClassID0.Width = 40;
            // 
            // ClassName0
            // 
            this.ClassName0.DataPropertyName = "ClassName0";
            this.ClassName0.HeaderText = "类别";
            this.ClassName0.Name = "ClassName0";
            this.ClassName0.ReadOnly = true;
            this.ClassName0.Width = 80;
            // 
            // IsCompo0
            // 
            this.IsCompo0.DataPropertyName = "IsCompo0";
            this.IsCompo0.HeaderText = "套餐";
            this.IsCompo0.Name = "IsCompo0";
            this.IsCompo0.ReadOnly = true;
            this.IsCompo0.Visible = false;
            this.IsCompo0.Width = 40;
            // 
            // AutoCol
            // 
            this.AutoCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AutoCol.HeaderText = "";
            this.AutoCol.Name = "AutoCol";
            this.AutoCol.ReadOnly = true;
            this.AutoCol.Width = 20;
            // 
            // tvClass
            // 
            this.tvClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvClass.ImageIndex = 0;
            this.tvClass.ImageList = this.imageList1;
            this.tvClass.Name = "tvClass";
            this.tvClass.SelectedImageIndex = 0;
            this.tvClass.TabIndex = 0;
            this.tvClass.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvClass_AfterExpand);
            this.tvClass.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvClass_AfterSelect);
            this.tvClass.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvClass_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cMenu
            // 
            this.cMenu.Name = "cMenu";
            this.cMenu.Size = new System.Drawing.Size(61, 4);
            this.cMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cMenu_Opening);
            this.cMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cMenu_ItemClicked);
            // 
            // gvMain
            // 
            this.gvMain.AllowUserToAddRows = false;
            this.gvMain.AllowUserToDeleteRows = false;
            this.gvMain.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsSettle,
            this.InputID,
            this.StrTime,
            this.DelMenu,
            this.ConsumPrice,
            this.ReceivedCash,
            this.GuestCount,
            this.auto});
            this.gvMain.Location = new System.Drawing.Point(496, 8);
            this.gvMain.Size = new System.Drawing.Size(496, 112);
            this.gvMain.MultiSelect = false;
            this.gvMain.Name = "gvMain";
            this.gvMain.ReadOnly = true;
            this.gvMain.RowHeadersVisible = false;
            this.gvMain.RowTemplate.Height = 23;
            this.gvMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvMain.TabIndex = 6;
            this.gvMain.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvMain_CellMouseClick);
            // 
            // IsSettle
            // 
            this.IsSettle.DataPropertyName = "IsSettle";
            this.IsSettle.HeaderText = "收银";
            this.IsSettle.Name = "IsSettle";
            this.IsSettle.ReadOnly = true;
            this.IsSettle.Width = 70;
            // 
            // InputID
            // 
            this.InputID.DataPropertyName = "InputID";
            this.InputID.HeaderText = "账单号";
            this.InputID.Name = "InputID";
            this.InputID.ReadOnly = true;
            this.InputID.Width = 110;
            // 
            // StrTime
            // 
            this.StrTime.DataPropertyName = "StrTime";
            this.StrTime.HeaderText = "开单时间";
            this.StrTime.Name = "StrTime";
            this.StrTime.ReadOnly = true;
            this.StrTime.Width = 130;
            // 
            // DelMenu
            // 
            this.DelMenu.DataPropertyName = "DelMenu";
            this.DelMenu.HeaderText = "删除";
            this.DelMenu.Name = "DelMenu";
            this.DelMenu.ReadOnly = true;
            this.DelMenu.Width = 45;
            // 
            // ConsumPrice
            // 
            this.ConsumPrice.DataPropertyName = "ConsumPrice";
            this.ConsumPrice.HeaderText = "消费金额";
            this.ConsumPrice.Name = "ConsumPrice";
            this.ConsumPrice.ReadOnly = true;
            this.ConsumPrice.Width = 70;
            // 
            // ReceivedCash
            // 
            this.ReceivedCash.DataPropertyName = "ReceivedCash";
            this.ReceivedCash.HeaderText = "实收金额";
            this.ReceivedCash.Name = "ReceivedCash";
            this.ReceivedCash.ReadOnly = true;
            this.ReceivedCash.Width = 70;
            // 
            // GuestCount
            // 
            this.GuestCount.DataPropertyName = "GuestCount";
            this.GuestCount.HeaderText = "人数";
            this.GuestCount.Name = "GuestCount";
            this.GuestCount.ReadOnly = true;
            this.GuestCount.Width = 45;
            // 
            // auto
            // 
            this.auto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.auto.HeaderText = "";
            this.auto.Name = "auto";
            this.auto.ReadOnly = true;
            this.auto.Width = 20;
            // 
            // gvConsum
            // 
            this.gvConsum.AllowUserToAddRows = false;
            this.gvConsum.AllowUserToDeleteRows = false;
            this.gvConsum.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvConsum.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvConsum.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.States,
            this.MenuID,
            this.MenuName,
            this.SPrice,
            this.Counts,
            this.Price,
            this.BuyFlag,
            this.BuyFlagName,
            this.UnitName,
            this.ClassName,
            this.InDate,
            this.InUser,
            this.UnitID,
            this.ClassID,
            this.CPrice,
            this.MPrice,
            this.Rate,
            this.PlaceID,
            this.InFlag,
            this.Memos,
            this.TargetID,
            this.OrderNo,
            this.IsStock,
            this.MenuType});
            this.gvConsum.Location = new System.Drawing.Point(496, 126);
            this.gvConsum.Size = new System.Drawing.Size(496, 432);
            this.gvConsum.MultiSelect = false;
            this.gvConsum.Name = "gvConsum";
            this.gvConsum.ReadOnly = true;
            this.gvConsum.RowHeadersVisible = false;
            this.gvConsum.RowTemplate.Height = 23;
            this.gvConsum.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvConsum.TabIndex = 7;
            this.gvConsum.ContextMenuStrip = this.cMenu;
            this.gvConsum.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.gvConsum_RowContextMenuStripNeeded);
            this.gvConsum.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gvConsum_MouseMove);
            this.gvConsum.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvConsum_CellMouseMove);
            this.gvConsum.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvConsum_CellMouseDown);
            this.gvConsum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gvConsum_MouseClick);
            // 
            // States
            // 
            this.States.DataPropertyName = "States";
            this.States.HeaderText = "状态";
            this.States.Name = "States";
            this.States.ReadOnly = true;
            this.States.Width = 50;
            // 
            // MenuID
            // 
            this.MenuID.DataPropertyName = "MenuID";
            this.MenuID.HeaderText = "编号";
            this.MenuID.Name = "MenuID";
            this.MenuID.ReadOnly = true;
            this.MenuID.Visible = false;
            this.MenuID.Width = 60;
            // 
            // MenuName
            // 
            this.MenuName.DataPropertyName = "MenuName";
            this.MenuName.HeaderText = "菜品名称";
            this.MenuName.Name = "MenuName";
            this.MenuName.ReadOnly = true;
            this.MenuName.Width = 130;
            // 
            // SPrice
            // 
            this.SPrice.DataPropertyName = "SPrice";
            this.SPrice.HeaderText = "单价";
            this.SPrice.Name = "SPrice";
            this.SPrice.ReadOnly = true;
            this.SPrice.Width = 60;
            // 
            // Counts
            // 
            this.Counts.DataPropertyName = "Counts";
            this.Counts.HeaderText = "数量";
            this.Counts.Name = "Counts";
            this.Counts.ReadOnly = true;
            this.Counts.Width = 50;
            // 
            // Price
            // 
            this.Price.DataPropertyName = "Price";
            this.Price.HeaderText = "金额";
            this.Price.Name = "Price";
            this.Price.ReadOnly = true;
            this.Price.Width = 60;
            // 
            // BuyFlag
            // 
            this.BuyFlag.DataPropertyName = "BuyFlag";
            this.BuyFlag.HeaderText = "点单方式";
            this.BuyFlag.Name = "BuyFlag";
            this.BuyFlag.ReadOnly = true;
            this.BuyFlag.Visible = false;
            this.BuyFlag.Width = 40;
            // 
            // BuyFlagName
            // 
            this.BuyFlagName.DataPropertyName = "BuyFlagName";
            this.BuyFlagName.HeaderText = "方式";
            this.BuyFlagName.Name = "BuyFlagName";
            this.BuyFlagName.ReadOnly = true;
            this.BuyFlagName.Width = 50;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 50;
            // 
            // ClassName
            // 
            this.ClassName.DataPropertyName = "ClassName";
            this.ClassName.HeaderText = "类别";
            this.ClassName.Name = "ClassName";
            this.ClassName.ReadOnly = true;
            this.ClassName.Width = 70;
            // 
            // InDate
            // 
            this.InDate.DataPropertyName = "InDate";
            this.InDate.HeaderText = "点菜时间";
            this.InDate.Name = "InDate";
            this.InDate.ReadOnly = true;
            this.InDate.Width = 130;
            // 
            // InUser
            // 
            this.InUser.DataPropertyName = "InUser";
            this.InUser.HeaderText = "点菜员";
            this.InUser.Name = "InUser";
            this.InUser.ReadOnly = true;
            this.InUser.Width = 70;
            // 
            // UnitID
            // 
            this.UnitID.DataPropertyName = "UnitID";
            this.UnitID.HeaderText = "单位编号";
            this.UnitID.Name = "UnitID";
            this.UnitID.ReadOnly = true;
            this.UnitID.Visible = false;
            this.UnitID.Width = 40;
            // 
            // ClassID
            // 
            this.ClassID.DataPropertyName = "ClassID";
            this.ClassID.HeaderText = "类别编号";
            this.ClassID.Name = "ClassID";
            this.ClassID.ReadOnly = true;
            this.ClassID.Visible = false;
            this.ClassID.Width = 40;
            // 
            // CPrice
            // 
            this.CPrice.DataPropertyName = "CPrice";
            this.CPrice.HeaderText = "成本价";
            this.CPrice.Name = "CPrice";
            this.CPrice.ReadOnly = true;
            this.CPrice.Visible = false;
            this.CPrice.Width = 40;
            // 
            // MPrice
            // 
            this.MPrice.DataPropertyName = "MPrice";
            this.MPrice.HeaderText = "会员价";
            this.MPrice.Name = "MPrice";
            this.MPrice.ReadOnly = true;
            this.MPrice.Visible = false;
            this.MPrice.Width = 40;
            // 
            // Rate
            // 
            this.Rate.DataPropertyName = "Rate";
            this.Rate.HeaderText = "提成";
            this.Rate.Name = "Rate";
            this.Rate.ReadOnly = true;
            this.Rate.Visible = false;
            this.Rate.Width = 40;
            // 
            // PlaceID
            // 
            this.PlaceID.DataPropertyName = "PlaceID";
            this.PlaceID.HeaderText = "出品部门";
            this.PlaceID.Name = "PlaceID";
            this.PlaceID.ReadOnly = true;
            this.PlaceID.Visible = false;
            this.PlaceID.Width = 40;
            // 
            // InFlag
            // 
            this.InFlag.DataPropertyName = "InFlag";
            this.InFlag.HeaderText = "新点";
            this.InFlag.Name = "InFlag";
            this.InFlag.ReadOnly = true;
            this.InFlag.Visible = false;
            this.InFlag.Width = 40;
            // 
            // Memos
            // 
            this.Memos.DataPropertyName = "Memos";
            this.Memos.HeaderText = "备注";
            this.Memos.Name = "Memos";
            this.Memos.ReadOnly = true;
            this.Memos.Width = 80;
            // 
            // TargetID
            // 
            this.TargetID.DataPropertyName = "TargetID";
            this.TargetID.HeaderText = "转入";
            this.TargetID.Name = "TargetID";
            this.TargetID.ReadOnly = true;
            this.TargetID.Visible = false;
            this.TargetID.Width = 40;
            // 
            // OrderNo
            // 
            this.OrderNo.DataPropertyName = "OrderNo";
            this.OrderNo.HeaderText = "序号";
            this.OrderNo.Name = "OrderNo";
            this.OrderNo.ReadOnly = true;
            this.OrderNo.Visible = false;
            this.OrderNo.Width = 40;
            // 
            // IsStock
            // 
            this.IsStock.DataPropertyName = "IsStock";
            this.IsStock.HeaderText = "库存管理";
            this.IsStock.Name = "IsStock";
            this.IsStock.ReadOnly = true;
            this.IsStock.Visible = false;
            this.IsStock.Width = 40;
            // 
            // MenuType
            // 
            this.MenuType.DataPropertyName = "MenuType";
            this.MenuType.HeaderText = "类型";
            this.MenuType.Name = "MenuType";
            this.MenuType.ReadOnly = true;
            this.MenuType.Visible = false;
            this.MenuType.Width = 40;
            // 
            // lbPrice
            // 
            this.lbPrice.Location = new System.Drawing.Point(496, 568);
            this.lbPrice.Name = "lbPrice";
            this.lbPrice.Size = new System.Drawing.Size(60, 28);
            this.lbPrice.Text = "合计";
            this.lbPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPrice
            // 
            this.txtPrice.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPrice.ForeColor = System.Drawing.Color.Red;
            this.txtPrice.Location = new System.Drawing.Point(560, 568);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(90, 28);
            this.txtPrice.Text = "0.0";
            this.txtPrice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnPrint
            // 
            this.btnPrint.BackgroundImage = global::TortaVo.Properties.Resources.btnMin1;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Location = new System.Drawing.Point(656, 568);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(104, 28);
            this.btnPrint.TabIndex = 8;
            this.btnPrint.Text = "打印明细";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnAddConsum
            // 
            this.btnAddConsum.BackgroundImage = global::TortaVo.Properties.Resources.btnAdd0;
            this.btnAddConsum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnAddConsum.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddConsum.Location = new System.Drawing.Point(768, 568);
            this.btnAddConsum.Name = "btnAddConsum";
            this.btnAddConsum.Size = new System.Drawing.Size(112, 28);
            this.btnAddConsum.TabIndex = 9;
            this.btnAddConsum.Text = "送单(F9)";
            this.btnAddConsum.UseVisualStyleBackColor = false;
            this.btnAddConsum.Click += new System.EventHandler(this.btnAddConsum_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(888, 568);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 28);
            this.button1.TabIndex = 11;
            this.button1.Text = "关闭(Esc)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pnlNum
            // 
            this.pnlNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNum.Controls.Add(this.lbNumP);
            this.pnlNum.Controls.Add(this.txtNumP);
            this.pnlNum.Controls.Add(this.btnAdd);
            this.pnlNum.Controls.Add(this.btnCancel);
            this.pnlNum.Location = new System.Drawing.Point(130, 260);
            this.pnlNum.Name = "pnlNum";
            this.pnlNum.Size = new System.Drawing.Size(240, 100);
            this.pnlNum.TabIndex = 12;
            this.pnlNum.Visible = false;
            // 
            // lbNumP
            // 
            this.lbNumP.Location = new System.Drawing.Point(10, 16);
            this.lbNumP.Name = "lbNumP";
            this.lbNumP.Size = new System.Drawing.Size(60, 21);
            this.lbNumP.Text = "数量";
            this.lbNumP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNumP
            // 
            this.txtNumP.Location = new System.Drawing.Point(76, 16);
            this.txtNumP.Name = "txtNumP";
            this.txtNumP.Size = new System.Drawing.Size(140, 21);
            this.txtNumP.TabIndex = 0;
            this.txtNumP.Text = "1";
            this.txtNumP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumP_KeyPress);
            // 
            // btnAdd
            // 
            this.btnAdd.BackgroundImage = global::TortaVo.Properties.Resources.btnMin1;
            this.btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Location = new System.Drawing.Point(30, 56);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 28);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Tag = "1";
            this.btnAdd.Text = "增加";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseLeave += new System.EventHandler(this.btnAdd_MouseLeave);
            this.btnAdd.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnAdd_MouseMove);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = global::TortaVo.Properties.Resources.btnMin1;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(126, 56);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseLeave += new System.EventHandler(this.btnCancel_MouseLeave);
            this.btnCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnCancel_MouseMove);
            // 
            // AddConsumA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 606);
            this.Controls.Add(this.pnlNum);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnZhong);
            this.Controls.Add(this.btnZhong1);
            this.Controls.Add(this.tabMenu);
            this.Controls.Add(this.gvMain);
            this.Controls.Add(this.gvConsum);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnAddConsum);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lbID);
            this.Controls.Add(this.lbMenu);
            this.Controls.Add(this.txtMenu);
            this.Controls.Add(this.lbNum);
            this.Controls.Add(this.lbPrice);
            this.Controls.Add(this.txtPrice);
            this.MaximizeBox = false;
            this.Name = "AddConsumA";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "消费点菜";
            this.Load += new System.EventHandler(this.AddConsumA_Load);
            this.Activated += new System.EventHandler(this.AddConsumA_Activated);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AddConsumA_MouseClick);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabMenu.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.pnlNum.ResumeLayout(false);
            this.pnlNum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
