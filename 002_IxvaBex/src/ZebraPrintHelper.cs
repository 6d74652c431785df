using System.Net.Sockets;
using TortaVo.Common.Function;

namespace IxvaBex
{
    /// <summary>
    /// 打印数据发送：网络打印机按 IP:端口（9100）直收原始字节，驱动打印机按名称经打印池发送
    /// </summary>
    public class ZebraPrintHelper
    {
        public static string TcpIpAddress = "";
        public static int TcpPort = 9100;

        /// <summary>
        /// 发送到网络打印机，每一份一个连接（一个打印任务）
        /// </summary>
        public static void SendBytesToTcpPrint(byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(TcpIpAddress, TcpPort);
                    using (NetworkStream stream = client.GetStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 发送到驱动打印机（名称为空即默认打印机），每一份一个文档
        /// </summary>
        public static void SendBytesToPrinter(string printerName, byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
            {
                RawPrinterHelper.SendBytesToPrinter(printerName, data);
            }
        }
    }
}
