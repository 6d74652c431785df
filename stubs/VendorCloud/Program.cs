// 替代品：厂商云端服务器的启动程序。端口与存储文件见 App.config；在程序启动前运行，Ctrl+C 结束。
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace VendorCloud
{
    internal static class Program
    {
        private static void Main()
        {
            int appPort = Convert.ToInt32(ConfigurationManager.AppSettings["APP_PORT"]);
            int httpPort = Convert.ToInt32(ConfigurationManager.AppSettings["HTTP_PORT"]);
            string store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["STORE"]);
            new CloudServer(store).Start(appPort, httpPort);
            Console.WriteLine("云端替代服务已启动：127.0.0.1 协议端口 " + appPort + "，HTTP 端口 " + httpPort + "，存储 " + store);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
