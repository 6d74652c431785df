/*
 * Settles the counter order held in dtConsum as a single paid check-in record. It fills 48
 * parameters from the form, arrMember and server time, then inserts the header row inside a
 * database transaction. InsertNewMenu then writes the detail lines and stock changes in that same
 * transaction. For member-card payments (flg 1), the new balances go to the server first, and the
 * local transaction is committed only when the server answers "OK". After a commit, the receipt is
 * printed, any dzkq coupon data is posted, and the form, member data and held orders in dsGuadan
 * are reset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Data.Common;
using System.Windows.Forms;
using System.Collections.Specialized;

using TortaVo.GPSkin.Forms;

using TortaVo.Common.Controls;
using TortaVo.Common.Function;



using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    public partial class MainC : SkinForm
    {
        // Field Declarations
        // -----------------------------------------------

        private System.Windows.Forms.Label txtPrice;
        /// <summary>
        /// The text of txtPriceY is the amount used as cash received for flg 0 and 1. It is also
        /// subtracted when djNumouter is derived, and it is the base for member points when no
        /// class list is set.
        /// </summary>
        private NumTextBox txtPriceY;
        private NumTextBox txtZhifu;
        private Label lbZhaoling;
        private GpComboBox cmbDisCount;
        private ListView gvConsum;
        private DataGridViewTextBoxColumn MenuName0;
        private DataGridViewTextBoxColumn UnitName0;
        /// <summary>
        /// When checked with flg 1, rdoJF charges txtYSCC against MemberJF as ReceivedTicket
        /// instead of as a card charge, and no points are earned on the order.
        /// </summary>
        private CheckBox rdoJF;
        /// <summary>
        /// When checked with flg 1, rdoCC charges txtYSCC against MemberUse as ReceivedCard, and
        /// ReceivedCash becomes 0.
        /// </summary>
        private CheckBox rdoCC;
        /// <summary>
        /// Amount charged to the member card or to points, depending on which of rdoCC and rdoJF is
        /// checked.
        /// </summary>
        private Label txtYSCC;
        private ComboBox cmbType;
        /// <summary>
        /// Parsed as a decimal: it is added to djNumouter for flg 2 and sent as ReceivedCash for
        /// flg 5, so it must hold a number in those modes.
        /// </summary>
        private Label xjDJ;
        private TextBox txtMemoDJ;
        /// <summary>
        /// Set to "0" when blank before checkout. It is ReceivedCash for flg 2 and ReceivedIC for
        /// flg 5.
        /// </summary>
        private NumTextBox txtDJ;
        private Panel pnlWX;
        private PictureBox WxImg;
        /// <summary>
        /// Amount paid through WeChat or Alipay (flg 3 and 4). It becomes ReceivedCash, the
        /// displayed amount and part of the DJDisCount derivation.
        /// </summary>
        private NumTextBox WXZF;
        private Label WXMSG;
        /// <summary>
        /// Its caption shows how many held tables remain in dsGuadan after a checkout.
        /// </summary>
        private Button btnGD;

        /// <summary>
        /// Pending order lines read by both methods. The columns used include CPrice, SPrice,
        /// Price, Counts, BuyFlag, ClassID, MenuID, InFlag, MenuType, IsStock and OrderNo.
        /// </summary>
        private DataTable dtConsum;
        /// <summary>
        /// Customer-facing display, updated at the start of checkout only when ParamInfo.KEXIAN is
        /// not "0".
        /// </summary>
        private CustomerDisplay disliay;

        /// <summary>
        /// flg selects the payment mode: 0 cash, 1 member card, 2 on account, 3 WeChat, 4 Alipay, 5
        /// other. data is used only for flg 3 and 4; its text after the first character is matched
        /// as out_trade_no. Any exception is caught and shown in a message box. Form state is reset
        /// only after the transaction has been committed.
        /// </summary>
        private void CheckoutInfo(int flg, string data)
        {
            try
            {
                // The display shows the change label before any validation, so it updates even
                // when checkout stops on an empty order.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay.DispiayType = CustomerDispiayType.Change;
                    disliay.DisplayData(lbZhaoling.Text);
                }

                // With no pending lines nothing is written and no transaction is opened.
                if (dtConsum.Rows.Count == 0)
                {
                    MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A blank txtDJ would break the numeric use of its text later in this method, so
                // it is set to "0" first.
                if (txtDJ.Text.Trim() == "")
                    txtDJ.Text = "0";

                // Server time, not local time, drives the InputID day prefix, the start and end
                // timestamps, the work day and the period lookup, so all terminals agree.
                DateTime timeOut = gf.GetServerTime();
                string inPutID = "";
                string submitStr = "";
                decimal MemberJF = 0;
                decimal MemberUse = 0;
                bool committed = false;
                if (dtConsum.Rows.Count == 0)
                {
                    bf.ShowMsg("未发现新增的菜品信息！");
                    return;
                }
                // Member values are loaded only for flg 1 with a member present. They start at
                // arrMember[8] and arrMember[9] and are adjusted below before the balance check.
                if (arrMember.Length > 0 && flg == 1)
                {
                    MemberJF = Convert.ToDecimal(arrMember[8]);
                    MemberUse = Convert.ToDecimal(arrMember[9]);
                }
                // Every write for this checkout, header, detail and stock, uses dbTrans, so a
                // rollback discards all of them together.
                using (GPConnection conn = new GPConnection())
                {
                    using (GPTransaction dbTrans = new GPTransaction(conn))
                    {
                        try
                        {
                            decimal disCountNum = 0;
                            decimal menuNum = 0;
                            // menuNum is the list total. For example, rows with CPrice 10 × Counts
                            // 2 and CPrice 5 × Counts 1 give 25. disCountNum sums SPrice × Counts
                            // only for rows whose BuyFlag is "3".
                            for (int k = 0; k < dtConsum.Rows.Count; k++)
                            {
                                menuNum += Convert.ToDecimal(dtConsum.Rows[k]["CPrice"]) * Convert.ToDecimal(dtConsum.Rows[k]["Counts"]);
                                if (dtConsum.Rows[k]["BuyFlag"].ToString() == "3")
                                {
                                    disCountNum += Convert.ToDecimal(dtConsum.Rows[k]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[k]["Counts"]);
                                }
                            }
                            // Base adjustment equals list total minus amount received minus
                            // salePrice minus item discounts. For example, 100 − 90 − 5 − 3 = 2.
                            // Modes 2, 3 and 4 change this value further below.
                            decimal djNumouter = Convert.ToDecimal(txtPrice.Text) - Convert.ToDecimal(txtPriceY.Text) - salePrice - disCountNum;

                            // Slots 0–47 are filled before the insert. For flg outside 0–5, slots
                            // 33, 34 and 37 are not assigned.
                            GPParameter[] p = new GPParameter[48];
                            //生成统一的订单ID

                            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + timeOut.ToString("yyyyMMdd") + "'";
                            // An empty result means no check-in exists yet for the server day, so
                            // numbering starts at 0001.
                            inPutID = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (inPutID == "")
                            {
                                p[0] = new GPParameter("@InputID", timeOut.ToString("yyyyMMdd") + "0001");
                            }
                            else
                            {
                                // Takes the four digits after the yyyyMMdd prefix and adds one.
                                // For example, a day maximum ending 0007 becomes 0008. This
                                // assumes existing IDs have four digits after the date.
                                p[0] = new GPParameter("@InputID", timeOut.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inPutID.Substring(8, 4)) + 1)).ToString("0000"));
                            }
                            // The same ID is reused later for the detail rows, InputIDP, the
                            // member submission, the payment update and the receipt.
                            inPutID = p[0].getVal().ToString();
                            p[1] = new GPParameter("@CheckInFlag", "3");
                            p[2] = new GPParameter("@TableID", "0");
                            p[3] = new GPParameter("@GuestCount", "1");
                            p[4] = new GPParameter("@GuestName", "");
                            p[5] = new GPParameter("@StrTime", timeOut.ToString("yyyy-MM-dd HH:mm:ss"));

                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            // The earliest StartTime, an HHmm value, marks when the business day
                            // begins.
                            string fisTime = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (fisTime.Trim() == "")
                            {
                                p[6] = new GPParameter("@StrWorkTime", timeOut.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                // Times before the business day begins count toward the previous
                                // day. For example, with earliest start 0600, a checkout at 0230
                                // compares 230 < 600 and gets yesterday's date.
                                if (Convert.ToInt32(timeOut.ToString("HHmm")) < Convert.ToInt32(fisTime))
                                {
                                    p[6] = new GPParameter("@StrWorkTime", timeOut.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    p[6] = new GPParameter("@StrWorkTime", timeOut.ToString("yyyyMMdd"));
                                }
                            }
                            p[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                            p[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            p[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                            p[10] = new GPParameter("@StrOrderID", "1");
                            // Rows are sorted by StartTime because the loop below compares each
                            // row with the next one and with the first.
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dtOrder = SqlHelper.ExecuteTables(strCom);
                            //时段名赋值

                            if (dtOrder.Rows.Count == 0)
                            {
                                p[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else if (dtOrder.Rows.Count == 1)
                            {
                                p[10] = new GPParameter("@StrOrderID", dtOrder.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                // For a row that is not the last, the upper bound is on the next
                                // day, so the test reduces to "start ≤ now". Later matches
                                // overwrite earlier ones. For example, with starts 0600, 1100 and
                                // 1700 and a checkout at 1300, rows 0 and 1 both match and row 1
                                // (1100) is kept.
                                for (int i = 0; i < dtOrder.Rows.Count; i++)
                                {
                                    if (i == (dtOrder.Rows.Count - 1))
                                    {
                                        // The last row matches when its start has passed, or when
                                        // now is before the first start. For example, at 0300 with
                                        // starts 0600, 1100 and 1700, no earlier row matches and
                                        // the 1700 row is chosen.
                                        if (((Convert.ToDateTime(timeOut.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= timeOut) && (timeOut < Convert.ToDateTime(timeOut.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))) || (timeOut < Convert.ToDateTime(timeOut.ToString("yyyy-MM-dd ") + dtOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")))
                                        {
                                            p[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                        }

                                    }
                                    else
                                    {
                                        // StartTime is cut into HH and mm with Substring, so each
                                        // value needs at least four characters.
                                        if ((Convert.ToDateTime(timeOut.ToString("yyyy-MM-dd ") + dtOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= timeOut) && (timeOut < Convert.ToDateTime(timeOut.AddDays(1).ToString("yyyy-MM-dd ") + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtOrder.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00")))
                                        {
                                            p[10] = new GPParameter("@StrOrderID", dtOrder.Rows[i]["OrderID"].ToString());
                                        }
                                    }

                                }
                            }
                            p[11] = new GPParameter("@GroupID", "");
                            p[12] = new GPParameter("@ConsumPrice", txtPrice.Text);
                            p[13] = new GPParameter("@BaseConsume", "0");
                            p[14] = new GPParameter("@Service", "0");
                            p[15] = new GPParameter("@Rate", "0");
                            p[16] = new GPParameter("@SumShould", txtPrice.Text);
                            // salePrice is a class field. It is also subtracted in djNumouter and
                            // added back into the total discount passed to the receipt.
                            p[17] = new GPParameter("@CardDisCount", salePrice);
                            //菜品优惠价
                            if (cmbDisCount.SelectedIndex != 0)
                            {
                                // Index 0 of the discount combo means no discount type, which is
                                // stored as an empty string.
                                p[18] = new GPParameter("@DisCountType", cmbDisCount.SelectedValue.ToString());
                            }
                            else
                            {
                                p[18] = new GPParameter("@DisCountType", "");
                            }
                            p[19] = new GPParameter("@DisCountCard", "");
                            p[20] = new GPParameter("@PointCard", "");
                            p[21] = new GPParameter("@PointNum", "0");
                            // Discount from items with BuyFlag "3", computed in the loop above.
                            p[22] = new GPParameter("@SuiyiDisCount", disCountNum);
                            // Worked example from base 2 (txtPriceY 90): for flg 3 or 4 with WXZF
                            // 88, the result is 2 + 90 − 88 = 4, which equals 100 − 5 − 3 − 88.
                            // For flg 2 it is the base plus xjDJ.
                            if (flg == 2)
                            {
                                djNumouter += Convert.ToDecimal(xjDJ.Text);
                                p[23] = new GPParameter("@DJDisCount", djNumouter);
                            }
                            else if (flg == 3)
                            {
                                djNumouter = djNumouter + Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                p[23] = new GPParameter("@DJDisCount", djNumouter);
                            }
                            else if (flg == 4)
                            {
                                djNumouter = djNumouter + Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                p[23] = new GPParameter("@DJDisCount", djNumouter);
                            }
                            else
                            {
                                p[23] = new GPParameter("@DJDisCount", djNumouter);
                            }


                            p[24] = new GPParameter("@ReceivedCard", "0");
                            p[25] = new GPParameter("@MenberID", "");
                            p[26] = new GPParameter("@CardID", "");
                            p[27] = new GPParameter("@ReceivedTicket", "0");

                            string ids = "";
                            //会员结算
                            if (arrMember.Length > 0 && flg == 1)
                            {
                                // A member field of "0" leaves DisCountCard empty. Any other value
                                // records the member ID as the discount card.
                                if (arrMember[14] != "0")
                                {
                                    //会员优惠价
                                    p[19] = new GPParameter("@DisCountCard", arrMember[0]);
                                }
                                // 可以积分
                                if (arrMember[13] != "0" && !rdoJF.Checked)
                                {
                                    // Points are earned only when the member's rate
                                    // (arrMember[13]) is not "0" and the payment is not made with
                                    // points.
                                    decimal tMoney = new decimal(0);

                                    // arrMember[18] is a pipe-delimited ClassID list. When it is
                                    // empty, the whole received amount counts toward points.
                                    ids = arrMember[18];
                                    if (ids == "")
                                    {
                                        tMoney = Convert.ToDecimal(txtPriceY.Text);
                                    }
                                    else
                                    {
                                        for (int k = 0; k < dtConsum.Rows.Count; k++)
                                        {
                                            // The list is prefixed with "|" and each ClassID is
                                            // searched as "|id|". For example, ids "2|5|" becomes
                                            // "|2|5|": ClassID 5 matches and 52 does not. The list
                                            // needs a trailing "|" for its last entry to match.
                                            if (("|" + ids).IndexOf("|" + dtConsum.Rows[k]["ClassID"].ToString() + "|") > -1)
                                            {
                                                tMoney += Convert.ToDecimal(dtConsum.Rows[k]["Price"]);
                                            }
                                        }
                                    }
                                    p[20] = new GPParameter("@PointCard", arrMember[0]);
                                    // Points earned equal the qualifying amount × the rate. The
                                    // same amount is added to MemberJF so the balance check and
                                    // server update include it.
                                    p[21] = new GPParameter("@PointNum", tMoney * Convert.ToDecimal(arrMember[13]));
                                    //获得服务器积分金额
                                    MemberJF += tMoney * Convert.ToDecimal(arrMember[13]);
                                }
                                // rdoCC takes precedence over rdoJF wherever both are tested.
                                if (rdoCC.Checked)
                                {
                                    p[24] = new GPParameter("@ReceivedCard", txtYSCC.Text);
                                }
                                else if (rdoJF.Checked)
                                {
                                    p[27] = new GPParameter("@ReceivedTicket", txtYSCC.Text);
                                }
                                p[25] = new GPParameter("@MenberID", arrMember[0]);
                                p[26] = new GPParameter("@CardID", arrMember[2]);

                                // Deducting here lets the later check reject payments that would
                                // take either balance below zero.
                                if (rdoCC.Checked)
                                {
                                    MemberUse -= Convert.ToDecimal(txtYSCC.Text);
                                }
                                else if (rdoJF.Checked)
                                {
                                    MemberJF -= Convert.ToDecimal(txtYSCC.Text);
                                }

                                //会员消费提交内容
                                submitStr = arrMember[0] + "≡";
                                // Fields are joined by "≡" with a trailing separator after each
                                // one. Their order and count are the layout sent to
                                // gf.addServerMemberConsum, so adding or moving a field shifts
                                // every field after it.
                                submitStr += arrMember[2] + "≡";
                                submitStr += ParamInfo.SHOP_NM + "≡";
                                if (rdoCC.Checked)
                                {
                                    submitStr += "3≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    submitStr += "5≡";
                                }
                                else
                                {
                                    submitStr += "9≡";
                                }
                                submitStr += "0≡";
                                submitStr += "0≡";
                                submitStr += inPutID + "≡";
                                // Slot 16 holds the full amount due (txtPrice).
                                submitStr += p[16].getVal() + "≡";
                                if (rdoCC.Checked)
                                {
                                    submitStr += txtYSCC.Text + "≡";
                                    submitStr += "0≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    submitStr += "0≡";
                                    submitStr += txtYSCC.Text + "≡";
                                }
                                else
                                {
                                    submitStr += "0≡";
                                    submitStr += "0≡";
                                }
                                submitStr += "≡";
                                submitStr += "0≡";
                                if (!rdoJF.Checked)
                                {
                                    // Unlike PointNum, this figure uses the whole received amount
                                    // × rate and does not apply the ClassID filter.
                                    submitStr += (Convert.ToDecimal(txtPriceY.Text) * Convert.ToDecimal(arrMember[13])) + "≡";
                                }
                                else
                                {
                                    submitStr += "0≡";
                                }
                                submitStr += "≡";
                                submitStr += "≡";
                                submitStr += "0≡";
                                // The post-payment balances are sent, after the deductions above.
                                submitStr += MemberUse.ToString() + "≡";
                                submitStr += MemberJF.ToString() + "≡";
                                submitStr += "≡";
                                submitStr += ParamInfo.USER_ID + "≡";
                                submitStr += ParamInfo.USER_NAME + "≡";
                            }
                            // Only a member paying with points keeps a ReceivedTicket amount;
                            // every other path resets slot 27 to "0".
                            if (!(arrMember.Length > 0 && flg == 1 && rdoJF.Checked))
                                p[27] = new GPParameter("@ReceivedTicket", "0");
                            // Only "other" payments record an IC amount and use cmbType's text as
                            // the card number.
                            if (flg == 5)
                            {
                                p[28] = new GPParameter("@ReceivedIC", txtDJ.Text);
                                p[29] = new GPParameter("@ICCardNO", cmbType.Text);
                            }
                            else
                            {
                                p[28] = new GPParameter("@ReceivedIC", "0");
                                p[29] = new GPParameter("@ICCardNO", "");
                            }
                            p[30] = new GPParameter("@ReceivedCredit", "0");
                            p[31] = new GPParameter("@CompanyID", "");
                            p[32] = new GPParameter("@IsSettle", "1");
                            //结算方式为现金
                            string salflg = "0";
                            // salflg receives the same settle code as SettleType and is passed to
                            // InsertNewMenu, which forwards it to each InsertConsum call.
                            if (flg == 0)
                            {
                                p[33] = new GPParameter("@SettleType", "4");
                                p[34] = new GPParameter("@ReceivedCash", txtPriceY.Text);
                                p[37] = new GPParameter("@Memos", "现金支付");
                                salflg = "4";
                            }
                            //结算方式为会员卡
                            else if (flg == 1)
                            {

                                p[33] = new GPParameter("@SettleType", "4");
                                salflg = "4";
                                if (rdoCC.Checked || rdoJF.Checked)
                                {
                                    p[34] = new GPParameter("@ReceivedCash", "0");
                                    p[37] = new GPParameter("@Memos", "会员卡支付");
                                }
                                else
                                {
                                    p[34] = new GPParameter("@ReceivedCash", txtPriceY.Text);
                                    p[37] = new GPParameter("@Memos", "现金支付");
                                }
                            }
                            //挂账结算
                            else if (flg == 2)
                            {
                                p[33] = new GPParameter("@SettleType", "1");
                                salflg = "1";
                                p[34] = new GPParameter("@ReceivedCash", txtDJ.Text);
                                p[37] = new GPParameter("@Memos", txtMemoDJ.Text);
                            }
                            //微信
                            else if (flg == 3)
                            {
                                p[33] = new GPParameter("@SettleType", "6");
                                salflg = "6";
                                p[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                p[37] = new GPParameter("@Memos", "微信支付");
                            }
                            //支付宝
                            else if (flg == 4)
                            {
                                p[33] = new GPParameter("@SettleType", "7");
                                salflg = "7";
                                p[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                p[37] = new GPParameter("@Memos", "支付宝支付");
                            }
                            //其它结算
                            else if (flg == 5)
                            {
                                p[33] = new GPParameter("@SettleType", "4");
                                salflg = "4";
                                p[34] = new GPParameter("@ReceivedCash", xjDJ.Text);
                                p[37] = new GPParameter("@Memos", "其它支付");
                            }
                            // SumCost is the list total (menuNum), not the amount received.
                            p[35] = new GPParameter("@SumCost", menuNum);
                            p[36] = new GPParameter("@MPrice", "0");
                            p[38] = new GPParameter("@EndTime", timeOut.ToString("yyyy-MM-dd HH:mm:ss"));
                            // Closing work day and period reuse the opening values, because the
                            // order opens and closes at the same moment.
                            p[39] = new GPParameter("@EndWorkTime", p[6].getVal().ToString());
                            p[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                            p[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            p[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            p[43] = new GPParameter("@EndOrderID", p[10].getVal().ToString());
                            p[44] = new GPParameter("@Invoice", "0");
                            p[45] = new GPParameter("@Deposit", "0");
                            p[46] = new GPParameter("@FanDate", "1900-01-01");
                            p[47] = new GPParameter("@InputIDP", inPutID);

                            // The header row is inserted before the detail rows, all inside
                            // dbTrans.
                            SqlHelper.ExecuteNonQuery(dbTrans, bf.GetInserTBCheckInQuery(), p);
                            // Line numbering starts from 0, so the first detail line gets 1.
                            InsertNewMenu(dbTrans, inPutID, 0, timeOut, salflg);

                            string moneyShow = "0";
                            // For WeChat and Alipay the receipt shows the amount actually paid;
                            // every other mode shows txtPriceY.
                            if (flg == 3 || flg == 4)
                            {
                                moneyShow = WXZF.Text;
                            }
                            else
                            {
                                moneyShow = txtPriceY.Text;
                            }
                            //钱箱
                            if (ParamInfo.QIANXIANG == "1")
                            {
                                //钱箱打印
                                PrintDocument pd = new PrintDocument();
                                string printer = pd.PrinterSettings.PrinterName;
                                // A fixed raw string sent to the default printer named by a fresh
                                // PrintDocument. It is sent before the commit decision, so it is
                                // sent even when the member check later rolls back.
                                string dataw = "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255;
                                RawPrinterHelper.SendStringToPrinter(printer, dataw);
                            }

                            //添加微信支付的对接
                            if ((flg == 3 || flg == 4) && data != "")
                            {
                                //创建NameValueCollection对象
                                NameValueCollection v_coll = new NameValueCollection();
                                //填充多个变量
                                v_coll.Add("var_data", "update TBPayList set trade_no='" + inPutID + "' where out_trade_no='" + data.Substring(1).Replace("'", "''") + "'");
                                //向指定指定处理程序页异步发送数据
                                try
                                {
                                    // Links the remote payment record to this InputID. Single
                                    // quotes in the trade number are doubled because it is
                                    // embedded in the SQL text.
                                    string rev = bf.LoadingYun(v_coll, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/UpdateConsum/0");
                                    // An empty reply hides the payment panel. Any other reply, or
                                    // an exception, shows the no-pay image and the service phone
                                    // message. The inner catch keeps a failure here from rolling
                                    // back the transaction.
                                    if (rev == "")
                                    {
                                        //panel 消失
                                        pnlWX.Visible = false;
                                    }
                                    else
                                    {
                                        WxImg.Image = global::TortaVo.Properties.Resources.NoPay;
                                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                    }
                                }
                                catch (Exception)
                                {
                                    WxImg.Image = global::TortaVo.Properties.Resources.NoPay;
                                    WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }
                            // 会员消费时
                            if (arrMember.Length > 0 && flg == 1)
                            {
                                // The balance check runs after the inserts but before the commit,
                                // so a rollback here discards the header and detail rows.
                                if (MemberJF < 0 || MemberUse < 0)
                                {
                                    dbTrans.Rollback();
                                    bf.ShowMsg("会员余额不足！");
                                    return;
                                }
                                else
                                {

                                    // The envelope is VPN_ID≡member≡points≡balance, then "≌", then
                                    // the field list, then "≌" and the member ID again.
                                    submitStr = ParamInfo.VPN_ID + "≡" + arrMember[0] + "≡" + MemberJF.ToString() + "≡" + MemberUse.ToString() + "≌" + submitStr + "≌" + arrMember[0];
                                    // The remote update comes before the local commit. Any reply
                                    // other than "OK" rolls back and leaves the form unchanged.
                                    if (gf.addServerMemberConsum(submitStr) == "OK")
                                    {
                                        //vpn提交成功提交数据库
                                        dbTrans.Commit();
                                        committed = true;
                                        // When WRITECARDID is "2", the new balances are also
                                        // written to the card as member|points|balance.
                                        if (ParamInfo.WRITECARDID == "2")
                                        {
                                            M1Card MCard = new M1Card();
                                            MCard.Write(arrMember[0] + "|" + MemberJF.ToString() + "|" + MemberUse.ToString());
                                        }
                                    }
                                    else
                                    {
                                        bf.ShowMsg("服务器会员信息保存失败！");
                                        dbTrans.Rollback();
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Non-member payments commit right away.
                                dbTrans.Commit();
                                committed = true;
                            }

                            // Printing runs only after a commit. An exception here still has
                            // committed set, so the outer catch shows it without rolling back, and
                            // the form reset still runs.
                            if (dtConsum.Rows.Count > 0)
                            {
                                // The total discount passed to the receipt is disCountNum +
                                // salePrice + djNumouter.
                                bf.PrintCheckOutTagB(dtConsum, inPutID, "0", txtPrice.Text, disCountNum + salePrice + djNumouter, moneyShow, flg, rdoJF.Checked || rdoCC.Checked, txtDJ.Text, xjDJ.Text, cmbType.Text, submitStr);
                            }

                            // A non-empty dzkq is posted after the commit, prefixed with VPN_ID
                            // and "≌".
                            if (dzkq != "")
                            {
                                NameValueCollection v_colls = new NameValueCollection();
                                //填充多个变量
                                v_colls.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                                //向指定指定处理程序页异步发送数据
                                string rev = bf.LoadingYun(v_colls, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
                            }
                        }
                        catch (Exception ex)
                        {
                            bf.ShowMsg("发生错误：" + ex.Message);
                            // Before a commit, an error rolls back and returns with the form
                            // unchanged. After a commit, control falls through to the reset below.
                            if (!committed)
                            {
                                dbTrans.Rollback();
                                return;
                            }
                        }
                    }
                }
                // This reset runs only after a successful commit, because every failure path
                // before the commit returns early.
                cmbDisCount.SelectedIndex = 0;

                arrMember = new string[0];
                bf.ShowMsg("下单成功！");

                //panel 消失
                poupWinClose();

                // The pending lines are rebuilt before the list view is cleared and the discount
                // info is recalculated.
                CreateConsumTable();
                gvConsum.Items.Clear();
                txtZhifu.Text = "0.0";

                CheckDisCountInfo();
                try
                {
                    // A non-empty jdName names the held-order table this checkout came from. That
                    // table is removed from dsGuadan.
                    if (jdName != "")
                    {
                        //订单完成后，清掉挂单中的内容
                        dsGuadan.Tables.Remove(jdName);
                        dsGuadan.AcceptChanges();
                    }
                }
                catch (Exception)
                {
                    // If the removal fails, for example because no table with that name exists,
                    // jdName is cleared instead.
                    jdName = "";
                }

                // The caption gets a "-count" suffix only while held orders remain.
                if (dsGuadan.Tables.Count == 0)
                {
                    btnGD.Text = "挂单(F11)";
                }
                else
                {
                    btnGD.Text = "挂单(F11)-" + dsGuadan.Tables.Count.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes the detail lines for inputID from a copy of dtConsum, so dtConsum itself is not
        /// changed. orderNum is incremented before each inserted line and the last number is
        /// returned. Every exception is rethrown, so the caller's handler rolls back dbTrans.
        /// </summary>
        private int InsertNewMenu(GPTransaction dbTrans, string inputID, int orderNum, DateTime inTime, string type)
        {
            DataTable dtTDConsum = bf.CreatePrintTable(2);
            DataTable dtTSConsum = bf.CreatePrintTable(2);
            try
            {
                // The copy can gain component rows and lose parent rows without changing the rows
                // the caller still uses.
                DataTable dtMC = dtConsum.Copy();
                // Rows with ClassID 2 and InFlag 1 are expanded into their components. The dr
                // array is a snapshot, so rows added later are not revisited.
                DataRow[] dr = dtMC.Select("ClassID=2 AND InFlag=1");
                DataTable dtz = new DataTable();
                if (dr.Length > 0)
                {
                    for (int k = 0; k < dr.Length; k++)
                    {
                        orderNum++;

                        // BuyFlag "3" passes 0 to InsertConsum and every other BuyFlag passes 1.
                        // The same rule applies to plain items below.
                        if (dr[k]["BuyFlag"].ToString().Trim() == "3")
                        {
                            InsertConsum(dbTrans, dr[k], inputID, orderNum, inTime, 0, type);
                        }
                        else
                        {
                            InsertConsum(dbTrans, dr[k], inputID, orderNum, inTime, 1, type);
                        }

                        // Component lookup joins TBMenuCompose with ViewMenuList and TBUnit. The
                        // parent MenuID is escaped by doubling single quotes.
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,C.UnitName0 UnitName " +
                                               "FROM TBMenuCompose A INNER JOIN ViewMenuList AS B " +
                                               "ON A.SubMenuID = B.MenuID INNER JOIN TBUnit AS C ON B.UnitID = C.UnitID " +
                                               " WHERE A.MenuID='" + dr[k]["MenuID"].ToString().Replace("'", "''") + "'";

                        dtz = SqlHelper.ExecuteTables( strCom);

                        for (int i = 0; i < dtz.Rows.Count; i++)
                        {
                            DataRow tmprow = dtMC.NewRow();

                            tmprow["MenuID"] = dtz.Rows[i]["SubMenuID"].ToString();
                            tmprow["MenuName"] = dtz.Rows[i]["MenuName"].ToString();
                            tmprow["PlaceID"] = dtz.Rows[i]["PlaceID"].ToString();
                            tmprow["IsStock"] = dtz.Rows[i]["IsStock"].ToString();
                            tmprow["BuyFlagName"] = dr[k]["BuyFlagName"].ToString();
                            tmprow["BuyFlag"] = dr[k]["BuyFlag"].ToString();
                            tmprow["Memos"] = dr[k]["Memos"].ToString();
                            tmprow["UnitName"] = dtz.Rows[i]["UnitName"].ToString();
                            tmprow["MenuType"] = "1";
                            tmprow["InFlag"] = dr[k]["InFlag"].ToString();
                            // The component quantity is the per-unit amount × the parent quantity.
                            // For example, 2 per set × 3 sets = 6.
                            tmprow["Counts"] = Convert.ToDecimal(dtz.Rows[i]["Nums"].ToString()) * Convert.ToDecimal(dr[k]["Counts"].ToString());
                            tmprow["OrderNo"] = dr[k]["OrderNo"].ToString();
                            // Components get MenuType "1" and copy the parent's InFlag of 1. They
                            // are not inserted as lines below, but they do get stock updates.
                            dtMC.Rows.Add(tmprow);

                        }
                        //删除套餐中记录
                        dtMC.Rows.Remove(dr[k]);
                    }
                }
                // After expansion, this selects plain items plus component rows. Parent rows were
                // removed from the copy and do not appear.
                DataRow[] dw = dtMC.Select("InFlag=1");

                for (int i = 0; i < dw.Length; i++)
                {
                    // Only MenuType "0" rows get a line of their own. Set components were already
                    // covered by their parent's line.
                    if (dw[i]["MenuType"].ToString().Trim() == "0")
                    {
                        orderNum++;
                        if (dw[i]["BuyFlag"].ToString().Trim() == "3")
                        {
                            InsertConsum(dbTrans, dw[i], inputID, orderNum, inTime, 0, type);
                        }
                        else
                        {
                            InsertConsum(dbTrans, dw[i], inputID, orderNum, inTime, 1, type);
                        }
                    }
                    // Every selected row gets a SetStockInfo call. The last argument is 1 when
                    // IsStock is "1" and 0 otherwise.
                    if (dw[i]["IsStock"].ToString() == "1")
                    {
                        bf.SetStockInfo(dbTrans, dw[i]["MenuID"].ToString(), Convert.ToDecimal(dw[i]["Counts"].ToString()), 1, 1);
                    }
                    else
                    {
                        bf.SetStockInfo(dbTrans, dw[i]["MenuID"].ToString(), Convert.ToDecimal(dw[i]["Counts"].ToString()), 1, 0);
                    }
                }
                // The returned value is the last line number used, which equals the caller's start
                // plus the number of InsertConsum calls.
                return orderNum;

            }
            catch (Exception ex)
            {
                // Rethrowing lets the caller's catch see the failure and roll back before anything
                // is committed.
                throw ex;
            }
        }

    }
}
