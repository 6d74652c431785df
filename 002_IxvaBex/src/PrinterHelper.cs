/*
 * Builds ticket and receipt output in two ways: as byte arrays of printer command chunks, and as
 * PrintPage handlers that draw a label with GDI+. Each byte builder appends command and text
 * chunks to a list in print order, starting with b_init and ending with the feedPaperCutPartial
 * chunk, then merges them with byteMerger. The drawing handlers take no data through parameters.
 * They read the static menu_row, t1, t2 and memo fields, so those must be assigned before the
 * PrintDocument raises PrintPage. Both paths also read shop-wide values from static fields of
 * Form1, such as PHONE and the barcode and QR flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace IxvaBex
{
    public class PrinterHelper
    {
        /// <summary>
        /// The row drawn by the PrintAddConsmumTagBy* handlers, read by position at columns 0, 1
        /// and 2. It must be assigned and have at least three columns before printing starts, or
        /// the handler throws.
        /// </summary>
        public static DataRow menu_row;
        /// <summary>
        /// Static text read by the drawing handlers. The byte builders take parameters with the
        /// same names, which hide these fields inside those methods, so setting the fields does not
        /// change their output. PrintAddConsmumTagBy50_30 appends to t1 in place, and the longer
        /// text stays in the field afterward.
        /// </summary>
        public static string t1, t2, memo;

        /// <summary>
        /// 厨房单号，小票打印格式2
        /// </summary>
        /// <param name="dt">小票数据源</param>
        /// <returns></returns>
        public static byte[] PrintAddConsmumTagByPage(string t1, string t2, string memo, DataTable dt,string barCode)
        {
            // Stays "0" when dt has no rows. Otherwise the loop overwrites it with each row's ORD
            // value, so it ends as the last row's ORD, and the barcode is printed only when it is
            // not "0".
            string barOrder = "0";
            List<byte[]> bytes = new List<byte[]>();
            // byteMerger joins the chunks in list order, so the order of these Add calls is the
            // order the printer receives the commands.
            bytes.Add(b_init);
            bytes.Add(b_blod_open);
            bytes.Add(b_left);

            // The size is set before the text it applies to. Bold, switched on above, stays on for
            // t1 and is switched off only after it.
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            bytes.Add(PrinterRowUtils.GetText(t1));
            bytes.Add(b_left);
            
            bytes.Add(b_blod_close);
            bytes.Add(b_next2Line);
            bytes.Add(b_left);
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            string t = "";
            // Builds the subtitle from t2 and memo, trimming memo only for the test. With t2 "A3"
            // and memo "no ice" the result is "[A3] no ice"; with only memo it is "[no ice] ".
            // When both are empty, t stays "" and an empty text chunk is still added. t2 is
            // compared without trimming, so a t2 of only spaces counts as present, and a null memo
            // throws here.
            if (memo.Trim() != "" && t2 != "")
            {
                t = "[" + t2 + "] " + memo;
            }
            else if (memo.Trim() == "" && t2!="")
            {
                t = "[" + t2 + "] ";
            }
            else if (memo.Trim() != "" && t2 == "")
            {
                t = "[" + memo + "] ";
            }
            bytes.Add(PrinterRowUtils.GetText(t));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(b_left);
            // Both branches choose size (1,2), so item lines print at that size whatever
            // LINE_BYTE_SIZE is.
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            // Each row gives a line from trimmed columns 0 and 1 through GetLRText, plus a
            // bracketed line when column 2 is not blank. Every row also needs an ORD column,
            // because DataRow's name indexer throws ArgumentException for a missing column.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                bytes.Add(PrinterRowUtils.GetLRText(row[0].ToString().Trim(), row[1].ToString().Trim()));
                bytes.Add(b_nextLine);
                if (row[2].ToString().Trim() != "")
                {
                    bytes.Add(PrinterRowUtils.GetText("(" + row[2].ToString().Trim()+ ")"));
                    bytes.Add(b_nextLine);
                }
                barOrder = row["ORD"].ToString();
            }
            
            bytes.Add(b_left);
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1));
            // Only HH and mm are format specifiers here; the other characters pass through
            // unchanged, so 14:05 prints the fixed text with 14 and 05 in place.
            bytes.Add(PrinterRowUtils.GetText(DateTime.Now.ToString("点单时间：HH时mm分")));
            bytes.Add(b_nextLine);
            // The barcode needs three things: the Form1 flag equal to "1", a non-empty barCode,
            // and a barOrder other than "0". Its payload is "1" + barCode + barOrder, so barCode
            // "2301" and a last ORD of "5" give "123015".
            if (Form1.PRINT_BARCODE == "1")
            {
                if (barCode != "" && barOrder != "0")
                {
                    bytes.Add(PrinterRowUtils.GetCode1D("扫码出品", "1" + barCode + barOrder));
                }
            }
            // Five space-only text chunks, each followed by a line feed, advance the paper before
            // the partial-cut chunk.
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterCmdUtils.feedPaperCutPartial());
            // The list becomes a jagged array for byteMerger, and byteMerger's result is the
            // method's return value.
            byte[][] allBytes = bytes.ToArray();
            return PrinterCmdUtils.byteMerger(allBytes);
        }
		
		/// <summary>
		/// Same layout as PrintAddConsmumTagByPage, but for one DataRow. Item lines use size (1,1)
		/// instead of (1,2), and the bracketed note gets no feed of its own. barOrder comes
		/// directly from this row's ORD, so the barcode is skipped only when that value is "0" or
		/// barCode is empty.
		/// </summary>
		public static byte[] PrintAddConsmumTagByRow(string t1, string t2, string memo, DataRow row,string barCode)
        {
            string barOrder = "0";
			List<byte[]> bytes = new List<byte[]>();
            bytes.Add(b_init);
            bytes.Add(b_blod_open);
            bytes.Add(b_left);

            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            bytes.Add(PrinterRowUtils.GetText(t1));
            bytes.Add(b_left);
            
            bytes.Add(b_blod_close);
            bytes.Add(b_next2Line);
            bytes.Add(b_left);
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            string t = "";
            if (memo.Trim() != "" && t2 != "")
            {
                t = "[" + t2 + "] " + memo;
            }
            else if (memo.Trim() == "" && t2!="")
            {
                t = "[" + t2 + "] ";
            }
            else if (memo.Trim() != "" && t2 == "")
            {
                t = "[" + memo + "] ";
            }
            bytes.Add(PrinterRowUtils.GetText(t));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(b_left);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            }

            // row must have columns 0 to 2 and ORD; a null row throws here.
            bytes.Add(PrinterRowUtils.GetLRText(row[0].ToString().Trim(), row[1].ToString().Trim()));
            bytes.Add(b_nextLine);
            if (row[2].ToString().Trim() != "")
            {
                // No feed follows this note; its line is ended by the b_nextLine added after
                // b_left below.
                bytes.Add(PrinterRowUtils.GetText("(" + row[2].ToString().Trim()+ ")"));
            }
            barOrder = row["ORD"].ToString();
            
            bytes.Add(b_left);
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1));
            bytes.Add(PrinterRowUtils.GetText(DateTime.Now.ToString("点单时间：HH时mm分")));
            bytes.Add(b_nextLine);
            if (Form1.PRINT_BARCODE == "1")
            {
                if (barCode != "" && barOrder != "0")
                {
                    bytes.Add(PrinterRowUtils.GetCode1D("扫码出品", "1" + barCode + barOrder));
                }
            }
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterCmdUtils.feedPaperCutPartial());
            byte[][] allBytes = bytes.ToArray();
            return PrinterCmdUtils.byteMerger(allBytes);
        }

        /// <summary>
        /// Builds a receipt in this order: a centred title, two header lines from rp[0] and rp[1],
        /// a three-column table of dt rows, and footer lines from rp[2] onward. After that come the
        /// user name, a timestamp, the phone, an optional slogan line and an optional logo image.
        /// rp must hold at least two entries, or indexing throws.
        /// </summary>
        public static byte[] PrintConsumListTag(string title, string[] rp, DataTable dt,Image logo)
        {
            List<byte[]> bytes = new List<byte[]>();
            bytes.Add(b_init);
            bytes.Add(b_center);
            // LINE_BYTE_SIZE selects the title size: (1,2) when it is 32 and (2,3) otherwise. Body
            // text likewise uses (1,1) for 32 and (1,2) otherwise.
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(2,3));
            }
            bytes.Add(PrinterRowUtils.GetText(title));
            bytes.Add(b_center);
            bytes.Add(b_blod_close);
            bytes.Add(b_next2Line);
            bytes.Add(b_left);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            bytes.Add(PrinterRowUtils.GetText(rp[0]));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(rp[1]));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            // The same row spacing is set again before the footer and before the user-name lines,
            // after the other commands in between.
            bytes.Add(PrinterCmdUtils.setRowSplit(70));
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            // The header and every data row go through GetSellsText1 with three strings, so dt
            // needs at least three columns. Cell values are passed as ToString() returns them,
            // without trimming.
            bytes.Add(PrinterRowUtils.GetSellsText1("商品名称", "单价*数量", "金额"));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetLineRow());
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                bytes.Add(PrinterRowUtils.GetSellsText1(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), dt.Rows[i][2].ToString()));
                bytes.Add(b_nextLine);
            }
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            bytes.Add(PrinterCmdUtils.setRowSplit(70));
            // Footer lines start at index 2. Null entries are skipped, while empty strings still
            // produce a text chunk and a feed.
            for (int i = 2; i < rp.Length; i++)
            {
                if (rp[i] != null)
                {
                    bytes.Add(PrinterRowUtils.GetText(rp[i]));
                    bytes.Add(b_nextLine);
                }
            }
            bytes.Add(PrinterRowUtils.GetLineRow());
            bytes.Add(PrinterCmdUtils.setRowSplit(70));
            // Form1.USER_NAME, PHONE and GUANGGAOYU are read at the moment the receipt is built.
            // The PHONE line is added unconditionally, while the GUANGGAOYU line is left out when
            // it is blank after trimming.
            bytes.Add(PrinterRowUtils.GetText("收银员：" + Form1.USER_NAME));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText("登记时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            bytes.Add(b_nextLine);

			bytes.Add(PrinterRowUtils.GetText(Form1.PHONE));
            bytes.Add(b_nextLine);
            if (Form1.GUANGGAOYU.Trim() != "")
            {
                bytes.Add(PrinterRowUtils.GetText(Form1.GUANGGAOYU));
                bytes.Add(b_nextLine);
            }
            // When Form1.PRINT_QRCODE is "1", the logo image is added between centre commands and
            // feeds; otherwise logo is not read.
            if (Form1.PRINT_QRCODE == "1")
            {
                bytes.Add(b_nextLine);
                bytes.Add(b_center);
                bytes.Add(PrinterRowUtils.GetImage(logo));
                bytes.Add(b_center);
                bytes.Add(b_nextLine);
            }
            bytes.Add(b_nextLine);
            bytes.Add(b_nextLine);
            bytes.Add(b_nextLine);
            bytes.Add(PrinterCmdUtils.feedPaperCutPartial());
            byte[][] allBytes = bytes.ToArray();
            return PrinterCmdUtils.byteMerger(allBytes);
        }

        /// <summary>
        /// Prints a short notice: the title, sized by LINE_BYTE_SIZE as in PrintConsumListTag, then
        /// a blank line, titleS, the print time and a partial cut. It uses no table and no Form1
        /// values.
        /// </summary>
        public static byte[] PrintMessageTag(string title, string titleS)
        {
            List<byte[]> bytes = new List<byte[]>();
            bytes.Add(b_init);
            bytes.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(2,3));
            }
            bytes.Add(PrinterRowUtils.GetText(title));
            bytes.Add(b_center);
            bytes.Add(b_blod_close);
            bytes.Add(b_next2Line);
            bytes.Add(b_left);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32)
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,1));
            }
            else
            {
                bytes.Add(PrinterCmdUtils.fontSizeSetBig(1,2));
            }
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(titleS));
            bytes.Add(b_nextLine);
            bytes.Add(b_nextLine);
            // The time chunk and the following space chunk are sent with no feed between them.
            bytes.Add(PrinterRowUtils.GetText("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterRowUtils.GetText(" "));
            bytes.Add(b_nextLine);
            bytes.Add(PrinterCmdUtils.feedPaperCutPartial());
            byte[][] allBytes = bytes.ToArray();
            return PrinterCmdUtils.byteMerger(allBytes);
        }


        /// <summary>
        /// PrintPage handler that uses 118 as the layout width for both centring and right
        /// alignment. It draws t1 centred, menu_row[0] at the left, menu_row[1] right-aligned below
        /// it, and then the order time.
        /// </summary>
        public static void PrintAddConsmumTagBy30_20(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 1;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 10F, FontStyle.Bold);
                // Centring: if t1 measures 60 wide, pointX = (118 - 60) / 2 = 29. A title wider
                // than 118 gets a negative x and starts left of the page origin.
                pointX = (118 - graphics.MeasureString(t1, drawFont).Width) / 2;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                // Each line moves y down by the current font's line height; the extra 5 leaves a
                // gap under the title.
                pointY = pointY + drawFont.GetHeight(graphics) + 5;

                pointX = 1;
                // menu_row[0] is drawn in the bold title font at the left edge.
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                string s = menu_row[1].ToString().Trim();
                // Right-aligns column 1 with a 3-unit margin, so a 40-wide value starts at 118 -
                // 40 - 3 = 75. When column 2 has text, the value and the note are joined as
                // "value(note)" and drawn from the left edge in the regular 10-point font instead.
                pointX = 118 - graphics.MeasureString(s, drawFont).Width - 3;
                if (menu_row[2].ToString().Trim() != "")
                {
                    pointX = 1;
                    drawFont = new System.Drawing.Font("宋体", 10F);
                    s = s + "(" + menu_row[2].ToString().Trim() + ")";
                }
                graphics.DrawString(s, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY = pointY + drawFont.GetHeight(graphics) + 3;
                // The time line always uses the regular font, whichever font the row line used.
                drawFont = new System.Drawing.Font("宋体", 10F);
                pointX = 1;
                graphics.DrawString(DateTime.Now.ToString("点单：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                // Setting HasMorePages to false ends the print job after this single page.
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        /// <summary>
        /// Same layout as PrintAddConsmumTagBy30_20, but with 157 as the width, a 12-point bold
        /// font and centring shifted 5 units left. A 77-wide t1 gives (157 - 77) / 2 - 5 = 35.
        /// </summary>
        public static void PrintAddConsmumTagBy40_20(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 1;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                pointX = (157 - graphics.MeasureString(t1, drawFont).Width) / 2 - 5;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY = pointY + drawFont.GetHeight(graphics) + 5;

                pointX = 1;
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                string s = menu_row[1].ToString().Trim();
                // Right alignment against 157: a 50-wide value starts at 157 - 50 - 3 = 104.
                pointX = 157 - graphics.MeasureString(s, drawFont).Width - 3;
                if (menu_row[2].ToString().Trim() != "")
                {
                    pointX = 1;
                    drawFont = new System.Drawing.Font("宋体", 10F);
                    s = s + "(" + menu_row[2].ToString().Trim() + ")";
                }
                graphics.DrawString(s, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY = pointY + drawFont.GetHeight(graphics) + 3;
                drawFont = new System.Drawing.Font("宋体", 10F);
                pointX = 1;
                graphics.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        /// <summary>
        /// Layout for a width of 157 that always draws column 1 right-aligned and column 2 on its
        /// own line, followed by a rule, the order time, and Form1.SHOP_NM with Form1.PHONE. It
        /// starts 3 units down instead of 1.
        /// </summary>
        public static void PrintAddConsmumTagBy40_30(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 3;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                pointX = (157 - graphics.MeasureString(t1, drawFont).Width) / 2 - 5;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY = pointY + drawFont.GetHeight(graphics) + 5;

                pointX = 1;
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                // Column 1 is measured and drawn from the same trimmed string, so its right edge
                // stays 3 units inside 157.
                pointX = 157 - graphics.MeasureString(menu_row[1].ToString().Trim(), drawFont).Width - 3;
                graphics.DrawString(menu_row[1].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                pointX = 1;
                drawFont = new System.Drawing.Font("宋体", 10F);
                // An empty column 2 draws nothing but still advances y by a line, so the rule
                // lands at the same height either way.
                graphics.DrawString(menu_row[2].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                Pen p = new Pen(System.Drawing.Color.Black, 1);
                // The rule runs from x 5 to 157 at the current y, truncated to int; y then
                // advances 5 so the next text clears it.
                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(157, (int)pointY));
                pointY += 5;
                graphics.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                // Shop name and phone are joined with a single space, which is drawn even when
                // either value is empty.
                graphics.DrawString(Form1.SHOP_NM + " " + Form1.PHONE, drawFont, drawBrush, pointX, pointY, new StringFormat());
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        /// <summary>
        /// Same structure as PrintAddConsmumTagBy40_30 with 204 as the width. When t2 is non-empty
        /// it is appended to the static t1 before centring, so each later call appends again unless
        /// the caller resets t1 first.
        /// </summary>
        public static void PrintAddConsmumTagBy50_30(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 3;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                if (t2 != "")
                {
                    // With t1 "12" and t2 "A3", the drawn and stored title becomes "12 [A3]".
                    t1 = t1 + " [" + t2 + "]";
                }
                pointX = (204 - graphics.MeasureString(t1, drawFont).Width) / 2 - 5;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY = pointY + drawFont.GetHeight(graphics) + 5;

                pointX = 1;
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                pointX = 204 - graphics.MeasureString(menu_row[1].ToString().Trim(), drawFont).Width - 3;
                graphics.DrawString(menu_row[1].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                pointX = 1;
                drawFont = new System.Drawing.Font("宋体", 10F);
                graphics.DrawString(menu_row[2].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                Pen p = new Pen(System.Drawing.Color.Black, 1);
                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(204, (int)pointY));
                pointY += 5;
                graphics.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                graphics.DrawString(Form1.SHOP_NM + " " + Form1.PHONE, drawFont, drawBrush, pointX, pointY, new StringFormat());
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        /// <summary>
        /// Layout for a width of 204. It adds a line with the bracketed t2 and memo, plus a rule,
        /// under the title. Then come the menu row in bold, a second rule, the order time, and the
        /// shop name and phone on separate lines. t2 must not be null because it is trimmed.
        /// </summary>
        public static void PrintAddConsmumTagBy50_40(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 3;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                pointX = (204 - graphics.MeasureString(t1, drawFont).Width) / 2 - 5;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics) ;

                drawFont = new System.Drawing.Font("宋体", 10F);
                pointX = 1;
                // memo follows the bracket with no space, so t2 "A3" and memo "hot" give
                // "[A3]hot". An empty t2 still prints "[]", and a null memo adds nothing, because
                // string concatenation treats null as empty.
                graphics.DrawString("[" + t2.Trim() + "]" + memo, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                Pen p = new Pen(System.Drawing.Color.Black, 1);
                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(204, (int)pointY));
                // Leaves 10 units below the first rule, twice the gap used after the second rule.
                pointY += 10;

                // Switches back to the bold title font for menu_row[0] and [1]; pointX is still 1,
                // left over from the memo line.
                drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                pointX = 204 - graphics.MeasureString(menu_row[1].ToString().Trim(), drawFont).Width - 3;
                graphics.DrawString(menu_row[1].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                pointX = 1;
                drawFont = new System.Drawing.Font("宋体", 10F);
                graphics.DrawString(menu_row[2].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                // Reuses the pen created for the first rule.
                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(204, (int)pointY));
                pointY += 5;
                graphics.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                // The shop name is drawn at a fixed x of 1, which equals pointX at this point.
                graphics.DrawString(Form1.SHOP_NM, drawFont, drawBrush, 1, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                graphics.DrawString("电话：" + Form1.PHONE, drawFont, drawBrush, pointX, pointY, new StringFormat());
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        /// <summary>
        /// Version of PrintAddConsmumTagBy50_40 for a width of 236, with a 5-unit gap after the
        /// first rule. Shop name and phone are combined as "name(phone)", and an extra line is
        /// added for Form1.GUANGGAOYU when it is not blank after trimming.
        /// </summary>
        public static void PrintAddConsmumTagBy60_40(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            try
            {
                float pointX = 1;
                SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
                float pointY = 3;
                System.Drawing.Font drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                // Centring against 236: a 100-wide title gives (236 - 100) / 2 - 5 = 63.
                pointX = (236 - graphics.MeasureString(t1, drawFont).Width) / 2 - 5;
                graphics.DrawString(t1, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics) ;

                drawFont = new System.Drawing.Font("宋体", 10F);
                pointX = 1;
                graphics.DrawString("[" + t2.Trim() + "]" + memo, drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                Pen p = new Pen(System.Drawing.Color.Black, 1);
                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(236, (int)pointY));
                pointY += 5;

                drawFont = new System.Drawing.Font("黑体", 12F, FontStyle.Bold);
                graphics.DrawString(menu_row[0].ToString(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                pointX = 236 - graphics.MeasureString(menu_row[1].ToString().Trim(), drawFont).Width - 3;
                graphics.DrawString(menu_row[1].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                pointX = 1;
                drawFont = new System.Drawing.Font("宋体", 10F);
                graphics.DrawString(menu_row[2].ToString().Trim(), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);

                graphics.DrawLine(p, new Point(5, (int)pointY), new Point(236, (int)pointY));
                // These rendering settings are assigned after both rules and most text have been
                // drawn, so they affect only the remaining drawing calls on this Graphics.
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                pointY += 5;
                graphics.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                graphics.DrawString(Form1.SHOP_NM + "(" + Form1.PHONE + ")", drawFont, drawBrush, pointX, pointY, new StringFormat());
                pointY += drawFont.GetHeight(graphics);
                if (Form1.GUANGGAOYU.Trim() != "")
                {
                    graphics.DrawString(Form1.GUANGGAOYU, drawFont, drawBrush, pointX, pointY, new StringFormat());
                    pointY += drawFont.GetHeight(graphics);
                }
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                graphics.Dispose();
            }
        }
        //小票打印格式2
        private static byte[] b_init = PrinterCmdUtils.init_printer();                                      //初始化打印机
        /// <summary>
        /// These command chunks are built once, when the class is first used, and the same arrays
        /// are added to every ticket. Changing an element of one changes all later output.
        /// </summary>
        private static byte[] b_nextLine = PrinterCmdUtils.nextLine(1);                                     //换行
        private static byte[] b_next2Line = PrinterCmdUtils.nextLine(2);                                    //换行
        private static byte[] b_next3Line = PrinterCmdUtils.nextLine(3);
        private static byte[] b_center = PrinterCmdUtils.alignCenter();                                     //居中打印
        private static byte[] b_left = PrinterCmdUtils.alignLeft();                                         //左对齐
        private static byte[] b_right = PrinterCmdUtils.alignRight();                                       //右对齐
        private static byte[] b_blod_open = PrinterCmdUtils.boldOn();                                       //加粗on
        private static byte[] b_blod_close = PrinterCmdUtils.boldOff();                                     //加粗off
        private static byte[] b_breakPartial = PrinterCmdUtils.feedPaperCutPartial();                       //半刀，留点点不切断
    }
}
