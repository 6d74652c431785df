using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.IXVELIN.Menbers;
using Xunit;

namespace TortaVo.Tests
{
    public class PrintingTests
    {
        /// <summary>
        /// Every network job must end with this sequence.
        /// </summary>
        private static readonly byte[] Cut = { 29, 86, 66, 0 };

        public PrintingTests()
        {
            // xUnit builds a new instance for each test, so every test starts on a freshly created
            // database.
            TestDb.Create();
        }

        /// <summary>A department (TBPlace) and its printer, as PlaceS saves them.</summary>
        private static void AddPlace(string id, string print0, int print_tp, int paper_tp, int print_cnt)
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBPlace (PlaceID,PlaceName0,PlaceName1,IsFront,IsStock,IsConsume,Print0,DeliveryID,OrderID,Print_tp,Paper_tp,Print_cnt) VALUES (@PlaceID,@Name,@Name,0,0,1,@Print0,'0',2,@Print_tp,@Paper_tp,@Print_cnt)",
                new GPParameter("@PlaceID", id), new GPParameter("@Name", "厨房"), new GPParameter("@Print0", print0),
                new GPParameter("@Print_tp", print_tp), new GPParameter("@Paper_tp", paper_tp), new GPParameter("@Print_cnt", print_cnt));
        }

        /// <summary>Two dishes as AddConsumA fills its kitchen table.</summary>
        private static DataTable TwoDishes(BaseForm form)
        {
            DataTable dt = form.CreatePrintTable(2);
            dt.Rows.Add("宫保鸡丁", "1.0/份", "少辣", "1");
            dt.Rows.Add("鱼香肉丝", "2.0/份", "", "2");
            return dt;
        }

        [Fact]
        public void KitchenTicketReachesTheDepartmentsNetworkPrinter()
        {
            // Print0 here matches the address passed below.
            AddPlace("02", "127.0.0.1", 1, 0, 1);
            using (NetPrinter printer = new NetPrinter())
            using (BaseForm form = new BaseForm())
            {
                form.PrintAddConsmumTag("点菜单 (A01)", "即起", "", "127.0.0.1", TwoDishes(form), "202401010001");

                List<byte[]> jobs = printer.Jobs();
                Assert.Single(jobs);
                Assert.True(Bytes.Contains(jobs[0], "点菜单 (A01)"));
                Assert.True(Bytes.Contains(jobs[0], "宫保鸡丁"));
                Assert.True(Bytes.Contains(jobs[0], "(少辣)"));
                Assert.True(Bytes.Contains(jobs[0], "鱼香肉丝"));
                // Compares the first match of Cut with the last four bytes, so the job holds
                // exactly one Cut and nothing follows it.
                Assert.Equal(jobs[0].Length - Cut.Length, Bytes.IndexOf(jobs[0], Cut));
            }
        }

        [Theory]
        [InlineData("0", 32)]
        [InlineData("1", 48)]
        public void DishLineFillsThePaperWidth(string paper_tp, int width)
        {
            using (NetPrinter printer = new NetPrinter())
            using (BaseForm form = new BaseForm())
            {
                form.PrintAddConsmumTagByPage("传菜单 (A01)", "", "", "127.0.0.1", "1", paper_tp, "1", TwoDishes(form), "");

                byte[] job = printer.Jobs()[0];
                int start = Bytes.IndexOf(job, Bytes.Gbk.GetBytes("宫保鸡丁"));
                // The dish line ends at the first line feed after the dish name.
                int end = Array.IndexOf(job, (byte)10, start);
                // "宫保鸡丁" is 8 bytes in GBK and "1.0/份" is 6, so 14 bytes of text. On 32-wide paper
                // that leaves 18 spaces, on 48-wide paper 34.
                Assert.Equal("宫保鸡丁" + new string(' ', width - 14) + "1.0/份", Bytes.Gbk.GetString(job, start, end - start));
            }
        }

        [Fact]
        public void NotPrintingSendsNothing()
        {
            // The spool is created before printing so that it records every document sent.
            Spool spool = new Spool();
            using (NetPrinter printer = new NetPrinter())
            using (BaseForm form = new BaseForm())
            {
                form.PrintAddConsmumTagByPage("传菜单 (A01)", "", "", "不打印", "0", "0", "1", TwoDishes(form), "");
                form.PrintMessageTag("服务铃打印(A01)", "内容：加水", "不打印", "0", "0", "1");
                // the front desk ("01") is seeded as 不打印
                form.PrintMemberMoney("会员存款凭证", new string[] { "张三(C001)" });
                form.PrintCheckOutTag(form.CreatePrintTable(1), new string[] { "账单号：1", "餐台号：A01" });

                Assert.Empty(printer.Jobs());
                Assert.Equal(0, spool.Count());
            }
        }

        [Theory]
        [InlineData("1", "127.0.0.1")]
        [InlineData("0", "厨房打印机")]
        public void EachCopyIsOneJob(string print_tp, string print0)
        {
            Spool spool = new Spool();
            using (NetPrinter printer = new NetPrinter())
            using (BaseForm form = new BaseForm())
            {
                form.PrintMessageTag("点菜机点菜失败(A01)", "原因：餐桌信息有误！", print0, print_tp, "0", "3");

                // Print_tp "1" sends to the network address, and "0" sends to the Windows printer
                // of that name. Each copy must be its own job in either path.
                List<byte[]> jobs = print_tp == "1" ? printer.Jobs() : spool.Documents(print0);
                Assert.Equal(3, jobs.Count);
                Assert.All(jobs, job => Assert.True(Bytes.Contains(job, "原因：餐桌信息有误！")));
            }
        }

        [Fact]
        public void CounterReceiptMergesDishesAndPrintsAtTheFrontDesk()
        {
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0=@Print0,Print_tp=1,Paper_tp=1 WHERE PlaceID='01'", new GPParameter("@Print0", "127.0.0.1"));
            // ParamInfo is static and outlives a test, so each test sets the values it relies on.
            ParamInfo.ISDIRECTLY = "0";
            ParamInfo.PRINTNUMTYPE = "1";
            // the consumption rows as MainC hands them on
            DataTable consum = new DataTable();
            foreach (string column in new string[] { "MenuName", "SPrice", "Counts", "Price", "BuyFlag" })
            {
                consum.Columns.Add(column);
            }
            consum.Rows.Add("宫保鸡丁", "28", "1", "28", "1");
            consum.Rows.Add("宫保鸡丁", "28", "1", "28", "1");
            consum.Rows.Add("米饭", "2", "1", "2", "3");
            using (NetPrinter printer = new NetPrinter())
            using (BaseForm form = new BaseForm())
            {
                // 58.0 minus the 2 discount gives 56.0 received.
                form.PrintCheckOutTagB(consum, "202401010007", "0", "58.0", 2m, "56.0", 0, false, "0", "56.0", "", "");

                List<byte[]> jobs = printer.Jobs();
                Assert.Single(jobs);
                // The two identical 宫保鸡丁 rows must merge into one line, "28×2" with a total of
                // 56.0. BuyFlag "3" shows as "(赠)".
                foreach (string line in new string[] { "账单号：202401010007", "取餐号：0007", "28×2", "56.0", "米饭(赠)", "优惠金额：2.0", "实收金额：56.0", "支付方式：现金" })
                {
                    Assert.True(Bytes.Contains(jobs[0], line), line);
                }
            }
        }

        [Fact]
        public void CashDrawerCommandReachesTheSpoolerByteForByte()
        {
            Spool spool = new Spool();
            // Each char in the string must arrive as one byte of the same value. Chars 0 and 255
            // would not survive a multibyte or GBK encoding.
            RawPrinterHelper.SendStringToPrinter("收银机", "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255);

            Assert.Equal(new byte[] { 27, 112, 0, 60, 255 }, spool.Documents("收银机")[0]);
        }

        [Theory]
        [InlineData("PrintAddConsmumTagBy30_20", 118, 78)]
        [InlineData("PrintAddConsmumTagBy40_20", 157, 78)]
        [InlineData("PrintAddConsmumTagBy40_30", 157, 118)]
        [InlineData("PrintAddConsmumTagBy50_30", 204, 118)]
        [InlineData("PrintAddConsmumTagBy50_40", 204, 157)]
        [InlineData("PrintAddConsmumTagBy60_40", 236, 157)]
        public void LabelDrawsThroughItsPrintPageHandler(string handler, int width, int height)
        {
            // This flag is static, so it is set here and not inherited from another test.
            ParamInfo.PRINT_QRCODE = "0";
            using (BaseForm form = new BaseForm())
            using (Bitmap label = new Bitmap(width, height))
            {
                // set as PrintTag sets them for each row before PrintDocument.Print
                PrinterHelper.menu_row = TwoDishes(form).Rows[0];
                PrinterHelper.t1 = "点菜单 (A01)";
                PrinterHelper.t2 = "即起";
                PrinterHelper.memo = "";
                Graphics g = Graphics.FromImage(label);
                g.Clear(Color.White);
                PageSettings page = new PageSettings();
                // Margin bounds start 5 pixels down, while page bounds cover the whole bitmap.
                PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(0, 5, width, height), new Rectangle(0, 0, width, height), page);
                // Binds by name to a static PrinterHelper method. This throws if no method with
                // that name matches the handler signature.
                PrintPageEventHandler draw = (PrintPageEventHandler)Delegate.CreateDelegate(typeof(PrintPageEventHandler), typeof(PrinterHelper), handler);

                draw(null, e);

                Assert.False(e.HasMorePages);
                int dark = 0;
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        dark += label.GetPixel(x, y).GetBrightness() < 0.5 ? 1 : 0;
                    }
                }
                // More than 50 pixels darker than mid-brightness shows the handler actually drew.
                Assert.True(dark > 50);
            }
        }
    }
}
