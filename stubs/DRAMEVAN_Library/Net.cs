// 替代品：厂商云端通讯库 DRAMEVAN_Library 的 TCP 客户端（库本身不在本项目中），按程序的调用写成。
// 报文以 UTF-8 文本按行收发，一行一个报文（见 Protocol.Factory）。
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAMEVAN_Library.Protocol;

namespace DRAMEVAN_Library.Net
{
    /// <summary>
    /// 收到一行报文
    /// </summary>
    public class TcpSessionEventArgs : EventArgs
    {
        public TcpSessionEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }

    public class TCP_Client
    {
        public delegate void PacketReceivedEventHandler(object sender, TcpSessionEventArgs e);
    }

    /// <summary>
    /// 与云端的长连接。连接失败时不抛出异常，IsConnected 保持 false，由调用方重试。
    /// </summary>
    public class TCPClient : IDisposable
    {
        private readonly object sync = new object();
        private TcpClient client;
        private StreamWriter writer;

        public event TCP_Client.PacketReceivedEventHandler PacketReceived;
        public event EventHandler Disonnected;

        public bool IsConnected { get; private set; }
        public bool IsDisposed { get; private set; }

        public void Connect(string host, int port)
        {
            lock (sync)
            {
                if (IsConnected)
                    return;
                TcpClient c = new TcpClient();
                try
                {
                    c.Connect(host, port);
                }
                catch (SocketException)
                {
                    c.Close();
                    return;
                }
                client = c;
                writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false));
                IsConnected = true;
                Thread th = new Thread(() => Receive(c));
                th.IsBackground = true;
                th.Start();
            }
        }

        public void Write(Element e)
        {
            Write(Factory.CreateXMLMsg(e));
        }

        public void Write(string text)
        {
            TcpClient c;
            lock (sync)
            {
                if (!IsConnected)
                    return;
                c = client;
                try
                {
                    writer.Write(text.TrimEnd('\n') + "\n");
                    writer.Flush();
                    return;
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }
            Lost(c);
        }

        /// <summary>
        /// 主动断开；之后可再次 Connect
        /// </summary>
        public void Disconnect()
        {
            lock (sync)
            {
                if (client != null)
                    client.Close();
                client = null;
                writer = null;
                IsConnected = false;
            }
        }

        public void Dispose()
        {
            Disconnect();
            IsDisposed = true;
        }

        private void Receive(TcpClient c)
        {
            try
            {
                StreamReader reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim() != "" && PacketReceived != null)
                        PacketReceived(this, new TcpSessionEventArgs(line));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
            {
            }
            Lost(c);
        }

        /// <summary>
        /// 连接被对方或网络断开（主动 Disconnect 的不算）
        /// </summary>
        private void Lost(TcpClient c)
        {
            lock (sync)
            {
                if (client != c || c == null)
                    return;
                c.Close();
                client = null;
                writer = null;
                IsConnected = false;
            }
            if (Disonnected != null)
                Disonnected(this, EventArgs.Empty);
        }
    }
}
