/*
 * Builds the printer output for a restaurant front desk: raw command byte streams for kitchen
 * tags, bills, notices, reports, price labels, shift hand-over slips and queue tickets, plus GDI+
 * PrintPage handlers that draw small sticky labels. Each byte builder appends command arrays and
 * row bytes from PrinterCmdUtils and PrinterRowUtils to a list in print order, then joins them
 * with PrinterCmdUtils.byteMerger; most end with blank lines and a partial cut. Layout depends on
 * PrinterRowUtils.LINE_BYTE_SIZE (32 or other) and on ParamInfo flags. The label handlers take
 * only the print event, so callers must first set the static t1, t2, memo, menu_row and img
 * fields. When ParamInfo.ISDIRECTLY is "0", the two bill builders rewrite the caller's DataTable,
 * merging rows with the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using ZXing;
using System.Drawing.Printing;
using System.Windows.Forms;
namespace TortaVo.Common.Function {
    /// <summary>
    /// Every member is static and there is no instance state. The static label fields are the only
    /// channel between the code that starts a label print job and its PrintPage handler, so they
    /// hold one label's data at a time.
    /// </summary>
    public class PrinterHelper {

        /// <summary>
        /// Command arrays built once when the type is initialised and then added to many lists.
        /// Their bytes reach the output in whatever order they are added, so each style command
        /// affects only the text added after it.
        /// </summary>
        private static byte[] b_init = PrinterCmdUtils.init_printer();
        private static byte[] b_nextLine = PrinterCmdUtils.nextLine(1);
        private static byte[] b_next2Line = PrinterCmdUtils.nextLine(2);
        private static byte[] b_next3Line = PrinterCmdUtils.nextLine(3);
        /// <summary>
        /// Alignment commands. A builder that switches alignment stays in that mode until it adds
        /// another of these arrays.
        /// </summary>
        private static byte[] b_center = PrinterCmdUtils.alignCenter();
        private static byte[] b_left = PrinterCmdUtils.alignLeft();
        private static byte[] b_right = PrinterCmdUtils.alignRight();
        /// <summary>
        /// Bold on and off. The builders that open bold for a title add b_blod_close before the
        /// body so that item rows print in normal weight.
        /// </summary>
        private static byte[] b_blod_open = PrinterCmdUtils.boldOn();
        private static byte[] b_blod_close = PrinterCmdUtils.boldOff();
        private static byte[] b_breakPartial = PrinterCmdUtils.feedPaperCutPartial();

        /// <summary>
        /// Row read by every label handler. Column 0 is drawn at the left, column 1 is the goods
        /// name, and column 2 is either appended in parentheses or drawn as its own line, depending
        /// on the label size.
        /// </summary>
        public static DataRow menu_row;

        #region 自提方式的打印添加

        /// <summary>
        /// Title text centred at the top of each label. The byte builders take their own t1, t2 and
        /// memo parameters, which hide these fields, so setting the fields has no effect on them.
        /// </summary>
        public static string t1;
        public static string t2;
        public static string memo;

        /// <summary>
        /// Image drawn only by the 60×40 handler, and only when ParamInfo.PRINT_QRCODE is "1". It
        /// must be set before that job starts or DrawImage receives null.
        /// </summary>
        public static Image img;

        /// <summary>
        /// Builds one scan-notification tag that lists every row of dt. The barcode here is always
        /// printed and holds "2" followed by barCode, with no ORD value appended, unlike the
        /// PRINT_BARCODE-gated variants further down.
        /// </summary>
        public static byte[] PrintScanAddConsmumTag(string t1, string t2, string memo, DataTable dt,string barCode) {
            string ord = "0";
            List<byte[]> rr = new List<byte[]>();
            // Initialisation comes first so that size, bold or alignment left over from the
            // previous job does not leak into this one.
            rr.Add(b_init);//初始化

            rr.Add(b_blod_open);//字体加粗

            rr.Add(b_left);//左边打印

            // The title line is printed at size (1,2) in bold. The next size command reverts to
            // (1,1) for the t2/memo line.
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            rr.Add(PrinterRowUtils.GetText(t1));

            rr.Add(b_left);//左边打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//加菜标签

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            // Combines t2 and memo into one bracketed line. With t2 "加菜" and memo "少辣" it gives
            // "[加菜] 少辣". With only t2 it gives "[加菜] ". With only memo, memo itself is bracketed.
            // When both are empty it stays empty. Only memo is trimmed before the test; t2 is
            // compared as given.
            string t2_memo = "";
            if (memo.Trim() != "" && t2 != "") {
                t2_memo = "[" + t2 + "] " + memo;
            } else if (memo.Trim() == "" && t2 != "") {
                t2_memo = "[" + t2 + "] ";
            } else if (memo.Trim() != "" && t2 == "") {
                t2_memo = "[" + memo + "] ";
            }

            rr.Add(PrinterRowUtils.GetText(t2_memo));
            rr.Add(b_nextLine);
            // Rule row separating the header from the item list.
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(b_left);

            // The item font depends on the paper width and the tag font flag. At 32 bytes per
            // line, TAG_FONT "0" gives (1,1) and anything else gives (1,2). At any other width it
            // gives (1,2) or (2,2).
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                }
            } else {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 2));
                }
            }
            // Each row becomes a left/right pair of column 0 and column 1, both trimmed. Column 2,
            // if not blank, follows on its own line in parentheses.
            for (int i = 0; i < dt.Rows.Count; i++) {
                DataRow row = dt.Rows[i];
                rr.Add(PrinterRowUtils.GetLRText(row[0].ToString().Trim(), row[1].ToString().Trim()));
                rr.Add(b_nextLine);

                if (row[2].ToString().Trim() != "") {
                    rr.Add(PrinterRowUtils.GetText("(" + row[2].ToString().Trim() + ")"));
                    rr.Add(b_nextLine);
                }
                // dt must have a column named ORD, or the indexer throws. ord is overwritten on
                // every pass, so it ends holding the last row's value.
                ord = row["ORD"].ToString();
            }



            rr.Add(b_left);
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1));
            // The Chinese text in the format string is copied literally, so a tag printed at 14:05
            // reads "点单时间：14时05分".
            rr.Add(PrinterRowUtils.GetText(DateTime.Now.ToString("点单时间：HH时mm分")));
            rr.Add(b_nextLine);
            // One-dimensional code captioned with the fixed text. For barCode "A12" the encoded
            // content is "2A12".
            rr.Add(PrinterRowUtils.GetCode1D("扫码通知", "2" + barCode));
            rr.Add(b_nextLine);

            // Five blank lines advance the paper so that the last printed lines clear the cutter
            // before the partial cut.
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);

            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            // List order is byte order. Moving an Add changes which text a size or alignment
            // command applies to.
            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #region 标签纸打印
        /// <summary>
        /// PrintPage handler for the narrowest label, laid out against a width of 118. It draws the
        /// centred title, column 0, the goods name and the order time, then ends the job after one
        /// page.
        /// </summary>
        public static void PrintAddConsmumTagBy30_20(object sender, PrintPageEventArgs e) {
            Graphics g = e.Graphics;//绘图对象

            // Any drawing exception is rethrown to the print controller after the finally block
            // has run.
            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                float pos_y = 1.0f; ///坐标Y
                Font printFont = new Font("黑体", 10, FontStyle.Bold);//设置字体格式
                // Centres t1 by halving the free width. A title measuring 58 starts at x = (118 −
                // 58) / 2 = 30.
                x = (118 - g.MeasureString(t1, printFont).Width) / 2;
                g.DrawString(t1, printFont, drawBrush, x, pos_y, new StringFormat());
                // Moves down one line height of the current font plus a 5-unit gap before the next
                // line.
                pos_y = pos_y + printFont.GetHeight(g) + 5;

                x = 1;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                // Right-aligns the goods name with a 3-unit margin. A name measuring 40 starts at
                // x = 118 − 40 − 3 = 75.
                x = 118 - g.MeasureString(goodsName, printFont).Width - 3;
                // When column 2 has text, the name becomes "name(extra)". It is drawn from the
                // left edge in a 10pt regular font instead of right-aligned in bold, and the x
                // computed above is discarded.
                if (menu_row[2].ToString().Trim() != "") {
                    x = 1;
                    printFont = new Font("宋体", 10f);//设置字体格式
                    goodsName = goodsName + "(" + menu_row[2].ToString().Trim() + ")";
                }

                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g) + 3;

                // Switches to 10pt regular for the time line regardless of which font the goods
                // line used.
                printFont = new Font("宋体", 10f);//设置字体格式
                x = 1;
                g.DrawString(DateTime.Now.ToString("点单：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                // Setting this to false makes each Print call produce exactly one label.
                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                // The event's Graphics object is disposed here, after drawing or after a failure.
                g.Dispose();
            }
        }

        /// <summary>
        /// Handler for 40×20 labels. It has the same steps as the 30×20 handler, but lays out
        /// against a width of 157 with a 12pt bold title and prints the longer time caption.
        /// </summary>
        public static void PrintAddConsmumTagBy40_20(object sender, PrintPageEventArgs e) {
            Graphics g = e.Graphics;//绘图对象

            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                float pos_y = 1.0f; ///坐标Y
                Font printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                // Centres against 157 and then shifts 5 units left. A title measuring 47 starts at
                // (157 − 47) / 2 − 5 = 50.
                x = (157 - g.MeasureString(t1, printFont).Width) / 2 - 5;
                g.DrawString(t1, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g) + 5;

                x = 1;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                // Right-aligned goods name, unless column 2 has text, in which case the same
                // left-edge, appended-parentheses rule as the 30×20 label applies.
                x = 157 - g.MeasureString(goodsName, printFont).Width - 3;
                if (menu_row[2].ToString().Trim() != "") {
                    x = 1;
                    printFont = new Font("宋体", 10f);//设置字体格式
                    goodsName = goodsName + "(" + menu_row[2].ToString().Trim() + ")";
                }

                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g) + 3;

                printFont = new Font("宋体", 10f);//设置字体格式
                x = 1;
                g.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                g.Dispose();
            }
        }

        /// <summary>
        /// Handler for 40×30 labels. Column 2 gets its own line instead of being appended to the
        /// name. It adds a rule line, the order time, and the shop name with phone from ParamInfo.
        /// </summary>
        public static void PrintAddConsmumTagBy40_30(object sender, PrintPageEventArgs e) {
            Graphics g = e.Graphics;//绘图对象

            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                // Starts 3 units from the top instead of 1, giving the taller label a top margin.
                float pos_y = 3f; ///坐标Y
                Font printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                x = (157 - g.MeasureString(t1, printFont).Width) / 2 - 5;
                g.DrawString(t1, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g) + 5;

                x = 1;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                x = 157 - g.MeasureString(goodsName, printFont).Width - 3;
                // The goods name here is always right-aligned in the 12pt bold font, because
                // column 2 no longer changes its position.
                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g);
                // Column 2 is drawn on the left in 10pt regular under the name, and that font is
                // kept for the rest of the label.
                string goodQty = menu_row[2].ToString().Trim();
                x = 1;
                printFont = new Font("宋体", 10f);//设置字体格式
                g.DrawString(goodQty, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                Pen p = new Pen(Color.Black, 1f);

                // Horizontal rule from x 5 to the label's right edge. pos_y is truncated to an int
                // because the Point constructor takes integers.
                g.DrawLine(p, new Point(5, (int)pos_y), new Point(157, (int)pos_y));
                pos_y = pos_y + 5;

                g.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                // Shop name and phone on one line separated by a space. Both come from ParamInfo,
                // not from the label fields.
                g.DrawString(ParamInfo.SHOP_NM + " " + ParamInfo.PHONE, printFont, drawBrush, x, pos_y, new StringFormat());

                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                g.Dispose();
            }
        }


        /// <summary>
        /// PrintPage handler for 50×30 labels, width 204. When t2 is non-empty, the title is t1
        /// followed by "[t2]"; t1 itself is left as it is for the next page.
        /// </summary>
        public static void PrintAddConsmumTagBy50_30(object sender, PrintPageEventArgs e) {
            // Unlike the 40×30 handler, this one centres the combined title and lays out against a
            // width of 204.
            Graphics g = e.Graphics;//绘图对象

            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                float pos_y = 3f; ///坐标Y
                Font printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                string title = t1;
                if (t2 != "") {
                    // For t1 "A08" and t2 "加菜" the title is "A08 [加菜]". If t2 is empty, t1 is
                    // drawn alone.
                    title = t1 + " [" + t2 + "]";
                }
                // Centring uses the measured width of the combined title, so a longer t2 shifts
                // the whole title left.
                x = (204 - g.MeasureString(title, printFont).Width) / 2 - 5;
                g.DrawString(title, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g) + 5;

                x = 1;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                x = 204 - g.MeasureString(goodsName, printFont).Width - 3;
                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g);
                string goodQty = menu_row[2].ToString().Trim();
                x = 1;
                printFont = new Font("宋体", 10f);//设置字体格式
                g.DrawString(goodQty, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                Pen p = new Pen(Color.Black, 1f);

                // The rule spans the 204-wide label. The next line starts 5 units below it.
                g.DrawLine(p, new Point(5, (int)pos_y), new Point(204, (int)pos_y));
                pos_y = pos_y + 5;

                g.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                g.DrawString(ParamInfo.SHOP_NM + " " + ParamInfo.PHONE, printFont, drawBrush, x, pos_y, new StringFormat());

                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                g.Dispose();
            }
        }

        /// <summary>
        /// Handler for 50×40 labels. The header block has the centred t1 and a second line built
        /// from t2 and memo, followed by a rule. Below come the goods block and a second rule, then
        /// the time, shop name and phone on separate lines.
        /// </summary>
        public static void PrintAddConsmumTagBy50_40(object sender, PrintPageEventArgs e) {
            Graphics g = e.Graphics;//绘图对象

            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                float pos_y = 3f; ///坐标Y

                Font printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                x = (204 - g.MeasureString(t1, printFont).Width) / 2 - 5;
                g.DrawString(t1, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                x = 1;
                printFont = new Font("宋体", 10, FontStyle.Regular);//设置字体格式
                // This line is drawn unconditionally. With t2 " " and memo "" it prints "[]". t2
                // must not be null because it is trimmed.
                g.DrawString("["+t2.Trim()+"]" +memo, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                Pen p = new Pen(Color.Black, 1f);

                // The first rule is drawn at the current y without advancing it. The explicit
                // 10-unit step further down supplies the gap.
                g.DrawLine(p, new Point(5, (int)pos_y), new Point(204, (int)pos_y));


                // Restores the 12pt bold font for column 0 and the goods name after the
                // regular-weight t2/memo line.
                printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                pos_y = pos_y + 10;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                // Right-aligned against the width of 204 with a 3-unit margin, measured in the
                // bold font.
                x = 204 - g.MeasureString(goodsName, printFont).Width - 3;
                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g);
                string goodQty = menu_row[2].ToString().Trim();
                x = 1;
                printFont = new Font("宋体", 10f);//设置字体格式
                g.DrawString(goodQty, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                // Reuses the same 1-unit black pen for the second rule under the column 2 line.
                g.DrawLine(p, new Point(5, (int)pos_y), new Point(204, (int)pos_y));
                pos_y = pos_y + 5;
                g.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                // The shop name and the phone are on separate lines here, and the phone gets a
                // label prefix, unlike the smaller sizes.
                g.DrawString(ParamInfo.SHOP_NM, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                g.DrawString("电话：" + ParamInfo.PHONE, printFont, drawBrush, x, pos_y, new StringFormat());

                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                g.Dispose();
            }
        }

        /// <summary>
        /// Handler for 60×40 labels at a width of 236. The layout matches the 50×40 one, except
        /// that the footer can place an image on the left with the text to its right.
        /// </summary>
        public static void PrintAddConsmumTagBy60_40(object sender, PrintPageEventArgs e) {
            Graphics g = e.Graphics;//绘图对象

            try {

                float x = 1.0f;
                SolidBrush drawBrush = new SolidBrush(Color.Black);
                float pos_y = 3f; ///坐标Y
                Font printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                x = (236 - g.MeasureString(t1, printFont).Width) / 2 - 5;
                g.DrawString(t1, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                x = 1;
                printFont = new Font("宋体", 10, FontStyle.Regular);//设置字体格式
                // Always drawn, as in the 50×40 handler, so t2 must be non-null.
                g.DrawString("[" + t2.Trim() + "]" + memo, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                Pen p = new Pen(Color.Black, 1f);

                g.DrawLine(p, new Point(5, (int)pos_y), new Point(236, (int)pos_y));

                printFont = new Font("黑体", 12, FontStyle.Bold);//设置字体格式
                // Only a 5-unit gap after the first rule here, versus 10 on the 50×40 label.
                pos_y = pos_y + 5;
                g.DrawString(menu_row[0].ToString(), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);
                string goodsName = menu_row[1].ToString().Trim();
                x = 236 - g.MeasureString(goodsName, printFont).Width - 3;
                g.DrawString(goodsName, printFont, drawBrush, x, pos_y, new StringFormat());/// 商品
                pos_y = pos_y + printFont.GetHeight(g);
                string goodQty = menu_row[2].ToString().Trim();
                x = 1;
                printFont = new Font("宋体", 10f, FontStyle.Regular);//设置字体格式
                g.DrawString(goodQty, printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                g.DrawLine(p, new Point(5, (int)pos_y), new Point(236, (int)pos_y));


                // Nearest-neighbour interpolation with half-pixel offset scales the image without
                // blending neighbouring pixels, so its dark and light areas keep hard edges.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // The image is drawn only when the flag is exactly "1". It is scaled into a 60×60
                // box at the left edge, with its top at the current y.
                if (ParamInfo.PRINT_QRCODE == "1") {
                    Rectangle imgPosition = new Rectangle(0, 0, img.Width, img.Height);
                    g.DrawImage(img, 0, Convert.ToInt32(pos_y), 60, 60);
                }
                // The footer text always starts at x 65, just right of the 60-wide image area,
                // whether or not the image was drawn.
                x = 65;
                pos_y = pos_y + 5;
                g.DrawString(DateTime.Now.ToString("点单时间：HH时mm分"), printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                // Shop name followed by the phone in parentheses.
                g.DrawString(ParamInfo.SHOP_NM + "(" + ParamInfo.PHONE + ")", printFont, drawBrush, x, pos_y, new StringFormat());
                pos_y = pos_y + printFont.GetHeight(g);

                // The extra text line is added only when it is non-blank after trimming.
                if (ParamInfo.GUANGGAOYU.Trim() != "") {
                    g.DrawString(ParamInfo.GUANGGAOYU, printFont, drawBrush, x, pos_y, new StringFormat());
                    pos_y = pos_y + printFont.GetHeight(g);
                }

                e.HasMorePages = false;//不打印多张
            } catch (Exception ex) {
                throw ex;
            } finally {
                g.Dispose();
            }
        }

        #endregion

        #region 按床翻
        /// <summary>
        /// Builds one kitchen tag for a whole table. The header and item layout is the same as the
        /// scan tag, but the barcode is added only when PRINT_BARCODE is "1" and its content
        /// includes the last ORD value.
        /// </summary>
        public static byte[] PrintAddConsmumTagByPage(string t1, string t2, string memo, DataTable dt, string barCode) {
            string ord = "0";
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化

            rr.Add(b_blod_open);//字体加粗

            rr.Add(b_left);//左边打印

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            rr.Add(PrinterRowUtils.GetText(t1));

            rr.Add(b_left);//左边打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//加菜标签

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            string t2_memo = "";
            if (memo.Trim() != "" && t2 != "") {
                t2_memo = "[" + t2 + "] " + memo;
            } else if (memo.Trim() == "" && t2 != "") {
                t2_memo = "[" + t2 + "] ";
            } else if (memo.Trim() != "" && t2 == "") {
                t2_memo = "[" + memo + "] ";
            }

            rr.Add(PrinterRowUtils.GetText(t2_memo));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(b_left);

            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                }
            } else {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 2));
                }
            }
            for (int i = 0; i < dt.Rows.Count; i++) {
                DataRow row = dt.Rows[i];
                rr.Add(PrinterRowUtils.GetLRText(row[0].ToString().Trim(), row[1].ToString().Trim()));
                rr.Add(b_nextLine);

                if (row[2].ToString().Trim() != "") {
                    rr.Add(PrinterRowUtils.GetText("(" + row[2].ToString().Trim() + ")"));
                    rr.Add(b_nextLine);
                }
                // Each row overwrites ord, so the barcode carries the ORD of the last row. ord
                // stays "0" when dt has no rows.
                ord = row["ORD"].ToString();
            }



            rr.Add(b_left);
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1));
            rr.Add(PrinterRowUtils.GetText(DateTime.Now.ToString("点单时间：HH时mm分")));
            rr.Add(b_nextLine);
            // Three conditions must hold for the barcode: the flag is "1", barCode is non-empty
            // and at least one row set ord. For barCode "A12" and last ORD "7" the content is
            // "1A127".
            if (ParamInfo.PRINT_BARCODE == "1") {
                if (barCode != "" && ord != "0") {
                    rr.Add(PrinterRowUtils.GetCode1D("扫码出品", "1" + barCode + ord));
                }
            }
            rr.Add(b_nextLine);

            // Three blank lines before the cut, two fewer than the scan tag.
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }

        #endregion

        #region 按张翻
        /// <summary>
        /// Builds a tag for a single row, so that a caller can print one tag per dish. The header,
        /// font choice and barcode rule are the same as in the per-table variant.
        /// </summary>
        public static byte[] PrintAddConsmumTagByRow(string t1, string t2, string memo, DataRow row, string barCode) {
            string ord = "0";
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化

            rr.Add(b_blod_open);//字体加粗

            rr.Add(b_left);//左边打印

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            rr.Add(PrinterRowUtils.GetText(t1));

            rr.Add(b_left);//左边打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//加菜标签

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            string t2_memo = "";
            if (memo.Trim() != "" && t2 != "") {
                t2_memo = "[" + t2 + "] " + memo;
            } else if (memo.Trim() == "" && t2 != "") {
                t2_memo = "[" + t2 + "] ";
            } else if (memo.Trim() != "" && t2 == "") {
                t2_memo = "[" + memo + "] ";
            }

            rr.Add(PrinterRowUtils.GetText(t2_memo));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(b_left);

            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                }
            } else {
                if (ParamInfo.TAG_FONT == "0") {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
                } else {
                    rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 2));
                }
            }

            // Row must carry at least three columns plus an ORD column. Column 0 and column 1 are
            // trimmed and set left and right on one line.
            rr.Add(PrinterRowUtils.GetLRText(row[0].ToString().Trim(), row[1].ToString().Trim()));
            rr.Add(b_nextLine);

            // Unlike the loop versions, no line feed follows the parenthesised text directly. The
            // line feed after b_left below ends that line.
            if (row[2].ToString().Trim() != "") {
                rr.Add(PrinterRowUtils.GetText("(" + row[2].ToString().Trim() + ")"));
            }
            // ORD comes straight from this row, so the barcode refers to this dish only.
            ord = row["ORD"].ToString();


            rr.Add(b_left);
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            rr.Add(PrinterCmdUtils.fontSizeSetBig(1));
            rr.Add(PrinterRowUtils.GetText(DateTime.Now.ToString("点单时间：HH时mm分")));
            rr.Add(b_nextLine);

            if (ParamInfo.PRINT_BARCODE == "1") {
                if (barCode != "" && ord != "0") {
                    rr.Add(PrinterRowUtils.GetCode1D("扫码出品", "1" + barCode + ord));
                }
            }
            rr.Add(b_nextLine);

            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }

        #endregion


        #endregion

        #region 自提方式的打印消费清单
        /// <summary>
        /// Builds a customer bill. rp[0] and rp[1] form the header, dt supplies the item lines, and
        /// rp[2] onward are summary lines. When ISDIRECTLY is "0", rows with the same name are
        /// first merged into one line with a summed quantity and a recomputed amount.
        /// </summary>
        public static byte[] PrintConsumListTag(string title, string[] rp, DataTable dt, Image logo) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            // The title is larger on wider paper: (1,2) at 32 bytes per line, otherwise (2,3).
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText(title));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常


            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印


            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            // rp must hold at least two entries. They are printed unconditionally as the first two
            // body lines.
            rr.Add(PrinterRowUtils.GetText(rp[0]));  //台号
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[1]));  //时间
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            // Column header for the three-column item rows that follow. Its middle caption fixes
            // the expected "price×quantity" order of dt's second column.
            rr.Add(PrinterRowUtils.GetSellsText1("商品名称", "单价*数量", "金额"));  //*账单基础信息
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            string splitPrice = "";
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            // Merge mode. dt's rows are replaced by one row per distinct name, each holding
            // "price×total quantity" and the amount formatted to one decimal.
            if (ParamInfo.ISDIRECTLY == "0") {
                // Sorts the caller's default view by the NM column and copies it to dt_new. The
                // copy must come before Rows.Clear, because it is the only source of the original
                // rows afterwards.
                DataView dv = dt.DefaultView;
                dv.Sort = "NM ASC";
                DataTable dt_new = new DataTable();
                dt_new = dv.ToTable();
                dt_new.AcceptChanges();
                // Clears the caller's table in place. After this method returns, the caller's dt
                // holds the merged rows, not the originals.
                dt.Rows.Clear();
                DataRow row = dt.NewRow();
                string count = "";


                // Walks the sorted copy, keeping one pending row. Grouping compares column 0, so
                // rows merge only when equal column 0 values are adjacent after sorting by NM.
                for (int i = 0; i < dt_new.Rows.Count; i++) {
                    if (i == 0) {
                        row = dt.NewRow();
                        row[0] = dt_new.Rows[i][0].ToString();
                        // Column 1 is read as "price×quantity". The part before the multiplication
                        // sign goes to row[2] as the price, and the part after goes to row[1] as
                        // the quantity. Text without that sign throws IndexOutOfRangeException.
                        row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                        // A negative amount in column 2 marks a returned item, so its quantity is
                        // stored negated.
                        if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                            row[1] = Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                        } else {
                            row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                        }
                        row[2] = dt_new.Rows[i][1].ToString().Split('×')[0];
                        // count holds the price text of the group's first row. It is forced to "0"
                        // when that row's amount is zero, which later makes the group's total
                        // "0.0".
                        count = dt_new.Rows[i][1].ToString().Split('×')[0];
                        if (Convert.ToDecimal(dt_new.Rows[i][2]) == 0) {
                            count = "0";
                        }

                    } else {
                        // A new name closes the pending group: its amount is computed and the row
                        // is added to dt before a new group starts from the current row.
                        if (row[0].ToString() != dt_new.Rows[i][0].ToString()) {
                            if (count == "0") {
                                splitPrice = "0.0";
                            } else {
                                // The price may carry a parenthesised suffix. For "12(大)" only
                                // "12" is parsed, so a total quantity of 3 gives "36.0".
                                if (row[2].ToString().IndexOf('(') > -1) {
                                    splitPrice = Convert.ToDecimal(
                                                Convert.ToDecimal(row[2].ToString().Substring(0, row[2].ToString().IndexOf('('))) * Convert.ToDecimal(row[1])).ToString("0.0");
                                } else {
                                    // Plain price: amount = price × summed quantity. For example
                                    // 2.5 × 4 = 10.0, printed as "10.0".
                                    splitPrice = Convert.ToDecimal(Convert.ToDecimal(row[2]) * Convert.ToDecimal(row[1])).ToString("0.0");
                                }
                            }


                            // Rewrites the pending row into print form. Column 1 becomes
                            // "price×quantity", for example "2.5×4", and column 2 becomes the
                            // amount text.
                            row[1] = row[2].ToString() + "×" + row[1].ToString();
                            row[2] = splitPrice;
                            dt.Rows.Add(row);
                            row = dt.NewRow();
                            row[0] = dt_new.Rows[i][0].ToString();
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                                row[1] = Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                            } else {
                                row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                            }
                            row[2] = dt_new.Rows[i][1].ToString().Split('×')[0];
                            count = dt_new.Rows[i][1].ToString().Split('×')[0];
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) == 0) {
                                count = "0";
                            }
                        } else {
                            // Same name: only the quantity is added to the running total, negated
                            // for a negative amount. Price and zero-flag stay as set by the
                            // group's first row.
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                                row[1] = Convert.ToDecimal(row[1]) + Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                            } else {
                                row[1] = Convert.ToDecimal(row[1]) + Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]);
                            }
                        }
                    }

                }
                // Flushes the last pending group, which the loop never closes itself. The guard
                // skips this for an empty table, where row is still the blank row created earlier.
                if (dt_new.Rows.Count > 0) {
                    if (count == "0") {
                        splitPrice = "0.0";
                    } else {
                        if (row[2].ToString().IndexOf('(') > -1) {
                            splitPrice = Convert.ToDecimal(
                                                Convert.ToDecimal(row[2].ToString().Substring(0, row[2].ToString().IndexOf('('))) * Convert.ToDecimal(row[1])).ToString("0.0");
                        } else {
                            splitPrice = Convert.ToDecimal(Convert.ToDecimal(row[2]) * Convert.ToDecimal(row[1])).ToString("0.0");
                        }
                    }
                    row[1] = row[2].ToString() + "×" + row[1].ToString();
                    row[2] = splitPrice;
                    dt.Rows.Add(row);
                }
            }
            // Prints dt's rows as they now stand, merged or as supplied when ISDIRECTLY is not
            // "0".
            for (int i = 0; i < dt.Rows.Count; i++) {
                rr.Add(PrinterRowUtils.GetSellsText1(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), dt.Rows[i][2].ToString()));  //*账单商品列表信息
                rr.Add(b_nextLine);
            }

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            //显示下面的文字
            for (int i = 2; i < rp.Length; i++) {
                // Summary entries start at index 2. Null entries are skipped, so callers can leave
                // gaps in rp.
                if (rp[i] != null) {  //账单的信息
                    rr.Add(PrinterRowUtils.GetText(rp[i]));
                    rr.Add(b_nextLine);
                }
            }
            rr.Add(PrinterRowUtils.GetLineRow());


            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            // Footer with the cashier from ParamInfo.USER_NAME, the current time in yyyy-MM-dd
            // HH:mm, and the shop phone.
            rr.Add(PrinterRowUtils.GetText("收银员：" + ParamInfo.USER_NAME));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("登记时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(ParamInfo.PHONE));
            rr.Add(b_nextLine);
            // The extra text line is added only when it is non-blank after trimming.
            if (ParamInfo.GUANGGAOYU.Trim() != "") {
                rr.Add(PrinterRowUtils.GetText(ParamInfo.GUANGGAOYU));
                rr.Add(b_nextLine);
            }
            // The logo is printed, centred between blank lines, only when PRINT_QRCODE is "1".
            if (ParamInfo.PRINT_QRCODE == "1") {
                rr.Add(b_nextLine);
                rr.Add(b_center);
                rr.Add(PrinterRowUtils.GetImage(logo));
                rr.Add(b_center);
                rr.Add(b_nextLine);
            }
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #endregion

        #region 按微信支付打印消费清单
        /// <summary>
        /// Builds a bill ending in a payment code. Header, merge logic and item lines match
        /// PrintConsumListTag, but the image is always printed and a payment prompt follows it.
        /// </summary>
        public static byte[] PrintWeixinPayTag(string title, string[] rp, DataTable dt, Image logo, string payFlg) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText(title));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印


            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            rr.Add(PrinterRowUtils.GetText(rp[0]));  //台号
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[1]));  //时间
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterRowUtils.GetSellsText1("商品名称", "单价*数量", "金额"));  //*账单基础信息
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());

            string splitPrice = "";
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            // Same in-place merge as PrintConsumListTag. The caller's dt is sorted, cleared and
            // refilled with one row per name.
            if (ParamInfo.ISDIRECTLY == "0") {
                DataView dv = dt.DefaultView;
                dv.Sort = "NM ASC";
                DataTable dt_new = new DataTable();
                dt_new = dv.ToTable();
                dt_new.AcceptChanges();
                // Removes the caller's rows. dt_new, copied just above, is now the only source of
                // the originals.
                dt.Rows.Clear();
                DataRow row = dt.NewRow();
                string count = "";


                for (int i = 0; i < dt_new.Rows.Count; i++) {
                    if (i == 0) {
                        row = dt.NewRow();
                        row[0] = dt_new.Rows[i][0].ToString();
                        row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                        if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                            row[1] = Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                        } else {
                            row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                        }
                        row[2] = dt_new.Rows[i][1].ToString().Split('×')[0];
                        count = dt_new.Rows[i][1].ToString().Split('×')[0];
                        if (Convert.ToDecimal(dt_new.Rows[i][2]) == 0) {
                            count = "0";
                        }

                    } else {
                        // A change of name closes the current group, using the same amount rules
                        // as the plain bill.
                        if (row[0].ToString() != dt_new.Rows[i][0].ToString()) {
                            if (count == "0") {
                                splitPrice = "0.0";
                            } else {
                                if (row[2].ToString().IndexOf('(') > -1) {
                                    splitPrice = Convert.ToDecimal(
                                                Convert.ToDecimal(row[2].ToString().Substring(0, row[2].ToString().IndexOf('('))) * Convert.ToDecimal(row[1])).ToString("0.0");
                                } else {
                                    splitPrice = Convert.ToDecimal(Convert.ToDecimal(row[2]) * Convert.ToDecimal(row[1])).ToString("0.0");
                                }
                            }


                            row[1] = row[2].ToString() + "×" + row[1].ToString();
                            row[2] = splitPrice;
                            dt.Rows.Add(row);
                            row = dt.NewRow();
                            row[0] = dt_new.Rows[i][0].ToString();
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                                row[1] = Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                            } else {
                                row[1] = dt_new.Rows[i][1].ToString().Split('×')[1];
                            }
                            row[2] = dt_new.Rows[i][1].ToString().Split('×')[0];
                            count = dt_new.Rows[i][1].ToString().Split('×')[0];
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) == 0) {
                                count = "0";
                            }
                        } else {
                            if (Convert.ToDecimal(dt_new.Rows[i][2]) < 0) {
                                row[1] = Convert.ToDecimal(row[1]) + Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]) * -1;
                            } else {
                                row[1] = Convert.ToDecimal(row[1]) + Convert.ToDecimal(dt_new.Rows[i][1].ToString().Split('×')[1]);
                            }
                        }
                    }

                }
                // Closes the last group when there was at least one row.
                if (dt_new.Rows.Count > 0) {
                    if (count == "0") {
                        splitPrice = "0.0";
                    } else {
                        if (row[2].ToString().IndexOf('(') > -1) {
                            splitPrice = Convert.ToDecimal(
                                                Convert.ToDecimal(row[2].ToString().Substring(0, row[2].ToString().IndexOf('('))) * Convert.ToDecimal(row[1])).ToString("0.0");
                        } else {
                            splitPrice = Convert.ToDecimal(Convert.ToDecimal(row[2]) * Convert.ToDecimal(row[1])).ToString("0.0");
                        }
                    }
                    row[1] = row[2].ToString() + "×" + row[1].ToString();
                    row[2] = splitPrice;
                    dt.Rows.Add(row);
                }
            }

            // Each merged or original row becomes a three-column line: name, price×quantity and
            // amount.
            for (int i = 0; i < dt.Rows.Count; i++) {
                rr.Add(PrinterRowUtils.GetSellsText1(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), dt.Rows[i][2].ToString()));  //*账单商品列表信息
                rr.Add(b_nextLine);
            }

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            //显示下面的文字
            for (int i = 2; i < rp.Length; i++) {
                // Null entries from index 2 on are skipped, as in the plain bill.
                if (rp[i] != null) {  //账单的信息
                    rr.Add(PrinterRowUtils.GetText(rp[i]));
                    rr.Add(b_nextLine);
                }
            }
            rr.Add(PrinterRowUtils.GetLineRow());


            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            rr.Add(PrinterRowUtils.GetText("收银员：" + ParamInfo.USER_NAME));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("登记时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(ParamInfo.PHONE));
            rr.Add(b_nextLine);
            // Two line feeds separate the phone line from the payment image.
            rr.Add(b_nextLine);

            rr.Add(b_center);
            // Unlike the plain bill, the image is printed regardless of PRINT_QRCODE, so logo must
            // be supplied.
            rr.Add(PrinterRowUtils.GetImage(logo));
            rr.Add(b_center);
            rr.Add(b_nextLine);
            // payFlg "1" selects the first scan-to-pay prompt. Any other value, including empty,
            // selects the second.
            if (payFlg == "1") {
                rr.Add(PrinterRowUtils.GetText("扫描二维码,微信支付"));
            } else {
                rr.Add(PrinterRowUtils.GetText("扫描二维码,支付宝支付"));
            }
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #endregion
        #region 打印信息提示
        /// <summary>
        /// Builds a short notice with a large title, a blank line, the titleS line and the print
        /// time, then feeds and cuts.
        /// </summary>
        public static byte[] PrintMessageTag(string title, string titleS) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            // The title prints at the enlarged size chosen just above. The size drops for the body
            // after the double line feed.
            rr.Add(PrinterRowUtils.GetText(title));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常
            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            // A space followed by a line feed forms a visible blank line under the title.
            rr.Add(PrinterRowUtils.GetText(" "));  //空行
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(titleS));  
            rr.Add(b_nextLine);
            rr.Add(b_nextLine);
            // No line feed follows the time, so the next single space lands on the same line
            // before the feed.
            rr.Add(PrinterRowUtils.GetText("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());


            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }

        /// <summary>
        /// Same notice as PrintMessageTag, with a blank line and a message line added after titleS.
        /// </summary>
        public static byte[] PrintMessageTag1(string title, string titleS, string message) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText(title));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常
            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }

            rr.Add(PrinterRowUtils.GetText(" "));  //空行

            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(titleS));  
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));  //空行
            rr.Add(b_nextLine);
            // The message is printed as one text row after its own blank separator line.
            rr.Add(PrinterRowUtils.GetText(message));  
            rr.Add(b_nextLine);


            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());


            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #endregion

        #region 打印会员余额转账凭证
        /// <summary>
        /// Builds a member balance or transfer voucher. Each non-null rp entry is one line, a rule
        /// follows the header part, and a fixed footer gives shop, operator and time.
        /// </summary>
        public static byte[] PrintMemberMoney(string title, string[] rp) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText(title));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印


            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            // Index i is checked against the rule position even when entries are null, so a null
            // at that index means no rule is drawn.
            for (int i = 0; i < rp.Length; i++) {
                if (rp[i] != null) {
                    rr.Add(PrinterRowUtils.GetText(rp[i]));
                    rr.Add(b_nextLine);
                    // Only an exact title match moves the rule to after rp[1]. Any other title
                    // puts it after rp[0].
                    if (title == "会员转账凭证") {
                        if (i == 1) {
                            rr.Add(PrinterRowUtils.GetLineRow());
                        }
                    } else {
                        if (i == 0) {
                            rr.Add(PrinterRowUtils.GetLineRow());
                        }
                    }


                    // setRowSplit(70) is issued after every printed entry, as it is after each
                    // rule row elsewhere in this class.
                    rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
                }
            }



            // Closing rule, followed by the shop name, operator and time from ParamInfo and the
            // clock.
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70


            rr.Add(PrinterRowUtils.GetText("商户名称：" + ParamInfo.SHOP_NM));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("操作人员：" + ParamInfo.USER_NAME));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("操作时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);

            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #endregion

        #region 打印结账单查询
        /// <summary>
        /// Builds the settlement query report: a fixed title, a three-column table of dt rows, then
        /// eleven labelled totals taken from rp.
        /// </summary>
        public static byte[] PrintCountListTag(DataTable dt, string[] rp) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText("结帐单查询"));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印


            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            // GetSellsText2 lays out three values per line. The header captions are table number,
            // amount and time, in that order.
            rr.Add(PrinterRowUtils.GetSellsText2("餐桌号", "金额", "时间"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            // Columns 0–2 of each row are printed as they are. No sorting or merging is done here.
            for (int i = 0; i < dt.Rows.Count; i++) {
                DataRow row = dt.Rows[i];
                rr.Add(PrinterRowUtils.GetSellsText2(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), dt.Rows[i][2].ToString()));
                rr.Add(b_nextLine);
            }

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70


            // rp must have at least eleven entries (0–10), each printed after a fixed label and
            // unit. A shorter array throws IndexOutOfRangeException.
            rr.Add(PrinterRowUtils.GetText("总开台数：" + rp[0] + "台"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("客人总数：" + rp[1] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("总消费额：" + rp[2] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("实收现金：" + rp[3] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("会员消费：" + rp[4] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("其它结算：" + rp[5] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("挂账金额：" + rp[6] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("优惠金额：" + rp[7] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("免单金额：" + rp[8] + "元"));
            rr.Add(b_nextLine);
            // rp[9] and rp[10] are the combined online-payment total and the delivery-platform
            // total.
            rr.Add(PrinterRowUtils.GetText("微信/支付宝：" + rp[9] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("外卖平台：" + rp[10] + "元"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接

        }
        #endregion

        #region 打印商品销售统计
        /// <summary>
        /// Builds a goods sales summary: a fixed title, two header lines from rp[0] and rp[1], dt's
        /// rows in three columns and the print time.
        /// </summary>
        public static byte[] PrintGoodsConsumListTag(DataTable dt, string[] rp) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText("商品销售统计"));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印

            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            }
            // Both header entries are printed unconditionally, so rp needs at least two elements.
            rr.Add(PrinterRowUtils.GetText(rp[0]));  //时间
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[1]));  //时间
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterRowUtils.GetSellsText1("商品名称", "单价*数量", "金额"));  //*账单基础信息
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            // Rows are printed exactly as dt supplies them. Unlike the bill builders, nothing here
            // merges or sorts.
            for (int i = 0; i < dt.Rows.Count; i++) {
                rr.Add(PrinterRowUtils.GetSellsText1(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), dt.Rows[i][2].ToString()));  //*账单商品列表信息
                rr.Add(b_nextLine);
            }

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70

            rr.Add(PrinterRowUtils.GetText("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接


        }
        #endregion

        #region 打印采购明细表
        /// <summary>
        /// Builds a purchase detail list: one block per supplier row in dt, then paid and payable
        /// totals from rp and the remaining balance computed from them.
        /// </summary>
        public static byte[] PrintCaigouListTag(DataTable dt, string[] rp) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(PrinterRowUtils.GetText("采购明细表"));

            rr.Add(b_center);//居中打印
            rr.Add(b_blod_close);//字体正常

            rr.Add(b_next2Line);
            rr.Add(b_left);//左边打印

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            // dt must contain the columns nm, dt, ze and yf. Each row prints four labelled lines
            // followed by a rule row.
            for (int i = 0; i < dt.Rows.Count; i++) {
                rr.Add(PrinterRowUtils.GetText("供应商：" + dt.Rows[i]["nm"].ToString()));
                rr.Add(b_nextLine);

                rr.Add(PrinterRowUtils.GetText("采购日期：" + dt.Rows[i]["dt"].ToString()));
                rr.Add(b_nextLine);
                rr.Add(PrinterRowUtils.GetText("应付款：" + dt.Rows[i]["ze"].ToString()));
                rr.Add(b_nextLine);
                rr.Add(PrinterRowUtils.GetText("已付款：" + dt.Rows[i]["yf"].ToString()));
                rr.Add(PrinterRowUtils.GetLineRow());
                rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            }
            // Totals use a larger font on wide paper, (2,2) with row spacing 130, and stay at
            // (1,1) with 70 on 32-byte paper.
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
                rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 2));
                rr.Add(PrinterCmdUtils.setRowSplit(130));
            }

            rr.Add(PrinterRowUtils.GetText("应付总额：" + rp[0]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("已付总额：" + rp[1]));
            rr.Add(b_nextLine);
            // The unpaid amount is rp[0] − rp[1] at one decimal. "120.5" and "100" give "20.5".
            // Either value failing decimal parsing throws FormatException.
            rr.Add(PrinterRowUtils.GetText("未付总额：" + Convert.ToDecimal(Convert.ToDecimal(rp[0]) - Convert.ToDecimal(rp[1])).ToString("0.0")));
            rr.Add(b_nextLine);
            // Returns to normal size so that the print time is not enlarged.
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterRowUtils.GetText("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));  //时间
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接


        }
        #endregion

        #region  打印价格标签
        /// <summary>
        /// Builds a shelf price label: the item name in large text, then a price caption and the
        /// price, with the price in bold.
        /// </summary>
        public static byte[] PrintPriceTag(string title, string titleS) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化           


            // The single-argument size is 2 on 32-byte paper and 3 otherwise.
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2));
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(3));
            }

            rr.Add(b_left);
            rr.Add(PrinterRowUtils.GetText(title));
            rr.Add(b_next2Line);
            // The caption is printed at size 2 and no line feed follows it, so the price appears
            // on the same line directly after.
            rr.Add(PrinterCmdUtils.fontSizeSetBig(2));
            rr.Add(PrinterRowUtils.GetText("售价："));
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2));  //字体变大
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(3));  //字体变大
            }

            // Only the price is bold. Bold is closed right after it so that the trailing rows
            // print normally.
            rr.Add(b_blod_open);//字体加粗
            rr.Add(PrinterRowUtils.GetText(titleS));
            rr.Add(b_blod_close);//字体正常
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接



        }
        #endregion

        #region 打印交款证
        /// <summary>
        /// Builds the shift hand-over slip from rp alone. The first three entries are header lines.
        /// The last three are two footer lines plus a '|'-separated sales detail. Everything
        /// between is body lines with simple markers.
        /// </summary>
        public static byte[] PrintEndWorkTag(string[] rp) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(b_blod_open);//字体加粗
            rr.Add(PrinterRowUtils.GetText("交  款  证"));
            rr.Add(b_blod_close);//字体正常
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(b_left);//左边打印
            // Header lines rp[0], rp[1] and rp[2] are printed without a null check.
            rr.Add(PrinterRowUtils.GetText(rp[0]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[1]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[2]));
            rr.Add(b_nextLine);

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            // The body runs from index 3 up to, but not including, the final three. With 10
            // entries that is indices 3–6. With fewer than six entries the header and the last
            // three slots overlap.
            for (int i = 3; i < (rp.Length - 3); i++) {
                if (rp[i] != null) {
                    // "--" in the body prints a rule row instead of text.
                    if (rp[i] == "--") {
                        rr.Add(PrinterRowUtils.GetLineRow());
                        rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
                        continue;
                    }
                    // "||" produces no output at all.
                    if (rp[i] == "||") {
                        continue;
                    }
                    rr.Add(PrinterRowUtils.GetText(rp[i]));
                    rr.Add(b_nextLine);
                }
            }

            //销售商品统计
            if (rp[rp.Length - 1].Trim().Length > 0) {
                // The sales-detail section appears only when the last entry is non-blank after
                // trimming. That entry must not be null.
                rr.Add(PrinterRowUtils.GetText(" "));
                rr.Add(b_nextLine);
                rr.Add(b_blod_open);//字体加粗
                rr.Add(PrinterRowUtils.GetText("商品销售明细"));
                rr.Add(b_blod_close);//字体正常
                rr.Add(b_nextLine);

                rr.Add(PrinterRowUtils.GetLineRow());
                rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
                // Each '|'-separated piece becomes one line. "A 2|B 1" prints as two lines.
                string[] arr = rp[rp.Length - 1].Split('|');
                for (int i = 0; i < arr.Length; i++) {
                    rr.Add(PrinterRowUtils.GetText(arr[i]));
                    rr.Add(b_nextLine);
                }
            }



            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            // The two footer lines come from the third-last and second-last entries, after a
            // closing rule.
            rr.Add(PrinterRowUtils.GetText(rp[rp.Length - 3]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[rp.Length - 2]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接
        }
        #endregion

        #region 打印排队单
        /// <summary>
        /// Builds a queue ticket with a bold title, two lines from rp, shop, operator and time, a
        /// centred image, a fixed prompt, and two lines from ParamInfo.SITE_NM and
        /// ParamInfo.MSW_IP.
        /// </summary>
        public static byte[] PrintPaiduiTag(string title, string[] rp, Image img) {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            rr.Add(b_center);
            if (PrinterRowUtils.LINE_BYTE_SIZE == 32) {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));  //字体变大 倍高倍宽
            } else {
                rr.Add(PrinterCmdUtils.fontSizeSetBig(2, 3));  //字体变大 倍高倍宽
            }

            rr.Add(b_blod_open);//字体加粗
            rr.Add(PrinterRowUtils.GetText(title));
            rr.Add(b_blod_close);//字体正常
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(b_left);//左边打印
            // rp needs at least two entries. No further entries are read.
            rr.Add(PrinterRowUtils.GetText(rp[0]));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(rp[1]));
            rr.Add(b_nextLine);


            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(70));  /// 70
            rr.Add(PrinterRowUtils.GetText("商户名称：" + ParamInfo.SHOP_NM));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("操作人员：" + ParamInfo.USER_NAME));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("操作时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            rr.Add(b_nextLine);
            rr.Add(b_nextLine);
            rr.Add(b_center);
            // Uses the img parameter, which hides the static field of the same name used by the
            // label handlers.
            rr.Add(PrinterRowUtils.GetImage(img));
            rr.Add(b_center);
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("公众号排队,功能更强大"));
            rr.Add(b_nextLine);
            // The two ParamInfo values are printed as plain text lines under the prompt.
            rr.Add(PrinterRowUtils.GetText(ParamInfo.SITE_NM));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText( ParamInfo.MSW_IP));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText(" "));
            rr.Add(b_nextLine);
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接
        }
        #endregion
        #region 获取测试用
        /// <summary>
        /// Builds a fixed sample ticket from literal values only. It takes no parameters and reads
        /// no ParamInfo field, so its output varies only with whatever PrinterRowUtils derives from
        /// the line width.
        /// </summary>
        public static byte[] GetTicketTest() {
            List<byte[]> rr = new List<byte[]>();
            rr.Add(b_init);//初始化
            // Header row built from an embedded resource image together with a ticket number and a
            // title.
            rr.Add(PrinterRowUtils.GetHeadRow(Properties.Resources.PRINT_TAGE_XCX, "#0101", "样板厨房"));
            rr.Add(b_left);//左边打印
            rr.Add(b_blod_close);//字体正常
            rr.Add(b_nextLine);


            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            // Left/right line at size (1,2): order source on the left, order time on the right.
            rr.Add(PrinterRowUtils.GetLRText("美团 #0010", "下单时间:05月11日 12时33分"));
            rr.Add(b_nextLine);
            // Sample one-dimensional code with a caption, followed by row spacing 120 for the item
            // rows.
            rr.Add(PrinterRowUtils.GetCode1D("  及时送达", "17051100910107"));
            rr.Add(PrinterCmdUtils.setRowSplit(120));
            // Item rows: name, quantity and unit price. The long set-meal name on the third line
            // exercises wrapping in GetSellsText.
            rr.Add(PrinterRowUtils.GetSellsText("水煮肉片+雪花蛋酒+荷包蛋", 1, Convert.ToDecimal(29.5)));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetSellsText("水煮肉片", 1, Convert.ToDecimal(29.5)));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetSellsText("（套餐A）水煮肉片+蒜香鸡翅+蛋挞+正宗川味辣子鸡+雪花蛋酒+荷包蛋", 1, Convert.ToDecimal(29.5)));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetSellsText("水煮肉片+荷包蛋", 2, Convert.ToDecimal(29.5)));
            rr.Add(b_nextLine);

            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 1));
            rr.Add(PrinterCmdUtils.setRowSplit(60));
            // Price breakdown lines at normal size with tighter row spacing of 60.
            rr.Add(PrinterRowUtils.GetLRText("商品总价", "55.00"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLRText("餐盒费", "2.00"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLRText("配送费", "4.00"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLRText("红包优惠", "5.00"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.fontSizeSetBig(1, 2));
            // The total line goes back to size (1,2) so that it stands out from the breakdown.
            rr.Add(PrinterRowUtils.GetLRText("合计", "23.50"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetLineRow());
            rr.Add(PrinterCmdUtils.setRowSplit(120));
            rr.Add(PrinterRowUtils.GetText("王(先生) (13000000000)"));
            rr.Add(b_nextLine);
            rr.Add(PrinterRowUtils.GetText("示例省示例市示例区示例路1号，示例公寓1号楼"));
            rr.Add(b_nextLine);



            rr.Add(PrinterRowUtils.GetLineRow());
            string serviceText = "极致服务从不是说说而已\r\n扫描左方二维码，添加示例店\r\n外卖公众号\r\n客服一对一解决您的疑惑\r\n另外这里有10W粉丝等着你\r\n一起来玩吧~";

            rr.Add(b_nextLine);
            // Partial cut ends the sample ticket. The merged bytes are returned like those of
            // every other builder.
            rr.Add(PrinterCmdUtils.feedPaperCutPartial());

            byte[][] bb = rr.ToArray();
            return PrinterCmdUtils.byteMerger(bb);   //字节流拼接
        }
        #endregion
    }

}
