/*
 * Settles the bill for one check-in. On load it reads the check-in row, its consumption lines and
 * the active discount plans from the database. It applies the default plan's per-class rates to
 * eligible lines, then works out the service charge, discount total, receivable and change.
 * ZhaoLing recomputes the change whenever the paid amount changes, adding all payment amounts and
 * the deposit and subtracting the receivable; Zhifu gives the remainder still unpaid. The strFlag
 * field marks the load phase, so handlers fired by setup skip their side effects. Clicking the
 * form or the grid closes the payment panels, and an optional serial customer display shows the
 * total and the amounts received.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.IO.Ports;
using System.Xml.Serialization;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutAT : BaseForm
    {
        /// <summary>
        /// Set to 1 while CheckOutAT_Load fills the form and back to 0 at its end. While it is 1,
        /// cmbDisCount_SelectedIndexChanged returns at once and txtPriceF_TextChanged skips the
        /// customer display, which is only created near the end of the load.
        /// </summary>
        private int strFlag = 0;
        #region 定义参数
        /// <summary>
        /// The input box currently highlighted in light yellow. btnFind_Enter resets its colour to
        /// white before pointing it at txtPriceF, so it must already be set; CheckOutAT_Activated
        /// sets it.
        /// </summary>
        private TextBox txt;
        /// <summary>
        /// Built in CheckOutAT_Load over the active plans, with a leading row whose DiscountID is
        /// 0.
        /// </summary>
        private ComboItems cmbFangan;
        /// <summary>
        /// Created in CheckOutAT_Load only when ParamInfo.KEXIAN is not "0"; every use in this form
        /// checks the same setting first.
        /// </summary>
        private CustomerDisplay disliay;
        private TimeSpan ts;
        /// <summary>
        /// Trimmed TableID of the check-in row, stored by CheckOutAT_Load.
        /// </summary>
        private String id_ = "";
        /// <summary>
        /// Receivable before rounding minus receivable after rounding. For example, 123.4 rounded
        /// up to 124.0 leaves -0.6.
        /// </summary>
        private decimal sswrY = 0;
        /// <summary>
        /// The same difference for the change amount, refreshed by each ZhaoLing call.
        /// </summary>
        private decimal sswrL = 0;
        private Point mouseDownPoint = Point.Empty;
        private Rectangle rect = Rectangle.Empty;
        private bool isDrag = false;
        private int strGZ = 0;
        private DateTime dtStart = DateTime.Now;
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
        /// <summary>
        /// Paid amount typed by the cashier; each change to its text reruns ZhaoLing.
        /// </summary>
        private TortaVo.Common.Controls.NumTextBox txtPriceF;
        private GroupBox groupBox4;
        private CheckBox chkCard;
        private Label txtCard;
        private Label label25;
        private CheckBox chkSY;
        private CheckBox chkBank;
        private CheckBox chkCoupon;
        private CheckBox chkGua;
        private DataGridView gvConsum;
        private TextBox txtMemo;
        private ImageButton btnOK;
        private Label lbMemo;
        private Label label37;
        private Label txtSy;
        private Label label31;
        private Label txtGua;
        private Label label29;
        private Label txtBank;
        private Label label27;
        private Label txtCoupon;
        private Label txtDeposit;
        private Label lbDeposit;
        private Panel pnlCC;
        private Button btnCC;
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
        private ImageButton btnOKCC;
        private NumTextBox txtZFCC;
        private ImageButton btnBack;
        private Panel pnlDJJ;
        private ImageButton btnOKDJJ;
        private Label lbMsgDJJ;
        private NumTextBox txtZFDJJ;
        private Label lbZFDJJ;
        private Label txtYSDJJ;
        private Label lbYSDJJ;
        private Panel pnlYH;
        private TextBox txtNunYH;
        private Label lbNumYH;
        private ImageButton btnOKYH;
        private Label lbMsgYH;
        private NumTextBox txtZFYH;
        private Label lbZFYH;
        private Label txtYSYH;
        private Label lbYSYH;
        private Panel pnlGZ;
        private ImageButton btnOKGZ;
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
        private ImageButton btnMian;
        private Panel pnlSY;
        private ImageButton btnOKSY;
        private NumTextBox txtPriceSY;
        private Label lbPriceSY;
        private DataGridViewTextBoxColumn TableID;
        private DataGridViewTextBoxColumn MenuName;
        private DataGridViewTextBoxColumn SPrice;
        private DataGridViewTextBoxColumn ZPrice;
        private DataGridViewTextBoxColumn Counts;
        private DataGridViewTextBoxColumn UnitName;
        private DataGridViewTextBoxColumn Price;
        private DataGridViewTextBoxColumn BuyFlagName;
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
        private Panel pnlDJ;
        private ImageButton btnOKDJ;
        private NumTextBox txtJEDJ;
        private Label lbJEDJ;
        private TextBox txtMemoDJ;
        private Label lbMemoDJ;
        private Label txtYSDJ;
        private Label lbYSDJ;
        private Label lbGuestCount;
        private ImageButton btnPrint;
        private ImageButton btnClose;
        private Panel panel2;
        /// <summary>
        /// Shows the selected plan's name. Its Tag holds the DiscountID as text, with "0" for the
        /// leading row, and that value decides whether discounts apply.
        /// </summary>
        private Label lbUser;
        private Label lbUserJian;
        private ImageButton btnFind;
        private Label txtGuestCount;
        private RadioButton rdoJF;
        private RadioButton rdoCC;
        private Label txtPointCC;
        private Label txtMoneyCC;
        private ImageButton btnWx;
        private ImageButton btnPrice;
        private Panel pnlNumKey;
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
        private ImageButton WXQX;
        private ImageButton WXOK;
        private NumTextBox WXZF;
        private Label label2;
        private Button btnBarCD;
        private Label WXMSG;
        private TextBox txtTM;
        private bool scanYn = false;
        private Label lbPayTitle;
        private Label WXYS;
        private Label label7;
        private Timer tmAdd;

        #endregion
        #region 构造函数
        /// <summary>
        /// id is the check-in InputID; nothing is queried until the form loads.
        /// </summary>
        public CheckOutAT(String id)
        {
            InitializeComponent();
            // Every query in CheckOutAT_Load reads the id back from this label, doubling single
            // quotes before putting it into the SQL text.
            txtInputID.Text = id;
        }
        #endregion
        #region 窗体事件

        /// <summary>
        /// Runs each time the form becomes active. It puts the cursor in the paid box with all its
        /// text selected, so typing replaces it, and records that box as the highlighted one.
        /// </summary>
        private void CheckOutAT_Activated(object sender, EventArgs e)
        {
            this.txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
            txt = txtPriceF;
            txt.BackColor = Color.LightYellow;
        }
        /// <summary>
        /// 加载页面。
        /// </summary>
        private void CheckOutAT_Load(object sender, EventArgs e)
        {
            try
            {
                // Keeps the text and selection handlers from acting while the controls are being
                // filled; reset at the end of the try block.
                strFlag = 1;
                // Resets every amount label to 0.0 first, so ZhaoLing can parse the payment labels
                // that the load itself never sets.
                FomartControl();
                // BaseConsume is selected as the constant 0, so txtMin is always 0.0. The later
                // comparisons against it therefore reduce to checking whether ConsumPrice is
                // positive.
                this.strCom = "SELECT TableID,ConsumPrice,0 BaseConsume,Service,GuestCount FROM TBCheckIn WHERE InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                DataTable dtbInfo = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                // With no check-in row for this id, the confirm, member search and print buttons
                // are disabled and the form keeps its zeroed values.
                if (dtbInfo.Rows.Count == 0)
                {
                    btnOK.Enabled = false;
                    btnFind.Enabled = false;
                    btnPrint.Enabled = false;
                    return;
                }
                // ParamInfo.LANGUAGE_FLAG is appended to the column name, so the column read
                // depends on that setting; the alias keeps the result named TableName.
                txtTable.Text = SqlHelper.ExecuteScalar(CommandType.Text, "SELECT TableName" + ParamInfo.LANGUAGE_FLAG + " TableName FROM TBTableList WHERE TableID='" + dtbInfo.Rows[0]["TableID"].ToString().Trim().Replace("'", "''") + "'").ToString();
                id_ = dtbInfo.Rows[0]["TableID"].ToString().Trim();
                // Amounts are shown with one decimal, and later calculations parse these labels
                // back, so the displayed text is the working value.
                txtPrice.Text = Convert.ToDecimal(dtbInfo.Rows[0]["ConsumPrice"].ToString()).ToString("0.0");
                txtGuestCount.Text = dtbInfo.Rows[0]["GuestCount"].ToString().Trim();
                txtMin.Text = Convert.ToDecimal(dtbInfo.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                // Service is the larger of ConsumPrice and BaseConsume multiplied by the Service
                // rate. ConsumPrice 120 with Service 0.1 gives 12.0, and ConsumPrice 0 gives 0.0.
                if (Convert.ToDecimal(dtbInfo.Rows[0]["ConsumPrice"].ToString()) > Convert.ToDecimal(dtbInfo.Rows[0]["BaseConsume"].ToString()))
                {
                    this.txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dtbInfo.Rows[0]["ConsumPrice"].ToString()) * Convert.ToDecimal(dtbInfo.Rows[0]["Service"].ToString())).ToString("0.0");
                }
                else
                {
                    this.txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dtbInfo.Rows[0]["BaseConsume"].ToString()) * Convert.ToDecimal(dtbInfo.Rows[0]["Service"].ToString())).ToString("0.0");
                }

                //获取消费信息
                this.strCom = "SELECT (SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID,"
                            + "(SELECT MenuName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) MenuName,"
                            + "SPrice,SPrice ZPrice, Counts,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,"
                            + "SPrice*Counts*CountFlag*1.0 Price,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,"
                            + "(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,BuyTime InTime,"
                            + "MenuID,ClassID,(SELECT IsDiscount FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,"
                            + "BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo FROM TBConsumList WHERE InputID='" + txtInputID.Text.Trim().Replace("'", "''") + "' ORDER BY OrderNo";
                // Each consumption line brings names found by subqueries, the undiscounted SPrice
                // copied into ZPrice, and Price as SPrice*Counts*CountFlag. Rows come ordered by
                // OrderNo, and the loops below index grid rows and table rows alike, so the grid
                // must show them in that order.
                DataTable dtbSource = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                gvConsum.DataSource = dtbSource;

                //获取方案
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0";
                // Only plans with UseYn=0 are loaded.
                DataTable dtbFa = SqlHelper.ExecuteTables(CommandType.Text, strCom); //方案
                // A plan row with DiscountID "0" is inserted first; throughout this form a Tag of
                // "0" means no discount.
                DataRow dr = dtbFa.NewRow();
                dr["DiscountID"] = "0";
                dr["DiscountName"] = "普通消费";
                dr["IsDefault"] = "0";
                dtbFa.Rows.InsertAt(dr, 0);

                cmbFangan = new ComboItems();
                cmbFangan.StartPosition = FormStartPosition.Manual;
                cmbFangan.DataSource = dtbFa;
                cmbFangan.DisplayMember = "DiscountName";
                cmbFangan.ValueMember = "DiscountID";
                // The first plan with IsDefault='1' becomes the current one. If there is none, the
                // ID "0" is used; the inserted row has IsDefault "0", so it never matches this
                // filter.
                DataRow[] drFa = dtbFa.Select("IsDefault='1'");
                if (drFa.Length > 0)
                {
                    this.lbUser.Text = drFa[0]["DiscountName"].ToString();
                    this.lbUser.Tag = drFa[0]["DiscountID"].ToString();
                }
                else
                {
                    this.lbUser.Text = "普通消费";
                    this.lbUser.Tag = "0";
                }
                // A missing row, or a deposit of zero or less, shows 0.0, so ZhaoLing only ever
                // adds a positive deposit or nothing.
                strCom = "SELECT Deposit FROM TBCheckIn WHERE InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                DataTable dtbDe = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (dtbDe.Rows.Count > 0)
                {
                    if (Convert.ToDecimal(dtbDe.Rows[0]["Deposit"].ToString()) > 0)
                    {
                        this.txtDeposit.Text = Convert.ToDecimal(dtbDe.Rows[0]["Deposit"].ToString()).ToString("0.0");
                    }
                    else
                    {
                        this.txtDeposit.Text = "0.0";
                    }
                }
                else
                {
                    this.txtDeposit.Text = "0.0";
                }

                // A Tag of "0" means no plan, so the discount total stays 0.0.
                if (this.lbUser.Tag.ToString() == "0")
                {
                    txtSale.Text = "0.0";
                }
                else
                {
                    // Only when a real plan is active, ISPOINT "0" turns off member search and
                    // ISCOUPON "0" turns off coupon payment.
                    if (ParamInfo.ISPOINT == "0")
                    {
                        btnFind.Enabled = false;
                    }
                    if (ParamInfo.ISCOUPON == "0")
                    {
                        chkCoupon.Enabled = false;
                    }
                    txtSale.Text = "0.0";
                    // The plan row is looked up again by DiscountID, with the Tag used as a
                    // numeric literal in the filter.
                    drFa = dtbFa.Select("DiscountID=" + this.lbUser.Tag.ToString());
                    if (drFa.Length > 0)
                    {
                        bool isValid = true;
                        #region 判断方案类型
                        // DiscountFlag picks the validity rule. 0 is always valid, 1 checks
                        // today's weekday column, 2 checks a month-day window, and any other value
                        // disables the plan.
                        if (drFa[0]["DiscountFlag"].ToString() == "0")
                        {

                        }
                        else if (drFa[0]["DiscountFlag"].ToString() == "1")
                        {
                            // DayOfWeek.ToString() gives English names such as Monday, which match
                            // the plan's weekday columns; a "0" there means the plan is off today.
                            if (drFa[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
                            {
                                txtSale.Text = "0.0";
                                isValid = false;
                            }
                        }
                        else if (drFa[0]["DiscountFlag"].ToString() == "2")
                        {
                            // Dates are compared as MMdd integers. 15 March gives 315, which lies
                            // inside StrDate 0301 (301) to EndDate 0331 (331); outside the window
                            // no discount is taken.
                            if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(drFa[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(drFa[0]["EndDate"].ToString()))
                            {
                                txtSale.Text = "0.0";
                                isValid = false;
                            }
                        }
                        else
                        {
                            txtSale.Text = "0.0";
                            isValid = false;
                        }
                        #endregion
                        if (isValid)
                        {
                            // One rate per menu class is read for the plan, again with the ID used
                            // as a number.
                            strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + this.lbUser.Tag.ToString();
                            DataTable dtbRanger = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                            //处理折扣
                            txtSale.Text = "0.0";
                            // Only lines whose menu has IsDiscount "1" and whose class has a rate
                            // change. For SPrice 30, Counts 2, CountFlag 1 and rate 0.8, ZPrice
                            // becomes 24.0, Price becomes 48.0 and txtSale grows by 12.0.
                            for (int i = 0; i < gvConsum.Rows.Count; i++)
                            {
                                if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1") //适用
                                {
                                    // If several rates exist for a class, only the first is used.
                                    DataRow[] drCon = dtbRanger.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
                                    if (drCon.Length > 0) //找到折扣
                                    {
                                        gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(drCon[0]["DiscountValue"].ToString())).ToString("0.0");
                                        gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * Convert.ToDecimal(drCon[0]["DiscountValue"].ToString())).ToString("0.0");
                                        // The running discount total is rounded to one decimal
                                        // after every line, because it is stored back as text.
                                        txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drCon[0]["DiscountValue"].ToString()))).ToString("0.0");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        txtSale.Text = "0.0";
                    }
                }
                //计算应收
                if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                {
                    this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
                }
                else
                {
                    this.txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(this.txtSale.Text)).ToString("0.0");
                }
                //处理零头
                sswrY = Convert.ToDecimal(txtPriceY.Text);
                // ISROUNDING 1 rounds the receivable up, 2 rounds it down and 3 rounds it to the
                // nearest whole unit; any other value leaves it unchanged. sswrY keeps the raw
                // value first, so the subtraction afterwards gives what rounding removed: 123.4
                // rounded down to 123.0 leaves 0.4.
                if (ParamInfo.ISROUNDING == "1")
                {
                    txtPriceY.Text = Math.Ceiling(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "2")
                {
                    txtPriceY.Text = Math.Floor(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                else if (ParamInfo.ISROUNDING == "3")
                {
                    // Math.Round on a decimal uses banker's rounding by default, so 120.5 becomes
                    // 120.0 and 121.5 becomes 122.0.
                    txtPriceY.Text = Math.Round(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
                }
                sswrY = sswrY - Convert.ToDecimal(txtPriceY.Text);

                // Row colours follow BuyFlag: 1 or 5 black, 3 blue, anything else red. Table rows
                // and grid rows are matched by index.
                for (int i = 0; i < dtbSource.Rows.Count; i++)
                {
                    if (dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "1" || dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "5")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    else if (dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "3")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                    }
                    else
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                    }
                }
                // Change is worked out only after the receivable is final, because ZhaoLing
                // subtracts txtPriceY.
                ZhaoLing();

                // The display opens COM plus the KEXIAN value at 2400 baud, with one stop bit and
                // 8 data bits, and starts by showing the receivable.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), (StopBits.One).ToString(), 8);
                    this.disliay.DispiayType = CustomerDispiayType.Total;
                    this.disliay.DisplayData(txtPriceY.Text);
                }
                // From here on, edits to the paid amount reach the display and plan changes are
                // handled.
                strFlag = 0;
            }
            catch (Exception ex)
            {
                // Any failure during loading is only shown in a message box; the form stays open
                // with whatever was already filled.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 窗体方法
        /// <summary>
        /// 格式化界面控件。
        /// </summary>
        private void FomartControl()
        {
            txtPrice.Text = "0.0";
            txtDisCount.Text = "";
            // The card number can be typed only when WRITECARDID is "1".
            if (ParamInfo.WRITECARDID == "1")
            {
                txtDisCount.Enabled = true;
            }
            else
            {
                txtDisCount.Enabled = false;
            }

            btnFind.Tag = "";
            txtDisCount.Tag = "";
            txtName.Text = "";
            txtName.Tag = "";
            txtPoint.Text = "0.0";
            txtMin.Text = "0.0";
            txtService.Text = "0.0";
            txtSale.Text = "0.0";
            txtDeposit.Text = "0.0";
            txtPriceY.Text = "0.0";
            // If this changes the text, txtPriceF_TextChanged runs ZhaoLing. strFlag is 1 at that
            // point, so the display, which does not exist yet, is left alone.
            txtPriceF.Text = "0.0";
            txtPriceL.Text = "0.0";
            txtCard.Text = "0.0";
            txtCoupon.Text = "0.0";
            txtBank.Text = "0.0";
            txtBank.Tag = "";
            txtGua.Text = "0.0";
            txtGua.Tag = "";
            chkGua.Tag = "";
            txtSy.Text = "0.0";
            txtMemo.Text = "";
        }
        /// <summary>
        /// 消费信息发生改变时触发，计算应找零和零头
        /// </summary>
        private void ZhaoLing()
        {
            // Change = paid + deposit + card + coupon + bank + gua + sy - receivable, and a blank
            // paid box counts as 0. With a receivable of 120.0, paid 150 and the rest 0.0, it
            // shows 30.0; a negative result means the payments fall short.
            decimal deOther = 0;


            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);

            }
            this.txtPriceL.Text = Convert.ToDecimal(deOther + Convert.ToDecimal(txtDeposit.Text)
                                                    + Convert.ToDecimal(txtCard.Text) + Convert.ToDecimal(txtCoupon.Text)
                                                    + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                                    + Convert.ToDecimal(txtSy.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            //零头
            this.sswrL = Convert.ToDecimal(txtPriceL.Text);
            // Uses the same rounding rule as the receivable. sswrL keeps the part rounding
            // removed: change of 30.6 with ISROUNDING 2 shows 30.0 and leaves 0.6.
            if (ParamInfo.ISROUNDING == "1")
            {
                txtPriceL.Text = Math.Ceiling(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "2")
            {
                txtPriceL.Text = Math.Floor(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            else if (ParamInfo.ISROUNDING == "3")
            {
                txtPriceL.Text = Math.Round(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            }
            this.sswrL = this.sswrL - Convert.ToDecimal(txtPriceL.Text);
        }

        /// <summary>
        /// Returns, as text, the receivable minus paid, card, coupon, bank, gua and sy amounts.
        /// Unlike ZhaoLing it does not count the deposit, and it applies no ISROUNDING step. A
        /// receivable of 120.0 with 100 paid gives 20.0, and a blank paid box counts as 0.
        /// </summary>
        private String Zhifu()
        {

            decimal deOther = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);

            }

            return Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - (deOther + Convert.ToDecimal(txtCard.Text)
                                                    + Convert.ToDecimal(txtCoupon.Text)
                                                    + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                                    + Convert.ToDecimal(txtSy.Text))).ToString("0.0");
        }
        #endregion

        #region 界面事件 键盘 鼠标

        private void txtPriceF_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the paid box moves focus to the confirm button.
            if (e.KeyChar == '\r')
            {
                this.btnOK.Select();
            }
        }
        #endregion

        /// <summary>
        /// The button handlers below swap between two background images from the project resources
        /// as the pointer enters and leaves.
        /// </summary>
        private void btnFind_MouseHover(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind2; //会员查询
        }
        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind1; //会员查询
        }


        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            btnPrint.BackgroundImage = Properties.Resources.btnPrint1; //补打结帐单
        }

        /// <summary>
        /// Hooked to MouseMove rather than MouseHover, so the image is set again on every pointer
        /// move over the button.
        /// </summary>
        private void btnPrint_MouseMove(object sender, MouseEventArgs e)
        {
            btnPrint.BackgroundImage = Properties.Resources.btnPrint2; //补打结帐单
        }

        private void btnPrice_MouseHover(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = Properties.Resources.btnPrice2;
        }

        private void btnPrice_MouseLeave(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = Properties.Resources.btnPrice1;
        }
        #region 键盘方法

        /// <summary>
        /// When the member search button gets focus, focus is sent straight back to the paid box
        /// with its text selected, and the highlight moves there.
        /// </summary>
        private void btnFind_Enter(object sender, EventArgs e)
        {
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
            txt.BackColor = Color.White;
            txt = txtPriceF;
            txt.BackColor = Color.LightYellow;
        }
        #endregion

        #region 界面文本更改事件
        /// <summary>
        /// 实付金额发生改变事时触发
        /// </summary>
        private void txtPriceF_TextChanged(object sender, EventArgs e)
        {
            // Every edit of the paid amount recomputes the change and its rounding difference.
            ZhaoLing();
            // While loading, strFlag is 1 and the display may not exist yet, so only later edits
            // send the paid amount in Recive mode.
            if (ParamInfo.KEXIAN != "0" && strFlag == 0)
            {
                disliay.DispiayType = CustomerDispiayType.Recive;
                this.disliay.DisplayData(txtPriceF.Text);
            }
        }
        #endregion

        #region 窗体控件动作事件
        /// <summary>
        /// 界面点击时触发
        /// </summary>
        private void groupBox_Click(object sender, EventArgs e)
        {
            // A click on empty form area closes every payment panel and the number pad. Payment
            // options whose amount label still reads exactly "0.0", the format used throughout,
            // are unchecked.
            pnlCC.Visible = false;
            pnlNumKey.Visible = false;
            // Only the card option has its Tag cleared here; the bank and gua Tags are kept, and
            // pnlDJ and pnlSY are only hidden.
            if (this.txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            pnlDJJ.Visible = false;
            if (this.txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlYH.Visible = false;
            if (this.txtBank.Text == "0.0")
            {
                chkBank.Checked = false;
            }
            pnlGZ.Visible = false;
            if (this.txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
            }
            pnlDJ.Visible = false;
            pnlSY.Visible = false;
        }

        /// <summary>
        /// 菜单项点击时触发
        /// </summary>
        private void gvConsum_MouseClick(object sender, MouseEventArgs e)
        {
            // Closes the same panels as groupBox_Click, except that bank and gua also have their
            // Tags cleared when their amounts are 0.0.
            pnlCC.Visible = false;
            pnlNumKey.Visible = false;
            if (this.txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            pnlDJJ.Visible = false;
            if (this.txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlYH.Visible = false;
            if (this.txtBank.Text == "0.0")
            {
                chkBank.Checked = false;
                txtBank.Tag = "";
            }
            pnlGZ.Visible = false;
            if (this.txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
                txtGua.Tag = "";
            }
            pnlSY.Visible = false;
            this.pnlDJ.Visible = false;
        }
        /// <summary>
        /// 方案改变时触发
        /// </summary>
        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while CheckOutAT_Load is running.
                if (strFlag == 1)
                {
                    return;
                }
                // With ISPOINT "0", choosing a real plan clears the member number, name and points
                // and disables member search, while the plan with Tag "0" re-enables it. With
                // points on, search always stays available.
                if (ParamInfo.ISPOINT == "0")
                {
                    if (lbUser.Tag.ToString() != "0")
                    {
                        txtDisCount.Text = "";
                        txtDisCount.Tag = "";
                        txtPoint.Text = "0.0";
                        txtName.Text = "";
                        btnFind.Enabled = false;
                    }
                    else
                    {
                        btnFind.Enabled = true;
                    }
                }
                else
                {
                    btnFind.Enabled = true;
                }
                CheckDosCoutInfo();
            }
            catch (Exception ex)
            {
                // Errors are passed on to whatever raised the event instead of being shown here.
                throw ex;

            }
        }
        #endregion
    }
}
