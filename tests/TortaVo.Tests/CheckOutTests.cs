using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.OBRILIO;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;
using static TortaVo.Tests.OrderSeed;

namespace TortaVo.Tests
{
    /// <summary>Checkout of one bill (CheckOutA) and of a table (CheckOutS).</summary>
    public class CheckOutTests
    {
        public CheckOutTests()
        {
            TestDb.Create();
        }

        /// <summary>The menu and bill of A01; the kitchen does not print here (checkout reprints its tickets).</summary>
        private static void Arrange(int isSettle = 0, decimal baseConsume = 0, decimal service = 0)
        {
            Menu(baseConsume, service);
            Exec("UPDATE TBPlace SET Print0='不打印' WHERE PlaceID='02'");
            OpenBill(isSettle);
        }

        private static string Text(Form form, string control)
        {
            return Field<Control>(form, control).Text;
        }

        [Fact]
        public void CashSettlementGivesChangeAndRefusesAShortPayment()
        {
            Arrange();
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Assert.Equal("78.0", Text(form, "txtPriceY"));
                Set(form, "txtPriceF", "50");
                Click(form, "btnOK_Click");
                Assert.Equal("付款金额不足，不能结帐！", dialogs.Last);
                Assert.Equal("0", Scalar("SELECT IsSettle FROM TBCheckIn"));

                Set(form, "txtPriceF", "100");
                Assert.Equal("22.0", Text(form, "txtPriceL"));
                Click(form, "btnOK_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal("2|5|78.0|78.0", Scalar("SELECT IsSettle||'|'||SettleType||'|'||ROUND(SumShould,1)||'|'||ROUND(ReceivedCash,1) FROM TBCheckIn"));
            Assert.Equal("78.0", Scalar("SELECT ROUND(Amount,1)||'' FROM TBTableList WHERE TableID='A01'"));
        }

        [Fact]
        public void SettlementBeforeTheFirstShiftStartGoesToTheLastShift()
        {
            Arrange();
            Exec("INSERT INTO TBOrderList (OrderID,OrderName0,StartTime,EndTime) VALUES (1,'晚班','2358','2359'),(2,'夜班','2359','2358')");
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Set(form, "txtPriceF", "100");
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
            }
            // From 23:58 to 23:59 the first shift has begun.
            Assert.Equal(DateTime.Now.ToString("HHmm") == "2358" ? "2|1" : "2|2", Scalar("SELECT IsSettle||'|'||EndOrderID FROM TBCheckIn"));
        }

        [Fact]
        public void DiscountPlanAndRoundingDownLowerTheAmountDue()
        {
            Arrange();
            Exec("INSERT INTO TBDiscountType (DiscountID,DiscountName0,DiscountFlag,UseYn) VALUES (1,'八五折',0,0)");
            Exec("INSERT INTO TBDiscountRange (DiscountID,ClassID,DiscountValue) VALUES (1,3,0.85)");
            ParamInfo.ISROUNDING = "2";
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Field<ComboBox>(form, "cmbDisCount").SelectedIndex = 1;
                // 78 × 15% = 11.7 off; 66.3 is rounded down to 66
                Assert.Equal("11.7", Text(form, "txtSale"));
                Assert.Equal("66.0", Text(form, "txtPriceY"));
                Set(form, "txtPriceF", "70");
                Assert.Equal("4.0", Text(form, "txtPriceL"));
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
            }
            Assert.Equal("1|11.7|0.3|66.0|78.0", Scalar("SELECT DisCountType||'|'||ROUND(CardDisCount,1)||'|'||ROUND(DJDisCount,1)||'|'||ROUND(ReceivedCash,1)||'|'||ROUND(SumShould,1) FROM TBCheckIn"));
            Assert.Equal("23.8,18.7", Scalar("SELECT GROUP_CONCAT(ROUND(SPrice,1)) FROM (SELECT SPrice FROM TBConsumList ORDER BY OrderNo)"));
        }

        [Fact]
        public void CreditCompanyTakesTheBillOnAccount()
        {
            Arrange();
            Exec("INSERT INTO TBCreditCompany (CompanyID,CompanyName0,QueryID,Tel,Contact0,MaxMoney,CreditAmount,Amount) VALUES ('C01','宏达公司','HDGS','5550199','王经理',1000,100,100)");
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Field<CheckBox>(form, "chkGua").Checked = true;
                Set(form, "txtCompanyGZ", "HDGS");
                form.GetType().GetMethod("txtCompanyGZ_KeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(form, new object[] { form, new KeyEventArgs(Keys.Enter) });
                Assert.Equal("宏达公司", Text(form, "txtCompanyGZ"));
                Assert.Equal("78.0", Text(form, "txtZFGZ"));
                Click(form, "btnOKGZ_Click");
                Assert.Equal("0.0", Text(form, "txtPriceL"));
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
            }
            Assert.Equal("C01|78.0|0.0", Scalar("SELECT CompanyID||'|'||ROUND(ReceivedCredit,1)||'|'||ROUND(ReceivedCash,1) FROM TBCheckIn"));
            Assert.Equal("C01|78.0|78.0|178.0", Scalar("SELECT CompanyID||'|'||ROUND(Amount,1)||'|'||ROUND(CreditAmount,1)||'|'||ROUND(BalanceAmount,1) FROM TBCreditList WHERE InputID='" + Bill + "'"));
            Assert.Equal("178.0|178.0", Scalar("SELECT ROUND(Amount,1)||'|'||ROUND(CreditAmount,1) FROM TBCreditCompany"));
        }

