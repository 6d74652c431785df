using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using TortaVo.Common.Controls;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 事件、状态与发送
        // 终端请求下载菜品库（参数为终端 IP）
        public delegate void DownMenuEventHandler(string cip);

        // 收发状态
        public delegate void SetStateEventHandler(TransmitState state);

        /// <summary>
        /// 通知收发状态
        /// </summary>
        private void State(TransmitState state)
        {
            // Without a subscriber, no state is reported.
            if (SetState != null)
            {
                SetState(state);
            }
        }

        /// <summary>
        /// 发送字符串（UTF-8）到终端 ip:port，发完即断开
        /// </summary>
        public bool SendString(string msg, IPAddress ip, int port)
        {
            Socket socket = null;
            try
            {
                // Any exception, including a failed connect, reports SendError and returns false.
                // The socket is closed either way.
                State(TransmitState.Sending);
                // IPv4 only, so ip must be an IPv4 address.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(new IPEndPoint(ip, port));
                socket.Send(Encoding.UTF8.GetBytes(msg));
                State(TransmitState.SendCompleted);
                return true;
            }
            catch
            {
                State(TransmitState.SendError);
                return false;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }
        }

        /// <summary>
        /// 两个时间的间隔（同 VB 的 DateDiff）
        /// </summary>
        private long DateDiff(Microsoft.VisualBasic.DateInterval interval, DateTime date1, DateTime date2)
        {
            return Microsoft.VisualBasic.DateAndTime.DateDiff(interval, date1, date2);
        }

        /// <summary>
        /// 释放时关闭监听，接收线程随之结束
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose.
            if (disposing && serverSocket != null)
            {
                serverSocket.Close();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
