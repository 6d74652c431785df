using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace NetPrinter
{
    /// <summary>
    /// Stand-in for a network receipt/label printer: listens on 127.0.0.1 (port 9100 unless given) and saves each
    /// job, i.e. everything one connection sends, to its own file &lt;folder&gt;/&lt;n&gt;.prn.
    /// Usage: NetPrinter.exe [folder (default netprint)] [port (default 9100)]
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : "netprint";
            int port = args.Length > 1 ? int.Parse(args[1]) : 9100;
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Network printer on 127.0.0.1:" + port + ", jobs saved in " + Path.GetFullPath(folder));
            int job = 0;
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    string path;
                    do
                    {
                        path = Path.Combine(folder, (++job).ToString("00000") + ".prn");
                    } while (File.Exists(path));
                    using (FileStream file = File.Create(path))
                    {
                        client.GetStream().CopyTo(file);
                    }
                    Console.WriteLine("job saved: " + path);
                }
            }
        }
    }
}