        [Theory]
        [InlineData(typeof(CheckOutA))]
        [InlineData(typeof(CheckOutAT))]
        public void WeChatPayStaysShutInTheFreeEdition(Type form)
        {
            Arrange();
            ParamInfo.LOGIN_GUBUM = 0;
            using (Form checkout = Open((Form)Activator.CreateInstance(form, Bill)))
            {
                Dialogs dialogs = Run(checkout, "btnWx_Click");
                Assert.Equal(new[] { "因未申请【好餐饮】网络认证，不能使用此功能！" }, dialogs.Texts);
                Assert.False(Field<Panel>(checkout, "pnlWX").Visible);
            }
        }

        [Theory]
        [InlineData(typeof(CheckOutS))]
        [InlineData(typeof(CheckOutST))]
        public void TableCheckoutChargesServiceOnTheMinimumConsumption(Type checkout)
        {
            Arrange(0, 200, 0.1m);
            Exec("UPDATE TBTableList SET TableState=2,InputID=@ID,Amount=78 WHERE TableID='A01'", "@ID", Bill);
            // the front desk prints the receipt
            Exec("UPDATE TBPlace SET Print0=@Print0,Print_tp=1 WHERE PlaceID='01'", "@Print0", "127.0.0.1");
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs())
            using (Form form = Open((Form)Activator.CreateInstance(checkout, "A01")))
            {
                Assert.Empty(dialogs.Texts);
                Assert.Equal("78.0", Text(form, "txtPrice"));
                Assert.Equal("200.0", Text(form, "txtMin"));
                Assert.Equal("20.0", Text(form, "txtService"));
                // the minimum consumption and its service charge are due
                Assert.Equal("220.0", Text(form, "txtPriceY"));
                Set(form, "txtPriceF", "300");
                Assert.Equal("80.0", Text(form, "txtPriceL"));
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
                // one receipt (PRINTPAGE0 is 1)
                byte[] receipt = Assert.Single(printer.Jobs());
                Assert.True(Bytes.Contains(receipt, "账单号：" + Bill));
            }
            Assert.Equal("1|0|220.0|220.0|20.0|200.0", Scalar("SELECT IsSettle||'|'||SettleType||'|'||ROUND(SumShould,1)||'|'||ROUND(ReceivedCash,1)||'|'||ROUND(Service,1)||'|'||ROUND(BaseConsume,1) FROM TBCheckIn"));
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM TBConsumList"));
            Assert.Equal("宫保鸡丁,鱼香肉丝", Scalar("SELECT GROUP_CONCAT(MenuName) FROM (SELECT MenuName FROM TBEndConsumList ORDER BY OrderNo)"));
            Assert.Equal("1|0.0", Scalar("SELECT TableState||'|'||Amount FROM TBTableList WHERE TableID='A01'"));
        }

        [Theory]
        [InlineData(typeof(CheckOutS))]
        [InlineData(typeof(CheckOutST))]
        public void GroupCheckoutSettlesTheBillsLinkedToEveryTable(Type checkout)
        {
            Arrange();
            Exec("INSERT INTO TBTableList (TableID,TableName0,TableType) VALUES ('A02','A02',1)");
            Exec("UPDATE TBTableList SET TableState=2,InputID=@ID,Amount=78 WHERE TableID='A01'", "@ID", Bill);
            Exec("UPDATE TBTableList SET TableState=2,InputID='202401010002',Amount=0 WHERE TableID='A02'");
            Exec("INSERT INTO TBCheckIn (InputID,TableID,GuestCount,StrTime,StrUserID,IsSettle) VALUES ('202401010002','A02',2,'2024-01-01 12:00:00','0001',0)");
            Exec("UPDATE TBCheckIn SET GroupID='G1'");
            // a bill linked to each table of the group
            Exec("INSERT INTO TBCheckIn (InputID,TableID,IsSettle,InputIDP) VALUES ('202401010003','',0,@ID),('202401010004','',0,'202401010002')", "@ID", Bill);
            using (Dialogs dialogs = new Dialogs())
            using (Form form = Open((Form)Activator.CreateInstance(checkout, "A01")))
            {
                Set(form, "txtPriceF", "100");
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
            }
            Assert.Equal("1,1", Scalar("SELECT GROUP_CONCAT(IsSettle) FROM (SELECT IsSettle FROM TBCheckIn WHERE InputIDP<>'' ORDER BY InputID)"));
        }

        [Theory]
        [InlineData(typeof(CheckOutS))]
        [InlineData(typeof(CheckOutST))]
        public void DefaultDiscountPlanOffTodayLeavesTheBillTotalDue(Type checkout)
        {
            Arrange();
            Exec("UPDATE TBTableList SET TableState=2,InputID=@ID,Amount=78 WHERE TableID='A01'", "@ID", Bill);
            // a weekday plan with no day ticked
            Exec("INSERT INTO TBDiscountType (DiscountID,DiscountName0,DiscountFlag,IsDefault,UseYn) VALUES (1,'周末八五折',1,1,0)");
            Exec("INSERT INTO TBDiscountRange (DiscountID,ClassID,DiscountValue) VALUES (1,3,0.85)");
            using (Dialogs dialogs = new Dialogs())
            using (Form form = Open((Form)Activator.CreateInstance(checkout, "A01")))
            {
                Assert.Equal("0.0", Text(form, "txtSale"));
                Assert.Equal("78.0", Text(form, "txtPriceY"));
            }
        }
    }

    /// <summary>The member stored-value card tender asks the cloud for the card.</summary>
    public class CheckOutCardTests : IClassFixture<CloudFixture>
    {
        private readonly CloudFixture cloud;

        public CheckOutCardTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            cloud.Server.Store.Members.Clear();
            TestDb.Create();
            Menu();
            OpenBill(0);
        }

        [Fact]
        public void MemberCardRefusesAWrongPassword()
        {
            cloud.Member("10000009", "C009", "13900000009", "123456", "500");
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Field<CheckBox>(form, "chkCard").Checked = true;
                Set(form, "txtCardCC", "C009");
                Set(form, "txtPWCC", "111111");
                Click(form, "btnCC_Click");
                Assert.Equal("会员存储卡密码不正确！", dialogs.Last);
                Assert.Equal("", Field<Label>(form, "txtNameCC").Text);
                Click(form, "btnOKCC_Click");
                Assert.Equal("请正确设定会员卡信息！", dialogs.Last);
                Assert.Equal("0.0", Field<Label>(form, "txtCard").Text);
            }
        }

        [Fact]
        public void MemberCardPaymentRecordsTheBalanceAfterTheSale()
        {
            cloud.Member("10000009", "C009", "13900000009", "123456", "500");
            DataRow type = cloud.Server.Store.Types.NewRow();
            type["Shop"] = ParamInfo.VPN_ID;
            type["TypeID"] = "1";
            type["Name"] = "储值卡";
            type["IsDeposit"] = "1";
            cloud.Server.Store.Types.Rows.Add(type);
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Field<CheckBox>(form, "chkCard").Checked = true;
                Set(form, "txtCardCC", "C009");
                Set(form, "txtPWCC", "123456");
                Click(form, "btnCC_Click");
                Field<RadioButton>(form, "rdoCC").Checked = true;
                Set(form, "txtZFCC", "50");
                Click(form, "btnOKCC_Click");
                Set(form, "txtPriceF", "28");
                Click(form, "btnOK_Click");
                Assert.Empty(dialogs.Texts);
            }
            Assert.Equal("50.0|450.0", Scalar("SELECT ROUND(AmountMoney,1)||'|'||ROUND(AmountBalance,1) FROM TBCardBusiness"));
        }

        [Fact]
        public void MemberDiscountOnTopOfTheDiscountPlanShowsOnTheLines()
        {
            Exec("INSERT INTO TBDiscountType (DiscountID,DiscountName0,DiscountFlag,UseYn) VALUES (1,'八五折',0,0),(2,'会员九折',0,0)");
            Exec("INSERT INTO TBDiscountRange (DiscountID,ClassID,DiscountValue) VALUES (1,3,0.85),(2,3,0.9)");
            Exec("INSERT INTO TBMenberType (MenberTypeID,IsDiscount) VALUES ('3',2)");
            Exec("INSERT INTO TBMenberInfo (MenberID,CardID,MenberTypeID) VALUES ('10000010','C010','3')");
            using (Dialogs dialogs = new Dialogs())
            using (CheckOutA form = Open(new CheckOutA(Bill)))
            {
                Field<ComboBox>(form, "cmbDisCount").SelectedIndex = 1;
                Set(form, "txtDisCount", "C010");
                Click(form, "btnFind_Click");
                Assert.Empty(dialogs.Texts);
                // 15% and 10% of 78 off, and the lines add up to what is left
                Assert.Equal("19.5", Field<Control>(form, "txtSale").Text);
                decimal lines = 0;
                foreach (DataGridViewRow row in Field<DataGridView>(form, "gvConsum").Rows)
                {
                    lines += Convert.ToDecimal(row.Cells["Price"].Value);
                }
                Assert.Equal(58.5m, lines);
            }
        }
    }
}
