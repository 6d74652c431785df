// 替代品：厂商云端服务器。只在 127.0.0.1 上监听：
//  - 协议端口（APP_PORT）：登录请求得到“未注册”的回复（授权服务器一律拒绝，程序按免费版运行）；心跳得到回复；
//    经 HTTP /VendorCloud/Push 交来的订单、呼叫和支付结果报文转发给已连接的程序。
//  - HTTP 端口（80）：程序提交的各个路径，见 CloudRoutes。
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAMEVAN_Library.Enmu;
using DRAMEVAN_Library.Protocol;

namespace VendorCloud
{
    public class HttpRequest
    {
        public string Method;
        public string Path;
        public string Host;
        public NameValueCollection Form = new NameValueCollection();
    }

    public class HttpReply
    {
        public int Code = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body;

        public HttpReply(string text)
        {
            Body = Encoding.UTF8.GetBytes(text);
        }
    }

    public class CloudServer
    {
        private readonly List<TcpListener> listeners = new List<TcpListener>();
        private readonly List<Session> sessions = new List<Session>();
        public readonly CloudStore Store;
        private readonly CloudRoutes routes;

        private class Session
        {
            public TcpClient Client;
            public StreamWriter Writer;

            public void Send(object element)
            {
                lock (this)
                {
                    Writer.Write(Factory.CreateXMLMsg(element) + "\n");
                    Writer.Flush();
                }
            }
        }

        public CloudServer(string storeFile)
        {
            Store = new CloudStore(storeFile);
            routes = new CloudRoutes(this);
        }

        public void Start(int appPort, int httpPort)
        {
            Listen(appPort, ServeProtocol);
            Listen(httpPort, ServeHttp);
        }

        public void Stop()
        {
            foreach (TcpListener l in listeners)
                l.Stop();
            lock (sessions)
            {
                foreach (Session s in sessions)
                    s.Client.Close();
                sessions.Clear();
            }
        }

        private void Listen(int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listeners.Add(listener);
            Thread th = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = listener.AcceptTcpClient();
                        Thread worker = new Thread(() => serve(c));
                        worker.IsBackground = true;
                        worker.Start();
                    }
                }
                catch (SocketException)
                {
                    // 监听已停止
                }
            });
            th.IsBackground = true;
            th.Start();
        }

        #region 协议
        private void ServeProtocol(TcpClient c)
        {
            Session s = new Session { Client = c, Writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) };
            try
            {
                StreamReader reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    List<object> objects = Factory.CreateInstanceObjects(line);
                    if (objects == null)
                        continue;
                    foreach (object o in objects)
                        OnPacket(s, o);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }
            lock (sessions)
                sessions.Remove(s);
            c.Close();
        }

        private void OnPacket(Session s, object o)
        {
            if (o is Auth)
            {
                Auth request = (Auth)o;
                Console.WriteLine("登录请求 " + request.UserID + "：未注册");
                Auth reply = new Auth();
                reply.from = "server";
                reply.type = type.Unregistered;
                reply.UserID = request.UserID;
                reply.ShowType = request.ShowType;
                lock (sessions)
                {
                    if (!sessions.Contains(s))
                        sessions.Add(s);
                }
                s.Send(reply);
            }
            else if (o is Presence && ((Presence)o).type == type.heartbeat)
            {
                s.Send(new Presence { from = "server", type = type.heartbeat, id = "Heartbeat" });
            }
            else
            {
                Console.WriteLine("收到 " + Factory.CreateXMLMsg(o));
            }
        }

        /// <summary>
        /// 把报文发给所有已登录的程序，返回发到的个数
        /// </summary>
        public int Push(object element)
        {
            int n = 0;
            Session[] all;
            lock (sessions)
                all = sessions.ToArray();
            foreach (Session s in all)
            {
                try
                {
                    s.Send(element);
                    n++;
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }
            return n;
        }
        #endregion

        #region HTTP
        private void ServeHttp(TcpClient c)
        {
            try
            {
                NetworkStream stream = c.GetStream();
                HttpRequest req = new HttpRequest();
                string[] head = ReadHead(stream).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                string[] first = head[0].Split(' ');
                req.Method = first[0].ToUpper();
                string target = first.Length > 1 ? first[1] : "/";
                int length = 0;
                foreach (string h in head)
                {
                    int i = h.IndexOf(':');
                    if (i < 0)
                        continue;
                    string name = h.Substring(0, i).Trim().ToLower();
                    string value = h.Substring(i + 1).Trim();
                    if (name == "content-length")
                        length = int.Parse(value);
                    else if (name == "host")
                        req.Host = value;
                    else if (name == "expect" && value.ToLower() == "100-continue")
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                }
                int q = target.IndexOf('?');
                req.Path = q < 0 ? target : target.Substring(0, q);
                if (q >= 0)
                    AddForm(req.Form, target.Substring(q + 1));
                byte[] body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = stream.Read(body, read, length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                AddForm(req.Form, Encoding.UTF8.GetString(body, 0, read));

                HttpReply reply = routes.Handle(req);
                string status = reply.Code == 200 ? "200 OK" : "404 Not Found";
                byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + reply.ContentType + "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(header, 0, header.Length);
                stream.Write(reply.Body, 0, reply.Body.Length);
                stream.Flush();
            }
            catch (Exception ex)
            {
                Console.WriteLine("HTTP 请求出错：" + ex.Message);
            }
            c.Close();
        }

        /// <summary>
        /// 表单或查询串 a=1&amp;b=2（UTF-8 URL 编码）
        /// </summary>
        private static void AddForm(NameValueCollection form, string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair == "")
                    continue;
                int i = pair.IndexOf('=');
                form.Add(WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i)), i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1)));
            }
        }

        private static string ReadHead(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                ms.WriteByte((byte)b);
                long n = ms.Length;
                if (n >= 4)
                {
                    byte[] buf = ms.GetBuffer();
                    if (buf[n - 4] == '\r' && buf[n - 3] == '\n' && buf[n - 2] == '\r' && buf[n - 1] == '\n')
                        break;
                }
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
        #endregion
    }
}
