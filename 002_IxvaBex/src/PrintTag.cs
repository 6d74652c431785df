/*
 * Prints consumption tags and checkout tags, either as raw byte buffers sent to a network or named
 * printer, or through a GDI+ PrintDocument for label paper. PrintAddConsmumTag takes its printer
 * settings as arguments; PrintCheckOutTag reads them from the TBPlace row with PlaceID '01'. Both
 * write shared static fields on PrinterRowUtils, PrinterHelper and ZebraPrintHelper before
 * building or sending output, so those fields must be set before each call that uses them.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using TortaVo.Common.Function;
using Properties = TortaVo.Properties;

namespace IxvaBex
{
    public class PrintTag
    {
        /// <summary>
        /// The printer name "不打印" ("do not print") returns at once, and "本地打印" ("local print")
        /// becomes an empty name. Paper_tp "0" and "1" take the raw-byte path; every other value
        /// takes the PrintDocument path with one page per row. Print_cnt goes through
        /// Convert.ToInt32, so non-numeric text throws before anything is sent.
        /// </summary>
        public void PrintAddConsmumTag(string t1, string t2, string memo_, string printName_, string Print_tp, string Paper_tp, string Print_cnt, DataTable dt_, string barCode, int tp)
        {
            if (printName_.Trim() == "不打印")
                return;
            if (printName_.Trim() == "本地打印")
            {
                printName_ = "";
            }

            if (Paper_tp == "0" || Paper_tp == "1")
            {
                // LINE_BYTE_SIZE is static, so it must be set here before PrinterHelper builds the
                // buffer.
                if (Paper_tp == "0")
                {
                    PrinterRowUtils.LINE_BYTE_SIZE = 32;
                }
                else if (Paper_tp == "1")
                {
                    PrinterRowUtils.LINE_BYTE_SIZE = 48;
                }

                byte[] buffer;

                // When tp is 0 the whole table becomes one buffer; any other tp builds and sends
                // one buffer per row. So an empty table with tp not 0 sends nothing.
                if (tp == 0)
                {
                    buffer = PrinterHelper.PrintAddConsmumTagByPage(t1, t2, memo_, dt_, barCode);
                    // Print_tp "1" treats printName_ as an IP address and sends over TCP port
                    // 9100, the usual raw-printing port. Any other value sends to a printer by
                    // name.
                    if (Print_tp == "1")
                    {
                        ZebraPrintHelper.TcpIpAddress = printName_;
                        ZebraPrintHelper.TcpPort = 9100;
                        ZebraPrintHelper.SendBytesToTcpPrint(buffer, Convert.ToInt32(Print_cnt));
                    }
                    else
                    {
                        ZebraPrintHelper.SendBytesToPrinter(printName_, buffer, Convert.ToInt32(Print_cnt));
                    }
                }
                else
                {
                    for (int i = 0; i < dt_.Rows.Count; i++)
                    {
                        buffer = PrinterHelper.PrintAddConsmumTagByRow(t1, t2, memo_, dt_.Rows[i], barCode);
                        if (Print_tp == "1")
                        {
                            ZebraPrintHelper.TcpIpAddress = printName_;
                            ZebraPrintHelper.TcpPort = 9100;
                            ZebraPrintHelper.SendBytesToTcpPrint(buffer, Convert.ToInt32(Print_cnt));
                        }
                        else
                        {
                            ZebraPrintHelper.SendBytesToPrinter(printName_, buffer, Convert.ToInt32(Print_cnt));
                        }
                    }
                }
            }
            else
            {
                // PrinterHelper's PrintPage handlers take their data from its static fields. Those
                // fields are therefore set for each row before Print starts that row's page.
                for (int i = 0; i < dt_.Rows.Count; i++)
                {
                    PrinterHelper.menu_row = dt_.Rows[i];
                    PrinterHelper.t1 = t1;
                    PrinterHelper.t2 = t2;
                    PrinterHelper.memo = memo_;
                    using (var pd = new PrintDocument())
                    {
                        pd.PrinterSettings.PrinterName = printName_;
                        // Only Top and Left are set; the other margins keep the Margins default.
                        System.Drawing.Printing.Margins margins = new System.Drawing.Printing.Margins();
                        margins.Top = 5;
                        margins.Left = 0;
                        pd.DefaultPageSettings.Margins = margins;
                        if (Paper_tp == "2")
                        {
                            // PaperSize is in hundredths of an inch. For example, 118 × 78 is
                            // about 30 × 20 mm, which matches the 30_20 handler; 157 is about 40
                            // mm, 204 about 52 mm and 236 about 60 mm.
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 118, 78);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy30_20);
                        }
                        else if (Paper_tp == "3")
                        {
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 157, 78);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy40_20);
                        }
                        else if (Paper_tp == "4")
                        {
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 157, 118);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy40_30);
                        }
                        else if (Paper_tp == "5")
                        {
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 204, 118);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy50_30);
                        }
                        else if (Paper_tp == "6")
                        {
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 204, 157);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy50_40);
                        }
                        else if (Paper_tp == "7")
                        {
                            pd.DefaultPageSettings.PaperSize = new PaperSize("", 236, 157);
                            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrinterHelper.PrintAddConsmumTagBy60_40);
                        }

                        // StandardPrintController prints without the progress dialog that the
                        // default controller shows.
                        pd.PrintController = new StandardPrintController();
                        pd.DefaultPageSettings.Landscape = false;

                        pd.Print();
                    }
                }
            }
        }
        /// <summary>
        /// The printer name, paper type, print type and count come from the first TBPlace row, so
        /// an empty result throws on Rows[0]. Print_cnt is read but not used; one copy is always
        /// sent.
        /// </summary>
        public void PrintCheckOutTag(DataTable dtChk, string[] rp_)
        {
            DataTable menu = SqlHelper.ExecuteTables("SELECT * FROM TBPlace WHERE PlaceID='01'");
            string printName_ = menu.Rows[0]["Print0"].ToString();
            string Paper_tp = menu.Rows[0]["Paper_tp"].ToString();
            string Print_tp = menu.Rows[0]["Print_tp"].ToString();
            string Print_cnt = menu.Rows[0]["Print_cnt"].ToString();
            if (printName_.Trim() == "不打印")
                return;
            if (printName_.Trim() == "本地打印")
            {
                printName_ = "";
            }
            // Unlike PrintAddConsmumTag, any Paper_tp other than "0" gives 48, and this method has
            // no PrintDocument path.
            if (Paper_tp == "0")
            {
                PrinterRowUtils.LINE_BYTE_SIZE = 32;
            }
            else
            {
                PrinterRowUtils.LINE_BYTE_SIZE = 48;
            }

            Image image;
            // A JPG in the working directory replaces the built-in QR_WEIXIN resource image on the
            // tag.
            if (File.Exists("PRINT_TAGE_XCX.JPG"))
            {
                image = convertImg1("PRINT_TAGE_XCX.JPG");
            }
            else
            {
                image = Properties.Resources.QR_WEIXIN;
            }

            byte[] buffer = PrinterHelper.PrintConsumListTag(ParamInfo.SHOP_NM, rp_, dtChk, image);
            if (Print_tp == "1")
            {
                ZebraPrintHelper.TcpIpAddress = printName_;
                ZebraPrintHelper.TcpPort = 9100;
                ZebraPrintHelper.SendBytesToTcpPrint(buffer, 1);
            }
            else
            {
                ZebraPrintHelper.SendBytesToPrinter(printName_, buffer, 1);
            }
        }
        /// <summary>
        /// The FileStream stays open because GDI+ needs the source stream for as long as the Image
        /// is alive. Disposing it early can make later drawing fail.
        /// </summary>
        protected Image convertImg1(string imgPath)
        {
            FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.Read);
            Image image = Image.FromStream(fs, true);
            return image;
        }
    }
}
