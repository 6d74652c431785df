/*
 * Keeps the main window connected to the cloud server. It logs in over a TCP client and receives
 * packets, and each packet is handled on the UI thread. Each decoded object goes to the login,
 * chat, file or ordering handler. Ordering notices are echoed back to the server and passed to the
 * takeaway order window, which is started on its own STA thread when no such window is open.
 * Customer calls show a panel that a timer hides later. A background loop pings a host and either
 * sends a heartbeat or logs in again, depending on the xintiao flag that the packet handler sets,
 * while timerLogin1 keeps retrying the login while the connection is down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Forms;
using System.Media;
using System.Diagnostics;
using System.Net;
using System.Collections.Specialized;
using System.Net.NetworkInformation;
using System.Threading;
using DRAMEVAN_Library.Enmu;
using DRAMEVAN_Library.Protocol;
using DRAMEVAN_Library.Net;
namespace TortaVo.OBRILIO
{
    public partial class Main : SkinForm
    {
        /// <summary>
        /// Status line that the login timer, the disconnect handler and the ping loop all overwrite
        /// with network-state messages.
        /// </summary>
        Label lbMsg;
        private TortaVo.Common.Function.SocketManager socketManager;
        private string fileNames;
        private string safeFileNames;
        private string cip;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.Button selectButton;
        public string CIDinfo;
        private static TortaVo.Common.Function.declareJD.JDOnKeyPress myOnKeyPress;
        private static TortaVo.Common.Function.declareJD.funcTelReadNo myTelReadNo;
        private TakeAway frmTakeAway;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 顾客结账ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 顾客开单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 增加消费ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 餐台更换ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 合并账单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 状态设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 批量转单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 取消开台ToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Retry timer for the cloud login; each tick switches it off, and it is switched on again
        /// only while the TCP client is disconnected.
        /// </summary>
        private System.Windows.Forms.Timer timerLogin1;
        private System.Windows.Forms.ImageList imageList2;
        /// <summary>
        /// Enabled when a customer call arrives; its ticks count up in hujiao until pnlHujiao is
        /// hidden again.
        /// </summary>
        private System.Windows.Forms.Timer timerHujiao;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlSystem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlConMenu;
        private System.Windows.Forms.Label lb9;
        private System.Windows.Forms.Label ln8;
        private System.Windows.Forms.Label lb8;
        private System.Windows.Forms.Label ln7;
        private System.Windows.Forms.Label lb7;
        private System.Windows.Forms.Label ln6;
        private System.Windows.Forms.Label lb6;
        private System.Windows.Forms.Label ln5;
        private System.Windows.Forms.Label lb5;
        private System.Windows.Forms.Label ln4;
        private System.Windows.Forms.Label lb4;
        private System.Windows.Forms.Label ln3;
        private System.Windows.Forms.Label lb3;
        private System.Windows.Forms.Label ln2;
        private System.Windows.Forms.Label lb2;
        private System.Windows.Forms.Label ln1;
        private System.Windows.Forms.Label lb1;
        private TortaVo.GPSkin.Buttons.GPButton linkLabel1;
        private TortaVo.GPSkin.Buttons.GPButton btnCloseSys;
        private TortaVo.GPSkin.Buttons.GPButton btnT03;
        private TortaVo.GPSkin.Buttons.GPButton btnT04;
        private TortaVo.GPSkin.Buttons.GPButton btnT02;
        private TortaVo.GPSkin.Buttons.GPButton btnT01;
        private TortaVo.GPSkin.Buttons.GPButton btnT07;
        private TortaVo.GPSkin.Buttons.GPButton btnT06;
        private TortaVo.GPSkin.Buttons.GPButton btnT05;
        private System.Windows.Forms.Panel pnlSysMenu;
        private System.Windows.Forms.Panel panel3;
        private TortaVo.Common.Controls.GpButton yingxiao;
        private TortaVo.Common.Controls.GpButton btn10;
        private TortaVo.Common.Controls.GpButton btn9;
        private TortaVo.Common.Controls.GpButton btn8;
        private TortaVo.Common.Controls.GpButton btn7;
        private TortaVo.Common.Controls.GpButton btn6;
        private TortaVo.Common.Controls.GpButton btn5;
        private TortaVo.Common.Controls.GpButton btn4;
        private TortaVo.Common.Controls.GpButton btn3;
        private TortaVo.Common.Controls.GpButton btn2;
        private System.Windows.Forms.Panel pnlFoot;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlUser;
        private System.Windows.Forms.Label lbUser2;
        private System.Windows.Forms.Label lbUser1;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Panel pnlShow;
        private System.Windows.Forms.Label lbState2;
        private System.Windows.Forms.TextBox txtKey2;
        private System.Windows.Forms.Label lbKey2;
        private System.Windows.Forms.Panel pnlTable;
        private System.Windows.Forms.Label lbTable;
        private System.Windows.Forms.TextBox txtTable;
        private System.Windows.Forms.FlowLayoutPanel lpTable;
        private System.Windows.Forms.ListView lvTable;
        private System.Windows.Forms.ColumnHeader col1;
        private System.Windows.Forms.ColumnHeader col2;
        private System.Windows.Forms.ColumnHeader col4;
        private System.Windows.Forms.ColumnHeader col5;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.DataGridView dgvList;
        private System.Windows.Forms.Panel pnlHide;
        private System.Windows.Forms.Label lbState1;
        private System.Windows.Forms.TextBox txtKey1;
        private System.Windows.Forms.Label lbKey1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label txtAllOpen;
        private System.Windows.Forms.Label lbAllAmount;
        private System.Windows.Forms.Label txtStop;
        private System.Windows.Forms.Label lbStop;
        private System.Windows.Forms.Label txtBooking;
        private System.Windows.Forms.Label lbBooking;
        private System.Windows.Forms.Label txtUnUse;
        private System.Windows.Forms.Label lbUnUse;
        private System.Windows.Forms.Label txtUse;
        private System.Windows.Forms.Label lbUse;
        private System.Windows.Forms.Label txtAll;
        private System.Windows.Forms.Label lbAll;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lbCapion2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel11;
        /// <summary>
        /// Shows the last three calls, newest in lbHujiao1; each new call shifts the older texts
        /// down to lbHujiao2 and lbHujiao3, and the oldest drops off.
        /// </summary>
        private System.Windows.Forms.Panel pnlHujiao;
        private System.Windows.Forms.Label lbHujiao3;
        private System.Windows.Forms.Label lbHujiao2;
        private System.Windows.Forms.Label lbHujiao1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdo15;
        private System.Windows.Forms.RadioButton rdo14;
        private System.Windows.Forms.RadioButton rdo13;
        private System.Windows.Forms.RadioButton rdo12;
        private System.Windows.Forms.RadioButton rdo11;
        private System.Windows.Forms.RadioButton rdo25;
        private System.Windows.Forms.RadioButton rdo24;
        private System.Windows.Forms.RadioButton rdo23;
        private System.Windows.Forms.RadioButton rdo22;
        private System.Windows.Forms.RadioButton rdo21;
        private System.Windows.Forms.DataGridViewTextBoxColumn GoodsName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn Counts;
        private System.Windows.Forms.DataGridViewTextBoxColumn Amount;
        private System.Windows.Forms.DataGridViewTextBoxColumn BuyFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn BuyTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn InUser;
        private System.Windows.Forms.DataGridViewTextBoxColumn Memos;
        private TortaVo.Common.Controls.GpButton btn11;
        private System.Windows.Forms.PictureBox picLogo;
        private TortaVo.GPSkin.Buttons.GPButton btnT08;
        private TortaVo.Common.Controls.GpButton btn12;
        private TortaVo.GPSkin.Buttons.GPButton btnDCB;
        private System.ComponentModel.BackgroundWorker worker1;
        private System.Windows.Forms.PictureBox ad_img;
        #region  服务通讯
        /// <summary>
        /// 数据包，消息接收事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void tcpClient_PacketReceived(object sender, TcpSessionEventArgs e)
        {
            // BeginInvoke queues the handling onto the form's UI thread and returns without
            // waiting, because the handlers below change controls and open forms.
            PacketReceivedDelegate packetReceivedDelegate = PacketReceived;
            BeginInvoke(packetReceivedDelegate, new object[] { e.Data });
        }

        /// <summary>
        /// 委托UI线程执行的方法
        /// </summary>
        /// <param name="data"></param>
        private void PacketReceived(string data)
        {
            // Factory turns the raw string into zero or more protocol objects, and each one is
            // handled in list order; a null result means the packet is ignored.
            List<object> objectList = Factory.CreateInstanceObjects(data);
            if (objectList != null)
            {
                foreach (var obj in objectList)
                {
                    // Auth and Message form one if/else chain, but the MenuFileMsg and Presence
                    // tests are separate ifs, so every object is tested against all four types.
                    if (obj is DRAMEVAN_Library.Protocol.Auth)//身份验证
                        onLogin(obj as DRAMEVAN_Library.Protocol.Auth);
                    else if (obj is DRAMEVAN_Library.Protocol.Message)//聊天
                        onMessage(obj as DRAMEVAN_Library.Protocol.Message);
                    if (obj is MenuFileMsg) { onPFile(obj as MenuFileMsg); }//文件
                    if (obj is Presence) //扫描点餐
                    {
                        // A heartbeat reply only sets xintiao to 1, which the ping loop reads on
                        // its next pass; every other Presence type goes to the ordering handler.
                        if (((Presence)obj).type == DRAMEVAN_Library.Protocol.type.heartbeat)
                        {
                            xintiao = 1;
                        }
                        else
                        {
                            onDingcan(obj as Presence);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Echoes an ordering Presence back to the server with ShowType.JustGood and acts on its
        /// type: it updates the order window, enters a QR order and reports it to the cloud, or
        /// shows a customer call on pnlHujiao.
        /// </summary>
        private void onDingcan(Presence presence)
        {
            ///扫描点菜
            bool flag = false;
            // Starts as a new WaimaiList; the loop swaps in the open form named WaimaiList if
            // there is one, and flag records which case applies.
            WaimaiList waimaiList = new WaimaiList();
            foreach (Form item in Application.OpenForms)
            {   //判断订单窗口是否打开
                if (item.Name == "WaimaiList")
                {
                    flag = true;
                    waimaiList = (WaimaiList)item;
                    break;
                }
            }
            if (presence.type == DRAMEVAN_Library.Protocol.type.scanMeal)
            {
                // The presence object itself is sent back as the acknowledgement; scanMeal also
                // adds the order held in Status to the list and plays the alert sound.
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);
                waimaiList.AddConsums(presence.Status);            //订单语音提示
                ParamInfo.player.Play();
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.MTnewOrder)
            {
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.MTorderCancel)
            {
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);//订单取消

                // The cancel note passed to the window is a fixed prefix followed by Status.
                waimaiList.OrderCancel(presence.id, "美团顾客退单：" + presence.Status);
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.MTorderEnd)
            {
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);
                waimaiList.OrderEnd(presence.id);
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.MTorderStates)
            {
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);//物品状态
                waimaiList.OrderChangeStates(presence.id, presence.Status.ToString());
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.MTorderRefund)
            {
                presence.ShowType = ShowType.JustGood;
                SendMessageToServer(presence);//退款
                waimaiList.OrderRefund(presence.id, presence.Status.ToString());
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.ReservationYN)//扫描点餐 
            {
                presence.ShowType = ShowType.JustGood;
                // Status holds fields separated by '≌': field 0 is the order id, copied into
                // presence.id before the echo, and field 2 is the customer's openID. For example,
                // Status "A1≌x≌OID~7" gives id "A1" and openID "OID~7" before the tilde step
                // below.
                presence.id = presence.Status.Split('≌')[0];
                SendMessageToServer(presence);
                //打开点菜窗口  
                AddConsumQR newfrm = new AddConsumQR();
                // AddConsum enters the order from the whole Status string; its integer result is
                // sent to the cloud as st.
                int s = newfrm.AddConsum(presence.Status);
                //将点餐客人 openID 和订单     传回服务器
                string openID = presence.Status.Split('≌')[2];
                // Keeps only the text before the first '~', so "OID~7" becomes "OID"; a '~' at
                // position 0 fails the > 0 test and the openID is sent unchanged.
                if (openID.IndexOf('~') > 0)
                {
                    openID = openID.Split('~')[0];
                }
                #region
                // Posts shopId, openId, st and orderID as a urlencoded form to a path on the host
                // built from ParamInfo.HTTPS and MSW_IP. UploadValues blocks the UI thread until
                // the server answers or the call fails.
                WebClient wbclt = new WebClient();
                wbclt.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                NameValueCollection form = new NameValueCollection();
                form.Add("shopId", ParamInfo.SHOP_ID);
                form.Add("openId", openID);
                form.Add("st", s.ToString());
                form.Add("orderID", presence.Status.Split('≌')[0]);
                // A failed post raises an exception, and its message is only kept in a local, so
                // the QR order stays entered whether or not the cloud received the result.
                try
                {
                    byte[] htmlByte = wbclt.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/ScanDiancan/0", "POST", form);
                    string html = Encoding.UTF8.GetString(htmlByte);
                }
                catch (Exception ex)
                {
                    string str = ex.Message;
                }
                #endregion
            }
            else if (presence.type == DRAMEVAN_Library.Protocol.type.Request)//客户请求  
            {
                // Plays a call sound for Status and resets the countdown to 0, so each new call
                // keeps the panel up for a full countdown again.
                GlovalFunction.PalyHujiaoYin(presence.Status);
                hujiao = 0;
                // Only the newest label is compared, so the same call twice in a row takes one
                // line, while repeats that are not back to back each take a line.
                if (lbHujiao1.Text != presence.Status + "呼叫")
                {
                    lbHujiao3.Text = lbHujiao2.Text;
                    lbHujiao2.Text = lbHujiao1.Text;
                    lbHujiao1.Text = presence.Status + "呼叫";
                }
                pnlHujiao.Visible = true;
                timerHujiao.Enabled = true;
            }
            //订单窗口打开时 不关闭
            if ((presence.type == DRAMEVAN_Library.Protocol.type.scanMeal || presence.type == DRAMEVAN_Library.Protocol.type.MTorderStates || presence.type == DRAMEVAN_Library.Protocol.type.MTorderCancel) && !flag)
            {
                ThreadStart childref = null;
                childref = new ThreadStart(waimaiList.bg);
                Thread currentThreadthread = new Thread(childref);
                currentThreadthread.SetApartmentState(ApartmentState.STA);
                currentThreadthread.Start();
            }
            else
                if (presence.type == DRAMEVAN_Library.Protocol.type.scanMeal && flag)
                {
                    waimaiList.Activate();// 显示这个小窗口在顶层
                }
        }

        /// <summary>
        /// 呼叫倒计时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerHujiao_Tick(object sender, EventArgs e)
        {
            // After the 61st tick the timer stops, the count goes back to 0 and the panel hides.
            // The time this takes depends on the timer's Interval.
            hujiao++;
            if (hujiao > 60)
            {
                timerHujiao.Enabled = false;
                hujiao = 0;
                pnlHujiao.Visible = false;
            }
        }

        private void onPFile(MenuFileMsg pfile)
        { }


        /// <summary>
        /// Handles two message kinds. SaveWaiMai writes a delivery assignment into TBWaimaiList,
        /// and WxPay passes a payment confirmation to the open checkout form.
        /// </summary>
        private void onMessage(DRAMEVAN_Library.Protocol.Message msg)
        {
            if (msg.MessageType == DRAMEVAN_Library.Enmu.MessageType.SaveWaiMai)
            {
                //0：id，1：openID，2：手机号
                var strs = msg.Content.Split('≌');
                // The row with guid field 0 gets States=2, openID from field 1 and both delivery
                // columns from field 2. Each value has its single quotes doubled, so a quote stays
                // inside its SQL string literal. Content with fewer than three fields throws
                // IndexOutOfRangeException at this line.
                string r = "update TBWaimaiList set States=2,paotuiNM='" + strs[2].Replace("'", "''") + "',paotuiTel='" + strs[2].Replace("'", "''") + "',openID='" + strs[1].Replace("'", "''") + "' where guid='" + strs[0].Replace("'", "''") + "'";
                SqlHelper.ExecuteNonQuery(r);
            }
            else if (msg.MessageType == DRAMEVAN_Library.Enmu.MessageType.WxPay)
            {
                // ParamInfo.FRM_CHECKOUT is matched by form Name and cast to that type before
                // WexinPayOK is called; a form with any other Name gets nothing.
                if (ParamInfo.FRM_CHECKOUT != null)
                {
                    if (ParamInfo.FRM_CHECKOUT.Name == "CheckOutS")
                    {
                        ((CheckOutS)ParamInfo.FRM_CHECKOUT).WexinPayOK(msg.Content);
                    }
                    else if (ParamInfo.FRM_CHECKOUT.Name == "CheckOutST")
                    {
                        ((CheckOutST)ParamInfo.FRM_CHECKOUT).WexinPayOK(msg.Content);
                    }
                    else if (ParamInfo.FRM_CHECKOUT.Name == "AddConsumBT")
                    {
                        ((AddConsumBT)ParamInfo.FRM_CHECKOUT).WexinPayOK(msg.Content);
                    }
                    else if (ParamInfo.FRM_CHECKOUT.Name == "AddConsumB")
                    {
                        ((AddConsumB)ParamInfo.FRM_CHECKOUT).WexinPayOK(msg.Content);
                    }
                    else if (ParamInfo.FRM_CHECKOUT.Name == "CheckOutA")
                    {
                        ((CheckOutA)ParamInfo.FRM_CHECKOUT).WexinPayOK(msg.Content);
                    }
                }
                else
                {
                    // With no checkout form set, WxPay has an effect only while a form named
                    // BuyService is open: the user is told and the process ends.
                    if (CheckFormIsOpen("BuyService"))
                    {
                        System.Windows.Forms.MessageBox.Show("微信支付成功！需要重新启动餐饮软件。");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                        Application.ExitThread();
                        Environment.Exit(0);
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Walks Application.OpenForms and returns true at the first form whose Name equals the
        /// argument, or false if there is none.
        /// </summary>
        private bool CheckFormIsOpen(string Forms)
        {
            bool flag = false;
            foreach (Form item in Application.OpenForms)
            {
                if (item.Name == Forms)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        #region 网页登陆
        /// <summary>
        /// 网页登陆
        /// </summary>
        public void WebLogin(ShowType tps)
        {
            // Shows the loading screen and processes pending messages so it paints before Connect,
            // which can block.
            LoadingHelper.ShowLoadingScreen();
            Application.DoEvents();
            // Builds a new Auth on each call from the configured VPN id and password, both
            // upper-cased, with version "2".
            MyAuth = new Auth();
            MyAuth.UserID = ParamInfo.VPN_ID.ToUpper();
            MyAuth.Password = ParamInfo.VPN_PW.ToUpper();
            MyAuth.ShowType = tps;
            MyAuth.version = "2";
            // A client is created only when there is none or it was disposed, so the packet and
            // disconnect handlers are attached once per client instance.
            if (tcpClient == null || tcpClient.IsDisposed)
            {
                tcpClient = new TCPClient();
                tcpClient.PacketReceived += tcpClient_PacketReceived;
                tcpClient.Disonnected += new EventHandler(tcpClient_Disonnected);
            }
            // Connects only when not already connected; Convert.ToInt32 throws FormatException if
            // APP_PORT is not numeric.
            if (!tcpClient.IsConnected)
                tcpClient.Connect(ParamInfo.MSW_IP, Convert.ToInt32(ParamInfo.APP_PORT));
            // auth and MyAuth refer to the same object, so setting isReLogin also marks MyAuth.
            // Only showFormIfError logins, the kind the ping loop uses to reconnect, get the flag.
            auth = MyAuth;
            if (tps == ShowType.showFormIfError)
            {
                auth.isReLogin = true;
            }
            SendMessageToServer(auth);
        }

        private void timerLogin1_Tick(object sender, EventArgs e)
        {
            timerLogin1.Enabled = false;
            // A connected client whose MyAuth.type is not result clears the count; otherwise the
            // count keeps growing with each tick.
            LoginTimeCount++;
            if (tcpClient.IsConnected && MyAuth.type != DRAMEVAN_Library.Protocol.type.result)
            {
                LoginTimeCount = 0;
            }
            // After more than 10 failing ticks, a silent login (ShowType.No) switches to
            // showFormIfError and opens the Login dialog on top. If the dialog returns OK, the
            // main form is shown and succeedLogin runs; otherwise only the status line changes.
            if (LoginTimeCount > 10 && (!tcpClient.IsConnected || MyAuth.type == DRAMEVAN_Library.Protocol.type.result))
            {
                LoginTimeCount = 0;
                if (MyAuth.ShowType == ShowType.No)
                {
                    MyAuth.ShowType = ShowType.showFormIfError;
                    if (new Login() { TopMost = true }.ShowDialog() == DialogResult.OK)
                    {
                        this.Visible = true;
                        succeedLogin();
                    }
                }
                else
                {
                    lbMsg.Text = "因未申请网络认证，不能享受网络服务功能！";
                }
            }
            // Counts run 1 to 11 in a cycle: at 10 WebLogin is retried, and at 11 the block above
            // resets the count to 0, so 20 is never reached. The count only advances while
            // disconnected, because the timer stays off after a connected tick.
            if (LoginTimeCount > 1 && LoginTimeCount % 10 == 0 && (!tcpClient.IsConnected || MyAuth.type == DRAMEVAN_Library.Protocol.type.result)) //掉线自动登陆
            {
                lbMsg.Text = "因网络掉线，不能与云端服务器正常通讯！";
                WebLogin(MyAuth.ShowType);
            }
            // A connected client leaves the timer off, even if MyAuth.type is still result.
            if (!tcpClient.IsConnected)
            {
                timerLogin1.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Logs the drop, then posts the label update with BeginInvoke so the control is changed on
        /// the UI thread.
        /// </summary>
        private void tcpClient_Disonnected(object sender, EventArgs e)
        {
            LogHelper1.WriteLine("因网络掉线");
            DisonnectedDelegate disonnectedDelegate = Disonnected;
            BeginInvoke(disonnectedDelegate);
        }

        private void Disonnected()
        {
            lbMsg.Text = "因网络掉线，不能与云端服务器正常通讯！";
        }

        public void GetHostNameByIp()
        {
            // Loops while ping_wh is 1, so any other value ends the loop after the current pass;
            // Ping.Send and Thread.Sleep block, so running this on the UI thread would freeze the
            // form.
            while (ping_wh == 1)
            {
                try
                {
                    Ping ping = new Ping();
                    PingReply pingReply = ping.Send(ParamInfo.PING_HOST, 3000);
                    // A ping gets 3000 ms to succeed. On failure the client is disconnected,
                    // PING_YN becomes "0" and xintiao is cleared, so a later successful ping
                    // forces a fresh login.
                    if (pingReply.Status == IPStatus.Success)
                    {
                        ParamInfo.PING_YN = "1";
                    }
                    else
                    {
                        if (tcpClient != null && tcpClient.IsConnected)
                        {
                            tcpClient.Disconnect();
                        }
                        lbMsg.Text = "因网络掉线，不能与云端服务器正常通讯！";
                        ParamInfo.PING_YN = "0";
                        xintiao = 0;
                    }
                    if (ParamInfo.PING_YN == "1")
                    {
                        // With the host reachable, xintiao 0 means no heartbeat reply arrived
                        // since the last pass, so the client is dropped and a showFormIfError
                        // login runs.
                        if (xintiao == 0)
                        {
                            if (tcpClient != null && tcpClient.IsConnected) { tcpClient.Disconnect(); }
                            // The login shows the loading screen, so it runs on the UI thread.
                            Invoke(new MethodInvoker(delegate { WebLogin(ShowType.showFormIfError); }));
                        }
                        else
                        {
                            // Clearing the flag before sending means the server's reply must set
                            // it again before the next pass, about 5 s plus ping time. For
                            // example, pass 1 sends a heartbeat with xintiao at 0; if no reply
                            // arrives, pass 2 logs in again.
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
                    // Any exception in a pass is handled like an unreachable host, except that
                    // xintiao keeps its value.
                    if (tcpClient != null && tcpClient.IsConnected)
                    {
                        tcpClient.Disconnect();
                    }
                    lbMsg.Text = "因网络掉线，不能与云端服务器正常通讯！";
                    ParamInfo.PING_YN = "0";
                }
                // Waits 5000 ms between passes, on top of up to 3000 ms spent in the ping.
                Thread.Sleep(5000);
            }
        }
        #endregion
        #endregion
    }
}
