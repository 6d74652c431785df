/*
 * Keeps the main form logged in to a cloud server over a TCP client and turns each incoming packet
 * into form updates on the UI thread. Network events are queued with BeginInvoke to
 * PacketReceived, which sends Auth replies to onLogin, messages to onMessage, and Presence packets
 * either to the heartbeat flag xintiao or to onDingcan. WebLogin builds the Auth request and
 * connects; timerLogin1_Tick retries while no login reply has arrived. GetHostNameByIp loops every
 * 5 seconds, pinging a host, sending heartbeats and logging in again in ShowType.隐藏 mode when the
 * last heartbeat got no reply. onLogin copies the server's licence level and platform keys into
 * ParamInfo before showing the Login dialog or calling succeedLogin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TortaVo.GPSkin.Forms;
using TortaVo.Common.Function;
using DRAMEVAN_Library.Protocol;
using DRAMEVAN_Library.Net;
using TortaVo.GPSkin.Buttons;
using DRAMEVAN_Library.Enmu;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
namespace TortaVo.OBRILIO
{
    public partial class MainC : SkinForm
    {
        #region 登录服务器
        /// <summary>
        /// Raised by the TCP client, not necessarily on the UI thread; BeginInvoke queues the data
        /// for the form's thread and returns without waiting. Packets are therefore handled one at
        /// a time, in arrival order, where touching controls is allowed.
        /// </summary>
        private void tcpClient_PacketReceived(object sender, TcpSessionEventArgs e)
        {
            PacketReceivedDelegate method = new PacketReceivedDelegate(PacketReceived);
            this.BeginInvoke(method, new object[] { e.Data });
        }
        /// <summary>
        /// One received string may carry several packets, so each object built from it is
        /// dispatched in turn; objects of any other type are ignored.
        /// </summary>
        private void PacketReceived(string data)
        {
            // A null result (nothing parsed) is skipped below rather than treated as an error.
            List<object> packages = Factory.CreateInstanceObjects(data);
            if (packages != null)
            {
                foreach (object o in packages)
                {
                    if (o is Auth)
                        onLogin((Auth)o);
                    else if (o is DRAMEVAN_Library.Protocol.Message)
                        onMessage((DRAMEVAN_Library.Protocol.Message)o);
                    else if (o is MenuFileMsg)
                        onPFile((MenuFileMsg)o);
                    else if (o is Presence)
                    {
                        // A heartbeat reply only sets xintiao back to 1; GetHostNameByIp reads
                        // that flag on its next pass to decide whether the link is still alive.
                        if (((Presence)o).type == type.heartbeat)
                        {
                            xintiao = 1;
                        }
                        else
                        {
                            onDingcan((Presence)o);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Uses the open WaimaiList form if there is one; otherwise a new instance receives the
        /// update and is shown on its own thread afterwards.
        /// </summary>
        private void onDingcan(Presence presence)
        {

            bool ToCurrentPage = false;
            WaimaiList waimaiList = new WaimaiList();
            // Forms are matched by their Name property, and the first match wins.
            foreach (Form f in Application.OpenForms)
            {
                if (f.Name == "WaimaiList")
                {
                    ToCurrentPage = true;
                    waimaiList = (WaimaiList)f;
                    break;
                }
            }
            // Each handled type sets ShowType.自动 on the presence and sends it back to the server
            // before updating the list. Types not listed here fall through with nothing sent.
            if (presence.type == type.guke)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
                waimaiList.AddConsums(presence.Status);
                // Only this case (a new order) plays the sound.
                ParamInfo.player.Play();
            }
            else if (presence.type == type.meituan_zdt)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
            }
            else if (presence.type == type.guketuidan)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
                waimaiList.OrderCancel(presence.id, "美团顾客退单：" + presence.Status);
            }
            else if (presence.type == type.jieshuan)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
                waimaiList.OrderEnd(presence.id);
            }
            else if (presence.type == type.guke_zt)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
                waimaiList.OrderChangeStates(presence.id, presence.Status.ToString());
            }
            else if (presence.type == type.tuikuan)
            {
                presence.ShowType = ShowType.自动;
                SendMessageToServer(presence);
                waimaiList.OrderRefund(presence.id, presence.Status.ToString());
            }
            // New orders, state changes and cancellations open the list when it was not already
            // open. The new instance has already received this update, so it is shown holding it.
            // The other handled types update the list without showing it.
            if ((presence.type == type.guke || presence.type == type.guke_zt || presence.type == type.guketuidan) && (!ToCurrentPage))
            {
                ThreadStart childref = new ThreadStart(waimaiList.bc);
                Thread childThread = new Thread(childref);
                // STA is set before Start because Windows Forms UI needs a single-threaded
                // apartment on the thread that runs it.
                childThread.ApartmentState = ApartmentState.STA;
                childThread.Start();
            }
            else if (presence.type == type.guke && ToCurrentPage)
            {
                waimaiList.Activate();
            }
        }
        private void onPFile(MenuFileMsg pfile)
        {
        }
        /// <summary>
        /// Delivery messages write straight to TBWaimaiList; payment messages go to WexinPayOK; any
        /// other message type ends the program only while the BuyService form is open.
        /// </summary>
        private void onMessage(DRAMEVAN_Library.Protocol.Message msg)
        {
            if (msg.MessageType == MessageType.Paotui)
            {
                // Content is '≌'-separated: field 0 is the order guid, field 1 the openID, and
                // field 2 is written to both the name and the phone columns. Fewer than three
                // fields makes the indexing throw.
                string[] content = msg.Content.Split('≌');
                // Each value has its single quotes doubled so it stays inside its SQL string
                // literal; the matched row is set to States=2.
                string sql = "update TBWaimaiList set States=2,paotuiNM='" + content[2].Replace("'", "''") + "',paotuiTel='" + content[2].Replace("'", "''") + "',openID='" + content[1].Replace("'", "''") + "' where guid='" + content[0].Replace("'", "''") + "'";
                SqlHelper.ExecuteNonQuery(sql);
            }
            else if (msg.MessageType == MessageType.WeixinPay)
            {
                WexinPayOK(msg.Content);
            }
            else
            {
                if (CheckFormIsOpen("BuyService"))
                {
                    // After the notice is dismissed the current process is killed, so the lines
                    // after Kill are not expected to run.
                    MessageBox.Show("微信支付成功！需要重新启动餐饮软件。");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    Application.ExitThread();
                    Environment.Exit(0);
                    Application.Exit();
                }
            }
        }
        /// <summary>
        /// Linear scan of Application.OpenForms by Name; returns false when no form matches,
        /// including when no form is open.
        /// </summary>
        private bool CheckFormIsOpen(string Forms)
        {
            bool isOpen = false;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Name == Forms)
                {
                    isOpen = true;
                    break;
                }
            }
            return isOpen;
        }
        /// <summary>
        /// Pumps pending window messages first, then sends a fresh Auth built from the stored VPN
        /// credentials. ID and password are upper-cased, so the server sees the same values
        /// whatever case was saved.
        /// </summary>
        public void WebLogin(ShowType tps)
        {
            Application.DoEvents();
            MyAuth = new DRAMEVAN_Library.Protocol.Auth();
            MyAuth.UserID = ParamInfo.VPN_ID.ToUpper();
            MyAuth.Password = ParamInfo.VPN_PW.ToUpper();
            MyAuth.ShowType = tps;
            MyAuth.version = "2";
            // A new client is created only when there is none or the old one is disposed. The two
            // handlers are attached once per client instance, so reconnecting the same client does
            // not add duplicate subscriptions.
            if (tcpClient == null || tcpClient.IsDisposed)
            {
                tcpClient = new TCPClient();
                tcpClient.PacketReceived += new TCP_Client.PacketReceivedEventHandler(tcpClient_PacketReceived);
                tcpClient.Disonnected += tcpClient_Disonnected;
            }
            // Connects only when needed, so calling WebLogin while connected just resends the
            // login.
            if (!tcpClient.IsConnected)
                tcpClient.Connect(ParamInfo.MSW_IP, Convert.ToInt32(ParamInfo.APP_PORT));
            // auth and MyAuth now refer to the same object, so isReLogin set below is also visible
            // through MyAuth.
            auth = MyAuth;
            // ShowType.隐藏 is the silent re-login path used by the heartbeat loop and the retry
            // timer; onLogin then skips the Login dialog.
            if (tps == ShowType.隐藏)
            {
                auth.isReLogin = true;
            }
            SendMessageToServer(auth);
        }
        /// <summary>
        /// The timer turns itself off on entry and turns back on only while the socket is
        /// disconnected. LoginTimeCount counts ticks without a completed login. It is zeroed once
        /// the socket is connected and MyAuth.type is no longer type.Null.
        /// </summary>
        private void timerLogin1_Tick(object sender, EventArgs e)
        {
            timerLogin1.Enabled = false;

            LoginTimeCount++;
            if (tcpClient.IsConnected && MyAuth.type != type.Null)
            {
                LoginTimeCount = 0;
            }
            // After more than 10 failed ticks the counter restarts. ShowType.默认 is switched to 隐藏
            // before the Login dialog opens, so the next time the count passes 10 only the status
            // text is set and no dialog opens again.
            if (LoginTimeCount > 10)
            {
                if (!tcpClient.IsConnected || MyAuth.type == type.Null)
                {
                    LoginTimeCount = 0;
                    if (MyAuth.ShowType == ShowType.默认)
                    {
                        MyAuth.ShowType = ShowType.隐藏;
                        Login f = new Login();
                        f.TopMost = true;
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        label5.Text = "因未申请网络认证，不能享受网络服务功能！";
                    }
                }
            }
            // Retries the login every tenth tick. Starting from 0 the counter reaches 10 and calls
            // WebLogin; on tick 11 the block above zeroes it, so this test fails on that tick.
            if (LoginTimeCount > 1)
            {
                if (LoginTimeCount % 10 == 0)
                {
                    if (!tcpClient.IsConnected || MyAuth.type == type.Null)
                    {
                        label5.Text = "因网络掉线，不能与云端服务器正常通讯！";
                        WebLogin(MyAuth.ShowType);
                    }
                }
            }
            if (!tcpClient.IsConnected)
            {
                timerLogin1.Enabled = true;
            }
        }
        /// <summary>
        /// Like the packet handler, this only queues Disonnected onto the UI thread without
        /// blocking the network side.
        /// </summary>
        private void tcpClient_Disonnected(object sender, EventArgs e)

        {
            DisonnectedDelegate method = new DisonnectedDelegate(Disonnected);
            this.BeginInvoke(method);
        }
        /// <summary>
        /// Only updates the status text; reconnecting is left to the timer and to the ping loop.
        /// </summary>
        private void Disonnected()
        {
            label5.Text = "因网络掉线，不能与云端服务器正常通讯！";
        }

        /// <summary>
        /// Blocking loop that runs while ping_wh equals 1 and sleeps 5 seconds per pass, so it must
        /// not be called on the UI thread. Each pass pings ParamInfo.PING_HOST with a 3-second
        /// timeout and records the result in PING_YN ("1" or "0").
        /// </summary>
        public void GetHostNameByIp()
        {
            while (ping_wh == 1)
            {
                try
                {
                    Ping ping = new Ping();
                    PingReply pr = ping.Send(ParamInfo.PING_HOST, 3000);
                    if (pr.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        ParamInfo.PING_YN = "1";
                    }
                    else
                    {
                        // A failed ping drops any open connection and clears xintiao, so the next
                        // successful ping goes straight to a silent re-login.
                        if (tcpClient != null && tcpClient.IsConnected)
                        {
                            tcpClient.Disconnect();
                        }
                        label5.Text = "因网络掉线，不能与云端服务器正常通讯！";
                        ParamInfo.PING_YN = "0";
                        xintiao = 0;
                    }
                    // Heartbeat check: with xintiao at 0 no heartbeat or login reply arrived since
                    // the last send. Trace: at 0 s xintiao is 1, so it is cleared and a heartbeat
                    // goes out; a reply sets it to 1 and at 5 s the cycle repeats. Without a
                    // reply, at 10 s it is still 0, so the client disconnects and logs in again.
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (xintiao == 0)
                        {
                            if (tcpClient != null && tcpClient.IsConnected)
                            {
                                tcpClient.Disconnect();
                            }
                            WebLogin(ShowType.隐藏);
                        }
                        else
                        {
                            xintiao = 0;
                            // A heartbeat presence carries the shop's VPN_ID as sender and the
                            // fixed id "Heartbeat".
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
        /// <summary>
        /// Handles the server's answer to WebLogin. The reply counts as a heartbeat and ends the
        /// retry timer. Then auth.type and auth.Status choose the licence level stored in
        /// ParamInfo.LOGIN_GUBUM: 0 for free or shared, 1 for Status "1", 2 for Status "2", and 3
        /// for Qqdc, Expande and Status "3".
        /// </summary>
        private void onLogin(Auth auth)
        {
            xintiao = 1;
            // The server's Auth replaces the request object, so later checks of MyAuth.type and
            // MyAuth.ShowType read the reply.
            MyAuth = auth;
            LoginTimeCount = 0;
            timerLogin1.Enabled = false;
            ParamInfo.WEIXIN_PAY = auth.WxPay;
            ParamInfo.ALI_PAY = auth.AliPay;
            // Another login for the same account ends this process. If Exit throws, the exception
            // is swallowed and execution continues to the shared tail.
            if (auth.type == type.Diff_Login)
            {
                timerLogin1.Enabled = false;
                MessageBox.Show("您家的餐饮系统在别处登录，系统已强迫您退出本系统！");
                try
                {
                    System.Environment.Exit(0);
                }
                catch (Exception ee)
                {
                    string aa = ee.Message;
                }
            }
            else
            {
                // Unregistered accounts and Status "9" run as the free edition with the
                // placeholder SYS_DATE "2000-01-01". No platform keys are read, so the free path
                // does not depend on the '≌' strings.
                if (auth.type == type.Unregistered || auth.Status == "9")
                {
                    ParamInfo.SYS_DATE = "2000-01-01";
                    ParamInfo.CHAIN_MEM = false;
                    ParamInfo.REG_YN = 0;
                    label5.Text = "当前版本是免费版！";
                    ParamInfo.LOGIN_GUBUM = 0;
                    // The Login dialog opens only on a visible login. OK shows the main form
                    // before succeedLogin; a cancelled dialog skips succeedLogin. Silent re-logins
                    // call succeedLogin directly.
                    if (MyAuth.ShowType != ShowType.隐藏)
                    {
                        Login f = new Login();
                        f.TopMost = true;
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            this.Visible = true;
                            succeedLogin();
                        }
                    }
                    else
                    {
                        succeedLogin();
                    }
                    linkLabel1.Text = "免费注册";
                    ParamInfo.LOGIN_GUBUM = 0;
                }
                else
                {
                    // Here the reply's version field is what is stored as SYS_DATE, unlike the
                    // fixed "2" sent in WebLogin.
                    if (auth.Status == "0")
                    {
                        if (auth.type == type.Share)
                        {
                            ParamInfo.SYS_DATE = auth.version;
                            ParamInfo.CHAIN_MEM = MyAuth.isMember;
                            // Share keeps level 0 and, unlike the paid branches, reads neither the
                            // Meituan nor the Eleme key strings.
                            ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                            linkLabel1.Text = "升级版本";
                            label5.Text = "当前版本是免费版！";
                            ParamInfo.LOGIN_GUBUM = 0;
                            if (MyAuth.ShowType != ShowType.隐藏)
                            {
                                Login f = new Login();
                                f.TopMost = true;
                                if (f.ShowDialog() == DialogResult.OK)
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
                        else if (auth.type == type.Qqdc)
                        {
                            ParamInfo.SYS_DATE = auth.version;
                            // Qqdc shows the version/date in the expiry notice yet still runs at
                            // level 3.
                            label5.Text = "网络认证" + auth.version + "到期，请及时升级！";
                            ParamInfo.LOGIN_GUBUM = 3;
                            ParamInfo.SHOP_ID = MyAuth.UserID.ToUpper();
                            ParamInfo.YINGYE = MyAuth.isYingye;
                            ParamInfo.CHAIN_MEM = MyAuth.isMember;
                            // MyAuth.Meituan must hold at least five '≌'-separated fields and
                            // MyAuth.Eleme at least three, or these lines throw
                            // IndexOutOfRangeException. The same rule holds for every branch that
                            // reads them.
                            ParamInfo.MEITUAN_ID = MyAuth.Meituan.Split('≌')[0];
                            ParamInfo.MEITUAN_KEY = MyAuth.Meituan.Split('≌')[1];
                            ParamInfo.MEITUAN_WAIMAI = MyAuth.Meituan.Split('≌')[2];
                            ParamInfo.MEITUAN_TUANGOU = MyAuth.Meituan.Split('≌')[3];
                            ParamInfo.MEITUAN_SHANHUI = MyAuth.Meituan.Split('≌')[4];
                            ParamInfo.ELEME_KEY = MyAuth.Eleme.Split('≌')[0];
                            ParamInfo.ELEME_SECRET = MyAuth.Eleme.Split('≌')[1];
                            ParamInfo.ELEME_TOKEN = MyAuth.Eleme.Split('≌')[2];
                            IPHostEntry ips;
                            // Resolves MSW_IP and uses only the first address returned, paired
                            // with APP_PORT, as the file transfer endpoint. This branch and the
                            // Status "1" and "2" branches always rebuild it.
                            ips = Dns.GetHostByName(ParamInfo.MSW_IP);
                            IPAddress ip;
                            ip = ips.AddressList[0];
                            Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                            if (MyAuth.ShowType != ShowType.隐藏)
                            {
                                Login f = new Login();
                                f.TopMost = true;
                                if (f.ShowDialog() == DialogResult.OK)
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
                        else if (auth.type == type.Expande)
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
                            // The Expande and Status "3" branches resolve the endpoint only when
                            // none is set yet, so an endpoint from an earlier login is kept.
                            if (Global.FileTransmitServerEP == null)
                            {
                                IPHostEntry ips;
                                ips = Dns.GetHostByName(ParamInfo.MSW_IP);
                                IPAddress ip;
                                ip = ips.AddressList[0];
                                Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                            }
                            label5.Text = "";
                            ParamInfo.LOGIN_GUBUM = 3;
                            if (MyAuth.ShowType != ShowType.隐藏)
                            {
                                Login f = new Login();
                                f.TopMost = true;
                                if (f.ShowDialog() == DialogResult.OK)
                                {

                                    this.Visible = true;
                                    succeedLogin();
                                }
                            }
                            else
                            {
                                succeedLogin();
                            }
                            // Expande and Status "3" hide the upgrade link instead of changing its
                            // text.
                            linkLabel1.Visible = false;
                        }
                        // Set for every Status "0" reply, whatever its type, including types that
                        // matched none of the branches above.
                        ParamInfo.TEST_YN = 1;
                    }
                    else if (auth.Status == "1")
                    {
                        // Status "1" stores level 1 along with the shop ID, flags, platform keys
                        // and a freshly resolved endpoint.
                        ParamInfo.SYS_DATE = auth.version;
                        label5.Text = "当前版本是专业版！";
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
                        IPHostEntry ips;
                        ips = Dns.GetHostByName(ParamInfo.MSW_IP);
                        IPAddress ip;
                        ip = ips.AddressList[0];
                        Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        if (MyAuth.ShowType != ShowType.隐藏)
                        {
                            Login f = new Login();
                            f.TopMost = true;
                            if (f.ShowDialog() == DialogResult.OK)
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
                    else if (auth.Status == "2")
                    {
                        // Status "2" follows the same steps as Status "1" but stores level 2.
                        ParamInfo.SYS_DATE = auth.version;
                        label5.Text = "当前版本是网络版！";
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
                        IPHostEntry ips;
                        ips = Dns.GetHostByName(ParamInfo.MSW_IP);
                        IPAddress ip;
                        ip = ips.AddressList[0];
                        Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        if (MyAuth.ShowType != ShowType.隐藏)
                        {
                            Login f = new Login();
                            f.TopMost = true;
                            if (f.ShowDialog() == DialogResult.OK)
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
                    else if (auth.Status == "3")
                    {
                        // Status "3" matches Expande: level 3, cleared status text, endpoint
                        // resolved only when missing.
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
                            IPHostEntry ips;
                            ips = Dns.GetHostByName(ParamInfo.MSW_IP);
                            IPAddress ip;
                            ip = ips.AddressList[0];
                            Global.FileTransmitServerEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip.ToString()), Convert.ToInt32(ParamInfo.APP_PORT));
                        }
                        label5.Text = "";
                        ParamInfo.LOGIN_GUBUM = 3;
                        if (MyAuth.ShowType != ShowType.隐藏)
                        {
                            Login f = new Login();
                            f.TopMost = true;
                            if (f.ShowDialog() == DialogResult.OK)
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
            }
            // Only levels 2 and 3 start worker1. BackgroundWorker.RunWorkerAsync throws if the
            // worker is still busy, so a second qualifying reply expects the earlier run to have
            // finished.
            if (ParamInfo.LOGIN_GUBUM > 1)
            {
                worker1.RunWorkerAsync();
            }
            gf.setSysImage(ParamInfo.SYS_DATE);

            // Reached on every login reply, including unrecognised Status values that changed no
            // ParamInfo fields.
            TortaVo.Common.Controls.LoadingHelper.CloseForm();
        }

        #endregion
    }
}
