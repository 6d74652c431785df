/*
 * Main window of the application. On load it shows a login dialog and picks the free-edition path
 * or a cloud login from ParamInfo flags, then downloads advert images that timer1 rotates and that
 * open their links in the browser when clicked. Button handlers gate features by
 * ParamInfo.LOGIN_GUBUM and REG_YN and send lower tiers to registration or purchase dialogs.
 * Caller ID callbacks registered through declareJD open a take-away order for an incoming number
 * on the UI thread. Touch_Load starts a LAN socket server whose menu requests pass through the
 * msg, cip and file-name fields to a BackgroundWorker that sends the menu database file to the
 * requesting terminal.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.GPSkin.Forms;
using System.Timers;
using System.ComponentModel;
using System.Diagnostics;
using TortaVo.Common.Function;
using System.Data;
using System.Net;
using System.Collections.Specialized;
using TortaVo.GPSkin.Buttons;
using TortaVo.OBRILIO;

namespace TortaVo.OBRILIO
{
    public partial class MainC : SkinForm
    {
        /// <summary>
        /// Holds components created by the designer code; it stays null unless that code assigns
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 公共类
        protected GlovalFunction gf = new GlovalFunction();
        // 父类
        private TortaVo.Common.Controls.BaseForm bf = new TortaVo.Common.Controls.BaseForm();
        // 菜单表
        private TortaVo.Common.Files.DataSetInfo.tbMenuDataTable tbPowerMenu = new TortaVo.Common.Files.DataSetInfo.tbMenuDataTable();
        // 监听扫描仪
        private ScanerHook listener = new ScanerHook();

        // 是否有未来电显示，1为有
        private int state = 0;
        // 当前扫描数值
        private int strFlag = 0;
        //会员手机号
        private String[] arrMember = new string[0] { };
        //是否店长权限
        private String dzkq = "";
        //空闲中无操作状态，1为空闲中
        private int isAct = 0;
        //广告图片列表
        private Image[] ad_img_lst = new Image[0];
        //广告链接列表
        private String[] ad_lnk_lst = new String[1];
        //广告图片index
        private int ad_img_indx = 0;
        /// <summary>
        /// Public so other code can read or set it; nothing in this class assigns it.
        /// </summary>
        public DRAMEVAN_Library.Protocol.Auth auth = null;
        private DRAMEVAN_Library.Net.TCPClient tcpClient = null;
        private DRAMEVAN_Library.Protocol.Auth MyAuth = null;
        private int LoginTimeCount = 0;
        private int xintiao = 1;
        private string sRemoteInfo = "";
        private string sRemoteBaseInfo = "";
        private string bkDbName = "";
        private string strCom = "";
        /// <summary>
        /// Read by worker_DoWork: the value "4" selects a file transfer, and any other value is
        /// sent to the terminal as plain text.
        /// </summary>
        private string msg = "";
        private int getDB = 0;
        private DataSet dsGuadan = new DataSet();
        private decimal salePrice = 0;
        private string jdName = "";
        private int jdIndex = 0;
        // 来电显示：按键信息与回调（回调存于字段，防止被回收）
        private string CIDinfo = "";
        /// <summary>
        /// Kept as fields so the delegates stay referenced for as long as the native library can
        /// call them back.
        /// </summary>
        private declareJD.JDOnKeyPress myOnKeyPress;
        private declareJD.funcTelReadNo myTelReadNo;
        // 来电打开的外卖单
        private TakeAway frmTakeAway;
        // 局域网终端服务与向终端发送文件的后台线程
        private SocketManager socketManager;
        /// <summary>
        /// Runs one transfer at a time on a background thread; the menu request handler waits on
        /// IsBusy before reusing it.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Target terminal address, parsed by IPAddress.Parse in worker_DoWork, so it must hold a
        /// valid IP string before the worker starts.
        /// </summary>
        private string cip = "";
        /// <summary>
        /// Full local path of the file to send, paired with safeFileNames, which is the name passed
        /// along with the file.
        /// </summary>
        private string fileNames = "";
        private string safeFileNames = "";
        // ---------------------------------
        /// <summary>
        /// 主构造函数
        /// </summary>
        public MainC()
        {
            // Visual styles are enabled before InitializeComponent so the controls it creates pick
            // up the themed rendering.
            Application.EnableVisualStyles();
            InitializeComponent();
            // 初始化系统参数
            gf = new GlovalFunction();
            gf.SetSystemConfig();
            // These three style flags make the form paint itself into an off-screen buffer during
            // WM_PAINT, which avoids flicker when the advert image is redrawn.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            // The scanner hook raises ScanerEvent for scanned input; the subscription is made once
            // here, and MainC_FormClosed stops the listener.
            listener.ScanerEvent += new ScanerHook.ScanerDelegate(Listener_ScanerEvent);

        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainC_Load(object sender, EventArgs e)
        {
            // The form stays hidden while the login dialog runs; if that dialog does not return
            // OK, nothing below runs and the window is never shown.
            this.Visible = false;
            Login fm = new Login();
            fm.TopMost = true;
            if (fm.ShowDialog() == DialogResult.OK)
            {
                // Both branches fall back to the free edition when PING_YN is not "1" or the VPN
                // credentials are empty; the second branch shows the window only on that fallback and
                // leaves it to the cloud login, whose 默认 reply shows the login and then the window.
                if (gf.CheckJiamigou())
                {
                    // In this branch the window becomes visible before any login path runs, so the
                    // cloud login shows over a visible main window.
                    this.Visible = true;
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (ParamInfo.VPN_ID != "" && ParamInfo.VPN_PW != "")
                        {
                            WebLogin(DRAMEVAN_Library.Enmu.ShowType.Normal);
                        }
                        else
                        {
                            label5.Text = ("当前版本是免费版！");
                            ParamInfo.LOGIN_GUBUM = 0;
                            ParamInfo.REG_YN = 0;
                            linkLabel1.Text = ("升级版本");
                            succeedLogin();
                        }
                    }
                    else
                    {
                        label5.Text = ("当前版本是免费版！");
                        ParamInfo.LOGIN_GUBUM = 0;
                        ParamInfo.REG_YN = 0;
                        linkLabel1.Text = ("升级版本");
                        succeedLogin();
                    }
                }
                else
                {
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (ParamInfo.VPN_ID != "" && ParamInfo.VPN_PW != "")
                        {
                            WebLogin(DRAMEVAN_Library.Enmu.ShowType.默认);
                        }
                        else
                        {
                            this.Visible = true;
                            label5.Text = ("当前版本是免费版！");
                            ParamInfo.LOGIN_GUBUM = 0;
                            ParamInfo.REG_YN = 0;
                            linkLabel1.Text = ("升级版本");
                            succeedLogin();
                        }
                    }
                    else
                    {
                        this.Visible = true;
                        label5.Text = ("当前版本是免费版！");
                        ParamInfo.LOGIN_GUBUM = 0;
                        ParamInfo.REG_YN = 0;
                        linkLabel1.Text = ("升级版本");
                        succeedLogin();
                    }
                }

                // Adverts are fetched only when the server is reachable. The shop id is posted and
                // the reply is split on '↑'. The last part is a Base64 image shown first in slot
                // 0, and each earlier part is a link. For example, a reply "a↑b↑<base64>" gives
                // three slots: slot 0 from the Base64 data, and slots 1 and 2 from ad1.jpg and
                // ad2.jpg.
                if (ParamInfo.PING_YN == "1")
                {
                    WebClient wc = new WebClient();
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    NameValueCollection nc = new NameValueCollection();
                    nc.Add("yingye_data", ParamInfo.SHOP_ID);
                    byte[] result2 = wc.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GuangGao_img/0?sid=" + ParamInfo.SHOP_ID, "POST", nc);
                    String robj = System.Text.Encoding.UTF8.GetString(result2);
                    // The split always yields at least one element, so the last-element index
                    // below is at least 0 even for an empty reply.
                    ad_lnk_lst = robj.Split('↑');
                    ad_img_lst = new Image[ad_lnk_lst.Length];
                    byte[] buffer1 = Convert.FromBase64String(ad_lnk_lst[ad_lnk_lst.Length - 1]);
                    MemoryStream ms1 = new MemoryStream(buffer1, 0, buffer1.Length);
                    try
                    {
                        ms1.Write(buffer1, 0, buffer1.Length);
                        ad_img.Image = Image.FromStream(ms1, true);
                        ad_img_lst[0] = ad_img.Image;
                    }
                    finally
                    {
                        ms1.Dispose();
                    }

                    // Image i+1 is downloaded from the file numbered i+1, so slot k matches link
                    // ad_lnk_lst[k-1]; ad_img_Click depends on this offset.
                    for (int ii2 = 0; ii2 < ad_lnk_lst.Length - 1; ii2++)
                    {
                        Image imgA = Image.FromStream(WebRequest.Create(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/CanyinXitong/ad" + (ii2 + 1) + ".jpg").GetResponse().GetResponseStream());
                        ad_img_lst[ii2 + 1] = imgA;
                    }
                }

                // For one particular server host the btn11 button is hidden and btn12 is moved to
                // a fixed spot in the toolbar.
                if (ParamInfo.MSW_IP.ToLower() == "pos-vendor.example")
                {
                    btn11.Visible = false;
                    btn12.Location = new Point(577, 7);
                }

                label33.Text = ("服务商：" + ParamInfo.SEVICE_CON + "  电话：" + ParamInfo.SEVICE_TEL + "  网站：www." + ParamInfo.MSW_IP);
            }
        }
        /// <summary>
        /// Only forwards to the base property and adds no behaviour of its own.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get
            {
                return base.DoubleBuffered;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }
        /// <summary>
        /// Maps the shown slot back to its link. Slot 0 holds the Base64 image, which has no link,
        /// so a click there does nothing. For example, index 2 opens ad_lnk_lst[1]. With no images
        /// the first link element is used.
        /// </summary>
        private void ad_img_Click(object sender, EventArgs e)
        {
            if (ad_img_lst.Length == 0)
                OpenAdLink(ad_lnk_lst[0]);
            else
            {
                if (ad_img_indx > 0)
                    OpenAdLink(ad_lnk_lst[ad_img_indx - 1]);
            }
        }
        /// <summary>
        /// Only absolute http or https URIs are passed to the shell. Anything else, including a
        /// null or relative string, is ignored without a message, so a bad link cannot start some
        /// other program.
        /// </summary>
        private static void OpenAdLink(string link)
        {
            Uri uri;
            if (Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }
        /// <summary>
        /// Restarts worker1 after each run until sRemoteInfo equals its three-sign literal and,
        /// when SYS_TYPE is "2", sRemoteBaseInfo also equals its eight-sign literal; the polling
        /// stops only when both hold.
        /// </summary>
        private void worker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (sRemoteInfo != "§§§" || (ParamInfo.SYS_TYPE == "2" && sRemoteBaseInfo != "§§§§§§§§"))
            {
                worker1.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Counts timer1 ticks between advert changes; the image changes on every 32nd tick,
        /// because the count climbs from 0 to 31 before the check at 246 passes.
        /// </summary>
        int adTicks = 0;
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is switched off while the handler runs and back on at the end, so a slow
            // image swap cannot overlap the next tick.
            timer1.Enabled = false;
            if (adTicks > 30)
            {
                adTicks = 0;
                ad_img_indx++;
                // Wraps to the first image after the last; with an empty list (no adverts were
                // fetched) the index also falls back to 0 and the picture stays as it is.
                if (ad_img_indx > ad_img_lst.Length - 1)
                {
                    ad_img_indx = 0;
                }
                if (ad_img_lst.Length > 0)
                {
                    ad_img.Image = ad_img_lst[ad_img_indx];
                }
            }
            else
            {
                adTicks++;
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// Set to 0 by MainC_FormClosing just before the process ends.
        /// </summary>
        int ping_wh = 1;
        /// <summary>
        /// 向程序服务器发送心跳
        /// </summary>
        private void Heartbeat()
        {
            // The heartbeat is a presence message of type normal, sent from the VPN_ID account
            // with id "Heartbeat", through SendMessageToServer.
            DRAMEVAN_Library.Protocol.Presence Xintiao = new DRAMEVAN_Library.Protocol.Presence();
            Xintiao.type = DRAMEVAN_Library.Protocol.type.normal;
            Xintiao.from = ParamInfo.VPN_ID;
            Xintiao.id = "Heartbeat";
            SendMessageToServer(Xintiao);
        }

        /// <summary>
        /// 显示外卖订单列表
        /// </summary>
        private void showDingcan()
        {
            // Looks for an open form by its Name property; an existing list is brought to the
            // front and restored from minimized instead of opening a second one.
            bool isOpen = false;
            WaimaiList frmList = new WaimaiList();
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Name == "WaimaiList")
                {
                    isOpen = true;
                    frmList = (WaimaiList)frm;
                    frm.Activate();
                    frm.WindowState = FormWindowState.Normal;
                    break;
                }
            }
            if (!isOpen)
            {
                frmList = new WaimaiList();
                // A new list opens modally, so this call returns only after the user closes it.
                frmList.ShowDialog();
            }
        }

        /// <summary>
        /// One handler serves several toolbar buttons and picks the action by the sender's Name.
        /// LOGIN_GUBUM 0 sends the user to registration when REG_YN is 0 and to purchase otherwise.
        /// Value 1 is sent to purchase for btn2 and yingxiao. Any other value opens the feature.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Name == "btn2")
            {
                // The queue feature also needs the server, so a PING_YN of "0" stops it before any
                // tier check.
                if (ParamInfo.PING_YN == "0")
                {
                    MessageBox.Show("因服务器无法连接，无法使用此功能！");
                }
                else
                {
                    if (ParamInfo.LOGIN_GUBUM == 0)
                    {
                        MessageBox.Show("免费版无法使用此功能！", "升级版本");
                        if (ParamInfo.REG_YN == 0)
                        {
                            Register reg = new Register();
                            reg.ShowDialog();
                        }
                        else
                        {
                            new BuyService().ShowDialog();
                        }
                    }
                    else if (ParamInfo.LOGIN_GUBUM == 1)
                    {
                        MessageBox.Show("专业版无法使用此功能！", "升级版本");
                        new BuyService().ShowDialog();
                    }
                    else
                    {
                        new Paidui().ShowDialog();
                    }
                }
            }
            else if (((Button)sender).Name == "btn3")
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("免费版无法使用此功能！", "升级版本");
                    if (ParamInfo.REG_YN == 0)
                    {
                        Register reg = new Register();
                        reg.ShowDialog();
                    }
                    else
                    {
                        new BuyService().ShowDialog();
                    }
                }
                else
                {
                    // ISUSETOUCH chooses between the normal and the touch take-away form; both
                    // open modeless with an empty phone number.
                    if (ParamInfo.ISUSETOUCH == "0")
                    {
                        new TakeAway("").Show();
                    }
                    else
                    {
                        TakeAwayT frmT = new TakeAwayT("");
                        frmT.Show();
                    }
                }
            }
            else if (((Button)sender).Name == "btn6")
            {
                new ConsumListS().ShowDialog();
            }
            else if (((Button)sender).Name == "btn9")
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("免费版无法使用此功能！", "升级版本");
                    if (ParamInfo.REG_YN == 0)
                    {
                        Register reg = new Register();
                        reg.ShowDialog();
                    }
                    else
                    {
                        new BuyService().ShowDialog();
                    }
                }
                else
                {
                    // Ending the shift requires a new login. If that login is cancelled, the
                    // process is terminated instead of returning to the main window.
                    if (new EndWork().ShowDialog() == DialogResult.OK)
                    {
                        Login fm = new Login();
                        fm.TopMost = true;
                        fm.ShowInTaskbar = false;
                        if (fm.ShowDialog() == DialogResult.OK)
                        {
                        }
                        else
                        {
                            Process.GetCurrentProcess().Kill();
                            System.Windows.Forms.Application.ExitThread();
                            System.Environment.Exit(0);
                            System.Windows.Forms.Application.Exit();
                        }
                    }
                }
            }
            else if (((Button)sender).Name == "btn10")
            {
                new IXVELIN.Menbers.CardMoneyM().ShowDialog();
            }
            else if (((Button)sender).Name == "btn11")
            {
                new Daijia().ShowDialog();
            }
            else if (((Button)sender).Name == "btn12")
            {
                // Toggles the system panel. When it opens it is placed at (3,60) and sized from
                // the form. For example, a 1024×768 form gives a panel 1016 wide and 680 high.
                if (pnlSystem.Visible)
                {
                    pnlSystem.Visible = false;
                }
                else
                {
                    pnlSystem.Location = new Point(3, 60);
                    pnlSystem.Width = this.Width - 8;
                    pnlSystem.Height = this.Height - 88;
                    pnlSystem.Visible = true;
                }
            } else if (((Button)sender).Name == "yingxiao")
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    MessageBox.Show("免费版无法使用此功能！", "升级版本");
                    if (ParamInfo.REG_YN == 0)
                    {
                        Register reg = new Register();
                        reg.ShowDialog();
                    }
                    else
                    {
                        new BuyService().ShowDialog();
                    }
                }
                else if (ParamInfo.LOGIN_GUBUM == 1)
                {
                    MessageBox.Show("专业版无法使用此功能！", "升级版本");
                    new BuyService().ShowDialog();
                }
                else
                {
                    new Yingxiao().ShowDialog();
                }
            }
        }

        private void btnCloseSys_Click(object sender, EventArgs e)
        {
            pnlSystem.Visible = false;
        }
        /// <summary>
        /// 确认退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainC_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {

                // Answering No cancels the close; answering Yes ends the whole process at once
                // instead of letting the normal close sequence finish.
                if (MessageBox.Show("您确定要退出系统吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    ping_wh = 0;
                    try
                    {
                        Process.GetCurrentProcess().Kill();
                        System.Windows.Forms.Application.ExitThread();
                        System.Environment.Exit(0);
                        System.Windows.Forms.Application.Exit();
                    }
                    catch (Exception ey)
                    {
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 点击升级服务按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ParamInfo.PING_YN == "0")
            {
                MessageBox.Show("因服务器无法连接，无法使用此功能！");
            }
            else
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    if (ParamInfo.REG_YN == 1)
                    {
                        new BuyService().ShowDialog();
                    }
                    else
                    {
                        new Register().ShowDialog();
                    }
                }
                else
                {
                    new BuyService().ShowDialog();
                }
            }

        }

        private void MainC_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The scanner hook is stopped first so its listener is released before the process
                // ends.
                listener.Stop();
                Process.GetCurrentProcess().Kill();
                System.Windows.Forms.Application.ExitThread();
                System.Environment.Exit(0);
                System.Windows.Forms.Application.Exit();
            }
            catch (Exception ey)
            {
                string strEy = ey.Message;
            }
        }

        /// <summary>
        /// Has the same logic as the LinkLabelLinkClicked overload above but takes plain EventArgs,
        /// so it can be attached to a handler of either signature.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, EventArgs e)
        {
            if (ParamInfo.PING_YN == "0")
            {
                MessageBox.Show("因服务器无法连接，无法使用此功能！");
            }
            else
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    if (ParamInfo.REG_YN == 1)
                    {
                        new BuyService().ShowDialog();
                    }
                    else
                    {
                        new Register().ShowDialog();
                    }
                }
                else
                {
                    new BuyService().ShowDialog();
                }
            }
        }

        private void MainC_Activated(object sender, EventArgs e)
        {
        }
        //系统菜单
        private void btnTopMenu_Click(object sender, EventArgs e)
        {
            // All eight top buttons are reset to the base colour and then only the clicked one is
            // highlighted, so exactly one looks selected.
            GPButton btn = (GPButton)sender;
            btnT01.BaseColor = System.Drawing.Color.LightSalmon;
            btnT02.BaseColor = System.Drawing.Color.LightSalmon;
            btnT03.BaseColor = System.Drawing.Color.LightSalmon;
            btnT04.BaseColor = System.Drawing.Color.LightSalmon;
            btnT05.BaseColor = System.Drawing.Color.LightSalmon;
            btnT06.BaseColor = System.Drawing.Color.LightSalmon;
            btnT07.BaseColor = System.Drawing.Color.LightSalmon;
            btnT08.BaseColor = System.Drawing.Color.LightSalmon;

            btn.BaseColor = System.Drawing.Color.LightCoral;
            if (btn.Name == "btnT01")
            {
                // The menu codes do not follow the button order; for example btnT01 loads "06" and
                // btnT06 loads "01", so keep the pairs together when reordering buttons.
                SetMenuInfo("06");
            }
            else if (btn.Name == "btnT02")
            {
                SetMenuInfo("03");
            }
            else if (btn.Name == "btnT03")
            {
                SetMenuInfo("04");
            }
            else if (btn.Name == "btnT04")
            {
                SetMenuInfo("02");
            }
            else if (btn.Name == "btnT05")
            {
                SetMenuInfo("07");
            }
            else if (btn.Name == "btnT06")
            {
                SetMenuInfo("01");
            }
            else if (btn.Name == "btnT07")
            {
                SetMenuInfo("08");
            }
            else if (btn.Name == "btnT08")
            {
                SetMenuInfo("HP");
            }
        }

        #region 电话来电显示
        /// <summary>
        /// Caller ID callback, which can come from a thread other than the UI thread. On such a
        /// thread it re-enters itself through Invoke on the UI thread. The take-away form opens
        /// only for numbers longer than six characters; shorter input leaves state at 1. It always
        /// returns 0.
        /// </summary>
        public int GetCID(string TeleNo, string time, string DevID)
        {
            // state is set before the thread check so the value is in place when the marshalled
            // call runs on the UI thread.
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
            // Only the key-press registration is guarded. If it throws, the error is shown and the
            // number reader below is still registered.
            try
            {
                myOnKeyPress = new declareJD.JDOnKeyPress(GetKeyPress);
                declareJD.dllOnKeyPress(myOnKeyPress);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            myTelReadNo = new declareJD.funcTelReadNo(GetCID);
            declareJD.dllSetReadNo(myTelReadNo);
        }

        private void GetKeyPress(string key, string devid)
        {
            // Only stores the key and line as text in CIDinfo; no window or order is opened here.
            CIDinfo = "线路" + devid + " : " + key;
        }
        #endregion

        /// <summary>
        /// Sets up the LAN terminal service. The socket server and the menu request handler are set
        /// up first, then the worker. The handler reads the worker field only when a request
        /// arrives, so it needs the worker created at the end of this method.
        /// </summary>
        private void Touch_Load()
        {
            socketManager = new SocketManager();

            // 设置状态
            socketManager.SetState += new SocketManager.SetStateEventHandler(this.SetState);

            socketManager.DownMenuInfo += (_cip) =>
            {
                // A second request waits until the transfer before it has finished.
                lock (menuSendLock)
                {
                    System.Threading.SpinWait.SpinUntil(() => !worker.IsBusy);
                    msg = "4";
                    cip = _cip;
                    fileNames = System.Windows.Forms.Application.StartupPath + "\\MenuData.db";
                    // The "4" prefix on the sent name matches msg "4", which worker_DoWork uses to
                    // choose a file transfer.
                    safeFileNames = "4MenuData.db";
                    worker.RunWorkerAsync();
                }
            };

            // 创建服务器端SOCKET
            int i = socketManager.CreateServerSocket();

            // 获取本机IP地址
            GetLocalHostAddresses();

            // 开启后台线程
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs on the worker thread and reads the fields set by the request handler. The port is
        /// parsed from a fixed string, and whatever SendFile or SendString returns becomes
        /// e.Result.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Net.IPAddress ip = System.Net.IPAddress.Parse(cip);
            int port = int.Parse("5177");
            if (msg == "4")
            {
                e.Result = socketManager.SendFile(fileNames, safeFileNames, ip, port);
            }
            else
            {
                e.Result = socketManager.SendString(msg, ip, port);
            }
        }

        private readonly object menuSendLock = new object();

        /// <summary>
        /// Left empty, so the transfer result in e.Result is not read or reported.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        private void GetLocalHostAddresses()
        {
            IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
        }

        /// <summary>
        /// Subscribed to SocketManager.SetState in Touch_Load; the body is empty, so state reports
        /// have no visible effect.
        /// </summary>
        public void SetState(TransmitState state)
        {
        }
    }
}
