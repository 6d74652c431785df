using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Forms;

namespace TortaVo.OBRILIO
{
    public partial class Main : SkinForm
    {
        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 公共类
        protected GlovalFunction gf = new GlovalFunction();
        public DRAMEVAN_Library.Protocol.Auth auth = null;
        private DRAMEVAN_Library.Net.TCPClient tcpClient = null;
        private DRAMEVAN_Library.Protocol.Auth MyAuth = null;
        private int LoginTimeCount = 0;
        private int xintiao = 1;
        // 呼叫显示的秒数
        private int hujiao = 0;
        int ping_wh = 1;
        private int strIdx = 0;
        // 是否有未来电显示，1为有
        private int state = 0;
        private string msg = "";
        private string sRemoteInfo = "";
        private string sRemoteBaseInfo = "";
        private string bkDbName = "";

        private delegate int DelegateFunction(string TeleNo, string time, string DevID);
        private delegate void DisonnectedDelegate();
        private delegate void PacketReceivedDelegate(string data);
        // ---------------------------------

        /// <summary>
        /// 显示登录用户
        /// </summary>
        private void GetUserInfo()
        {
            this.lbUser2.Text = ParamInfo.USER_NAME;
        }

        private void SetMenuInfo(String flag)
        {
            SetMenuInfo(pnlSysMenu, flag);
        }

        #region 电话来电显示
        /// <summary>
        /// Registered as the caller-ID callback in beginGetCID and may run off the UI thread. state
        /// is set to 1 on the caller's thread. The UI-thread pass opens a TakeAway form only for
        /// numbers longer than 6 characters and then clears state; shorter numbers leave it at 1.
        /// Always returns 0.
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
                // Invoke re-runs this method synchronously on the UI thread before returning.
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
            try
            {
                // Kept in a field so the delegate stays reachable for as long as it is registered.
                myOnKeyPress = new declareJD.JDOnKeyPress(GetKeyPress);
                declareJD.dllOnKeyPress(myOnKeyPress);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // Sits outside the try, so this registration still runs if the key-press registration
            // throws.
            myTelReadNo = new declareJD.funcTelReadNo(GetCID);
            declareJD.dllSetReadNo(myTelReadNo);
        }

        private void GetKeyPress(string key, string devid)
        {
            CIDinfo = "线路" + devid + " : " + key;
        }
        #endregion

        /// <summary>
        /// 局域网终端服务：终端请求菜单时把 MenuData.db 发给该终端
        /// </summary>
        private void Touch_Load()
        {
            socketManager = new SocketManager();
            socketManager.SetState += new SocketManager.SetStateEventHandler(this.SetState);
            socketManager.DownMenuInfo += (_cip) =>
            {
                lock (menuSendLock)
                {
                    // The lock serialises menu requests, and the spin waits for the previous send.
                    // RunWorkerAsync throws while the worker is busy, and the running job reads
                    // the shared msg, cip and file fields.
                    System.Threading.SpinWait.SpinUntil(() => !worker.IsBusy);
                    msg = "4";
                    cip = _cip;
                    fileNames = System.Windows.Forms.Application.StartupPath + "\\MenuData.db";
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

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Net.IPAddress ip = System.Net.IPAddress.Parse(cip);
            int port = 5177;
            // msg "4" sends the menu file; any other msg is sent as a string. The port is always
            // 5177.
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

        public void SetState(TransmitState state)
        {
        }
    }
}
