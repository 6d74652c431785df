/*
 * Settles one table's bill from the values already entered on the checkout form and its controls'
 * Tag values. GetCheckOut first checks the member-service conditions and the payment inputs. It
 * then runs every database write in one SQLite transaction: waiter bonus, member points and
 * balances, card and credit ledger rows, per-item prices, the business date and shift, the
 * check-in record, and the table totals. After the commit it sends a member record string through
 * gf, prints the receipt copies and the kitchen tag, and closes the form with OK. The private
 * helpers run single queries either on their own connection or on the open transaction's
 * connection.
 */
namespace TortaVo.OBRILIO
{
    using TortaVo.Common;
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    /// <summary>
    /// 结帐功能
    /// </summary>
    public partial class CheckOutA : BaseForm
    {
        /// <summary>
        /// Settles the bill. When type is "0", cash is paid with change: the shortfall check
        /// applies and SettleType is stored as "5". Any other type is stored as given, txtJEDJ is
        /// used as the cash amount, and moling is added to DJDisCount. Every amount is parsed with
        /// Convert.ToDecimal from control text, so each of those controls must hold a number. Empty
        /// text throws FormatException before anything is written.
        /// </summary>
        private void GetCheckOut(string type, decimal moling)
        {
            // Stored-value card payments are blocked in chain mode unless the server is reachable
            // (PING_YN "1") and MEMBER is set. The same guard is repeated below for point earning.
            if (Convert.ToDecimal(this.txtCard.Text) != 0M)
            {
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
            }
            // A point rate is in use only when txtPoint.Tag is non-null, non-blank and not "0".
            // The same three tests decide the point-award branches inside the transaction.
            if ((this.txtPoint.Tag != null) && ((this.txtPoint.Tag.ToString().Trim() != "") && (this.txtPoint.Tag.ToString().Trim() != "0")))
            {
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
            }
            // OrderID is reused for both the card ledger and the credit ledger. MenberID becomes
            // non-empty only when a member's points or balance change, and that later triggers
            // building the upload record. Business collects the card ledger fields joined by "≡".
            string cmdText = "";
            SQLiteParameter[] arry;
            DataTable table;
            string OrderID = "";
            string MenberID = "";
            string Business = "";
            string memberConsum = "";
            DateTime serverTime;
            try
            {
                // A single server timestamp is taken once and reused for every stored time, the
                // month part of the ledger order IDs, and the business date and shift lookup. This
                // keeps all rows of one settlement consistent.
                serverTime = this.gf.GetServerTime();
                // Only the type "0" path checks change. A negative txtPriceL means the cash
                // entered is less than the amount due, so focus returns to txtPriceF with its text
                // selected and nothing is written.
                if ((Convert.ToDecimal(this.txtPriceL.Text) < 0M) && (type == "0"))
                {
                    this.ShowMessge(1, "付款金额不足，不能结帐！");
                    this.txtPriceF.Focus();
                    this.txtPriceF.Select(0, this.txtPriceF.Text.Length);
                }
                else
                {
                    // An arbitrary discount (txtSy greater than 0) needs a memo, and the method
                    // returns before opening the database if txtMemo is blank.
                    if (this.txtSy.Text.Trim() != "")
                    {
                        if (Convert.ToDecimal(this.txtSy.Text) > 0M)
                        {
                            if (this.txtMemo.Text.Trim() == "")
                            {
                                this.ShowMessge(1, "请输入进行任意打折的备注信息！");
                                return;
                            }
                        }
                    }
                    using (SQLiteConnection conn = SqlHelper.GetConnection())
                    {
                        conn.Open();
                        // Every write below goes through trans. If any step throws, the catch
                        // rolls back all of them, so points, balances, ledgers and the check-in
                        // update are stored together or not at all.
                        using (SQLiteTransaction trans = conn.BeginTransaction())
                        {
                            try
                            {
                                // This 33-slot array feeds the statement from
                                // GetUpdateTBCheckInQuery, and later code fills or replaces slots
                                // by index, so positions must not shift. The null slots are filled
                                // as follows: 4 SumShould, 6 DisCountType, 7 DisCountCard, 11
                                // DJDisCount, 21 SettleType, 22 ReceivedCash, 27 EndWorkTime and
                                // 31 EndOrderID. txtBank.Tag and txtGua.Tag are read with ToString
                                // here, so both must be non-null.
                                SQLiteParameter[] parameterValues = new SQLiteParameter[]
                                {new SQLiteParameter("InputID", txtInputID.Text), new SQLiteParameter("@ConsumPrice", txtPrice.Text), new SQLiteParameter("@BaseConsume", txtMin.Text), new SQLiteParameter("@Service", txtService.Text), null,
                                new SQLiteParameter("@CardDisCount", txtSale.Text), null, null, new SQLiteParameter("@PointCard", ""), new SQLiteParameter("@PointNum", "0"), new SQLiteParameter("@SuiyiDisCount", txtSy.Text), null, new SQLiteParameter("@ReceivedCard", txtCard.Text), new SQLiteParameter("@MenberID", ""), new SQLiteParameter("@CardID", ""),
                                new SQLiteParameter("@ReceivedTicket", txtCoupon.Text), new SQLiteParameter("@ReceivedIC", txtBank.Text), new SQLiteParameter("@ICCardNO", txtBank.Tag.ToString().Trim()), new SQLiteParameter("@ReceivedCredit", txtGua.Text), new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim()), new SQLiteParameter("@IsSettle", "2"), null, null, new SQLiteParameter("@SumCost", null),
                                new SQLiteParameter("@MPrice", null), new SQLiteParameter("@Memos", txtMemo.Text), new SQLiteParameter("@EndTime", serverTime.ToString("yyyy-MM-dd HH:mm:ss")), null, new SQLiteParameter("@EndUserID", ParamInfo.USER_ID), new SQLiteParameter("@EndPlaceID", ParamInfo.PLACE_ID), new SQLiteParameter("@EndCounterID", ParamInfo.COUNTER_ID), null,
                                new SQLiteParameter("Invoice", "0")
                                };
                                // A service fee credits a bonus row to the waiter stored on the
                                // check-in. A blank StrUserID is normalised to "0", and "0" means
                                // no waiter, so no row is inserted.
                                if (Convert.ToDecimal(this.txtService.Text) > 0M)
                                {
                                    cmdText = "select StrUserID from TBCheckIn where InputID=@InputID";
                                    string strUserID = ExecuteCheckOutScalar(cmdText, new SQLiteParameter("@InputID", this.txtInputID.Text)).ToString();
                                    if (strUserID == "")
                                    {
                                        strUserID = "0";
                                    }
                                    if (strUserID != "0")
                                    {
                                        arry = new SQLiteParameter[] { new SQLiteParameter("@UserID", strUserID), new SQLiteParameter("@InputID", this.txtInputID.Text), new SQLiteParameter("@Service", this.txtService.Text) };
                                        cmdText = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                    }
                                }
                                // SumShould is the larger of the consumption and the minimum
                                // charge, plus the service fee. For example, price 80, minimum 100
                                // and service 10 give 100 + 10 = 110. Slot 4 is later reused as
                                // AmountConsum in the card ledger and as Amount in the credit
                                // ledger.
                                if (Convert.ToDecimal(this.txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                                {
                                    parameterValues[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.txtService.Text));
                                }
                                else
                                {
                                    parameterValues[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(this.txtMin.Text) + Convert.ToDecimal(this.txtService.Text));
                                }
                                // MenberID starts empty and can be overwritten by the discount
                                // card, the point branch, or the stored-value card payment. The
                                // last assignment stands, so a card payment's member (set further
                                // down) takes precedence.
                                parameterValues[13] = new SQLiteParameter("@MenberID", "");
                                // When a card or plan discount is applied, a cmbDisCount value of
                                // "0" is stored as an empty DisCountType.
                                if (Convert.ToDecimal(this.txtSale.Text) > 0M)
                                {
                                    if (this.cmbDisCount.SelectedValue.ToString().Trim() == "0")
                                    {
                                        parameterValues[6] = new SQLiteParameter("@DisCountType", "");
                                    }
                                    else
                                    {
                                        parameterValues[6] = new SQLiteParameter("@DisCountType", this.cmbDisCount.SelectedValue.ToString());
                                    }
                                    // With no card found (btnFind.Tag blank), DisCountCard is
                                    // empty and the point branch below is skipped. PointCard and
                                    // PointNum then keep their initial "" and "0".
                                    if (this.btnFind.Tag.ToString().Trim() == "")
                                    {
                                        parameterValues[7] = new SQLiteParameter("@DisCountCard", "");
                                    }
                                    else
                                    {
                                        // A blank or "0" discount rate on txtDisCount records no
                                        // discount card. Otherwise the found card's id and the
                                        // member from txtName.Tag are stored.
                                        if ((this.txtDisCount.Tag.ToString().Trim() == "") || (this.txtDisCount.Tag.ToString().Trim() == "0"))
                                        {
                                            parameterValues[7] = new SQLiteParameter("@DisCountCard", "");
                                        }
                                        else
                                        {
                                            parameterValues[7] = new SQLiteParameter("@DisCountCard", this.btnFind.Tag.ToString().Trim());
                                            parameterValues[13] = new SQLiteParameter("@MenberID", this.txtName.Tag);
                                        }
                                        if ((this.txtPoint.Tag == null) || ((this.txtPoint.Tag.ToString().Trim() == "") || (this.txtPoint.Tag.ToString().Trim() == "0")))
                                        {
                                            parameterValues[8] = new SQLiteParameter("@PointCard", "");
                                            parameterValues[9] = new SQLiteParameter("@PointNum", "0");
                                        }
                                        else
                                        {
                                            parameterValues[13] = new SQLiteParameter("@MenberID", this.txtName.Tag);
                                            // Points earned = (txtPriceY − txtCoupon − txtSy) ×
                                            // rate. For example, (200 − 20 − 10) × 0.5 = 85 points
                                            // are added to the member, and the row is marked
                                            // States 'U'. PointNum repeats the same formula, so
                                            // both values must stay in step.
                                            arry = new SQLiteParameter[] { new SQLiteParameter("@Point", ((Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(this.txtCoupon.Text)) - Convert.ToDecimal(this.txtSy.Text)) * Convert.ToDecimal(this.txtPoint.Tag.ToString().Trim())), new SQLiteParameter("@MenberID", this.txtName.Tag.ToString().Trim()) };
                                            cmdText = "UPDATE TBMenberInfo SET Point=Point+@Point,States='U' WHERE MenberID=@MenberID";
                                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                            MenberID = this.txtName.Tag.ToString();
                                            parameterValues[8] = new SQLiteParameter("@PointCard", this.txtName.Tag.ToString().Trim());
                                            parameterValues[9] = new SQLiteParameter("@PointNum", ((Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(this.txtCoupon.Text)) - Convert.ToDecimal(this.txtSy.Text)) * Convert.ToDecimal(this.txtPoint.Tag.ToString()));
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a discount, the discount type and card are empty,
                                    // but points are still awarded by the same formula as in the
                                    // discount branch.
                                    parameterValues[6] = new SQLiteParameter("@DisCountType", "");
                                    parameterValues[7] = new SQLiteParameter("@DisCountCard", "");
                                    if ((this.txtPoint.Tag == null) || ((this.txtPoint.Tag.ToString().Trim() == "") || (this.txtPoint.Tag.ToString().Trim() == "0")))
                                    {
                                        parameterValues[8] = new SQLiteParameter("@PointCard", "");
                                        parameterValues[9] = new SQLiteParameter("@PointNum", "0");
                                    }
                                    else
                                    {
                                        parameterValues[13] = new SQLiteParameter("@MenberID", this.txtName.Tag);
                                        arry = new SQLiteParameter[] { new SQLiteParameter("@Point", ((Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(this.txtCoupon.Text)) - Convert.ToDecimal(this.txtSy.Text)) * Convert.ToDecimal(this.txtPoint.Tag.ToString().Trim())), new SQLiteParameter("@MenberID", this.txtName.Tag.ToString().Trim()) };
                                        cmdText = "UPDATE TBMenberInfo SET Point=Point+@Point,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                        MenberID = this.txtName.Tag.ToString();
                                        parameterValues[8] = new SQLiteParameter("@PointCard", this.txtName.Tag.ToString().Trim());
                                        parameterValues[9] = new SQLiteParameter("@PointNum", ((Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(this.txtCoupon.Text)) - Convert.ToDecimal(this.txtSy.Text)) * Convert.ToDecimal(this.txtPoint.Tag.ToString()));
                                    }
                                }
                                // Slot 10 is set again to the same txtSy text it was given at
                                // construction.
                                parameterValues[10] = new SQLiteParameter("@SuiyiDisCount", this.txtSy.Text);
                                // DJDisCount is the rounding difference sswrY − sswrL. For
                                // non-cash types it also includes moling. For example, sswrY
                                // 100.3, sswrL 100 and moling 0.5 give 0.3 + 0.5 = 0.8.
                                if (type == "0")
                                {
                                    parameterValues[11] = new SQLiteParameter("@DJDisCount", Convert.ToDecimal(this.sswrY) - Convert.ToDecimal(this.sswrL));
                                }
                                else
                                {
                                    parameterValues[11] = new SQLiteParameter("@DJDisCount", moling + Convert.ToDecimal(this.sswrY) - Convert.ToDecimal(this.sswrL));
                                }
                                parameterValues[12] = new SQLiteParameter("@ReceivedCard", this.txtCard.Text);
                                // A zero card payment leaves CardID empty. Otherwise the paying
                                // member from txtCard.Tag and the card from chkCard.Tag override
                                // any member set by the discount or point branches.
                                if (Convert.ToDecimal(this.txtCard.Text) == 0M)
                                {
                                    parameterValues[14] = new SQLiteParameter("@CardID", "");
                                }
                                else
                                {
                                    parameterValues[13] = new SQLiteParameter("@MenberID", this.txtCard.Tag);
                                    parameterValues[14] = new SQLiteParameter("@CardID", this.chkCard.Tag);
                                    // rdoCC selects payment from the stored Amount balance, ledger
                                    // Flag "3". Otherwise the payment is deducted from Point, Flag
                                    // "5". txtCard.Text is subtracted from whichever column
                                    // applies.
                                    if (this.rdoCC.Checked)
                                    {
                                        arry = new SQLiteParameter[] { new SQLiteParameter("@MenberID", this.txtCard.Tag.ToString()), new SQLiteParameter("@Amount", this.txtCard.Text) };
                                        cmdText = "UPDATE TBMenberInfo SET Amount=Amount-@Amount,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                        MenberID = this.txtCard.Tag.ToString();
                                    }
                                    else
                                    {
                                        arry = new SQLiteParameter[] { new SQLiteParameter("@MenberID", this.txtCard.Tag.ToString()), new SQLiteParameter("@Point", this.txtCard.Text) };
                                        cmdText = "UPDATE TBMenberInfo SET Point=Point-@Point,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                        MenberID = this.txtCard.Tag.ToString();
                                    }
                                    // There are 25 slots, one per column of the TBCardBusiness
                                    // insert below, filled in column order.
                                    arry = new SQLiteParameter[0x19];
                                    // The ledger order ID is SHOP_ID + yyyyMM + a four-digit
                                    // counter kept per member, shop and month. The SUBSTR bounds
                                    // come from SHOP_ID.Length. If the highest existing ID ends in
                                    // 0041, the next ends in 0042. With no rows yet, the counter
                                    // starts at 0001.
                                    this.strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID=@MenberID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))=@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";
                                    OrderID = ExecuteCheckOutScalar(this.strCom, new SQLiteParameter("@MenberID", this.txtCard.Tag.ToString()), new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()), new SQLiteParameter("@Month", serverTime.ToString("yyyyMM"))).ToString();
                                    if (OrderID.Trim() == "")
                                    {
                                        OrderID = ParamInfo.SHOP_ID + serverTime.ToString("yyyyMM") + "0001";
                                    }
                                    else
                                    {
                                        // Everything after the shop prefix and the six month
                                        // digits is parsed as the counter, so stored IDs must
                                        // follow this layout or Convert.ToInt32 throws.
                                        OrderID = ParamInfo.SHOP_ID + serverTime.ToString("yyyyMM") + Convert.ToInt32((Convert.ToInt32(OrderID.Substring(ParamInfo.SHOP_ID.Length + 6)) + 1)).ToString("0000");
                                    }
                                    // Each parameter value is appended to Business in the same
                                    // column order, separated by "≡". The last field, DownDate, is
                                    // added without a trailing separator.
                                    arry[0] = new SQLiteParameter("@MenberID", this.txtCard.Tag.ToString());
                                    Business = this.txtCard.Tag.ToString() + "≡";
                                    arry[1] = new SQLiteParameter("@OrderID", OrderID);
                                    Business = Business + OrderID + "≡";
                                    arry[2] = new SQLiteParameter("@CardID", this.chkCard.Tag);
                                    Business = Business + this.chkCard.Tag.ToString() + "≡";
                                    arry[3] = new SQLiteParameter("@ShopName", ParamInfo.SHOP_NM);
                                    Business = Business + ParamInfo.SHOP_NM + "≡";
                                    if (this.rdoCC.Checked)
                                    {
                                        arry[4] = new SQLiteParameter("@Flag", "3");
                                        Business = Business + "3≡";
                                    }
                                    else
                                    {
                                        arry[4] = new SQLiteParameter("@Flag", "5");
                                        Business = Business + "5≡";
                                    }
                                    arry[5] = new SQLiteParameter("@AmountInOut", "0");
                                    Business = Business + "0≡";
                                    arry[6] = new SQLiteParameter("@AmountService", "0");
                                    Business = Business + "0≡";
                                    arry[7] = new SQLiteParameter("@InputID", this.txtInputID.Text.Trim());
                                    Business = Business + this.txtInputID.Text.Trim() + "≡";
                                    // AmountConsum records the full SumShould from slot 4, not
                                    // only the part paid by card.
                                    arry[8] = new SQLiteParameter("@AmountConsum", parameterValues[4].Value);
                                    Business = Business + parameterValues[4].Value + "≡";
                                    if (this.rdoCC.Checked)
                                    {
                                        arry[9] = new SQLiteParameter("@AmountMoney", this.txtCard.Text);
                                        Business = Business + this.txtCard.Text + "≡";
                                        arry[10] = new SQLiteParameter("@AmountPoint", "0");
                                        Business = Business + "0≡";
                                    }
                                    else
                                    {
                                        arry[9] = new SQLiteParameter("@AmountMoney", "0");
                                        Business = Business + "0≡";
                                        arry[10] = new SQLiteParameter("@AmountPoint", this.txtCard.Text);
                                        Business = Business + this.txtCard.Text + "≡";
                                    }
                                    arry[11] = new SQLiteParameter("@GoodsID", "");
                                    Business = Business + "≡";
                                    arry[12] = new SQLiteParameter("@GoodsNum", "0");
                                    Business = Business + "0≡";
                                    arry[13] = new SQLiteParameter("@MinusPoint", "0");
                                    Business = Business + "0≡";
                                    arry[14] = new SQLiteParameter("@MenberIDMobile", "");
                                    Business = Business + "≡";
                                    arry[15] = new SQLiteParameter("@CardIDMobile", "");
                                    Business = Business + "≡";
                                    arry[0x10] = new SQLiteParameter("@AmountMobile", "0");
                                    Business = Business + "0≡";
                                    cmdText = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID=@MenberID";
                                    // The balance is read after the debit UPDATE, inside the
                                    // transaction. No member row
                                    // records zero balances.
                                    table = ExecuteCheckOutTable(trans, cmdText, new SQLiteParameter("@MenberID", this.txtCard.Tag.ToString()));
                                    // The balance slots 17 and 18 sit between AmountMobile and
                                    // NewCardID, matching the column list in the insert.
                                    if (table.Rows.Count == 0)
                                    {
                                        arry[0x11] = new SQLiteParameter("@AmountBalance", "0");
                                        Business = Business + "0≡";
                                        arry[0x12] = new SQLiteParameter("@PointBalance", "0");
                                        Business = Business + "0≡";
                                    }
                                    else
                                    {
                                        arry[0x11] = new SQLiteParameter("@AmountBalance", table.Rows[0]["Amount"].ToString());
                                        Business = Business + table.Rows[0]["Amount"].ToString() + "≡";
                                        arry[0x12] = new SQLiteParameter("@PointBalance", table.Rows[0]["Point"].ToString());
                                        Business = Business + table.Rows[0]["Point"].ToString() + "≡";
                                    }
                                    arry[0x13] = new SQLiteParameter("@NewCardID", "");
                                    Business = Business + "≡";
                                    arry[20] = new SQLiteParameter("@InDate", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    Business = Business + serverTime.ToString("yyyy-MM-dd HH:mm:ss") + "≡";
                                    arry[0x15] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);
                                    Business = Business + ParamInfo.USER_ID + "≡";
                                    arry[0x16] = new SQLiteParameter("@UserName0", ParamInfo.USER_NAME);
                                    Business = Business + ParamInfo.USER_NAME + "≡";
                                    arry[0x17] = new SQLiteParameter("@UserName1", ParamInfo.USER_NAME);
                                    Business = Business + ParamInfo.USER_NAME + "≡";
                                    arry[0x18] = new SQLiteParameter("@DownDate", serverTime.ToString("yyyyMMddHHmmss"));
                                    Business = Business + serverTime.ToString("yyyyMMddHHmmss");
                                    // The column list and the VALUES list must stay in the same
                                    // order as the arry slots and the Business fields.
                                    cmdText = "INSERT INTO TBCardBusiness ";
                                    cmdText = cmdText + "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                                    cmdText = cmdText + "VALUES";
                                    cmdText = cmdText + "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                }
                                // A credit company in txtGua.Tag posts the bill to that company's
                                // account. Its order ID uses the same prefix and month scheme, but
                                // the counter is taken from the last four characters of the
                                // highest ID.
                                if (this.txtGua.Tag.ToString().Trim() != "")
                                {
                                    cmdText = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID=@CompanyID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))=@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";
                                    OrderID = ExecuteCheckOutScalar(cmdText, new SQLiteParameter("@CompanyID", this.txtGua.Tag.ToString()), new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()), new SQLiteParameter("@Month", serverTime.ToString("yyyyMM"))).ToString();
                                    if (OrderID.Trim() == "")
                                    {
                                        OrderID = ParamInfo.SHOP_ID + serverTime.ToString("yyyyMM") + "0001";
                                    }
                                    else
                                    {
                                        OrderID = ParamInfo.SHOP_ID + serverTime.ToString("yyyyMM") + Convert.ToInt32((Convert.ToInt32(OrderID.Substring(OrderID.Length - 4)) + 1)).ToString("0000");
                                    }
                                    // BalanceAmount is the company's previous credit total in
                                    // chkGua.Tag plus this charge. For example, 300 + 50 = 350.
                                    arry = new SQLiteParameter[] { new SQLiteParameter("@CompanyID", this.txtGua.Tag.ToString().Trim()), new SQLiteParameter("@OrderID", OrderID), new SQLiteParameter("@InputID", this.txtInputID.Text.Trim()), new SQLiteParameter("@Amount", parameterValues[4].Value), new SQLiteParameter("@CreditAmount", this.txtGua.Text), new SQLiteParameter("@BalanceAmount", Convert.ToDecimal(this.chkGua.Tag) + Convert.ToDecimal(this.txtGua.Text)), new SQLiteParameter("@InDate", serverTime.ToString("yyyy-MM-dd HH:mm:ss")), new SQLiteParameter("@InUser", ParamInfo.USER_ID), new SQLiteParameter("@UserName0", ParamInfo.USER_NAME), new SQLiteParameter("@UserName1", ParamInfo.USER_NAME), new SQLiteParameter("@DownDate", serverTime.ToString("yyyyMMddHHmmss")) };
                                    cmdText = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                    // The company's Amount grows by SumShould, and CreditAmount is
                                    // replaced with the new total just written to the credit
                                    // ledger.
                                    arry = new SQLiteParameter[] { new SQLiteParameter("@Amount", parameterValues[4].Value), new SQLiteParameter("@CreditAmount", Convert.ToDecimal(this.chkGua.Tag) + Convert.ToDecimal(this.txtGua.Text)), new SQLiteParameter("@CompanyID", this.txtGua.Tag.ToString().Trim()) };
                                    cmdText = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                }
                                // IsSettle is set to "2", the same value slot 20 already held.
                                parameterValues[20] = new SQLiteParameter("@IsSettle", "2");
                                // For type "0", cash received = deposit + (cash tendered −
                                // change). For example, 50 + (200 − 30) = 220. For other types it
                                // is deposit + txtJEDJ.
                                if (type == "0")
                                {
                                    parameterValues[0x15] = new SQLiteParameter("@SettleType", "5");
                                    parameterValues[0x16] = new SQLiteParameter("@ReceivedCash", Convert.ToDecimal(this.txtDeposit.Text) + (Convert.ToDecimal(this.txtPriceF.Text) - Convert.ToDecimal(this.txtPriceL.Text)));
                                }
                                else
                                {
                                    parameterValues[0x15] = new SQLiteParameter("@SettleType", type);
                                    parameterValues[0x16] = new SQLiteParameter("@ReceivedCash", Convert.ToDecimal(this.txtDeposit.Text) + Convert.ToDecimal(this.txtJEDJ.Text));
                                }
                                // A negative cash amount is clamped to 0 before it is stored and
                                // before it is subtracted from the table's deposit.
                                if (Convert.ToInt32(parameterValues[0x16].Value) < 0)
                                {
                                    parameterValues[0x16].Value = 0;
                                }
                                // The loop totals cost (CPrice × Counts) and MPrice × Counts over
                                // every grid row. For example, rows 5 × 2 and 3 × 1 give a cost of
                                // 13. It also writes each item's ZPrice into its TBConsumList
                                // SPrice.
                                decimal sumCost = 0M;
                                decimal sumMPrice = 0M;
                                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                                {
                                    sumCost += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                                    sumMPrice += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                                    arry = new SQLiteParameter[] { new SQLiteParameter("@SPrice", this.gvConsum.Rows[i].Cells["ZPrice"].Value), new SQLiteParameter("@InputID", this.gvConsum.Rows[i].Cells["InputID"].Value), new SQLiteParameter("@OrderNo", this.gvConsum.Rows[i].Cells["OrderNo"].Value) };
                                    cmdText = "UPDATE TBConsumList SET SPrice=@SPrice WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, cmdText, arry);
                                }
                                parameterValues[0x17] = new SQLiteParameter("@SumCost", sumCost);
                                parameterValues[0x18] = new SQLiteParameter("@MPrice", sumMPrice);
                                // The business date rolls back one day when the settlement time is
                                // earlier than the earliest shift start, compared as HHmm numbers.
                                // For example, settling at 0230 with an earliest start of 0600
                                // stores the previous day. With no shifts defined, today is used.
                                cmdText = "SELECT MIN(StartTime) FROM TBOrderList";
                                string minStartTime = SqlHelper.ExecuteScalar(CommandType.Text, cmdText).ToString();
                                if (minStartTime.Trim() == "")
                                {
                                    parameterValues[0x1b] = new SQLiteParameter("@EndWorkTime", serverTime.ToString("yyyyMMdd"));
                                }
                                else if (Convert.ToInt32(serverTime.ToString("HHmm")) < Convert.ToInt32(minStartTime))
                                {
                                    parameterValues[0x1b] = new SQLiteParameter("@EndWorkTime", serverTime.AddDays(-1.0).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    parameterValues[0x1b] = new SQLiteParameter("@EndWorkTime", serverTime.ToString("yyyyMMdd"));
                                }
                                // Shifts are read in StartTime order, and StartTime is expected as
                                // at least four characters HHmm. No shifts store "1", one shift is
                                // always chosen, and with several shifts the loop below picks the
                                // window that contains the time.
                                cmdText = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                table = SqlHelper.ExecuteTables(CommandType.Text, cmdText);
                                if (table.Rows.Count == 0)
                                {
                                    parameterValues[0x1f] = new SQLiteParameter("@EndOrderID", "1");
                                }
                                else if (table.Rows.Count == 1)
                                {
                                    parameterValues[0x1f] = new SQLiteParameter("@EndOrderID", table.Rows[0]["OrderID"].ToString());
                                }
                                else
                                {
                                    // With shifts at 0600, 1400 and 2200, a time of 1500 matches
                                    // the second shift's non-final window [1400, 2200). A time of
                                    // 0300 matches only the final shift, because it is before the
                                    // first start.
                                    for (int j = 0; j < table.Rows.Count; j++)
                                    {
                                        // The final shift's window runs from its start today to
                                        // the first shift's start tomorrow, and also covers the
                                        // time before today's first shift start. If no window
                                        // matches, slot 31 stays null.
                                        if ((j == (table.Rows.Count - 1)) && ((((Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + table.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + table.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime) && (serverTime < Convert.ToDateTime(serverTime.AddDays(1.0).ToString("yyyy-MM-dd ") + table.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + table.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))) || (serverTime < Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + table.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + table.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))) || false))
                                        {
                                            parameterValues[0x1f] = new SQLiteParameter("@EndOrderID", table.Rows[j]["OrderID"].ToString());
                                            continue;
                                        }
                                        // A non-final shift matches when today's start of this
                                        // shift ≤ now < today's start of the next shift. The
                                        // windows do not overlap, so at most one assignment
                                        // happens here.
                                        if ((j != (table.Rows.Count - 1)) && ((((Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + table.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + table.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime) && (serverTime < Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + table.Rows[j + 1]["StartTime"].ToString().Substring(0, 2) + ":" + table.Rows[j + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))) || false) || false))
                                        {
                                            parameterValues[0x1f] = new SQLiteParameter("@EndOrderID", table.Rows[j]["OrderID"].ToString());
                                        }
                                    }
                                }
                                // The check-in update runs only after all 33 slots, including
                                // SumCost, MPrice and the shift values, have been filled.
                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.GetUpdateTBCheckInQuery(), parameterValues);
                                // For a member whose points or balance changed, this reads the
                                // updated Point and Amount inside the transaction and builds
                                // VPN_ID≡MenberID≡Point≡Amount≌Business. Business is filled only
                                // on the card payment path, so a points-only change ends the
                                // record at "≌".
                                if (MenberID != "")
                                {
                                    DataTable memberTable = ExecuteCheckOutTable(trans, "select Point,Amount from TBMenberInfo where MenberID=@MenberID", new SQLiteParameter("@MenberID", MenberID));
                                    cmdText = ParamInfo.VPN_ID + "≡" + MenberID + "≡" + memberTable.Rows[0]["Point"].ToString() + "≡" + memberTable.Rows[0]["Amount"].ToString() + "≌" + Business;
                                    memberConsum = cmdText;
                                }
                                // The table's running Amount grows by txtPrice, and its Deposit
                                // shrinks by the clamped cash amount stored in slot 22.
                                arry = new SQLiteParameter[] { new SQLiteParameter("@Amount", this.txtPrice.Text), new SQLiteParameter("@Deposit", parameterValues[0x16].Value), new SQLiteParameter("@TableID", this.id_) };
                                this.strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.strCom, arry);
                                // When QIANXIANG is "1", a fixed raw control string is sent to the
                                // system default printer before the commit.
                                if (ParamInfo.QIANXIANG == "1")
                                {
                                    string printerName = new PrintDocument().PrinterSettings.PrinterName;
                                    string printerData = "" + '\x001b' + 'p' + '\0' + '<' + 'ÿ';
                                    RawPrinterHelper.SendStringToPrinter(printerName, printerData);
                                }
                                // The commit happens only after all writes and the printer send
                                // succeed. An exception from any of them reaches the catch and
                                // rolls everything back.
                                trans.Commit();
                            }
                            catch (Exception exception)
                            {
                                trans.Rollback();
                                throw exception;
                            }
                        }
                    }
                    // The member record is sent through gf only after the commit and outside the
                    // transaction, so the settlement stays stored even if this call throws.
                    if (memberConsum != "")
                    {
                        this.gf.addServerMemberConsum(memberConsum);
                    }
                    // PRINTPAGE0 is both the switch and the copy count. Each of the 16 receipt
                    // lines is filled only when its amount applies, and the others stay null.
                    if (ParamInfo.PRINTPAGE0 != "0")
                    {
                        string[] body = new string[] { "账单号：" + this.txtInputID.Text.Trim(), "餐台号：" + this.txtTable.Text + "   [" + this.txtGuestCount.Text + "位]", "消费 总 额：" + this.txtPrice.Text, null, null, null, null, null, null, null, null, null, null, null, null, null };
                        if (ParamInfo.PRINTNUMTYPE != "0")
                        {
                            // When PRINTNUMTYPE is not "0", the table line is replaced with a
                            // sequence number taken from characters 8 to 11 of the bill ID, so
                            // InputID must be at least 12 characters long.
                            body[1] = "顺序号：" + this.txtInputID.Text.Trim().Substring(8, 4) + "   [" + this.txtGuestCount.Text + "位]";
                        }
                        // The amount due starts from txtPriceY, and each non-cash payment and the
                        // arbitrary discount are subtracted from it. For example, 200 − 50 card −
                        // 20 coupon = 130.
                        decimal payable = Convert.ToDecimal(this.txtPriceY.Text);
                        if (Convert.ToDecimal(this.txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                        {
                            body[3] = "最低 消 费：" + this.txtMin.Text;
                        }
                        if (Convert.ToDecimal(this.txtDeposit.Text) > 0M)
                        {
                            body[4] = "押金 金 额：" + this.txtDeposit.Text;
                        }
                        if (Convert.ToDecimal(this.txtService.Text) > 0M)
                        {
                            body[5] = "服  务  费：" + this.txtService.Text;
                        }
                        // The discount label depends on the type. A cmbDisCount value of "0" means
                        // member card, no member in txtName.Tag means a plan, and otherwise both
                        // are used.
                        if (Convert.ToDecimal(this.txtSale.Text) > 0M)
                        {
                            if (this.cmbDisCount.SelectedValue.ToString() == "0")
                            {
                                body[6] = "会员卡打折：" + this.txtSale.Text;
                            }
                            else if (this.txtName.Tag.ToString().Trim() == "")
                            {
                                body[6] = "方案 打 折：" + this.txtSale.Text;
                            }
                            else
                            {
                                body[6] = "打折方案/会员卡打折：" + this.txtSale.Text;
                            }
                        }
                        if (Convert.ToDecimal(this.txtCard.Text) > 0M)
                        {
                            body[7] = "存储卡支付：" + this.txtCard.Text;
                            payable -= Convert.ToDecimal(this.txtCard.Text);
                        }
                        if (Convert.ToDecimal(this.txtCoupon.Text) > 0M)
                        {
                            body[8] = "代金卷卡支付：" + this.txtCoupon.Text;
                            payable -= Convert.ToDecimal(this.txtCoupon.Text);
                        }
                        if (Convert.ToDecimal(this.txtBank.Text) > 0M)
                        {
                            body[9] = "银行卡支付：" + this.txtBank.Text;
                            payable -= Convert.ToDecimal(this.txtBank.Text);
                        }
                        if (Convert.ToDecimal(this.txtGua.Text) > 0M)
                        {
                            body[10] = "单位 挂 账：" + this.txtGua.Text;
                            payable -= Convert.ToDecimal(this.txtGua.Text);
                        }
                        if (Convert.ToDecimal(this.txtSy.Text) > 0M)
                        {
                            body[11] = "任意 打 折：" + this.txtSy.Text;
                            payable -= Convert.ToDecimal(this.txtSy.Text);
                        }
                        // Cash settlements print the amount due, the cash tendered and the change.
                        // Other types print the rounding amount, show txtJEDJ as both due and
                        // received, and fix the change at 0.0.
                        if (type == "0")
                        {
                            body[12] = "应付 金 额：" + payable.ToString("0.0");
                            body[13] = "实收 现 金：" + Convert.ToDecimal(this.txtPriceF.Text).ToString("0.0");
                            body[14] = "找零 金 额：" + Convert.ToDecimal(this.txtPriceL.Text).ToString("0.0");
                        }
                        else
                        {
                            body[12] = "抹零 金 额：" + moling.ToString("0.0");
                            body[13] = "应付 金 额：" + Convert.ToDecimal(this.txtJEDJ.Text).ToString("0.0");
                            body[14] = "实收 现 金：" + Convert.ToDecimal(this.txtJEDJ.Text).ToString("0.0");
                            body[15] = "找零 金 额：0.0";
                        }
                        // Item lines are built by BuyFlag. Flags 1 and 5 print SPrice × Counts.
                        // Flags 2 "(退)" and 4 "(转)" print only when PRINTBACK is "0". Flag 3 "(增)"
                        // always prints. Flags 2, 3 and 4 show 0.0, and any other flag is left
                        // off.
                        DataTable printTable = this.CreatePrintTable(1);
                        for (int k = 0; k < this.gvConsum.Rows.Count; k++)
                        {
                            DataRow row;
                            if ((this.gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() == "1") || (this.gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() == "5"))
                            {
                                row = printTable.NewRow();
                                row["NM"] = this.gvConsum.Rows[k].Cells["MenuName"].Value.ToString();
                                row["NUM"] = this.gvConsum.Rows[k].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[k].Cells["Counts"].Value.ToString();
                                row["PC"] = Convert.ToDecimal((Convert.ToDecimal(this.gvConsum.Rows[k].Cells["SPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[k].Cells["Counts"].Value))).ToString("0.0");
                                printTable.Rows.Add(row);
                            }
                            else if (this.gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() == "2")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    row = printTable.NewRow();
                                    row["NM"] = this.gvConsum.Rows[k].Cells["MenuName"].Value.ToString() + "(退)";
                                    row["NUM"] = this.gvConsum.Rows[k].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[k].Cells["Counts"].Value.ToString();
                                    row["PC"] = "0.0";
                                    printTable.Rows.Add(row);
                                }
                            }
                            else if (this.gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() == "4")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    row = printTable.NewRow();
                                    row["NM"] = this.gvConsum.Rows[k].Cells["MenuName"].Value.ToString() + "(转)";
                                    row["NUM"] = this.gvConsum.Rows[k].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[k].Cells["Counts"].Value.ToString();
                                    row["PC"] = "0.0";
                                    printTable.Rows.Add(row);
                                }
                            }
                            else if (this.gvConsum.Rows[k].Cells["BuyFlag"].Value.ToString() == "3")
                            {
                                row = printTable.NewRow();
                                row["NM"] = this.gvConsum.Rows[k].Cells["MenuName"].Value.ToString() + "(增)";
                                row["NUM"] = this.gvConsum.Rows[k].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[k].Cells["Counts"].Value.ToString();
                                row["PC"] = "0.0";
                                printTable.Rows.Add(row);
                            }
                        }
                        // The same table and body are printed PRINTPAGE0 times, so the setting
                        // must hold an integer.
                        for (int m = 0; m < Convert.ToInt32(ParamInfo.PRINTPAGE0); m++)
                        {
                            this.PrintCheckOutTag(printTable, body);
                        }
                    }
                    // The kitchen tag prints whether or not receipts were printed. The form then
                    // closes with OK, which tells the caller the bill is settled.
                    this.PrintCookTag();
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors from validation, the transaction, the upload or printing all reach the
                // caller of GetCheckOut.
                throw ex;
            }
        }

        /// <summary>
        /// Runs one scalar query on a fresh connection, separate from any open transaction, and
        /// disposes the connection when done. The order ID lookups and the waiter lookup use it, so
        /// it does not see writes made earlier in the settlement transaction.
        /// </summary>
        private static object ExecuteCheckOutScalar(string cmdText, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = SqlHelper.GetConnection())
            using (SQLiteCommand command = new SQLiteCommand(cmdText, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Fills a DataTable on a fresh connection that is never opened explicitly. The data
        /// adapter opens and closes it itself during Fill.
        /// </summary>
        private static DataTable ExecuteCheckOutTable(string cmdText, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = SqlHelper.GetConnection())
            using (SQLiteCommand command = new SQLiteCommand(cmdText, connection))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                command.Parameters.AddRange(parameters);
                DataTable result = new DataTable();
                adapter.Fill(result);
                return result;
            }
        }

        /// <summary>
        /// Runs the query on the connection of the given transaction, so it sees its uncommitted
        /// writes.
        /// </summary>
        private static DataTable ExecuteCheckOutTable(SQLiteTransaction trans, string cmdText, params SQLiteParameter[] parameters)
        {
            // Binding the command to trans.Connection and trans needs no Open call, because the
            // transaction's connection is already open.
            using (SQLiteCommand command = new SQLiteCommand(cmdText, trans.Connection, trans))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                command.Parameters.AddRange(parameters);
                DataTable result = new DataTable();
                adapter.Fill(result);
                return result;
            }
        }
    }
}
