/*
 * Saves the newly ordered dishes on a table as one settled check-in record and takes payment for
 * it. CheckoutInfo builds 48 parameters for the TBCheckIn insert, then, inside one database
 * transaction, inserts the record, adds the menu rows through InsertNewMenu and updates the table
 * row. For member payments (flg 1) it checks the balances and posts a consumption record to the
 * server through gf.addServerMemberConsum. It commits only when the server answers "OK". After the
 * commit it prints the slip, posts any coupon data, may send a raw string to the default printer,
 * and then resets the member and discount state and reloads the order grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Collections.Specialized;

using TortaVo.Common.Function;


namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 保存正在点菜菜单
    /// </summary>
    public partial class AddConsumBT : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// flg picks the payment path: 0 is cash, 1 is member card, points or cash, 2 uses xjDJ and
        /// txtDJ with SettleType "1", 3 and 4 take their amount from WXZF with SettleType "6" and
        /// "7", and 5 records an IC payment with payTxt. For flg 3 and 4 a non-empty data supplies
        /// the trade number: all of it except the first character.
        /// </summary>
        private void CheckoutInfo(int flg, string data)
        {
            // wdzk is the amount stored as DJDisCount. It stays 0 unless flg is 1 to 4, and it is
            // later added into the discount total passed to the print call.
            decimal wdzk = 0;
            try
            {
                GPParameter[] parms;

                // When KEXIAN is anything but "0", txtPriceL is pushed to disliay in Change mode
                // first, so the display updates even if the checks below then stop the method.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay.DispiayType = CustomerDispiayType.Change;
                    disliay.DisplayData(txtPriceL.Text);
                }

                // A SHOW_FLAG of 1 or an empty grid stops the method with a warning before any
                // database work starts.
                if (SHOW_FLAG == 1) { System.Windows.Forms.MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }

                if (gvConsum.Rows.Count == 0) { System.Windows.Forms.MessageBox.Show("未发现新增的菜品信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
                // A blank txtDJ becomes "0" because its text is later stored as ReceivedIC or
                // ReceivedCash and passed to printing.
                if (txtDJ.Text.Trim() == "")
                    txtDJ.Text = "0";

                // One server-time value feeds the InputID date part, StrTime, EndTime and the
                // work-date and shift choice, so all of these agree.
                DateTime dt = gf.GetServerTime();
                string inputid = "";
                string memberMS = "";
                decimal zrcz = 0;
                decimal szcz = 0;
                if (gvConsum.Rows.Count == 0) { ShowMsg("未发现新增的菜品信息！"); return; }

                // The starting balances come from arrMember[8] (szcz) and arrMember[9] (zrcz), and
                // only for a loaded member with flg 1. They are adjusted below, and a negative
                // result aborts the save.
                if (arrMember.Length > 0 & flg == 1)
                {
                    szcz = Convert.ToDecimal(arrMember[8]);
                    zrcz = Convert.ToDecimal(arrMember[9]);
                }
                // Everything written through trans (the TBCheckIn insert, InsertNewMenu and the
                // table update) commits or rolls back together.
                using (GPConnection conn = new GPConnection())
                {
                    using (GPTransaction trans = new GPTransaction(conn))
                    {
                        // committed records that Commit has run. An error after that point, such
                        // as during printing, is then reported without a rollback and the method
                        // goes on to the reset steps.
                        bool committed = false;
                        try
                        {
                            decimal sui_disCount = 0;
                            decimal sumCost = 0;

                            // sumCost is the sum of CPrice times Counts over all rows.
                            // sui_disCount sums SPrice times Counts only for rows whose BuyFlag is
                            // "3". Example: rows of 5×2 and 3×1 give a sumCost of 13.
                            for (int i = 0; i < dtConsum.Rows.Count; i++)
                            {
                                sumCost = sumCost + Convert.ToDecimal(dtConsum.Rows[i]["CPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]);
                                if (dtConsum.Rows[i]["BuyFlag"].ToString() == "3")
                                {
                                    sui_disCount = sui_disCount + (Convert.ToDecimal(dtConsum.Rows[i]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[i]["Counts"]));
                                }
                            }
                            // Slots 19–21 and 24–27 get defaults first and are overwritten in the
                            // member block. Slots 33, 34 and 37 are set only in the flg branches
                            // further down.
                            parms = new GPParameter[48];
                            // An InputID is the date as yyyyMMdd followed by a four-digit
                            // sequence. The highest ID for today is read through SqlHelper without
                            // trans.
                            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + dt.ToString("yyyyMMdd") + "'";
                            inputid = SqlHelper.ExecuteScalar(strCom).ToString();

                            // With no ID yet today the sequence is 0001. Otherwise characters 8–11
                            // of the highest ID are incremented; for example, a highest ID ending
                            // in 0041 gives today's date plus 0042.
                            if (inputid == "")
                                parms[0] = new GPParameter("@InputID", dt.ToString("yyyyMMdd") + "0001");
                            else
                                parms[0] = new GPParameter("@InputID", dt.ToString("yyyyMMdd") + Convert.ToInt32(Convert.ToInt32(inputid.Substring(8, 4)) + 1).ToString("0000"));

                            // inputid now holds the new ID. It links the menu rows, the member
                            // record, the remote trade update and the printed slip.
                            inputid = parms[0].getVal().ToString();
                            parms[1] = new GPParameter("@CheckInFlag", "3");
                            parms[2] = new GPParameter("@TableID", id_);

                            // A blank guest count is stored as "1".
                            if (txtMan.Text.Trim() == "") parms[3] = new GPParameter("@GuestCount", "1");
                            else parms[3] = new GPParameter("@GuestCount", txtMan.Text);

                            parms[4] = new GPParameter("@GuestName", "");
                            parms[5] = new GPParameter("@StrTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The earliest StartTime in TBOrderList, read as an HHmm integer,
                            // marks where the business day begins. Example: with an earliest start
                            // of "0600", a checkout at 02:30 gives 230 < 600, so StrWorkTime
                            // becomes the previous calendar day. With no rows the work date is
                            // today.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            string orderTD = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (orderTD.Trim() == "")
                            {
                                parms[6] = new GPParameter("@StrWorkTime", dt.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                if (Convert.ToInt32(dt.ToString("HHmm")) < Convert.ToInt32(orderTD))
                                    parms[6] = new GPParameter("@StrWorkTime", dt.AddDays(-1).ToString("yyyyMMdd"));
                                else
                                    parms[6] = new GPParameter("@StrWorkTime", dt.ToString("yyyyMMdd"));
                            }
                            parms[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                            parms[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            parms[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);

                            // The shift defaults to "1". With exactly one row, that row's OrderID
                            // is used. With several rows, the loop below picks the shift that
                            // contains dt.
                            parms[10] = new GPParameter("@StrOrderID", "1");
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dtOr = SqlHelper.ExecuteTables(strCom);
                            if (dtOr.Rows.Count == 0)
                            {
                                parms[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else if (dtOr.Rows.Count == 1)
                                parms[10] = new GPParameter("@StrOrderID", dtOr.Rows[0]["OrderID"].ToString());
                            else
                            {
                                // Rows are ordered by StartTime and the loop has no break, so the
                                // last row that matches wins. Example: with shifts 0600 and 1700
                                // at 20:00, row 0 matches first (06:00 ≤ 20:00 < 17:00 tomorrow),
                                // and then the last row overwrites it. At 03:00 only the last row
                                // matches, through its before-the-first-start condition. StartTime
                                // must be at least four characters long, or Substring throws and
                                // the transaction rolls back.
                                for (int lpi = 0; lpi < dtOr.Rows.Count; lpi++)
                                {
                                    if (lpi == dtOr.Rows.Count - 1)
                                    {
                                        // The last shift matches when dt is at or after its start
                                        // today, or before the first shift's start today, as long
                                        // as dt is also before the first start tomorrow. This
                                        // handles a shift that runs past midnight.
                                        if (Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + dtOr.Rows[lpi]["StartTime"].ToString().Substring(0, 2) + ":" + dtOr.Rows[lpi]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt || dt < Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + dtOr.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOr.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            if (dt < Convert.ToDateTime(dt.AddDays(1).ToString("yyyy-MM-dd ") + dtOr.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtOr.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                parms[10] = new GPParameter("@StrOrderID", dtOr.Rows[lpi]["OrderID"].ToString());
                                            }
                                    }
                                    else
                                    {
                                        // Any other shift matches when its start today is at or
                                        // before dt and dt is before the next row's start on the
                                        // following day.
                                        if (Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + dtOr.Rows[lpi]["StartTime"].ToString().Substring(0, 2) + ":" + dtOr.Rows[lpi]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt)
                                            if (dt < Convert.ToDateTime(dt.AddDays(1).ToString("yyyy-MM-dd ") + dtOr.Rows[lpi + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtOr.Rows[lpi + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                parms[10] = new GPParameter("@StrOrderID", dtOr.Rows[lpi]["OrderID"].ToString());
                                            }
                                    }
                                }
                            }

                            parms[11] = new GPParameter("@GroupID", "");
                            parms[12] = new GPParameter("@ConsumPrice", txtPrice.Text);
                            parms[13] = new GPParameter("@BaseConsume", "0");
                            parms[14] = new GPParameter("@Service", "0");
                            parms[15] = new GPParameter("@Rate", "0");
                            parms[16] = new GPParameter("@SumShould", txtPrice.Text);

                            // CardDisCount is sswrY + salePrice. The same sum goes into the
                            // discount total given to PrintCheckOutTagB.
                            parms[17] = new GPParameter("@CardDisCount", sswrY + salePrice);
                            // A Tag of "0" stands for ordinary consumption; the reset at the end
                            // sets it back to "0" with the text 普通消费. In that case DisCountType is
                            // stored empty.
                            if (cmbDisCount.Tag.ToString() != "0")
                                parms[18] = new GPParameter("@DisCountType", cmbDisCount.Tag.ToString());
                            else
                                parms[18] = new GPParameter("@DisCountType", "");
                            parms[19] = new GPParameter("@DisCountCard", "");
                            parms[20] = new GPParameter("@PointCard", "");
                            parms[21] = new GPParameter("@PointNum", "0");
                            parms[22] = new GPParameter("@SuiyiDisCount", sui_disCount);
                            // Example for flg 3 or 4: with txtPriceY at 100 and WXZF at 95,
                            // DJDisCount and wdzk are 5. For flg 1 the value is txtYSCC minus
                            // txtSSCC. Text that is not a number makes Convert throw, which rolls
                            // the transaction back.
                            if (flg == 1)
                            {
                                wdzk = Convert.ToDecimal(txtYSCC.Text) - Convert.ToDecimal(txtSSCC.Text);
                                parms[23] = new GPParameter("@DJDisCount", wdzk);
                            }
                            else if (flg == 2)
                            {
                                wdzk = Convert.ToDecimal(xjDJ.Text);
                                parms[23] = new GPParameter("@DJDisCount", xjDJ.Text);
                            }
                            else if (flg == 3)
                            {
                                wdzk = Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);
                                parms[23] = new GPParameter("@DJDisCount", wdzk);
                            }
                            else if (flg == 4)
                            {
                                wdzk = Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(WXZF.Text);

                                parms[23] = new GPParameter("@DJDisCount", wdzk);
                            }
                            else
                            {
                                parms[23] = new GPParameter("@DJDisCount", "0");
                            }
                            parms[24] = new GPParameter("@ReceivedCard", "0");
                            parms[25] = new GPParameter("@MenberID", "");
                            parms[26] = new GPParameter("@CardID", "");
                            parms[27] = new GPParameter("@ReceivedTicket", "0");

                            if (arrMember.Length > 0 & flg == 1)
                            {
                                // When arrMember[14] is not "0", the member ID arrMember[0] is
                                // stored as DisCountCard.
                                if (arrMember[14] != "0")
                                    parms[19] = new GPParameter("@DisCountCard", arrMember[0]);

                                // Points are earned only when the rate in arrMember[13] is
                                // non-zero and the customer is not paying with points (rdoJF).
                                if (arrMember[13] != "0" && rdoJF.Checked == false)
                                {
                                    decimal jf = 0;
                                    string flidsrT = arrMember[18];
                                    // An empty arrMember[18] makes txtPriceY the points base.
                                    // Otherwise only grid rows whose ClassID appears in that
                                    // pipe-separated list count. The lookup prefixes the list with
                                    // "|", so "A|B|" matches ClassID B through "|B|".
                                    if (flidsrT == "")
                                    {
                                        jf = Convert.ToDecimal(txtPriceY.Text);
                                    }
                                    else
                                    {
                                        for (int lpi = 0; lpi < gvConsum.Rows.Count; lpi++)
                                        {
                                            if (("|" + flidsrT).IndexOf("|" + gvConsum.Rows[lpi].Cells["ClassID"].Value.ToString() + "|") > -1)
                                            {
                                                jf = jf + Convert.ToDecimal(gvConsum.Rows[lpi].Cells["Price"].Value);
                                            }
                                        }

                                    }

                                    parms[20] = new GPParameter("@PointCard", arrMember[0]);
                                    // Example: a base of 80 at a rate of 0.1 gives a PointNum of
                                    // 8, and that amount is also added to szcz.
                                    parms[21] = new GPParameter("@PointNum", jf * Convert.ToDecimal(arrMember[13]));

                                    szcz = szcz + (jf * Convert.ToDecimal(arrMember[13]));
                                }
                                // txtSSCC becomes ReceivedCard when paying by card (rdoCC) or
                                // ReceivedTicket when paying by points (rdoJF).
                                if (rdoCC.Checked)
                                {
                                    parms[24] = new GPParameter("@ReceivedCard", txtSSCC.Text);

                                }
                                else if (rdoJF.Checked)
                                {
                                    parms[27] = new GPParameter("@ReceivedTicket", txtSSCC.Text);

                                }
                                parms[25] = new GPParameter("@MenberID", arrMember[0]);
                                parms[26] = new GPParameter("@CardID", arrMember[2]);

                                // The amount paid is taken off zrcz for card payment or off szcz
                                // for points payment. A negative result is caught before the
                                // commit.
                                if (rdoCC.Checked)
                                {
                                    zrcz = zrcz - Convert.ToDecimal(txtSSCC.Text);
                                }
                                else if (rdoJF.Checked)
                                {
                                    szcz = szcz - Convert.ToDecimal(txtSSCC.Text);
                                }
                                // memberMS is a ≡-separated record. Its field positions come only
                                // from the order of these appends, so adding or removing a field
                                // moves every later one.
                                memberMS = arrMember[0] + "≡";
                                memberMS = memberMS + arrMember[2] + "≡";
                                memberMS = memberMS + ParamInfo.SHOP_NM + "≡";
                                // The type code is 3 for card, 5 for points and 9 for neither.
                                if (rdoCC.Checked)
                                {
                                    memberMS = memberMS + "3≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    memberMS = memberMS + "5≡";
                                }
                                else
                                {
                                    memberMS = memberMS + "9≡";
                                }
                                memberMS = memberMS + "0≡";
                                memberMS = memberMS + "0≡";
                                memberMS = memberMS + inputid + "≡";
                                memberMS = memberMS + parms[16].getVal() + "≡";
                                // The card amount comes first and the points amount second. Only
                                // the one for the chosen payment type is non-zero.
                                if (rdoCC.Checked)
                                {
                                    memberMS = memberMS + txtSSCC.Text + "≡";
                                    memberMS = memberMS + "0≡";
                                }
                                else if (rdoJF.Checked)
                                {
                                    memberMS = memberMS + "0≡";
                                    memberMS = memberMS + txtSSCC.Text + "≡";
                                }
                                else
                                {
                                    memberMS = memberMS + "0≡";
                                    memberMS = memberMS + "0≡";
                                }
                                memberMS = memberMS + "≡";

                                memberMS = memberMS + "0≡";
                                // The points field uses the whole txtPriceY times arrMember[13],
                                // not the class-filtered base used for PointNum, and is 0 when
                                // paying with points.
                                if (rdoJF.Checked == false)
                                    memberMS = memberMS + (Convert.ToDecimal(txtPriceY.Text) * Convert.ToDecimal(arrMember[13])) + "≡";
                                else
                                    memberMS += "0≡";
                                memberMS += "≡";
                                memberMS += "≡";
                                memberMS += "0≡";
                                // After these adjustments, zrcz and szcz are written as the new
                                // balances.
                                memberMS = memberMS + zrcz.ToString() + "≡";
                                memberMS = memberMS + szcz.ToString() + "≡";
                                memberMS += "≡";
                                memberMS = memberMS + ParamInfo.USER_ID + "≡";
                                memberMS = memberMS + ParamInfo.USER_NAME + "≡";

                            }
                            // Only flg 5 stores txtDJ as ReceivedIC and payTxt as ICCardNO.
                            if (flg == 5)
                            {
                                parms[28] = new GPParameter("@ReceivedIC", txtDJ.Text);
                                parms[29] = new GPParameter("@ICCardNO", payTxt);
                            }
                            else
                            {
                                parms[28] = new GPParameter("@ReceivedIC", "0");
                                parms[29] = new GPParameter("@ICCardNO", "");
                            }
                            parms[30] = new GPParameter("@ReceivedCredit", "0");
                            parms[31] = new GPParameter("@CompanyID", "");
                            parms[32] = new GPParameter("@IsSettle", "2");
                            // flg 1 records zero cash when a card or points are used, and
                            // otherwise records txtPriceY as cash.
                            if (flg == 0)
                            {
                                parms[33] = new GPParameter("@SettleType", "4");
                                parms[34] = new GPParameter("@ReceivedCash", txtPriceY.Text);
                                parms[37] = new GPParameter("@Memos", "现金支付");
                            }
                            else if (flg == 1)
                            {
                                parms[33] = new GPParameter("@SettleType", "4");
                                if (rdoCC.Checked || rdoJF.Checked)
                                {
                                    parms[34] = new GPParameter("@ReceivedCash", "0");
                                    parms[37] = new GPParameter("@Memos", "会员卡支付");
                                }
                                else
                                {
                                    parms[34] = new GPParameter("@ReceivedCash", txtPriceY.Text);
                                    parms[37] = new GPParameter("@Memos", "现金支付");
                                }
                            }
                            else if (flg == 2)
                            {
                                parms[33] = new GPParameter("@SettleType", "1");
                                parms[34] = new GPParameter("@ReceivedCash", txtDJ.Text);
                                parms[37] = new GPParameter("@Memos", txtMemoDJ.Text);
                            }
                            else if (flg == 3)
                            {
                                parms[33] = new GPParameter("@SettleType", "6");
                                parms[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                parms[37] = new GPParameter("@Memos", "微信支付");
                            }
                            else if (flg == 4)
                            {
                                parms[33] = new GPParameter("@SettleType", "7"); //支付宝支付
                                parms[34] = new GPParameter("@ReceivedCash", WXZF.Text);
                                parms[37] = new GPParameter("@Memos", "支付宝支付");
                            }
                            else if (flg == 5)
                            {
                                parms[33] = new GPParameter("@SettleType", "4");
                                parms[34] = new GPParameter("@ReceivedCash", xjDJ.Text);
                                parms[37] = new GPParameter("@Memos", "其它支付");
                            }
                            parms[35] = new GPParameter("@SumCost", sumCost);
                            parms[36] = new GPParameter("@MPrice", "0");

                            parms[38] = new GPParameter("@EndTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));
                            // EndWorkTime and EndOrderID repeat the start values, because the
                            // record opens and settles at the same moment.
                            parms[39] = new GPParameter("@EndWorkTime", parms[6].getVal().ToString());
                            parms[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                            parms[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            parms[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            parms[43] = new GPParameter("@EndOrderID", parms[10].getVal().ToString());
                            parms[44] = new GPParameter("@Invoice", "0");
                            parms[45] = new GPParameter("@Deposit", "0");
                            parms[46] = new GPParameter("@FanDate", "1900-01-01");
                            parms[47] = new GPParameter("@InputIDP", inputid);
                            // The menu rows are inserted after the TBCheckIn row, in the same
                            // transaction, with the same inputid and dt.
                            SqlHelper.ExecuteNonQuery(trans, GetInserTBCheckInQuery(), parms);
                            InsertNewMenu(trans, inputid, 0, dt);
                            // payPrice is WXZF for flg 3 and 4 and txtPriceY otherwise. It is used
                            // only on the printed slip.
                            string payPrice = "0";
                            if (flg == 3 || flg == 4)
                            {
                                payPrice = WXZF.Text;
                            }
                            else
                            {
                                payPrice = txtPriceY.Text;
                            }
                           

                            // TableState becomes 2 and Amount grows by txtPriceY. CheckInTime here
                            // comes from the local clock, not from the server time dt.
                            strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+@Amount,CheckInTime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TableID=@TableID";
                            SqlHelper.ExecuteNonQuery(trans, strCom, new GPParameter[] { new GPParameter("@Amount", txtPriceY.Text), new GPParameter("@TableID", id_) });

                            // The remote call sets trade_no to inputid for the order whose
                            // out_trade_no is data minus its first character. It runs before the
                            // commit and outside the transaction. An empty reply hides pnlWX. A
                            // non-empty reply or an exception shows the NoPay image and the
                            // service phone, and the save still continues.
                            if ((flg == 3 || flg == 4) && data != "")
                            {
                                NameValueCollection postData = new NameValueCollection();
                                postData.Add("var_data", "update TBPayList set trade_no='" + inputid + "' where out_trade_no='" + data.Substring(1) + "'");
                                try
                                {
                                    string resData = LoadingYun(postData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/NativePay/UpdateConsum/0");
                                    if (resData == "")
                                    {
                                        pnlWX.Visible = false;
                                    }
                                    else
                                    {
                                        WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                        WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    WxImg.Image = TortaVo.Properties.Resources.NoPay;
                                    WXMSG.Text = "因服务器连接失败，无法微信支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                                }
                            }

                            if (arrMember.Length > 0 & flg == 1)
                            {
                                // A negative balance rolls everything back before anything is sent
                                // to the server.
                                if (szcz < 0 || zrcz < 0)
                                {
                                    trans.Rollback();
                                    ShowMsg("会员余额不足！");
                                    return;
                                }
                                // The final record is VPN_ID, member ID and the two new balances
                                // joined by ≡, then ≌, then the detail record, then ≌ and the
                                // member ID.
                                memberMS = ParamInfo.VPN_ID + "≡" + arrMember[0] + "≡" + szcz.ToString() + "≡" + zrcz.ToString() + "≌" + memberMS + "≌" + arrMember[0];
                                // The local commit happens only after the server returns "OK". Any
                                // other reply rolls back and leaves the form unchanged so the
                                // payment can be retried.
                                if (gf.addServerMemberConsum(memberMS) == "OK")
                                {
                                    trans.Commit();
                                    committed = true;
                                    // When WRITECARDID is "2", the member ID and the new szcz and
                                    // zrcz balances are written to the card with M1Card after the
                                    // commit.
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card m1 = new M1Card();
                                        m1.Write(arrMember[0] + "|" + szcz.ToString() + "|" + zrcz.ToString());
                                    }

                                }
                                else
                                {
                                    ShowMsg("服务器会员信息保存失败！");
                                    trans.Rollback();
                                    return;
                                }
                            }
                            else
                            {
                                trans.Commit();
                                committed = true;
                            }





                            // Printing runs after the commit. If it fails, the catch below shows
                            // the error, skips the rollback and lets the reset steps run.
                            if (dtConsum.Rows.Count > 0)
                            {
                                string cash = "";
                                if (flg == 5)
                                {
                                    cash = payTxt;
                                }
                                else
                                {
                                    cash = txtMemoDJ.Text;
                                }
                                // cash is payTxt for flg 5 and txtMemoDJ otherwise. The discount
                                // passed is sui_disCount + sswrY + salePrice + wdzk.
                                PrintCheckOutTagB(dtConsum, inputid, txtTable.Text, txtPrice.Text, sui_disCount + sswrY + salePrice + wdzk, payPrice, flg, rdoJF.Checked || rdoCC.Checked, txtDJ.Text, parms[34].getVal().ToString(), cash, memberMS);
                            }
                            // Non-empty dzkq is posted with VPN_ID joined by ≌; the reply is not
                            // read.
                            if (dzkq != "")
                            {
                                NameValueCollection postData = new NameValueCollection();
                                postData.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                                string resData = LoadingYun(postData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
                            }
                            // When QIANXIANG is "1", a raw control string goes to the default
                            // printer, whose name comes from a new PrintDocument.
                            if (ParamInfo.QIANXIANG == "1")
                            {
                                System.Drawing.Printing.PrintDocument docToPrint = new System.Drawing.Printing.PrintDocument();
                                string name = docToPrint.PrinterSettings.PrinterName;

                                string ab = "" + ((char)0x1B) + 'p' + ((char)0) + '<' + ((char)0xff);
                               
                                RawPrinterHelper.SendStringToPrinter(name, ab);
                            }
                        }
                        catch (Exception ex)
                        {
                            ShowMsg("发生错误：" + ex.Message);
                            // Before the commit, an error rolls back and returns, so the items and
                            // member data stay on the form.
                            if (!committed)
                            {
                                trans.Rollback();
                                return;
                            }
                        }
                    }
                }
                // These steps run only after a successful commit. They set the discount back to
                // ordinary and clear arrMember so the next order starts without a member.
                cmbDisCount.Tag = "0";
                cmbDisCount.Text = "普通消费";
                arrMember = new String[0]; ;
                ShowMsg("下单成功！");
                poupWinClose();
                GetConsumMain();
                GetMenuList(txtID.Text);
                // The grid is rebound to dtConsum after CreateConsumTable, so it shows the table
                // as that call leaves it.
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;
            }
            catch (Exception ex)
            {
                // Catches errors outside the transaction, such as reading the server time,
                // converting arrMember[8] or [9], or the reload steps, and only shows the message.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
         
    }
}
