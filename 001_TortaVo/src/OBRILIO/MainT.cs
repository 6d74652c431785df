/*
 * Handles the server's reply to the login check and then sets up the main order window. onLogin
 * reads the reply's type and Status, copies the edition level, shop id and integration settings
 * into ParamInfo, may resolve the file-transmit endpoint, and then exits or runs succeedLogin,
 * either directly or after a modal Login dialog returns OK. succeedLogin restarts the IxvaBex
 * helper, loads the default discount, menu and consumption grid, opens the customer-display
 * outputs, sets the card-entry mode and calls Touch_Load, which starts the socket server and the
 * BackgroundWorker. Menu sends to a client go through that worker, whose DoWork reads the msg, cip
 * and file fields set just before RunWorkerAsync. SendMessageToServer writes to tcpClient only
 * while it is connected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DRAMEVAN_Library.Net;

using DRAMEVAN_Library.Organization;
using DRAMEVAN_Library.Enmu;

using TortaVo.IXVELIN.Systems;

using TortaVo.GPSkin.Buttons;
using TortaVo.GPSkin.Forms;


using TortaVo.Common.Function;
using TortaVo.Common.Controls;

using DRAMEVAN_Library.Protocol;


using System.ComponentModel;

namespace TortaVo.OBRILIO
{
    public partial class MainT : SkinForm
    {
        #region 方法

        /// <summary>
        /// 登陆成功
        /// </summary>
        private void onLogin(DRAMEVAN_Library.Protocol.Auth auth)
        {
            xintiao = 1;
            // MyAuth must hold this reply before any branch calls succeedLogin, because
            // succeedLogin reads MyAuth.type and Status to decide whether to start the VPN thread.
            MyAuth = auth;

            // Any reply, including a disconnect, resets LoginTimeCount and stops timerLogin1.
            LoginTimeCount = 0;
            timerLogin1.Enabled = false;
            // The payment flags are copied before branching, so every reply type sets them.
            ParamInfo.WEIXIN_PAY = auth.WxPay;
            ParamInfo.ALI_PAY = auth.AliPay;
            // A disconnect reply shows the notice and ends the process, so none of the code after
            // this branch runs.
            if (auth.type == DRAMEVAN_Library.Protocol.type.auth_disconnect)
            {
                timerLogin1.Enabled = false;
                MessageBox.Show("您家的餐饮系统在别处登录，系统已强迫您退出本系统！");
                try
                {
                    Environment.Exit(0);
                }
                catch (Exception e)
                {
                    string aa = e.Message;
                }
            }
            else
            {
                // This is checked before Status, so auth_long or Status "9" wins over any other
                // Status value. It sets a fixed SYS_DATE and LOGIN_GUBUM 0, so worker1 is not
                // started below.
                if (auth.type == DRAMEVAN_Library.Protocol.type.auth_long || auth.Status == "9")
                {
                    ParamInfo.SYS_DATE = "2000-01-01";
                    ParamInfo.CHAIN_MEM = false;
                    ParamInfo.REG_YN = 0;
                    this.label5.Text = "当前版本是免费版！";
                    ParamInfo.LOGIN_GUBUM = 0;
                    // When ShowType is not no, succeedLogin runs only if the modal Login dialog
                    // returns OK, and on any other result the main window is not set up. The same
                    // pattern repeats in every branch below.
                    if (this.MyAuth.ShowType != ShowType.no)
                    {
                        Login logForm = new Login();
                        logForm.TopMost = true;
                        if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }
                    this.linkLabel1.Text = "免费注册";
                    ParamInfo.LOGIN_GUBUM = 0;
                }
                else
                    if (auth.Status == "0")
                    {
                        // Within Status "0" the type picks one of three sub-branches. If it
                        // matches none of them, no ParamInfo value is set here except TEST_YN.
                        if (auth.type == DRAMEVAN_Library.Protocol.type.auth_mianfei)
                        {
                            ParamInfo.SYS_DATE = auth.version;
                            ParamInfo.CHAIN_MEM = MyAuth.isMember;
                            ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                            this.linkLabel1.Text = "升级版本";
                            this.label5.Text = "当前版本是免费版！";
                            ParamInfo.LOGIN_GUBUM = 0;
                            if (this.MyAuth.ShowType != ShowType.no)
                            {
                                Login logForm = new Login();
                                logForm.TopMost = true;
                                if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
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
                        else
                            if (auth.type == DRAMEVAN_Library.Protocol.type.auth_pad)
                            {
                                // auth_pad sets LOGIN_GUBUM to 3, as auth_yun does, so worker1
                                // starts later. It also puts auth.version into label5 as an expiry
                                // notice.
                                ParamInfo.SYS_DATE = auth.version;
                                this.label5.Text = "网络认证" + auth.version + "到期，请及时升级！";
                                ParamInfo.LOGIN_GUBUM = 3;
                                ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                                ParamInfo.YINGYE = MyAuth.isYingye;
                                ParamInfo.CHAIN_MEM = MyAuth.isMember;
                                // The first string must have at least five ≌-separated parts and
                                // the second at least three, or the indexing throws and onLogin
                                // stops here with no catch. Each value splits the string again.
                                ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                                ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                                ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                                ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                                ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                                ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                                ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                                ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                                // Here the endpoint is always rebuilt from the first address
                                // MSW_IP resolves to and the APP_PORT number. Convert.ToInt32
                                // throws if APP_PORT is not numeric.
                                IPHostEntry hostIP = Dns.GetHostByName(ParamInfo.MSW_IP);
                                IPAddress address = hostIP.AddressList[0];
                                Global.FileTransmitServerEP = new IPEndPoint(IPAddress.Parse(address.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));

                                if (this.MyAuth.ShowType != ShowType.no)
                                {
                                    Login logForm = new Login();
                                    logForm.TopMost = true;
                                    if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        this.Visible = true;
                                        succeedLogin();
                                    }
                                }
                                else
                                {
                                    succeedLogin();
                                }
                                this.linkLabel1.Text = "升级版本";
                            }
                        //云平台
                            else if (auth.type == DRAMEVAN_Library.Protocol.type.auth_yun)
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
                                // Unlike the auth_pad and Status "1"/"2" paths, this one resolves
                                // the endpoint only when none exists yet, so an earlier value is
                                // kept.
                                if (Global.FileTransmitServerEP == null)
                                {
                                    IPHostEntry hostIP = Dns.GetHostByName(ParamInfo.MSW_IP);
                                    IPAddress address = hostIP.AddressList[0];
                                    Global.FileTransmitServerEP = new IPEndPoint(IPAddress.Parse(address.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                                }
                                // auth_yun clears label5 and hides linkLabel1 instead of
                                // relabelling it.
                                this.label5.Text = "";
                                ParamInfo.LOGIN_GUBUM = 3;
                                if (this.MyAuth.ShowType != ShowType.no)
                                {
                                    Login logForm = new Login();
                                    logForm.TopMost = true;
                                    if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        this.Visible = true;
                                        succeedLogin();
                                    }
                                }
                                else
                                {
                                    succeedLogin();
                                }
                                this.linkLabel1.Visible = false;
                            }
                        // This is set for every Status "0" reply, whichever sub-branch ran.
                        ParamInfo.TEST_YN = 1;
                    }
                    else if (auth.Status == "1")
                    {
                        // Status "1" gives LOGIN_GUBUM 1, so worker1 is not started, and it always
                        // rebuilds the endpoint.
                        ParamInfo.SYS_DATE = auth.version;
                        this.label5.Text = "当前版本是专业版！";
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
                        IPHostEntry hostIP1 = Dns.GetHostByName(ParamInfo.MSW_IP);
                        IPAddress address1 = hostIP1.AddressList[0];
                        Global.FileTransmitServerEP = new IPEndPoint(IPAddress.Parse(address1.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        if (this.MyAuth.ShowType != ShowType.no)
                        {
                            Login logForm = new Login();
                            logForm.TopMost = true;
                            if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }
                        this.linkLabel1.Text = "升级版本";
                    }
                    else if (auth.Status == "2")
                    {
                        // Status "2" gives LOGIN_GUBUM 2, which is enough to start worker1 below.
                        ParamInfo.SYS_DATE = auth.version;
                        this.label5.Text = "当前版本是网络版！";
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
                        IPHostEntry hostIP2 = Dns.GetHostByName(ParamInfo.MSW_IP);
                        IPAddress address2 = hostIP2.AddressList[0];
                        Global.FileTransmitServerEP = new IPEndPoint(IPAddress.Parse(address2.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        if (this.MyAuth.ShowType != ShowType.no)
                        {
                            Login logForm = new Login();
                            logForm.TopMost = true;
                            if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }
                        this.linkLabel1.Text = "升级版本";
                    }
                        //云平台
                    else if (auth.Status == "3")
                    {
                        // Status "3" repeats the auth_yun settings at level 3, keeps any existing
                        // endpoint, and also closes the loading form here.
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
                        if (Global.FileTransmitServerEP == null)
                        {
                            IPHostEntry hostIP = Dns.GetHostByName(ParamInfo.MSW_IP);
                            IPAddress address = hostIP.AddressList[0];
                            Global.FileTransmitServerEP = new IPEndPoint(IPAddress.Parse(address.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        }
                        this.label5.Text = "";
                        ParamInfo.LOGIN_GUBUM = 3;
                        if (this.MyAuth.ShowType != ShowType.no)
                        {
                            Login logForm = new Login();
                            logForm.TopMost = true;
                            if (logForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                this.Visible = true;
                                succeedLogin();
                            }
                        }
                        else
                        {
                            succeedLogin();
                        }
                        this.linkLabel1.Visible = false;
                        LoadingHelper.CloseForm();
                    }
            }
            // Only levels 2 and 3 start worker1. For example, Status "2" gives 2 and starts it,
            // while Status "1" gives 1 and does not. A Status outside the handled values leaves
            // LOGIN_GUBUM at whatever it held before.
            if (ParamInfo.LOGIN_GUBUM > 1)
            {
                worker1.RunWorkerAsync();
            }
            // SYS_DATE is the fixed date in the auth_long/Status "9" branch and auth.version in
            // the others.
            gf.setSysImage(ParamInfo.SYS_DATE);
            LoadingHelper.CloseForm();
        }

        /// <summary>
        /// Sets up the main window after login and depends on the ParamInfo and MyAuth values
        /// onLogin has just set. If any step throws, the remaining steps are skipped and the
        /// message is shown in a box.
        /// </summary>
        public void succeedLogin()
        {


            #region
            try
            {
                state = 0;
                strCom = "";

                touchInfo = new TouchInfo();
                m = 0;
                components = null;
                #region POS
                // Any running IxvaBex process is killed before a new one starts, so only one
                // copy runs. The new copy receives the edition level as its only argument.
                if (ParamInfo.ISUSEPOS == "1")
                {
                    string str_begin = "IxvaBex";
                    System.Diagnostics.Process[] myProcesses = System.Diagnostics.Process.GetProcesses();
                    foreach (System.Diagnostics.Process myProcess in myProcesses)
                    {
                        if (str_begin == myProcess.ProcessName)
                        {
                            myProcess.Kill();
                        }
                    }
                    ProcessStartInfo prow = new ProcessStartInfo();
                    // The helper is expected beside the application executable. If Process.Start
                    // fails, the catch below reports the failure and the rest of the setup is
                    // skipped.
                    prow.FileName = Application.StartupPath + "\\IxvaBex.exe";
                    prow.Arguments = ParamInfo.LOGIN_GUBUM.ToString();
                    prow.WindowStyle = ProcessWindowStyle.Normal;
                    System.Diagnostics.Process.Start(prow);
                }
                #endregion
                //跨线程访问修改
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

                CIDinfo = "";

                timer1.Enabled = true;
                DoubleBuffered = true;

                lbUser2.Text = ParamInfo.USER_NAME;
                SetMenuInfo("06");

                declareJD.OpenDevice();

                beginGetCID();
                //客显
                if (ParamInfo.KEXIAN == "1")
                {
                    // With KEXIAN "1" and at least two screens, the AD form is shown borderless
                    // and maximized on one screen. If the second screen starts at X = 0 the first
                    // screen is used, otherwise the second. With a single screen nothing is shown.
                    Screen[] scs = Screen.AllScreens;
                    if (scs.Length > 1)
                    {
                        if (scs[1].Bounds.Location.X == 0)
                        {
                            AD buy = new AD();
                            buy.FormBorderStyle = FormBorderStyle.None;
                            buy.Left = scs[0].Bounds.Width;
                            buy.Top = scs[0].Bounds.Height;
                            buy.StartPosition = FormStartPosition.Manual;
                            // The Location assignments set the final position and replace the Left
                            // and Top values set just above.
                            buy.Location = scs[0].Bounds.Location;
                            System.Drawing.Point p = new System.Drawing.Point(scs[0].Bounds.Location.X, scs[0].Bounds.Location.Y);
                            buy.Location = p;
                            buy.WindowState = FormWindowState.Maximized;
                            buy.Show();
                        }
                        else
                        {
                            AD buy = new AD();
                            buy.FormBorderStyle = FormBorderStyle.None;
                            buy.Left = scs[1].Bounds.Width;
                            buy.Top = scs[1].Bounds.Height;
                            buy.StartPosition = FormStartPosition.Manual;
                            buy.Location = scs[1].Bounds.Location;
                            System.Drawing.Point p = new System.Drawing.Point(scs[1].Bounds.Location.X, scs[1].Bounds.Location.Y);
                            buy.Location = p;
                            buy.WindowState = FormWindowState.Maximized;
                            buy.Show();
                        }
                    }
                }

                pnlNum.Visible = false;

                strFlag = 1;
                btnMemo.Tag = "";

                // LANGUAGE_FLAG is appended to a column name, so it is kept only if it holds just
                // letters, digits and underscores; otherwise the base DiscountName column is read.
                // For example, "EN" selects DiscountNameEN, aliased back to DiscountName.
                string languageFlag = ParamInfo.LANGUAGE_FLAG ?? "";
                if (!Regex.IsMatch(languageFlag, "^[A-Za-z0-9_]*$"))
                {
                    languageFlag = "";
                }
                strCom = "SELECT DiscountID,DiscountName" + languageFlag + " DiscountName,IsDefault FROM TBDiscountType WHERE UseYn=0 and IsDefault='1'";
                DataTable dt1 = SqlHelper.ExecuteTables(strCom);
                // The first active default row supplies the discount. With no such row, the combo
                // falls back to a fixed label with Tag "0".
                if (dt1.Rows.Count > 0)
                {
                    cmbDisCount.Text = dt1.Rows[0]["DiscountName"].ToString();
                    cmbDisCount.Tag = dt1.Rows[0]["DiscountID"].ToString();
                }
                else
                {
                    cmbDisCount.Text = "普通消费";
                    cmbDisCount.Tag = "0";
                }

                GetConsumMain();
                //获取菜单列表
                pnlMenu.MaximumSize = new Size(gbMenu.Width - 10, 0);
                pnlMenu.Size = new Size(gbMenu.Width - 10, 0);
                GetMenuList();

                CreateConsumTable();
                gvConsum.DataSource = dtConsum;

                // txt starts out pointing at txtID, which is highlighted light yellow.
                txt = txtID;
                txt.BackColor = Color.LightYellow;

                // Any KEXIAN other than "0" opens a display on the serial port named "COM" plus
                // that value; "1" gives COM1. The constructor receives 2400, the name of
                // StopBits.One and 8. So KEXIAN "1" uses both the AD window above and COM1.
                if (ParamInfo.KEXIAN != "0")
                {
                    string tagString2 = "2400";
                    string order = StopBits.One.ToString();
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse(tagString2), order, 8);
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPriceY.Text);
                }

                arrMember = new string[] { };
                getDisCountInfo();

                // strFlag stays 1 while the setup steps above run and drops to 0 here, before
                // setKexian.
                strFlag = 0;
                strFlag1 = 1;
                setKexian();
                #endregion
                listener.Start();

                // Card entry has three modes. "0" leaves card and password editable. "1" makes the
                // card field read-only and clears and disables the password. "2" disables the card
                // field and clears and disables the password. Any other value leaves the controls
                // unchanged.
                if (ParamInfo.WRITECARDID == "0")
                {
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly = false;
                    txtPWCC.Enabled = true;
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly = true;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    txtCardCC.Enabled = false;
                    txtCardCC.ReadOnly = false;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                // Touch_Load starts the socket server and creates worker once the form state above
                // is ready.
                Touch_Load();

                strIdx = 1;
                #region 启动VPN
                // The VPN thread starts only when VPN_ID and VPN_PW are both non-empty and the
                // login was not the auth_long/Status "9" case. It is a background thread, so it
                // does not keep the process alive.
                if (ParamInfo.VPN_ID != "" && ParamInfo.VPN_PW != "")
                {
                    if (MyAuth.type == DRAMEVAN_Library.Protocol.type.auth_long || MyAuth.Status == "9")
                    {
                    }
                    else
                    {
                        Thread tt = new Thread(GetHostNameByIp);
                        tt.IsBackground = true;
                        tt.Start();

                    }
                }
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }

        }

        /// <summary>
        /// Serializes DownMenuInfo handlers, so that two menu requests do not overwrite msg, cip
        /// and the file fields while one of them is being started.
        /// </summary>
        private readonly object menuSendLock = new object();

        /// <summary>
        /// The DownMenuInfo handler reuses the shared worker. A second menu request waits until
        /// the send before it has finished.
        /// </summary>
        private void Touch_Load()
        {
            socketManager = new SocketManager();
            socketManager.SetState += new SocketManager.SetStateEventHandler(SetState);
            // The handler fills msg with "4", cip with the client address and the file fields with
            // MenuData.db for worker_DoWork to read. It spins until the worker is idle, because
            // RunWorkerAsync throws on a worker that is still busy.
            socketManager.DownMenuInfo += (_cip) =>
            {
                lock (menuSendLock)
                {
                    SpinWait.SpinUntil(() => !worker.IsBusy);
                    msg = "4";
                    cip = _cip;
                    fileNames = Application.StartupPath + "\\MenuData.db";
                    safeFileNames = "4MenuData.db";
                    worker.RunWorkerAsync();
                }
            };
            int returnValue = socketManager.CreateServerSocket();
            if (returnValue > 0)
            {
            }
            GetLocalHostAddresses();
            // This creates the worker that the DownMenuInfo handler above uses, after the server
            // socket has been started.
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }



        /// <summary>
        /// 异步启动线程发送数据
        /// </summary>
        /// <param name="sender">异步线程对象</param>
        /// <param name="e"></param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {

            // cip must be a literal IP address, because IPAddress.Parse throws on a host name.
            // Such an exception reaches worker_RunWorkerCompleted as e.Error.
            IPAddress sendToIP = IPAddress.Parse(cip);
            // Every send goes to port 5177 on the client.
            int sendToPort = int.Parse("5177");
            // msg "4" sends the file at fileNames under the name safeFileNames, and any other msg
            // value is sent as a string.
            if (msg == "4")
            {
                e.Result = socketManager.SendFile(fileNames, safeFileNames, sendToIP, sendToPort);
            }
            else
            {
                e.Result = socketManager.SendString(msg, sendToIP, sendToPort);
            }
        }

        /// <summary>
        /// 数据发送完成后的响应方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is cast only when Error is null, because reading Result after DoWork has
            // thrown raises an exception.
            if (e.Error == null && (bool)e.Result)
            {
            }
        }

        void GetLocalHostAddresses()
        {

            IPAddress[] addressIP = Dns.GetHostAddresses(Dns.GetHostName());
            if (addressIP.Length > 0)
            {
              

            }
            else
            {
            }
        }

        public void SetState(TransmitState state)
        {
        }

        /// <summary>
        /// 发送数据至服务器
        /// </summary>
        /// <param name="e"></param>
        public void SendMessageToServer(DRAMEVAN_Library.Protocol.Element e)
        {
            // from is set to the user id before the connection check, so it is set even when the
            // message is not written.
            e.from = MyAuth.UserID;
            // When tcpClient is null, disposed or not connected, the message is dropped without an
            // error.
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(e);

        }

        /// <summary>
        /// 发送数据至服务器
        /// </summary>
        /// <param name="e"></param>
        public void SendMessageToServer(object e)
        {
            // This overload serializes the object with Factory.CreateXMLMsg and does not set a
            // sender.
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(DRAMEVAN_Library.Protocol.Factory.CreateXMLMsg(e));
        }

        public void Close(bool IsCloseCon)
        {
        }

        private void btnPay_Click(object sender, EventArgs e)
        {
            // payTxt and payId keep the clicked button's text and name for later use.
            payTxt = ((Button)sender).Text;
            payId = ((Button)sender).Name;
            // Every child of txtType is cast to Button, so any other control type would throw. The
            // clicked button turns green with white text and the others are reset, so exactly one
            // looks selected. txtKaquan is enabled only while chkDZKQ is the selected one.
            for (int i = 0; i < txtType.Controls.Count; i++)
            {
                if (((Button)txtType.Controls[i]).Name == ((Button)sender).Name)
                {
                    ((Button)txtType.Controls[i]).BackColor = Color.ForestGreen;
                    ((Button)txtType.Controls[i]).ForeColor = Color.White;
                    if (((Button)txtType.Controls[i]).Name == "chkDZKQ")
                    {
                        txtKaquan.Enabled = true;
                    }
                }
                else
                {
                    ((Button)txtType.Controls[i]).BackColor = Color.White;
                    ((Button)txtType.Controls[i]).ForeColor = SystemColors.Highlight;
                    if (((Button)txtType.Controls[i]).Name == "chkDZKQ")
                    {
                        txtKaquan.Enabled = false;
                    }
                }
            }
        }
        public void UpdateUser(UserVcard card)
        {
            // type is set to userinfo before sending, and the card goes through whichever
            // SendMessageToServer overload matches its declared type.
            card.type = type.userinfo;
            SendMessageToServer(card);
        }
        #endregion
    }
}
