using System;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 客显指示灯：总计、收款、找零（值即指令 ESC s n 的 n）
    /// </summary>
    public enum CustomerDispiayType
    {
        Total = 2,
        Recive = 3,
        Change = 4
    }

    /// <summary>
    /// 顾客显示屏（客显），接在串口上。每次显示时打开串口，发送 ESC @ 初始化、
    /// ESC s n 点亮 DispiayType 的指示灯、ESC Q A 金额 CR 显示金额，然后关闭串口，
    /// 好让别的窗口也能用同一个串口。
    /// </summary>
    public class CustomerDisplay
    {
        private const string ESC = "\u001b";

        private readonly SerialPort port;

        public CustomerDispiayType DispiayType { get; set; }

        /// <param name="portName">串口名，如 COM1</param>
        /// <param name="baudRate">波特率</param>
        /// <param name="stopBits">停止位（StopBits 的名称，如 One）</param>
        /// <param name="dataBits">数据位</param>
        public CustomerDisplay(string portName, int baudRate, string stopBits, int dataBits)
        {
            port = new SerialPort(portName, baudRate, Parity.None, dataBits, (StopBits)Enum.Parse(typeof(StopBits), stopBits));
        }

        /// <summary>
        /// 在客显上显示金额
        /// </summary>
        public void DisplayData(string data)
        {
            byte[] cmd = Encoding.ASCII.GetBytes(ESC + "@" + ESC + "s" + (int)DispiayType + ESC + "QA" + data + "\r");
            Stream stream = ComPort.Open(port);
            try
            {
                stream.Write(cmd, 0, cmd.Length);
            }
            finally
            {
                stream.Close();
                port.Close();
            }
        }
    }
}
