using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Buttons;
using TortaVo.IXVELIN.BaseInfo;
using TortaVo.OBRILIO;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;
using static TortaVo.Tests.Counter;

namespace TortaVo.Tests
{
    /// <summary>
    /// The counter window (MainC) as the program runs it: Program's database, the staff login, then its own handlers.
    /// </summary>
    public class CounterTests
    {
        private static readonly byte[] Drawer = { 27, 112, 0, 60, 255 };

        public CounterTests()
        {
            TestDb.Create();
        }

        [Fact]
        public void CodeWithEnterAddsTheItem()
        {
            Menu("1001", "可乐", 5);
            Menu("2001", "雪碧", 6);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    // Codes leave off the trailing spec digit of MenuID.
                    Code(form, "100");
                    Code(form, "200");
                    Code(form, "200");
                    Assert.Equal(3, Cart(form).Rows.Count);
                    Assert.Equal("可乐", Cart(form).Rows[0]["MenuName"]);
                    Assert.Equal("17.0", Due(form));
                    Assert.Equal(3, Field<ListView>(form, "gvConsum").Items.Count);
                    // The bill grid starts below the top band's buttons.
                    ListView grid = Field<ListView>(form, "gvConsum");
                    Assert.True(form.PointToClient(grid.PointToScreen(System.Drawing.Point.Empty)).Y >= Field<Control>(form, "btn12").Bottom);

                    Code(form, "900");
                    Assert.Equal("条码有误，商品不存在！", dialogs.Last);
                    Assert.Equal(3, Cart(form).Rows.Count);

                    // a whole MenuID is found too: it is listed, and the next Enter adds it
                    Code(form, "1001");
                    Assert.True(Field<DataGridView>(form, "gvList").Visible);
                    Code(form, "1001");
                    Assert.Equal(4, Cart(form).Rows.Count);
                    Assert.Equal("可乐", Cart(form).Rows[3]["MenuName"]);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void WeighedLabelAddsWeightAndPrice()
        {
            Menu("2000011", "猪肉", 20);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    // "9", the scale code 200001, the total 018.00, the weight 01.500 and a check digit.
                    Code(form, "920000101800015003");
                    Assert.Empty(dialogs.Texts);
                    DataRow row = Cart(form).Rows[0];
                    Assert.Equal(1.5m, row["Counts"]);
                    Assert.Equal(18.0m, row["Price"]);
                    Assert.Equal(12.0m, row["SPrice"]);
                    Assert.Equal("18.0", Due(form));
                    // the cart's 数量 and 金额 columns
                    ListViewItem line = Field<ListView>(form, "gvConsum").Items[0];
                    Assert.Equal("1.5", line.SubItems[3].Text);
                    Assert.Equal("18.0", line.SubItems[4].Text);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void ChangeNumChangesTheQuantity()
        {
            Menu("1001", "可乐", 5);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                modals.On<ChangeNum>(f =>
                {
                    Set(f, "txtNum", "3");
                    Click(f, "btnOK_Click");
                });
                MainC form = Start(modals);
                try
                {
                    Code(form, "100");
                    Key(form, Keys.Right);
                    Assert.Equal(1, modals.Count<ChangeNum>());
                    Assert.Equal(3m, Cart(form).Rows[0]["Counts"]);
                    Assert.Equal("3.0", Field<ListView>(form, "gvConsum").Items[0].SubItems[3].Text);
                    Assert.Equal("15.0", Due(form));
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Theory]
        [InlineData("1", 1)]
        [InlineData("0", 0)]
        public void SpaceChecksOutInCash(string qianxiang, int drawers)
        {
            Menu("1001", "可乐", 5, isStock: 1, stock: 10);
            Menu("2001", "薯片", 8);
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0='front' WHERE PlaceID='01'");
            Spool spool = new Spool();
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    ParamInfo.QIANXIANG = qianxiang;
                    Code(form, "100");
                    // a paid amount begun with "." counts as nothing paid yet
                    Field<TextBox>(form, "txtZhifu").Text = ".";
                    Assert.Equal("-5.0", Field<Label>(form, "lbZhaoling").Text);
                    Code(form, "100");
                    Field<TextBox>(form, "txtZhifu").Text = "";
                    Code(form, "200");
                    Key(form, Keys.Space);
                    Assert.Equal("下单成功！", dialogs.Last);
                    Assert.Equal(0, Cart(form).Rows.Count);
                }
                finally
                {
                    Stop(form);
                }
            }
            Assert.Equal("1|0|3|4|18.0|0001", Scalar("SELECT COUNT(*)||'|'||TableID||'|'||CheckInFlag||'|'||SettleType||'|'||ReceivedCash||'|'||EndUserID FROM TBCheckIn WHERE IsSettle=1"));
            Assert.Equal("3", Scalar("SELECT COUNT(*) FROM TBEndConsumList"));
            Assert.Equal("8", Scalar("SELECT Stock FROM TBMenuList WHERE MenuID='1001'"));
            List<byte[]> receipts = spool.Documents("front");
            Assert.Single(receipts);
            Assert.True(Bytes.Contains(receipts[0], "可乐"));
            Assert.True(Bytes.Contains(receipts[0], "18.0"));
            Assert.Equal(drawers, spool.Documents("default").FindAll(d => Bytes.IndexOf(d, Drawer) > -1).Count);
        }

        [Fact]
        public void HoldAndRecallOrders()
        {
            Menu("1001", "可乐", 5);
            Menu("2001", "雪碧", 6);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    Button btnGD = Field<Button>(form, "btnGD");
                    Code(form, "100");
                    Key(form, Keys.F11);
                    Assert.Equal(0, Cart(form).Rows.Count);
                    Code(form, "200");
                    Key(form, Keys.F11);
                    Assert.Equal("挂单(F11)-2", btnGD.Text);

                    Key(form, Keys.F12);
                    Assert.Equal("可乐", Cart(form).Rows[0]["MenuName"]);
                    Assert.Equal("5.0", Due(form));

                    // Paying a recalled order drops its held copy.
                    Key(form, Keys.Space);
                    Assert.Equal("挂单(F11)-1", btnGD.Text);
                    Key(form, Keys.F12);
                    Assert.Equal("雪碧", Cart(form).Rows[0]["MenuName"]);
                }
                finally
                {
                    Stop(form);
                }
            }
            Assert.Equal("5", Scalar("SELECT SumShould FROM TBCheckIn"));
        }

