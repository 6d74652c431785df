using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TortaVo.Common.Function;
using Xunit;

namespace TortaVo.Tests
{
    /// <summary>
    /// The LAN server as the main window's Touch_Load starts it; one instance for the test class, closed at the end.
    /// </summary>
    public sealed class LanFixture : IDisposable
    {
        public readonly SocketManager Server = new SocketManager();
        public readonly int Port;

        public LanFixture()
        {
            Port = Server.CreateServerSocket();
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// A shop terminal on this machine: one line per connection to 127.0.0.1:5176.
    /// </summary>
    static class Terminal
    {
        private static TcpClient Connect(string line)
        {
            TcpClient client = new TcpClient("127.0.0.1", 5176);
            client.ReceiveTimeout = 30000;
            byte[] data = Encoding.UTF8.GetBytes(line + "\n");
            client.GetStream().Write(data, 0, data.Length);
            return client;
        }

        private static string ReadToEnd(TcpClient client)
        {
            using (MemoryStream reply = new MemoryStream())
            {
                client.GetStream().CopyTo(reply);
                return Encoding.UTF8.GetString(reply.ToArray());
            }
        }

        /// <summary>The reply on the request's own connection.</summary>
        public static string Send(string line)
        {
            using (TcpClient client = Connect(line))
            {
                return ReadToEnd(client);
            }
        }

        /// <summary>The reply the server sends back on a new connection to this terminal's port (5177 handhelds, 5175 kitchen displays).</summary>
        public static string Answer(int port, string line)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                using (TcpClient client = Connect(line))
                {
                    Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                    Assert.True(accept.Wait(30000), "no answer on port " + port);
                    using (TcpClient terminal = accept.Result)
                    {
                        terminal.ReceiveTimeout = 30000;
                        return ReadToEnd(terminal);
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
