using System;
using System.Data;
using System.Windows.Forms;
using DRAMEVAN_Library.Enmu;
using DRAMEVAN_Library.Protocol;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Buttons;
using TortaVo.OBRILIO;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;
using static TortaVo.Tests.Counter;

namespace TortaVo.Tests
{
    /// <summary>
    /// The counter window (MainC) with the cloud stand-in: the start's cloud login, member card payment, pushed orders.
    /// </summary>
    public class CounterCloudTests : IClassFixture<CloudFixture>
    {
        private readonly CloudFixture cloud;

        /// <summary>
        /// xUnit builds a new instance for every test but shares one CloudFixture across the class,
        /// so members and card types a test adds would otherwise leak into the next one.
        /// </summary>
        public CounterCloudTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            cloud.Server.Store.Members.Clear();
            cloud.Server.Store.Types.Clear();
            // Each test starts on a freshly created database.
            TestDb.Create();
        }

        [Theory]
        [InlineData(true, 2, "免费注册")]
        [InlineData(false, 1, "升级版本")]
        public void StartEndsAsTheFreeEdition(bool online, int logins, string link)
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, online);
                try
                {
                    Assert.True(form.Visible);
                    // Both flags stay 0, which keeps the window in the free edition whether or not
                    // the cloud answered.
                    Assert.Equal(0, ParamInfo.LOGIN_GUBUM);
                    Assert.Equal(0, ParamInfo.REG_YN);
                    Assert.Equal("当前版本是免费版！", Field<Label>(form, "label5").Text);
                    Assert.Equal(link, Field<GPButton>(form, "linkLabel1").Text);
                    // The cloud login answers after MainC_Load, and its reply asks for the staff login again.
                    Assert.Equal(logins, modals.Count<Login>());
                    Assert.Empty(dialogs.Texts);
                }
                finally
                {
                    Stop(form);
                }
            }
        }

        [Fact]
        public void MemberCardPaysThroughTheCloud()
        {
            // The card C001 starts with a balance of 100 and the password 123456.
            DataRow member = cloud.Member("10000001", "C001", "13900000001", "123456", "100");
            // The card type marks deposit cards for this shop; without it the card could not be
            // looked up as stored value.
            DataRow type = cloud.Server.Store.Types.NewRow();
            type["Shop"] = ParamInfo.VPN_ID;
            type["TypeID"] = "1";
            type["Name"] = "储值卡";
            type["IsDeposit"] = "1";
            cloud.Server.Store.Types.Rows.Add(type);
            Menu("1001", "可乐", 5);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, true);
                try
                {
                    // Two scans of code 100 at 5 each make a bill of 10.
                    Code(form, "100");
                    Code(form, "100");
                    Key(form, Keys.F8);
                    Assert.True(Field<Panel>(form, "pnlCC").Visible);
                    // the card panel and 更多 stand above the bill grid, as the designer orders them
                    Assert.True(XStacking.Above(Field<Panel>(form, "pnlCC"), Field<Panel>(form, "panel2")));
                    Assert.True(XStacking.Above(Field<Control>(form, "btn12"), Field<Panel>(form, "panel2")));
                    Field<TextBox>(form, "txtCardCC").Text = "C001";
                    Field<TextBox>(form, "txtPWCC").Text = "111111";
                    // A wrong password is refused before any balance is shown.
                    Call(form, "btnCC_Click", form, EventArgs.Empty);
                    Assert.Equal("会员卡密码不正确！", dialogs.Last);

                    Field<TextBox>(form, "txtPWCC").Text = "123456";
                    Call(form, "btnCC_Click", form, EventArgs.Empty);
                    // The panel shows the card's balance before payment, not the bill.
                    Assert.Equal("100.0", Field<Label>(form, "txtMoneyCC").Text);
                    Field<CheckBox>(form, "rdoCC").Checked = true;
                    Call(form, "btnOKCC_Click", form, EventArgs.Empty);
                    Assert.Equal("下单成功！", dialogs.Last);
                }
                finally
                {
                    Stop(form);
                }
            }
            // The cloud balance goes down by the bill: 100 - 10 = 90.
            Assert.Equal(90m, Convert.ToDecimal(member["Amount"]));
            // The check-in records the card amount together with the member and card IDs.
            Assert.Equal("10.0|10000001|C001", Scalar("SELECT ReceivedCard||'|'||MenberID||'|'||CardID FROM TBCheckIn"));
        }

        [Fact]
        public void AlipayPaymentIsRecordedAsAlipay()
        {
            Menu("1001", "可乐", 5);
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, true);
                try
                {
                    // Login level 2 and the QR code flag both have to be set before F6, or the
                    // scan payment is not offered.
                    ParamInfo.LOGIN_GUBUM = 2;
                    ParamInfo.JIEZHANG_QRCODE = "1";
                    Code(form, "100");
                    Key(form, Keys.F6);
                    // The payment arrives as a pushed message, so the test waits on the database
                    // rather than on the call.
                    cloud.Server.Push(new DRAMEVAN_Library.Protocol.Message { from = "server", MessageType = MessageType.WeixinPay, Content = "2A0001" });
                    Pump(() => Scalar("SELECT COUNT(*) FROM TBEndConsumList") == "1");
                    Assert.Equal("下单成功！", dialogs.Last);
                }
                finally
                {
                    // ParamInfo is static, so the QR flag is cleared here to keep it out of later
                    // tests.
                    ParamInfo.JIEZHANG_QRCODE = "";
                    Stop(form);
                }
            }
            // SettleType 7 is written to both the check-in and its consumption lines, and the cash
            // field holds the 5.0 bill.
            Assert.Equal("7|5.0|7", Scalar("SELECT C.SettleType||'|'||ROUND(C.ReceivedCash,1)||'|'||E.SettleType FROM TBCheckIn C JOIN TBEndConsumList E ON E.InputID=C.InputID"));
        }

        [Fact]
        public void PushedScanOrderReachesWaimaiList()
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, true);
                try
                {
                    // The fields are split on '≌'; the tenth and eleventh become Tel and Adds.
                    cloud.Server.Push(new Presence { from = "server", type = type.guke, id = "W001", Status = "W001≌张三≌20.0≌立即送达≌在线支付≌少辣≌1≌张三≌扫码≌13800000000≌人民路1号" });
                    Form list = null;
                    // The push is handled asynchronously; the takeaway list appearing is the sign
                    // that the order was taken in.
                    Pump(() => (list = Application.OpenForms["WaimaiList"]) != null && list.Visible);
                    Assert.NotNull(list);
                    // Close goes through Invoke so it runs on the thread that owns the list's
                    // handle.
                    list.Invoke(new MethodInvoker(list.Close));
                }
                finally
                {
                    Stop(form);
                }
            }
            // A newly pushed order is stored with States 0.
            Assert.Equal("13800000000|人民路1号|0", Scalar("SELECT Tel||'|'||Adds||'|'||States FROM TBWaimaiList WHERE guid='W001'"));
        }
        [Theory]
        [InlineData(type.guketuidan, "", "9")]
        [InlineData(type.jieshuan, "", "7")]
        [InlineData(type.guke_zt, "4", "4")]
        [InlineData(type.tuikuan, "退款申请", "10")]
        public void PushedOrderChangesAreRecorded(type change, string status, string states)
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, true);
                try
                {
                    cloud.Server.Push(new Presence { from = "server", type = type.guke, id = "W003", Status = "W003≌李四≌12.0≌立即送达≌在线支付≌≌1≌李四≌扫码≌13800000003≌解放路2号" });
                    Form list = null;
                    // The order has to be recorded before its change arrives, or the change finds
                    // no row to update.
                    Pump(() => (list = Application.OpenForms["WaimaiList"]) != null && list.Visible);
                    cloud.Server.Push(new Presence { from = "server", type = change, id = "W003", Status = status });
                    Pump(() => Scalar("SELECT States FROM TBWaimaiList WHERE guid='W003'") == states);
                    list.Invoke(new MethodInvoker(list.Close));
                }
                finally
                {
                    Stop(form);
                }
            }
            Assert.Equal(states, Scalar("SELECT States FROM TBWaimaiList WHERE guid='W003'"));
        }

        [Fact]
        public void CourierIsCalledThroughTheCloudAndItsAnswerRecorded()
        {
            // An order in state 8, the state a settled takeaway is left in, is what the courier
            // button works on.
            SqlHelper.ExecuteNonQuery("INSERT INTO TBWaimaiList (guid,InputID,Tel,Adds,States,Memos,inDate,udate) VALUES ('W002','','电话：13900002222','中山路3号',8,'',@Now,@Now)",
                new GPParameter("@Now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                // Clicking OK sends the courier request; setting DialogResult then closes the
                // modal dialog.
                modals.On<Daijia>(f =>
                {
                    Click(f, "btnOK_Click");
                    f.DialogResult = DialogResult.Cancel;
                });
                MainC form = Start(modals, true);
                try
                {
                    Call(form, "btnLeft_Click", Field<GPButton>(form, "btn11"), EventArgs.Empty);
                    Assert.Equal("已呼叫跑腿，请等待跑腿接单！", dialogs.Last);
                    // Calling a courier moves the order from 8 to 1.
                    Assert.Equal("1", Scalar("SELECT States FROM TBWaimaiList WHERE guid='W002'"));

                    // The answer carries the order guid, then the value stored as openID, then the
                    // courier's phone.
                    cloud.Server.Push(new DRAMEVAN_Library.Protocol.Message { from = "server", MessageType = MessageType.Paotui, Content = "W002≌oid1≌13700000000" });
                    Pump(() => Scalar("SELECT States FROM TBWaimaiList WHERE guid='W002'") == "2");
                }
                finally
                {
                    Stop(form);
                }
            }
            // The courier's answer moves the order to 2 and stores both of the pushed values.
            Assert.Equal("2|13700000000|oid1", Scalar("SELECT States||'|'||paotuiTel||'|'||openID FROM TBWaimaiList WHERE guid='W002'"));
        }
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AdvertPictureTurnsEveryThirtyOneTicks(bool online)
        {
            using (Dialogs dialogs = new Dialogs())
            using (Modals modals = new Modals())
            {
                MainC form = Start(modals, online);
                try
                {
                    // Online the cloud's one advert is shown; offline there is none and the picture stays.
                    System.Drawing.Image shown = Field<PictureBox>(form, "ad_img").Image;
                    // 32 ticks pass the 31st, so the picture turns once.
                    for (int i = 0; i < 32; i++)
                    {
                        Call(form, "timer1_Tick", form, EventArgs.Empty);
                    }
                    // With one advert or none, the turn leaves the same Image object in place.
                    Assert.Same(shown, Field<PictureBox>(form, "ad_img").Image);
                    Assert.Empty(dialogs.Texts);
                }
                finally
                {
                    Stop(form);
                }
            }
        }
    }
}
