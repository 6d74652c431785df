/*
 * Handles the result string of an online payment for this checkout form. A string containing the
 * error marker shows a failure image and message, while a leading "1" or "2" settles the bill.
 * Settlement opens one SQLite connection and transaction, then writes the waiter bonus, member
 * point or balance changes, card and credit ledger rows, per-item prices, the check-in record and
 * the table deposit, committing only if every step succeeds. After the commit, the member's
 * balances and a "≡"-joined record go to the server, receipts print, and the form closes with OK.
 * Inputs come from form controls and their Tag values, and one server timestamp stamps every
 * record.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

using TortaVo.Common.Function;
using TortaVo.Common.Controls;


namespace TortaVo.OBRILIO
{
    public partial class CheckOutAT : BaseForm
    {
        /// <summary>
        /// Takes the payment result text. The error-marker check runs first, so a failed payment
        /// never reaches the database code. Otherwise the first character picks the channel, so
        /// data must hold at least one character, or Substring(0, 1) throws.
        /// </summary>
        public void WexinPayOK(string data)
        {
            // Any occurrence of the error marker counts as a failure, whatever the leading
            // character is.
            if (data.IndexOf("错误：") > -1)
            {
                // Failure only changes the image and message; nothing is written, and the form
                // stays open.
                WxImg.Image = TortaVo.Properties.Resources.NoPay;
                // A leading "1" selects the WeChat failure text; every other leading character
                // falls to the Alipay text.
                if (data.Substring(0, 1) == "1")
                {
                    WXMSG.Text = "微信支付失败\n\r详情请咨询电话：5550100";
                }
                else
                {
                    WXMSG.Text = "支付宝支付失败\n\r详情请咨询电话：5550100";
                }
            }
            else
            {

                #region 微信支付成功

                string sql = "";
                SQLiteParameter[] param;
                DataTable DT;
                string tempOrderID = "";
                // One server timestamp is taken up front so that order-ID months, InDate,
                // DownDate, EndTime and the business-day calculation all agree with each other.
                DateTime dtNow = gf.GetServerTime();
                // Only "1" and "2" settle the bill. Any other leading character without the error
                // marker skips saving and printing, and only the WXQX repositioning below runs.
                if (data.Substring(0, 1) == "1" || data.Substring(0, 1) == "2")
                {
                    WxImg.Image = TortaVo.Properties.Resources.OKPay;

                    #region 执行成功

                    // Stays empty unless a member's points or stored balance are changed. A
                    // non-empty value later triggers the balance read-back and the upload to the
                    // server.
                    string vipmemberid = "";//会员ID

                    // Built field by field alongside the TBCardBusiness insert and prefixed with
                    // member balances later; it is uploaded only after the commit.
                    string vpnupstr = "";//上传服务器的字符串

                    using (SQLiteConnection connection = SqlHelper.GetConnection())
                    {
                        connection.Open();
                        // Every write below passes tran, so an exception anywhere in the try,
                        // including a non-numeric text box failing Convert.ToDecimal, rolls back
                        // all earlier writes together.
                        SQLiteTransaction tran = connection.BeginTransaction();
                        try
                        {
                            #region 保存账单

                            // Holds the 33 parameters for the final TBCheckIn update. Slots are
                            // filled out of order, and some, such as 13, are overwritten later, so
                            // the last assignment before execution wins.
                            SQLiteParameter[] paramTBCheckIn = new SQLiteParameter[33];
                            paramTBCheckIn[0] = new SQLiteParameter("InputID", txtInputID.Text);
                            paramTBCheckIn[1] = new SQLiteParameter("@ConsumPrice", txtPrice.Text);
                            paramTBCheckIn[2] = new SQLiteParameter("@BaseConsume", txtMin.Text);
                            paramTBCheckIn[3] = new SQLiteParameter("@Service", txtService.Text);
                            // A service fee is credited to the waiter stored on the check-in
                            // record. An empty or "0" StrUserID means no waiter, and then no bonus
                            // row is inserted.
                            if (Convert.ToDecimal(txtService.Text) > 0)
                            {
                                sql = "select StrUserID from TBCheckIn where InputID='" + txtInputID.Text + "'";
                                string tmpStr = SqlHelper.ExecuteScalar(CommandType.Text, sql).ToString();
                                if (tmpStr == "")
                                    tmpStr = "0";
                                if (tmpStr != "0")
                                {
                                    param = new SQLiteParameter[3];
                                    param[0] = new SQLiteParameter("@UserID", tmpStr);
                                    param[1] = new SQLiteParameter("@InputID", txtInputID.Text);
                                    param[2] = new SQLiteParameter("@Service", txtService.Text);

                                    sql = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                }
                            }

                            // The amount due is the larger of the consumption and the minimum
                            // charge, plus service. Price 80, minimum 100, service 10 gives 110;
                            // price 120 gives 130. Equal values take the minimum branch, which
                            // yields the same sum.
                            if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                            {
                                paramTBCheckIn[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                            }
                            else
                            {
                                paramTBCheckIn[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                            }

                            paramTBCheckIn[5] = new SQLiteParameter("@CardDisCount", txtSale.Text);

                            // Defaults to no member and no points; the discount, points and
                            // stored-card branches below may replace these slots.
                            paramTBCheckIn[13] = new SQLiteParameter("@MenberID", "");

                            paramTBCheckIn[8] = new SQLiteParameter("@PointCard", "");
                            paramTBCheckIn[9] = new SQLiteParameter("@PointNum", "0");

                            #region 会员卡支付
                            // A positive sale discount records the discount scheme and card.
                            // Otherwise the discount fields are blanked, and points may still be
                            // awarded in the else branch.
                            if (Convert.ToDecimal(txtSale.Text) > 0)
                            {
                                // A Tag of "0" on lbUser is treated as no discount type.
                                if (lbUser.Tag.ToString().Trim() == "0")
                                {
                                    paramTBCheckIn[6] = new SQLiteParameter("@DisCountType", "");
                                }
                                else
                                {
                                    paramTBCheckIn[6] = new SQLiteParameter("@DisCountType", lbUser.Tag.ToString());
                                }
                                // With no card found through btnFind, the points block below is
                                // skipped as well, so PointCard and PointNum keep their defaults
                                // of empty and 0.
                                if (btnFind.Tag.ToString().Trim() == "")
                                {
                                    paramTBCheckIn[7] = new SQLiteParameter("@DisCountCard", "");
                                }
                                else
                                {
                                    // A discount card is recorded only when txtDisCount.Tag holds
                                    // a non-empty, non-"0" value; only then does the member ID
                                    // become txtName.Tag.
                                    if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                                    {
                                        paramTBCheckIn[7] = new SQLiteParameter("@DisCountCard", "");
                                    }
                                    else
                                    {
                                        paramTBCheckIn[7] = new SQLiteParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                        paramTBCheckIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);
                                    }

                                    // Points are awarded only when txtPoint.Tag carries a non-zero
                                    // rate.
                                    if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                    {
                                        paramTBCheckIn[8] = new SQLiteParameter("@PointCard", "");
                                        paramTBCheckIn[9] = new SQLiteParameter("@PointNum", "0");
                                    }
                                    else
                                    {
                                        paramTBCheckIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);

                                        //消费后得积分在POS上计算
                                        param = new SQLiteParameter[3];
                                        // The earning base is the original total minus coupon
                                        // minus free-form discount. PriceY 200, coupon 20 and Sy
                                        // 10 give 170; at rate 0.5 the member gains 85 points.
                                        param[0] = new SQLiteParameter("@AddPoint", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)));
                                        param[1] = new SQLiteParameter("@PointRate", txtPoint.Tag.ToString().Trim());
                                        param[2] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                        // The same base times rate is also stored on the bill
                                        // below, so the ledger and the member's running total get
                                        // the same number. States='U' flags the member row as
                                        // changed.
                                        sql = "UPDATE TBMenberInfo SET Point=Point+@AddPoint * @PointRate,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                        vipmemberid = txtName.Tag.ToString();

                                        //保存明细积分
                                        paramTBCheckIn[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                        paramTBCheckIn[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                                    }
                                }
                            }
                            else
                            {
                                // Without a sale discount, the discount type and card are always
                                // blank, but points can still be earned without a card having been
                                // found through btnFind.
                                paramTBCheckIn[6] = new SQLiteParameter("@DisCountType", "");
                                paramTBCheckIn[7] = new SQLiteParameter("@DisCountCard", "");

                                // Same rule as the discount branch: a null, empty or "0" rate
                                // means no points and a zero PointNum.
                                if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                {
                                    paramTBCheckIn[8] = new SQLiteParameter("@PointCard", "");
                                    paramTBCheckIn[9] = new SQLiteParameter("@PointNum", "0");
                                }
                                else
                                {
                                    paramTBCheckIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);

                                    //消费后得积分在POS上计算
                                    param = new SQLiteParameter[3];
                                    // Same earning base as the discount branch: PriceY minus
                                    // coupon minus Sy, multiplied by the point rate in the update.
                                    param[0] = new SQLiteParameter("@AddPoint", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)));
                                    param[1] = new SQLiteParameter("@PointRate", txtPoint.Tag.ToString().Trim());
                                    param[2] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                    sql = "UPDATE TBMenberInfo SET Point=Point+@AddPoint * @PointRate,States='U' WHERE MenberID=@MenberID";
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                    vipmemberid = txtName.Tag.ToString();
                                    //保存明细积分
                                    paramTBCheckIn[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                    paramTBCheckIn[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                                }
                            }
                            #endregion

                            paramTBCheckIn[10] = new SQLiteParameter("@SuiyiDisCount", txtSy.Text);//任意打折由三个值合并
                            // Records the amount cut by the online payment as due minus paid,
                            // adjusted by sswrY and sswrL, formatted to one decimal. WXYS 101.5
                            // and WXZF 101 with both adjustments at 0 gives "0.5".
                            paramTBCheckIn[11] = new SQLiteParameter("@DJDisCount", Convert.ToDecimal(Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text) + Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL)).ToString("0.0"));

                            paramTBCheckIn[12] = new SQLiteParameter("@ReceivedCard", txtCard.Text);//现在只有会员卡
                            // A zero stored-card amount leaves CardID empty and MenberID as the
                            // earlier branches set it.
                            if (Convert.ToDecimal(txtCard.Text) == 0)
                            {
                                paramTBCheckIn[14] = new SQLiteParameter("@CardID", "");
                            }
                            else
                            {
                                // Stored-card payment makes this card's member the bill's member,
                                // overriding any discount or points member set above.
                                paramTBCheckIn[13] = new SQLiteParameter("@MenberID", txtCard.Tag);
                                paramTBCheckIn[14] = new SQLiteParameter("@CardID", chkCard.Tag);
                                // rdoCC chooses what is deducted: checked takes the amount from
                                // the stored balance, unchecked takes the same number from the
                                // member's points.
                                if (rdoCC.Checked)
                                {
                                    param = new SQLiteParameter[2];
                                    param[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                    param[1] = new SQLiteParameter("@Amount", txtCard.Text);
                                    sql = "UPDATE TBMenberInfo SET Amount=Amount-@Amount,States='U' WHERE MenberID=@MenberID";
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                    vipmemberid = txtCard.Tag.ToString();
                                }
                                else
                                {
                                    param = new SQLiteParameter[2];
                                    param[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                    param[1] = new SQLiteParameter("@Point", txtCard.Text);
                                    sql = "UPDATE TBMenberInfo SET Point=Point-@Point,States='U' WHERE MenberID=@MenberID";
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                    vipmemberid = txtCard.Tag.ToString();
                                }

                                //为未消费而扣款
                                {
                                    // Writes a TBCardBusiness ledger row for the stored-card
                                    // payment and builds the matching upload string in the same
                                    // field order.
                                    param = new SQLiteParameter[25];

                                    // 获得当月OrderID
                                    this.strCom = "SELECT MAX(OrderID) OrderID "
                                        + "FROM TBCardBusiness "
                                        + "WHERE MenberID='" + txtCard.Tag.ToString() + "' "
                                        + "AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + ParamInfo.SHOP_ID.ToUpper() + "' "
                                        + "AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)='" + dtNow.ToString("yyyyMM") + "'";
                                    // Finds the highest order ID this member has for this shop in
                                    // the current month. Matching uses the SHOP_ID prefix,
                                    // case-insensitively, followed by yyyyMM.
                                    tempOrderID = SqlHelper.ExecuteScalar(CommandType.Text, strCom).ToString();

                                    // IDs are SHOP_ID + yyyyMM + a four-digit sequence. None this
                                    // month starts at 0001. Otherwise the digits after the prefix
                                    // and month are incremented, so a maximum ending 0007 yields
                                    // 0008. Format "0000" pads but does not truncate, so 9999
                                    // becomes 10000.
                                    if (tempOrderID.Trim() == "")
                                        tempOrderID = ParamInfo.SHOP_ID + dtNow.ToString("yyyyMM") + "0001";
                                    else
                                        tempOrderID = ParamInfo.SHOP_ID + dtNow.ToString("yyyyMM") +
                                        Convert.ToInt32(Convert.ToInt32(tempOrderID.Substring(ParamInfo.SHOP_ID.Length + 6)) + 1).ToString("0000");

                                    param[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                    // Plain assignment, not append, so the upload record starts
                                    // with this member ID. Each later field is followed by "≡",
                                    // except the final DownDate.
                                    vpnupstr = txtCard.Tag.ToString() + "≡";
                                    param[1] = new SQLiteParameter("@OrderID", tempOrderID);
                                    vpnupstr = vpnupstr + tempOrderID + "≡";
                                    param[2] = new SQLiteParameter("@CardID", chkCard.Tag);
                                    vpnupstr = vpnupstr + chkCard.Tag.ToString() + "≡";
                                    param[3] = new SQLiteParameter("@ShopName", ParamInfo.SHOP_NM);
                                    vpnupstr = vpnupstr + ParamInfo.SHOP_NM + "≡";
                                    if (rdoCC.Checked)
                                    {
                                        // Flag 3 marks a balance payment and flag 5 a points
                                        // payment, mirroring the rdoCC choice made in the update
                                        // above.
                                        param[4] = new SQLiteParameter("@Flag", "3");// 3 为会员卡消费
                                        vpnupstr = vpnupstr + "3≡";
                                    }
                                    else
                                    {
                                        param[4] = new SQLiteParameter("@Flag", "5");// 5超市积分支付
                                        vpnupstr = vpnupstr + "5≡";
                                    }
                                    param[5] = new SQLiteParameter("@AmountInOut", "0");
                                    vpnupstr = vpnupstr + "0≡";
                                    param[6] = new SQLiteParameter("@AmountService", "0");
                                    vpnupstr = vpnupstr + "0≡";
                                    param[7] = new SQLiteParameter("@InputID", txtInputID.Text.Trim());
                                    vpnupstr = vpnupstr + txtInputID.Text.Trim() + "≡";
                                    // The consumption amount is the SumShould value already
                                    // computed for the bill, so the ledger and the check-in record
                                    // agree.
                                    param[8] = new SQLiteParameter("@AmountConsum", paramTBCheckIn[4].Value);
                                    vpnupstr = vpnupstr + paramTBCheckIn[4].Value + "≡";
                                    if (rdoCC.Checked)
                                    {
                                        param[9] = new SQLiteParameter("@AmountMoney", txtCard.Text);
                                        vpnupstr = vpnupstr + txtCard.Text + "≡";
                                        param[10] = new SQLiteParameter("@AmountPoint", "0");
                                        vpnupstr = vpnupstr + "0≡";
                                    }
                                    else
                                    {
                                        param[9] = new SQLiteParameter("@AmountMoney", "0");
                                        vpnupstr = vpnupstr + "0≡";
                                        param[10] = new SQLiteParameter("@AmountPoint", txtCard.Text);
                                        vpnupstr = vpnupstr + txtCard.Text + "≡";
                                    }
                                    param[11] = new SQLiteParameter("@GoodsID", "");
                                    vpnupstr = vpnupstr + "≡";
                                    param[12] = new SQLiteParameter("@GoodsNum", "0");
                                    vpnupstr = vpnupstr + "0≡";
                                    param[13] = new SQLiteParameter("@MinusPoint", "0");
                                    vpnupstr = vpnupstr + "0≡";
                                    param[14] = new SQLiteParameter("@MenberIDMobile", "");
                                    vpnupstr = vpnupstr + "≡";
                                    param[15] = new SQLiteParameter("@CardIDMobile", "");
                                    vpnupstr = vpnupstr + "≡";
                                    param[16] = new SQLiteParameter("@AmountMobile", "0");
                                    vpnupstr = vpnupstr + "0≡";

                                    // This read goes through the same connection and transaction,
                                    // so the balances already include the deduction made above. No
                                    // matching member records zero balances.
                                    sql = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID='" + txtCard.Tag.ToString() + "'";
                                    DT = new DataTable();
                                    using (SQLiteCommand cmdBal = new SQLiteCommand(sql, connection, tran))
                                    using (SQLiteDataAdapter daBal = new SQLiteDataAdapter(cmdBal))
                                    {
                                        daBal.Fill(DT);
                                    }
                                    if (DT.Rows.Count == 0)
                                    {
                                        param[17] = new SQLiteParameter("@AmountBalance", "0");
                                        vpnupstr = vpnupstr + "0≡";
                                        param[18] = new SQLiteParameter("@PointBalance", "0");
                                        vpnupstr = vpnupstr + "0≡";
                                    }
                                    else
                                    {
                                        param[17] = new SQLiteParameter("@AmountBalance", DT.Rows[0]["Amount"].ToString());
                                        vpnupstr = vpnupstr + DT.Rows[0]["Amount"].ToString() + "≡";
                                        param[18] = new SQLiteParameter("@PointBalance", DT.Rows[0]["Point"].ToString());
                                        vpnupstr = vpnupstr + DT.Rows[0]["Point"].ToString() + "≡";
                                    }
                                    param[19] = new SQLiteParameter("@NewCardID", "");
                                    vpnupstr = vpnupstr + "≡";
                                    // InDate uses a readable timestamp and DownDate a compact one;
                                    // both come from the same dtNow.
                                    param[20] = new SQLiteParameter("@InDate", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                    vpnupstr = vpnupstr + dtNow.ToString("yyyy-MM-dd HH:mm:ss") + "≡";
                                    param[21] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);
                                    vpnupstr = vpnupstr + ParamInfo.USER_ID + "≡";
                                    param[22] = new SQLiteParameter("@UserName0", ParamInfo.USER_NAME);
                                    vpnupstr = vpnupstr + ParamInfo.USER_NAME + "≡";
                                    param[23] = new SQLiteParameter("@UserName1", ParamInfo.USER_NAME);
                                    vpnupstr = vpnupstr + ParamInfo.USER_NAME + "≡";
                                    param[24] = new SQLiteParameter("@DownDate", dtNow.ToString("yyyyMMddHHmmss"));
                                    vpnupstr = vpnupstr + dtNow.ToString("yyyyMMddHHmmss");

                                    sql = "INSERT INTO TBCardBusiness ";
                                    sql = sql + "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                                    sql = sql + "VALUES";
                                    sql = sql + "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                    // The ledger insert is part of tran, so it rolls back together
                                    // with the balance deduction if a later step fails.
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                                }
                                // 未消费增加记录，结束
                            }

                            paramTBCheckIn[15] = new SQLiteParameter("@ReceivedTicket", txtCoupon.Text);
                            paramTBCheckIn[16] = new SQLiteParameter("@ReceivedIC", txtBank.Text);
                            paramTBCheckIn[17] = new SQLiteParameter("@ICCardNO", txtBank.Tag.ToString().Trim());
                            paramTBCheckIn[18] = new SQLiteParameter("@ReceivedCredit", txtGua.Text);
                            paramTBCheckIn[19] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            // A non-empty company ID in txtGua.Tag means part of the bill is
                            // charged to a company account. This adds a TBCreditList row and
                            // updates the company totals.
                            if (txtGua.Tag.ToString().Trim() != "")
                            {
                                sql = "SELECT MAX(OrderID) OrderID "
                                    + "FROM TBCreditList "
                                    + "WHERE CompanyID='" + txtGua.Tag.ToString() + "' "
                                    + "AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + ParamInfo.SHOP_ID.ToUpper() + "' "
                                    + "AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)='" + dtNow.ToString("yyyyMM") + "'";
                                // Same monthly numbering as the card ledger, except the sequence
                                // is read from the last four characters. A maximum ending 0012
                                // yields 0013; none this month gives 0001.
                                tempOrderID = SqlHelper.ExecuteScalar(CommandType.Text, sql).ToString();
                                if (tempOrderID.Trim() == "")
                                    tempOrderID = ParamInfo.SHOP_ID + dtNow.ToString("yyyyMM") + "0001";
                                else
                                    tempOrderID = ParamInfo.SHOP_ID + dtNow.ToString("yyyyMM") +
                                        Convert.ToInt32(Convert.ToInt32(tempOrderID.Substring(tempOrderID.Length - 4)) + 1).ToString("0000");

                                param = new SQLiteParameter[11];
                                param[0] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                param[1] = new SQLiteParameter("@OrderID", tempOrderID);
                                param[2] = new SQLiteParameter("@InputID", txtInputID.Text.Trim());
                                param[3] = new SQLiteParameter("@Amount", paramTBCheckIn[4].Value);
                                param[4] = new SQLiteParameter("@CreditAmount", txtGua.Text);
                                // The new outstanding balance is the previous amount held in
                                // chkGua.Tag plus this charge. Previous 300 and charge 120 give
                                // 420, and the same figure becomes the company's CreditAmount
                                // below.
                                param[5] = new SQLiteParameter("@BalanceAmount", Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text));
                                param[6] = new SQLiteParameter("@InDate", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                param[7] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);
                                param[8] = new SQLiteParameter("@UserName0", ParamInfo.USER_NAME);
                                param[9] = new SQLiteParameter("@UserName1", ParamInfo.USER_NAME);
                                param[10] = new SQLiteParameter("@DownDate", dtNow.ToString("yyyyMMddHHmmss"));
                                sql = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);

                                param = new SQLiteParameter[3];
                                param[0] = new SQLiteParameter("@Amount", paramTBCheckIn[4].Value);
                                param[1] = new SQLiteParameter("@CreditAmount", Convert.ToDecimal(Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text)));
                                param[2] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                // The company's Amount grows by the whole bill (SumShould), while
                                // CreditAmount is set, not added, to the new outstanding balance.
                                sql = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                            }

                            // Marks the bill settled with no cash received.
                            paramTBCheckIn[20] = new SQLiteParameter("@IsSettle", "2");
                            paramTBCheckIn[21] = new SQLiteParameter("@SettleType", "0");
                            paramTBCheckIn[22] = new SQLiteParameter("@ReceivedCash", "0");
                            if (Convert.ToInt32(paramTBCheckIn[22].Value) < 0) { paramTBCheckIn[22].Value = 0; }
                            decimal Max = 0;
                            decimal mmmPrice = 0;
                            // Walks every consumed item. It totals cost (CPrice × Counts) and
                            // MPrice × Counts, and copies each row's ZPrice into
                            // TBConsumList.SPrice, matched by InputID and OrderNo.
                            for (int Mxx = 0; Mxx < this.gvConsum.Rows.Count; Mxx++)
                            {
                                Max += Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["CPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["Counts"].Value);
                                mmmPrice += Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["MPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["Counts"].Value);

                                //更新服务费
                                param = new SQLiteParameter[3];
                                param[0] = new SQLiteParameter("@SPrice", this.gvConsum.Rows[Mxx].Cells["ZPrice"].Value);
                                param[1] = new SQLiteParameter("@InputID", this.gvConsum.Rows[Mxx].Cells["InputID"].Value);
                                param[2] = new SQLiteParameter("@OrderNo", this.gvConsum.Rows[Mxx].Cells["OrderNo"].Value);
                                sql = "UPDATE TBConsumList SET SPrice=@SPrice WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, param);
                            }
                            paramTBCheckIn[23] = new SQLiteParameter("@SumCost", Max);
                            paramTBCheckIn[24] = new SQLiteParameter("@MPrice", mmmPrice);
                            paramTBCheckIn[25] = new SQLiteParameter("@Memos", txtMemo.Text);
                            paramTBCheckIn[26] = new SQLiteParameter("@EndTime", dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The earliest shift start, read as HHmm, serves as the business day's
                            // starting time. An empty result means no shifts are defined, and
                            // today's date is used.
                            sql = "SELECT MIN(StartTime) FROM TBOrderList";
                            string minStr = SqlHelper.ExecuteScalar(CommandType.Text, sql).ToString();
                            if (minStr.Trim() == "")
                            {
                                paramTBCheckIn[27] = new SQLiteParameter("@EndWorkTime", dtNow.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                // Sales before the day's first shift start belong to the previous
                                // business day. With the earliest start at 0600, a payment at
                                // 02:30 compares 230 < 600 and records yesterday's date.
                                if (Convert.ToInt32(dtNow.ToString("HHmm")) < Convert.ToInt32(minStr))//1日起始时间
                                {
                                    paramTBCheckIn[27] = new SQLiteParameter("@EndWorkTime", dtNow.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    paramTBCheckIn[27] = new SQLiteParameter("@EndWorkTime", dtNow.ToString("yyyyMMdd"));
                                }
                            }
                            paramTBCheckIn[28] = new SQLiteParameter("@EndUserID", ParamInfo.USER_ID);
                            paramTBCheckIn[29] = new SQLiteParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            paramTBCheckIn[30] = new SQLiteParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            // Chooses the shift the payment falls in. No shifts gives "1"; a
                            // single shift is always chosen. Otherwise each shift covers from its
                            // StartTime up to the next one's, and StartTime values must hold HHmm
                            // in their first four characters.
                            sql = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DT = SqlHelper.ExecuteTables(CommandType.Text, sql);
                            if (DT.Rows.Count == 0)
                            {
                                paramTBCheckIn[31] = new SQLiteParameter("@EndOrderID", "1");
                            }
                            else if (DT.Rows.Count == 1)
                            {
                                paramTBCheckIn[31] = new SQLiteParameter("@EndOrderID", DT.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                for (int TB = 0; TB < DT.Rows.Count; TB++)
                                {
                                    // The last shift wraps past midnight. It covers from its own
                                    // start until the first shift's start tomorrow, and also any
                                    // time today before the first shift starts. With starts 0600,
                                    // 1400 and 2200, both 23:00 and 03:00 select the 2200 shift.
                                    if (TB == DT.Rows.Count - 1)
                                    {
                                        if ((Convert.ToDateTime(dtNow.ToString("yyyy-MM-dd ") + DT.Rows[TB]["StartTime"].ToString().Substring(0, 2) + ":" + DT.Rows[TB]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtNow
                                            && dtNow < Convert.ToDateTime(dtNow.AddDays(1).ToString("yyyy-MM-dd ") + DT.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + DT.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            || dtNow < Convert.ToDateTime(dtNow.ToString("yyyy-MM-dd ") + DT.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + DT.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            paramTBCheckIn[31] = new SQLiteParameter("@EndOrderID", DT.Rows[TB]["OrderID"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A middle shift applies when the time is at or after its
                                        // start and before the next shift's start, so 14:00
                                        // exactly belongs to the 1400 shift.
                                        if (Convert.ToDateTime(dtNow.ToString("yyyy-MM-dd ") + DT.Rows[TB]["StartTime"].ToString().Substring(0, 2) + ":" + DT.Rows[TB]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtNow
                                            && dtNow < Convert.ToDateTime(dtNow.ToString("yyyy-MM-dd ") + DT.Rows[TB + 1]["StartTime"].ToString().Substring(0, 2) + ":" + DT.Rows[TB + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            paramTBCheckIn[31] = new SQLiteParameter("@EndOrderID", DT.Rows[TB]["OrderID"].ToString());
                                        }
                                    }
                                }
                            }

                            // The online amount actually paid is stored as the invoice amount.
                            paramTBCheckIn[32] = new SQLiteParameter("Invoice", this.WXZF.Text);

                            // The check-in update runs only after every slot has been set, so all
                            // the branch choices above are reflected in one write.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, GetUpdateTBCheckInQuery(), paramTBCheckIn);//保存账单
                            // Re-reads the member's final points and balance inside the
                            // transaction, after every change to this member. The server record is
                            // then prefixed with VPN_ID, member ID, points and amount, followed by
                            // the "≌" separator.
                            if (vipmemberid != "")
                            {
                                DataTable tbmv = new DataTable();
                                using (SQLiteCommand cmdMv = new SQLiteCommand("select Point,Amount from TBMenberInfo where MenberID='" + vipmemberid + "'", connection, tran))
                                using (SQLiteDataAdapter daMv = new SQLiteDataAdapter(cmdMv))
                                {
                                    daMv.Fill(tbmv);
                                }
                                // Rows[0] requires the member row to exist. The prefix is added
                                // even when vpnupstr is still empty, which happens when only
                                // points were awarded and no stored card was used.
                                vpnupstr = ParamInfo.VPN_ID + "≡" + vipmemberid + "≡" + tbmv.Rows[0]["Point"].ToString() + "≡" + tbmv.Rows[0]["Amount"].ToString() + "≌" + vpnupstr;
                            }

                            //在线支付金额占用预定金额
                            param = new SQLiteParameter[3];
                            param[0] = new SQLiteParameter("@Amount", txtPrice.Text);
                            param[1] = new SQLiteParameter("@Deposit", this.WXZF.Text);
                            param[2] = new SQLiteParameter("@TableID", id_);
                            // The consumption is added to the table's Amount, and the online
                            // payment is taken out of its Deposit.
                            this.strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, param);
                            // Commit is the last statement in the try, so nothing above becomes
                            // permanent unless all of it succeeded.
                            tran.Commit();

                            #endregion
                        }
                        catch (Exception ex)
                        {
                            // Undoes every write in this settlement before rethrowing the
                            // exception to the caller, so the upload, printing and closing below
                            // do not run.
                            tran.Rollback();
                            throw ex;
                        }
                        finally
                        {
                            tran.Dispose();
                        }
                    }
                    // The server upload happens outside the transaction and only after a
                    // successful commit. A failed upload cannot undo the saved bill.
                    if (vipmemberid != "")
                    {
                        gf.addServerMemberConsum(vpnupstr);
                    }

                    #region 打印

                    // PRINTPAGE0 is both the on-switch and the copy count; "0" skips the receipt
                    // entirely.
                    if (ParamInfo.PRINTPAGE0 != "0")
                    {
                        // Fixed slots for the receipt lines. Slots whose condition is not met stay
                        // null, so the printing routine receives a sparse array.
                        string[] strTitle = new string[15];
                        strTitle[0] = "账单号：" + txtInputID.Text.Trim();
                        // PRINTNUMTYPE "0" prints the table number. Otherwise characters 8 to 11
                        // of the input ID serve as a sequence number, so the ID must be at least
                        // 12 characters long.
                        if (ParamInfo.PRINTNUMTYPE == "0")
                            strTitle[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                        else
                            strTitle[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                        // The amount left to pay starts from the original total and drops by each
                        // non-online payment below. PriceY 200, card 50 and coupon 20 give 130.
                        Decimal Y = Convert.ToDecimal(txtPriceY.Text);
                        strTitle[2] = "消费 总 额：" + txtPrice.Text;
                        if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                            strTitle[3] = "最低 消 费：" + txtMin.Text;
                        if (Convert.ToDecimal(txtDeposit.Text) > 0)
                            strTitle[4] = "押金 金 额：" + txtDeposit.Text;
                        if (Convert.ToDecimal(txtService.Text) > 0)
                            strTitle[5] = "服  务  费：" + txtService.Text;
                        if (Convert.ToDecimal(txtSale.Text) > 0)
                        {
                            // A Tag of "0" labels the discount as a member-card discount.
                            // Otherwise the label depends on whether a member name is attached.
                            if (lbUser.Tag.ToString().Trim() == "0")
                            {
                                strTitle[6] = "会员卡打折：" + txtSale.Text;
                            }
                            else
                            {
                                if (txtName.Tag.ToString().Trim() == "")
                                {
                                    strTitle[6] = "方案 打 折：" + txtSale.Text;
                                }
                                else
                                {
                                    strTitle[6] = "打折方案/会员卡打折：" + txtSale.Text;
                                }
                            }
                        }

                        if (Convert.ToDecimal(txtCard.Text) > 0)
                        {
                            strTitle[7] = "存储卡支付：" + txtCard.Text;
                            Y -= Convert.ToDecimal(txtCard.Text);
                        }

                        if (Convert.ToDecimal(txtCoupon.Text) > 0)
                        {
                            strTitle[8] = "代金卷卡支付：" + txtCoupon.Text;
                            Y -= Convert.ToDecimal(txtCoupon.Text);
                        }

                        if (Convert.ToDecimal(txtBank.Text) > 0)
                        {
                            strTitle[9] = "银行卡支付：" + txtBank.Text;
                            Y -= Convert.ToDecimal(txtBank.Text);
                        }

                        if (Convert.ToDecimal(txtGua.Text) > 0)
                        {
                            strTitle[10] = "单位 挂 账：" + txtGua.Text;
                            Y -= Convert.ToDecimal(txtGua.Text);
                        }

                        if (Convert.ToDecimal(txtSy.Text) > 0)
                        {
                            strTitle[11] = "任意 打 折：" + txtSy.Text;
                            Y -= Convert.ToDecimal(txtSy.Text);
                        }

                        // When the online payment equals the amount due, two lines print.
                        // Otherwise a third line shows the rounded-off difference, for example
                        // 101.5 due and 101 paid prints 0.5.
                        if (Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text) == 0)
                        {
                            strTitle[12] = "应付 金 额：" + Y.ToString("0.0");
                            // The payment line reuses the leading character, so "1" prints the
                            // WeChat label and "2" the Alipay label.
                            strTitle[13] = (data.Substring(0, 1) == "1" ? "微信 支 付：" : "支付宝支付：") + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                        }
                        else
                        {
                            strTitle[12] = "应付 金 额：" + Y.ToString("0.0");
                            strTitle[13] = (data.Substring(0, 1) == "1" ? "微信 支 付：" : "支付宝支付：") + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                            strTitle[14] = "抹零 金 额：" + Convert.ToDecimal(Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text)).ToString("0.0");
                        }

                        DataTable dtvicd = CreatePrintTable(1);
                        for (int Mxx = 0; Mxx < this.gvConsum.Rows.Count; Mxx++)
                        {
                            // Item lines depend on BuyFlag. Flags "1" and "5" print price × count
                            // with their amount. Flags "2" and "4" print only when PRINTBACK is
                            // "0", marked "(退)" or "(转)", at 0.0. Flag "3" always prints with
                            // "(增)" at 0.0. Any other flag is left off the receipt.
                            if (this.gvConsum.Rows[Mxx].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[Mxx].Cells["BuyFlag"].Value.ToString() == "5")
                            {
                                DataRow drv0 = dtvicd.NewRow();
                                drv0["NM"] = this.gvConsum.Rows[Mxx].Cells["MenuName"].Value.ToString();
                                drv0["NUM"] = this.gvConsum.Rows[Mxx].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[Mxx].Cells["Counts"].Value.ToString();
                                // The line amount is SPrice × Counts to one decimal; price 12.5
                                // and count 2 print "12.5×2" and 25.0.
                                drv0["PC"] = Convert.ToDecimal(Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[Mxx].Cells["Counts"].Value)).ToString("0.0");
                                dtvicd.Rows.Add(drv0);
                            }
                            else if (this.gvConsum.Rows[Mxx].Cells["BuyFlag"].Value.ToString() == "2")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    DataRow drv0 = dtvicd.NewRow();
                                    drv0["NM"] = this.gvConsum.Rows[Mxx].Cells["MenuName"].Value.ToString() + "(退)";
                                    drv0["NUM"] = this.gvConsum.Rows[Mxx].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[Mxx].Cells["Counts"].Value.ToString();
                                    drv0["PC"] = "0.0";
                                    dtvicd.Rows.Add(drv0);
                                }
                            }
                            else if (this.gvConsum.Rows[Mxx].Cells["BuyFlag"].Value.ToString() == "4")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    DataRow drv0 = dtvicd.NewRow();
                                    drv0["NM"] = this.gvConsum.Rows[Mxx].Cells["MenuName"].Value.ToString() + "(转)";
                                    drv0["NUM"] = this.gvConsum.Rows[Mxx].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[Mxx].Cells["Counts"].Value.ToString();
                                    drv0["PC"] = "0.0";
                                    dtvicd.Rows.Add(drv0);
                                }
                            }
                            else if (this.gvConsum.Rows[Mxx].Cells["BuyFlag"].Value.ToString() == "3")
                            {
                                DataRow drv0 = dtvicd.NewRow();
                                drv0["NM"] = this.gvConsum.Rows[Mxx].Cells["MenuName"].Value.ToString() + "(增)";
                                drv0["NUM"] = this.gvConsum.Rows[Mxx].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[Mxx].Cells["Counts"].Value.ToString();
                                drv0["PC"] = "0.0";
                                dtvicd.Rows.Add(drv0);
                            }
                        }

                        // Prints the same table and title lines once per copy, with the copy count
                        // taken from PRINTPAGE0.
                        for (int PX = 0; PX < Convert.ToInt32(ParamInfo.PRINTPAGE0); PX++)
                            PrintCheckOutTag(dtvicd, strTitle);
                    }

                    // PrintCookTag runs even when receipt printing is turned off.
                    PrintCookTag();

                    // When QIANXIANG is "1", a raw control string is sent to the default printer's
                    // name, bypassing the normal print document.
                    if (ParamInfo.QIANXIANG == "1")
                    {
                        PrintDocument pd = new PrintDocument();
                        string Prname = pd.PrinterSettings.PrinterName;//指定打印机的名称

                        string mst = "" + "\x1b" + "p" + Convert.ToChar(0) + '<' + 'ÿ';
                        RawPrinterHelper.SendStringToPrinter(Prname, mst);
                    }


                    #endregion



                    // Setting OK before Close tells the caller that the bill was settled.
                    this.DialogResult = DialogResult.OK;
                    this.Close();

                    #endregion
                }

                // Runs for every non-error result, including results that settled nothing, and
                // moves WXQX to a fixed position.
                WXQX.Left = 259;
                WXQX.Top = 156;

                #endregion
            }

        }
    }
}
