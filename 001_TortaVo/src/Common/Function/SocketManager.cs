/*
 * Opens a TCP listener for this form, trying ports 5176 down to 5171 on every local address, and
 * hands the bound socket to ServeTerminals on a new thread. The constructor only makes sure the
 * Receive folder under the startup path exists. CreateServerSocket returns the chosen port, or -1
 * when no port could be bound.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using TortaVo.Common.Controls;

namespace TortaVo.Common.Function
{
    public partial class SocketManager: TortaVo.Common.Controls.BaseForm
    {

        private int bufferSize = 1024;//设置一个缓存区大小
        
        string savePath = Application.StartupPath + @"\Receive\";//保存路径
        string cip = "";//远程主机IP
        System.IO.FileStream fs = null;//文件写入流
        private Socket serverSocket;
        public event DownMenuEventHandler DownMenuInfo;                // 先声明事件

        public event SetStateEventHandler SetState;
        private TouchInfo tc = new TouchInfo();
        System.Timers.Timer sendTimer = new System.Timers.Timer(1000);
        int sendTicks = 0;
        public SocketManager()
        {
           
            // Runs at construction, so the folder exists before anything uses savePath.
            if (!System.IO.Directory.Exists(savePath))//判断是否有此目录，没有，则新建立个目录
            {
                System.IO.Directory.CreateDirectory(savePath);
            }
        }

         public int CreateServerSocket()
        {
            serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            
            int port = 5176;

            // Each failed Bind or Listen lowers port by one, so at most six ports, 5176 to 5171,
            // are tried.
            while (port > 5170)
            {
                try
                {


                    IPEndPoint ipe = new IPEndPoint(IPAddress.Any, port);//监听设置的端口
                    serverSocket.Bind(ipe);//把地址和socket绑定
                    serverSocket.Listen(100);



                }
                catch (Exception)
                {

                    port--;
                    continue;
                }
                // Reached only when Bind and Listen both succeed, so port holds the
                // listening port.
                break;



            }

            // Port only reaches 5170 after all six attempts fail, and then no serving thread
            // starts.
            if (port == 5170)
                return -1;
  
            // The listener is served on its own thread, so the caller gets the port back without
            // blocking.
            Thread sThread = new Thread(ServeTerminals);
            sThread.Start();

            return port;
        }
    }
}
