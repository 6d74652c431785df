/*
 * Handles the server's authentication reply for the main form. onLogin reads the Auth result and
 * copies its edition, shop id and takeaway platform settings into the static ParamInfo values. It
 * then resolves the file-transfer endpoint and either shows the modal Login form or, for the SVR
 * show type, goes straight to succeedLogin. succeedLogin starts the rest of the session: the
 * helper process, timers, user and menu data, the device, an optional second-screen form and a
 * background host lookup. ParamInfo.LOGIN_GUBUM is set by onLogin and read later, both as the
 * helper's argument and to decide whether worker1 runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DRAMEVAN_Library.Enmu;
using DRAMEVAN_Library.Organization;
using DRAMEVAN_Library.Protocol;
using TortaVo.Common;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.DRAMEVAN;
using TortaVo.IXVELIN.Systems;
using TortaVo.GPSkin.Buttons;
using TortaVo.GPSkin.Forms;

namespace TortaVo.OBRILIO
{
    public partial class Main : SkinForm
    {
        /// <summary>
        /// Branches are tried in order: a FORCE_LOGOUT type first, then an invalid user or Status
        /// "9", then Status "0" split by type, then Status "1", "2" and "3". An Auth matching none
        /// of them changes no edition values, and the method still falls through to the worker
        /// check and the image update at the end.
        /// </summary>
        private void onLogin(Auth auth)
        {
            xintiao = 1;
            this.MyAuth = auth;
            // The counter is reset and timerLogin1 stopped before any branching, so this holds for
            // every outcome, including a forced logout.
            LoginTimeCount = 0;
            timerLogin1.Enabled = false;
            // Both payment flags are copied from every reply, whatever its type or status.
            ParamInfo.WEIXIN_PAY = auth.WxPay;
            ParamInfo.ALI_PAY = auth.AliPay;
            {
                //重复登录，强迫退出
                if (auth.type == type.FORCE_LOGOUT)
                {
                    timerLogin1.Enabled = false;
                    // The message box blocks until it is dismissed, and Environment.Exit then ends
                    // the process, so the later steps of this method are not reached on a forced
                    // logout.
                    MessageBox.Show("您家的餐饮系统在别处登录，系统已强迫您退出本系统！");
                    try
                    {
                        System.Environment.Exit(0);
                    }
                    catch (System.Exception exz)
                    {
                        string zjj = exz.Message;
                    }
                }
                //无效之人
                else if (auth.type == type.INVALID_USER || auth.Status=="9")
                {
                    // Free-mode values are a fixed date, no chain membership and LOGIN_GUBUM 0,
                    // which keeps worker1 from starting below.
                    ParamInfo.SYS_DATE = "2000-01-01";
                    ParamInfo.CHAIN_MEM = false;
                    ParamInfo.REG_YN = 0;
                    lbMsg.Text = "当前版本是免费版！";
                    ParamInfo.LOGIN_GUBUM = 0;

                    // Outside the SVR show type the modal Login form decides the outcome: only
                    // DialogResult.OK makes the main form visible and calls succeedLogin, and any
                    // other result skips both. The SVR type skips the dialog and calls
                    // succeedLogin directly.
                    if (MyAuth.ShowType != ShowType.SVR)
                    {

                        // ShowDialog blocks onLogin until the Login form closes, so the worker
                        // check and image update at the end wait for it.
                        Login loginForm = new Login();
                        loginForm.TopMost = true;
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }
                    // These lines run after the dialog closes, whatever its result, so LOGIN_GUBUM
                    // is written as 0 again after succeedLogin has already run.
                    linkLabel1.Text = "免费注册";
                    ParamInfo.LOGIN_GUBUM = 0;
                }

                //网络认证
                else if (auth.Status == "0")
                {
                    if (auth.type == type.FREE_USER)
                    {
                        // The reply's version string becomes SYS_DATE, which gf.setSysImage
                        // receives at the end of onLogin.
                        ParamInfo.SYS_DATE = auth.version;
                        ParamInfo.CHAIN_MEM = MyAuth.isMember;
                        ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();

                        linkLabel1.Text = "升级版本";
                        lbMsg.Text = "当前版本是免费版！";
                        ParamInfo.LOGIN_GUBUM = 0;


                        if (MyAuth.ShowType != ShowType.SVR)
                        {

                            Login loginForm = new Login();
                            loginForm.TopMost = true;
                            if (loginForm.ShowDialog() == DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }
                    }
                    else if(auth.type == type.TRIAL_USER)
                    {
                        //试用
                        ParamInfo.SYS_DATE = auth.version;
                        lbMsg.Text = "网络认证" + auth.version + "到期，请及时升级！";
                        // A trial gets LOGIN_GUBUM 3, the same as ENT_CODE and Status "3", so
                        // worker1 starts and the IxvaBex helper receives "3" as its argument.
                        ParamInfo.LOGIN_GUBUM = 3;
                        ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                        ParamInfo.YINGYE = MyAuth.isYingye;
                        ParamInfo.CHAIN_MEM = MyAuth.isMember;
                        // Meituan must hold at least five '≌'-separated parts and Eleme at least
                        // three, or the index throws. onLogin has no catch, so the exception
                        // leaves the method before the endpoint, dialog and worker steps. Example:
                        // a Meituan value "a≌b≌c≌d≌e" gives MEITUAN_ID "a" and MEITUAN_SHANHUI
                        // "e".
                        ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                        ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                        ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                        ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                        ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                        ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                        ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                        ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                        // The MSW_IP host is resolved and the first address returned is used with
                        // APP_PORT. APP_PORT must parse as an integer or Convert.ToInt32 throws,
                        // and this branch rebuilds the endpoint on every reply.
                        System.Net.IPHostEntry ipe = System.Net.Dns.GetHostByName(ParamInfo.MSW_IP);
                        System.Net.IPAddress ip = ipe.AddressList[0];
                        Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));

                        if (MyAuth.ShowType != ShowType.SVR)
                        {

                            Login loginForm = new Login();
                            loginForm.TopMost = true;
                            if (loginForm.ShowDialog() == DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }


                        linkLabel1.Text = "升级版本";
                    }
                    else if (auth.type == type.ENT_CODE)
                    {
                        //码证
                        ParamInfo.SYS_DATE = auth.version;
                        ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                        ParamInfo.YINGYE = MyAuth.isYingye;
                        ParamInfo.CHAIN_MEM = MyAuth.isMember;
                        ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                        ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                        ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                        ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                        ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                        ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                        ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                        ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];


                        // Unlike the trial, professional and network branches, this one keeps an
                        // existing endpoint and only resolves the host when none has been set yet.
                        if (Global.FileTransmitServerEP == null)
                        {
                            System.Net.IPHostEntry ipe = System.Net.Dns.GetHostByName(ParamInfo.MSW_IP);
                            System.Net.IPAddress ip = ipe.AddressList[0];
                            Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        }

                        lbMsg.Text = "";
                        ParamInfo.LOGIN_GUBUM = 3;

                        if (MyAuth.ShowType != ShowType.SVR)
                        {

                            Login loginForm = new Login();
                            loginForm.TopMost = true;
                            if (loginForm.ShowDialog() == DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }
                        // The link is hidden for this type rather than relabelled.
                        linkLabel1.Visible = false;
                    }
                    // TEST_YN is set for every Status "0" reply, even when its type matches none
                    // of the three cases above.
                    ParamInfo.TEST_YN = 1;

                }
                //专业版
                else if (auth.Status == "1")
                {
                    ParamInfo.SYS_DATE = auth.version;
                    lbMsg.Text = "当前版本是专业版！";
                    // Professional maps to LOGIN_GUBUM 1, the only paid edition below the worker1
                    // threshold further down.
                    ParamInfo.LOGIN_GUBUM = 1;
                    ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                    ParamInfo.YINGYE = MyAuth.isYingye;
                    ParamInfo.CHAIN_MEM = MyAuth.isMember;
                    ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                    ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                    ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                    ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                    ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                    ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                    ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                    ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                    System.Net.IPHostEntry ipe = System.Net.Dns.GetHostByName(ParamInfo.MSW_IP);
                    System.Net.IPAddress ip = ipe.AddressList[0];
                    Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));

                    if (MyAuth.ShowType != ShowType.SVR)
                    {

                        Login loginForm = new Login();
                        loginForm.TopMost = true;
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }
                    linkLabel1.Text = "升级版本";
                }
                //网络版
                else if (auth.Status == "2")
                {
                    ParamInfo.SYS_DATE = auth.version;

                    lbMsg.Text = "当前版本是网络版！";
                    // The network edition gets LOGIN_GUBUM 2, which together with 3 is what starts
                    // worker1 below.
                    ParamInfo.LOGIN_GUBUM = 2;
                    ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                    ParamInfo.YINGYE = MyAuth.isYingye;
                    ParamInfo.CHAIN_MEM = MyAuth.isMember;
                    ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                    ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                    ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                    ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                    ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                    ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                    ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                    ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                    System.Net.IPHostEntry ipe = System.Net.Dns.GetHostByName(ParamInfo.MSW_IP);
                    System.Net.IPAddress ip = ipe.AddressList[0];
                    Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));

                    if (MyAuth.ShowType != ShowType.SVR)
                    {

                        Login loginForm = new Login();
                        loginForm.TopMost = true;
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }
                    linkLabel1.Text = "升级版本";
                }
                //自购版
                else if (auth.Status == "3")
                {
                    ParamInfo.SYS_DATE = auth.version;
                    ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                    ParamInfo.YINGYE = MyAuth.isYingye;
                    ParamInfo.CHAIN_MEM = MyAuth.isMember;
                    ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                    ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                    ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                    ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                    ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                    ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                    ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                    ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                    // As with ENT_CODE, an endpoint set by an earlier reply is kept.
                    if (Global.FileTransmitServerEP == null)
                    {
                        System.Net.IPHostEntry ipe = System.Net.Dns.GetHostByName(ParamInfo.MSW_IP);
                        System.Net.IPAddress ip = ipe.AddressList[0];
                        Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                    }

                    lbMsg.Text = "";
                    ParamInfo.LOGIN_GUBUM = 3;

                    if (MyAuth.ShowType != ShowType.SVR)
                    {

                        Login loginForm = new Login();
                        loginForm.TopMost = true;
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }

                    linkLabel1.Visible = false;
                }
            }
            // Worked values: Status "1" gives 1 and worker1 stays idle; Status "2" gives 2, and
            // Status "3", a trial or ENT_CODE give 3, and these start worker1. Free and invalid
            // replies give 0.
            if (ParamInfo.LOGIN_GUBUM>1)
            {
                worker1.RunWorkerAsync();
            }

            // Reached after whichever branch ran, once any Login dialog has closed, using the
            // SYS_DATE that branch set.
            gf.setSysImage(ParamInfo.SYS_DATE);
            LoadingHelper.CloseForm();
        }

        /// <summary>
        /// Called from onLogin once a login is accepted. An exception from any step below is caught
        /// and its message shown, which also stops the remaining steps at that point.
        /// </summary>
        public void succeedLogin()
        {
            try
            {
                // Every running IxvaBex process is killed first, so only the one started here
                // remains. It receives the current edition as its argument, for example "1" for
                // professional.
                if (ParamInfo.ISUSEPOS == "1")
                {
                    string proName = "IxvaBex";
                    Process[] processList = Process.GetProcesses();
                    foreach (Process process in processList)
                    {
                        if (proName == process.ProcessName)
                        {
                            // ProcessName carries no extension, so the comparison is with the bare
                            // name.
                            process.Kill();
                        }
                    }
                    System.Diagnostics.ProcessStartInfo StartInfo = new System.Diagnostics.ProcessStartInfo();
                    // The executable is looked up in the application's startup folder, and if
                    // Process.Start fails the catch below shows the error and skips every later
                    // step.
                    StartInfo.FileName = Application.StartupPath + "\\IxvaBex.exe";
                    StartInfo.Arguments = ParamInfo.LOGIN_GUBUM.ToString();
                    StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                    System.Diagnostics.Process.Start(StartInfo);
                }
                Touch_Load();

                Control.CheckForIllegalCrossThreadCalls = false;

                CIDinfo = "";
                timer1.Enabled = true;
                //重绘窗体，减少失真
                this.DoubleBuffered = true;
                // strIdx stays 1 while user data, the menu, the device and the extra form are set
                // up, and returns to 0 afterwards. An exception in between leaves it at 1.
                strIdx = 1;
                GetUserInfo();
                SetMenuInfo("06");
                declareJD.OpenDevice();
                beginGetCID();
                if (ParamInfo.KEXIAN == "1")
                {
                    Screen[] screen = Screen.AllScreens;
                    // The extra form is only shown with more than one screen. Example: screen[0]
                    // at (0,0) and screen[1] at (1920,0) give a nonzero X, so the form opens
                    // maximized at screen[1]'s location. When screen[1] starts at X 0, it goes to
                    // screen[0]'s location instead.
                    if (screen.Length > 1)
                    {
                        if (screen[1].Bounds.Location.X == 0)
                        {
                            AD ad = new AD();
                            ad.FormBorderStyle = FormBorderStyle.None;
                            ad.Left = screen[0].Bounds.Width;
                            ad.Top = screen[0].Bounds.Height;
                            ad.StartPosition = FormStartPosition.Manual;
                            ad.Location = screen[0].Bounds.Location;
                            Point point = new Point(screen[0].Bounds.Location.X, screen[0].Bounds.Location.Y);
                            ad.Location = point;
                            ad.WindowState = FormWindowState.Maximized;
                            ad.Show();
                        }
                        else {
                            AD ad = new AD();
                            ad.FormBorderStyle = FormBorderStyle.None;
                            ad.Left = screen[1].Bounds.Width;
                            ad.Top = screen[1].Bounds.Height;
                            ad.StartPosition = FormStartPosition.Manual;
                            ad.Location = screen[1].Bounds.Location;
                            Point point = new Point(screen[1].Bounds.Location.X, screen[1].Bounds.Location.Y);
                            ad.Location = point;
                            ad.WindowState = FormWindowState.Maximized;
                            ad.Show();
                        }
                    }


                }
                strIdx = 0;
                // The background lookup starts only when both VPN values are non-empty and the
                // reply was neither an invalid user nor Status "9". The return skips nothing else,
                // since this is the last step.
                if (ParamInfo.VPN_ID != "" && ParamInfo.VPN_PW != "")
                {
                    if (MyAuth.type == type.INVALID_USER || MyAuth.Status == "9")
                    {
                        return;
                    }
                    else
                    {
                        Thread autoSynthread = new Thread(GetHostNameByIp);
                        // IsBackground lets the process exit without waiting for this thread.
                        autoSynthread.IsBackground = true;
                        autoSynthread.Start();
                    }
                }

            }
            catch (System.Exception SE)
            {
                MessageBox.Show(SE.Message);
            }
        }
        /// <summary>
        /// This method send the message to the server
        /// </summary>
        /// <param name="e">The message data</param>
        public void SendMessageToServer(DRAMEVAN_Library.Protocol.Element e)
        {
            // from is stamped before the connection check, so the element is changed even when it
            // is not sent.
            e.from = this.MyAuth.UserID;
            // Without a live, undisposed connection the message is dropped with no error and no
            // retry.
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(e);
        }

        /// <summary>
        /// This method send the message to the server
        /// </summary>
        /// <param name="e">The message data</param>
        public void SendMessageToServer(object e)
        {
            // This overload wraps the object with Factory.CreateXMLMsg and sets no sender, and it
            // drops the message under the same connection test.
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(DRAMEVAN_Library.Protocol.Factory.CreateXMLMsg(e));
        }

        public void Close(bool IsCloseCon)
        {
        }

        public void UpdateUser(UserVcard card)
        {
            // The type is forced to REGISTERED_USER on the caller's card. The object cast then
            // selects the CreateXMLMsg overload rather than the Element one, so no from value is
            // stamped.
            card.type = DRAMEVAN_Library.Protocol.type.REGISTERED_USER;
            SendMessageToServer((object)card);
        }


    }
}
