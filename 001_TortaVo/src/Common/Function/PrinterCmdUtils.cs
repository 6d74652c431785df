using System;
using System.Drawing;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// ESC/POS 打印机指令：初始化、换行、对齐、加粗、字号、行距、切纸、位图
    /// </summary>
    public class PrinterCmdUtils
    {
        public const byte ESC = 27;  // 换码
        public const byte GS = 29;   // 组分隔符
        public const byte LF = 10;   // 换行

        /// <summary>
        /// 初始化打印机 ESC @
        /// </summary>
        public static byte[] init_printer()
        {
            return new byte[] { ESC, 64 };
        }

        /// <summary>
        /// 换 lineNum 行
        /// </summary>
        public static byte[] nextLine(int lineNum)
        {
            // A lineNum of 0 gives an empty array; a negative one throws.
            byte[] result = new byte[lineNum];
            for (int i = 0; i < lineNum; i++)
            {
                result[i] = LF;
            }
            return result;
        }

        #region 对齐 ESC a n
        public static byte[] alignLeft()
        {
            return new byte[] { ESC, 97, 0 };
        }

        public static byte[] alignCenter()
        {
            return new byte[] { ESC, 97, 1 };
        }

        public static byte[] alignRight()
        {
            return new byte[] { ESC, 97, 2 };
        }
        #endregion

        #region 加粗 ESC E n
        public static byte[] boldOn()
        {
            return new byte[] { ESC, 69, 1 };
        }

        public static byte[] boldOff()
        {
            return new byte[] { ESC, 69, 0 };
        }
        #endregion

        #region 字号 GS ! n
        /// <summary>
        /// 宽高同为 num 倍（1 为正常）
        /// </summary>
        public static byte[] fontSizeSetBig(int num)
        {
            return fontSizeSetBig(num, num);
        }

        /// <summary>
        /// 宽 width 倍、高 height 倍（1～8）：高 4 位为宽，低 4 位为高
        /// </summary>
        public static byte[] fontSizeSetBig(int width, int height)
        {
            // Each factor must be 1–8 to fit its nibble: width 2 and height 3 give (1<<4)|2 =
            // 0x12. Zero or values above 8 spill into the other nibble or wrap in the byte cast.
            return new byte[] { GS, 33, (byte)(((width - 1) << 4) | (height - 1)) };
        }
        #endregion

        /// <summary>
        /// 行距 ESC 3 n（点）
        /// </summary>
        public static byte[] setRowSplit(int n)
        {
            // Only the low 8 bits of n are sent, so the range is 0–255 dots.
            return new byte[] { ESC, 51, (byte)n };
        }

        /// <summary>
        /// 走纸并半切 GS V 66 0
        /// </summary>
        public static byte[] feedPaperCutPartial()
        {
            return new byte[] { GS, 86, 66, 0 };
        }

        /// <summary>
        /// 字节流拼接
        /// </summary>
        public static byte[] byteMerger(params byte[][] byteList)
        {
            // A null entry throws here, before anything is copied.
            int length = 0;
            foreach (byte[] b in byteList)
            {
                length += b.Length;
            }
            byte[] result = new byte[length];
            int pos = 0;
            foreach (byte[] b in byteList)
            {
                Buffer.BlockCopy(b, 0, result, pos, b.Length);
                pos += b.Length;
            }
            return result;
        }

        /// <summary>
        /// 位图转光栅图指令 GS v 0：每行 (宽+7)/8 字节，高位在左，深色点打印。
        /// 只看颜色不看透明度，位图上未画的点（透明黑）也打印，GetLineRow 的分隔线即靠此画出。
        /// </summary>
        public static byte[] bmpToByte(Bitmap bmp)
        {
            // Rows are padded to whole bytes: width 10 gives 2 bytes per row, and the last 6 bits
            // stay 0.
            int widthBytes = (bmp.Width + 7) / 8;
            int height = bmp.Height;
            byte[] data = new byte[8 + widthBytes * height];
            data[0] = GS;
            data[1] = 118;
            data[2] = 48;
            data[3] = 0;
            // Width in bytes and height go out low byte first, so each is limited to 65535.
            data[4] = (byte)(widthBytes % 256);
            data[5] = (byte)(widthBytes / 256);
            data[6] = (byte)(height % 256);
            data[7] = (byte)(height / 256);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // Dark means R+G+B below 384 out of 765: (128,128,127) = 383 prints and
                    // (128,128,128) does not.
                    if (c.R + c.G + c.B < 384)
                    {
                        // x = 10 sets mask 0x80 >> 2 = 0x20 in byte 1 of its row.
                        data[8 + y * widthBytes + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }
            return data;
        }
    }
}
