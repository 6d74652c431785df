/*
 * Settles a table's bill once a WeChat or Alipay result string arrives, where the first character
 * names the channel. If the string holds the error marker, it only shows a failure image and
 * message. Otherwise, for "1" or "2", it opens one SQLite transaction and writes every change
 * through it: waiter bonus, member points or stored-value deductions, the card and company-credit
 * ledger rows, line sale prices, the TBCheckIn settlement row with its shift and business day, and
 * the table's totals. The receipts are printed before the commit. QueryScalar serves the lookups
 * that run on their own connection. After the commit, a member change is pushed through
 * gf.addServerMemberConsum, cook tags are printed and the form closes with OK; any exception
 * inside the transaction rolls back and is rethrown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutA : BaseForm
    {
        /// <summary>
        /// Opens a fresh connection from SqlHelper.GetConnection, runs one parameterized statement
        /// and returns the first column of the first row. The connection is disposed on return and
        /// is separate from any transaction the caller holds. Callers call ToString on the result:
        /// a MAX over no matching rows yields DBNull, which prints as "", and that is why the
        /// callers test the string for "".
        /// </summary>
        private static object QueryScalar(string sql, params SQLiteParameter[] parms)
        {
            using (SQLiteConnection c = SqlHelper.GetConnection())
            {
                c.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
                {
                    cmd.Parameters.AddRange(parms);
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Same pattern as QueryScalar, but it returns every row by filling a new DataTable through
        /// a SQLiteDataAdapter built on the command.
        /// </summary>
        private static DataTable QueryTable(string sql, params SQLiteParameter[] parms)
        {
            using (SQLiteConnection c = SqlHelper.GetConnection())
            {
                c.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    // The parameters must be attached before Fill, because the adapter runs cmd
                    // only when Fill is called.
                    cmd.Parameters.AddRange(parms);
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            }
        }

        /// <summary>
        /// Handles the payment-channel reply in data. The first character selects the channel: "1"
        /// means WeChat and "2" means Alipay. An error marker anywhere in the string means the bill
        /// was not paid.
        /// </summary>
        public void WexinPayOK(string data)
        {
            // The marker is searched anywhere in data, not only at the start. On this path nothing
            // is written to the database and the form stays open, so the cashier can see the
            // failure message.
            if (data.IndexOf("错误：") > -1)//未支付
            {
                WxImg.Image = Properties.Resources.NoPay;
                // Only a leading "1" picks the WeChat failure text; any other first character,
                // including "2", shows the Alipay text.
                if(data.Substring(0,1)=="1")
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
                // These locals are shared by every step of the settle branch. parm is rebuilt for
                // each statement and reused.
                string sCom = "";
                SQLiteParameter[] parm = null;
                DataTable dt;
                string OrderID = "";
                // A single server timestamp is taken once and used for every InDate, EndTime,
                // DownDate, OrderID month, business day and shift check below, so all rows written
                // by one settlement carry the same instant.
                DateTime sTime = gf.GetServerTime();
                // MenberID_ stays "" unless some member's points or stored value are changed. It
                // later decides whether the member summary is built and synced after the commit.
                string MenberID_ = "";
                // noc collects a "≡"-separated copy of the card ledger row, and later a member
                // header. It is sent to gf.addServerMemberConsum only after a successful commit.
                string noc = "";

                // A leading "1" marks WeChat and "2" Alipay; both settle the bill here.
                if (data.Substring(0, 1) == "1" || data.Substring(0, 1) == "2")//打印小票去微信微信支付完成
                {//修改订单信息
                    // Every write below passes sqlTran, so the settlement either lands completely
                    // or not at all. Commit is the last step in the try, after printing.
                    using (SQLiteConnection conn = SqlHelper.GetConnection())
                    {
                        conn.Open();
                        using (SQLiteTransaction sqlTran = conn.BeginTransaction())
                        {
                            try
                            {
                                WxImg.Image = Properties.Resources.OKPay;

                                // parmIn holds the 33 values for the TBCheckIn statement returned
                                // by GetUpdateTBCheckInQuery. Slot 13 (@MenberID) is assigned up
                                // to three times: first "", then the discount or points member
                                // from txtName.Tag, and finally the stored-value card member from
                                // txtCard.Tag. The last assignment wins.
                                SQLiteParameter[] parmIn = new SQLiteParameter[33];
                                parmIn[0] = new SQLiteParameter("InputID", txtInputID.Text);
                                parmIn[1] = new SQLiteParameter("@ConsumPrice", txtPrice.Text);
                                parmIn[2] = new SQLiteParameter("@BaseConsume", txtMin.Text);
                                parmIn[3] = new SQLiteParameter("@Service", txtService.Text);
                                //相关人员提成
                                if (Convert.ToDecimal(txtService.Text) > 0)//服务费
                                {
                                    string sCom_ = "select StrUserID from TBCheckIn where InputID=@InputID";
                                    string iCount = QueryScalar(sCom_, new SQLiteParameter("@InputID", txtInputID.Text)).ToString();
                                    // An empty StrUserID, which is how DBNull prints, is turned
                                    // into "0". That means no waiter, so no TBWaiterBonus row is
                                    // inserted.
                                    if (iCount == "")//当班
                                    {
                                        iCount = "0";
                                    }
                                    if (iCount != "0")//当班
                                    {
                                        SQLiteParameter[] parm_ = new SQLiteParameter[3];
                                        parm_[0] = new SQLiteParameter("@UserID", iCount);
                                        parm_[1] = new SQLiteParameter("@InputID", txtInputID.Text);
                                        parm_[2] = new SQLiteParameter("@Service", txtService.Text);
                                        sCom = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                        SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm_);
                                    }
                                }
                                // @SumShould is the larger of the bill total and the minimum
                                // charge, plus the service fee. For example, with a price of 80, a
                                // minimum of 100 and service of 10 the result is 110; with a price
                                // of 120 it is 130. Later steps reuse this value through
                                // parmIn[4].Value.
                                if(Convert.ToDecimal(txtPrice.Text)>Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                                {
                                     parmIn[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                                }
                                else
                                {
                                     parmIn[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                                }
                                
                                parmIn[5] = new SQLiteParameter("@CardDisCount", txtSale.Text);
                                // Defaults for the member and points fields. The branches below
                                // overwrite them only when a card or a point rate applies.
                                parmIn[13] = new SQLiteParameter("@MenberID", "");
                                //消费卡积分数据有关信息
                                parmIn[8] = new SQLiteParameter("@PointCard", "");
                                parmIn[9] = new SQLiteParameter("@PointNum", "0");
                                // A discount is present. The discount type is stored only when the
                                // combo value is not "0". A discount card and its member are
                                // recorded only when btnFind.Tag is set and txtDisCount.Tag is
                                // neither "" nor "0".
                                if (Convert.ToDecimal(txtSale.Text) > 0)//消费卡打折不可分单会员
                                {
                                    if (cmbDisCount.SelectedValue.ToString().Trim() == "0")
                                    {
                                        parmIn[6] = new SQLiteParameter("@DisCountType", "");
                                    }
                                    else
                                    {
                                        parmIn[6] = new SQLiteParameter("@DisCountType", cmbDisCount.SelectedValue.ToString());
                                    }
                                    // When btnFind.Tag is empty, the points step inside this
                                    // branch is skipped as well, so PointCard and PointNum keep
                                    // the defaults set above.
                                    if (btnFind.Tag.ToString().Trim() == "")
                                    {
                                        parmIn[7] = new SQLiteParameter("@DisCountCard", "");
                                    }
                                    else
                                    {
                                        if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")//是否绑定卡折扣
                                        {
                                            parmIn[7] = new SQLiteParameter("@DisCountCard", "");
                                        }
                                        else
                                        {
                                            parmIn[7] = new SQLiteParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                            parmIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);
                                        }
                                        // Points accrue only when txtPoint.Tag holds a rate other
                                        // than "" or "0".
                                        if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                        {
                                            parmIn[8] = new SQLiteParameter("@PointCard", "");
                                            parmIn[9] = new SQLiteParameter("@PointNum", "0");
                                        }
                                        else
                                        {
                                            parmIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);
                                            parm = new SQLiteParameter[2];
                                            // Points added equal (txtPriceY − txtCoupon − txtSy) ×
                                            // rate. For example, (200 − 20 − 10) × 0.5 gives 85.
                                            // The member row is also marked States='U'. The same
                                            // figure is stored in @PointNum at index 9.
                                            parm[0] = new SQLiteParameter("@PointAdd", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString().Trim()));
                                            parm[1] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                            sCom = "UPDATE TBMenberInfo SET Point=Point+@PointAdd,States='U' WHERE MenberID=@MenberID";
                                            SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                            MenberID_ = txtName.Tag.ToString();
                                            parmIn[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                            parmIn[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a discount, the discount fields are blank, but
                                    // points still accrue from txtPoint.Tag using the same formula
                                    // as the discount branch.
                                    parmIn[6] = new SQLiteParameter("@DisCountType", "");
                                    parmIn[7] = new SQLiteParameter("@DisCountCard", "");
                                    //针对会员卡消费获得积分
                                    if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")//不绑会员卡
                                    {
                                        parmIn[8] = new SQLiteParameter("@PointCard", "");
                                        parmIn[9] = new SQLiteParameter("@PointNum", "0");
                                    }
                                    else
                                    {
                                        parmIn[13] = new SQLiteParameter("@MenberID", txtName.Tag);
                                        parm = new SQLiteParameter[2];
                                        // Same points formula as above: (txtPriceY − txtCoupon −
                                        // txtSy) × txtPoint.Tag, added to TBMenberInfo.Point
                                        // inside the transaction.
                                        parm[0] = new SQLiteParameter("@PointAdd", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString().Trim()));
                                        parm[1] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                        sCom = "UPDATE TBMenberInfo SET Point=Point+@PointAdd,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                        MenberID_ = txtName.Tag.ToString();
                                        parmIn[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                        parmIn[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                                    }
                                }
                                parmIn[10] = new SQLiteParameter("@SuiyiDisCount",txtSy.Text);
                                //微信抹零账务数据
                                parmIn[11] = new SQLiteParameter("@DJDisCount",(Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text) + Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL)).ToString("0.0"));
                                
                                parmIn[12] = new SQLiteParameter("@ReceivedCard",txtCard.Text);        
                                // The stored-value card steps run only when txtCard is non-zero.
                                // The card's member then replaces any earlier @MenberID.
                                if (Convert.ToDecimal(txtCard.Text) == 0)
                                {
                                    parmIn[14] = new SQLiteParameter("@CardID","");
                                }
                                else
                                {
                                    parmIn[13] = new SQLiteParameter("@MenberID", txtCard.Tag);
                                    parmIn[14] = new SQLiteParameter("@CardID", chkCard.Tag);
                                    // The same txtCard figure is taken either from the member's
                                    // Amount, when rdoCC is checked, or from their Point balance
                                    // otherwise. Both set States='U'.
                                    if (rdoCC.Checked)
                                    {
                                        parm = new SQLiteParameter[2];
                                        parm[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                        parm[1] = new SQLiteParameter("@Amount", txtCard.Text);
                                        ////存储卡消费 	               
                                        sCom = "UPDATE TBMenberInfo SET Amount=Amount-@Amount,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                        MenberID_ = txtCard.Tag.ToString();
                                    }
                                    else
                                    {
                                        parm = new SQLiteParameter[2];
                                        parm[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                        parm[1] = new SQLiteParameter("@Point", txtCard.Text);
                                        ////储值卡积分抵扣消费 
                                        sCom = "UPDATE TBMenberInfo SET Point=Point-@Point,States='U' WHERE MenberID=@MenberID";
                                        SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                        MenberID_ = txtCard.Tag.ToString();
                                    }
                                    //写储值卡支付交易流水
                                    parm = new SQLiteParameter[25];
                                    // The next ledger OrderID is built per member, shop and month
                                    // as SHOP_ID + yyyyMM + a four-digit sequence. The stored
                                    // prefix is upper-cased before comparing, so shop ids
                                    // differing only in case still match.
                                    strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID=@MenberID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))=@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";
                                    OrderID = QueryScalar(strCom,
                                        new SQLiteParameter("@MenberID", txtCard.Tag.ToString()),
                                        new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()),
                                        new SQLiteParameter("@Month", sTime.ToString("yyyyMM"))).ToString();
                                    // With no earlier order this month, the sequence starts at
                                    // "0001".
                                    if (OrderID.Trim() == "")
                                    {
                                        OrderID = ParamInfo.SHOP_ID + sTime.ToString("yyyyMM") + "0001";
                                    }
                                    else
                                    {
                                        // The sequence is read from just after the shop id and
                                        // month. For a three-character SHOP_ID that is index 9
                                        // onward, so a maximum ending in "0007" gives "0008". Past
                                        // 9999 the "0000" format simply prints five digits.
                                        OrderID = ParamInfo.SHOP_ID + sTime.ToString("yyyyMM") + Convert.ToInt32(Convert.ToInt32(OrderID.Substring(ParamInfo.SHOP_ID.Length + 6)) + 1).ToString("0000");
                                    }
                                    // Each TBCardBusiness parameter is also appended to noc in the
                                    // same order, followed by "≡". noc therefore mirrors the
                                    // inserted row, and the last field (DownDate) has no trailing
                                    // separator.
                                    parm[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                    noc = txtCard.Tag.ToString() + "≡";
                                    parm[1] = new SQLiteParameter("@OrderID", OrderID);
                                    noc += OrderID + "≡";
                                    parm[2] = new SQLiteParameter("@CardID", chkCard.Tag);
                                    noc += chkCard.Tag.ToString() + "≡";
                                    parm[3] = new SQLiteParameter("@ShopName", ParamInfo.SHOP_NM);
                                    noc += ParamInfo.SHOP_NM + "≡";
                                    // Flag "3" marks a deduction from Amount (rdoCC) and "5" a
                                    // deduction from Point. The same choice decides below whether
                                    // txtCard goes into AmountMoney or AmountPoint.
                                    if (rdoCC.Checked)
                                    {
                                        parm[4] = new SQLiteParameter("@Flag", "3");
                                        noc += "3≡";
                                    }
                                    else
                                    {
                                        parm[4] = new SQLiteParameter("@Flag", "5");
                                        noc += "5≡";
                                    }
                                    parm[5] = new SQLiteParameter("@AmountInOut", "0");
                                    noc += "0≡";
                                    parm[6] = new SQLiteParameter("@AmountService", "0");
                                    noc += "0≡";
                                    parm[7] = new SQLiteParameter("@InputID", txtInputID.Text.Trim());
                                    noc += txtInputID.Text.Trim() + "≡";
                                    // AmountConsum records the full amount due (@SumShould), not
                                    // just the part paid by card.
                                    parm[8] = new SQLiteParameter("@AmountConsum", parmIn[4].Value);
                                    noc += parmIn[4].Value + "≡";
                                    if (rdoCC.Checked)
                                    {
                                        parm[9] = new SQLiteParameter("@AmountMoney", txtCard.Text);
                                        noc += txtCard.Text + "≡";
                                        parm[10] = new SQLiteParameter("@AmountPoint", "0");
                                        noc += "0≡";
                                    }
                                    else
                                    {
                                        parm[9] = new SQLiteParameter("@AmountMoney", "0");
                                        noc += "0≡";
                                        parm[10] = new SQLiteParameter("@AmountPoint", txtCard.Text);
                                        noc += txtCard.Text + "≡";
                                    }
                                    parm[11] = new SQLiteParameter("@GoodsID", "");
                                    noc += "≡";
                                    parm[12] = new SQLiteParameter("@GoodsNum", "0");
                                    noc += "0≡";
                                    parm[13] = new SQLiteParameter("@MinusPoint", "0");
                                    noc += "0≡";
                                    parm[14] = new SQLiteParameter("@MenberIDMobile", "");
                                    noc += "≡";
                                    parm[15] = new SQLiteParameter("@CardIDMobile", "");
                                    noc += "≡";
                                    parm[16] = new SQLiteParameter("@AmountMobile", "0");
                                    noc += "0≡";
                                    sCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID=@MenberID";
                                    // This balance read runs inside sqlTran, so AmountBalance and
                                    // PointBalance reflect the deduction made above.
                                    dt = ExecuteCheckOutTable(sqlTran, sCom, new SQLiteParameter("@MenberID", txtCard.Tag.ToString()));
                                    // If the member row is missing, both balances are recorded as
                                    // "0" rather than left empty.
                                    if (dt.Rows.Count == 0)
                                    {
                                        parm[17] = new SQLiteParameter("@AmountBalance", "0");
                                        noc += "0≡";
                                        parm[18] = new SQLiteParameter("@PointBalance", "0");
                                        noc += "0≡";
                                    }
                                    else
                                    {
                                        parm[17] = new SQLiteParameter("@AmountBalance", dt.Rows[0]["Amount"].ToString());
                                        noc += dt.Rows[0]["Amount"].ToString() + "≡";
                                        parm[18] = new SQLiteParameter("@PointBalance", dt.Rows[0]["Point"].ToString());
                                        noc += dt.Rows[0]["Point"].ToString() + "≡";
                                    }                    
                                    parm[19] = new SQLiteParameter("@NewCardID","");
                                    noc += "≡";
                                    parm[20] = new SQLiteParameter("@InDate",sTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    noc += sTime.ToString("yyyy-MM-dd HH:mm:ss") + "≡";
                                    parm[21] = new SQLiteParameter("@InUser",ParamInfo.USER_ID);
                                    noc += ParamInfo.USER_ID + "≡";
                                    parm[22] = new SQLiteParameter("@UserName0",ParamInfo.USER_NAME);
                                    noc += ParamInfo.USER_NAME + "≡";
                                    parm[23] = new SQLiteParameter("@UserName1",ParamInfo.USER_NAME);
                                    noc += ParamInfo.USER_NAME + "≡";
                                    parm[24] = new SQLiteParameter("@DownDate", sTime.ToString("yyyyMMddHHmmss"));
                                    noc += sTime.ToString("yyyyMMddHHmmss");
                                    sCom = "INSERT INTO TBCardBusiness ";
                                    sCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,";
                                    sCom += "AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,";
                                    sCom += "GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,";
                                    sCom += "AmountBalance,PointBalance,NewCardID,";
                                    sCom += "InDate,InUser,UserName0,UserName1,DownDate)";
                                    sCom += "VALUES";
                                    sCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,";
                                    sCom += "@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,";
                                    sCom += "@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,";
                                    sCom += "@AmountBalance,@PointBalance,@NewCardID,";
                                    sCom += "@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                }
                                // The coupon, bank card and company credit amounts are stored as
                                // entered. The bank and company ids come from the Tag values,
                                // trimmed.
                                parmIn[15] = new SQLiteParameter("@ReceivedTicket",txtCoupon.Text);
                                parmIn[16] = new SQLiteParameter("@ReceivedIC",txtBank.Text);
                                parmIn[17] = new SQLiteParameter("@ICCardNO",txtBank.Tag.ToString().Trim());
                                parmIn[18] = new SQLiteParameter("@ReceivedCredit",txtGua.Text);
                                parmIn[19] = new SQLiteParameter("@CompanyID",txtGua.Tag.ToString().Trim());
                                // A company credit ledger row is written only when a company id is
                                // set in txtGua.Tag.
                                if (txtGua.Tag.ToString().Trim() != "")
                                {//保存单位挂账流水	
                                    // Same SHOP_ID + yyyyMM + sequence scheme as the card ledger,
                                    // but keyed per company in TBCreditList.
                                    sCom = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID=@CompanyID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))=@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";
                                    OrderID = QueryScalar(sCom,
                                        new SQLiteParameter("@CompanyID", txtGua.Tag.ToString()),
                                        new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()),
                                        new SQLiteParameter("@Month", sTime.ToString("yyyyMM"))).ToString();
                                    if (OrderID.Trim() == "")
                                    {
                                        OrderID = ParamInfo.SHOP_ID + sTime.ToString("yyyyMM") + "0001";
                                    }
                                    else
                                    {
                                        // Here the sequence is taken from the last four characters
                                        // of the stored OrderID, so "…0012" becomes "…0013".
                                        OrderID = ParamInfo.SHOP_ID + sTime.ToString("yyyyMM") + Convert.ToInt32(Convert.ToInt32(OrderID.Substring(OrderID.Length - 4)) + 1).ToString("0000");
                                    }
                                    parm = new SQLiteParameter[11];
                                    parm[0] = new SQLiteParameter("@CompanyID",txtGua.Tag.ToString().Trim());
                                    parm[1] = new SQLiteParameter("@OrderID",OrderID);
                                    parm[2] = new SQLiteParameter("@InputID",txtInputID.Text.Trim());
                                    parm[3] = new SQLiteParameter("@Amount",parmIn[4].Value);
                                    parm[4] = new SQLiteParameter("@CreditAmount",txtGua.Text);
                                    // The new outstanding balance is the previous balance held in
                                    // chkGua.Tag plus this charge. For example, 300 + 50 gives
                                    // 350.
                                    parm[5] = new SQLiteParameter("@BalanceAmount",Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text));
                                    parm[6] = new SQLiteParameter("@InDate",sTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    parm[7] = new SQLiteParameter("@InUser",ParamInfo.USER_ID);
                                    parm[8] = new SQLiteParameter("@UserName0",ParamInfo.USER_NAME);
                                    parm[9] = new SQLiteParameter("@UserName1",ParamInfo.USER_NAME);
                                    parm[10] = new SQLiteParameter("@DownDate",sTime.ToString("yyyyMMddHHmmss"));
                                    sCom = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                    parm = new SQLiteParameter[3];
                                    parm[0] = new SQLiteParameter("@Amount", parmIn[4].Value);
                                    // TBCreditCompany.CreditAmount is replaced with that same new
                                    // balance, while Amount is increased by @SumShould.
                                    parm[1] = new SQLiteParameter("@CreditAmount", Convert.ToDecimal(Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text)));
                                    parm[2] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                    sCom = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                }
                                //单据是否结算
                                parmIn[20] = new SQLiteParameter("@IsSettle", "2");
                                // For this payment path, SettleType and ReceivedCash are fixed at
                                // "0" and IsSettle at "2".
                                parmIn[21] = new SQLiteParameter("@SettleType", "0");
                                parmIn[22] = new SQLiteParameter("@ReceivedCash", "0");
                                if (Convert.ToInt32(parmIn[22].Value) < 0)////找零不会负数
                                {
                                    parmIn[22].Value = 0;
                                }
                                // One pass over the bill lines sums cost (CPrice × Counts) and
                                // margin (MPrice × Counts), and copies each line's ZPrice into
                                // TBConsumList.SPrice, matched by InputID and OrderNo. For
                                // example, CPrice 12, MPrice 8 and Counts 3 add 36 to cost and 24
                                // to margin.
                                decimal iSumCost = 0;//总会本
                                decimal MPrice = 0;//毛利
                                for (int i = 0; i < gvConsum.Rows.Count; ++i)
                                {
                                    iSumCost += Convert.ToDecimal(gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);
                                    MPrice += Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);
                                    parm = new SQLiteParameter[3];
                                    parm[0] = new SQLiteParameter("@SPrice", gvConsum.Rows[i].Cells["ZPrice"].Value);
                                    parm[1] = new SQLiteParameter("@InputID", gvConsum.Rows[i].Cells["InputID"].Value);
                                    parm[2] = new SQLiteParameter("@OrderNo", gvConsum.Rows[i].Cells["OrderNo"].Value);
                                    sCom = "UPDATE TBConsumList SET SPrice=@SPrice WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sCom, parm);
                                }
                                parmIn[23] = new SQLiteParameter("@SumCost", iSumCost);
                                parmIn[24] = new SQLiteParameter("@MPrice", MPrice);
                                parmIn[25] = new SQLiteParameter("@Memos", txtMemo.Text);
                                parmIn[26] = new SQLiteParameter("@EndTime",sTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                // The earliest shift start decides the business day. It is read as
                                // HHmm, and this query runs through SqlHelper without sqlTran.
                                sCom = "SELECT MIN(StartTime) FROM TBOrderList";
                                string stime = SqlHelper.ExecuteScalar(CommandType.Text, sCom).ToString();
                                if (stime.Trim() == "")
                                {
                                    parmIn[27] = new SQLiteParameter("@EndWorkTime",sTime.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    // Before the earliest shift start, the bill belongs to the
                                    // previous business day. For example, with an earliest start
                                    // of "0600", a checkout at 02:30 gives 230 < 600, so
                                    // yesterday's date is used.
                                    if (Convert.ToInt32(sTime.ToString("HHmm")) < Convert.ToInt32(stime))
                                    {
                                        parmIn[27] = new SQLiteParameter("@EndWorkTime",sTime.AddDays(-1).ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        parmIn[27] = new SQLiteParameter("@EndWorkTime",sTime.ToString("yyyyMMdd"));
                                    }
                                }
                                parmIn[28] = new SQLiteParameter("@EndUserID",ParamInfo.USER_ID);
                                parmIn[29] = new SQLiteParameter("@EndPlaceID",ParamInfo.PLACE_ID);
                                parmIn[30] = new SQLiteParameter("@EndCounterID",ParamInfo.COUNTER_ID);
                                //班段
                                sCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                dt = SqlHelper.ExecuteTables(CommandType.Text, sCom);
                                if (dt.Rows.Count == 0)
                                {
                                    parmIn[31] = new SQLiteParameter("@EndOrderID","1");
                                }
                                else
                                {
                                    if (dt.Rows.Count == 1)
                                    {
                                        parmIn[31] = new SQLiteParameter("@EndOrderID",dt.Rows[0]["OrderID"].ToString());
                                    }
                                    else
                                    {
                                        // With several shifts, the last one is the default. Shift
                                        // i then covers today's [start i, start i+1). For example,
                                        // with shifts at 0600, 1400 and 2200, 15:00 picks the
                                        // second, 23:30 the third, and 03:00 matches none and
                                        // keeps the default third.
                                        parmIn[31] = new SQLiteParameter("@EndOrderID", dt.Rows[dt.Rows.Count - 1]["OrderID"].ToString());
                                        for (int i = 0; i < dt.Rows.Count; ++i)
                                        {
                                            if (i == dt.Rows.Count - 1)
                                            {
                                                // The last shift runs from its start today until the
                                                // first shift's start tomorrow, so it covers the
                                                // overnight wrap. Before the first shift's start, the
                                                // last shift set before the loop is kept.
                                                if (Convert.ToDateTime(sTime.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= sTime && sTime < Convert.ToDateTime(sTime.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                {
                                                    parmIn[31] = new SQLiteParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString());
                                                }
                                            }
                                            else
                                            {
                                                if (Convert.ToDateTime(sTime.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= sTime && sTime < Convert.ToDateTime(sTime.ToString("yyyy-MM-dd ") + dt.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                {
                                                    parmIn[31] = new SQLiteParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                                // Invoice stores the amount actually paid through WeChat or
                                // Alipay. The next line writes all 33 collected values into
                                // TBCheckIn.
                                parmIn[32] = new SQLiteParameter("Invoice", WXZF.Text);
                                SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, GetUpdateTBCheckInQuery(), parmIn);
                                if (MenberID_ != "")
                                {
                                    // This read runs inside sqlTran, so it sees the point and
                                    // amount changes made above.
                                    dt = ExecuteCheckOutTable(sqlTran, "select Point,Amount from TBMenberInfo where MenberID=@MenberID", new SQLiteParameter("@MenberID", MenberID_));
                                    // The member summary is VPN_ID ≡ member ≡ point ≡ amount,
                                    // joined to the card record by "≌". When no stored-value card
                                    // was used, noc was still "" here, so the result ends with
                                    // "≌".
                                    noc =ParamInfo.VPN_ID + "≡" + MenberID_ + "≡" + dt.Rows[0]["Point"].ToString() + "≡" + dt.Rows[0]["Amount"].ToString() + "≌" + noc;
                                }
                                // The table's running Amount grows by the bill total, and its
                                // Deposit drops by the amount paid through the channel. The row is
                                // keyed by id_.
                                parm = new SQLiteParameter[3];
                                parm[0] = new SQLiteParameter("@Amount", txtPrice.Text);
                                parm[1] = new SQLiteParameter("@Deposit", WXZF.Text);
                                parm[2] = new SQLiteParameter("@TableID", id_);
                                strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                                SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strCom, parm);
                                //打印接口
                                if (ParamInfo.PRINTPAGE0 != "0")//打印收银小票
                                {
                                    string[] txtM = new string[15];
                                    txtM[0] = "账单号：" + txtInputID.Text.Trim();
                                    if (ParamInfo.PRINTNUMTYPE == "0")
                                    {
                                        txtM[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                                    }
                                    else
                                    {
                                        // In sequence-number mode, characters 8 to 11 of InputID
                                        // are printed, which needs an InputID of at least 12
                                        // characters.
                                        txtM[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                                    }
                                    // a starts at txtPriceY, and each non-card-channel payment or
                                    // discount shown below is subtracted to give the amount due.
                                    // For example, 200 − 50 card − 20 coupon − 10 arbitrary
                                    // discount gives 120.
                                    decimal a = Convert.ToDecimal(txtPriceY.Text);
                                    txtM[2] = "消费 总 额：" + txtPrice.Text;
                                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                                    {
                                        txtM[3] = "最低 消 费：" + txtMin.Text;
                                    }
                                    if (Convert.ToDecimal(txtDeposit.Text) > 0)
                                    {
                                        txtM[4] = "押金 金 额：" + txtDeposit.Text;
                                    }
                                    if (Convert.ToDecimal(txtService.Text) > 0)
                                    {
                                        txtM[5] = "服  务  费：" + txtService.Text;
                                    }
                                    if (Convert.ToDecimal(txtSale.Text) > 0)
                                    {
                                        if (cmbDisCount.SelectedValue.ToString() == "0")
                                        {
                                            txtM[6] = "会员卡打折：" + txtSale.Text;
                                        }
                                        else
                                        {
                                            // A discount plan with no member in txtName.Tag prints
                                            // as a plan discount; with a member, it prints as plan
                                            // or member-card discount.
                                            if (txtName.Tag.ToString().Trim() == "")
                                            {
                                                txtM[6] = "方案 打 折：" + txtSale.Text;
                                            }
                                            else
                                            {
                                                txtM[6] = "打折方案/会员卡打折：" + txtSale.Text;
                                            }
                                        }
                                    }
                                    if (Convert.ToDecimal(txtCard.Text) > 0)
                                    {
                                        txtM[7] = "存储卡支付：" + txtCard.Text;
                                        a -= Convert.ToDecimal(txtCard.Text);
                                    }
                                    if (Convert.ToDecimal(txtCoupon.Text) > 0)
                                    {
                                        txtM[8] = "代金卷卡支付：" + txtCoupon.Text;
                                        a -= Convert.ToDecimal(txtCoupon.Text);
                                    }
                                    if (Convert.ToDecimal(txtBank.Text) > 0)
                                    {
                                        txtM[9] = "银行卡支付：" + txtBank.Text;
                                        a -= Convert.ToDecimal(txtBank.Text);
                                    }
                                    if (Convert.ToDecimal(txtGua.Text) > 0)
                                    {
                                        txtM[10] = "单位 挂 账：" + txtGua.Text;
                                        a -= Convert.ToDecimal(txtGua.Text);
                                    }
                                    if (Convert.ToDecimal(txtSy.Text) > 0)
                                    {
                                        txtM[11] = "任意 打 折：" + txtSy.Text;
                                        a -= Convert.ToDecimal(txtSy.Text);
                                    }
                                    // Both branches print the amount due and the channel payment.
                                    // A rounding line is added only when WXYS and WXZF differ; for
                                    // example, 120.3 and 120.0 print "0.3".
                                    if (Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text) == 0)
                                    {
                                        txtM[12] = "应付 金 额：" + a.ToString("0.0");
                                        txtM[13] = (data.Substring(0, 1) == "1" ? "微信 支 付：" : "支付宝支付：") + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                                    }
                                    else
                                    {
                                        txtM[12] = "应付 金 额：" + a.ToString("0.0");
                                        txtM[13] = (data.Substring(0, 1) == "1" ? "微信 支 付：" : "支付宝支付：") + Convert.ToDecimal(WXZF.Text).ToString("0.0");
                                        txtM[14] = "抹零 金 额：" + Convert.ToDecimal((Convert.ToDecimal(WXYS.Text) - Convert.ToDecimal(WXZF.Text))).ToString("0.0");
                                    }
                                    // CreatePrintTable(1) supplies the item table with NM, NUM and
                                    // PC columns. Lines with BuyFlag "1" or "5" print SPrice ×
                                    // Counts. Lines with "2" and "4" are tagged and printed at 0.0
                                    // only when PRINTBACK is "0". Lines with "3" always print
                                    // tagged at 0.0. Any other BuyFlag value is left off the
                                    // receipt.
                                    DataTable orderData = CreatePrintTable(1);
                                    for (int i = 0; i < gvConsum.Rows.Count; ++i)
                                    {
                                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                                        {
                                            DataRow dr = orderData.NewRow();
                                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                                            orderData.Rows.Add(dr);
                                        }
                                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                                        {
                                            if (ParamInfo.PRINTBACK == "0")
                                            {
                                                DataRow dr = orderData.NewRow();
                                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                                dr["PC"] = "0.0";
                                                orderData.Rows.Add(dr);
                                            }
                                        }
                                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                                        {
                                            if (ParamInfo.PRINTBACK == "0")
                                            {
                                                DataRow dr = orderData.NewRow();
                                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                                dr["PC"] = "0.0";
                                                orderData.Rows.Add(dr);
                                            }
                                        }
                                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                                        {
                                            DataRow dr = orderData.NewRow();
                                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";
                                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                            dr["PC"] = "0.0";
                                            orderData.Rows.Add(dr);
                                        }
                                    }
                                    // The receipt is printed PRINTPAGE0 times. Printing happens
                                    // before Commit, so an exception while printing rolls back
                                    // every write above.
                                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE0); ++i)
                                    {
                                        PrintCheckOutTag(orderData, txtM);
                                    }
                                }
                                //结束
                                sqlTran.Commit();
                            }
                            catch (Exception exp)
                            {
                                // After rolling back, the exception is rethrown. The sync, cook
                                // printing and Close below are skipped, so the form stays open.
                                sqlTran.Rollback();
                                throw exp;
                            }
                        }
                    }
                    // The member sync runs only after the commit has succeeded. If it fails, the
                    // committed settlement is not undone.
                    if (MenberID_ != "")
                    {
                        gf.addServerMemberConsum(noc);
                    }
                    // Cook tags are printed and the form closes with OK only when the transaction
                    // has committed.
                    PrintCookTag();
                    DialogResult = DialogResult.OK;
                    Close();
                }

                // Also reached when the first character is neither "1" nor "2". In that case
                // nothing is written, and only the control is moved.
                WXQX.Left = 259;
                WXQX.Top = 156;
            }
        }
    }
}
