using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using DRAMEVAN_Library.Protocol;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Buttons;
using TortaVo.GPSkin.Forms;

namespace TortaVo.OBRILIO
{
    public partial class MainT : SkinForm
    {
        #region 控件
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerLogin1;
        private System.ComponentModel.BackgroundWorker worker1;
        private Label label5;
        private GPButton linkLabel1;
        private Label lbUser2;
        private Panel pnlSysMenu;
        private GroupBox gbMenu;
        private FlowLayoutPanel pnlMenu;
        private TextBox txtID;
        private TextBox txtTable;
        private NumTextBox txtMan;
        private Button btnMemo;
        private DataGridView gvMain;
        private DataGridView gvConsum;
        private Label txtPrice;
        private Label txtPriceY;
        private NumTextBox txtPriceF;
        private Label txtPriceL;
        private Label cmbDisCount;
        private Panel pnlItems;
        private FlowLayoutPanel pnlItem;
        private Panel pnlNum;
        private Panel pnlKeybord;
        private Panel pnlNumKey;
        private CheckBox chkCoupon;
        private Panel pnlCC;
        private TextBox txtCardCC;
        private TextBox txtPWCC;
        private Label txtNameCC;
        private Label txtTypeCC;
        private Label txtMoneyCC;
        private Label txtPointCC;
        private TextBox txtFXCC;
        private Label txtYSCC;
        private CheckBox rdoCC;
        private CheckBox rdoJF;
        private Label lbMsgCC;
        private Panel pnlDJ;
        private Label txtYSDJ;
        private NumTextBox txtDJ;
        private Label lbXJ;
        private Label xjDJ;
        private TextBox txtMemoDJ;
        private Label lbType;
        private FlowLayoutPanel txtType;
        private NumTextBox txtKaquan;
        private ImageButton btnOKDJ;
        private Panel pnlWX;
        private PictureBox WxImg;
        private Label WXMSG;
        private NumTextBox WXZF;
        #endregion

        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 公共类
        protected GlovalFunction gf = new GlovalFunction();
        // 父类
        private BaseForm bf = new BaseForm();
        // 监听扫描仪
        private ScanerHook listener = new ScanerHook();
        // 客显
        private CustomerDisplay disliay;
        // 局域网终端服务
        private SocketManager socketManager;
        private TouchInfo touchInfo;
        private BackgroundWorker worker;
        private string cip = "";
        private string fileNames = "";
        private string safeFileNames = "";
        private string msg = "";
        // 来电显示
        private string CIDinfo = "";
        private declareJD.JDOnKeyPress myOnKeyPress;
        private declareJD.funcTelReadNo myTelReadNo;
        private TakeAway frmTakeAway;
        // 是否有未来电显示，1为有
        private int state = 0;
        // 云端登录
        private DRAMEVAN_Library.Net.TCPClient tcpClient = null;
        private DRAMEVAN_Library.Protocol.Auth MyAuth = null;
        private int LoginTimeCount = 0;
        private int xintiao = 1;
        int ping_wh = 1;
        private int strIdx = 0;
        private int m = 0;
        private string strCom = "";
        // 当前输入框（触摸键盘）
        private TextBox txt;
        // 点单
        private DataTable dtConsum;
        /// <summary>
        /// 1 blocks checkout. GetConsumMain resets it to 0.
        /// </summary>
        private int SHOW_FLAG = 0;
        private int strFlag = 0;
        private int strFlag1 = 0;
        /// <summary>
        /// Both values are summed into CardDisCount at checkout and into the printed discount
        /// total.
        /// </summary>
        private decimal salePrice = 0;
        private decimal sswrY = 0;
        //会员信息
        private String[] arrMember = new string[0] { };
        //电子卡券
        private String dzkq = "";
        // 其它支付方式
        private string payTxt = "";
        private string payId = "";

        /// <summary>
        /// Same signature as GetCID so the call can be re-invoked on the UI thread.
        /// </summary>
        private delegate int DelegateFunction(string TeleNo, string time, string DevID);
        // ---------------------------------

        private void SetMenuInfo(String flag)
        {
            SetMenuInfo(pnlSysMenu, flag);
        }

