/*
 * Runs the setup that follows a successful login, and sends messages to the server. succeedLogin
 * resets the run state, then starts the POS helper or the touch screen according to configuration.
 * It then opens the device, starts ID-card reading and shows the customer display on a second
 * screen. Next it fills the discount and service-type boxes from the database, starts the listener
 * and sets the card fields. Finally, it may start the server connection on a background thread.
 * The two SendMessageToServer overloads write to tcpClient only while it is connected, and
 * UpdateUser sends a user card through the object overload.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using System.Diagnostics;
using System.Management;
using TortaVo.IXVELIN.Systems;
using TortaVo.OBRILIO;
using TortaVo.Common.Function;
using DRAMEVAN_Library.Net;
using DRAMEVAN_Library.Organization;
using DRAMEVAN_Library.Protocol;
using System.IO.MemoryMappedFiles;
namespace TortaVo.OBRILIO
{
    public partial class MainC : TortaVo.GPSkin.Forms.SkinForm
    {
        public void succeedLogin()
        {
            try
            {
                #region "消费系统配置区"

                state = 0;//程序执行的状态
                strCom = "";
                adTicks = 0;//程序计数器
                this.components = null;

                // When ISUSEPOS is "1", every running process named IxvaBex is killed and one new
                // instance is started from the startup folder with the login value as its
                // argument, so repeated logins do not stack copies. "2" loads the touch screen
                // instead, and any other value does neither.
                if (ParamInfo.ISUSEPOS == "1")
                {
                    string processName = "IxvaBex";
                    Process[] arrayProcess = Process.GetProcesses();
                    foreach (Process p in arrayProcess)
                    {
                        if (processName == p.ProcessName)
                        {
                            p.Kill();
                        }
                    }
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = Application.StartupPath + @"\IxvaBex.exe";
                    psi.Arguments = ParamInfo.LOGIN_GUBUM.ToString();
                    psi.WindowStyle = ProcessWindowStyle.Normal;
                    Process.Start(psi);
                }
                else if (ParamInfo.ISUSEPOS == "2")
                {
                    Touch_Load();
                }

                // Turning this check off lets the ID-reader and server threads update controls
                // without WinForms throwing a cross-thread exception.
                Control.CheckForIllegalCrossThreadCalls = false;

                this.CIDinfo = "";

                this.timer1.Enabled = true;
                this.DoubleBuffered = true;
                this.lbUser2.Text = ParamInfo.USER_NAME;
                SetMenuInfo("06");

                #endregion

                declareJD.OpenDevice();

                #region "读取身份证"

                this.beginGetCID();

                #endregion

                #region "客显"
                if (ParamInfo.KEXIAN == "1")
                {
                    //屏幕数组
                    Screen[] sc;
                    sc = Screen.AllScreens;
                    //根据屏幕数量进行操作,注意通常View的时候都要选大于1
                    if (sc.Length > 1)
                    {
                        //根据第二屏幕相对于主屏幕的坐标做相应调整
                        if (sc[1].Bounds.Location.X == 0)
                        {
                            AD a2 = new AD();
                            a2.FormBorderStyle = FormBorderStyle.None;
                            a2.Left = sc[0].Bounds.Width;
                            a2.Top = sc[0].Bounds.Height;
                            a2.StartPosition = FormStartPosition.Manual;
                            a2.Location = sc[0].Bounds.Location;
                            Point p = new Point(sc[0].Bounds.Location.X, sc[0].Bounds.Location.Y);
                            a2.Location = p;
                            a2.WindowState = FormWindowState.Maximized;
                            a2.Show();
                        }
                        else
                        {
                            AD a2 = new AD();
                            a2.FormBorderStyle = FormBorderStyle.None;
                            a2.Left = sc[1].Bounds.Width;
                            a2.Top = sc[1].Bounds.Height;
                            a2.StartPosition = FormStartPosition.Manual;
                            a2.Location = sc[1].Bounds.Location;
                            Point p = new Point(sc[1].Bounds.Location.X, sc[1].Bounds.Location.Y);
                            a2.Location = p;
                            a2.WindowState = FormWindowState.Maximized;
                            a2.Show();
                        }
                    }
                }
                #endregion
                #region "支付方式"
                // LANGUAGE_FLAG picks the language column, which is aliased back to DiscountName
                // so DisplayMember works for every language. Only rows with UseYn=0 are loaded.
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault " +
                                     "FROM TBDiscountType WHERE UseYn=0";
                DataTable dt1 = SqlHelper.ExecuteTables(strCom);
                // Two fixed entries are added: ID 0 at the top and ID 10 at the end. Both have
                // IsDefault "0", so the Select below can only match database rows.
                DataRow dtrow1 = dt1.NewRow();
                dtrow1["DiscountID"] = "0";
                dtrow1["DiscountName"] = "普通消费";
                dtrow1["IsDefault"] = "0";
                dt1.Rows.InsertAt(dtrow1, 0);//绑定折扣类型01
                dtrow1 = dt1.NewRow();
                dtrow1["DiscountID"] = "10";
                dtrow1["DiscountName"] = "按会员价打折";
                dtrow1["IsDefault"] = "0";
                dt1.Rows.Add(dtrow1);//绑定折扣类型02
                cmbDisCount.DataSource = dt1;
                cmbDisCount.DisplayMember = "DiscountName";
                cmbDisCount.ValueMember = "DiscountID";
                // The first row marked default wins. With none, ID 0 (ordinary consumption) is
                // selected.
                DataRow[] arrRow = dt1.Select("IsDefault='1'");
                if (arrRow.Length > 0)
                {
                    cmbDisCount.SelectedValue = arrRow[0]["DiscountID"].ToString();
                }
                else
                {
                    cmbDisCount.SelectedValue = "0";
                }
                #endregion
                #region "服务类型"
                cmbType.DataSource = SqlHelper.ExecuteTables("SELECT RingID,RingName0 FROM TBServiceRing");
                cmbType.DisplayMember = "RingName0";
                cmbType.ValueMember = "RingID";
                this.CreateConsumTable();
                #endregion

                listener.Start();
                this.arrMember = new string[0];

                #region "不同设置下强分类的设定"
                // For WRITECARDID, "0" makes the card number and password editable. "1" makes the
                // card read-only and clears and disables the password. "2" disables both. Any
                // other value leaves the fields as designed.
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
                #endregion

                strFlag = 0;
                // The server connection starts only when both VPN credentials are set, the cloud has
                // answered a login (none is sent when the start finds no network) and the auth
                // state is neither type.Auth nor status "9". It runs on a background thread so it
                // cannot hold the process open at exit.
                if (ParamInfo.VPN_ID != "" && ParamInfo.VPN_PW != "")
                {
                    if (MyAuth == null || MyAuth.type == type.Auth || MyAuth.Status == "9")
                    {

                    }
                    else
                    {
                        Thread th = new Thread(new ThreadStart(GetHostNameByIp));
                        th.IsBackground = true;
                        th.Start();
                    }
                }
               
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }
        /// <summary>
        /// The sender is stamped from MyAuth.UserID before the connection check, so MyAuth must be
        /// set even when nothing ends up being sent. A message sent while disconnected or disposed
        /// is dropped without error.
        /// </summary>
        public void SendMessageToServer(Element e)
        {
            e.from = MyAuth.UserID;
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(e);
        }
        /// <summary>
        /// The object is serialized through Factory.CreateXMLMsg, and unlike the Element overload
        /// it does not set a sender.
        /// </summary>
        public void SendMessageToServer(object e)
        {
            if (tcpClient != null && !tcpClient.IsDisposed && tcpClient.IsConnected)
                tcpClient.Write(Factory.CreateXMLMsg(e));
        }

        public void Close(bool IsCloseCon)
        {
        }
        /// <summary>
        /// 发送用户信息更新到服务器
        /// </summary>
        /// <param name="card"></param>
        public void UpdateUser(UserVcard card)
        {
            // The type must be set before sending so the server treats the card as a user-info
            // update.
            card.type = type.UpdateUser;//类型更新用户信息
            // Casting to object forces the object overload at compile time, so the card always
            // goes through Factory.CreateXMLMsg even if UserVcard is an Element.
            SendMessageToServer((object)card);//发送消息对象
        }
    }
}