        /// <summary>Discount plan 1, 九折: class 5 pays 0.9.</summary>
        private static void TenPercentOffClassFive()
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBDiscountType (DiscountID,DiscountName0,DiscountName1,DiscountFlag,IsDefault,UseYn) VALUES (1,'九折','九折',0,0,0)");
            SqlHelper.ExecuteNonQuery("INSERT INTO TBDiscountRange (DiscountID,ClassID,DiscountValue) VALUES (1,5,0.9)");
        }

        [Theory]
        [InlineData("0", "22.5")]
        [InlineData("1", "23.0")]
        [InlineData("2", "22.0")]
        [InlineData("3", "22.0")]
        public void DiscountPlanChangesTheTotalWithRounding(string rounding, string due)
        {
            Menu("1001", "牛排", 25, classID: 5, isDiscount: 1);
            TenPercentOffClassFive();
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    ParamInfo.ISROUNDING = rounding;
                    Code(form, "100");
                    Assert.Equal("25.0", Due(form));
                    Field<GpComboBox>(form, "cmbDisCount").SelectedIndex = 1;
                    Assert.Equal(due, Due(form));
                    Assert.Equal((25 - Convert.ToDecimal(due)).ToString("0.0"), Field<Label>(form, "lbYouhui").Text);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void WeighedLineIsDiscountedOnceWhenTheCartChanges()
        {
            Menu("2000011", "猪肉", 20, isDiscount: 1);
            Menu("1001", "可乐", 5, classID: 6);
            TenPercentOffClassFive();
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    Field<GpComboBox>(form, "cmbDisCount").SelectedIndex = 1;
                    Code(form, "920000101800015003");
                    Assert.Equal(16.2m, Cart(form).Rows[0]["Price"]);
                    Code(form, "100");
                    Code(form, "100");
                    Assert.Equal(16.2m, Cart(form).Rows[0]["Price"]);
                    Assert.Equal("26.2", Due(form));
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Theory]
        [InlineData("btn3")]
        [InlineData("btn9")]
        public void FreeEditionBlocksTakeawayAndShiftHandover(string button)
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                modals.Answer<Register>(DialogResult.Cancel);
                modals.Answer<TakeAway>(DialogResult.Cancel);
                modals.Answer<EndWork>(DialogResult.Cancel);
                MainC form = Start(modals);
                try
                {
                    Call(form, "btnLeft_Click", Field<GPButton>(form, button), EventArgs.Empty);
                    Assert.Equal("免费版无法使用此功能！", dialogs.Last);
                    Assert.Equal(1, modals.Count<Register>());
                    Assert.Equal(0, modals.Count<TakeAway>() + modals.Count<EndWork>());
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void ShiftHandoverPrintsTheSlipAndAsksForTheLoginAgain()
        {
            Menu("1001", "可乐", 5);
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0='front' WHERE PlaceID='01'");
            Spool spool = new Spool();
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                modals.On<EndWork>(f => Click(f, "btnOK_Click"));
                MainC form = Start(modals);
                try
                {
                    Code(form, "100");
                    Key(form, Keys.Space);
                    ParamInfo.LOGIN_GUBUM = 1;
                    Call(form, "btnLeft_Click", Field<GPButton>(form, "btn9"), EventArgs.Empty);
                    Assert.Equal(1, modals.Count<EndWork>());
                    Assert.Equal(2, modals.Count<Login>());
                }
                finally
                {
                    Stop(form);
                }
            }
            List<byte[]> slips = spool.Documents("front").FindAll(d => Bytes.Contains(d, "交  款  证"));
            Assert.Single(slips);
            Assert.True(Bytes.Contains(slips[0], "现    金：5.0"));
            Assert.True(Bytes.Contains(slips[0], "可乐"));
        }

        [Theory]
        [InlineData("0001", true)]
        [InlineData("0002", false)]
        public void MenuButtonOpensItsFormFromTheExe(string user, bool allowed)
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBUserInfo (UserID,UserName0,UserName1,PassWord,UseYN) VALUES ('0002','收银员','收银员','',0)");
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                modals.Answer<AreaM>(DialogResult.Cancel);
                MainC form = Start(modals, login: f => LogIn(f, user, ""));
                try
                {
                    Call(form, "btnTopMenu_Click", Field<GPButton>(form, "btnT06"), EventArgs.Empty);
                    GPButton area = null;
                    foreach (Control c in Field<Panel>(form, "pnlSysMenu").Controls)
                    {
                        if (c.Text == "房台区域")
                            area = (GPButton)c;
                    }
                    Assert.Equal("TortaVo.IXVELIN.BaseInfo.AreaM", area.Tag);
                    Assert.Equal(allowed, area.Enabled);

                    if (allowed)
                    {
                        Call(form, "ShowSubForm", area, EventArgs.Empty);
                        Assert.Empty(dialogs.Texts);
                        Assert.Equal("房台区域", modals.Seen.Find(f => f is AreaM).Text);
                    }
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Theory]
        [InlineData("", "", "请输入用户编号！")]
        [InlineData("0001", "9", "用户编号或密码不正确！")]
        public void WrongLoginIsRefused(string user, string password, string message)
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, login: f =>
                {
                    LogIn(f, user, password);
                    LogIn(f, "0001", "");
                });
                try
                {
                    Assert.Equal(message, dialogs.Texts[0]);
                    Assert.Equal("管理员", Field<Label>(form, "lbUser2").Text);
                }
                finally
                {
                    Stop(form);
                }
            }
        }
        [Fact]
        public void TakeawayOrderIsSettledAndTheCallerIsKnownAgain()
        {
            Menu("1001", "可乐", 5, isStock: 1, stock: 10);
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0='front' WHERE PlaceID='01'");
            Spool spool = new Spool();
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals);
                try
                {
                    ParamInfo.LOGIN_GUBUM = 1;
                    Call(form, "btnLeft_Click", Field<GPButton>(form, "btn3"), EventArgs.Empty);
                    TakeAway order = (TakeAway)Application.OpenForms["TakeAway"];
                    Set(order, "txtTel", "13900001111");
                    Set(order, "txtAdds", "人民路1号");
                    Set(order, "txtID", "100");
                    Set(order, "txtNum", "2");
                    Click(order, "btnAdd_Click");
                    Click(order, "btnOK_Click");
                    Assert.Equal("下单成功！", dialogs.Last);
                    Assert.True(order.IsDisposed);

                    // The caller-ID box hands the next call's number to the window.
                    form.GetCID("13900001111", "", "1");
                    TakeAway again = (TakeAway)Application.OpenForms["TakeAway"];
                    Assert.Equal("人民路1号", Field<TextBox>(again, "txtAdds").Text);
                    Assert.Equal("老顾客：订餐1次，累计10.0元", Field<Label>(again, "lbInfo").Text);
                    again.Close();
                }
                finally
                {
                    Stop(form);
                }
            }
            Assert.Equal("外卖|10.0|1|4", Scalar("SELECT TableID||'|'||ReceivedCash||'|'||IsSettle||'|'||SettleType FROM TBCheckIn"));
            Assert.Equal("8", Scalar("SELECT Stock FROM TBMenuList WHERE MenuID='1001'"));
            Assert.Equal("电话：13900001111|人民路1号|8", Scalar("SELECT Tel||'|'||Adds||'|'||States FROM TBWaimaiList"));
            List<byte[]> receipts = spool.Documents("front");
            Assert.Single(receipts);
            Assert.True(Bytes.Contains(receipts[0], "人民路1号"));
        }

        [Fact]
        public void QueryListsTheDaysBillsAndPrintsTheSummary()
        {
            Menu("1001", "可乐", 5);
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0='front' WHERE PlaceID='01'");
            Spool spool = new Spool();
            string total = null;
            int bills = 0;
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                modals.On<ConsumListS>(f =>
                {
                    total = Field<Label>(f, "lbTotal").Text;
                    bills = Field<DataGridView>(f, "gvCheckIn").Rows.Count;
                    Click(f, "btnPrint_Click");
                    f.DialogResult = DialogResult.Cancel;
                });
                MainC form = Start(modals);
                try
                {
                    Code(form, "100");
                    Key(form, Keys.Space);
                    Code(form, "100");
                    Code(form, "100");
                    Key(form, Keys.Space);
                    Call(form, "btnLeft_Click", Field<GPButton>(form, "btn6"), EventArgs.Empty);
                }
                finally
                {
                    Stop(form);
                }
            }
            Assert.Equal(2, bills);
            Assert.StartsWith("账单数：2   消费总额：15.0   现金：15.0", total);
            Assert.Single(spool.Documents("front").FindAll(d => Bytes.Contains(d, "结帐单查询") && Bytes.Contains(d, "实收现金：15.0元")));
        }
    }
}
