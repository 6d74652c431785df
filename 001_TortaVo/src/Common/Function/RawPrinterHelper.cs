using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 原始数据打印：经打印池（winspool.drv）把字节原样交给驱动打印机（小票、钱箱指令）。
    /// 非 Windows 下由 stubs/winspool 的替身库 libwinspool.drv.so 接收（见 README）。
    /// </summary>
    public class RawPrinterHelper
    {
        /// <summary>
        /// The ANSI entry point is used, so the printer name is converted to the system code page.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DocInfo di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// 把字节作为一份 RAW 文档交给打印机；打印机名为空时用默认打印机
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
        {
            // A null, empty or whitespace name falls back to the default printer from
            // PrinterSettings.
            if (szPrinterName == null || szPrinterName.Trim() == "")
            {
                szPrinterName = new PrinterSettings().PrinterName;
            }
            IntPtr hPrinter;
            DocInfo di = new DocInfo();
            di.DocName = "RAW Document";
            di.DataType = "RAW";
            bool success = false;
            // Each End/Close call is reached only when its Start/Open succeeded, so a failed step
            // still releases what was opened before it.
            if (OpenPrinter(szPrinterName, out hPrinter, IntPtr.Zero))
            {
                // Level 1 makes the spooler read di as DOC_INFO_1. The data type "RAW" passes the
                // bytes on unchanged.
                if (StartDocPrinter(hPrinter, 1, di) > 0)
                {
                    if (StartPagePrinter(hPrinter))
                    {
                        int written;
                        // The result is WritePrinter's return value alone; written is not compared
                        // with bytes.Length.
                        success = WritePrinter(hPrinter, bytes, bytes.Length, out written);
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }
            return success;
        }

        /// <summary>
        /// 指令串原样发送：每个字符即一个字节（如钱箱 ESC p 0 60 255）
        /// </summary>
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            // Code page 28591 (ISO-8859-1) maps chars 0–255 to the same byte value, so control
            // codes such as 27 pass through unchanged. Chars above 255 become '?'.
            return SendBytesToPrinter(szPrinterName, Encoding.GetEncoding(28591).GetBytes(szString));
        }
    }
}
