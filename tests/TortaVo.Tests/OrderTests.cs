using System.Collections.Generic;
using System.Windows.Forms;
using TortaVo.OBRILIO;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;
using static TortaVo.Tests.OrderSeed;

namespace TortaVo.Tests
{
    /// <summary>AddConsumA: ordering dishes for a table, returning a dish, deleting a bill.</summary>
    public class OrderTests
    {
        public OrderTests()
        {
            TestDb.Create();
            Menu();
        }

        private static DataGridView Grid(Form form, string name)
        {
            return Field<DataGridView>(form, name);
        }

        /// <summary>Clicks a cell of the bills grid, as the cashier does.</summary>
        private static void ClickBill(AddConsumA form, string column)
        {
            DataGridView gvMain = Grid(form, "gvMain");
            gvMain.CurrentCell = gvMain.Rows[0].Cells[column];
            form.GetType().GetMethod("gvMain_CellMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { gvMain, new DataGridViewCellMouseEventArgs(gvMain.Columns[column].Index, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }

        private static void Order(AddConsumA form, string menuID, string counts)
        {
            Set(form, "txtID", menuID);
            Set(form, "txtNum", counts);
            Click(form, "btnOK_Click");
        }

        [Fact]
        public void TwoDishesAreSentToTheKitchenAsANewBill()
        {
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs())
            using (AddConsumA form = Open(new AddConsumA("A01")))
            {
                Order(form, "1001", "2");
                Order(form, "1002", "1");
                Assert.Equal("78.0", Field<Label>(form, "txtPrice").Text);
                Click(form, "btnAddConsum_Click");

                Assert.Empty(dialogs.Texts);
                List<byte[]> jobs = printer.Jobs();
                Assert.Single(jobs);
                foreach (string text in new string[] { "点菜单 (A01)", "宫保鸡丁", "2.0/份", "鱼香肉丝", "1.0/份" })
                {
                    Assert.True(Bytes.Contains(jobs[0], text), text);
                }
                // the new bill is listed, waiting for checkout
                Assert.Equal(1, Grid(form, "gvMain").Rows.Count);
            }
            string bill = Scalar("SELECT InputID FROM TBCheckIn");
            Assert.Equal(12, bill.Length);
            Assert.Equal("A01|0|78.0", Scalar("SELECT TableID||'|'||IsSettle||'|'||ConsumPrice FROM TBCheckIn"));
            // the newest dish is on top of the list and is sent first
            Assert.Equal("1002×1.0,1001×2.0", Scalar("SELECT GROUP_CONCAT(MenuID||'×'||Counts) FROM (SELECT * FROM TBConsumList WHERE InputID='" + bill + "' ORDER BY OrderNo)"));
            Assert.Equal("8.0,9.0", Scalar("SELECT GROUP_CONCAT(Stock) FROM (SELECT Stock FROM TBPlaceGoods ORDER BY MenuID)"));
        }

        [Fact]
        public void ReturningADishOfASettledBillTakesItOffTheBillAndPutsItBackInStock()
        {
            OpenBill(2);
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs())
            using (FormAnswer<AddMemoS> memo = new FormAnswer<AddMemoS>(m =>
            {
                Set(m, "txtNum", "1");
                Set(m, "txtMemo", "上错菜");
                Click(m, "btnOK_Click");
            }))
            using (AddConsumA form = Open(new AddConsumA("A01")))
            {
                ClickBill(form, "InputID");
                DataGridView gvConsum = Grid(form, "gvConsum");
                gvConsum.CurrentCell = gvConsum.Rows[0].Cells["MenuName"];
                ToolStripMenuItem item = new ToolStripMenuItem("顾客退菜");
                item.Tag = "1";
                form.GetType().GetMethod("cMenu_ItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(form, new object[] { form, new ToolStripItemClickedEventArgs(item) });

                Assert.Empty(dialogs.Texts);
                List<byte[]> jobs = printer.Jobs();
                Assert.Single(jobs);
                Assert.True(Bytes.Contains(jobs[0], "退菜单 (A01)"));
                Assert.True(Bytes.Contains(jobs[0], "宫保鸡丁<退单>"));
                Assert.True(Bytes.Contains(jobs[0], "1.0/份"));
            }
            // the line is kept as returned (12), cancelled by a return line, and one portion stays
            Assert.Equal("1:12:2.0:1.0,2:1:1.0:1.0,3:2:2.0:-1.0,4:1:1.0:1.0", Scalar("SELECT GROUP_CONCAT(OrderNo||':'||BuyFlag||':'||Counts||':'||CountFlag) FROM (SELECT * FROM TBConsumList ORDER BY OrderNo)"));
            Assert.Equal("50", Scalar("SELECT SUM(SPrice*Counts*CountFlag) FROM TBConsumList"));
            Assert.Equal("50.0|50.0|50.0", Scalar("SELECT ConsumPrice||'|'||SumShould||'|'||ReceivedCash FROM TBCheckIn"));
            Assert.Equal("50", Scalar("SELECT Amount FROM TBTableList WHERE TableID='A01'"));
            Assert.Equal("11", Scalar("SELECT Stock FROM TBPlaceGoods WHERE MenuID='1001'"));
        }

        [Fact]
        public void DeletingASettledBillArchivesItsLinesAndRestocks()
        {
            OpenBill(2);
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
            using (AddConsumA form = Open(new AddConsumA("A01")))
            {
                ClickBill(form, "DelMenu");

                Assert.Equal(new[] { "您确定要删除此单据的开单信息吗？" }, dialogs.Texts);
                Assert.Equal(0, Grid(form, "gvMain").Rows.Count);
                List<byte[]> jobs = printer.Jobs();
                Assert.Single(jobs);
                Assert.True(Bytes.Contains(jobs[0], "鱼香肉丝<退单>"));
                // the menu list shows the stock given back
                System.Data.DataTable menu = (System.Data.DataTable)Grid(form, "gvList").DataSource;
                Assert.Equal(12m, System.Convert.ToDecimal(menu.Select("MenuID0='1001'")[0]["Stock0"]));
            }
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM TBConsumList"));
            Assert.Equal("1001:宫保鸡丁:3,1002:鱼香肉丝:3", Scalar("SELECT GROUP_CONCAT(MenuID||':'||MenuName||':'||SettleType) FROM (SELECT * FROM TBEndConsumList ORDER BY OrderNo)"));
            Assert.Equal("1|3|0.0", Scalar("SELECT IsSettle||'|'||SettleType||'|'||ReceivedCash FROM TBCheckIn"));
            Assert.Equal("0", Scalar("SELECT Amount FROM TBTableList WHERE TableID='A01'"));
            Assert.Equal("12.0,11.0", Scalar("SELECT GROUP_CONCAT(Stock) FROM (SELECT Stock FROM TBPlaceGoods ORDER BY MenuID)"));
        }
    }
}
