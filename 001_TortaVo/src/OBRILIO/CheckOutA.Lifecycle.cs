using System;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 单张账单结帐：构造、加载、计价与界面事件（触摸版 CheckOutAT 的同名方法，方案选择为 cmbDisCount）
    /// </summary>
    public partial class CheckOutA : BaseForm
    {
        #region 定义参数
        // 加载中为 1：此时方案改变不重算，实付改变不写客显
        private int strFlag = 0;
        // 账单所在餐台
        private String id_ = "";
        // 应收、找零的四舍五入零头（取整前减取整后）
        private decimal sswrY = 0;
        private decimal sswrL = 0;
        // 程序自己写入挂账单位名称时为 1，此时不重新查询单位
        private int strGZ = 0;
        // 微信支付面板打开时为 1
        private int wxFlg = 0;
        // 付款码输入框上一次按键的时间
        private DateTime dtStart = DateTime.Now;
        private bool scanYn = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// inputId is the bill key that every load query filters on through txtInputID.
        /// </summary>
        public CheckOutA(String inputId)
        {
            InitializeComponent();
            txtInputID.Text = inputId;
        }
        #endregion

        #region 窗体事件
        private void CheckOutA_Activated(object sender, EventArgs e)
        {
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
        }

        /// <summary>
        /// 加载页面：账单、餐台、服务费、消费明细、打折方案、押金，计算应收与找零
        /// </summary>
        private void CheckOutA_Load(object sender, EventArgs e)
        {
            try
            {
                // While strFlag is 1, binding cmbDisCount does not trigger a recalculation, and
                // price changes are not sent to the customer display. The real calculation happens
                // once, in CheckDosCoutInfo below.
                strFlag = 1;
                // This must run first. CheckDosCoutInfo calls ToString on txtDisCount.Tag, and the
                // parsing code reads these texts, so the tags and zero texts have to be set before
                // anything is computed.
                FomartControl();
                // BaseConsume is selected as the constant 0, so txtMin is always 0.0.
                strCom = "SELECT TableID,ConsumPrice,0 BaseConsume,Service,GuestCount,Deposit FROM TBCheckIn WHERE InputID=@InputID";
                DataTable dtbInfo = SqlHelper.ExecuteTables(strCom, new GPParameter("@InputID", txtInputID.Text));
                // With no check-in row, the fields keep the zero values from FomartControl and the
                // actions are disabled.
                if (dtbInfo.Rows.Count == 0)
                {
                    btnOK.Enabled = false;
                    btnFind.Enabled = false;
                    btnPrint.Enabled = false;
                    return;
                }
                id_ = dtbInfo.Rows[0]["TableID"].ToString().Trim();
                txtTable.Text = SqlHelper.ExecuteScalar("SELECT TableName" + ParamInfo.LANGUAGE_FLAG + " FROM TBTableList WHERE TableID=@TableID", new GPParameter("@TableID", id_)).ToString();
                // Amounts are kept as one-decimal text, and later arithmetic parses that text, so
                // 12.345 is stored as "12.3".
                txtPrice.Text = Convert.ToDecimal(dtbInfo.Rows[0]["ConsumPrice"].ToString()).ToString("0.0");
                txtGuestCount.Text = dtbInfo.Rows[0]["GuestCount"].ToString().Trim();
                txtMin.Text = Convert.ToDecimal(dtbInfo.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                // 服务费 = 消费与最低消费中较大者 × 服务费率
                txtService.Text = Convert.ToDecimal(Math.Max(Convert.ToDecimal(txtPrice.Text), Convert.ToDecimal(txtMin.Text)) * Convert.ToDecimal(dtbInfo.Rows[0]["Service"].ToString())).ToString("0.0");
                // Service is max(price, minimum) × rate, so 200.0 at a rate of 0.1 gives 20.0. A
                // negative deposit is shown as 0.0.
                txtDeposit.Text = Math.Max(Convert.ToDecimal(dtbInfo.Rows[0]["Deposit"].ToString()), 0).ToString("0.0");

                //获取消费信息
                strCom = "SELECT (SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID,"
                       + "(SELECT MenuName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) MenuName,"
                       + "SPrice,SPrice ZPrice, Counts,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,"
                       + "SPrice*Counts*CountFlag*1.0 Price,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,"
                       + "(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,BuyTime InTime,"
                       + "MenuID,ClassID,(SELECT IsDiscount FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,"
                       + "BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo FROM TBConsumList WHERE InputID=@InputID ORDER BY OrderNo";
                // Rows are ordered by OrderNo. The colouring loop below assumes that row i of
                // dtbSource is grid row i.
                DataTable dtbSource = SqlHelper.ExecuteTables(strCom, new GPParameter("@InputID", txtInputID.Text.Trim()));
                gvConsum.DataSource = dtbSource;

                //获取方案，"0" 为普通消费
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,IsDefault FROM TBDiscountType WHERE UseYn=0";
                DataTable dtbFa = SqlHelper.ExecuteTables(strCom);
                DataRow dr = dtbFa.NewRow();
                dr["DiscountID"] = "0";
                dr["DiscountName"] = "普通消费";
                dr["IsDefault"] = "0";
                // The "0" row must sit at index 0, because btnFind_Click uses SelectedIndex = 0 to
                // return to ordinary consumption.
                dtbFa.Rows.InsertAt(dr, 0);
                cmbDisCount.DataSource = dtbFa;
                cmbDisCount.DisplayMember = "DiscountName";
                cmbDisCount.ValueMember = "DiscountID";
                DataRow[] drFa = dtbFa.Select("IsDefault='1'");
                // The first scheme marked IsDefault '1' wins. If none is marked, "0" is used.
                cmbDisCount.SelectedValue = drFa.Length > 0 ? drFa[0]["DiscountID"] : dr["DiscountID"];
                // 使用打折方案且不计积分时，不能再查询会员
                if (cmbDisCount.SelectedValue.ToString() != "0" && ParamInfo.ISPOINT == "0")
                {
                    btnFind.Enabled = false;
                }

                // 计算折扣、应收（含零头）与找零
                CheckDosCoutInfo();

                for (int i = 0; i < dtbSource.Rows.Count; i++)
                {
                    if (dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "1" || dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "5")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    else if (dtbSource.Rows[i]["BuyFlag"].ToString().Trim() == "3")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                    }
                    else
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                    }
                }

                if (ParamInfo.KEXIAN != "0")
                {
                    // The display is opened on port "COM" + KEXIAN at 2400 baud with 8 data bits.
                    // It is created only when KEXIAN is not "0", and txtPriceF_TextChanged checks
                    // the same condition before using it.
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, 2400, StopBits.One.ToString(), 8);
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPriceY.Text);
                }
                // strFlag returns to 0 only when the whole load succeeds.
                strFlag = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 窗体方法
        /// <summary>
        /// 格式化界面控件。
        /// </summary>
        private void FomartControl()
        {
            txtPrice.Text = "0.0";
            txtDisCount.Text = "";
            // 会员卡号只在 WRITECARDID 为 "0" 时可以手工输入
            txtDisCount.Enabled = ParamInfo.WRITECARDID == "0";
            btnFind.Tag = "";
            txtDisCount.Tag = "";
            txtName.Text = "";
            txtName.Tag = "";
            txtPoint.Text = "0.0";
            txtPoint.Tag = "";
            txtMin.Text = "0.0";
            txtService.Text = "0.0";
            txtSale.Text = "0.0";
            txtDeposit.Text = "0.0";
            txtPriceY.Text = "0.0";
            txtPriceF.Text = "0.0";
            txtPriceL.Text = "0.0";
            txtCard.Text = "0.0";
            txtCard.Tag = "";
            txtCoupon.Text = "0.0";
            txtBank.Text = "0.0";
            txtBank.Tag = "";
            txtGua.Text = "0.0";
            txtGua.Tag = "";
            chkGua.Tag = "";
            txtSy.Text = "0.0";
            txtMemo.Text = "";
        }

        /// <summary>
        /// 按打折方案与会员卡重算明细、折扣、应收（零头 sswrY）与找零
        /// </summary>
        private void CheckDosCoutInfo()
        {
            // ZPrice, Price and txtSale are reset to list values on every call, so each
            // recalculation starts from the same base before GetDiscoutInfo runs.
            chkCoupon.Enabled = true;
            txtSale.Text = "0.0";
            for (int i = 0; i < gvConsum.Rows.Count; i++)
            {
                gvConsum.Rows[i].Cells["ZPrice"].Value = Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()).ToString("0.0");
                gvConsum.Rows[i].Cells["Price"].Value = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString())).ToString("0.0");
            }

            if (cmbDisCount.SelectedValue.ToString() != "0")
            {
                GetDiscoutInfo(cmbDisCount.SelectedValue.ToString());
                if (ParamInfo.ISCOUPON == "0")//如果不支持优惠券
                {
                    txtCoupon.Text = "0.0";
                    chkCoupon.Checked = false;
                    chkCoupon.Enabled = false;
                }
            }

            // This Tag holds the member type's IsDiscount value set by btnFind_Click, or "" when
            // there is no member. A Tag of "0" is not empty, so it is still passed on. The scheme
            // is applied first and the card second.
            if (txtDisCount.Tag.ToString().Trim() != "")
            {
                GetDiscoutInfo(txtDisCount.Tag.ToString().Trim());
                if (ParamInfo.ISCOUPON == "0")
                {
                    txtCoupon.Text = "0.0";
                    chkCoupon.Checked = false;
                    chkCoupon.Enabled = false;
                }
            }

            if (txtPriceF.Text.Trim() == "")
            {
                txtPriceF.Text = "0.0";
            }
            // 应收 = 消费与最低消费中较大者 + 服务费 - 折扣
            txtPriceY.Text = Convert.ToDecimal(Math.Max(Convert.ToDecimal(txtPrice.Text), Convert.ToDecimal(txtMin.Text)) + Convert.ToDecimal(txtService.Text) - Convert.ToDecimal(txtSale.Text)).ToString("0.0");
            // Worked example: price 123.4, service 12.3 and sale 5.0 give 130.7. With ISROUNDING
            // "3" this becomes 131.0, and sswrY is 130.7 − 131.0 = −0.3. The unrounded value has
            // to be captured before txtPriceY is overwritten.
            sswrY = Convert.ToDecimal(txtPriceY.Text);
            txtPriceY.Text = Rounding(Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            sswrY -= Convert.ToDecimal(txtPriceY.Text);

            // ZhaoLing reads the rounded txtPriceY, so it must come after rounding.
            ZhaoLing();
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
        }

        /// <summary>
        /// ISROUNDING："1" 向上取整，"2" 向下取整，"3" 四舍五入（Math.Round），其它不处理
        /// </summary>
        private decimal Rounding(decimal value)
        {
            // Math.Round on a decimal rounds halves to even, so 130.5 becomes 130 and 131.5
            // becomes 132.
            if (ParamInfo.ISROUNDING == "1")
            {
                return Math.Ceiling(value);
            }
            else if (ParamInfo.ISROUNDING == "2")
            {
                return Math.Floor(value);
            }
            else if (ParamInfo.ISROUNDING == "3")
            {
                return Math.Round(value);
            }
            return value;
        }

        /// <summary>
        /// 找零 = 实付 + 押金 + 储值卡 + 代金券 + 银行卡 + 挂账 + 任意打折 - 应收，零头记入 sswrL
        /// </summary>
        private void ZhaoLing()
        {
            // Only the paid box may be empty. The other payment boxes must already hold numbers,
            // or Convert.ToDecimal throws.
            decimal deOther = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);
            }
            txtPriceL.Text = Convert.ToDecimal(deOther + Convert.ToDecimal(txtDeposit.Text)
                                               + Convert.ToDecimal(txtCard.Text) + Convert.ToDecimal(txtCoupon.Text)
                                               + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                               + Convert.ToDecimal(txtSy.Text) - Convert.ToDecimal(txtPriceY.Text)).ToString("0.0");
            // Example: due 131.0 and paid 150.0 give change 19.0. A negative value means money is
            // still owed. The change is rounded too: with ISROUNDING "1", 18.6 becomes 19.0 and
            // sswrL is −0.4.
            sswrL = Convert.ToDecimal(txtPriceL.Text);
            txtPriceL.Text = Rounding(Convert.ToDecimal(txtPriceL.Text)).ToString("0.0");
            sswrL -= Convert.ToDecimal(txtPriceL.Text);
        }

        /// <summary>
        /// 扣除已输入的各种支付后仍需支付的金额（不扣押金）
        /// </summary>
        private String Zhifu()
        {
            // Unlike ZhaoLing, this leaves out the deposit. For example, due 131.0 with 50.0 on a
            // stored-value card returns "81.0".
            decimal deOther = 0;
            if (txtPriceF.Text.Trim() != "")
            {
                deOther = Convert.ToDecimal(txtPriceF.Text);
            }
            return Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - (deOther + Convert.ToDecimal(txtCard.Text)
                                     + Convert.ToDecimal(txtCoupon.Text)
                                     + Convert.ToDecimal(txtBank.Text) + Convert.ToDecimal(txtGua.Text)
                                     + Convert.ToDecimal(txtSy.Text))).ToString("0.0");
        }
        #endregion

        #region 会员查询
        private void btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                // In chain mode, the member lookup needs both PING_YN "1" and MEMBER.
                if (ParamInfo.ISCHAIN == 1)
                {
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (!ParamInfo.MEMBER)
                        {
                            MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                }

                // An empty card box removes the current member, unlocks the scheme and coupon, and
                // recalculates.
                if (txtDisCount.Text.Trim() == "")
                {
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtName.Text = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                    cmbDisCount.Enabled = true;
                    chkCoupon.Enabled = true;
                    CheckDosCoutInfo();
                    return;
                }

                if (ParamInfo.ISPOINT == "0")//暂时不计算积分
                {
                    strFlag = 1;
                    cmbDisCount.SelectedIndex = 0;//积分不参与计算
                    strFlag = 0;
                    cmbDisCount.Enabled = false;
                }
                else
                {
                    cmbDisCount.Enabled = true;
                }

                strCom = "SELECT MenberID,MenberName" + ParamInfo.LANGUAGE_FLAG + "||'('||(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " MenberTypeName FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)||')' MenberName ,Point,Amount,(SELECT IsPoint FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsPoint,(SELECT IsDiscount FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDiscount FROM TBMenberInfo WHERE CardID=@CardID AND States<>'D'";
                DataTable dt = SqlHelper.ExecuteTables(strCom, new GPParameter("@CardID", txtDisCount.Text));
                if (dt.Rows.Count == 0)//表示不存在该会员
                {
                    // A return value of "0" from the server means the card is unknown. Otherwise
                    // the local table is queried again, this time reading IsPoint and IsDiscount
                    // directly from TBMenberInfo.
                    if (gf.getServerMemberInfoByCard(txtDisCount.Text) == "0")
                    {
                        ShowMessge(MsgLev.Error, "会员卡号不正确！"); return;
                    }
                    strCom = "SELECT MenberID,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName ,Point,Amount,IsPoint,IsDiscount FROM TBMenberInfo WHERE CardID=@CardID AND States<>'D'";
                    dt = SqlHelper.ExecuteTables(strCom, new GPParameter("@CardID", txtDisCount.Text));
                }
                else
                {
                    string memberdata = gf.checkServerMemberInfo(txtDisCount.Text);
                    // The server string is split on '≌': part 0 is the points and part 1 is the
                    // amount. An empty string keeps the local values.
                    if (memberdata.Length > 0)
                    {
                        dt.Rows[0]["Point"] = memberdata.Split('≌')[0];
                        dt.Rows[0]["Amount"] = memberdata.Split('≌')[1];
                    }
                }

                // A card whose type has both IsPoint and IsDiscount set to 0 is rejected.
                if (Convert.ToDecimal(dt.Rows[0]["IsPoint"].ToString()) == 0 && Convert.ToDecimal(dt.Rows[0]["IsDiscount"].ToString()) == 0)
                {
                    ShowMessge(MsgLev.Error, "只有积分卡或打折卡才能使用！"); return;
                }
                //输入会员卡，储值卡支付作废
                chkCard.Checked = false;
                txtCard.Text = "0.0";
                txtCard.Tag = "";

                // btnFind.Tag keeps the card number. The box is then cleared, so a second click on
                // find takes the empty-input branch and removes the member.
                btnFind.Tag = txtDisCount.Text;
                txtDisCount.Tag = dt.Rows[0]["IsDiscount"].ToString();
                txtDisCount.Text = "";
                txtName.Text = dt.Rows[0]["MenberName"].ToString();
                txtName.Tag = dt.Rows[0]["MenberID"].ToString();
                txtPoint.Text = dt.Rows[0]["Point"].ToString();
                txtPoint.Tag = dt.Rows[0]["IsPoint"].ToString();

                CheckDosCoutInfo();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        #endregion

        #region 界面事件 键盘 鼠标
        private void txtPriceF_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter moves focus to OK without clicking it.
                btnOK.Select();
            }
        }

        private void btnFind_MouseHover(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind2; //会员查询
        }

        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind1;
        }

        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            btnPrint.BackgroundImage = Properties.Resources.btnPrint1; //补打结帐单
        }

        private void btnPrint_MouseMove(object sender, MouseEventArgs e)
        {
            btnPrint.BackgroundImage = Properties.Resources.btnPrint2;
        }

        private void btnPrice_MouseHover(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = Properties.Resources.btnPrice2;
        }

        private void btnPrice_MouseLeave(object sender, EventArgs e)
        {
            btnPrice.BackgroundImage = Properties.Resources.btnPrice1;
        }

        // 会员查询按钮得到焦点时，焦点回到实付金额
        private void btnFind_Enter(object sender, EventArgs e)
        {
            // Focus bounces straight back, so tabbing never stops on the find button, but a mouse
            // click still reaches btnFind_Click.
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
        }

        /// <summary>
        /// 实付金额发生改变时计算找零，客显显示实收
        /// </summary>
        private void txtPriceF_TextChanged(object sender, EventArgs e)
        {
            ZhaoLing();
            // The strFlag check keeps load-time changes off the customer display.
            if (ParamInfo.KEXIAN != "0" && strFlag == 0)
            {
                disliay.DispiayType = CustomerDispiayType.Recive;
                disliay.DisplayData(txtPriceF.Text);
            }
        }

        /// <summary>
        /// 点击界面：隐藏各支付面板，金额为 0.0 的支付方式取消勾选
        /// </summary>
        private void groupBox_Click(object sender, EventArgs e)
        {
            pnlCC.Visible = false;
            // The comparison is an exact text match, so a value such as "0" or "0.00" leaves the
            // payment checked.
            if (txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            pnlDJJ.Visible = false;
            if (txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlYH.Visible = false;
            if (txtBank.Text == "0.0")
            {
                chkBank.Checked = false;
            }
            pnlGZ.Visible = false;
            if (txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
            }
            pnlDJ.Visible = false;
            pnlSY.Visible = false;
        }

        private void gvConsum_MouseClick(object sender, MouseEventArgs e)
        {
            groupBox_Click(sender, e);
            if (txtBank.Text == "0.0")
            {
                txtBank.Tag = "";
            }
            if (txtGua.Text == "0.0")
            {
                txtGua.Tag = "";
            }
        }

        /// <summary>
        /// 方案改变时重算（加载中不处理）
        /// </summary>
        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (strFlag == 1)
            {
                return;
            }
            // 不计积分时，选用方案即清除会员
            if (ParamInfo.ISPOINT == "0" && cmbDisCount.SelectedValue.ToString() != "0")
            {
                txtDisCount.Text = "";
                txtDisCount.Tag = "";
                txtPoint.Text = "0.0";
                txtName.Text = "";
                btnFind.Enabled = false;
            }
            else
            {
                btnFind.Enabled = true;
            }
            CheckDosCoutInfo();
        }
        #endregion
    }
}
