/*
 * Appends local-time-stamped entries to logo.txt, resolved against the current working directory.
 * The first call creates the file. Later calls first trim the oldest line when the file holds more
 * than 100 lines, then append.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IxvaBex
{
     public class LogHelper
    {
        public static void WriteLog(string text)
        {
            StreamWriter sw;
            if (File.Exists("logo.txt") == false)
            {
                using (FileStream fs = new FileStream("logo.txt", FileMode.Create, FileAccess.Write))
                {
                    sw = new StreamWriter(fs, Encoding.UTF8);
                    text += "\r\n";
                    sw.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
                    sw.Flush();
                }
            }
            else
            {
                //限制最大容量
                if (File.ReadAllLines("logo.txt").Length > 100)
                {
                    List<string> lines = new List<string>(File.ReadAllLines("logo.txt"));
                    // Only one line is removed per call, so the file settles at 101 lines: 101
                    // read, 100 kept, one appended.
                    lines.RemoveAt(0);
                    File.WriteAllLines("logo.txt", lines.ToArray());
                }
                text += "\r\n";
                // The true argument opens logo.txt in append mode, so the new entry goes after the
                // kept lines.
                sw = new StreamWriter("logo.txt", true, Encoding.UTF8);
                try
                {
                    sw.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
                }
                finally
                {
                    if (sw != null)
                        ((IDisposable)sw).Dispose();
                }
            }
        }
    }
}