        #region 点单
        /// <summary>
        /// 未清台的账单列表，并清空点单
        /// </summary>
        private void GetConsumMain()
        {
            try
            {
                // Lists bills whose IsSettle is not 1. IsSettle 0 shows as in progress and any
                // other value as settled. Newest first.
                strCom = "SELECT CASE IsSettle WHEN 0 THEN '进行收银' ELSE '已结账' END IsSettle ,InputID,StrTime,'删除' DelMenu,GuestCount,ConsumPrice,ReceivedCash FROM TBCheckIn  WHERE IsSettle<>1 ORDER BY InputID DESC";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                gvMain.DataSource = dt;

                if (dt.Rows.Count > 0)
                {
                    // Guest count is taken from the newest listed bill.
                    txtMan.Text = dt.Rows[0]["GuestCount"].ToString();
                }

                CreateConsumTable();
                gvConsum.DataSource = dtConsum;

                SHOW_FLAG = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 菜品按钮：按编号或查询码（txtID）列出可售菜品
        /// </summary>
        private void GetMenuList()
        {
            try
            {
                pnlMenu.Controls.Clear();
                // Button Name and Tag both hold MenuID0. No click handler is attached here.
                DataTable dt = bf.GetMenuTable(txtID.Text);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Button btn = new System.Windows.Forms.Button();
                    btn.Name = dt.Rows[i]["MenuID0"].ToString();
                    btn.Text = dt.Rows[i]["MenuName0"].ToString() + "\n￥" + dt.Rows[i]["SPrice0"].ToString();
                    btn.Tag = dt.Rows[i]["MenuID0"].ToString();
                    btn.Width = 100;
                    btn.Height = 70;
                    btn.BackColor = Color.White;
                    btn.ForeColor = SystemColors.Highlight;
                    btn.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.UseVisualStyleBackColor = false;
                    pnlMenu.Controls.Add(btn);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 产生消费信息表
        /// </summary>
        private void CreateConsumTable()
        {
            // Resets totals and replaces dtConsum with a new object, so callers must rebind
            // gvConsum afterwards.
            txtPrice.Text = "0.0";
            txtPriceY.Text = "0.0";
            txtPriceF.Text = "0.0";
            txtPriceL.Text = "0.0";
            txtID.Text = "";
            dtConsum = bf.NewConsumTable();
            txtID.Focus();
        }

        /// <summary>
        /// Writes whatever dtConsum holds now, so it must run before CreateConsumTable replaces it.
        /// </summary>
        private int InsertNewMenu(GPTransaction dbTrans, string inputID, int orderNum, DateTime inTime)
        {
            return bf.InsertNewMenu(dbTrans, dtConsum, inputID, orderNum, inTime);
        }

        /// <summary>
        /// 优惠方案按钮（普通消费、各方案、按会员价打折）与支付方式按钮（电子卡券、挂账单位）
        /// </summary>
        private void getDisCountInfo()
        {
            // Adds a synthetic "0" plain entry at the top and a "10" member-price entry at the
            // end. btnItem_Click stores the button Name as the discount Tag.
            strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,IsDefault FROM TBDiscountType WHERE UseYn=0";
            DataTable dtDiscount = SqlHelper.ExecuteTables(strCom);
            DataRow dr = dtDiscount.NewRow();
            dr["DiscountID"] = "0";
            dr["DiscountName"] = "普通消费";
            dr["IsDefault"] = "0";
            dtDiscount.Rows.InsertAt(dr, 0);
            dr = dtDiscount.NewRow();
            dr["DiscountID"] = "10";
            dr["DiscountName"] = "按会员价打折";
            dr["IsDefault"] = "0";
            dtDiscount.Rows.Add(dr);

            pnlItem.Controls.Clear();
            for (int i = 0; i < dtDiscount.Rows.Count; i++)
            {
                pnlItem.Controls.Add(NewTouchButton(dtDiscount.Rows[i]["DiscountID"].ToString(), dtDiscount.Rows[i]["DiscountName"].ToString(), new System.EventHandler(this.btnItem_Click)));
            }

            DataTable dtDW = SqlHelper.ExecuteTables("SELECT RingID,RingName0 FROM TBServiceRing");
            txtType.Controls.Clear();
            Button b1 = NewTouchButton("chkDZKQ", "电子卡券", new System.EventHandler(this.btnPay_Click));
            b1.Tag = "0";
            // Logins with LOGIN_GUBUM below 2 get the e-coupon button disabled.
            if (ParamInfo.LOGIN_GUBUM < 2)
                b1.Enabled = false;
            txtType.Controls.Add(b1);
            for (int i = 0; i < dtDW.Rows.Count; i++)
            {
                // Payment buttons are named by RingID.
                txtType.Controls.Add(NewTouchButton(dtDW.Rows[i]["RingID"].ToString(), dtDW.Rows[i]["RingName0"].ToString(), new System.EventHandler(this.btnPay_Click)));
            }
        }

        /// <summary>
        /// Name and Tag are both set to name, and click handlers read the Name as the ID.
        /// </summary>
        private Button NewTouchButton(string name, string text, EventHandler click)
        {
            Button btn = new System.Windows.Forms.Button();
            btn.Name = name;
            btn.Text = text;
            btn.Tag = name;
            btn.Width = 100;
            btn.Height = 70;
            btn.BackColor = Color.White;
            btn.ForeColor = SystemColors.Highlight;
            btn.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
            btn.FlatStyle = FlatStyle.Flat;
            btn.UseVisualStyleBackColor = false;
            btn.Click += click;
            return btn;
        }

        /// <summary>
        /// 选择优惠方案后重新计算
        /// </summary>
        private void btnItem_Click(object sender, EventArgs e)
        {
            cmbDisCount.Text = ((Button)sender).Text;
            cmbDisCount.Tag = ((Button)sender).Name;
            CheckDosCoutInfo();
            pnlItems.Visible = false;
        }

        /// <summary>
        /// 副屏显示点单
        /// </summary>
        private void setKexian()
        {
            // Only runs with a second screen and an open form named "AD". Otherwise nothing
            // happens.
            Screen[] screens = Screen.AllScreens;
            if (screens.Length > 1)
            {
                TortaVo.IXVELIN.Systems.AD ad = (TortaVo.IXVELIN.Systems.AD)Application.OpenForms["AD"];
                if (ad != null)
                {
                    ad.imgQR.Visible = false;
                    ad.lbID.Text = "";
                    ad.lbTable.Text = txtTable.Text;
                    ad.lbMoney.Text = txtPriceY.Text;
                    DataTable dtLd = new DataTable();
                    dtLd.Columns.Add("nm");
                    dtLd.Columns.Add("num");
                    dtLd.Columns.Add("price");
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        DataRow drLd = dtLd.NewRow();
                        drLd["nm"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        drLd["num"] = gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        drLd["price"] = gvConsum.Rows[i].Cells["PriceZ"].Value.ToString();
                        dtLd.Rows.Add(drLd);
                    }
                    ad.setList(dtLd);
                }
            }
        }
        #endregion

        #region 电话来电显示
        /// <summary>
        /// May be called from the device DLL's thread. It sets state first, then re-enters itself
        /// on the UI thread.
        /// </summary>
        public int GetCID(string TeleNo, string time, string DevID)
        {
            if (state != 1)
            {
                state = 1;
            }
            if (this.InvokeRequired)
            {
                DelegateFunction delay = new DelegateFunction(GetCID);
                this.Invoke(delay, TeleNo, time, DevID);
            }
            else
            {
                if (state == 1)
                {
                    // Numbers of six characters or fewer are ignored. state returns to 0 only when
                    // a takeaway window opens.
                    if (TeleNo.Length > 6)
                    {
                        state = 0;
                        frmTakeAway = new TakeAway(TeleNo);
                        frmTakeAway.Show();
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 接收来电，获取号码
        /// </summary>
        private void beginGetCID()
        {
            try
            {
                // Delegates are kept in fields so they stay alive while native code holds them as
                // callbacks.
                myOnKeyPress = new declareJD.JDOnKeyPress(GetKeyPress);
                declareJD.dllOnKeyPress(myOnKeyPress);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // This registration is outside the try, so its failure reaches the caller.
            myTelReadNo = new declareJD.funcTelReadNo(GetCID);
            declareJD.dllSetReadNo(myTelReadNo);
        }

        private void GetKeyPress(string key, string devid)
        {
            CIDinfo = "线路" + devid + " : " + key;
        }
        #endregion

        /// <summary>
        /// 每 5 秒检测外网并向云端发送心跳；心跳未得到回应时断开连接（本窗体没有云端登录，不重新登录）
        /// </summary>
        public void GetHostNameByIp()
        {
            // Runs until ping_wh leaves 1. Each round waits up to 3 s for the ping plus 5 s of
            // sleep.
            while (ping_wh == 1)
            {
                try
                {
                    Ping ping = new Ping();
                    PingReply pr = ping.Send(ParamInfo.PING_HOST, 3000);
                    if (pr.Status == IPStatus.Success)
                    {
                        ParamInfo.PING_YN = "1";
                    }
                    else
                    {
                        if (tcpClient != null && tcpClient.IsConnected)
                        {
                            tcpClient.Disconnect();
                        }
                        label5.Text = "因网络掉线，不能与云端服务器正常通讯！";
                        ParamInfo.PING_YN = "0";
                        // A failed ping zeroes xintiao, so the first round after recovery
                        // disconnects instead of sending a heartbeat.
                        xintiao = 0;
                    }
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (xintiao == 0)
                        {
                            if (tcpClient != null && tcpClient.IsConnected)
                            {
                                tcpClient.Disconnect();
                            }
                        }
                        else
                        {
                            // xintiao must be set back to 1 before the next round. Otherwise that
                            // round treats the heartbeat as unanswered and disconnects.
                            xintiao = 0;
                            Presence presence = new Presence();
                            presence.type = type.heartbeat;
                            presence.from = ParamInfo.VPN_ID;
                            presence.id = "Heartbeat";
                            SendMessageToServer(presence);
                        }
                    }
                }
                catch (Exception)
                {
                    if (tcpClient != null && tcpClient.IsConnected)
                    {
                        tcpClient.Disconnect();
                    }
                    label5.Text = "因网络掉线，不能与云端服务器正常通讯！";
                    ParamInfo.PING_YN = "0";
                }
                System.Threading.Thread.Sleep(5000);
            }
        }
    }
}
