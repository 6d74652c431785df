using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.IXVELIN.BaseInfo;
using TortaVo.IXVELIN.Kaoqin;
using TortaVo.IXVELIN.Menbers;
using TortaVo.IXVELIN.Systems;
using Xunit;

namespace TortaVo.Tests
{
    public class BackOfficeTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so the test database is
        /// created again before each one.
        /// </summary>
        public BackOfficeTests()
        {
            TestDb.Create();
        }

        /// <summary>Calls a form's private event handler as the designer's wiring would.</summary>
        internal static void Click(Form form, string handler)
        {
            // The form itself is passed as the sender, and the EventArgs carry no data, so a
            // handler that reads either sees the same thing on every call.
            Member(form, t => t.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        internal static T Field<T>(Form form, string name)
        {
            // The cast throws if the named field holds another type, so the caller's T must match
            // the declared field or one of its bases.
            return (T)Member(form, t => t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).GetValue(form);
        }

        /// <summary>A form's own member, or its base form's (private members are not inherited by reflection).</summary>
        private static TMember Member<TMember>(Form form, Func<Type, TMember> find) where TMember : class
        {
            // The search starts at the runtime type so that a field or handler redeclared there
            // wins over one of the same name in a base form.
            Type type = form.GetType();
            // A name declared nowhere in the chain is not caught here; the walk runs past object,
            // and the lookup on a null type throws.
            while (find(type) == null)
            {
                type = type.BaseType;
            }
            return find(type);
        }

        internal static void Set(Form form, string control, string text)
        {
            Field<Control>(form, control).Text = text;
        }

        internal static string Scalar(string sql)
        {
            // Convert.ToString turns a null result into an empty string, so the assertions compare
            // text only.
            return Convert.ToString(SqlHelper.ExecuteScalar(sql));
        }

        /// <summary>Shows the form, as the program does, so its Load has run before a test fills it.</summary>
        internal static T Open<T>(T form) where T : Form
        {
            form.Show();
            return form;
        }

        /// <summary>Shows the form, runs the handler and returns the message boxes it raised.</summary>
        internal static Dialogs Run(Form form, string handler, DialogResult answer = DialogResult.OK)
        {
            // The delete handlers ask for confirmation first; those tests pass Yes as the answer
            // and then expect the rows to be gone.
            Dialogs dialogs = new Dialogs(answer);
            if (!form.Visible)
            {
            }
            Click(form, handler);
            // The boxes are read through Last after disposal, so the returned object must keep
            // what it recorded.
            dialogs.Dispose();
            return dialogs;
        }

        [Fact]
        public void PasswordChangeNeedsMatchingEntries()
        {
            ParamInfo.USER_ID = "0001";
            using (Dialogs dialogs = new Dialogs())
            using (frmPassword form = Open(new frmPassword()))
            {
                Field<TextBox>(form, "txtPW1").Text = "123";
                Field<TextBox>(form, "txtPW2").Text = "124";
                Click(form, "btnOK_Click");
                // The first click has mismatched entries, so the row must keep its old password
                // until the second click.
                Assert.Equal("新密码和确认密码不一致！", dialogs.Last);

                Field<TextBox>(form, "txtPW2").Text = "123";
                Click(form, "btnOK_Click");
                Assert.Equal("密码修改成功！", dialogs.Last);
            }
            // This is checked after the form is disposed, so it shows the stored value rather than
            // anything the form still holds.
            Assert.Equal("123", SqlHelper.ExecuteScalar("select PassWord from TBUserInfo where UserID='0001'").ToString());
        }
    
        [Fact]
        public void AreaDeleteAndSave()
        {
            SqlHelper.ExecuteNonQuery("insert into TBTableArea (AreaID,AreaName0,OrderID) values (5,'大厅',1)");
            using (AreaM form = Open(new AreaM()))
            {
                // The delete runs on the area the form loaded from the row inserted just above.
                Assert.Equal("房台区域信息删除成功！", Run(form, "btnDel_Click", DialogResult.Yes).Last);
            }
            Assert.Equal("0", Scalar("select count(*) from TBTableArea"));

            using (AreaS form = Open(new AreaS("")))
            {
                Assert.Equal("请输入房台区域名称！", Run(form, "btnSave_Click").Last);
                Set(form, "txtName0", "包间");
                Run(form, "btnSave_Click");
            }
            Assert.Equal("包间", Scalar("select AreaName0 from TBTableArea"));
        }

        [Fact]
        public void ClientSaveNeedsIp()
        {
            SqlHelper.ExecuteNonQuery("insert into TBTableList (TableID,TableName0) values ('A01','A01')");
            using (ClientS form = Open(new ClientS("")))
            {
                Assert.Equal("请输入终端IP地址！", Run(form, "btnSave_Click").Last);
                Set(form, "txtIp", "127.0.0.1");
                Run(form, "btnSave_Click");
            }
            Assert.Equal("127.0.0.1", Scalar("select IP from TBClientList where TableID='A01'"));
        }

        [Fact]
        public void RawSaveTakesPinyinInitialsAndDeleteRemovesSpec()
        {
            ParamInfo.LOGIN_GUBUM = 2;
            SqlHelper.ExecuteNonQuery("insert into TBUnit (UnitID,UnitName0,UseYn) values (1,'斤',0)");
            using (RawS form = Open(new RawS("")))
            {
                Set(form, "txtID", "3001");
                Set(form, "txtName0", "牛肉");
                Set(form, "txtCPrice", "30");
                // The save works only because the edition is set to 2; the theory below shows
                // editions 0 and 1 keep the button disabled.
                Assert.Equal("原材料信息新建成功！", Run(form, "btnSave_Click").Last);
            }
            // QueryID comes from the pinyin initials of 牛肉 (niu rou gives NR), ClassID 3 marks raw
            // materials, and UnitID 1 is the only unit inserted.
            Assert.Equal("NR|3|1", Scalar("select QueryID||'|'||ClassID||'|'||UnitID from TBMenuList where MenuID='3001'"));
            Assert.Equal("30", Scalar("select CPrice from TBMenuSpeck where MenuID='3001' and SpeckID=1"));

            using (RawM form = Open(new RawM()))
            {
                Run(form, "btnDel_Click", DialogResult.Yes);
            }
            // The delete has to clear the spec row as well as the menu row, so both counts must
            // add up to 0.
            Assert.Equal("0", Scalar("select (select count(*) from TBMenuList)+(select count(*) from TBMenuSpeck)"));
        }

        [Fact]
        public void ConsumablesSaveAsClassOneAndDelete()
        {
            ParamInfo.LOGIN_GUBUM = 2;
            SqlHelper.ExecuteNonQuery("insert into TBUnit (UnitID,UnitName0,UseYn) values (1,'包',0)");
            using (ConsumablesS form = Open(new ConsumablesS("")))
            {
                Set(form, "txtID", "1001");
                Set(form, "txtName0", "餐巾纸");
                Assert.Equal("消耗品信息新建成功！", Run(form, "btnSave_Click").Last);
            }
            // Consumables share TBMenuList with raw materials and are told apart only by ClassID
            // 1.
            Assert.Equal("1", Scalar("select ClassID from TBMenuList where MenuID='1001'"));
            using (ConsumablesM form = Open(new ConsumablesM()))
            {
                Run(form, "btnDel_Click", DialogResult.Yes);
            }
            Assert.Equal("0", Scalar("select count(*) from TBMenuList"));
        }

        [Theory]
        [InlineData(0, "免费版无法使用此功能！")]
        [InlineData(1, "专业版无法使用此功能！")]
        public void RawSaveStaysShutBelowNetworkEdition(int edition, string message)
        {
            ParamInfo.LOGIN_GUBUM = edition;
            using (RawS form = Open(new RawS("")))
            {
                Assert.False(Field<Control>(form, "btnSave").Enabled);
                Assert.Equal(message, Field<Control>(form, "sysmsg").Text);
            }
        }

        [Fact]
        public void DeliverySaveChecksFieldsAndDuplicates()
        {
            ParamInfo.LOGIN_GUBUM = 1;
            using (DeliveryS form = Open(new DeliveryS("")))
            {
                Assert.Equal("请输入传菜部代码！", Run(form, "btnSave_Click").Last);
                Set(form, "txtID", "01");
                Assert.Equal("请输入传菜部中文名称！", Run(form, "btnSave_Click").Last);
                Set(form, "txtName0", "传菜一");
                Run(form, "btnSave_Click");
            }
            // No printer was chosen, so the saved Prints text is 不打印.
            Assert.Equal("传菜一|不打印", Scalar("select Name0||'|'||Prints from TBDelivery where DeliveryID='01'"));
            using (DeliveryS form = Open(new DeliveryS("")))
            {
                Set(form, "txtID", "01");
                Set(form, "txtName0", "传菜二");
                Assert.Equal("此编号已经使用，请设定其它编号！", Run(form, "btnSave_Click").Last);
            }
        }

        [Fact]
        public void PlaceSaveChecksFields()
        {
            using (PlaceS form = Open(new PlaceS("")))
            {
                // The message shows the department code must be exactly 2 digits, so "02" is used
                // rather than "2".
                Assert.Equal("请输入部门代码(只能输入2位的数字)！", Run(form, "btnSave_Click").Last);
                Set(form, "txtID", "02");
                Set(form, "txtName0", "厨房");
                Run(form, "btnSave_Click");
            }
            Assert.Equal("厨房", Scalar("select PlaceName0 from TBPlace where PlaceID='02'"));
        }

        [Fact]
        public void TableTypeSave()
        {
            using (TableTypeS form = Open(new TableTypeS("")))
            {
                Assert.Equal("请输入中文房台类型名称！", Run(form, "btnSave_Click").Last);
                Set(form, "txtName0", "大桌");
                Set(form, "txtBaseConsume", "200");
                Run(form, "btnSave_Click");
            }
            // BaseConsume comes back as 200.0, so it is stored as a real number and not as the
            // text typed.
            Assert.Equal("大桌|200.0", Scalar("select TypeName0||'|'||BaseConsume from TBTableType"));
        }

        [Fact]
        public void ShiftSaveNeedsEndAfterStartAndAFreeStart()
        {
            ParamInfo.LOGIN_GUBUM = 2;
            using (OrderS form = Open(new OrderS("")))
            {
                Set(form, "txtName0", "午市");
                Field<DateTimePicker>(form, "dtpStrTime").Value = DateTime.Today.AddHours(14);
                Field<DateTimePicker>(form, "dtpEndTime").Value = DateTime.Today.AddHours(11);
                Assert.Equal("上班时间不能大于下班时间！", Run(form, "btnSave_Click").Last);
                Field<DateTimePicker>(form, "dtpStrTime").Value = DateTime.Today.AddHours(10);
                Field<DateTimePicker>(form, "dtpEndTime").Value = DateTime.Today.AddHours(14);
                Run(form, "btnSave_Click");
            }
            // Times are kept as HHmm text: 10:00 to 14:00 becomes 1000|1400.
            Assert.Equal("1000|1400", Scalar("select StartTime||'|'||EndTime from TBOrderList"));
            using (OrderS form = Open(new OrderS("")))
            {
                Set(form, "txtName0", "早市");
                Field<DateTimePicker>(form, "dtpStrTime").Value = DateTime.Today.AddHours(10);
                Field<DateTimePicker>(form, "dtpEndTime").Value = DateTime.Today.AddHours(12);
                // Only the start time has to be unused; 10:00 clashes even though this shift ends
                // at 12:00.
                Assert.Equal("当前设定的开始时间已经使用！", Run(form, "btnSave_Click").Last);
            }
        }

        private static void AddMember(string id, string card, decimal amount, string type)
        {
            // Every member gets password 123 and 10 points; the withdrawal and transfer tests rely
            // on that password.
            SqlHelper.ExecuteNonQuery("insert into TBMenberInfo (MenberID,CardID,MenberName0,PassWord,Amount,Point,MenberTypeID) values (@id,@card,@id,'123',@amount,10,@type)",
                new GPParameter("@id", id), new GPParameter("@card", card), new GPParameter("@amount", amount), new GPParameter("@type", type));
        }

        [Fact]
        public void CardChangeWritesFlagEightAndRefusesAUsedCard()
        {
            SqlHelper.ExecuteNonQuery("insert into TBMenberType (MenberTypeID,IsDeposit) values ('1',1)");
            AddMember("M1", "C1", 100, "1");
            AddMember("M2", "C2", 0, "1");
            using (CardChangeS form = Open(new CardChangeS("M1", "")))
            {
                Set(form, "txtCardID1", "C2");
                // C2 already belongs to M2, so the change is refused before anything is written.
                Assert.Equal("系统中已经存在当前的会员卡号，请输入其它卡号！", Run(form, "btnSave_Click").Last);
                Set(form, "txtCardID1", "C9");
                Assert.Equal("会员换卡成功！", Run(form, "btnSave_Click").Last);
            }
            Assert.Equal("C9", Scalar("select CardID from TBMenberInfo where MenberID='M1'"));
            // Flag 8 marks a card change; the record keeps both the old and the new number and the
            // balance of 100, which the change leaves as it was.
            Assert.Equal("8|C1|C9|100.0", Scalar("select Flag||'|'||CardID||'|'||NewCardID||'|'||AmountBalance from TBCardBusiness where MenberID='M1'"));
        }

        [Fact]
        public void CardMoneyDepositAndWithdrawal()
        {
            AddMember("M1", "C1", 100, "1");
            using (CardMoneyS form = Open(new CardMoneyS("M1")))
            {
                Set(form, "txtAmount", "50");
                Set(form, "txtService", "5");
                Assert.Equal("存取款业务操作成功！", Run(form, "btnSave_Click").Last);
            }
            // A deposit of 50 plus a service amount of 5 on a balance of 100 gives 155.
            Assert.Equal("155", Scalar("select Amount from TBMenberInfo where MenberID='M1'"));
            using (CardMoneyS form = Open(new CardMoneyS("M1")))
            {
                Field<ComboBox>(form, "ddlFlag").SelectedIndex = 1;
                Set(form, "txtAmount", "60");
                Set(form, "txtPassWord", "999");
                Assert.Equal("会员卡密码不正确，请重新输入！", Run(form, "btnSave_Click").Last);
                Set(form, "txtPassWord", "123");
                Set(form, "txtAmount", "200");
                // 200 is more than the balance of 155, so it is refused; the password has to be
                // correct first for this check to be reached.
                Assert.Equal("因取款金额大于会员卡余额，不能进行取款！", Run(form, "btnSave_Click").Last);
                Set(form, "txtAmount", "60");
                Assert.Equal("存取款业务操作成功！", Run(form, "btnSave_Click").Last);
            }
            // Withdrawing 60 from 155 leaves 95.
            Assert.Equal("95", Scalar("select Amount from TBMenberInfo where MenberID='M1'"));
            // Flag 1 is a deposit and 2 a withdrawal, and each record holds the balance after its
            // step: 155, then 95.
            Assert.Equal("1:155.0,2:95.0,", Scalar("select group_concat(Flag||':'||AmountBalance||',','') from (select * from TBCardBusiness order by OrderID)"));
        }

        [Fact]
        public void TransferGoesOnlyToAStoredValueCard()
        {
            SqlHelper.ExecuteNonQuery("insert into TBMenberType (MenberTypeID,IsDeposit) values ('1',1),('2',0)");
            AddMember("M1", "C1", 100, "1");
            AddMember("M2", "C2", 0, "2");
            AddMember("M3", "C3", 10, "1");
            using (ChangeMoneyS form = Open(new ChangeMoneyS("M1")))
            {
                Set(form, "txtPassWord", "123");
                // The password is checked by its own button before the transfer fields are used.
                Run(form, "btnPassWord_Click");
                Set(form, "txtInCardID", "C2");
                Set(form, "txtInAmount", "30");
                // C2's member type has IsDeposit 0, so that card cannot receive a transfer.
                Assert.Equal("转入会员卡号不正确，只有存储卡才能进行转账！", Run(form, "btnSave_Click").Last);
                Set(form, "txtInCardID", "C3");
                Assert.Equal("会员卡金额转帐成功！", Run(form, "btnSave_Click").Last);
            }
            // 30 moves from M1 to M3: 100 - 30 = 70 and 10 + 30 = 40.
            Assert.Equal("70.0|40.0", Scalar("select (select Amount from TBMenberInfo where MenberID='M1')||'|'||(select Amount from TBMenberInfo where MenberID='M3')"));
            // Flag 6 is written for the card paying out and 7 for the card receiving.
            Assert.Equal("M1:6,M3:7,", Scalar("select group_concat(MenberID||':'||Flag||',','') from (select * from TBCardBusiness order by MenberID)"));
        }

        [Fact]
        public void DiscountPlanSavesItsClassRates()
        {
            SqlHelper.ExecuteNonQuery("insert into TBMenuClass (ClassID,ClassName0,OrderID) values (1,'热菜',1),(2,'酒水',2)");
            using (DiscountM form = Open(new DiscountM()))
            {
                Set(form, "txtName0", "八折");
                // Only the first class's rate is set; the second keeps the default of 1.0, so it
                // is not discounted.
                Field<DataGridView>(form, "gvRange").Rows[0].Cells["DiscountValue"].Value = 0.8m;
                Field<CheckBox>(form, "chkDefault").Checked = true;
                Assert.Equal("打折方案保存成功！", Run(form, "btnSave_Click").Last);
            }
            Assert.Equal("八折|1|0", Scalar("select DiscountName0||'|'||IsDefault||'|'||UseYn from TBDiscountType"));
            Assert.Equal("1:0.8,2:1.0,", Scalar("select group_concat(ClassID||':'||DiscountValue||',','') from (select * from TBDiscountRange order by ClassID)"));
        }

        [Fact]
        public void PointGiftSaveRefusesAUsedNumber()
        {
            using (GetPointS form = Open(new GetPointS()))
            {
                Set(form, "txtGoodsID", "1");
                Set(form, "txtGoodsName", "水杯");
                Set(form, "txtMinusPoint", "100");
                Assert.Equal("积分兑换礼品新建成功！", Run(form, "btnSave_Click").Last);
            }
            using (GetPointS form = Open(new GetPointS()))
            {
                Set(form, "txtGoodsID", "1");
                Set(form, "txtGoodsName", "雨伞");
                Set(form, "txtMinusPoint", "50");
                Assert.Equal("此编号已经使用，请设定其它编号！", Run(form, "btnSave_Click").Last);
            }
            // The refused second save must leave the first gift's name and points as they were.
            Assert.Equal("水杯|100.0", Scalar("select GoodsName0||'|'||MinusPoint from TBGetPoint"));
        }
    }
}
