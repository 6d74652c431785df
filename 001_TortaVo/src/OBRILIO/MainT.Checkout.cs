/*
 * Settles the order on screen and saves it as one record in TBCheckIn, with `flg` choosing how the
 * bill is paid. It checks that the consumption grid has rows, then opens a transaction and totals
 * the costs. It builds 48 positional parameters for the check-in row: the ID is the date plus a
 * four-digit sequence, and the work date and order period come from TBOrderList. It inserts the
 * row and its menu lines. Member settlements also send a ≡-delimited record to the server and
 * commit only when it answers "OK". After the commit it prints the receipt, posts any coupon data,
 * clears the member and reloads the order screen.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using System.Data.SqlClient;
using TortaVo.GPSkin.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Collections.Specialized;
using Microsoft.Win32;
using System.Net.NetworkInformation;
namespace TortaVo.OBRILIO
{
    public partial class MainT : SkinForm
    {       
        /// <summary>
        /// `flg` picks the payment mode, read from the memos written below: 0 is cash, 1 is member
        /// (card, points or cash), 2 uses txtMemoDJ as the memo with SettleType 1, 3 is WeChat, 4
        /// is Alipay and 5 is other. `data` is read only when `flg` is 3 or 4. Its first character
        /// is dropped and the rest is used as the out_trade_no to update.
        /// </summary>
        private void CheckoutInfo(int flg,string  data)
        {
            GPParameter[] param;
            DateTime strNowTime;
            string InputID = "";
            try
            {
                // This runs before any validation, so the customer display shows txtPriceL even
                // when the settlement then stops on an empty order.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay.DispiayType = CustomerDispiayType.Change;
                    disliay.DisplayData(this.txtPriceL.Text);
                }
                // SHOW_FLAG 1 is handled exactly like an empty grid: a warning that no new dishes
                // were found, and nothing is saved.
                if (SHOW_FLAG == 1)
                {
                    MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (gvConsum.Rows.Count <= 0)
                {
                    MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A blank txtDJ becomes "0" so that later reads (ReceivedIC for flg 5 and the
                // receipt print) get a numeric string.
                if (txtDJ.Text.Trim() == "")
                {
                    txtDJ.Text = "0";
                }
                // Every time stamp, ID prefix and work date below comes from this one server time,
                // so IDs follow the server clock rather than the local one.
                strNowTime = gf.GetServerTime();
                InputID = "";
                decimal PointNum = 0;
                decimal vipPrice = 0;
                if (gvConsum.Rows.Count <= 0)
                {
                    bf.ShowMsg("未发现新增的菜品信息！");
                    return;
                }
                // PointNum and vipPrice start from the member's current values in arrMember[8] and
                // arrMember[9]. They are adjusted below and sent back to the server. A non-numeric
                // value throws here and ends in the outer catch before any transaction opens.
                if (arrMember.Length > 0 && flg == 1)
                {
                    PointNum = Convert.ToDecimal(arrMember[8]);
                    vipPrice = Convert.ToDecimal(arrMember[9]);
                }
                using (GPConnection myConnection = new GPConnection())
                {
                    using (GPTransaction tran = new GPTransaction(myConnection))
                    {
                        // Tells the catch block whether a rollback is still possible. Once the
                        // commit has happened, errors from printing or the coupon post only show a
                        // message, and control falls through to the screen reset.
                        bool committed = false;
                        try
                        {
                            decimal SPrice = 0;
                            decimal SumCost = 0;
                            // The totals come from dtConsum, not from the grid. SumCost is CPrice
                            // × Counts over every row; for example, rows (5 × 2) and (3 × 1) give
                            // 13. SPrice sums SPrice × Counts only for rows whose BuyFlag is "3".
                            for (int j = 0; j < dtConsum.Rows.Count; j++)
                            {
                                SumCost += Convert.ToDecimal(dtConsum.Rows[j]["CPrice"]) * Convert.ToDecimal(dtConsum.Rows[j]["Counts"]);
                                if (dtConsum.Rows[j]["BuyFlag"].ToString() == "3")
                                {
                                    SPrice += Convert.ToDecimal(dtConsum.Rows[j]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[j]["Counts"]);
                                }
                            }
                            // The slots are positional and must line up with the query text from
                            // bf.GetInserTBCheckInQuery. Some slots are set twice: a default
                            // first, then an override in the member or payment branches.
                            param = new GPParameter[48];
                            // Finds today's highest InputID by its eight-character yyyyMMdd
                            // prefix.
                            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + strNowTime.ToString("yyyyMMdd") + "'";
                            InputID = SqlHelper.ExecuteScalar(strCom).ToString();
                            // An empty result means there is no check-in yet for this date, so the
                            // sequence starts at 0001.
                            if (InputID == "")
                            {
                                param[0] = new GPParameter("@InputID", strNowTime.ToString("yyyyMMdd") + "0001");
                            }
                            else
                            {
                                // Characters 8–11 of the highest ID are parsed and incremented. If
                                // the highest ID is the date followed by 0041, the new one is the
                                // date followed by 0042; "0000" keeps at least four digits.
                                param[0] = new GPParameter("@InputID", strNowTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(InputID.Substring(8, 4)) + 1).ToString("0000")));
                            }
                            // InputID now holds the new ID. It is reused for the menu lines, the
                            // pay-list update, the member record and the receipt.
                            InputID = param[0].getVal().ToString();
                            param[1] = new GPParameter("@CheckInFlag", "3");//1：点餐；2：定席；3：）结账
                            param[2] = new GPParameter("@TableID", txtTable.Text);
                            // A blank guest count is stored as 1.
                            if (txtMan.Text.Trim() == "")
                            {
                                param[3] = new GPParameter("@GuestCount", "1");
                            }
                            else
                            {
                                param[3] = new GPParameter("@GuestCount", this.txtMan.Text);
                            }
                            param[4] = new GPParameter("@GuestName", "");
                            param[5] = new GPParameter("@StrTime", strNowTime.ToString("yyyy-MM-dd HH:mm:ss"));

                            // The earliest StartTime is compared as an HHmm integer. With a first
                            // period starting at "0600", a settlement at 02:30 gives 230 < 600, so
                            // the work date becomes the previous day. An empty table keeps today's
                            // date.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            string firstTime = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (firstTime.Trim() == "")
                            {
                                param[6] = new GPParameter("@StrWorkTime", strNowTime.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                if (Convert.ToInt32(strNowTime.ToString("HHmm")) < Convert.ToInt32(firstTime))
                                {
                                    param[6] = new GPParameter("@StrWorkTime", strNowTime.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    param[6] = new GPParameter("@StrWorkTime", strNowTime.ToString("yyyyMMdd"));
                                }
                            }
                            param[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                            param[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            param[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);

                            param[10] = new GPParameter("@StrOrderID", "1");
                            // Periods are sorted by StartTime, and each StartTime is read as a
                            // four-character HHmm string. Slot 10 keeps "1" when there are no rows
                            // and takes the only OrderID when there is one row.
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dtOder = SqlHelper.ExecuteTables(strCom);
                            if (dtOder.Rows.Count == 0)
                            {
                                param[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else if (dtOder.Rows.Count == 1)
                            {
                                param[10] = new GPParameter("@StrOrderID", dtOder.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                // The loop does not break, so a later matching row overwrites an
                                // earlier one. Example with periods 0600 and 1600: at 10:00 only
                                // the first row matches; at 17:00 both match and the second wins;
                                // at 03:00 the last row matches through the before-first-start
                                // case.
                                for (int i = 0; i < dtOder.Rows.Count; i++)
                                {
                                    if (i == dtOder.Rows.Count - 1)
                                    {
                                        // The last period runs from its start today until the
                                        // first period's start tomorrow. It also matches any time
                                        // earlier than the first period's start today, which
                                        // covers the hours after midnight.
                                        if (Convert.ToDateTime(strNowTime.ToString("yyyy-MM-dd ") + dtOder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= strNowTime && strNowTime < Convert.ToDateTime(strNowTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00") || strNowTime < Convert.ToDateTime(strNowTime.ToString("yyyy-MM-dd ") + dtOder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[10] = new GPParameter("@StrOrderID", dtOder.Rows[i]["OrderID"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A middle period matches from its start today up to the
                                        // next row's start on the following day.
                                        if (Convert.ToDateTime(strNowTime.ToString("yyyy-MM-dd ") + dtOder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= strNowTime && strNowTime < Convert.ToDateTime(strNowTime.AddDays(1).ToString("yyyy-MM-dd ") + dtOder.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtOder.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[10] = new GPParameter("@StrOrderID", dtOder.Rows[i]["OrderID"].ToString());
                                        }
                                    }
                                }
                            }
                            param[11] = new GPParameter("@GroupID", "");
                            // ConsumPrice and SumShould both take the same txtPrice text.
                            param[12] = new GPParameter("@ConsumPrice", txtPrice.Text);
                            param[13] = new GPParameter("@BaseConsume", "0");
                            param[14] = new GPParameter("@Service", "0");
                            param[15] = new GPParameter("@Rate", "0");
                            param[16] = new GPParameter("@SumShould", txtPrice.Text);
                            // sswrY and salePrice together make the card discount. The same two
                            // values also feed the discount total passed to the receipt print.
                            param[17] = new GPParameter("@CardDisCount", sswrY+salePrice);

                            // A Tag of "0" means no discount type. The reset at the end of this
                            // method sets "0" when no default discount exists.
                            if (cmbDisCount.Tag.ToString() != "0")
                            {
                                param[18] = new GPParameter("@DisCountType", cmbDisCount.Tag.ToString());
                            }
                            else
                            {
                                param[18] = new GPParameter("@DisCountType", "");
                            }
                            param[19] = new GPParameter("@DisCountCard", "");
                            param[20] = new GPParameter("@PointCard", "");
                            param[21] = new GPParameter("@PointNum", "0");
                            // SuiyiDisCount is the BuyFlag "3" total computed in the loop above.
                            param[22] = new GPParameter("@SuiyiDisCount", SPrice);
                            decimal payAmount = 0;
                            // For flg 2 the value comes from xjDJ. For flg 3 and 4 it is txtPriceY
                            // minus WXZF; for example, 100 − 95 = 5. payAmount is also added into
                            // the discount total on the receipt.
                            if (flg == 2)
                            {
                                payAmount = Convert.ToDecimal(xjDJ.Text);
                                param[23] = new GPParameter("@DJDisCount", xjDJ.Text);
                            }
                            else if (flg == 3 || flg == 4)
                            {
                                payAmount = Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                param[23] = new GPParameter("@DJDisCount", payAmount);
                            }
                            else
                            {
                                param[23] = new GPParameter("@DJDisCount", "0");
                            }
                            param[24] = new GPParameter("@ReceivedCard", "0");
                            param[25] = new GPParameter("@MenberID", "");
                            param[26] = new GPParameter("@CardID", "");
                            param[27] = new GPParameter("@ReceivedTicket", "0");
                            string arrMemberStr = "";
                            // Member fields are filled only when a member is loaded and `flg` is
                            // 1; any other mode with a member loaded is saved as non-member.
                            if (arrMember.Length > 0 && flg == 1)//会员结帐
                            {
                                // When arrMember[14] is not "0", the card number in arrMember[0]
                                // is recorded as the discount card.
                                if (arrMember[14] != "0")
                                {
                                    param[19] = new GPParameter("@DisCountCard", arrMember[0]);
                                }
                                // Points are earned only when arrMember[13] is non-zero and the
                                // bill is not paid with points. The earned points are the base
                                // amount × arrMember[13]; for example, a base of 80 at 0.5 gives
                                // 40, which is added to PointNum.
                                if (arrMember[13] != "0" && rdoJF.Checked == false)//DisRate
                                {
                                    decimal vipxfze = 0;

                                    string vipspID=arrMember[18];
                                    // An empty arrMember[18] makes the whole txtPriceY the base
                                    // for points.
                                    if (vipspID == "")
                                    {
                                        vipxfze = Convert.ToDecimal(this.txtPriceY.Text);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                                        {                                          
                                            // arrMember[18] is treated as a '|'-separated list of
                                            // ClassIDs. A leading '|' is added and "|id|" is
                                            // searched for, so each entry must be followed by '|'.
                                            // With "A|B|", class B matches "|B|" inside "|A|B|"
                                            // and its grid Price is added to the base.
                                            if (("|" + vipspID).IndexOf("|" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString() + "|") >-1)
                                            {
                                                vipxfze += Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value);
                                            }                                      
                                        } 
                                        
                                    }
                                    param[20] = new GPParameter("@PointCard", arrMember[0]);
                                    param[21] = new GPParameter("@PointNum", vipxfze * Convert.ToDecimal(arrMember[13]));
                                    PointNum = PointNum+vipxfze * Convert.ToDecimal(arrMember[13]);
                                }
                                // The amount in txtYSCC is stored as ReceivedCard when paying from
                                // stored value, or as ReceivedTicket when paying with points. It
                                // is then deducted from vipPrice or PointNum to match.
                                if (rdoCC.Checked)
                                {
                                    param[24] = new GPParameter("@ReceivedCard", this.txtYSCC.Text);
                                }
                                else if (rdoJF.Checked)
                                {
                                    param[27] = new GPParameter("@ReceivedTicket", this.txtYSCC.Text);
                                }
                                param[25] = new GPParameter("@MenberID", arrMember[0]);
                                param[26] = new GPParameter("@CardID", arrMember[2]);
                                if (rdoCC.Checked)
                                {
                                    vipPrice = vipPrice - Convert.ToDecimal(txtYSCC.Text);
                                }
                                else if (rdoJF.Checked)
                                {
                                    PointNum = PointNum - Convert.ToDecimal(txtYSCC.Text);
                                }
                                //会员卡|会员ID号|所属餐厅名称 + "≡"
                                arrMemberStr = arrMember[0] + "≡";//会员卡号
                                arrMemberStr = arrMemberStr + arrMember[2] + "≡";//会员ID
                                arrMemberStr = arrMemberStr + ParamInfo.SHOP_NM + "≡";//所属餐厅名称

                                //0：退款（退储值）1：充值2：会员机优惠3：储值消费5：积分兑换6：积分抵扣7:收银机优惠9：正常消费
                                if (rdoCC.Checked)
                                {
                                    arrMemberStr = arrMemberStr + "3≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    arrMemberStr = arrMemberStr + "5≡";
                                }
                                else{
                                    arrMemberStr = arrMemberStr + "9≡";
                                }
                                //会员卡余额 + "≡"
                                arrMemberStr = arrMemberStr + "0≡";
                                //会员图像 + "≡"
                                arrMemberStr = arrMemberStr + "0≡";
                                //单据号 + "≡"
                                arrMemberStr = arrMemberStr + InputID + "≡";
                                // Appends the SumShould amount taken from slot 16.
                                arrMemberStr = arrMemberStr + param[16].getVal() + "≡";//SumShould 金额
                                // The next two fields are the stored value used and the points
                                // used; at most one of them is non-zero.
                                if (rdoCC.Checked)
                                {
                                    arrMemberStr = arrMemberStr + this.txtYSCC.Text + "≡";
                                    arrMemberStr = arrMemberStr + "0≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    arrMemberStr = arrMemberStr + "0≡";
                                    arrMemberStr = arrMemberStr + this.txtYSCC.Text + "≡";
                                }
                                else
                                {
                                    arrMemberStr = arrMemberStr + "0≡";
                                    arrMemberStr = arrMemberStr + "0≡";
                                }
                                arrMemberStr = arrMemberStr + "≡";
                                arrMemberStr = arrMemberStr + "0≡";
                                // This field holds the points earned, computed on the full
                                // txtPriceY. Unlike slot 21, it ignores the class list in
                                // arrMember[18].
                                if (rdoJF.Checked == false)
                                {
                                    arrMemberStr = arrMemberStr + (Convert.ToDecimal(txtPriceY.Text) * Convert.ToDecimal(arrMember[13])) + "≡";
                                }
                                else
                                {
                                    arrMemberStr = arrMemberStr + "0" + "≡";
                                }
                                arrMemberStr = arrMemberStr + "≡";
                                arrMemberStr = arrMemberStr + "≡";
                                //流水号 + "≡"
                                arrMemberStr = arrMemberStr + "0≡";
                                // vipPrice and PointNum here are the values after earning and
                                // deduction, that is, the balances the member is left with.
                                arrMemberStr = arrMemberStr + vipPrice.ToString() + "≡";
                                arrMemberStr = arrMemberStr + PointNum.ToString() + "≡";
                                arrMemberStr = arrMemberStr + "≡";
                                arrMemberStr = arrMemberStr + ParamInfo.USER_ID + "≡";
                                arrMemberStr = arrMemberStr + ParamInfo.USER_NAME + "≡";
                            }
                            // Only flg 5 records an IC amount (from txtDJ) and the card number
                            // held in payTxt.
                            if (flg == 5)
                            {
                                param[28] = new GPParameter("@ReceivedIC", txtDJ.Text);
                                param[29] = new GPParameter("@ICCardNO", payTxt);
                            }
                            else
                            {
                                param[28] = new GPParameter("@ReceivedIC", "0");
                                param[29] = new GPParameter("@ICCardNO", "");//刷卡时的卡号
                            }
                            param[30] = new GPParameter("@ReceivedCredit", "0");
                            param[31] = new GPParameter("@CompanyID", "");
                            param[32] = new GPParameter("@IsSettle", "2");
                            // Each mode sets the settle type, the cash received and the memo. A
                            // `flg` outside 0–5 leaves slots 33, 34 and 37 unset.
                            if (flg == 0)
                            {
                                param[33] = new GPParameter("@SettleType", "4");
                                param[34] = new GPParameter("@ReceivedCash", this.txtPriceY.Text);
                                param[37] = new GPParameter("@Memos", "现金支付");
                            }
                            else if (flg == 1)
                            {
                                param[33] = new GPParameter("@SettleType", "4");
                                // A member paying by stored value or points records zero cash
                                // received.
                                if (rdoCC.Checked || rdoJF.Checked)
                                {
                                    param[34] = new GPParameter("@ReceivedCash", "0");
                                    param[37] = new GPParameter("@Memos", "会员卡支付");
                                }
                                else
                                {
                                    param[34] = new GPParameter("@ReceivedCash", this.txtPriceY.Text);
                                    param[37] = new GPParameter("@Memos", "现金支付");
                                }
                                
                            }
                            else if (flg == 2)
                            {
                                param[33] = new GPParameter("@SettleType", "1");
                                param[34] = new GPParameter("@ReceivedCash", txtDJ.Text);
                                param[37] = new GPParameter("@Memos", txtMemoDJ.Text);
                            }
                            else if (flg == 3)
                            {
                                param[33] = new GPParameter("@SettleType", "6");
                                param[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                param[37] = new GPParameter("@Memos", "微信支付");
                            }
                            else if (flg == 4)
                            {
                                param[33] = new GPParameter("@SettleType", "7");
                                param[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                param[37] = new GPParameter("@Memos", "支付宝支付");
                            }
                            else if (flg == 5)
                            {
                                param[33] = new GPParameter("@SettleType", "4");
                                param[34] = new GPParameter("@ReceivedCash", xjDJ.Text);
                                param[37] = new GPParameter("@Memos", "其它支付");
                            }
                            param[35] = new GPParameter("@SumCost", SumCost);
                            param[36] = new GPParameter("@MPrice", "0");
                            param[38] = new GPParameter("@EndTime", strNowTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The end work date and end order ID copy slots 6 and 10, so those
                            // slots must be filled before these lines run.
                            param[39] = new GPParameter("@EndWorkTime", param[6].getVal().ToString());
                            param[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                            param[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            param[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            param[43] = new GPParameter("@EndOrderID", param[10].getVal().ToString());
                            param[44] = new GPParameter("@Invoice", "0");//发票标志
                            param[45] = new GPParameter("@Deposit", "0");//订金
                            param[46] = new GPParameter("@FanDate", "1900-01-01");//翻台时间
                            param[47] = new GPParameter("@InputIDP", InputID);//合并单号
                            // The header row and the menu lines from InsertNewMenu share the same
                            // transaction and InputID, so they are committed or rolled back
                            // together.
                            SqlHelper.ExecuteNonQuery(tran, bf.GetInserTBCheckInQuery(), param);
                            InsertNewMenu(tran, InputID, 0, strNowTime);
                            // This is the paid amount shown on the receipt: WXZF for WeChat and
                            // Alipay, txtPriceY for every other mode.
                            string PayAmountTemp = "0";
                            if (flg == 3 || flg == 4)
                            {
                                PayAmountTemp = WXZF.Text;
                            }
                            else
                            {
                                PayAmountTemp = txtPriceY.Text;
                            }

                            // When QIANXIANG is "1", a short escape-sequence string is sent raw to
                            // the default printer. This happens before the commit, so it also runs
                            // for settlements that are later rolled back.
                            if (ParamInfo.QIANXIANG == "1")
                            {
                                PrintDocument pdoc = new PrintDocument();
                                string printerName = pdoc.PrinterSettings.PrinterName; //获取打印机的名称
                                string s;
                                s = "";
                                s = s + (char)27 + "p" + (char)0 + (char)60 + (char)255; 
                                RawPrinterHelper.SendStringToPrinter(printerName, s);
                            }
                            // The first character of `data` is dropped and its quotes are doubled.
                            // The result goes into an UPDATE statement posted as var_data to the
                            // UpdateConsum endpoint, linking the pay-list row to InputID.
                            if ((flg == 3 || flg == 4)&&data!="")
                            {
                                NameValueCollection formData = new NameValueCollection();
                                formData.Add("var_data", "update TBPayList set trade_no='" + InputID + "' where out_trade_no='" + data.Substring(1).Replace("'", "''") + "'");
                                try
                                {
                                    string content1 = bf.LoadingYun(formData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/UpdateConsum/0");
                                    // An empty reply hides the WeChat panel. Any other reply, like
                                    // an exception, shows the NoPay image and the service number.
                                    // Neither outcome rolls back the local transaction.
                                    if (content1 == "")
                                    {
                                        pnlWX.Visible = false;
                                    }
                                    else
                                    {
                                        WxImg.Image = Properties.Resources.NoPay;
                                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    WxImg.Image = Properties.Resources.NoPay;
                                    WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }
                            // A negative point count or balance, after earning and deductions,
                            // rolls everything back and returns early. The order and member stay
                            // on screen so the operator can change the payment.
                            if (arrMember.Length>0 && flg == 1)
                            {
                                if (PointNum < 0 || vipPrice < 0)
                                {
                                    tran.Rollback();
                                    bf.ShowMsg("会员余额不足！");
                                    return;
                                }
                                // The final message is four ≡-separated header fields (VPN_ID,
                                // card, points, balance), then ≌, the detail record, ≌, and the
                                // card number.
                                arrMemberStr = ParamInfo.VPN_ID + "≡" + arrMember[0] + "≡" + PointNum +  "≡" + vipPrice + "≌" + arrMemberStr + "≌" + arrMember[0];
                                // The local transaction is committed only after the server
                                // confirms the member update with "OK". Any other reply rolls it
                                // back.
                                if (gf.addServerMemberConsum(arrMemberStr) == "OK")
                                {
                                    tran.Commit();
                                    committed = true;
                                    // When WRITECARDID is "2", the new card|points|balance string
                                    // is also written to the physical card, and only after the
                                    // commit.
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card m1 = new M1Card();
                                        m1.Write(arrMember[0] + "|" + PointNum + "|" + vipPrice);
                                    }
                                }
                                else
                                {
                                    bf.ShowMsg("服务器会员信息保存失败！");
                                    tran.Rollback();
                                    return;
                                }
                            }
                            else
                            {
                                tran.Commit();
                                committed = true;
                            }
                            // The receipt's discount total is SPrice + sswrY + salePrice +
                            // payAmount. The member flag passed in is true for stored-value or
                            // points payment.
                            if (dtConsum.Rows.Count > 0)
                                bf.PrintCheckOutTagB(dtConsum, InputID, this.txtTable.Text, this.txtPrice.Text, SPrice + sswrY+salePrice+payAmount, PayAmountTemp, flg, rdoJF.Checked || rdoCC.Checked, txtDJ.Text, xjDJ.Text, payTxt, arrMemberStr);
                            // Electronic coupon data in dzkq is posted after the commit, and the
                            // reply is ignored.
                            if (dzkq != "")
                            {
                                NameValueCollection formData = new NameValueCollection();
                                formData.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                                string content1 = bf.LoadingYun(formData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Before the commit, the error rolls back and ends the method with
                            // nothing saved. After the commit, the error is only shown, and the
                            // screen reset below still runs.
                            bf.ShowMsg("发生错误：" + ex.Message);
                            if (!committed)
                            {
                                tran.Rollback();
                                return;
                            }
                        }
                    }
                }
                // Clearing arrMember keeps the next settlement from being treated as a member one.
                arrMember = new string[0];
                bf.ShowMsg("下单成功！");
                poupWinClose();

                // Reloads the consumption list, the menu and an empty dtConsum so the screen is
                // ready for a new order.
                GetConsumMain();
                this.txtID.Text = "";
                GetMenuList();
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;
                DataTable dt_DisType;
                // The discount name column carries the LANGUAGE_FLAG suffix. The first row with
                // UseYn = 0 and IsDefault = '1' becomes the default discount.
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,IsDefault FROM TBDiscountType WHERE UseYn=0 and IsDefault='1'";
                dt_DisType = SqlHelper.ExecuteTables(strCom);

                if (dt_DisType.Rows.Count > 0)
                {
                    this.cmbDisCount.Text = dt_DisType.Rows[0]["DiscountName"].ToString();
                    this.cmbDisCount.Tag = dt_DisType.Rows[0]["DiscountID"].ToString();
                }
                else
                {
                    // Without a default, the combo shows "普通消费" (ordinary consumption) with Tag
                    // "0", which the check on slot 18 treats as no discount type.
                    this.cmbDisCount.Text = "普通消费";
                    this.cmbDisCount.Tag = "0";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
    }

}
