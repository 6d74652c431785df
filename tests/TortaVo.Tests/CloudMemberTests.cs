using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.IXVELIN.Menbers;
using VendorCloud;
using Xunit;
using static TortaVo.Tests.BackOfficeTests;

namespace TortaVo.Tests
{
    /// <summary>
    /// Runs the cloud stand-in on the ports the program's settings name (APP_PORT, and port 80 of HTTPS + MSW_IP).
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        /// <summary>
        /// Tests read and change Store directly to set up the cloud's data and to check what the
        /// program wrote to it.
        /// </summary>
        public readonly CloudServer Server = new CloudServer(null);

        /// <summary>
        /// As a class fixture it starts once per test class and is stopped by Dispose after the
        /// last test.
        /// </summary>
        public CloudFixture()
        {
            Server.Start(Convert.ToInt32(ParamInfo.APP_PORT), 80);
        }

        /// <summary>
        /// The returned row is the one in the store, so a test can check later cloud updates
        /// through it. Point starts at 10, and the name is the one expected on printed slips.
        /// </summary>
        public DataRow Member(string id, string card, string phone, string password, string amount)
        {
            DataRow m = Server.Store.Members.NewRow();
            m["Shop"] = ParamInfo.VPN_ID;
            m["MenberID"] = id;
            m["MenberName0"] = m["MenberName1"] = "张三";
            m["CardID"] = card;
            m["phone"] = phone;
            m["PassWord"] = password;
            m["MenberTypeID"] = "1";
            m["Point"] = "10";
            m["Amount"] = amount;
            m["IsUse"] = "0";
            m["EndDate"] = "00000000";
            m["InDate"] = "2024-01-01 10:00:00";
            Server.Store.Members.Rows.Add(m);
            return m;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    public class CloudMemberTests : IClassFixture<CloudFixture>
    {
        private readonly CloudFixture cloud;

        public CloudMemberTests(CloudFixture cloud)
        {
            this.cloud = cloud;
            cloud.Server.Store.Members.Clear();
            TestDb.Create();
            ParamInfo.PING_YN = "1";
        }

        /// <summary>
        /// The form is shown before searching. The caller owns it and disposes it.
        /// </summary>
        private static PassWordM FindMember(string key)
        {
            PassWordM form = new PassWordM();
            form.Show();
            Field<TextBox>(form, "txtSeache").Text = key;
            Click(form, "btnSeach_Click");
            return form;
        }

        [Fact]
        public void PassWordMChangesThePasswordAfterCheckingTheOldOne()
        {
            DataRow m = cloud.Member("10000001", "C001", "13900000001", "123456", "0");
            using (Dialogs dialogs = new Dialogs())
            using (PassWordM form = FindMember("13900000001"))
            {
                Field<TextBox>(form, "txtOldPW").Text = "111111";
                Field<TextBox>(form, "txtNewPW").Text = "abc";
                Field<TextBox>(form, "txtNewPW1").Text = "abc";
                Click(form, "btnSave1_Click");
                Assert.Equal("会员原密码不正确！", dialogs.Last);
                // A wrong old password leaves the stored password unchanged.
                Assert.Equal("123456", m["PassWord"]);

                Field<TextBox>(form, "txtOldPW").Text = "123456";
                Click(form, "btnSave1_Click");
                Assert.Equal("会员密码修改成功！", dialogs.Last);
            }
            // The new password "abc" is stored upper-cased.
            Assert.Equal("ABC", m["PassWord"]);
        }

        [Fact]
        public void PassWordMResetsThePassword()
        {
            DataRow m = cloud.Member("10000002", "C002", "13900000002", "654321", "0");
            // Answers Yes to the confirmation before the reset.
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
            using (PassWordM form = FindMember("C002"))
            {
                Click(form, "btnSave2_Click");
                Assert.Equal("会员密码恢复成功！", dialogs.Last);
            }
            // A reset sets the password to "000000".
            Assert.Equal("000000", m["PassWord"]);
        }

        [Fact]
        public void MemberInfoUDownloadsTheMemberIntoTheLocalTable()
        {
            DataRow m = cloud.Member("10000003", "C003", "13900000003", "123456", "50");
            using (Dialogs dialogs = new Dialogs())
            using (MemberInfoU form = new MemberInfoU())
            {
                form.Show();
                Field<RadioButton>(form, "rdoDown").Checked = true;
                Field<TextBox>(form, "txtId").Text = "C003";
                Click(form, "btnAdd_Click");
                Assert.Equal("会员信息同步服务器成功！", dialogs.Last);
                Assert.Equal("50", SqlHelper.ExecuteScalar("select Amount from TBMenberInfo where MenberID='10000003'").ToString());

                // A second download replaces the local row with the cloud's new figures.
                m["Amount"] = "80";
                Click(form, "btnAdd_Click");
                Assert.Equal("80", SqlHelper.ExecuteScalar("select Amount from TBMenberInfo where MenberID='10000003'").ToString());

                // A card the cloud does not know is refused.
                Field<TextBox>(form, "txtId").Text = "C999";
                Click(form, "btnAdd_Click");
                Assert.Equal("输入的会员编号不正确！", dialogs.Last);
            }
        }

        [Fact]
        public void CardMoneyMDepositPrintsASlipAndWithdrawalNeedsThePassword()
        {
            DataRow m = cloud.Member("10000004", "C004", "13900000004", "123456", "100");
            SqlHelper.ExecuteNonQuery("UPDATE TBPlace SET Print0=@Print0,Print_tp=1,Paper_tp=0 WHERE PlaceID='01'", new GPParameter("@Print0", "127.0.0.1"));
            ParamInfo.SHOP_NM = "我的餐厅";
            using (NetPrinter printer = new NetPrinter())
            using (Dialogs dialogs = new Dialogs())
            using (CardMoneyM form = Open(new CardMoneyM()))
            {
                Set(form, "txtSeache", "C004");
                Click(form, "btnSeach_Click");
                Set(form, "txtMoney1", "100");
                // On a deposit txtPW carries the bonus amount: 100 + 100 deposited + 20 bonus =
                // 220.
                Set(form, "txtPW", "20");
                Click(form, "btnCange_Click");
                Assert.Equal("会员存款成功！", dialogs.Last);
                Assert.Equal("220", m["Amount"].ToString());
                // The first print job is the deposit slip.
                byte[] slip = printer.Jobs()[0];
                foreach (string line in new string[] { "会员存款凭证", "张三(C004)", "存款金额：100.0元", "赠送金额：20.0元", "发生总额：120.0元", "会员余额：220.0元", "商户名称：我的餐厅" })
                {
                    Assert.True(Bytes.Contains(slip, line), line);
                }

                // rdo2 switches to withdrawal, and txtPW is then checked as the password.
                Field<RadioButton>(form, "rdo2").Checked = true;
                Set(form, "txtMoney1", "50");
                Set(form, "txtPW", "111111");
                Click(form, "btnCange_Click");
                Assert.Equal("会员密码不正确！", dialogs.Last);
                Set(form, "txtPW", "123456");
                Click(form, "btnCange_Click");
                Assert.Equal("会员取款成功！", dialogs.Last);
                // 220 − 50 = 170.
                Assert.Equal("170", m["Amount"].ToString());
            }
        }

        [Fact]
        public void MenberTypeSSavesANamedTypeToTheCloud()
        {
            // Types is shared by the class, so it is emptied to make the single match below exact.
            cloud.Server.Store.Types.Clear();
            using (Dialogs dialogs = new Dialogs())
            using (MenberTypeS form = Open(new MenberTypeS("")))
            {
                // Saving without a name is refused.
                Click(form, "btnSave_Click");
                Assert.Equal("请输入会员类型名称！", dialogs.Last);
                Set(form, "txtName0", "金卡");
                Set(form, "txtPoint", "0.1");
                Click(form, "btnSave_Click");
                Assert.Equal("会员类型信息保存成功！", dialogs.Last);
            }
            Assert.Single(cloud.Server.Store.Types.Select("Name='金卡'"));
        }

        [Fact]
        public void GetPointMGrantsPointsAndExchangesAGiftWithinItsLimit()
        {
            DataRow m = cloud.Member("10000005", "C005", "13900000005", "123456", "0");
            // The gift costs 30 points and at most 1 can be given in one exchange.
            SqlHelper.ExecuteNonQuery("insert into TBGetPoint (GoodsID,GoodsName0,MinusPoint,MaxNum) values (1,'水杯',30,1)");
            using (Dialogs dialogs = new Dialogs())
            using (GetPointM form = Open(new GetPointM()))
            {
                Set(form, "txtID", "C005");
                Click(form, "btnFind_Click");
                Set(form, "txtPoint", "50");
                Click(form, "btnAddPoint_Click");
                Assert.Equal("积分赠送成功！", dialogs.Last);
                // 10 + 50 = 60.
                Assert.Equal("60", m["Point"].ToString());

                Click(form, "btnAdd_Click");
                // A second cup would exceed MaxNum 1 and is refused.
                Click(form, "btnAdd_Click");
                Assert.Equal("赠送物品数量不能大于最大赠送数量！", dialogs.Last);
                Click(form, "btnSave_Click");
                Assert.Equal("兑分物品赠送成功！", dialogs.Last);
                // Only the one cup is exchanged: 60 − 30 = 30.
                Assert.Equal("30", m["Point"].ToString());
            }
        }

        [Fact]
        public void MenberInfoSSavesAMemberWithANameToTheCloud()
        {
            ParamInfo.LOGIN_GUBUM = 1;
            using (Dialogs dialogs = new Dialogs())
            using (MenberInfoS form = Open(new MenberInfoS("")))
            {
                // Saving without a Chinese name is refused.
                Click(form, "btnSave_Click");
                Assert.Equal("请输入中文会员名称！", dialogs.Last);
                Set(form, "txtName0", "李四");
                Set(form, "txtphone", "13900000006");
                Set(form, "txtCardID", "C006");
                Click(form, "btnSave_Click");
                Assert.Equal("会员信息保存成功！", dialogs.Last);
            }
            Assert.Single(cloud.Server.Store.Members.Select("CardID='C006' AND MenberName0='李四'"));
        }
    }
}
