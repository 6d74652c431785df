// Stand-in for the M1 (Mifare) member-card reader/writer and its vendor DLL: no reader is attached here.
// The card lying on the reader is the file M1Card.txt beside the program: Write puts the card's data there
// ("card|points|balance" as the program writes it), Read gives it back, and no file means no card on the reader.
using System;
using System.IO;
using System.Text;

namespace TortaVo.Common.Function
{
    public class M1Card
    {
        private static readonly string CardFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "M1Card.txt");

        /// <summary>
        /// 读卡（block：卡上的数据块；替身卡只有一段数据）。没有卡时返回空串。
        /// </summary>
        public string Read(int block)
        {
            return File.Exists(CardFile) ? File.ReadAllText(CardFile, Encoding.UTF8) : "";
        }

        /// <summary>
        /// 写卡。成功返回空串，失败返回错误信息。
        /// </summary>
        public string Write(string data)
        {
            try
            {
                File.WriteAllText(CardFile, data, Encoding.UTF8);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
