/*
 * Appends timestamped text to plain log files. The parameterless constructor deletes dated files
 * older than ten days from the logo folder. The instance Write puts text into a file named for the
 * current day in that folder, and the overloads that take a path write into that file instead. The
 * static WriteLine keeps a rolling logo.txt in the working directory: once the file has more than
 * 100 lines, it drops the first line before appending the new entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TortaVo.Common.Function
{
    public class LogHelper1
    {
        private string logFile = "";

        /// <summary>
        /// 构造
        /// </summary>
        public LogHelper1()
        {
            string[] fileNames = Directory.GetFiles("logo");
            for (int i = 0; i < fileNames.Length; i++)
            {
                // Directory.GetFiles returns paths that start with the folder, so that prefix is
                // stripped and the first ten characters are parsed as a date. A file written by
                // Write, named yyyy-MM-dd.txt, yields its date part, while a name that does not
                // start with a date makes Convert.ToDateTime throw and stops the constructor.
                if (System.Convert.ToDateTime(fileNames[i].Replace("logo\\", "").Substring(0, 10)) < System.DateTime.Now.AddDays(-10))
                {
                    File.Delete(fileNames[i]);
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logFile">日志文件</param>
        public LogHelper1(string logFile)
        {
            this.logFile = logFile;
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="text">日志内容</param>
        public void Write(string text)
        {
            // Neither Write overload adds a line break, so consecutive calls run together on one
            // line unless the text ends with one.
            StreamWriter sw = new StreamWriter("logo\\" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt", true, Encoding.UTF8);

            using (sw)
            {
                sw.Write(System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="text">日志内容</param>
        public void Write(string logFile, string text)
        {
            StreamWriter sw = new StreamWriter(logFile, true, Encoding.UTF8);

            using (sw)
            {
                sw.Write(System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="text">日志内容</param>
        public static void WriteLine(string text)
        {
            StreamWriter sw;
            string strFileName = @"logo.txt";
            //判断文件是否存在，不存在则创建
            if (!File.Exists(strFileName))
            {
                // A new file gets its first entry here and the method returns, so the trim step is
                // skipped.
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    sw = new StreamWriter(fs, Encoding.UTF8);
                    sw.Write(System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text + "\r\n");
                    sw.Flush();
                }
                return;
            }
            // Only one line is removed per call, so a file already far past 100 lines shrinks by
            // one line per write rather than all at once.
            if (File.ReadAllLines("logo.txt").Length > 100)
            {
                List<string> list = new List<string>(File.ReadAllLines("logo.txt"));
                list.RemoveAt(0);
                File.WriteAllLines("logo.txt", list.ToArray());
            }
            text += "\r\n";
            sw = new StreamWriter(strFileName, true, Encoding.UTF8);
            using (sw)
            {
                sw.Write(System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="text">日志内容</param>
        public void WriteLine(string logFile, string text)
        {
            if (File.ReadAllLines("logo.txt").Length > 3)
            {
                List<string> list = new List<string>(File.ReadAllLines("logo.txt"));
                list.RemoveAt(0);
                File.WriteAllLines("logo.txt", list.ToArray());
            }
            text += "\r\n";
            StreamWriter sw = new StreamWriter(logFile, true, Encoding.UTF8);
            using (sw)
            {
                sw.Write(System.DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
            }
        }
    }
}
