/*
 * Builds the rows of a receipt as byte arrays: plain text rows encoded as GBK, and picture rows
 * drawn with System.Drawing and turned into bytes by PrinterCmdUtils.bmpToByte. Text rows are
 * padded to whole multiples of LINE_BYTE_SIZE bytes. Picture rows are LINE_BYTE_SIZE * 12 = 384
 * pixels wide, so both kinds share one width setting. The barcode rows get their CODE_128 image
 * from GetCode1DBmp, and the image helpers at the end scale a picture to fit inside 160 by 160.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Web;

using ZXing.QrCode.Internal;
using ZXing;

namespace TortaVo.Common.Function
{
    public class PrinterRowUtils
    {
        /// <summary>
        /// Bytes per text line; every padding calculation and every canvas width (times 12) derives
        /// from it, so changing it changes all rows.
        /// </summary>
        public static int LINE_BYTE_SIZE = 32;

        /// <summary>
        /// Returns the fill character repeated count times; a zero or negative count yields an
        /// empty string, so callers that compute a negative gap simply get no padding.
        /// </summary>
        private static string GetFillText(char fill, int count)
        {
            string fillText = "";
            for (int i = 0; i < count; i++)
            {
                fillText += fill;
            }
            return fillText;
        }

        public static Bitmap GetCode2DBmp(string text)
        {
            int t = text.Length;
            if (t > 100)
            {
                return null;
            }
            return null;

        }

        /// <summary>
        /// Renders a trimmed CODE_128 barcode into a 249 by 60 bitmap, which both GetCode1D
        /// overloads then place on a row.
        /// </summary>
        public static Bitmap GetCode1DBmp(string text)
        {
            text = text.Trim();
            ZXing.Common.EncodingOptions options = null;
            ZXing.BarcodeWriter writer = null;
            options = new ZXing.Common.EncodingOptions();
            options.Height = 60;
            options.Width = 249;
            writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.CODE_128;
            writer.Options = options;
            Bitmap bmp = writer.Write(text);
            Rectangle rectSrc = new Rectangle(0, 0, bmp.Width, bmp.Height);
            Graphics graphics = Graphics.FromImage(bmp);
            graphics.DrawImage(bmp, 0, 30);
            return bmp;
        }

        /// <summary>
        /// Stretches the logo to a fixed 300 by 300 bitmap before conversion; with a null logo the
        /// blank bitmap is still converted and returned.
        /// </summary>
        public static byte[] GetImage(System.Drawing.Image logo)
        {
            int width = 300;
            int height = 300;
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            if (logo != null)
            {
                g.DrawImage(logo, 0, 0, width, height);
            }
            return PrinterCmdUtils.bmpToByte(bitmap);
            
        }

        /// <summary>
        /// Draws a 384 by 120 header: logo at the top left, order number, shop name, and a rule at
        /// y=110 under them.
        /// </summary>
        public static byte[] GetHeadRow(Bitmap logo, string orderNo, string shopName)
        {
            Font font = new Font("微软雅黑", 20);
            Font shopFont = new Font("宋体", 20, FontStyle.Bold);
            Brush fontBrush = Brushes.Black;
            Bitmap bitmap = new Bitmap(LINE_BYTE_SIZE * 12, 120);
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(Brushes.White, 0, 0, LINE_BYTE_SIZE * 12, 120);
            g.DrawLine(Pens.Black, 0, 110, LINE_BYTE_SIZE * 12, 110);
            if (logo != null)
            {
                g.DrawImage(logo, new PointF(0, 0));
            }
            // A vertical scale of 3 makes the order number three times as tall without widening
            // it; drawing coordinates are then in scaled space.
            Matrix matrix = new Matrix();
            matrix.Scale(1f, 3f);
            g.Transform = matrix;
            g.DrawString(orderNo, font, fontBrush, new PointF(250, 0));
            // The shop name uses a 1.5 vertical scale, so its y of 35 lands at about 52 pixels;
            // its x is the canvas width minus its measured width, which right-aligns it.
            matrix = new Matrix();
            matrix.Scale(1f, 1.5f);
            g.Transform = matrix;
            g.DrawString(shopName, shopFont, fontBrush, new PointF(LINE_BYTE_SIZE * 12 - g.MeasureString(shopName, shopFont).Width, 35));
            return PrinterCmdUtils.bmpToByte(bitmap);

        }

        /// <summary>
        /// An 11-pixel-high separator: two white bands fill rows 0 to 4 and 6 to 10, leaving row 5
        /// unfilled between them.
        /// </summary>
        public static byte[] GetLineRow()
        {
            Bitmap bitmap = new Bitmap(LINE_BYTE_SIZE * 12, 11);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.FillRectangle(Brushes.White, 0, 0, LINE_BYTE_SIZE * 12, 5);
            graphics.FillRectangle(Brushes.White, 0, 6, LINE_BYTE_SIZE * 12, 5);
            return PrinterCmdUtils.bmpToByte(bitmap);
        }

        /// <summary>
        /// A 140-pixel row with rules at y=20 and y=130, the barcode at x=120 (ending at 369,
        /// inside 384) and the left text beside it.
        /// </summary>
        public static byte[] GetCode1D(string leftText, string code1d)
        {
            Bitmap bitmap = new Bitmap(LINE_BYTE_SIZE * 12, 140);
            Bitmap bmp = GetCode1DBmp(code1d);
            Font font = new Font("宋体", 20, FontStyle.Bold);
            Brush fontBrush = Brushes.Black;
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(Brushes.White, 0, 0, LINE_BYTE_SIZE * 12, 140);
            g.DrawLine(Pens.Black, 0, 20, LINE_BYTE_SIZE * 12, 20);
            g.DrawImage(bmp, new PointF(120, 25));
            g.DrawLine(Pens.Black, 0, 130, LINE_BYTE_SIZE * 12, 130);
            Matrix matrix = new Matrix();
            // The 1.5 vertical scale is set only after the barcode and rules are drawn, so it
            // stretches the text alone; y=35 becomes about 52 pixels.
            matrix.Scale(1f, 1.5f);
            g.Transform = matrix;
            g.DrawString(leftText, font, fontBrush, new PointF(0, 35));
            return PrinterCmdUtils.bmpToByte(bitmap);

        }

        /// <summary>
        /// Same layout as the overload above, but with no text, so the barcode starts at x=1.
        /// </summary>
        public static byte[] GetCode1D(string code1d)
        {
            Bitmap bitmap = new Bitmap(LINE_BYTE_SIZE * 12, 140);
            Bitmap bmp = GetCode1DBmp(code1d);
            Font font = new Font("宋体", 20, FontStyle.Bold);
            Brush fontBrush = Brushes.Black;
            Graphics g = Graphics.FromImage(bitmap);
            
            g.FillRectangle(Brushes.White, 0, 0, LINE_BYTE_SIZE * 12, 140);
            g.DrawLine(Pens.Black, 0, 20, LINE_BYTE_SIZE * 12, 20);
            g.DrawImage(bmp, new PointF(1, 25));
            g.DrawLine(Pens.Black, 0, 130, LINE_BYTE_SIZE * 12, 130);
            return PrinterCmdUtils.bmpToByte(bitmap);

        }

        internal static byte[] GetText(string text)
        {
            return Encoding.GetEncoding("gbk").GetBytes(text);
        }

        public static byte[] GetLRText(string leftText, string rightText)
        {
            // Byte counts use GBK, the code page the output is encoded in.
            int lCount = Encoding.GetEncoding("gbk").GetByteCount(leftText);
            int rCount = Encoding.GetEncoding("gbk").GetByteCount(rightText);
            // Fill is what remains of one 32-byte line, e.g. "Total" (5) and "12.00" (5) leave 22
            // spaces; if the two texts together exceed 32 bytes the gap is negative and they are
            // joined with no space.
            int fillCount = LINE_BYTE_SIZE - lCount - rCount;
            string text = leftText + GetFillText(' ', fillCount) + rightText;
            return Encoding.GetEncoding("gbk").GetBytes(text);
        }

        public static byte[] GetCode2D(string url, string rightText)
        {
            Bitmap code = GetCode2DBmp(url);

            Font font = new Font("宋体", 18, FontStyle.Bold);
            
            Bitmap bitmap = new Bitmap(LINE_BYTE_SIZE * 12, code.Height + 20);
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(Brushes.White, 0, 0, LINE_BYTE_SIZE * 12, 250);
            g.DrawImage(code, 10, 10, code.Width, code.Height);
            g.DrawString(rightText, font, Brushes.Black, new PointF(code.Width + 20, 10));
            return PrinterCmdUtils.bmpToByte(bitmap);
        }

        /// <summary>
        /// Like GetSellsText, but count and price come in as ready-made strings, the price is
        /// right-aligned in 7 characters after the count, and the fill is always spaces.
        /// </summary>
        public static byte[] GetSellsText1(string name, string count, string price)
        {

            string itemText = name + " ";
            char fill = ' ';
            string priceText = price;
            string text = count + GetFillText(' ', 7 - priceText.Length) + priceText;
            int n1 = Encoding.GetEncoding("gbk").GetByteCount(itemText);
            int n2 = Encoding.GetEncoding("gbk").GetByteCount(text);
            int itemCount = 0;
            int lineCount = 0;
            while (true)
            {
                lineCount++;
                int lineSize = lineCount * LINE_BYTE_SIZE;
                if (lineSize > n1 + n2)
                {
                    itemCount = lineSize - n1 - n2;
                    break;
                }
            }
            int zhCount = 0;
            int bitSum = 0;
            foreach (char c in itemText)
            {
                int strSize = Encoding.GetEncoding("gbk").GetByteCount(c.ToString());
                if (bitSum % LINE_BYTE_SIZE == LINE_BYTE_SIZE - 1 && strSize == 2)
                {
                    zhCount++;
                }
                bitSum += strSize;
            }
            itemCount -= zhCount;
            string text2 = itemText + GetFillText(fill, itemCount) + text;
            return Encoding.GetEncoding("gbk").GetBytes(text2);
        }

        /// <summary>
        /// Like GetSellsText1, but "元" follows the count and the price is right-aligned in 12
        /// characters.
        /// </summary>
        public static byte[] GetSellsText2(string name, string count, string price)
        {

            string itemText = name + " ";
            char fill = ' ';
            string priceText = price;
            string text = count +"元"+ GetFillText(' ', 12 - priceText.Length) + priceText;
            int n1 = Encoding.GetEncoding("gbk").GetByteCount(itemText);
            int n2 = Encoding.GetEncoding("gbk").GetByteCount(text);
            int itemCount = 0;
            int lineCount = 0;
            while (true)
            {
                lineCount++;
                int lineSize = lineCount * LINE_BYTE_SIZE;
                if (lineSize > n1 + n2)
                {
                    itemCount = lineSize - n1 - n2;
                    break;
                }
            }
            int zhCount = 0;
            int bitSum = 0;
            foreach (char c in itemText)
            {
                int strSize = Encoding.GetEncoding("gbk").GetByteCount(c.ToString());
                if (bitSum % LINE_BYTE_SIZE == LINE_BYTE_SIZE - 1 && strSize == 2)
                {
                    zhCount++;
                }
                bitSum += strSize;
            }
            itemCount -= zhCount;
            string text2 = itemText + GetFillText(fill, itemCount) + text;
            return Encoding.GetEncoding("gbk").GetBytes(text2);
        }

        /// <summary>
        /// Builds an item line: name, fill, then " x" + count and the price right-aligned in 7
        /// characters; a count other than 1 uses dashes instead of spaces.
        /// </summary>
        public static byte[] GetSellsText(string name, int count, decimal price)
        {
            string itemText = name + " ";
            char fill = (count == 1 ? ' ' : '-');
            // N2 follows the current culture, so large prices may include group separators; text
            // longer than 7 characters gets no leading spaces.
            string priceText = price.ToString("N2");
            string text = " x" + count + GetFillText(' ', 7 - priceText.Length) + priceText;
            int n1 = Encoding.GetEncoding("gbk").GetByteCount(itemText);
            int n2 = Encoding.GetEncoding("gbk").GetByteCount(text);
            int itemCount = 0;
            int lineCount = 0;
            // Finds the smallest multiple of 32 bytes strictly greater than the item and price
            // texts combined. Example: "Tea " (4 bytes) and " x2   3.50" (10 bytes) total 14, so
            // one 32-byte line holds them with 18 fill characters. A total of exactly 32 moves to
            // 64 bytes.
            while (true)
            {
                lineCount++;
                int lineSize = lineCount * LINE_BYTE_SIZE;
                if (lineSize > n1 + n2)
                {
                    itemCount = lineSize - n1 - n2;
                    break;
                }
            }
            // Walks the item text in GBK bytes and counts two-byte characters whose first byte
            // falls in column 31, the last byte of a line, where a two-byte character cannot fit
            // in the one byte left.
            int zhCount = 0;
            int bitSum = 0;
            foreach (char c in itemText)
            {
                int strSize = Encoding.GetEncoding("gbk").GetByteCount(c.ToString());
                if (bitSum % LINE_BYTE_SIZE == LINE_BYTE_SIZE - 1 && strSize == 2)
                {
                    zhCount++;
                }
                bitSum += strSize;
            }
            // Each such character takes one fill byte away, keeping the item and price text
            // together within the computed line count.
            itemCount -= zhCount;
            string text2 = itemText + GetFillText(fill, itemCount) + text;
            return Encoding.GetEncoding("gbk").GetBytes(text2);

        }

        /// <summary>
        /// Scales the image to fit 160 by 160, re-encodes it in the source image's RawFormat, and
        /// loads a new Image from those bytes. The finally block disposes the caller's oldImg as
        /// well as the working bitmap, so the caller must not use oldImg afterwards.
        /// </summary>
        private static System.Drawing.Image MakeThumbnailImage(System.Drawing.Image oldImg)
        {
            System.Drawing.Image newImg;
            System.Drawing.Size newSize = ResizeImage(oldImg.Width, oldImg.Height, 160, 160);
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(newSize.Width, newSize.Height);
            try
            {
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // A transparent background keeps areas the drawn image does not cover empty.
                g.Clear(System.Drawing.Color.Transparent); //使背景为透明
                g.DrawImage(oldImg, new System.Drawing.Rectangle(0, 0, newSize.Width, newSize.Height)); //把原始图像画到指定的bmp中并进行了大小的变换
                System.IO.MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, oldImg.RawFormat);
                byte[] ImageData = new byte[stream.Length];
                stream.Position = 0;
                stream.Read(ImageData, 0, Convert.ToInt32(stream.Length));
                stream.Close();
                System.Drawing.Image image = null;
                using (System.IO.MemoryStream memoStream = new System.IO.MemoryStream(ImageData))
                {
                    memoStream.Write(ImageData, 0, ImageData.Length);
                    image = System.Drawing.Image.FromStream(memoStream, true);
                }
                newImg = image;
            }
            finally
            {
                oldImg.Dispose();
                bitmap.Dispose();
            }
            return newImg;
        }

        /// <summary>
        /// Keeps the aspect ratio. Sizes already within both limits are returned unchanged;
        /// otherwise the dimension that exceeds the box's proportion more strongly is scaled down
        /// to its limit.
        /// </summary>
        private static System.Drawing.Size ResizeImage(int width, int height, int maxWidth, int maxHeight)
        {
            //图片等比例缩放
            int newWidth, newHeight;
            decimal maxW = Convert.ToDecimal(maxWidth);
            decimal maxH = Convert.ToDecimal(maxHeight);
            decimal max = Convert.ToDecimal(maxW / maxH);
            decimal w = Convert.ToDecimal(width);
            decimal h = Convert.ToDecimal(height);
            if (w > maxW || h > maxH)
            {
                //原始图宽高比例
                decimal i = Convert.ToDecimal(w / h);
                // Example with a 160 by 160 box: 800x400 has ratio 2 > 1, so m = 5 and the result
                // is 160x80; 300x600 has ratio 0.5, so m = 3.75 and the result is 80x160.
                // Convert.ToInt32 on a decimal rounds to the nearest integer, with ties to even. A
                // height of 0 with a width over the limit makes w / h throw DivideByZeroException.
                if (i > max)
                {
                    decimal m = w / maxW;
                    newWidth = Convert.ToInt32(w / m);
                    newHeight = Convert.ToInt32(h / m);
                }
                else
                {
                    decimal m = h / maxH;
                    newWidth = Convert.ToInt32(w / m);
                    newHeight = Convert.ToInt32(h / m);
                }
            }
            else
            {
                newWidth = width;
                newHeight = height;
            }
            return new System.Drawing.Size(newWidth, newHeight);
        }
    }

    
}
