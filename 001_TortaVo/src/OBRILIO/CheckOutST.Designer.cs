namespace TortaVo.OBRILIO
{
    partial class CheckOutST
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 布局取自 CheckOutS 的设计器（同名控件），触摸数字键盘取自 CheckOutAT；
        /// 折扣方案选择面板 pnlItems 与支付方式按钮区 txtType 只有本窗体有。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TortaVo.OBRILIO.CheckOutST));
            this.pnlNumKey = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.button41 = new System.Windows.Forms.Button();
            this.button42 = new System.Windows.Forms.Button();
            this.button44 = new System.Windows.Forms.Button();
            this.button45 = new System.Windows.Forms.Button();
            this.button46 = new System.Windows.Forms.Button();
            this.button47 = new System.Windows.Forms.Button();
            this.button48 = new System.Windows.Forms.Button();
            this.button49 = new System.Windows.Forms.Button();
            this.button50 = new System.Windows.Forms.Button();
            this.button51 = new System.Windows.Forms.Button();
            this.button52 = new System.Windows.Forms.Button();
            this.button53 = new System.Windows.Forms.Button();
            this.button54 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtGuestCount = new System.Windows.Forms.Label();
            this.lbGuestCount = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.Label();
            this.lbPrice = new System.Windows.Forms.Label();
            this.txtTable = new System.Windows.Forms.Label();
            this.lbTable = new System.Windows.Forms.Label();
            this.txtInputID = new System.Windows.Forms.Label();
            this.lbInputID = new System.Windows.Forms.Label();
            this.gpPanel2 = new TortaVo.Common.Controls.GpPanel();
            this.btnFind = new System.Windows.Forms.Button();
            this.txtPoint = new System.Windows.Forms.Label();
            this.lbPoint = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.txtDisCount = new System.Windows.Forms.TextBox();
            this.lbCard = new System.Windows.Forms.Label();
            this.cmbDisCount = new System.Windows.Forms.Label();
            this.lbDisCount = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtDeposit = new System.Windows.Forms.Label();
            this.lbDeposit = new System.Windows.Forms.Label();
            this.txtPriceL = new System.Windows.Forms.Label();
            this.lbPriceL = new System.Windows.Forms.Label();
            this.txtPriceF = new TortaVo.Common.Controls.NumTextBox();
            this.lbPriceF = new System.Windows.Forms.Label();
            this.txtPriceY = new System.Windows.Forms.Label();
            this.lbPriceY = new System.Windows.Forms.Label();
            this.txtSale = new System.Windows.Forms.Label();
            this.lbSale = new System.Windows.Forms.Label();
            this.txtService = new System.Windows.Forms.Label();
            this.lbService = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.Label();
            this.lbMin = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnPrice = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnWx = new System.Windows.Forms.Button();
            this.btnAli = new System.Windows.Forms.Button();
            this.btnMian = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkZanshi = new System.Windows.Forms.CheckBox();
            this.label37 = new System.Windows.Forms.Label();
            this.txtSy = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.txtGua = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.txtCoupon = new System.Windows.Forms.Label();
            this.lbMemo = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.chkSY = new System.Windows.Forms.CheckBox();
            this.chkCoupon = new System.Windows.Forms.CheckBox();
            this.chkGua = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtCard = new System.Windows.Forms.Label();
            this.chkCard = new System.Windows.Forms.CheckBox();
            this.gvConsum = new System.Windows.Forms.DataGridView();
            this.TableID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ZPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Counts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BuyFlagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsDiscount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BuyFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InputID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.memPrices = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlCC = new System.Windows.Forms.Panel();
            this.rdoJF = new System.Windows.Forms.RadioButton();
            this.rdoCC = new System.Windows.Forms.RadioButton();
            this.btnOKCC = new System.Windows.Forms.Button();
            this.lbMsgCC = new System.Windows.Forms.Label();
            this.txtZFCC = new TortaVo.Common.Controls.NumTextBox();
            this.lbZFCC = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtYSCC = new System.Windows.Forms.Label();
            this.lbYSCC = new System.Windows.Forms.Label();
            this.txtPointCC = new System.Windows.Forms.Label();
            this.txtMoneyCC = new System.Windows.Forms.Label();
            this.txtTypeCC = new System.Windows.Forms.Label();
            this.lbTypeCC = new System.Windows.Forms.Label();
            this.txtNameCC = new System.Windows.Forms.Label();
            this.lbNameCC = new System.Windows.Forms.Label();
            this.txtPWCC = new System.Windows.Forms.TextBox();
            this.lbPW = new System.Windows.Forms.Label();
            this.txtCardCC = new System.Windows.Forms.TextBox();
            this.btnCC = new System.Windows.Forms.Button();
            this.lbCardNum = new System.Windows.Forms.Label();
            this.txtKaquan = new TortaVo.Common.Controls.NumTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlGZ = new System.Windows.Forms.Panel();
            this.listGZ = new System.Windows.Forms.ListBox();
            this.txtCompanyGZ = new System.Windows.Forms.TextBox();
            this.btnOKGZ = new System.Windows.Forms.Button();
            this.lbMsgGZ = new System.Windows.Forms.Label();
            this.txtZFGZ = new TortaVo.Common.Controls.NumTextBox();
            this.lbZFGZ = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtYSGZ = new System.Windows.Forms.Label();
            this.lbYSGZ = new System.Windows.Forms.Label();
            this.txtMoneyGZ = new System.Windows.Forms.Label();
            this.lbMoneyGZ = new System.Windows.Forms.Label();
            this.txtMaxGZ = new System.Windows.Forms.Label();
            this.lbMaxGZ = new System.Windows.Forms.Label();
            this.txtTelGZ = new System.Windows.Forms.Label();
            this.lbTelGZ = new System.Windows.Forms.Label();
            this.txtNameGZ = new System.Windows.Forms.Label();
            this.lbNameGZ = new System.Windows.Forms.Label();
            this.lbCompanyGZ = new System.Windows.Forms.Label();
            this.pnlSY = new System.Windows.Forms.Panel();
            this.btnOKSY = new TortaVo.Common.Controls.ImageButton();
            this.txtPriceSY = new TortaVo.Common.Controls.NumTextBox();
            this.lbPriceSY = new System.Windows.Forms.Label();
            this.pnlDJ = new System.Windows.Forms.Panel();
            this.txtMemoDJ = new System.Windows.Forms.TextBox();
            this.txtYSDJ = new System.Windows.Forms.Label();
            this.lbYSDJ = new System.Windows.Forms.Label();
            this.btnOKDJ = new System.Windows.Forms.Button();
            this.txtDJ = new TortaVo.Common.Controls.NumTextBox();
            this.lbDJ = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlWX = new System.Windows.Forms.Panel();
            this.btnBarCD = new System.Windows.Forms.Button();
            this.btnQRPrint = new System.Windows.Forms.Button();
            this.WxImg = new System.Windows.Forms.PictureBox();
            this.WXQX = new System.Windows.Forms.Button();
            this.WXOK = new System.Windows.Forms.Button();
            this.WXZF = new TortaVo.Common.Controls.NumTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.WXMSG = new System.Windows.Forms.Label();
            this.txtTM = new System.Windows.Forms.TextBox();
            this.lbPayTitle = new System.Windows.Forms.Label();
            this.WXYS = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tmAdd = new System.Windows.Forms.Timer(this.components);
            this.pnlItems = new System.Windows.Forms.Panel();
            this.pnlItem = new System.Windows.Forms.FlowLayoutPanel();
            this.btnItemCancel = new System.Windows.Forms.Button();
            this.txtType = new System.Windows.Forms.FlowLayoutPanel();
            this.lbType = new System.Windows.Forms.Label();
            this.btnOKFH = new System.Windows.Forms.Button();
            this.xjDJ = new System.Windows.Forms.Label();
            this.lbXJ = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnPayFH = new System.Windows.Forms.Button();
            this.pnlNumKey.SuspendLayout();
            this.pnlItems.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gpPanel2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).BeginInit();
            this.pnlCC.SuspendLayout();
            this.pnlGZ.SuspendLayout();
            this.pnlSY.SuspendLayout();
            this.pnlDJ.SuspendLayout();
            this.pnlWX.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtGuestCount);
            this.groupBox1.Controls.Add(this.lbGuestCount);
            this.groupBox1.Controls.Add(this.txtPrice);
            this.groupBox1.Controls.Add(this.lbPrice);
            this.groupBox1.Controls.Add(this.txtTable);
            this.groupBox1.Controls.Add(this.lbTable);
            this.groupBox1.Controls.Add(this.txtInputID);
            this.groupBox1.Controls.Add(this.lbInputID);
            this.groupBox1.Location = new System.Drawing.Point(1, -5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(813, 52);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtGuestCount
            // 
            this.txtGuestCount.AutoSize = true;
            this.txtGuestCount.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGuestCount.ForeColor = System.Drawing.Color.Red;
            this.txtGuestCount.Location = new System.Drawing.Point(482, 15);
            this.txtGuestCount.Name = "txtGuestCount";
            this.txtGuestCount.Size = new System.Drawing.Size(38, 27);
            this.txtGuestCount.TabIndex = 26;
            this.txtGuestCount.Text = "10";
            // 
            // lbGuestCount
            // 
            this.lbGuestCount.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbGuestCount.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbGuestCount.Location = new System.Drawing.Point(396, 18);
            this.lbGuestCount.Name = "lbGuestCount";
            this.lbGuestCount.Size = new System.Drawing.Size(102, 23);
            this.lbGuestCount.TabIndex = 25;
            this.lbGuestCount.Text = "客人数：";
            this.lbGuestCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPrice
            // 
            this.txtPrice.AutoSize = true;
            this.txtPrice.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPrice.ForeColor = System.Drawing.Color.Red;
            this.txtPrice.Location = new System.Drawing.Point(669, 15);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(70, 27);
            this.txtPrice.TabIndex = 24;
            this.txtPrice.Text = "347.0";
            this.txtPrice.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbPrice
            // 
            this.lbPrice.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPrice.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPrice.Location = new System.Drawing.Point(584, 18);
            this.lbPrice.Name = "lbPrice";
            this.lbPrice.Size = new System.Drawing.Size(102, 23);
            this.lbPrice.TabIndex = 23;
            this.lbPrice.Text = "消费金额：";
            this.lbPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbPrice.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtTable
            // 
            this.txtTable.AutoSize = true;
            this.txtTable.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTable.ForeColor = System.Drawing.Color.Red;
            this.txtTable.Location = new System.Drawing.Point(308, 15);
            this.txtTable.Name = "txtTable";
            this.txtTable.Size = new System.Drawing.Size(64, 27);
            this.txtTable.TabIndex = 22;
            this.txtTable.Text = "2001";
            this.txtTable.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbTable
            // 
            this.lbTable.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTable.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbTable.Location = new System.Drawing.Point(227, 18);
            this.lbTable.Name = "lbTable";
            this.lbTable.Size = new System.Drawing.Size(97, 23);
            this.lbTable.TabIndex = 21;
            this.lbTable.Text = "餐台号：";
            this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbTable.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtInputID
            // 
            this.txtInputID.AutoSize = true;
            this.txtInputID.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtInputID.ForeColor = System.Drawing.Color.Red;
            this.txtInputID.Location = new System.Drawing.Point(102, 20);
            this.txtInputID.Name = "txtInputID";
            this.txtInputID.Size = new System.Drawing.Size(116, 16);
            this.txtInputID.TabIndex = 20;
            this.txtInputID.Text = "201103150001";
            this.txtInputID.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbInputID
            // 
            this.lbInputID.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbInputID.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbInputID.Location = new System.Drawing.Point(6, 18);
            this.lbInputID.Name = "lbInputID";
            this.lbInputID.Size = new System.Drawing.Size(102, 23);
            this.lbInputID.TabIndex = 19;
            this.lbInputID.Text = "账单号：";
            this.lbInputID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbInputID.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // gpPanel2
            // 
            this.gpPanel2.Controls.Add(this.btnFind);
            this.gpPanel2.Controls.Add(this.txtPoint);
            this.gpPanel2.Controls.Add(this.lbPoint);
            this.gpPanel2.Controls.Add(this.txtName);
            this.gpPanel2.Controls.Add(this.lbName);
            this.gpPanel2.Controls.Add(this.txtDisCount);
            this.gpPanel2.Controls.Add(this.lbCard);
            this.gpPanel2.Controls.Add(this.cmbDisCount);
            this.gpPanel2.Controls.Add(this.lbDisCount);
            this.gpPanel2.Location = new System.Drawing.Point(1, 51);
            this.gpPanel2.Name = "gpPanel2";
            this.gpPanel2.Size = new System.Drawing.Size(813, 47);
            this.gpPanel2.TabIndex = 1;
            this.gpPanel2.TabStop = false;
            this.gpPanel2.Text = "打折信息";
            this.gpPanel2.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // btnFind
            // 
            this.btnFind.BackgroundImage = ((System.Drawing.Image)(global::TortaVo.Properties.Resources.btnFind1));
            this.btnFind.FlatAppearance.BorderSize = 0;
            this.btnFind.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFind.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFind.Location = new System.Drawing.Point(456, 16);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(20, 20);
            this.btnFind.TabIndex = 10;
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.MouseLeave += new System.EventHandler(this.btnFind_MouseLeave);
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            this.btnFind.Enter += new System.EventHandler(this.btnFind_Enter);
            this.btnFind.MouseHover += new System.EventHandler(this.btnFind_MouseHover);
            // 
            // txtPoint
            // 
            this.txtPoint.AutoSize = true;
            this.txtPoint.ForeColor = System.Drawing.Color.Red;
            this.txtPoint.Location = new System.Drawing.Point(712, 21);
            this.txtPoint.Name = "txtPoint";
            this.txtPoint.Size = new System.Drawing.Size(23, 12);
            this.txtPoint.TabIndex = 7;
            this.txtPoint.Text = "390";
            this.txtPoint.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbPoint
            // 
            this.lbPoint.Location = new System.Drawing.Point(661, 17);
            this.lbPoint.Name = "lbPoint";
            this.lbPoint.Size = new System.Drawing.Size(53, 23);
            this.lbPoint.TabIndex = 6;
            this.lbPoint.Text = "积分：";
            this.lbPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbPoint.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtName
            // 
            this.txtName.AllowDrop = true;
            this.txtName.AutoSize = true;
            this.txtName.ForeColor = System.Drawing.Color.Red;
            this.txtName.Location = new System.Drawing.Point(539, 21);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(41, 12);
            this.txtName.TabIndex = 5;
            this.txtName.Text = "李华";
            this.txtName.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbName
            // 
            this.lbName.Location = new System.Drawing.Point(488, 17);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(53, 23);
            this.lbName.TabIndex = 4;
            this.lbName.Text = "名称：";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbName.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtDisCount
            // 
            this.txtDisCount.Location = new System.Drawing.Point(340, 16);
            this.txtDisCount.Name = "txtDisCount";
            this.txtDisCount.Size = new System.Drawing.Size(114, 21);
            this.txtDisCount.TabIndex = 111;
            this.txtDisCount.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // lbCard
            // 
            this.lbCard.Location = new System.Drawing.Point(248, 17);
            this.lbCard.Name = "lbCard";
            this.lbCard.Size = new System.Drawing.Size(85, 23);
            this.lbCard.TabIndex = 2;
            this.lbCard.Text = "手机/会员卡";
            this.lbCard.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbCard.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // cmbDisCount
            // 
            this.cmbDisCount.Location = new System.Drawing.Point(78, 17);
            this.cmbDisCount.Name = "cmbDisCount";
            this.cmbDisCount.Size = new System.Drawing.Size(121, 20);
            this.cmbDisCount.TabIndex = 100;
            this.cmbDisCount.BackColor = System.Drawing.Color.White;
            this.cmbDisCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cmbDisCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmbDisCount.Click += new System.EventHandler(this.cmbDisCount_Click);
            // 
            // lbDisCount
            // 
            this.lbDisCount.Location = new System.Drawing.Point(7, 17);
            this.lbDisCount.Name = "lbDisCount";
            this.lbDisCount.Size = new System.Drawing.Size(65, 23);
            this.lbDisCount.TabIndex = 0;
            this.lbDisCount.Text = "打折方案";
            this.lbDisCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbDisCount.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtDeposit);
            this.groupBox3.Controls.Add(this.lbDeposit);
            this.groupBox3.Controls.Add(this.txtPriceL);
            this.groupBox3.Controls.Add(this.lbPriceL);
            this.groupBox3.Controls.Add(this.txtPriceF);
            this.groupBox3.Controls.Add(this.lbPriceF);
            this.groupBox3.Controls.Add(this.txtPriceY);
            this.groupBox3.Controls.Add(this.lbPriceY);
            this.groupBox3.Controls.Add(this.txtSale);
            this.groupBox3.Controls.Add(this.lbSale);
            this.groupBox3.Controls.Add(this.txtService);
            this.groupBox3.Controls.Add(this.lbService);
            this.groupBox3.Controls.Add(this.txtMin);
            this.groupBox3.Controls.Add(this.lbMin);
            this.groupBox3.Location = new System.Drawing.Point(1, 100);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(605, 91);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtDeposit
            // 
            this.txtDeposit.AutoSize = true;
            this.txtDeposit.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtDeposit.ForeColor = System.Drawing.Color.Red;
            this.txtDeposit.Location = new System.Drawing.Point(417, 23);
            this.txtDeposit.Name = "txtDeposit";
            this.txtDeposit.Size = new System.Drawing.Size(35, 12);
            this.txtDeposit.TabIndex = 33;
            this.txtDeposit.Text = "347.0";
            this.txtDeposit.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbDeposit
            // 
            this.lbDeposit.AllowDrop = true;
            this.lbDeposit.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbDeposit.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbDeposit.Location = new System.Drawing.Point(362, 18);
            this.lbDeposit.Name = "lbDeposit";
            this.lbDeposit.Size = new System.Drawing.Size(64, 23);
            this.lbDeposit.TabIndex = 32;
            this.lbDeposit.Text = "押金：";
            this.lbDeposit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbDeposit.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtPriceL
            // 
            this.txtPriceL.AutoSize = true;
            this.txtPriceL.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPriceL.ForeColor = System.Drawing.Color.Red;
            this.txtPriceL.Location = new System.Drawing.Point(512, 52);
            this.txtPriceL.Name = "txtPriceL";
            this.txtPriceL.Size = new System.Drawing.Size(70, 27);
            this.txtPriceL.TabIndex = 30;
            this.txtPriceL.Text = "347.0";
            this.txtPriceL.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbPriceL
            // 
            this.lbPriceL.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPriceL.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPriceL.Location = new System.Drawing.Point(445, 57);
            this.lbPriceL.Name = "lbPriceL";
            this.lbPriceL.Size = new System.Drawing.Size(84, 23);
            this.lbPriceL.TabIndex = 29;
            this.lbPriceL.Text = "找零：";
            this.lbPriceL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbPriceL.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtPriceF
            // 
            this.txtPriceF.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPriceF.ForeColor = System.Drawing.Color.Black;
            this.txtPriceF.Location = new System.Drawing.Point(312, 46);
            this.txtPriceF.Name = "txtPriceF";
            this.txtPriceF.Size = new System.Drawing.Size(98, 34);
            this.txtPriceF.TabIndex = 1;
            this.txtPriceF.Text = "32232";
            this.txtPriceF.TextChanged += new System.EventHandler(this.txtPriceF_TextChanged);
            this.txtPriceF.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPriceF_KeyPress);
            this.txtPriceF.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // lbPriceF
            // 
            this.lbPriceF.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPriceF.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPriceF.Location = new System.Drawing.Point(202, 57);
            this.lbPriceF.Name = "lbPriceF";
            this.lbPriceF.Size = new System.Drawing.Size(116, 23);
            this.lbPriceF.TabIndex = 27;
            this.lbPriceF.Text = "宾客支付(F2)：";
            this.lbPriceF.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbPriceF.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtPriceY
            // 
            this.txtPriceY.AutoSize = true;
            this.txtPriceY.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPriceY.ForeColor = System.Drawing.Color.Red;
            this.txtPriceY.Location = new System.Drawing.Point(92, 53);
            this.txtPriceY.Name = "txtPriceY";
            this.txtPriceY.Size = new System.Drawing.Size(70, 27);
            this.txtPriceY.TabIndex = 26;
            this.txtPriceY.Text = "300.0";
            this.txtPriceY.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbPriceY
            // 
            this.lbPriceY.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPriceY.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPriceY.Location = new System.Drawing.Point(7, 57);
            this.lbPriceY.Name = "lbPriceY";
            this.lbPriceY.Size = new System.Drawing.Size(102, 23);
            this.lbPriceY.TabIndex = 25;
            this.lbPriceY.Text = "应收金额：";
            this.lbPriceY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbPriceY.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtSale
            // 
            this.txtSale.AutoSize = true;
            this.txtSale.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSale.ForeColor = System.Drawing.Color.Red;
            this.txtSale.Location = new System.Drawing.Point(312, 23);
            this.txtSale.Name = "txtSale";
            this.txtSale.Size = new System.Drawing.Size(35, 12);
            this.txtSale.TabIndex = 24;
            this.txtSale.Text = "347.0";
            this.txtSale.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbSale
            // 
            this.lbSale.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSale.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbSale.Location = new System.Drawing.Point(243, 18);
            this.lbSale.Name = "lbSale";
            this.lbSale.Size = new System.Drawing.Size(77, 23);
            this.lbSale.TabIndex = 23;
            this.lbSale.Text = "优惠金额：";
            this.lbSale.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbSale.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtService
            // 
            this.txtService.AutoSize = true;
            this.txtService.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtService.ForeColor = System.Drawing.Color.Red;
            this.txtService.Location = new System.Drawing.Point(192, 23);
            this.txtService.Name = "txtService";
            this.txtService.Size = new System.Drawing.Size(29, 12);
            this.txtService.TabIndex = 22;
            this.txtService.Text = "55.0";
            this.txtService.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbService
            // 
            this.lbService.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbService.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbService.Location = new System.Drawing.Point(140, 18);
            this.lbService.Name = "lbService";
            this.lbService.Size = new System.Drawing.Size(60, 23);
            this.lbService.TabIndex = 21;
            this.lbService.Text = "服务费：";
            this.lbService.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbService.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // txtMin
            // 
            this.txtMin.AutoSize = true;
            this.txtMin.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMin.ForeColor = System.Drawing.Color.Red;
            this.txtMin.Location = new System.Drawing.Point(78, 23);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(35, 12);
            this.txtMin.TabIndex = 20;
            this.txtMin.Text = "300.0";
            this.txtMin.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbMin
            // 
            this.lbMin.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMin.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbMin.Location = new System.Drawing.Point(6, 18);
            this.lbMin.Name = "lbMin";
            this.lbMin.Size = new System.Drawing.Size(80, 23);
            this.lbMin.TabIndex = 19;
            this.lbMin.Text = "最低消费：";
            this.lbMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbMin.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnPrice);
            this.groupBox4.Controls.Add(this.btnPrint);
            this.groupBox4.Controls.Add(this.btnWx);
            this.groupBox4.Controls.Add(this.btnAli);
            this.groupBox4.Controls.Add(this.btnMian);
            this.groupBox4.Controls.Add(this.btnBack);
            this.groupBox4.Controls.Add(this.btnOK);
            this.groupBox4.Controls.Add(this.chkZanshi);
            this.groupBox4.Controls.Add(this.label37);
            this.groupBox4.Controls.Add(this.txtSy);
            this.groupBox4.Controls.Add(this.label31);
            this.groupBox4.Controls.Add(this.txtGua);
            this.groupBox4.Controls.Add(this.label27);
            this.groupBox4.Controls.Add(this.txtCoupon);
            this.groupBox4.Controls.Add(this.lbMemo);
            this.groupBox4.Controls.Add(this.txtMemo);
            this.groupBox4.Controls.Add(this.chkSY);
            this.groupBox4.Controls.Add(this.chkCoupon);
            this.groupBox4.Controls.Add(this.chkGua);
            this.groupBox4.Controls.Add(this.label25);
            this.groupBox4.Controls.Add(this.txtCard);
            this.groupBox4.Controls.Add(this.chkCard);
            this.groupBox4.Location = new System.Drawing.Point(611, 99);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(202, 415);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Click += new System.EventHandler(this.groupBox_Click);
            this.groupBox4.Controls.Add(this.btnClose);
            // 
            // btnPrice
            // 
            this.btnPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnPrice.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnPrice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrice.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnPrice.Location = new System.Drawing.Point(9, 184);
            this.btnPrice.Name = "btnPrice";
            this.btnPrice.Size = new System.Drawing.Size(89, 29);
            this.btnPrice.TabIndex = 195;
            this.btnPrice.Text = "抹零结账";
            this.btnPrice.UseVisualStyleBackColor = false;
            this.btnPrice.Click += new System.EventHandler(this.btnPrice_Click);
            this.btnPrice.MouseHover += new System.EventHandler(this.btnPrice_MouseHover);
            this.btnPrice.MouseLeave += new System.EventHandler(this.btnPrice_MouseLeave);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnPrint.Location = new System.Drawing.Point(104, 184);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(89, 29);
            this.btnPrint.TabIndex = 194;
            this.btnPrint.Text = "打印客单(F5)";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnPrint.MouseLeave += new System.EventHandler(this.btnPrint_MouseLeave);
            this.btnPrint.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnPrint_MouseMove);
            // 
            // btnWx
            // 
            this.btnWx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnWx.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnWx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWx.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnWx.Location = new System.Drawing.Point(9, 219);
            this.btnWx.Name = "btnWx";
            this.btnWx.Size = new System.Drawing.Size(89, 29);
            this.btnWx.TabIndex = 193;
            this.btnWx.Text = "微信支付";
            this.btnWx.UseVisualStyleBackColor = false;
            this.btnWx.Click += new System.EventHandler(this.btnWx_Click);
            // 
            // btnAli
            // 
            this.btnAli.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnAli.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnAli.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAli.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnAli.Location = new System.Drawing.Point(104, 219);
            this.btnAli.Name = "btnAli";
            this.btnAli.Size = new System.Drawing.Size(89, 29);
            this.btnAli.TabIndex = 192;
            this.btnAli.Text = "支付宝支付";
            this.btnAli.UseVisualStyleBackColor = false;
            this.btnAli.Click += new System.EventHandler(this.btnAli_Click);
            // 
            // btnMian
            // 
            this.btnMian.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnMian.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnMian.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMian.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnMian.Location = new System.Drawing.Point(9, 253);
            this.btnMian.Name = "btnMian";
            this.btnMian.Size = new System.Drawing.Size(89, 29);
            this.btnMian.TabIndex = 191;
            this.btnMian.Text = "免 单";
            this.btnMian.UseVisualStyleBackColor = false;
            this.btnMian.Click += new System.EventHandler(this.btnMian_Click);
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnBack.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnBack.Location = new System.Drawing.Point(104, 253);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(89, 29);
            this.btnBack.TabIndex = 190;
            this.btnBack.Text = "退 单";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnOK.Location = new System.Drawing.Point(90, 362);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(103, 43);
            this.btnOK.TabIndex = 189;
            this.btnOK.Text = "结帐(回车)";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkZanshi
            // 
            this.chkZanshi.AutoSize = true;
            this.chkZanshi.Location = new System.Drawing.Point(4, 152);
            this.chkZanshi.Name = "chkZanshi";
            this.chkZanshi.Size = new System.Drawing.Size(72, 16);
            this.chkZanshi.TabIndex = 43;
            this.chkZanshi.Text = "暂时结帐";
            this.chkZanshi.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            this.label37.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label37.Location = new System.Drawing.Point(82, 133);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(96, 1);
            this.label37.TabIndex = 38;
            // 
            // txtSy
            // 
            this.txtSy.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSy.ForeColor = System.Drawing.Color.Red;
            this.txtSy.Location = new System.Drawing.Point(91, 113);
            this.txtSy.Name = "txtSy";
            this.txtSy.Size = new System.Drawing.Size(82, 34);
            this.txtSy.TabIndex = 37;
            this.txtSy.Text = "0";
            this.txtSy.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // label31
            // 
            this.label31.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label31.Location = new System.Drawing.Point(82, 99);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(96, 1);
            this.label31.TabIndex = 32;
            // 
            // txtGua
            // 
            this.txtGua.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGua.ForeColor = System.Drawing.Color.Red;
            this.txtGua.Location = new System.Drawing.Point(91, 78);
            this.txtGua.Name = "txtGua";
            this.txtGua.Size = new System.Drawing.Size(87, 32);
            this.txtGua.TabIndex = 31;
            this.txtGua.Text = "0";
            this.txtGua.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // label27
            // 
            this.label27.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label27.Location = new System.Drawing.Point(82, 66);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(96, 1);
            this.label27.TabIndex = 28;
            // 
            // txtCoupon
            // 
            this.txtCoupon.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCoupon.ForeColor = System.Drawing.Color.Red;
            this.txtCoupon.Location = new System.Drawing.Point(91, 45);
            this.txtCoupon.Name = "txtCoupon";
            this.txtCoupon.Size = new System.Drawing.Size(75, 27);
            this.txtCoupon.TabIndex = 27;
            this.txtCoupon.Text = "0";
            this.txtCoupon.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // lbMemo
            // 
            this.lbMemo.AutoSize = true;
            this.lbMemo.Location = new System.Drawing.Point(7, 291);
            this.lbMemo.Name = "lbMemo";
            this.lbMemo.Size = new System.Drawing.Size(29, 12);
            this.lbMemo.TabIndex = 25;
            this.lbMemo.Text = "备注";
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(7, 306);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Size = new System.Drawing.Size(189, 48);
            this.txtMemo.TabIndex = 24;
            // 
            // chkSY
            // 
            this.chkSY.AutoSize = true;
            this.chkSY.Location = new System.Drawing.Point(6, 119);
            this.chkSY.Name = "chkSY";
            this.chkSY.Size = new System.Drawing.Size(72, 16);
            this.chkSY.TabIndex = 10;
            this.chkSY.Text = "任意打折";
            this.chkSY.UseVisualStyleBackColor = true;
            this.chkSY.CheckedChanged += new System.EventHandler(this.chkSY_CheckedChanged);
            // 
            // chkCoupon
            // 
            this.chkCoupon.AutoSize = true;
            this.chkCoupon.Location = new System.Drawing.Point(6, 52);
            this.chkCoupon.Name = "chkCoupon";
            this.chkCoupon.Size = new System.Drawing.Size(72, 16);
            this.chkCoupon.TabIndex = 8;
            this.chkCoupon.Text = "其它支付";
            this.chkCoupon.UseVisualStyleBackColor = true;
            this.chkCoupon.CheckedChanged += new System.EventHandler(this.chkCoupon_CheckedChanged);
            // 
            // chkGua
            // 
            this.chkGua.AutoSize = true;
            this.chkGua.Location = new System.Drawing.Point(6, 85);
            this.chkGua.Name = "chkGua";
            this.chkGua.Size = new System.Drawing.Size(72, 16);
            this.chkGua.TabIndex = 5;
            this.chkGua.Text = "挂    账";
            this.chkGua.UseVisualStyleBackColor = true;
            this.chkGua.CheckedChanged += new System.EventHandler(this.chkGua_CheckedChanged);
            // 
            // label25
            // 
            this.label25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label25.Location = new System.Drawing.Point(82, 36);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(96, 1);
            this.label25.TabIndex = 4;
            // 
            // txtCard
            // 
            this.txtCard.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCard.ForeColor = System.Drawing.Color.Red;
            this.txtCard.Location = new System.Drawing.Point(91, 15);
            this.txtCard.Name = "txtCard";
            this.txtCard.Size = new System.Drawing.Size(79, 22);
            this.txtCard.TabIndex = 3;
            this.txtCard.Text = "0";
            this.txtCard.Click += new System.EventHandler(this.groupBox_Click);
            // 
            // chkCard
            // 
            this.chkCard.AutoSize = true;
            this.chkCard.Location = new System.Drawing.Point(6, 20);
            this.chkCard.Name = "chkCard";
            this.chkCard.Size = new System.Drawing.Size(72, 16);
            this.chkCard.TabIndex = 2;
            this.chkCard.Text = "会员支付";
            this.chkCard.UseVisualStyleBackColor = true;
            this.chkCard.CheckedChanged += new System.EventHandler(this.chkCard_CheckedChanged);
            // 
            // gvConsum
            // 
            this.gvConsum.AllowUserToAddRows = false;
            this.gvConsum.AllowUserToDeleteRows = false;
            this.gvConsum.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvConsum.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gvConsum.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gvConsum.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvConsum.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.TableID, this.MenuName, this.SPrice, this.ZPrice, this.Counts, this.UnitName, this.Price, this.BuyFlagName, this.InUser, this.InTime, this.MenuID, this.ClassID, this.IsDiscount, this.BuyFlag, this.CountFlag, this.CPrice, this.MPrice, this.InputID, this.OrderNo, this.memPrices});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Lime;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gvConsum.DefaultCellStyle = dataGridViewCellStyle2;
            this.gvConsum.EnableHeadersVisualStyles = false;
            this.gvConsum.Location = new System.Drawing.Point(1, 197);
            this.gvConsum.MultiSelect = false;
            this.gvConsum.Name = "gvConsum";
            this.gvConsum.ReadOnly = true;
            this.gvConsum.RowHeadersVisible = false;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Lime;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.gvConsum.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.gvConsum.RowTemplate.Height = 23;
            this.gvConsum.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvConsum.Size = new System.Drawing.Size(605, 317);
            this.gvConsum.TabIndex = 17;
            this.gvConsum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gvConsum_MouseClick);
            this.gvConsum.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gvConsum_CellMouseDoubleClick);
            // 
            // TableID
            // 
            this.TableID.DataPropertyName = "TableID";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.TableID.DefaultCellStyle = dataGridViewCellStyle4;
            this.TableID.HeaderText = "餐台信息";
            this.TableID.Name = "TableID";
            this.TableID.ReadOnly = true;
            this.TableID.Width = 80;
            // 
            // MenuName
            // 
            this.MenuName.DataPropertyName = "MenuName";
            this.MenuName.HeaderText = "消费项目";
            this.MenuName.Name = "MenuName";
            this.MenuName.ReadOnly = true;
            this.MenuName.Width = 140;
            // 
            // SPrice
            // 
            this.SPrice.DataPropertyName = "SPrice";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "N1";
            dataGridViewCellStyle5.NullValue = "0";
            this.SPrice.DefaultCellStyle = dataGridViewCellStyle5;
            this.SPrice.HeaderText = "单价";
            this.SPrice.Name = "SPrice";
            this.SPrice.ReadOnly = true;
            this.SPrice.Width = 60;
            // 
            // ZPrice
            // 
            this.ZPrice.DataPropertyName = "ZPrice";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N1";
            dataGridViewCellStyle6.NullValue = "0";
            this.ZPrice.DefaultCellStyle = dataGridViewCellStyle6;
            this.ZPrice.HeaderText = "折后单价";
            this.ZPrice.Name = "ZPrice";
            this.ZPrice.ReadOnly = true;
            this.ZPrice.Width = 60;
            // 
            // Counts
            // 
            this.Counts.DataPropertyName = "Counts";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N1";
            dataGridViewCellStyle7.NullValue = "0";
            this.Counts.DefaultCellStyle = dataGridViewCellStyle7;
            this.Counts.HeaderText = "数量";
            this.Counts.Name = "Counts";
            this.Counts.ReadOnly = true;
            this.Counts.Width = 60;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 60;
            // 
            // Price
            // 
            this.Price.DataPropertyName = "Price";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "N1";
            dataGridViewCellStyle8.NullValue = "0";
            this.Price.DefaultCellStyle = dataGridViewCellStyle8;
            this.Price.HeaderText = "应收金额";
            this.Price.Name = "Price";
            this.Price.ReadOnly = true;
            this.Price.Width = 80;
            // 
            // BuyFlagName
            // 
            this.BuyFlagName.DataPropertyName = "BuyFlagName";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.BuyFlagName.DefaultCellStyle = dataGridViewCellStyle9;
            this.BuyFlagName.HeaderText = "类型";
            this.BuyFlagName.Name = "BuyFlagName";
            this.BuyFlagName.ReadOnly = true;
            this.BuyFlagName.Width = 60;
            // 
            // InUser
            // 
            this.InUser.DataPropertyName = "InUser";
            this.InUser.HeaderText = "操作员";
            this.InUser.Name = "InUser";
            this.InUser.ReadOnly = true;
            this.InUser.Width = 80;
            // 
            // InTime
            // 
            this.InTime.DataPropertyName = "InTime";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.Format = "f";
            dataGridViewCellStyle10.NullValue = null;
            this.InTime.DefaultCellStyle = dataGridViewCellStyle10;
            this.InTime.HeaderText = "消费时间";
            this.InTime.Name = "InTime";
            this.InTime.ReadOnly = true;
            this.InTime.Width = 120;
            // 
            // MenuID
            // 
            this.MenuID.DataPropertyName = "MenuID";
            this.MenuID.HeaderText = "MenuID";
            this.MenuID.Name = "MenuID";
            this.MenuID.ReadOnly = true;
            this.MenuID.Visible = false;
            // 
            // ClassID
            // 
            this.ClassID.DataPropertyName = "ClassID";
            this.ClassID.HeaderText = "ClassID";
            this.ClassID.Name = "ClassID";
            this.ClassID.ReadOnly = true;
            this.ClassID.Visible = false;
            // 
            // IsDiscount
            // 
            this.IsDiscount.DataPropertyName = "IsDiscount";
            this.IsDiscount.HeaderText = "IsDiscount";
            this.IsDiscount.Name = "IsDiscount";
            this.IsDiscount.ReadOnly = true;
            this.IsDiscount.Visible = false;
            // 
            // BuyFlag
            // 
            this.BuyFlag.DataPropertyName = "BuyFlag";
            this.BuyFlag.HeaderText = "BuyFlag";
            this.BuyFlag.Name = "BuyFlag";
            this.BuyFlag.ReadOnly = true;
            this.BuyFlag.Visible = false;
            // 
            // CountFlag
            // 
            this.CountFlag.DataPropertyName = "CountFlag";
            this.CountFlag.HeaderText = "CountFlag";
            this.CountFlag.Name = "CountFlag";
            this.CountFlag.ReadOnly = true;
            this.CountFlag.Visible = false;
            // 
            // CPrice
            // 
            this.CPrice.DataPropertyName = "CPrice";
            this.CPrice.HeaderText = "CPrice";
            this.CPrice.Name = "CPrice";
            this.CPrice.ReadOnly = true;
            this.CPrice.Visible = false;
            // 
            // MPrice
            // 
            this.MPrice.DataPropertyName = "MPrice";
            this.MPrice.HeaderText = "MPrice";
            this.MPrice.Name = "MPrice";
            this.MPrice.ReadOnly = true;
            this.MPrice.Visible = false;
            // 
            // InputID
            // 
            this.InputID.DataPropertyName = "InputID";
            this.InputID.HeaderText = "InputID";
            this.InputID.Name = "InputID";
            this.InputID.ReadOnly = true;
            this.InputID.Visible = false;
            // 
            // OrderNo
            // 
            this.OrderNo.DataPropertyName = "OrderNo";
            this.OrderNo.HeaderText = "OrderNo";
            this.OrderNo.Name = "OrderNo";
            this.OrderNo.ReadOnly = true;
            this.OrderNo.Visible = false;
            // 
            // memPrices
            // 
            this.memPrices.DataPropertyName = "memPrices";
            this.memPrices.HeaderText = "memPricesn1";
            this.memPrices.Name = "memPrices";
            this.memPrices.ReadOnly = true;
            this.memPrices.Visible = false;
            // 
            // pnlCC
            // 
            this.pnlCC.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlCC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlCC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCC.Controls.Add(this.rdoJF);
            this.pnlCC.Controls.Add(this.rdoCC);
            this.pnlCC.Controls.Add(this.btnOKCC);
            this.pnlCC.Controls.Add(this.lbMsgCC);
            this.pnlCC.Controls.Add(this.txtZFCC);
            this.pnlCC.Controls.Add(this.lbZFCC);
            this.pnlCC.Controls.Add(this.label3);
            this.pnlCC.Controls.Add(this.txtYSCC);
            this.pnlCC.Controls.Add(this.lbYSCC);
            this.pnlCC.Controls.Add(this.txtPointCC);
            this.pnlCC.Controls.Add(this.txtMoneyCC);
            this.pnlCC.Controls.Add(this.txtTypeCC);
            this.pnlCC.Controls.Add(this.lbTypeCC);
            this.pnlCC.Controls.Add(this.txtNameCC);
            this.pnlCC.Controls.Add(this.lbNameCC);
            this.pnlCC.Controls.Add(this.txtPWCC);
            this.pnlCC.Controls.Add(this.lbPW);
            this.pnlCC.Controls.Add(this.txtCardCC);
            this.pnlCC.Controls.Add(this.btnCC);
            this.pnlCC.Controls.Add(this.lbCardNum);
            this.pnlCC.Location = new System.Drawing.Point(195, 141);
            this.pnlCC.Name = "pnlCC";
            this.pnlCC.Size = new System.Drawing.Size(405, 232);
            this.pnlCC.TabIndex = 102;
            this.pnlCC.Visible = false;
            this.pnlCC.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlCunCar_MouseMove);
            this.pnlCC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlCunCar_MouseDown);
            this.pnlCC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlCunCar_MouseUp);
            // 
            // rdoJF
            // 
            this.rdoJF.AutoSize = true;
            this.rdoJF.ForeColor = System.Drawing.Color.DarkGreen;
            this.rdoJF.Location = new System.Drawing.Point(216, 86);
            this.rdoJF.Name = "rdoJF";
            this.rdoJF.Size = new System.Drawing.Size(71, 16);
            this.rdoJF.TabIndex = 46;
            this.rdoJF.Text = "卡积分：";
            this.rdoJF.UseVisualStyleBackColor = true;
            // 
            // rdoCC
            // 
            this.rdoCC.AutoSize = true;
            this.rdoCC.Checked = true;
            this.rdoCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.rdoCC.Location = new System.Drawing.Point(39, 86);
            this.rdoCC.Name = "rdoCC";
            this.rdoCC.Size = new System.Drawing.Size(71, 16);
            this.rdoCC.TabIndex = 45;
            this.rdoCC.TabStop = true;
            this.rdoCC.Text = "卡余额：";
            this.rdoCC.UseVisualStyleBackColor = true;
            // 
            // btnOKCC
            // 
            this.btnOKCC.BackColor = System.Drawing.Color.Transparent;
            this.btnOKCC.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOKCC.BackgroundImage")));
            this.btnOKCC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOKCC.FlatAppearance.BorderSize = 0;
            this.btnOKCC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOKCC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOKCC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKCC.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOKCC.ForeColor = System.Drawing.Color.White;
            this.btnOKCC.Location = new System.Drawing.Point(278, 180);
            this.btnOKCC.Name = "btnOKCC";
            this.btnOKCC.Size = new System.Drawing.Size(109, 38);
            this.btnOKCC.TabIndex = 43;
            this.btnOKCC.Text = "确  定";
            this.btnOKCC.UseVisualStyleBackColor = true;
            this.btnOKCC.Click += new System.EventHandler(this.btnOKCC_Click);
            // 
            // lbMsgCC
            // 
            this.lbMsgCC.AllowDrop = true;
            this.lbMsgCC.AutoSize = true;
            this.lbMsgCC.Font = new System.Drawing.Font("宋体", 11F);
            this.lbMsgCC.ForeColor = System.Drawing.Color.Red;
            this.lbMsgCC.Location = new System.Drawing.Point(9, 192);
            this.lbMsgCC.Name = "lbMsgCC";
            this.lbMsgCC.Size = new System.Drawing.Size(52, 15);
            this.lbMsgCC.TabIndex = 44;
            this.lbMsgCC.Text = "李华";
            // 
            // txtZFCC
            // 
            this.txtZFCC.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtZFCC.ForeColor = System.Drawing.Color.Black;
            this.txtZFCC.Location = new System.Drawing.Point(276, 126);
            this.txtZFCC.Name = "txtZFCC";
            this.txtZFCC.Size = new System.Drawing.Size(111, 34);
            this.txtZFCC.TabIndex = 42;
            this.txtZFCC.Text = "32232";
            this.txtZFCC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZFCC_KeyPress);
            this.txtZFCC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // lbZFCC
            // 
            this.lbZFCC.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZFCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbZFCC.Location = new System.Drawing.Point(185, 132);
            this.lbZFCC.Name = "lbZFCC";
            this.lbZFCC.Size = new System.Drawing.Size(102, 23);
            this.lbZFCC.TabIndex = 41;
            this.lbZFCC.Text = "支付金额：";
            this.lbZFCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label3.Location = new System.Drawing.Point(3, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(397, 1);
            this.label3.TabIndex = 40;
            // 
            // txtYSCC
            // 
            this.txtYSCC.AutoSize = true;
            this.txtYSCC.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtYSCC.ForeColor = System.Drawing.Color.Red;
            this.txtYSCC.Location = new System.Drawing.Point(87, 128);
            this.txtYSCC.Name = "txtYSCC";
            this.txtYSCC.Size = new System.Drawing.Size(70, 27);
            this.txtYSCC.TabIndex = 39;
            this.txtYSCC.Text = "300.0";
            // 
            // lbYSCC
            // 
            this.lbYSCC.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYSCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbYSCC.Location = new System.Drawing.Point(2, 132);
            this.lbYSCC.Name = "lbYSCC";
            this.lbYSCC.Size = new System.Drawing.Size(102, 23);
            this.lbYSCC.TabIndex = 38;
            this.lbYSCC.Text = "应收金额：";
            this.lbYSCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPointCC
            // 
            this.txtPointCC.AllowDrop = true;
            this.txtPointCC.AutoSize = true;
            this.txtPointCC.ForeColor = System.Drawing.Color.Red;
            this.txtPointCC.Location = new System.Drawing.Point(289, 89);
            this.txtPointCC.Name = "txtPointCC";
            this.txtPointCC.Size = new System.Drawing.Size(29, 12);
            this.txtPointCC.TabIndex = 37;
            this.txtPointCC.Text = "33.0";
            // 
            // txtMoneyCC
            // 
            this.txtMoneyCC.AllowDrop = true;
            this.txtMoneyCC.AutoSize = true;
            this.txtMoneyCC.ForeColor = System.Drawing.Color.Red;
            this.txtMoneyCC.Location = new System.Drawing.Point(112, 88);
            this.txtMoneyCC.Name = "txtMoneyCC";
            this.txtMoneyCC.Size = new System.Drawing.Size(29, 12);
            this.txtMoneyCC.TabIndex = 35;
            this.txtMoneyCC.Text = "33.0";
            // 
            // txtTypeCC
            // 
            this.txtTypeCC.AllowDrop = true;
            this.txtTypeCC.AutoSize = true;
            this.txtTypeCC.ForeColor = System.Drawing.Color.Red;
            this.txtTypeCC.Location = new System.Drawing.Point(274, 57);
            this.txtTypeCC.Name = "txtTypeCC";
            this.txtTypeCC.Size = new System.Drawing.Size(41, 12);
            this.txtTypeCC.TabIndex = 33;
            this.txtTypeCC.Text = "存储卡";
            // 
            // lbTypeCC
            // 
            this.lbTypeCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbTypeCC.Location = new System.Drawing.Point(211, 55);
            this.lbTypeCC.Name = "lbTypeCC";
            this.lbTypeCC.Size = new System.Drawing.Size(60, 18);
            this.lbTypeCC.TabIndex = 32;
            this.lbTypeCC.Text = "卡类型：";
            this.lbTypeCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNameCC
            // 
            this.txtNameCC.AllowDrop = true;
            this.txtNameCC.AutoSize = true;
            this.txtNameCC.ForeColor = System.Drawing.Color.Red;
            this.txtNameCC.Location = new System.Drawing.Point(89, 55);
            this.txtNameCC.Name = "txtNameCC";
            this.txtNameCC.Size = new System.Drawing.Size(41, 12);
            this.txtNameCC.TabIndex = 31;
            this.txtNameCC.Text = "李华";
            // 
            // lbNameCC
            // 
            this.lbNameCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbNameCC.Location = new System.Drawing.Point(26, 54);
            this.lbNameCC.Name = "lbNameCC";
            this.lbNameCC.Size = new System.Drawing.Size(60, 18);
            this.lbNameCC.TabIndex = 30;
            this.lbNameCC.Text = "姓名：";
            this.lbNameCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPWCC
            // 
            this.txtPWCC.Location = new System.Drawing.Point(248, 10);
            this.txtPWCC.Name = "txtPWCC";
            this.txtPWCC.PasswordChar = '*';
            this.txtPWCC.Size = new System.Drawing.Size(83, 21);
            this.txtPWCC.TabIndex = 29;
            this.txtPWCC.Text = "000000";
            this.txtPWCC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPWCC_KeyPress);
            this.txtPWCC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // lbPW
            // 
            this.lbPW.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPW.Location = new System.Drawing.Point(186, 13);
            this.lbPW.Name = "lbPW";
            this.lbPW.Size = new System.Drawing.Size(59, 18);
            this.lbPW.TabIndex = 28;
            this.lbPW.Text = "密码";
            this.lbPW.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCardCC
            // 
            this.txtCardCC.Location = new System.Drawing.Point(66, 10);
            this.txtCardCC.Name = "txtCardCC";
            this.txtCardCC.Size = new System.Drawing.Size(116, 21);
            this.txtCardCC.TabIndex = 27;
            this.txtCardCC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCardCC_KeyPress);
            this.txtCardCC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // btnCC
            // 
            this.btnCC.BackgroundImage = ((System.Drawing.Image)(global::TortaVo.Properties.Resources.btnMin1));
            this.btnCC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCC.FlatAppearance.BorderSize = 0;
            this.btnCC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.btnCC.Location = new System.Drawing.Point(337, 6);
            this.btnCC.Name = "btnCC";
            this.btnCC.Size = new System.Drawing.Size(50, 30);
            this.btnCC.TabIndex = 24;
            this.btnCC.Text = "查询";
            this.btnCC.UseVisualStyleBackColor = true;
            this.btnCC.Click += new System.EventHandler(this.btnCC_Click);
            // 
            // lbCardNum
            // 
            this.lbCardNum.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbCardNum.Location = new System.Drawing.Point(9, 13);
            this.lbCardNum.Name = "lbCardNum";
            this.lbCardNum.Size = new System.Drawing.Size(60, 18);
            this.lbCardNum.TabIndex = 1;
            this.lbCardNum.Text = "手机/卡号";
            this.lbCardNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtKaquan
            // 
            this.txtKaquan.Enabled = false;
            this.txtKaquan.Font = new System.Drawing.Font("Arial Black", 11F, System.Drawing.FontStyle.Bold);
            this.txtKaquan.ForeColor = System.Drawing.Color.Black;
            this.txtKaquan.Name = "txtKaquan";
            this.txtKaquan.Size = new System.Drawing.Size(280, 28);
            this.txtKaquan.TabIndex = 193;
            this.txtKaquan.Location = new System.Drawing.Point(114, 269);
            this.txtKaquan.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtKaquan_MouseDown);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.DarkGreen;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 23);
            this.label1.TabIndex = 117;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label1.Location = new System.Drawing.Point(4, 274);
            this.label1.Text = "电子卡券：";
            // 
            // pnlGZ
            // 
            this.pnlGZ.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlGZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlGZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGZ.Controls.Add(this.listGZ);
            this.pnlGZ.Controls.Add(this.txtCompanyGZ);
            this.pnlGZ.Controls.Add(this.btnOKGZ);
            this.pnlGZ.Controls.Add(this.lbMsgGZ);
            this.pnlGZ.Controls.Add(this.txtZFGZ);
            this.pnlGZ.Controls.Add(this.lbZFGZ);
            this.pnlGZ.Controls.Add(this.label4);
            this.pnlGZ.Controls.Add(this.txtYSGZ);
            this.pnlGZ.Controls.Add(this.lbYSGZ);
            this.pnlGZ.Controls.Add(this.txtMoneyGZ);
            this.pnlGZ.Controls.Add(this.lbMoneyGZ);
            this.pnlGZ.Controls.Add(this.txtMaxGZ);
            this.pnlGZ.Controls.Add(this.lbMaxGZ);
            this.pnlGZ.Controls.Add(this.txtTelGZ);
            this.pnlGZ.Controls.Add(this.lbTelGZ);
            this.pnlGZ.Controls.Add(this.txtNameGZ);
            this.pnlGZ.Controls.Add(this.lbNameGZ);
            this.pnlGZ.Controls.Add(this.lbCompanyGZ);
            this.pnlGZ.Location = new System.Drawing.Point(193, 131);
            this.pnlGZ.Name = "pnlGZ";
            this.pnlGZ.Size = new System.Drawing.Size(405, 232);
            this.pnlGZ.TabIndex = 105;
            this.pnlGZ.Visible = false;
            this.pnlGZ.Click += new System.EventHandler(this.pnlGZ_Click);
            // 
            // listGZ
            // 
            this.listGZ.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listGZ.FormattingEnabled = true;
            this.listGZ.ItemHeight = 14;
            this.listGZ.Location = new System.Drawing.Point(95, 36);
            this.listGZ.Name = "listGZ";
            this.listGZ.Size = new System.Drawing.Size(295, 172);
            this.listGZ.TabIndex = 46;
            this.listGZ.Visible = false;
            this.listGZ.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listGZ_MouseClick);
            this.listGZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listGZ_KeyDown);
            // 
            // txtCompanyGZ
            // 
            this.txtCompanyGZ.Font = new System.Drawing.Font("宋体", 12F);
            this.txtCompanyGZ.Location = new System.Drawing.Point(95, 10);
            this.txtCompanyGZ.Name = "txtCompanyGZ";
            this.txtCompanyGZ.Size = new System.Drawing.Size(295, 26);
            this.txtCompanyGZ.TabIndex = 45;
            this.txtCompanyGZ.TextChanged += new System.EventHandler(this.txtCompanyGZ_TextChanged);
            this.txtCompanyGZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCompanyGZ_KeyDown);
            this.txtCompanyGZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // btnOKGZ
            // 
            this.btnOKGZ.BackColor = System.Drawing.Color.Transparent;
            this.btnOKGZ.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOKGZ.BackgroundImage")));
            this.btnOKGZ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOKGZ.FlatAppearance.BorderSize = 0;
            this.btnOKGZ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOKGZ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOKGZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKGZ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOKGZ.ForeColor = System.Drawing.Color.White;
            this.btnOKGZ.Location = new System.Drawing.Point(278, 180);
            this.btnOKGZ.Name = "btnOKGZ";
            this.btnOKGZ.Size = new System.Drawing.Size(109, 38);
            this.btnOKGZ.TabIndex = 43;
            this.btnOKGZ.Text = "确  定";
            this.btnOKGZ.UseVisualStyleBackColor = true;
            this.btnOKGZ.Click += new System.EventHandler(this.btnOKGZ_Click);
            // 
            // lbMsgGZ
            // 
            this.lbMsgGZ.AllowDrop = true;
            this.lbMsgGZ.AutoSize = true;
            this.lbMsgGZ.Font = new System.Drawing.Font("宋体", 11F);
            this.lbMsgGZ.ForeColor = System.Drawing.Color.Red;
            this.lbMsgGZ.Location = new System.Drawing.Point(9, 192);
            this.lbMsgGZ.Name = "lbMsgGZ";
            this.lbMsgGZ.Size = new System.Drawing.Size(52, 15);
            this.lbMsgGZ.TabIndex = 44;
            this.lbMsgGZ.Text = "李华";
            // 
            // txtZFGZ
            // 
            this.txtZFGZ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtZFGZ.ForeColor = System.Drawing.Color.Black;
            this.txtZFGZ.Location = new System.Drawing.Point(276, 126);
            this.txtZFGZ.Name = "txtZFGZ";
            this.txtZFGZ.Size = new System.Drawing.Size(111, 34);
            this.txtZFGZ.TabIndex = 42;
            this.txtZFGZ.Text = "32232";
            this.txtZFGZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZFGZ_KeyPress);
            this.txtZFGZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtZFGZ_MouseDown);
            // 
            // lbZFGZ
            // 
            this.lbZFGZ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZFGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbZFGZ.Location = new System.Drawing.Point(185, 132);
            this.lbZFGZ.Name = "lbZFGZ";
            this.lbZFGZ.Size = new System.Drawing.Size(102, 23);
            this.lbZFGZ.TabIndex = 41;
            this.lbZFGZ.Text = "挂账金额：";
            this.lbZFGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label4.Location = new System.Drawing.Point(3, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(397, 1);
            this.label4.TabIndex = 40;
            // 
            // txtYSGZ
            // 
            this.txtYSGZ.AutoSize = true;
            this.txtYSGZ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtYSGZ.ForeColor = System.Drawing.Color.Red;
            this.txtYSGZ.Location = new System.Drawing.Point(87, 128);
            this.txtYSGZ.Name = "txtYSGZ";
            this.txtYSGZ.Size = new System.Drawing.Size(70, 27);
            this.txtYSGZ.TabIndex = 39;
            this.txtYSGZ.Text = "300.0";
            // 
            // lbYSGZ
            // 
            this.lbYSGZ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYSGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbYSGZ.Location = new System.Drawing.Point(2, 132);
            this.lbYSGZ.Name = "lbYSGZ";
            this.lbYSGZ.Size = new System.Drawing.Size(102, 23);
            this.lbYSGZ.TabIndex = 38;
            this.lbYSGZ.Text = "应收金额：";
            this.lbYSGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMoneyGZ
            // 
            this.txtMoneyGZ.AllowDrop = true;
            this.txtMoneyGZ.AutoSize = true;
            this.txtMoneyGZ.ForeColor = System.Drawing.Color.Red;
            this.txtMoneyGZ.Location = new System.Drawing.Point(276, 89);
            this.txtMoneyGZ.Name = "txtMoneyGZ";
            this.txtMoneyGZ.Size = new System.Drawing.Size(29, 12);
            this.txtMoneyGZ.TabIndex = 37;
            this.txtMoneyGZ.Text = "33.0";
            // 
            // lbMoneyGZ
            // 
            this.lbMoneyGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbMoneyGZ.Location = new System.Drawing.Point(188, 87);
            this.lbMoneyGZ.Name = "lbMoneyGZ";
            this.lbMoneyGZ.Size = new System.Drawing.Size(85, 18);
            this.lbMoneyGZ.TabIndex = 36;
            this.lbMoneyGZ.Text = "已挂账金额：";
            this.lbMoneyGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxGZ
            // 
            this.txtMaxGZ.AllowDrop = true;
            this.txtMaxGZ.AutoSize = true;
            this.txtMaxGZ.ForeColor = System.Drawing.Color.Red;
            this.txtMaxGZ.Location = new System.Drawing.Point(98, 88);
            this.txtMaxGZ.Name = "txtMaxGZ";
            this.txtMaxGZ.Size = new System.Drawing.Size(29, 12);
            this.txtMaxGZ.TabIndex = 35;
            this.txtMaxGZ.Text = "33.0";
            // 
            // lbMaxGZ
            // 
            this.lbMaxGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbMaxGZ.Location = new System.Drawing.Point(5, 86);
            this.lbMaxGZ.Name = "lbMaxGZ";
            this.lbMaxGZ.Size = new System.Drawing.Size(90, 18);
            this.lbMaxGZ.TabIndex = 34;
            this.lbMaxGZ.Text = "最大挂账金额：";
            this.lbMaxGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTelGZ
            // 
            this.txtTelGZ.AllowDrop = true;
            this.txtTelGZ.AutoSize = true;
            this.txtTelGZ.ForeColor = System.Drawing.Color.Red;
            this.txtTelGZ.Location = new System.Drawing.Point(276, 57);
            this.txtTelGZ.Name = "txtTelGZ";
            this.txtTelGZ.Size = new System.Drawing.Size(41, 12);
            this.txtTelGZ.TabIndex = 33;
            this.txtTelGZ.Text = "存储卡";
            // 
            // lbTelGZ
            // 
            this.lbTelGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbTelGZ.Location = new System.Drawing.Point(213, 55);
            this.lbTelGZ.Name = "lbTelGZ";
            this.lbTelGZ.Size = new System.Drawing.Size(60, 18);
            this.lbTelGZ.TabIndex = 32;
            this.lbTelGZ.Text = "电话：";
            this.lbTelGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNameGZ
            // 
            this.txtNameGZ.AllowDrop = true;
            this.txtNameGZ.AutoSize = true;
            this.txtNameGZ.ForeColor = System.Drawing.Color.Red;
            this.txtNameGZ.Location = new System.Drawing.Point(97, 56);
            this.txtNameGZ.Name = "txtNameGZ";
            this.txtNameGZ.Size = new System.Drawing.Size(41, 12);
            this.txtNameGZ.TabIndex = 31;
            this.txtNameGZ.Text = "李华";
            // 
            // lbNameGZ
            // 
            this.lbNameGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbNameGZ.Location = new System.Drawing.Point(34, 54);
            this.lbNameGZ.Name = "lbNameGZ";
            this.lbNameGZ.Size = new System.Drawing.Size(60, 18);
            this.lbNameGZ.TabIndex = 30;
            this.lbNameGZ.Text = "联系人：";
            this.lbNameGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbCompanyGZ
            // 
            this.lbCompanyGZ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbCompanyGZ.Location = new System.Drawing.Point(4, 13);
            this.lbCompanyGZ.Name = "lbCompanyGZ";
            this.lbCompanyGZ.Size = new System.Drawing.Size(91, 18);
            this.lbCompanyGZ.TabIndex = 1;
            this.lbCompanyGZ.Text = "单位名称/简码";
            this.lbCompanyGZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlSY
            // 
            this.pnlSY.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlSY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlSY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSY.Controls.Add(this.btnOKSY);
            this.pnlSY.Controls.Add(this.txtPriceSY);
            this.pnlSY.Controls.Add(this.lbPriceSY);
            this.pnlSY.Location = new System.Drawing.Point(239, 190);
            this.pnlSY.Name = "pnlSY";
            this.pnlSY.Size = new System.Drawing.Size(341, 57);
            this.pnlSY.TabIndex = 106;
            this.pnlSY.Visible = false;
            // 
            // btnOKSY
            // 
            this.btnOKSY.BackColor = System.Drawing.Color.Transparent;
            this.btnOKSY.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOKSY.BackgroundImage")));
            this.btnOKSY.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOKSY.FlatAppearance.BorderSize = 0;
            this.btnOKSY.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOKSY.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOKSY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKSY.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOKSY.ForeColor = System.Drawing.Color.White;
            this.btnOKSY.Location = new System.Drawing.Point(218, 8);
            this.btnOKSY.Name = "btnOKSY";
            this.btnOKSY.Size = new System.Drawing.Size(109, 38);
            this.btnOKSY.TabIndex = 43;
            this.btnOKSY.Text = "确  定";
            this.btnOKSY.UseVisualStyleBackColor = true;
            this.btnOKSY.Click += new System.EventHandler(this.btnOKSY_Click);
            // 
            // txtPriceSY
            // 
            this.txtPriceSY.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPriceSY.ForeColor = System.Drawing.Color.Black;
            this.txtPriceSY.Location = new System.Drawing.Point(100, 11);
            this.txtPriceSY.Name = "txtPriceSY";
            this.txtPriceSY.Size = new System.Drawing.Size(111, 34);
            this.txtPriceSY.TabIndex = 42;
            this.txtPriceSY.Text = "32232";
            this.txtPriceSY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPriceSY_KeyPress);
            this.txtPriceSY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // lbPriceSY
            // 
            this.lbPriceSY.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPriceSY.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPriceSY.Location = new System.Drawing.Point(9, 17);
            this.lbPriceSY.Name = "lbPriceSY";
            this.lbPriceSY.Size = new System.Drawing.Size(102, 23);
            this.lbPriceSY.TabIndex = 41;
            this.lbPriceSY.Text = "折后单价：";
            this.lbPriceSY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlDJ
            // 
            this.pnlDJ.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlDJ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlDJ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDJ.Controls.Add(this.txtMemoDJ);
            this.pnlDJ.Controls.Add(this.txtYSDJ);
            this.pnlDJ.Controls.Add(this.lbYSDJ);
            this.pnlDJ.Controls.Add(this.btnOKDJ);
            this.pnlDJ.Controls.Add(this.txtDJ);
            this.pnlDJ.Controls.Add(this.lbDJ);
            this.pnlDJ.Location = new System.Drawing.Point(196, 120);
            this.pnlDJ.Name = "pnlDJ";
            this.pnlDJ.TabIndex = 107;
            this.pnlDJ.Visible = false;
            this.pnlDJ.Controls.Add(this.txtType);
            this.pnlDJ.Controls.Add(this.lbType);
            this.pnlDJ.Controls.Add(this.xjDJ);
            this.pnlDJ.Controls.Add(this.lbXJ);
            this.pnlDJ.Controls.Add(this.txtKaquan);
            this.pnlDJ.Controls.Add(this.label1);
            this.pnlDJ.Controls.Add(this.label5);
            this.pnlDJ.Controls.Add(this.btnOKFH);
            this.pnlDJ.Size = new System.Drawing.Size(405, 330);
            // 
            // txtMemoDJ
            // 
            this.txtMemoDJ.Location = new System.Drawing.Point(43, 53);
            this.txtMemoDJ.Multiline = true;
            this.txtMemoDJ.Name = "txtMemoDJ";
            this.txtMemoDJ.Size = new System.Drawing.Size(351, 114);
            this.txtMemoDJ.TabIndex = 47;
            this.txtMemoDJ.Text = "结账抹零";
            this.txtMemoDJ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMemoDJ_KeyPress);
            this.txtMemoDJ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // txtYSDJ
            // 
            this.txtYSDJ.AutoSize = true;
            this.txtYSDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtYSDJ.ForeColor = System.Drawing.Color.Red;
            this.txtYSDJ.Location = new System.Drawing.Point(89, 11);
            this.txtYSDJ.Name = "txtYSDJ";
            this.txtYSDJ.Size = new System.Drawing.Size(70, 27);
            this.txtYSDJ.TabIndex = 46;
            this.txtYSDJ.Text = "300.0";
            // 
            // lbYSDJ
            // 
            this.lbYSDJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYSDJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbYSDJ.Location = new System.Drawing.Point(4, 15);
            this.lbYSDJ.Name = "lbYSDJ";
            this.lbYSDJ.Size = new System.Drawing.Size(102, 23);
            this.lbYSDJ.TabIndex = 45;
            this.lbYSDJ.Text = "应收金额：";
            this.lbYSDJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOKDJ
            // 
            this.btnOKDJ.BackColor = System.Drawing.Color.Transparent;
            this.btnOKDJ.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOKDJ.BackgroundImage")));
            this.btnOKDJ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOKDJ.FlatAppearance.BorderSize = 0;
            this.btnOKDJ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOKDJ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOKDJ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKDJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOKDJ.ForeColor = System.Drawing.Color.White;
            this.btnOKDJ.Location = new System.Drawing.Point(278, 180);
            this.btnOKDJ.Name = "btnOKDJ";
            this.btnOKDJ.Size = new System.Drawing.Size(109, 38);
            this.btnOKDJ.TabIndex = 43;
            this.btnOKDJ.Text = "确  定";
            this.btnOKDJ.UseVisualStyleBackColor = true;
            this.btnOKDJ.Click += new System.EventHandler(this.btnOKDJ_Click);
            // 
            // txtDJ
            // 
            this.txtDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDJ.ForeColor = System.Drawing.Color.Black;
            this.txtDJ.Location = new System.Drawing.Point(283, 6);
            this.txtDJ.Name = "txtDJ";
            this.txtDJ.Size = new System.Drawing.Size(111, 34);
            this.txtDJ.TabIndex = 42;
            this.txtDJ.Text = "32232";
            this.txtDJ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDJ_KeyPress);
            this.txtDJ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtDJ_MouseDown);
            // 
            // lbDJ
            // 
            this.lbDJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbDJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbDJ.Location = new System.Drawing.Point(192, 15);
            this.lbDJ.Name = "lbDJ";
            this.lbDJ.Size = new System.Drawing.Size(102, 23);
            this.lbDJ.TabIndex = 41;
            this.lbDJ.Text = "支付金额：";
            this.lbDJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 108;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.Location = new System.Drawing.Point(8, 362);
            this.btnClose.Size = new System.Drawing.Size(76, 43);
            this.btnClose.Text = "返 回";
            // 
            // pnlWX
            // 
            this.pnlWX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlWX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlWX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlWX.Controls.Add(this.btnBarCD);
            this.pnlWX.Controls.Add(this.btnQRPrint);
            this.pnlWX.Controls.Add(this.WxImg);
            this.pnlWX.Controls.Add(this.WXQX);
            this.pnlWX.Controls.Add(this.WXOK);
            this.pnlWX.Controls.Add(this.WXZF);
            this.pnlWX.Controls.Add(this.label2);
            this.pnlWX.Controls.Add(this.WXMSG);
            this.pnlWX.Controls.Add(this.txtTM);
            this.pnlWX.Controls.Add(this.lbPayTitle);
            this.pnlWX.Controls.Add(this.WXYS);
            this.pnlWX.Controls.Add(this.label7);
            this.pnlWX.Location = new System.Drawing.Point(132, 101);
            this.pnlWX.Name = "pnlWX";
            this.pnlWX.Size = new System.Drawing.Size(515, 325);
            this.pnlWX.TabIndex = 109;
            this.pnlWX.Visible = false;
            this.pnlWX.Controls.Add(this.btnPayFH);
            // 
            // btnBarCD
            // 
            this.btnBarCD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnBarCD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnBarCD.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnBarCD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBarCD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBarCD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBarCD.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBarCD.ForeColor = System.Drawing.Color.Red;
            this.btnBarCD.Location = new System.Drawing.Point(154, 24);
            this.btnBarCD.Name = "btnBarCD";
            this.btnBarCD.Size = new System.Drawing.Size(33, 33);
            this.btnBarCD.TabIndex = 54;
            this.btnBarCD.Text = "╳";
            this.btnBarCD.UseVisualStyleBackColor = false;
            this.btnBarCD.Visible = false;
            // 
            // btnQRPrint
            // 
            this.btnQRPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnQRPrint.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnQRPrint.BackgroundImage")));
            this.btnQRPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnQRPrint.FlatAppearance.BorderSize = 0;
            this.btnQRPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnQRPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnQRPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQRPrint.Font = new System.Drawing.Font("宋体", 9F);
            this.btnQRPrint.ForeColor = System.Drawing.Color.White;
            this.btnQRPrint.Location = new System.Drawing.Point(108, 259);
            this.btnQRPrint.Name = "btnQRPrint";
            this.btnQRPrint.Size = new System.Drawing.Size(90, 38);
            this.btnQRPrint.TabIndex = 61;
            this.btnQRPrint.Text = "打印支付码";
            this.btnQRPrint.UseVisualStyleBackColor = true;
            this.btnQRPrint.Visible = false;
            this.btnQRPrint.Click += new System.EventHandler(this.btnQRPrint_Click);
            // 
            // WxImg
            // 
            this.WxImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.WxImg.Image = global::TortaVo.Properties.Resources.NoPay;
            this.WxImg.Location = new System.Drawing.Point(206, 12);
            this.WxImg.Name = "WxImg";
            this.WxImg.Size = new System.Drawing.Size(300, 301);
            this.WxImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.WxImg.TabIndex = 44;
            this.WxImg.TabStop = false;
            // 
            // WXQX
            // 
            this.WXQX.BackColor = System.Drawing.Color.Transparent;
            this.WXQX.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("WXQX.BackgroundImage")));
            this.WXQX.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.WXQX.FlatAppearance.BorderSize = 0;
            this.WXQX.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.WXQX.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.WXQX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WXQX.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.WXQX.ForeColor = System.Drawing.Color.White;
            this.WXQX.Location = new System.Drawing.Point(264, 155);
            this.WXQX.Name = "WXQX";
            this.WXQX.Size = new System.Drawing.Size(90, 38);
            this.WXQX.TabIndex = 59;
            this.WXQX.Text = "取  消";
            this.WXQX.UseVisualStyleBackColor = true;
            this.WXQX.Click += new System.EventHandler(this.WXQX_Click);
            // 
            // WXOK
            // 
            this.WXOK.BackColor = System.Drawing.Color.Transparent;
            this.WXOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("WXOK.BackgroundImage")));
            this.WXOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.WXOK.FlatAppearance.BorderSize = 0;
            this.WXOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.WXOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.WXOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WXOK.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.WXOK.ForeColor = System.Drawing.Color.White;
            this.WXOK.Location = new System.Drawing.Point(397, 156);
            this.WXOK.Name = "WXOK";
            this.WXOK.Size = new System.Drawing.Size(90, 38);
            this.WXOK.TabIndex = 43;
            this.WXOK.Text = "确  定";
            this.WXOK.UseVisualStyleBackColor = true;
            this.WXOK.Click += new System.EventHandler(this.WXOK_Click);
            // 
            // WXZF
            // 
            this.WXZF.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold);
            this.WXZF.ForeColor = System.Drawing.Color.Black;
            this.WXZF.Location = new System.Drawing.Point(96, 153);
            this.WXZF.Name = "WXZF";
            this.WXZF.Size = new System.Drawing.Size(98, 41);
            this.WXZF.TabIndex = 57;
            this.WXZF.Text = "32232";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.DarkGreen;
            this.label2.Location = new System.Drawing.Point(5, 162);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 23);
            this.label2.TabIndex = 56;
            this.label2.Text = "实收金额：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // WXMSG
            // 
            this.WXMSG.AutoSize = true;
            this.WXMSG.Font = new System.Drawing.Font("宋体", 12F);
            this.WXMSG.ForeColor = System.Drawing.Color.Red;
            this.WXMSG.Location = new System.Drawing.Point(21, 421);
            this.WXMSG.Name = "WXMSG";
            this.WXMSG.Size = new System.Drawing.Size(0, 16);
            this.WXMSG.TabIndex = 52;
            this.WXMSG.Visible = false;
            // 
            // txtTM
            // 
            this.txtTM.Location = new System.Drawing.Point(399, 162);
            this.txtTM.Name = "txtTM";
            this.txtTM.Size = new System.Drawing.Size(11, 21);
            this.txtTM.TabIndex = 51;
            // 
            // lbPayTitle
            // 
            this.lbPayTitle.AutoSize = true;
            this.lbPayTitle.Font = new System.Drawing.Font("隶书", 21F, System.Drawing.FontStyle.Bold);
            this.lbPayTitle.Location = new System.Drawing.Point(11, 35);
            this.lbPayTitle.Name = "lbPayTitle";
            this.lbPayTitle.Size = new System.Drawing.Size(128, 28);
            this.lbPayTitle.TabIndex = 46;
            this.lbPayTitle.Text = "微信支付";
            // 
            // WXYS
            // 
            this.WXYS.AutoSize = true;
            this.WXYS.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold);
            this.WXYS.ForeColor = System.Drawing.Color.Red;
            this.WXYS.Location = new System.Drawing.Point(91, 85);
            this.WXYS.Name = "WXYS";
            this.WXYS.Size = new System.Drawing.Size(103, 33);
            this.WXYS.TabIndex = 39;
            this.WXYS.Text = "5300.0";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.DarkGreen;
            this.label7.Location = new System.Drawing.Point(5, 91);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(102, 23);
            this.label7.TabIndex = 38;
            this.label7.Text = "应收金额：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlNumKey
            // 
            this.pnlNumKey.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlNumKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlNumKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNumKey.Controls.Add(this.button1);
            this.pnlNumKey.Controls.Add(this.button41);
            this.pnlNumKey.Controls.Add(this.button42);
            this.pnlNumKey.Controls.Add(this.button44);
            this.pnlNumKey.Controls.Add(this.button45);
            this.pnlNumKey.Controls.Add(this.button46);
            this.pnlNumKey.Controls.Add(this.button47);
            this.pnlNumKey.Controls.Add(this.button48);
            this.pnlNumKey.Controls.Add(this.button49);
            this.pnlNumKey.Controls.Add(this.button50);
            this.pnlNumKey.Controls.Add(this.button51);
            this.pnlNumKey.Controls.Add(this.button52);
            this.pnlNumKey.Controls.Add(this.button53);
            this.pnlNumKey.Controls.Add(this.button54);
            this.pnlNumKey.Location = new System.Drawing.Point(14, 111);
            this.pnlNumKey.Name = "pnlNumKey";
            this.pnlNumKey.Size = new System.Drawing.Size(453, 253);
            this.pnlNumKey.TabIndex = 200;
            this.pnlNumKey.Visible = false;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("宋体", 20F);
            this.button1.Location = new System.Drawing.Point(269, 90);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 75);
            this.button1.TabIndex = 70;
            this.button1.Text = ".";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btn_Click);
            // 
            // button41
            // 
            this.button41.Location = new System.Drawing.Point(183, 9);
            this.button41.Name = "button41";
            this.button41.Size = new System.Drawing.Size(80, 75);
            this.button41.TabIndex = 62;
            this.button41.Text = "3";
            this.button41.UseVisualStyleBackColor = true;
            this.button41.Click += new System.EventHandler(this.btn_Click);
            // 
            // button42
            // 
            this.button42.Location = new System.Drawing.Point(355, 171);
            this.button42.Name = "button42";
            this.button42.Size = new System.Drawing.Size(80, 75);
            this.button42.TabIndex = 69;
            this.button42.Text = "关 闭";
            this.button42.UseVisualStyleBackColor = true;
            this.button42.Click += new System.EventHandler(this.button42_Click);
            // 
            // button44
            // 
            this.button44.Location = new System.Drawing.Point(269, 171);
            this.button44.Name = "button44";
            this.button44.Size = new System.Drawing.Size(80, 75);
            this.button44.TabIndex = 67;
            this.button44.Text = "0";
            this.button44.UseVisualStyleBackColor = true;
            this.button44.Click += new System.EventHandler(this.btn_Click);
            // 
            // button45
            // 
            this.button45.Location = new System.Drawing.Point(355, 88);
            this.button45.Name = "button45";
            this.button45.Size = new System.Drawing.Size(80, 75);
            this.button45.TabIndex = 66;
            this.button45.Text = "清 除";
            this.button45.UseVisualStyleBackColor = true;
            this.button45.Click += new System.EventHandler(this.button25_Click);
            // 
            // button46
            // 
            this.button46.Font = new System.Drawing.Font("宋体", 12F);
            this.button46.Location = new System.Drawing.Point(355, 7);
            this.button46.Name = "button46";
            this.button46.Size = new System.Drawing.Size(80, 75);
            this.button46.TabIndex = 65;
            this.button46.Text = "<-";
            this.button46.UseVisualStyleBackColor = true;
            this.button46.Click += new System.EventHandler(this.button28_Click);
            // 
            // button47
            // 
            this.button47.Location = new System.Drawing.Point(183, 171);
            this.button47.Name = "button47";
            this.button47.Size = new System.Drawing.Size(80, 75);
            this.button47.TabIndex = 64;
            this.button47.Text = "9";
            this.button47.UseVisualStyleBackColor = true;
            this.button47.Click += new System.EventHandler(this.btn_Click);
            // 
            // button48
            // 
            this.button48.Location = new System.Drawing.Point(183, 90);
            this.button48.Name = "button48";
            this.button48.Size = new System.Drawing.Size(80, 75);
            this.button48.TabIndex = 63;
            this.button48.Text = "6";
            this.button48.UseVisualStyleBackColor = true;
            this.button48.Click += new System.EventHandler(this.btn_Click);
            // 
            // button49
            // 
            this.button49.Location = new System.Drawing.Point(97, 171);
            this.button49.Name = "button49";
            this.button49.Size = new System.Drawing.Size(80, 75);
            this.button49.TabIndex = 61;
            this.button49.Text = "8";
            this.button49.UseVisualStyleBackColor = true;
            this.button49.Click += new System.EventHandler(this.btn_Click);
            // 
            // button50
            // 
            this.button50.Location = new System.Drawing.Point(97, 90);
            this.button50.Name = "button50";
            this.button50.Size = new System.Drawing.Size(80, 75);
            this.button50.TabIndex = 60;
            this.button50.Text = "5";
            this.button50.UseVisualStyleBackColor = true;
            this.button50.Click += new System.EventHandler(this.btn_Click);
            // 
            // button51
            // 
            this.button51.Location = new System.Drawing.Point(97, 9);
            this.button51.Name = "button51";
            this.button51.Size = new System.Drawing.Size(80, 75);
            this.button51.TabIndex = 59;
            this.button51.Text = "2";
            this.button51.UseVisualStyleBackColor = true;
            this.button51.Click += new System.EventHandler(this.btn_Click);
            // 
            // button52
            // 
            this.button52.Location = new System.Drawing.Point(11, 171);
            this.button52.Name = "button52";
            this.button52.Size = new System.Drawing.Size(80, 75);
            this.button52.TabIndex = 58;
            this.button52.Text = "7";
            this.button52.UseVisualStyleBackColor = true;
            this.button52.Click += new System.EventHandler(this.btn_Click);
            // 
            // button53
            // 
            this.button53.Location = new System.Drawing.Point(11, 90);
            this.button53.Name = "button53";
            this.button53.Size = new System.Drawing.Size(80, 75);
            this.button53.TabIndex = 57;
            this.button53.Text = "4";
            this.button53.UseVisualStyleBackColor = true;
            this.button53.Click += new System.EventHandler(this.btn_Click);
            // 
            // button54
            // 
            this.button54.Location = new System.Drawing.Point(11, 9);
            this.button54.Name = "button54";
            this.button54.Size = new System.Drawing.Size(80, 75);
            this.button54.TabIndex = 56;
            this.button54.Text = "1";
            this.button54.UseVisualStyleBackColor = true;
            this.button54.Click += new System.EventHandler(this.btn_Click);
            // 
            // lbType
            // 
            this.lbType.Location = new System.Drawing.Point(2, 57);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(42, 48);
            this.lbType.Text = "备注：";
            // 
            // txtType
            // 
            this.txtType.AutoScroll = true;
            this.txtType.Location = new System.Drawing.Point(43, 53);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(351, 114);
            this.txtType.TabIndex = 120;
            this.txtType.Visible = false;
            // 
            // lbXJ
            // 
            this.lbXJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbXJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbXJ.Location = new System.Drawing.Point(4, 232);
            this.lbXJ.Name = "lbXJ";
            this.lbXJ.Size = new System.Drawing.Size(102, 23);
            this.lbXJ.Text = "现金支付：";
            this.lbXJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // xjDJ
            // 
            this.xjDJ.AutoSize = true;
            this.xjDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xjDJ.ForeColor = System.Drawing.Color.Red;
            this.xjDJ.Location = new System.Drawing.Point(105, 228);
            this.xjDJ.Name = "xjDJ";
            this.xjDJ.Text = "0.0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(11, 306);
            this.label5.Name = "label5";
            // 
            // btnOKFH
            // 
            this.btnOKFH.Location = new System.Drawing.Point(160, 180);
            this.btnOKFH.Name = "btnOKFH";
            this.btnOKFH.Size = new System.Drawing.Size(109, 38);
            this.btnOKFH.TabIndex = 121;
            this.btnOKFH.Text = "返  回";
            this.btnOKFH.UseVisualStyleBackColor = true;
            this.btnOKFH.Click += new System.EventHandler(this.btnOKFH_Click);
            // 
            // btnPayFH
            // 
            this.btnPayFH.Location = new System.Drawing.Point(12, 259);
            this.btnPayFH.Name = "btnPayFH";
            this.btnPayFH.Size = new System.Drawing.Size(90, 38);
            this.btnPayFH.TabIndex = 50;
            this.btnPayFH.Text = "返  回";
            this.btnPayFH.UseVisualStyleBackColor = true;
            this.btnPayFH.Click += new System.EventHandler(this.btnPayFH_Click);
            // 
            // pnlItems
            // 
            this.pnlItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlItems.Controls.Add(this.pnlItem);
            this.pnlItems.Controls.Add(this.btnItemCancel);
            this.pnlItems.Location = new System.Drawing.Point(196, 100);
            this.pnlItems.Name = "pnlItems";
            this.pnlItems.Size = new System.Drawing.Size(420, 330);
            this.pnlItems.TabIndex = 201;
            this.pnlItems.Visible = false;
            // 
            // pnlItem
            // 
            this.pnlItem.AutoScroll = true;
            this.pnlItem.Location = new System.Drawing.Point(5, 5);
            this.pnlItem.Name = "pnlItem";
            this.pnlItem.Size = new System.Drawing.Size(408, 270);
            this.pnlItem.TabIndex = 0;
            // 
            // btnItemCancel
            // 
            this.btnItemCancel.Location = new System.Drawing.Point(304, 283);
            this.btnItemCancel.Name = "btnItemCancel";
            this.btnItemCancel.Size = new System.Drawing.Size(109, 38);
            this.btnItemCancel.TabIndex = 1;
            this.btnItemCancel.Text = "取  消";
            this.btnItemCancel.UseVisualStyleBackColor = true;
            this.btnItemCancel.Click += new System.EventHandler(this.btnItemCancel_Click);
            // 
            // CheckOutST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(816, 520);
            this.Controls.Add(this.pnlNumKey);
            this.Controls.Add(this.pnlItems);
            this.Controls.Add(this.pnlWX);
            this.Controls.Add(this.pnlCC);
            this.Controls.Add(this.pnlDJ);
            this.Controls.Add(this.pnlSY);
            this.Controls.Add(this.pnlGZ);
            this.Controls.Add(this.gvConsum);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.gpPanel2);
            this.Controls.Add(this.groupBox1);
            this.Name = "CheckOutST";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "宾客结帐";
            this.Load += new System.EventHandler(this.CheckOutST_Load);
            this.Activated += new System.EventHandler(this.CheckOutST_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CheckOutST_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CheckOutST_FormClosing);
            this.pnlNumKey.ResumeLayout(false);
            this.pnlNumKey.PerformLayout();
            this.pnlItems.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gpPanel2.ResumeLayout(false);
            this.gpPanel2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvConsum)).EndInit();
            this.pnlCC.ResumeLayout(false);
            this.pnlCC.PerformLayout();
            this.pnlGZ.ResumeLayout(false);
            this.pnlGZ.PerformLayout();
            this.pnlSY.ResumeLayout(false);
            this.pnlSY.PerformLayout();
            this.pnlDJ.ResumeLayout(false);
            this.pnlDJ.PerformLayout();
            this.pnlWX.ResumeLayout(false);
            this.pnlWX.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
