using System;
using System.IO;
using System.IO.Ports;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 打开客显、电子秤的串口
    /// </summary>
    internal static class ComPort
    {
        /// <summary>
        /// 打开串口，返回读写它的流；用完先关流，再关串口。
        /// </summary>
        public static Stream Open(SerialPort port)
        {
            try
            {
                port.Open();
                return port.BaseStream;
            }
            catch (IOException) when (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists(port.PortName))
            {
                // Mono 在 Linux 上把串口名当路径打开；放在那里的若是伪终端（试机时代替设备），
                // 它设置 DTR 时会因 ENOTTY 失败。伪终端不管波特率和 DTR，当文件读写即可。
                return new FileStream(port.PortName, FileMode.Open, FileAccess.ReadWrite);
            }
        }
    }
}
