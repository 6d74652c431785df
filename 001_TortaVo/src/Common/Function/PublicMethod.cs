/*
 * Finds the process that owns an Excel Application's main window and terminates it, mapping the
 * window handle to a process ID through the Win32 GetWindowThreadProcessId call.
 */
using System;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;

namespace TortaVo.Common.Function
{
    public class PublicMethod
    {
        [DllImport("User32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID); // 通过 句柄找到 进程 ID
        public PublicMethod()
        {
        }

        /// <summary>
        /// Kills the entire Excel process, so any open workbooks are closed without saving.
        /// </summary>
        public static void Kill(Excel.Application excel)
        {
            IntPtr t = new IntPtr(excel.Hwnd);
            int k = 0;
            GetWindowThreadProcessId(t, out k);
            System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(k);
            p.Kill();  // 关闭这个 进程
        }
    }
}
