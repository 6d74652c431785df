/*
 * Runs the checkout screen for one table, whose id comes in through the constructor. On load it
 * reads the table's live record from the database and works out amount, minimum spend, service
 * fee, guest count and deposit, either for that table alone or summed over every table in its
 * merge group. It also loads the consumption lines into the grid and builds one button per
 * discount type and per charge unit. The user's chosen discount and payment target are kept in
 * cmbDisCount.Tag, payId and payTxt. A keyboard scanner hook is subscribed in the constructor and
 * started at the end of Load, and setKexian mirrors the bill onto an "AD" form on a second screen.
 */
using System;
using System.IO.Ports;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

using System.Drawing.Imaging;
using System.Web;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutST : BaseForm
    {
        /// <summary>
        /// Points at the input box currently marked as active with a light-yellow background; both
        /// Activated and Load set it to txtPriceF.
        /// </summary>
        private TextBox txt;
        private CustomerDisplay disliay;
        #region 变量
        private string id_ = "";                //包房编号
        /// <summary>
        /// Set to 1 while Load is filling the controls and reset to 0 only at the end of a Load
        /// that succeeds. An early return for an unknown table, or an exception, leaves it at 1.
        /// </summary>
        private int strFlag = 0;

        private GroupBox groupBox1;
        private Label txtInputID;
        private Label lbInputID;
        private Label txtPrice;
        private Label lbPrice;
        private Label txtTable;
        private Label lbTable;
        private Label txtPoint;
        private Label lbPoint;
        private Label txtName;
        private Label lbName;
        private TextBox txtDisCount;
        private Label lbCard;
        private Label lbDisCount;
        private GroupBox groupBox3;
        private Label lbPriceF;
        private Label txtPriceY;
        private Label lbPriceY;
        private Label txtSale;
        private Label lbSale;
        private Label txtService;
        private Label lbService;
        private Label txtMin;
        private Label lbMin;
        private Label txtPriceL;
        private Label lbPriceL;
        private NumTextBox txtPriceF;
        private GroupBox groupBox4;
        private CheckBox chkCard;
        private Label txtCard;
        private Label label25;
        private CheckBox chkSY;
        private CheckBox chkCoupon;
        private CheckBox chkGua;
        private DataGridView gvConsum;
        /// <summary>
        /// Copied from TBTableList.TableState during Load; the default "2" applies only if Load
        /// never reaches that step.
        /// </summary>
        private string tabState = "2";
        private TextBox txtMemo;
        private Label lbMemo;
        private int strGZ = 0;
        /// <summary>
        /// Starts as the table's own InputID and is replaced by the check-in's memos value only
        /// when the table state is "5".
        /// </summary>
        private string oInputID = "";
        private Label label37;
        private Label txtSy;
        private Label label31;
        private Label txtGua;
        private Label label27;
        private Label txtCoupon;
        private Label txtDeposit;
        private Label lbDeposit;
        private Panel pnlCC;
        private Label lbCardNum;
        private TextBox txtPWCC;
        private Label lbPW;
        private TextBox txtCardCC;
        private Label lbNameCC;
        private Label txtTypeCC;
        private Label lbTypeCC;
        private Label txtNameCC;
        private Label lbZFCC;
        private Label label3;
        private Label txtYSCC;
        private Label lbYSCC;
        private Label lbMsgCC;
        private NumTextBox txtZFCC;
        private Panel pnlGZ;
        private Label lbMsgGZ;
        private NumTextBox txtZFGZ;
        private Label lbZFGZ;
        private Label label4;
        private Label txtYSGZ;
        private Label lbYSGZ;
        private Label txtMoneyGZ;
        private Label lbMoneyGZ;
        private Label txtMaxGZ;
        private Label lbMaxGZ;
        private Label txtTelGZ;
        private Label lbTelGZ;
        private Label txtNameGZ;
        private Label lbNameGZ;
        private Label lbCompanyGZ;
        private TextBox txtCompanyGZ;
        private ListBox listGZ;
        private Panel pnlSY;
        private ImageButton btnOKSY;
        private NumTextBox txtPriceSY;
        private Label lbPriceSY;
        private string memPrice = "0.0";
        private decimal sswrL = 0;
        private Panel pnlNumKey;
        private string dzkq = "";
        private Label lbGuestCount;
        private Label txtGuestCount;
        private RadioButton rdoJF;
        private RadioButton rdoCC;
        private string payId = "";
        private string payTxt = "";
        private Label txtPointCC;
        private Label txtMoneyCC;
        private Button button1;
        private Button button41;
        private Button button42;
        private Button button44;
        private Button button45;
        private Button button46;
        private Button button47;
        private Button button48;
        private Button button49;
        private Button button50;
        private Button button51;
        private Button button52;
        private Button button53;
        private Button button54;
        private Panel pnlWX;
        private PictureBox WxImg;
        private NumTextBox WXZF;
        private Label label2;
        private Button btnBarCD;
        private Label WXMSG;
        private TextBox txtTM;
        private ScanerHook listener = new ScanerHook();

        private Label lbPayTitle;
        private Label WXYS;
        private Label label7;
        private System.Windows.Forms.Timer tmAdd;
        private CheckBox chkZanshi;
        private GpPanel gpPanel2;
        private Label cmbDisCount;
        private Panel pnlItems;
        private FlowLayoutPanel pnlItem;
        private Button btnItemCancel;
        private Panel pnlDJ;
        private FlowLayoutPanel txtType;
        private Label lbType;
        private Button btnOKFH;
        private Label xjDJ;
        private Label lbXJ;
        private Button btnOKDJ;
        private TextBox txtMemoDJ;
        private Label txtYSDJ;
        private Label lbYSDJ;
        private NumTextBox txtDJ;
        private Label lbDJ;
        private Label label5;
        private Button btnFind;
        private Button btnOK;
        private Button btnClose;
        private Button btnPrice;
        private Button btnWx;
        private Button btnMian;
        private Button btnAli;
        private Button btnPrint;
        private Button btnBack;
        private Button btnCC;
        private Button btnOKCC;
        private Button btnOKGZ;
        private DataGridViewTextBoxColumn BuyFlagName;
        private DataGridViewTextBoxColumn MenuName;
        private DataGridViewTextBoxColumn SPrice;
        private DataGridViewTextBoxColumn ZPrice;
        private DataGridViewTextBoxColumn Counts;
        private DataGridViewTextBoxColumn Price;
        private DataGridViewTextBoxColumn UnitName;
        private DataGridViewTextBoxColumn TableID;
        private DataGridViewTextBoxColumn InUser;
        private DataGridViewTextBoxColumn InTime;
        private DataGridViewTextBoxColumn MenuID;
        private DataGridViewTextBoxColumn ClassID;
        private DataGridViewTextBoxColumn IsDiscount;
        private DataGridViewTextBoxColumn BuyFlag;
        private DataGridViewTextBoxColumn CountFlag;
        private DataGridViewTextBoxColumn CPrice;
        private DataGridViewTextBoxColumn MPrice;
        private DataGridViewTextBoxColumn InputID;
        private DataGridViewTextBoxColumn OrderNo;
        private DataGridViewTextBoxColumn memPrices;
        private Point mouseDownPoint = Point.Empty;
        private Rectangle rect = Rectangle.Empty;
        private bool isDrag = false;//是否启动拖放的标志  
        private NumTextBox txtKaquan;
        private Button btnPayFH;
        private Button btnQRPrint;
        private Button WXOK;
        private Button WXQX;
        private Label label1;
        private IContainer components = null;
        #endregion
        #region 窗体初始化
        /// <summary>
        /// 窗体初始化
        /// </summary>
        public CheckOutST(string id)
        {
            // The designer controls must exist before the id and the scanner handler are wired up.
            // The id is used later as the TableID filter in Load's first query.
            InitializeComponent();
            //初始化所选择的结账包房编号
            id_ = id;

            // 使用钩子（类勾子，直接调用即可）
            listener.ScanerEvent += new ScanerHook.ScanerDelegate(Listener_ScanerEvent);
        }
        #endregion

        #region 窗体激活事件
        /// <summary>
        /// 窗体激活事件
        /// </summary>
        private void CheckOutST_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so txtPriceF takes focus again each time the form comes
            // back to the front.
            txtPriceF.Focus();

            // Selects the whole current text so that new typing replaces the value instead of
            // adding to it.
            txtPriceF.Select(0, txtPriceF.Text.Length);
            txt = txtPriceF;
            txt.BackColor = Color.LightYellow;
        }
        #endregion

        #region 窗体加载
        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void CheckOutST_Load(object sender, EventArgs e)
        {
            try
            {
                decimal J = 0;//存储消费总额
                decimal X = 0;//存储最低开台额
                decimal F = 0;//存储服务费总额
                int N = 0;//客人数
                // Marks that loading is in progress; see the strFlag field for when it is cleared.
                strFlag = 1;
                FomartControl();
                // One row per table: the live InputID and Amount, the minimum spend and service
                // rate from its table type, and the group, guest count and memos from its
                // check-in. Single quotes in the id are doubled so the value stays inside the SQL
                // string literal.
                strCom = @"SELECT InputID,Amount,
(SELECT BaseConsume FROM TBTableType WHERE TypeID=TableType) BaseConsume,
(SELECT Service FROM TBTableType WHERE TypeID=TableType) Service,
(SELECT GroupID FROM TBCheckIn WHERE InputID=TBTableList.InputID) GroupID,
(SELECT GuestCount FROM TBCheckIn WHERE InputID=TBTableList.InputID) GuestCount,
(SELECT memos FROM TBCheckIn WHERE InputID=TBTableList.InputID) oInputID,
TableState 
 FROM TBTableList WHERE TableID='" + id_.Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                // An unknown table id leaves the form open with OK, Find and Print disabled, and
                // skips all further loading.
                if (dt.Rows.Count == 0)
                {
                    btnOK.Enabled = false;
                    btnFind.Enabled = false;
                    btnPrint.Enabled = false;
                    return;
                }
                txtInputID.Text = dt.Rows[0]["InputId"].ToString().Trim();
                tabState = dt.Rows[0]["TableState"].ToString().Trim();

                // The InputID shown in txtInputID is always the table's own one; only oInputID
                // switches to the linked value for state "5".
                oInputID = txtInputID.Text;
                if (tabState == "5")//脱离房
                {
                    oInputID = dt.Rows[0]["oInputID"].ToString().Trim();
                }
                // The group id is kept in btnOK.Tag. An empty value means a single, unmerged
                // table, and the deposit step further down branches on this value.
                btnOK.Tag = dt.Rows[0]["GroupID"].ToString().Trim();


                if (dt.Rows[0]["GroupID"].ToString().Trim() == "")
                {
                    txtPrice.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
                    //营业数据显示
                    txtGuestCount.Text = dt.Rows[0]["GuestCount"].ToString().Trim();
                    txtMin.Text = Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                    // The service fee is charged on the larger of Amount and BaseConsume. For
                    // example, Amount 300, minimum 500 and rate 0.1 give 500 × 0.1 = 50.0, while
                    // Amount 800 gives 80.0. When the two are equal, both branches produce the
                    // same result.
                    if (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) > Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()))
                        txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                    else
                        txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                    // Loads consumption lines for this InputID in order-number order. Price and
                    // memPrices are unit price × count × CountFlag, ZPrice starts equal to SPrice,
                    // and the "*1.0" makes the results fractional numbers rather than integers.
                    strCom = @"SELECT  (SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + @" ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,
MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,SPrice*Counts*CountFlag*1.0 Price,MPrice*Counts*CountFlag*1.0  memPrices,
(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,
(SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID,
(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,
BuyTime InTime,
MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,
BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo
FROM TBConsumList WHERE InputID='" + txtInputID.Text.Trim().Replace("'", "''") + "' ORDER BY OrderNo";
                }
                else
                {
                    //合并房
                    chkZanshi.Visible = false;//合并状态下临时
                    // Collects every table whose check-in has TableState 2 and the same GroupID.
                    // The totals for the merged bill are then summed over these rows.
                    strCom = @"SELECT InputID,Amount,(SELECT BaseConsume FROM TBTableType WHERE TypeID=TableType) BaseConsume,(SELECT GuestCount FROM TBCheckIn WHERE InputID=TBTableList.InputID) GuestCount,(SELECT Service FROM TBTableType WHERE TypeID=TableType) Service FROM TBTableList WHERE TableID IN (SELECT TableID FROM TBCheckIn WHERE TableState=2 AND GroupID='" + dt.Rows[0]["GroupID"].ToString().Trim().Replace("'", "''") + "')";
                    DataTable dtTable = SqlHelper.ExecuteTables(strCom);
                    if (dtTable.Rows.Count > 0)
                    {
                        strCom = @"SELECT (SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + @" ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,
 MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,SPrice*Counts*CountFlag*1.0 Price,MPrice*Counts*CountFlag*1.0  memPrices,
(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,
(SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID,
(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,
BuyTime InTime,
MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,
BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo
FROM TBConsumList WHERE ";

                        // Accumulates the group totals: J for amount, X for minimum spend, N for
                        // guests and F for service fee. Each table's fee uses its own larger-of
                        // rule, so the sum can differ from applying one rate to the combined
                        // totals.
                        for (int i = 0; i < dtTable.Rows.Count; i++)
                        {
                            J += Convert.ToDecimal(dtTable.Rows[i]["Amount"].ToString());
                            X += Convert.ToDecimal(dtTable.Rows[i]["BaseConsume"].ToString());
                            N += Convert.ToInt32(dtTable.Rows[i]["GuestCount"].ToString());
                            if (Convert.ToDecimal(dtTable.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(dtTable.Rows[i]["BaseConsume"].ToString()))
                                F += Convert.ToDecimal(Convert.ToDecimal(dtTable.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(dtTable.Rows[i]["Service"].ToString()));
                            else
                                F += Convert.ToDecimal(Convert.ToDecimal(dtTable.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(dtTable.Rows[i]["Service"].ToString()));

                            // Adds one "InputID='…' OR " term per table, so the consumption query
                            // covers the InputIDs of every table in the group.
                            strCom += "InputID='" + dtTable.Rows[i]["InputID"].ToString().Replace("'", "''") + "' OR ";
                        }
                        // Removes the trailing "OR " left by the last term. With two tables A and
                        // B, the clause becomes "InputID='A' OR InputID='B' ", and ordering by
                        // InputID then keeps each table's lines together.
                        strCom = strCom.Substring(0, strCom.Length - 3) + " ORDER BY InputID,OrderNo";
                        txtPrice.Text = J.ToString("0.0");
                        txtService.Text = F.ToString("0.0");
                        txtMin.Text = X.ToString("0.0");
                        txtGuestCount.Text = N.ToString();
                    }
                    else
                    {
                        // If no table in the group is in state 2, the bill falls back to this
                        // table's own figures and consumption lines, computed the same way as in
                        // the single-table branch.
                        txtPrice.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
                        txtMin.Text = Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                        txtGuestCount.Text = dt.Rows[0]["GuestCount"].ToString();
                        if (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) > Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()))
                            txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                        else
                            txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                        strCom = @"SELECT (SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + @" ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName, MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,SPrice*Counts*CountFlag*1.0 Price,
(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,
(SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID,
(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + @" FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,
BuyTime InTime,
MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,
BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo
FROM TBConsumList WHERE InputID='" + txtInputID.Text.Trim().Replace("'", "''") + "' ORDER BY OrderNo";
                    }
                }
                // Whichever query was built above decides what the grid shows; the grid is bound
                // directly to the returned table.
                DataTable dtConsum = SqlHelper.ExecuteTables(strCom);
                gvConsum.DataSource = dtConsum;

                // Only discount types with UseYn=0 are offered.
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0";
                DataTable dtDiscount = SqlHelper.ExecuteTables(strCom);
                // A synthetic entry with DiscountID "0" is inserted at the top of the list, and
                // the same values are used as the fallback selection below.
                DataRow dr = dtDiscount.NewRow();
                dr["DiscountID"] = "0";
                dr["DiscountName"] = "普通消费";
                dr["IsDefault"] = "0";
                dtDiscount.Rows.InsertAt(dr, 0);

                // A second synthetic entry with DiscountID "10" is appended at the end of the
                // list.
                dr = dtDiscount.NewRow();
                dr["DiscountID"] = "10";
                dr["DiscountName"] = "按会员价打折";
                dr["IsDefault"] = "0";
                dtDiscount.Rows.Add(dr);




                // Both synthetic rows have IsDefault "0", so only a database row can become the
                // default. If several rows are marked, the first one in table order wins; with
                // none marked, the selection falls back to ID "0".
                DataRow[] drDC = dtDiscount.Select("IsDefault='1'");
                if (drDC.Length > 0)
                {
                    cmbDisCount.Tag = drDC[0]["DiscountID"].ToString();
                    cmbDisCount.Text = drDC[0]["DiscountName"].ToString();
                }
                else
                {
                    cmbDisCount.Tag = "0";
                    cmbDisCount.Text = "普通消费";
                }

                // Each button's Name holds the DiscountID, and btnItem_Click copies that Name into
                // cmbDisCount.Tag when the button is clicked.
                for (int i = 0; i < dtDiscount.Rows.Count; i++)
                {
                    Button btn = new System.Windows.Forms.Button();
                    btn.Name = dtDiscount.Rows[i]["DiscountID"].ToString();
                    btn.Text = dtDiscount.Rows[i]["DiscountName"].ToString();
                    btn.Tag = dtDiscount.Rows[i]["DiscountID"].ToString();
                    btn.Width = 100;
                    btn.Height = 70;
                    btn.BackColor = Color.White;
                    btn.ForeColor = SystemColors.Highlight;
                    btn.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.UseVisualStyleBackColor = false;
                    btn.Click += new System.EventHandler(this.btnItem_Click);
                    this.pnlItem.Controls.Add(btn);
                }



                //设置是否含押金
                if (btnOK.Tag.ToString().Trim() == "")
                {
                    // For a single table, the deposit is read from its own check-in; a missing row
                    // counts as 0.0.
                    strCom = "SELECT Deposit FROM TBCheckIn WHERE InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                    DataTable dtD = SqlHelper.ExecuteTables(strCom);
                    if (dtD.Rows.Count > 0)
                        txtDeposit.Text = Convert.ToDecimal(dtD.Rows[0]["Deposit"].ToString()).ToString("0.0");
                    else
                        txtDeposit.Text = "0.0";
                }
                else
                {
                    txtDeposit.Text = "0.0";
                    // For a merged group, every check-in carrying this GroupID contributes its
                    // deposit, with no TableState filter. The running total is kept as text and
                    // parsed again on each pass.
                    strCom = "SELECT Deposit FROM TBCheckIn WHERE GroupID='" + btnOK.Tag.ToString().Trim().Replace("'", "''") + "'";
                    DataTable dtD = SqlHelper.ExecuteTables(strCom);
                    for (int i = 0; i < dtD.Rows.Count; i++)
                    {
                        // Example: deposits of 100 and 50 take the text from "0.0" to "100.0" and
                        // then to "150.0".
                        txtDeposit.Text = Convert.ToDecimal(Convert.ToDecimal(txtDeposit.Text) + Convert.ToDecimal(dtD.Rows[i]["Deposit"].ToString())).ToString("0.0");
                    }
                }
                // The active-box marker is set again here because the steps above do not touch it.
                txt = txtPriceF;
                txt.BackColor = Color.LightYellow;

                // Called once the grid, the discount selection and the deposit have all been
                // filled in.
                CheckDosCoutInfo();

                //买单多屏显示
                if (ParamInfo.KEXIAN != "0")
                {
                    // Opens the customer pole display on the COM port numbered by
                    // ParamInfo.KEXIAN, at 2400 baud with 8 data bits and one stop bit; a setting
                    // of "0" skips it. It shows txtPriceY as it stands after CheckDosCoutInfo.
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPriceY.Text);
                }
                #region 挂账单位
                DataTable dtDW = SqlHelper.ExecuteTables("SELECT RingID,RingName0 FROM TBServiceRing");
                // The charge-unit panel is emptied first, so repeated loads do not stack duplicate
                // buttons.
                txtType.Controls.Clear();
                // A fixed first button named "chkDZKQ" is always added. btnPay_Click checks for
                // that name to enable txtKaquan.
                Button b1 = new System.Windows.Forms.Button();
                b1.Name = "chkDZKQ";
                b1.Text = "电子卡券";
                b1.Tag = "0";
                b1.Width = 100;
                b1.Height = 70;
                b1.BackColor = Color.White;
                b1.ForeColor = SystemColors.Highlight;
                b1.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
                b1.FlatStyle = FlatStyle.Flat;
                b1.UseVisualStyleBackColor = false;
                b1.Click += new System.EventHandler(this.btnPay_Click);
                // The fixed button stays visible but cannot be clicked when LOGIN_GUBUM is below
                // 2.
                if (ParamInfo.LOGIN_GUBUM < 2)
                    b1.Enabled = false;
                txtType.Controls.Add(b1);
                // One button per TBServiceRing row, with RingID as both Name and Tag. All of them
                // share btnPay_Click with the fixed button.
                for (int i = 0; i < dtDW.Rows.Count; i++)
                {
                    Button btn = new System.Windows.Forms.Button();
                    btn.Name = dtDW.Rows[i]["RingID"].ToString();
                    btn.Text = dtDW.Rows[i]["RingName0"].ToString();
                    btn.Tag = dtDW.Rows[i]["RingID"].ToString();
                    btn.Width = 100;
                    btn.Height = 70;
                    btn.BackColor = Color.White;
                    btn.ForeColor = SystemColors.Highlight;
                    btn.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.UseVisualStyleBackColor = false;
                    btn.Click += new System.EventHandler(this.btnPay_Click);
                    txtType.Controls.Add(btn);
                }
                #endregion
                // 启动钩子（类勾子，直接调用即可）
                listener.Start();
                // The card-entry boxes are set by WRITECARDID. "0" leaves the card number and
                // password both editable. Any value other than "0", "1" or "2" keeps the designer
                // settings.
                if(ParamInfo.WRITECARDID == "0")//实时刷卡
                {
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly =false;
                    txtPWCC.Enabled = true;
                }else if( ParamInfo.WRITECARDID == "1") //手动卡号
                {
                    // Mode "1" leaves the card box enabled but read-only, and clears and disables
                    // the password box.
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly = true;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                else if (ParamInfo.WRITECARDID == "2")//手动输入卡号
                {
                    // Mode "2" disables the card box entirely and also clears and disables the
                    // password box.
                    txtCardCC.Enabled = false;
                    txtCardCC.ReadOnly = false;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                // Reached only when every step above succeeded.
                strFlag = 0;
            }
            catch (Exception ex)
            {
                // Any conversion or query failure ends loading with a message box, leaving the
                // controls partly filled. For example, an empty Amount or Deposit value makes
                // Convert.ToDecimal throw and lands here.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// The Name of the clicked button (the DiscountID) becomes the selected discount id. The
        /// discount is then recalculated and the picker panel is hidden.
        /// </summary>
        private void btnItem_Click(object sender, EventArgs e)
        {
            cmbDisCount.Text = ((Button)sender).Text;
            cmbDisCount.Tag = ((Button)sender).Name;
            CheckDosCoutInfo();
            pnlItems.Visible = false;
        }
        /// <summary>
        /// Remembers the chosen charge target and repaints the panel so that only the clicked
        /// button is green. Every child is cast to Button, which holds because Load adds nothing
        /// else to txtType.
        /// </summary>
        private void btnPay_Click(object sender, EventArgs e)
        {
            payTxt = ((Button)sender).Text;
            payId = ((Button)sender).Name;
            // Matching is done by Name, so two charge units with the same RingID would both light
            // up.
            for (int i = 0; i < txtType.Controls.Count; i++)
            {
                if (((Button)txtType.Controls[i]).Name == ((Button)sender).Name)
                {
                    ((Button)txtType.Controls[i]).BackColor = Color.ForestGreen;
                    ((Button)txtType.Controls[i]).ForeColor = Color.White;
                    // txtKaquan is enabled only while the fixed "chkDZKQ" button is the selected
                    // one; choosing any other button disables it again.
                    if (((Button)txtType.Controls[i]).Name == "chkDZKQ")
                        txtKaquan.Enabled = true;
                }
                else
                {
                    ((Button)txtType.Controls[i]).BackColor = Color.White;
                    ((Button)txtType.Controls[i]).ForeColor = SystemColors.Highlight;
                    if (((Button)txtType.Controls[i]).Name == "chkDZKQ")
                        txtKaquan.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless more than one screen is attached and a form named "AD" is currently
        /// open.
        /// </summary>
        private void setKexian()
        {
            Screen[] screens = Screen.AllScreens;
            // With a single monitor there is no second screen to mirror the bill onto, so nothing
            // is done.
            if (screens.Length > 1)
            {
                // Looks up the open form by the name "AD" and casts it to the AD form type.
                TortaVo.IXVELIN.Systems.AD ad = (TortaVo.IXVELIN.Systems.AD)Application.OpenForms["AD"];
                if (ad != null)
                {
                    ad.imgQR.Visible = false;
                    ad.lbID.Text = txtInputID.Text;
                    ad.lbTable.Text = txtTable.Text;
                    ad.lbMoney.Text = txtPriceY.Text;
                    DataTable dtLd = new DataTable();
                    DataColumn dclLd = new DataColumn("nm");
                    dtLd.Columns.Add(dclLd);
                    dclLd = new DataColumn("num");
                    dtLd.Columns.Add(dclLd);
                    dclLd = new DataColumn("price");
                    dtLd.Columns.Add(dclLd);
                    // Copies each grid row's name, count and ZPrice into a three-column table. The
                    // AD form receives this table through setList, so its list follows the grid
                    // order.
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        DataRow drLd = dtLd.NewRow();
                        drLd["nm"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        drLd["num"] = gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        drLd["price"] = gvConsum.Rows[i].Cells["ZPrice"].Value.ToString();
                        dtLd.Rows.Add(drLd);
                    }
                    ad.setList(dtLd);
                }
            }
        }
    }
}
