/*
 * Settles a new order for the table in one step: it checks that there are new dishes, then inside
 * one database transaction inserts a settled TBCheckIn row, the order lines and a table update.
 * The flg argument picks the payment path, judging by the memo each path writes: 0 cash, 1 member
 * card, 2 settle type 1 using the txtMemoDJ note, 3 WeChat, 4 Alipay and 5 other payment. That
 * choice controls which parameters, discount and received amounts are written. For member payments
 * the new balances must also be accepted by the remote server before the commit. After the commit
 * the code prints the receipt, sends coupon and cash drawer actions, and resets the form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Specialized;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Data.SqlTypes;
using System.Reflection;  //调用com添加引用

namespace TortaVo.OBRILIO
{
    public partial class AddConsumB : BaseForm
    {
        private void CheckoutInfo(int flg, string data)
        {
            // Discount gap for the chosen payment mode. It is declared outside the transaction
            // block because the receipt call reads it after the commit; it stays 0 for flg 0 and
            // 5.
            decimal memo = 0;
            // Fixed positional slots for the TBCheckIn insert. Some slots are read back later:
            // ps[6] and ps[10] for the end fields, ps[16] for the member record and ps[34] for
            // printing.
            GPParameter[] ps = new GPParameter[48];

            try
            {
                // The customer display is updated before any validation, so it shows txtPriceL
                // even when the checks below abort.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay.DispiayType = CustomerDispiayType.Change;
                    disliay.DisplayData(txtPriceL.Text);
                }

                // Both SHOW_FLAG and an empty grid abort before any database work, and the form
                // state stays as it is.
                if (SHOW_FLAG == 1)
                {
                    MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (gvConsum.Rows.Count == 0)
                {
                    MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                //修改消费后全免单 付款额为空时设为默认0
                if (txtZFDJJ.Text.Trim() == "")
                {
                    // Defaulting to "0" lets the flg 5 path convert this field with
                    // Convert.ToDecimal without throwing on an empty box, for example on a fully
                    // waived bill.
                    txtZFDJJ.Text = "0";
                }
                // One server timestamp drives the ID prefix, business date, shift and start/end
                // times, so they all agree.
                DateTime _TimeServer = gf.GetServerTime();
                string InputID = "";
                string wxinfo = "";
                decimal sendipoint = 0;
                decimal sendicash = 0;
                    if (gvConsum.Rows.Count == 0)
                    { ShowMsg("未发现新增的菜品信息！"); return; }
                    // For card payment, the member's current balances in slots 8 and 9 are the
                    // starting point. Earned points are added and the amount paid by card or
                    // points is subtracted; a negative result later rolls everything back.
                    if (arrMember.Length > 0 && flg == 1)//会员卡付款
                    {
                        sendipoint = Convert.ToDecimal(arrMember[8]);
                        sendicash = Convert.ToDecimal(arrMember[9]);
                    }
                    using (GPConnection tcon = new GPConnection())
                    {
                        using (GPTransaction tran = new GPTransaction(tcon))
                        {
                            // Becomes true only after Commit. The inner catch checks it, so a
                            // failure during printing or uploads after the commit does not try to
                            // roll back and still falls through to the form reset.
                            bool committed = false;
                            try
                            {
                                decimal menoyM = 0;
                                decimal pData = 0;
                                // pData is the total cost (CPrice × Counts) and becomes @SumCost.
                                // menoyM sums SPrice × Counts only for rows with BuyFlag "3"; it
                                // becomes @SuiyiDisCount and is added to the receipt discount.
                                for (int i = 0; i < dtConsum.Rows.Count; i++)//修改合计成本价
                                {
                                    pData += Convert.ToDecimal(dtConsum.Rows[i]["CPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]);
                                    if (dtConsum.Rows[i]["BuyFlag"].ToString() == "3")
                                    { menoyM += Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]); }
                                }

                                // The new InputID is the server date as yyyyMMdd plus a four-digit
                                // daily counter. This MAX lookup is run without the transaction
                                // argument.
                                strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + _TimeServer.ToString("yyyyMMdd") + "'";
                                InputID = SqlHelper.ExecuteScalar(strCom).ToString();
                                // An empty result means there is no entry yet for today, so the
                                // counter starts at 0001.
                                if (InputID == "")
                                {
                                    ps[0] = new GPParameter("@InputID", _TimeServer.ToString("yyyyMMdd") + "0001");
                                }
                                else
                                {
                                    // Characters 8–11 of today's highest ID are the counter. For
                                    // example, prefix + "0041" gives prefix + "0042". A counter of
                                    // 9999 would format as 10000, which gives a five-digit suffix.
                                    ps[0] = new GPParameter("@InputID", _TimeServer.ToString("yyyyMMdd") + Convert.ToString(Convert.ToInt32(Convert.ToInt32(InputID.Substring(8, 4)) + 1).ToString("0000")));
                                }
                                // The exact ID string is kept for the order lines, payment
                                // linkage, member record and receipt.
                                InputID = ps[0].getVal().ToString();
                                ps[1] = new TortaVo.Common.Function.GPParameter("@CheckInFlag", "3");//台位状态：1=开台锁定；2=开台；3=并台主台；4=并台副台；5=预留；9=结算；0=被换台；A=拆台
                                ps[2] = new TortaVo.Common.Function.GPParameter("@TableID", id_);
                                if (txtMan.Text.Trim() == "")
                                {
                                    ps[3] = new TortaVo.Common.Function.GPParameter("@GuestCount", "1");
                                }
                                else
                                {
                                    ps[3] = new TortaVo.Common.Function.GPParameter("@GuestCount", txtMan.Text); //人数
                                }
                                ps[4] = new TortaVo.Common.Function.GPParameter("@GuestName", "");
                                ps[5] = new TortaVo.Common.Function.GPParameter("@StrTime", _TimeServer.ToString("yyyy-MM-dd HH:mm:ss"));
                                //开台日期判断
                                //公式：当前时间早于最早时段开始时间？昨天：今天
                                strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                                // StartTime values are handled as four-digit HHmm strings. The
                                // earliest one marks the start of the business day.
                                string sWorkTime = SqlHelper.ExecuteScalar(strCom).ToString();
                                if (sWorkTime.Trim() == "")
                                {
                                    ps[6] = new TortaVo.Common.Function.GPParameter("@StrWorkTime", _TimeServer.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    // Times before the first shift count toward the previous
                                    // business day. For example, with a minimum StartTime of
                                    // "0600", a time of 02:30 gives 230 < 600, so yesterday's date
                                    // is used.
                                    if (Convert.ToInt32(_TimeServer.ToString("HHmm")) < Convert.ToInt32(sWorkTime))
                                    {
                                        ps[6] = new TortaVo.Common.Function.GPParameter("@StrWorkTime", _TimeServer.AddDays(-1).ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        ps[6] = new TortaVo.Common.Function.GPParameter("@StrWorkTime", _TimeServer.ToString("yyyyMMdd"));
                                    }
                                }
                                ps[7] = new TortaVo.Common.Function.GPParameter("@StrUserID", TortaVo.Common.Function.ParamInfo.USER_ID);
                                ps[8] = new TortaVo.Common.Function.GPParameter("@StrPlaceID", TortaVo.Common.Function.ParamInfo.PLACE_ID);
                                ps[9] = new TortaVo.Common.Function.GPParameter("@StrCounterID", TortaVo.Common.Function.ParamInfo.COUNTER_ID);
                                // Shift "1" is the fallback. It is kept when there are no shifts
                                // or when no range below matches.
                                ps[10] = new TortaVo.Common.Function.GPParameter("@StrOrderID", "1");
                                //取班次
                                strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                System.Data.DataTable dWork = SqlHelper.ExecuteTables(strCom);
                                if (dWork.Rows.Count == 0)
                                {
                                    ps[10] = new TortaVo.Common.Function.GPParameter("@StrOrderID", "1");
                                }
                                else if (dWork.Rows.Count == 1)
                                {
                                    ps[10] = new TortaVo.Common.Function.GPParameter("@StrOrderID", dWork.Rows[0]["OrderID"].ToString());
                                }
                                else
                                {
                                    // Shifts are checked in StartTime order and every match
                                    // overwrites the previous one, so the last matching shift
                                    // wins. Each shift's upper bound is the next shift's start on
                                    // the following day, so earlier shifts also match late times
                                    // and are then overwritten.
                                    for (int j = 0; j < dWork.Rows.Count; j++)
                                    {
                                        if (j == dWork.Rows.Count - 1)
                                        {
                                            // The last shift covers from its own start to the
                                            // first shift's start tomorrow, and also any time
                                            // before the first shift's start today. For example,
                                            // with shifts 0600, 1400 and 2200, both 23:00 and
                                            // 03:00 resolve to the 2200 shift.
                                            if ((Convert.ToDateTime(_TimeServer.ToString("yyyy-MM-dd ") + dWork.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + dWork.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= _TimeServer &&
                                                _TimeServer < Convert.ToDateTime(_TimeServer.AddDays(1).ToString("yyyy-MM-dd ") + dWork.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dWork.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) ||
                                                _TimeServer < Convert.ToDateTime(_TimeServer.ToString("yyyy-MM-dd ") + dWork.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dWork.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                ps[10] = new TortaVo.Common.Function.GPParameter("@StrOrderID", dWork.Rows[j]["OrderID"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            // Worked case with shifts 0600, 1400 and 2200 at
                                            // 10:00: shift 0 matches (06:00 ≤ 10:00 < 14:00
                                            // tomorrow). The later shifts fail their start check,
                                            // so shift 0 stays.
                                            if (Convert.ToDateTime(_TimeServer.ToString("yyyy-MM-dd ") + dWork.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + dWork.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= _TimeServer &&
                                                _TimeServer < Convert.ToDateTime(_TimeServer.AddDays(1).ToString("yyyy-MM-dd ") + dWork.Rows[j + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dWork.Rows[j + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                ps[10] = new TortaVo.Common.Function.GPParameter("@StrOrderID", dWork.Rows[j]["OrderID"].ToString());
                                            }
                                        }
                                    }
                                }
                                ps[11] = new TortaVo.Common.Function.GPParameter("@GroupID", "");
                                ps[12] = new TortaVo.Common.Function.GPParameter("@ConsumPrice", txtPrice.Text); //实收金额
                                ps[13] = new TortaVo.Common.Function.GPParameter("@BaseConsume", "0");
                                ps[14] = new TortaVo.Common.Function.GPParameter("@Service", "0");
                                ps[15] = new TortaVo.Common.Function.GPParameter("@Rate", "0");
                                ps[16] = new TortaVo.Common.Function.GPParameter("@SumShould", txtPrice.Text); //应收金额
                                ps[17] = new TortaVo.Common.Function.GPParameter("@CardDisCount", sswrY + salePrice);
                                // Index 0 of the discount combo means no discount type, which is
                                // stored as an empty string.
                                if (cmbDisCount.SelectedIndex != 0)
                                {
                                    ps[18] = new TortaVo.Common.Function.GPParameter("@DisCountType", cmbDisCount.SelectedValue.ToString());
                                }
                                else
                                {
                                    ps[18] = new TortaVo.Common.Function.GPParameter("@DisCountType", "");
                                }
                                ps[19] = new TortaVo.Common.Function.GPParameter("@DisCountCard", "");
                                ps[20] = new TortaVo.Common.Function.GPParameter("@PointCard", "");
                                ps[21] = new TortaVo.Common.Function.GPParameter("@PointNum", "0");
                                ps[22] = new TortaVo.Common.Function.GPParameter("@SuiyiDisCount", menoyM);
                                // memo is the amount due minus the amount paid for the chosen
                                // mode. For example, a due amount of 100 with 95 paid gives a
                                // @DJDisCount of 5. For flg 0, 5 and any other value it is written
                                // as "0".
                                if (flg == 1)
                                {
                                    memo = Convert.ToDecimal(txtYSCC.Text) - Convert.ToDecimal(txtSSCC.Text);
                                    ps[23] = new TortaVo.Common.Function.GPParameter("@DJDisCount", memo);
                                }
                                else if (flg == 2)
                                {
                                    memo = Convert.ToDecimal(txtYSDJ.Text) - Convert.ToDecimal(txtJEDJ.Text);
                                    ps[23] = new TortaVo.Common.Function.GPParameter("@DJDisCount", memo);
                                }
                                else if (flg == 3)
                                {
                                    memo = Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                    ps[23] = new TortaVo.Common.Function.GPParameter("@DJDisCount", memo);
                                }
                                else if (flg == 4)
                                {
                                    memo = Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                    ps[23] = new TortaVo.Common.Function.GPParameter("@DJDisCount", memo);
                                }
                                else
                                {
                                    ps[23] = new TortaVo.Common.Function.GPParameter("@DJDisCount", "0");
                                }
                                ps[24] = new TortaVo.Common.Function.GPParameter("@ReceivedCard", "0");
                                ps[25] = new TortaVo.Common.Function.GPParameter("@MenberID", "");
                                ps[26] = new TortaVo.Common.Function.GPParameter("@CardID", "");
                                ps[27] = new TortaVo.Common.Function.GPParameter("@ReceivedTicket", "0");
                                string vipinfo = "";
                                // Member fields apply only when a member was loaded and card
                                // payment (flg 1) is chosen. Otherwise the empty member, card and
                                // point defaults above stay in place.
                                if (arrMember.Length > 0 && flg == 1)//会员卡付款
                                {
                                    // A non-"0" value in slot 14 records the member ID as the
                                    // discount card.
                                    if (arrMember[14] != "0") //享受积分抵现
                                    {
                                        ps[19] = new TortaVo.Common.Function.GPParameter("@DisCountCard", arrMember[0]);
                                    }
                                    // Points are earned only when slot 13 is non-"0" and the bill
                                    // is not paid with points (rdoJF).
                                    if (arrMember[13] != "0" && !rdoJF.Checked) //享受积分
                                    {
                                        decimal tShould = 0;
                                        string mStr = arrMember[18];
                                        // An empty class list in slot 18 means the whole bill
                                        // earns points. Otherwise only grid rows whose ClassID is
                                        // in the list count.
                                        if (mStr == "")
                                        {
                                            tShould = Convert.ToDecimal(txtPriceY.Text);
                                        }
                                        else
                                        {
                                            for (int i = 0; i < gvConsum.Rows.Count; i++)
                                            {
                                                // Each entry in the list must end with "|". For
                                                // example, "01|03|" becomes "|01|03|", which matches
                                                // ClassID "03" but not "0" or "1".
                                                if (("|" + mStr).IndexOf("|" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                {
                                                    tShould += Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value);
                                                }
                                            }
                                        }
                                        ps[20] = new TortaVo.Common.Function.GPParameter("@PointCard", arrMember[0]);
                                        // Earned points are the eligible amount times the rate in
                                        // slot 13. For example, 80 × 0.5 = 40 points, which are
                                        // also added to the running point balance.
                                        ps[21] = new TortaVo.Common.Function.GPParameter("@PointNum", tShould * Convert.ToDecimal(arrMember[13]));
                                        sendipoint += tShould * Convert.ToDecimal(arrMember[13]);
                                    }
                                    // A card payment records txtSSCC as @ReceivedCard and a points
                                    // payment records it as @ReceivedTicket. The matching balance
                                    // is reduced below.
                                    if (rdoCC.Checked == true)
                                    {
                                        ps[24] = new TortaVo.Common.Function.GPParameter("@ReceivedCard", txtSSCC.Text);
                                    }
                                    else if (rdoJF.Checked == true)
                                    {
                                        ps[27] = new TortaVo.Common.Function.GPParameter("@ReceivedTicket", txtSSCC.Text);
                                    }
                                    ps[25] = new TortaVo.Common.Function.GPParameter("@MenberID", arrMember[0]);
                                    ps[26] = new TortaVo.Common.Function.GPParameter("@CardID", arrMember[2]);
                                    if (rdoCC.Checked == true)
                                    {
                                        sendicash = sendicash - Convert.ToDecimal(txtSSCC.Text);
                                    }
                                    else if (rdoJF.Checked == true)
                                    {
                                        sendipoint = sendipoint - Convert.ToDecimal(txtSSCC.Text);
                                    }
                                    // Builds a "≡"-separated member record. Fields are read by
                                    // position, so their order and the empty fields must be kept.
                                    // The code after the shop name is 3 for card payment, 5 for
                                    // points payment and 9 otherwise.
                                    vipinfo = arrMember[0] + "≡";
                                    vipinfo = vipinfo + arrMember[2] + "≡";
                                    vipinfo = vipinfo + TortaVo.Common.Function.ParamInfo.SHOP_NM + "≡";
                                    if (rdoCC.Checked == true)
                                    {
                                        vipinfo += "3" + "≡";
                                    }
                                    else if (rdoJF.Checked == true)
                                    {
                                        vipinfo += "5" + "≡";
                                    }
                                    else
                                    {
                                        vipinfo += "9" + "≡";
                                    }
                                    vipinfo += "0" + "≡";
                                    vipinfo += "0" + "≡";
                                    vipinfo = vipinfo + InputID + "≡";
                                    // The amount due is taken from the @SumShould slot, so it
                                    // matches the inserted row.
                                    vipinfo = vipinfo + ps[16].getVal() + "≡";
                                    // The two fields after the due amount hold the card payment
                                    // and the points payment. Only the one matching the chosen
                                    // radio is filled; the other is "0".
                                    if (rdoCC.Checked == true)
                                    {
                                        vipinfo = vipinfo + txtSSCC.Text + "≡";
                                        vipinfo += "0" + "≡";
                                    }
                                    else
                                    {
                                        if (rdoJF.Checked == true)
                                        {
                                            vipinfo += "0" + "≡";
                                            vipinfo = vipinfo + txtSSCC.Text + "≡";
                                        }
                                        else
                                        {
                                            vipinfo += "0" + "≡";
                                            vipinfo += "0" + "≡";
                                        }
                                    }
                                    vipinfo += "≡";
                                    vipinfo += "0" + "≡";
                                    if (!rdoJF.Checked)//享受积分
                                    {
                                        // The earned-points field here is the full txtPriceY times
                                        // the rate, without the class filter used for @PointNum.
                                        // It is "0" when paying with points.
                                        vipinfo += (Convert.ToDecimal(txtPriceY.Text) * Convert.ToDecimal(arrMember[13])) + "≡";
                                    }
                                    else
                                    {
                                        vipinfo += "0" + "≡";
                                    }
                                    vipinfo += "≡";
                                    vipinfo += "≡";
                                    vipinfo += "0" + "≡";
                                    // These fields hold the running balances after earnings and
                                    // deductions, so the server receives the new card values.
                                    vipinfo = vipinfo + sendicash.ToString() + "≡";
                                    vipinfo = vipinfo + sendipoint.ToString() + "≡";
                                    vipinfo += "≡";
                                    vipinfo = vipinfo + TortaVo.Common.Function.ParamInfo.USER_ID + "≡";
                                    vipinfo = vipinfo + TortaVo.Common.Function.ParamInfo.USER_NAME + "≡";
                                }
                                // Only flg 5 fills the IC fields, taking the paid amount from
                                // txtZFDJJ and the card label from cmbZhifu.
                                if (flg == 5)
                                {
                                    ps[28] = new TortaVo.Common.Function.GPParameter("@ReceivedIC", txtZFDJJ.Text);
                                    ps[29] = new TortaVo.Common.Function.GPParameter("@ICCardNO", cmbZhifu.Text);
                                }
                                else
                                {
                                    ps[28] = new TortaVo.Common.Function.GPParameter("@ReceivedIC", "0");
                                    ps[29] = new TortaVo.Common.Function.GPParameter("@ICCardNO", "");
                                }
                                ps[30] = new TortaVo.Common.Function.GPParameter("@ReceivedCredit", "0");
                                ps[31] = new TortaVo.Common.Function.GPParameter("@CompanyID", "");
                                ps[32] = new TortaVo.Common.Function.GPParameter("@IsSettle", "2"); //是否已经结账：0=未结帐；1=补价；2=已经结账；3=退帐
                                // This sets the settle type, received cash and memo for each
                                // payment path: 4 for cash, member card and other payment, 1 for
                                // flg 2, 6 for WeChat and 7 for Alipay.
                                if (flg == 0)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "4");  //结账方式：1=赊帐；2=冲消；3=折扣；4=现金
                                    ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", txtPriceY.Text);
                                    ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "现金支付");
                                }
                                else if (flg == 1)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "4");
                                    // When the member pays by card or points, no cash is received.
                                    // Otherwise the member bill is treated as a cash payment.
                                    if (rdoCC.Checked == true || rdoJF.Checked == true)
                                    {
                                        ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", "0");
                                        ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "会员卡支付");
                                    }
                                    else
                                    {
                                        ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", txtPriceY.Text);
                                        ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "现金支付");
                                    }
                                }
                                else if (flg == 2)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "1");
                                    ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", txtJEDJ.Text);
                                    ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", txtMemoDJ.Text);
                                }
                                else if (flg == 3)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "6");
                                    ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", WXZF.Text);
                                    ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "微信支付");
                                }
                                else if (flg == 4)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "7");
                                    ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", WXZF.Text);
                                    ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "支付宝支付");
                                }
                                else if (flg == 5)
                                {
                                    ps[33] = new TortaVo.Common.Function.GPParameter("@SettleType", "4");

                                    // Cash received is the amount due minus the IC amount. For
                                    // example, 120 − 50 = 70.
                                    ps[34] = new TortaVo.Common.Function.GPParameter("@ReceivedCash", (Convert.ToDecimal(txtYSDJJ.Text) - Convert.ToDecimal(txtZFDJJ.Text)));
                                    ps[37] = new TortaVo.Common.Function.GPParameter("@Memos", "其它支付");
                                }
                                ps[35] = new TortaVo.Common.Function.GPParameter("@SumCost", pData);
                                ps[36] = new TortaVo.Common.Function.GPParameter("@MPrice", "0");
                                ps[38] = new TortaVo.Common.Function.GPParameter("@EndTime", _TimeServer.ToString("yyyy-MM-dd HH:mm:ss"));
                                // End business date and end shift reuse the start values, because
                                // the order is opened and settled at the same moment.
                                ps[39] = new TortaVo.Common.Function.GPParameter("@EndWorkTime", ps[6].getVal().ToString());
                                ps[40] = new TortaVo.Common.Function.GPParameter("@EndUserID", TortaVo.Common.Function.ParamInfo.USER_ID);
                                ps[41] = new TortaVo.Common.Function.GPParameter("@EndPlaceID", TortaVo.Common.Function.ParamInfo.PLACE_ID);
                                ps[42] = new TortaVo.Common.Function.GPParameter("@EndCounterID", TortaVo.Common.Function.ParamInfo.COUNTER_ID);
                                ps[43] = new TortaVo.Common.Function.GPParameter("@EndOrderID", ps[10].getVal().ToString());
                                ps[44] = new TortaVo.Common.Function.GPParameter("@Invoice", "0");
                                ps[45] = new TortaVo.Common.Function.GPParameter("@Deposit", "0");
                                ps[46] = new TortaVo.Common.Function.GPParameter("@FanDate", "1900-01-01");
                                ps[47] = new TortaVo.Common.Function.GPParameter("@InputIDP", InputID);
                                // The check-in row is inserted first, then InsertNewMenu adds the
                                // order lines under the same InputID in the same transaction, so a
                                // rollback removes both.
                                SqlHelper.ExecuteNonQuery(tran, GetInserTBCheckInQuery(), ps);
                                InsertNewMenu(tran, InputID, 0, _TimeServer);
                                string sshou = "0";
                                // Amount shown on the receipt as received: WXZF for WeChat or
                                // Alipay, txtPriceY otherwise.
                                if (flg == 3 || flg == 4)
                                {
                                    sshou = WXZF.Text;
                                }
                                else
                                { sshou = txtPriceY.Text; }
                                // Marks the table with state 2 and adds txtPriceY to its running
                                // Amount. CheckInTime comes from the local clock, not the server
                                // time used elsewhere.
                                strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+@Amount,CheckInTime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TableID=@TableID";
                                GPParameter[] tableParams = new GPParameter[] { ps[2], new TortaVo.Common.Function.GPParameter("@Amount", Convert.ToDecimal(txtPriceY.Text)) };
                                SqlHelper.ExecuteNonQuery(tran, strCom, tableParams);
                                // For WeChat or Alipay with a payment reference in data, the
                                // remote payment record is linked to this InputID. The first
                                // character of data is dropped to get out_trade_no.
                                if ((flg == 3 || flg == 4) && data != "")
                                {
                                    NameValueCollection objNVC = new NameValueCollection();
                                    objNVC.Add("var_data", "update TBPayList set trade_no='" + InputID + "' where out_trade_no='" + data.Substring(1) + "'");
                                    try
                                    {
                                        string s = LoadingYun(objNVC, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/NativePay/UpdateConsum/0");
                                        // An empty reply hides the payment panel. Any other reply,
                                        // or an exception, leaves the panel showing the failure
                                        // image and message. The transaction goes ahead either
                                        // way.
                                        if (s == "")
                                        {
                                            pnlWX.Visible = false;
                                        }
                                        else
                                        {
                                            WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                            WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + TortaVo.Common.Function.ParamInfo.SEVICE_TEL;
                                    }
                                }
                                //会员消费记录上传
                                if (arrMember.Length > 0 && flg == 1)//上传记录信息
                                {
                                    // The balances are checked only here, after the inserts, so a
                                    // shortfall rolls back the whole order.
                                    if (sendipoint < 0 || sendicash < 0)
                                    {
                                        tran.Rollback();
                                        ShowMsg("会员余额不足！");
                                        return;
                                    }
                                    // The record is wrapped with the device ID, member ID and new
                                    // point and cash balances, joined by "≌", and ends with the
                                    // member ID again.
                                    vipinfo = TortaVo.Common.Function.ParamInfo.VPN_ID + "≡" + arrMember[0] + "≡" + sendipoint + "≡" + sendicash + "≌" + vipinfo + "≌" + arrMember[0];

                                    // The local commit depends on the server accepting the record.
                                    // Any reply other than "OK" rolls back and returns without
                                    // resetting the form.
                                    if (gf.addServerMemberConsum(vipinfo) == "OK")
                                    {
                                        tran.Commit();
                                        committed = true;
                                        // When WRITECARDID is "2", the new balances are written to
                                        // the physical card as member|points|cash, only after the
                                        // commit.
                                        if (TortaVo.Common.Function.ParamInfo.WRITECARDID == "2")
                                        {
                                            M1Card obj = new M1Card();
                                            obj.Write(arrMember[0] + "|" + sendipoint + "|" + sendicash);
                                        }
                                    }
                                    else
                                    {
                                        ShowMsg("服务器会员信息保存失败！");
                                        tran.Rollback();
                                        return;
                                    }
                                }
                                else
                                {
                                    // Non-member payments commit without any remote check.
                                    tran.Commit();
                                    committed = true;
                                }
                                #region 后台打印
                                // Printing and the steps below run after the commit. A failure
                                // here is caught by the inner handler, which does not roll back.
                                if (dtConsum.Rows.Count > 0)
                                {
                                    string sTag = "";
                                    if (flg == 5)
                                        sTag = cmbZhifu.Text;
                                    else
                                        sTag = txtMemoDJ.Text;
                                    // The discount passed to the receipt is menoyM plus sswrY,
                                    // salePrice and the payment-mode gap memo. The tag is the IC
                                    // card label for flg 5 and the txtMemoDJ note otherwise.
                                    PrintCheckOutTagB(dtConsum, InputID, txtTable.Text, txtPrice.Text, menoyM + sswrY + salePrice + memo, sshou, flg, rdoJF.Checked || rdoCC.Checked
                                        , txtZFDJJ.Text, ps[34].getVal().ToString(), sTag, vipinfo);
                                }
                                // A non-empty dzkq is sent to the coupon service with the device
                                // ID. The reply is not checked.
                                if (dzkq != "")
                                {
                                    NameValueCollection objNVC = new NameValueCollection();
                                    objNVC.Add("var_data", TortaVo.Common.Function.ParamInfo.VPN_ID + "≌" + dzkq);
                                    var s = LoadingYun(objNVC, TortaVo.Common.Function.ParamInfo.HTTPS + TortaVo.Common.Function.ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
                                }
                                // When QIANXIANG is "1", a fixed control string is sent raw to the
                                // default printer's name.
                                if (ParamInfo.QIANXIANG == "1")//钱箱检测
                                {
                                    PrintDocument p = new PrintDocument();
                                    var sPrinter = p.PrinterSettings.PrinterName;
                                    var txtprint = "" + ((char)(27)) + "p\x00<ÿ";

                                    RawPrinterHelper.SendStringToPrinter(sPrinter, txtprint);
                                }
                                #endregion
                            }
                            catch (Exception e)
                            {
                                ShowMsg("发生错误：" + e.Message);
                                // Before the commit, an error rolls back and returns, keeping the
                                // form for another try. After the commit, execution falls through
                                // to the reset below.
                                if (!committed)
                                {
                                    tran.Rollback();
                                    return;
                                }
                            }
                        }
                    }
                // Resets the discount and member selection, then reloads the consumption list,
                // menu and an empty order table for the next order.
                cmbDisCount.SelectedIndex = 0;
                arrMember = new string[0];
                ShowMsg("下单成功！");
                poupWinClose();
                GetConsumMain();
                GetMenuList(txtID.Text);
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;
            }
            catch (Exception e)
            {
                // Errors outside the transaction, such as a failed decimal conversion, are shown
                // in a plain message box.
                MessageBox.Show(e.Message);
            }
        }
    }
}
