using System;
using System.Collections.Generic;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 公共方法：加密狗与语音
    /// </summary>
    public partial class GlovalFunction
    {
        #region 加密狗

        /// <summary>
        /// 本机是否插有加密狗
        /// </summary>
        public bool CheckJiamigou()
        {
            return Jiamigou.Find();
        }

        #endregion

        #region 语音

        /// <summary>
        /// 叫号：依次播放号码每一位的录音（程序目录下 Sound\0.wav … Sound\9.wav）
        /// </summary>
        public static void PalyYin(string number)
        {
            List<string> names = new List<string>();
            // Each character names one file: "12" plays 1.wav, then 2.wav.
            foreach (char c in number)
            {
                names.Add(c.ToString());
            }
            PlaySounds(names);
        }

        /// <summary>
        /// 桌台呼叫服务：依次播放桌台名每个字的录音，再播放呼叫铃 Sound\hujiao.wav
        /// </summary>
        public static void PalyHujiaoYin(string table)
        {
            List<string> names = new List<string>();
            // Characters of the table name, including Chinese ones, need their own .wav file to be
            // heard.
            foreach (char c in table)
            {
                names.Add(c.ToString());
            }
            names.Add("hujiao");
            PlaySounds(names);
        }

        /// <summary>
        /// 在后台依次播放录音；没有的录音跳过，放不出声音（如没有声卡）也不影响调用方
        /// </summary>
        private static void PlaySounds(List<string> names)
        {
            // Plays on a separate thread so PlaySync does not block the UI. A second call can
            // overlap the first.
            Thread thread = new Thread(() =>
            {
                foreach (string name in names)
                {
                    try
                    {
                        string file = Path.Combine(Application.StartupPath, "Sound", name + ".wav");
                        if (File.Exists(file))
                        {
                            using (SoundPlayer player = new SoundPlayer(file))
                            {
                                player.PlaySync();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            // A background thread does not keep the process alive after the program exits.
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion
    }
}
