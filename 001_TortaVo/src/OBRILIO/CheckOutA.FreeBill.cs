/*
 * Handles the last steps of settling a bill on the checkout form: rounding off the amount owed,
 * settling the bill for free, and printing the bill. The rounding path shows a panel filled with
 * the amount still owed, checks the reduction and memo the user enters, and passes the reduced
 * total to GetCheckOut. The free-bill path writes the check-in record, the waiter service bonus
 * and zeroed item commissions in one SQLite transaction. It then prints the bill the configured
 * number of times, calls PrintCookTag and closes the form with OK. Both bill printouts build their
 * item table from the consumption grid using the same BuyFlag rules.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data.SQLite;

using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutA : TortaVo.Common.Controls.BaseForm
    {
        #region 使用抹零定价实现定价操作
        /// <summary>
        /// 定价操作
        /// </summary>
        private void btnPrice_Click(object sender, EventArgs e)
        {
            // Any field that is not a number makes Convert.ToDecimal throw, so the catch below
            // shows the error and the panel stays hidden.
            try
            {
                //显示任意定价界面
                txtYSDJ.Text = Convert.ToDecimal(Convert.ToDecimal(this.txtPriceY.Text) - Convert.ToDecimal(this.txtCard.Text) - Convert.ToDecimal(this.txtCoupon.Text) - Convert.ToDecimal(this.txtBank.Text) - Convert.ToDecimal(this.txtGua.Text) - Convert.ToDecimal(this.txtSy.Text)).ToString("0.0");
                // The reduction starts at zero, so confirming at once passes the full amount owed
                // to GetCheckOut.
                txtJEDJ.Text = "0.0";
                txtMemoDJ.Text = "结账抹零";
                pnlDJ.Visible = true;
                // Focusing and selecting the whole amount lets the user type over the "0.0" at
                // once.
                txtJEDJ.Focus();
                txtJEDJ.Select(0,txtJEDJ.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 定价金额:回车事件
        /// </summary>
        private void txtJEDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            //回车跳转
            if (e.KeyChar == '\r')
            {
                // Enter moves to the memo box, so the panel can be filled in from the keyboard in
                // order.
                txtMemoDJ.Focus();
            }
        }

        /// <summary>
        /// 备注回车事件
        /// </summary>
        private void txtMemoDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            //回车跳转
            if (e.KeyChar == '\r')
            {
                // Enter on the memo moves focus to the confirm button, which ends the keyboard
                // path through the panel.
                btnOKDJ.Select();
            }
        }

        /// <summary>
        /// 处理抹零
        /// </summary>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            // The checks below only test for blank text. A non-numeric amount reaches
            // Convert.ToDecimal and ends up in the catch's message box.
            try
            {
                //检测定价金额是否为空
                if (txtJEDJ.Text.Trim() == "")
                {
                    // On a failed check, focus returns to the empty field and nothing is passed
                    // on.
                    ShowMessge(1, "请正确输入任意定价金额！");
                    txtJEDJ.Focus();
                    return;
                }
                //检测备注是否为空
                if (txtMemoDJ.Text.Trim() == "")
                {
                    ShowMessge(1, "请输入任意定价的备注信息！");
                    txtMemoDJ.Focus();
                    return;
                }

                // The second argument is the amount owed minus the entered reduction, for example
                // 100.0 - 3.5 = 96.5. It is read from txtYSDJ as shown on the panel, not computed
                // again from the payment fields.
                GetCheckOut("1", Convert.ToDecimal(txtYSDJ.Text) - Convert.ToDecimal(txtJEDJ.Text));

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Settles the bill as free of charge. A memo is required. All database writes share one
        /// transaction, and printing and closing happen only after it commits.
        /// </summary>
        private void btnMian_Click(object sender, EventArgs e)
        {

            try
            {
                string sqlstr;

                // A free bill cannot be saved without a memo. It is also printed as the last line
                // of the free-bill receipt.
                if (this.txtMemo.Text.Trim() == "")
                {
                    ShowMessge(1, "请输入免单结账的备注信息！");
                    this.txtMemo.Focus();
                    return;
                }

                // Server time rather than local time drives the end time, the business date and
                // the shift chosen below.
                DateTime dtime = this.gf.GetServerTime();

                using (SQLiteConnection conn = SqlHelper.GetConnection())
                {
                    conn.Open();
                    // Everything from here to the commit runs in this transaction, so the bonus
                    // row, the commission resets and the check-in update are all saved or none of
                    // them are.
                    using (SQLiteTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            //更新入账信息
                            SQLiteParameter[] para = new SQLiteParameter[33];
                            // The array fills 33 parameters in a fixed order for the statement
                            // from GetUpdateTBCheckInQuery. Every slot must be set before that
                            // call.
                            para[0] = new SQLiteParameter("InputID", txtInputID.Text);
                            para[1] = new SQLiteParameter("@ConsumPrice", this.txtPrice.Text);
                            para[2] = new SQLiteParameter("@BaseConsume", this.txtMin.Text);
                            para[3] = new SQLiteParameter("@Service", this.txtService.Text);

                            //服务费打入服务员的提成
                            if (Convert.ToDecimal(this.txtService.Text) > 0)
                            {
                                // The service fee is credited to the user stored on the check-in
                                // record. The lookup uses this transaction's command so it reads
                                // inside the same transaction.
                                sqlstr = "select StrUserID from TBCheckIn where InputID=@InputID";
                                string userid;
                                using (SQLiteCommand cmd = new SQLiteCommand(sqlstr, conn, trans))
                                {
                                    cmd.Parameters.AddWithValue("@InputID", this.txtInputID.Text);
                                    // Convert.ToString turns a null or DBNull result into an empty
                                    // string, which the next check maps to "0".
                                    userid = Convert.ToString(cmd.ExecuteScalar());
                                }
                                if (userid == "")
                                {
                                    userid = "0";
                                }
                                // A user ID of "0" means no waiter is assigned, so no bonus row is
                                // written.
                                if (userid != "0")
                                {
                                    SQLiteParameter[] para5 = new SQLiteParameter[3];
                                    para5[0] = new SQLiteParameter("@UserID", userid);
                                    para5[1] = new SQLiteParameter("@InputID", this.txtInputID.Text);
                                    para5[2] = new SQLiteParameter("@Service", this.txtService.Text);
                                    sqlstr = "INSERT INTO " +
                                                 "TBWaiterBonus " +
                                                 "(UserID,InputID,Service)" +
                                                 "VALUES(@UserID,@InputID,@Service)";
                                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sqlstr, para5);
                                }
                            }

                            // The amount due is the larger of the consumption and the minimum
                            // charge, plus the service fee. For example, price 80, minimum 100 and
                            // service 10 give 110; price 120 with the same values gives 130.
                            if (Convert.ToDecimal(this.txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                            {
                                para[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.txtService.Text));
                            }
                            else
                            {
                                para[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(this.txtMin.Text) + Convert.ToDecimal(this.txtService.Text));
                            }

                            // Every payment and card field is stored as zero or empty, because
                            // nothing is collected on a free bill.
                            para[5] = new SQLiteParameter("@CardDisCount", "0");
                            para[6] = new SQLiteParameter("@DisCountType", "");
                            para[7] = new SQLiteParameter("@DisCountCard", "");
                            para[8] = new SQLiteParameter("@PointCard", "");
                            para[9] = new SQLiteParameter("@PointNum", "0");
                            para[10] = new SQLiteParameter("@SuiyiDisCount", "0");
                            // The rounding discount is sswrY minus sswrL, taken from those two
                            // form fields.
                            para[11] = new SQLiteParameter("@DJDisCount", Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL));
                            para[12] = new SQLiteParameter("@ReceivedCard", "0");
                            para[13] = new SQLiteParameter("@MenberID", "");
                            para[14] = new SQLiteParameter("@CardID", "");
                            para[15] = new SQLiteParameter("@ReceivedTicket", "0");
                            para[16] = new SQLiteParameter("@ReceivedIC", "0");
                            para[17] = new SQLiteParameter("@ICCardNO", "");
                            para[18] = new SQLiteParameter("@ReceivedCredit", "0");
                            para[19] = new SQLiteParameter("@CompanyID", "");
                            // IsSettle and SettleType are both written as "2" for this kind of
                            // settlement.
                            para[20] = new SQLiteParameter("@IsSettle", "2");
                            para[21] = new SQLiteParameter("@SettleType", "2");
                            para[22] = new SQLiteParameter("@ReceivedCash", "0");
                            decimal sum1 = 0, sum2 = 0;
                            // One pass over the grid totals the CPrice and MPrice amounts and
                            // clears each item's commission. For example, rows (CPrice 10, Counts
                            // 3) and (CPrice 5, Counts 2) give SumCost 40.
                            for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                            {
                                sum1 += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                                sum2 += Convert.ToDecimal(this.gvConsum.Rows[i].Cells["MPrice"].Value) * Convert.ToDecimal(this.gvConsum.Rows[i].Cells["Counts"].Value);
                                //清空消费流水的提成
                                sqlstr = "UPDATE TBConsumList SET SPrice=0 WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                SQLiteParameter[] para2 = new SQLiteParameter[2];
                                para2[0] = new SQLiteParameter("@InputID", this.gvConsum.Rows[i].Cells["InputID"].Value);
                                para2[1] = new SQLiteParameter("@OrderNo", this.gvConsum.Rows[i].Cells["OrderNo"].Value);
                                // Setting SPrice to 0 in TBConsumList happens row by row inside
                                // the transaction, keyed by InputID and OrderNo from the grid.
                                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sqlstr, para2);

                            }
                            para[23] = new SQLiteParameter("@SumCost", sum1);
                            para[24] = new SQLiteParameter("@MPrice", sum2);
                            para[25] = new SQLiteParameter("@Memos", this.txtMemo.Text);
                            para[26] = new SQLiteParameter("@EndTime", dtime.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The earliest shift start time, in "HHmm" form, decides which
                            // calendar day the checkout belongs to.
                            sqlstr = "SELECT MIN(StartTime) FROM TBOrderList";
                            string strtime = SqlHelper.ExecuteScalar(CommandType.Text, sqlstr).ToString();

                            // With no shifts defined, the business date is simply today's date.
                            if (strtime.Trim() == "")
                            {
                                para[27] = new SQLiteParameter("@EndWorkTime", dtime.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                // A checkout made before the earliest shift start counts toward
                                // the previous day. For example, with the first shift at "0600", a
                                // checkout at 02:30 compares 230 < 600 and is dated yesterday.
                                if (Convert.ToInt32(dtime.ToString("HHmm")) < Convert.ToInt32(strtime))
                                {
                                    para[27] = new SQLiteParameter("@EndWorkTime", dtime.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    para[27] = new SQLiteParameter("@EndWorkTime", dtime.ToString("yyyyMMdd"));
                                }
                            }

                            para[28] = new SQLiteParameter("@EndUserID", ParamInfo.USER_ID);
                            para[29] = new SQLiteParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            para[30] = new SQLiteParameter("@EndCounterID", ParamInfo.COUNTER_ID);

                            // The shifts are read sorted by start time, so each row's window runs
                            // from its own start to the next row's start.
                            sqlstr = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, sqlstr);
                            // With no shifts the order ID defaults to "1"; with exactly one shift,
                            // that shift is used at any time of day.
                            if (dt.Rows.Count == 0)
                            {
                                para[31] = new SQLiteParameter("@EndOrderID", "1");
                            }
                            else if (dt.Rows.Count == 1)
                            {
                                para[31] = new SQLiteParameter("@EndOrderID", dt.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // The last shift wraps past midnight. It covers the time from
                                    // its own start until the first shift starts the next day, and
                                    // also any time today before the first shift starts.
                                    if (i == dt.Rows.Count - 1)
                                    {
                                        // StartTime is split as its first two and next two
                                        // characters into hours and minutes, so each value must be
                                        // at least four characters long. For example, with shifts
                                        // 0600, 1400 and 2200, both 23:30 and 03:00 fall into the
                                        // 2200 shift.
                                        if ((Convert.ToDateTime(dtime.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtime &&
                                            dtime < Convert.ToDateTime(dtime.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) ||
                                            dtime < Convert.ToDateTime(dtime.ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            para[31] = new SQLiteParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Every other shift matches when its start today is at or
                                        // before the checkout time and the next shift's start
                                        // today is after it. With the example shifts, 15:00 picks
                                        // the 1400 shift.
                                        if (Convert.ToDateTime(dtime.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtime &&
                                            dtime < Convert.ToDateTime(dtime.ToString("yyyy-MM-dd ") + dt.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            para[31] = new SQLiteParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString());
                                        }
                                    }
                                }
                            }
                            para[32] = new SQLiteParameter("Invoice", "0");

                            // All 33 parameters are used in one UPDATE on the check-in record, run
                            // on this transaction.
                            SqlHelper.ExecuteNonQuery(trans, CommandType.Text, GetUpdateTBCheckInQuery(), para);

                            // When QIANXIANG is "1", a raw five-character control sequence is sent
                            // to the default printer. This happens before the commit, so a printer
                            // error here rolls the whole settlement back.
                            if (ParamInfo.QIANXIANG == "1")
                            {
                                PrinterSettings pset=new PrinterSettings();
                                String pname=pset.PrinterName;//默认的打印机名称

                                string txt1 = "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255;

                                RawPrinterHelper.SendStringToPrinter(pname, txt1);
                            }

                            // The commit comes only after every write and the printer call have
                            // succeeded.
                            trans.Commit();
                        }
                        catch(Exception err)
                        {
                            // On any failure the transaction is rolled back and the exception is
                            // rethrown to the outer catch, which shows it. The form then stays
                            // open.
                            trans.Rollback();
                            throw err;
                        }
                    }
                }

                //打印结账单
                if (ParamInfo.PRINTPAGE0 != "0")
                {
                    string[] NewStr = new string[8];
                    NewStr[0] = "账单号：" + txtInputID.Text.Trim();
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        NewStr[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                    }
                    else
                    {
                        // The sequence number is characters 8 to 11 of the bill ID, so the ID must
                        // be at least 12 characters long.
                        NewStr[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                    }
                    NewStr[2] = "消费 总 额：" + txtPrice.Text;
                    // Slots 3 and 4 are left null when the minimum charge does not apply or there
                    // is no service fee.
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        NewStr[3] = "最低 消 费：" + txtMin.Text;
                    }
                    if (Convert.ToDecimal(txtService.Text) > 0)
                    {
                        NewStr[4] = "服  务  费：" + txtService.Text;
                    }
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        // For a free bill, the amount due and the amount waived are the same
                        // value: the larger of the minimum charge and the consumption, plus
                        // service, to one decimal.
                        NewStr[5] = "应付 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                        NewStr[6] = "免单 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                    }
                    else
                    {
                        NewStr[5] = "应付 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                        NewStr[6] = "免单 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                    }
                    NewStr[7] = "免单 备 注：" + txtMemo.Text;

                    // Item lines come from the grid's values. Its SPrice cells are not changed by
                    // the database reset above, so the printed prices are the original ones.
                    DataTable dt = CreatePrintTable(1);

                    for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                    {
                        // BuyFlag 1 and 5 print with price times count. Flags 2 and 4 print with a
                        // zero amount only when PRINTBACK is "0". Flag 3 always prints with a zero
                        // amount. Any other flag is left off the bill.
                        if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                        {
                            DataRow dr = dt.NewRow();
                            dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                            dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0"); ;
                            dt.Rows.Add(dr);
                        }
                        else
                            if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                                    dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                    dr["PC"] = "0.0";
                                    dt.Rows.Add(dr);
                                }                                
                            }
                            else
                                if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                                {
                                    if (ParamInfo.PRINTBACK == "0")
                                    {
                                        DataRow dr = dt.NewRow();
                                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                        dr["PC"] = "0.0";
                                        dt.Rows.Add(dr);
                                    }                                   
                                }
                                else
                                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                                    {
                                        DataRow dr = dt.NewRow();
                                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";
                                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                        dr["PC"] = "0.0";
                                        dt.Rows.Add(dr);
                                    }
                    }

                    // PRINTPAGE0 is read as the number of copies, and each copy gets the same
                    // lines and item table.
                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE0); i++)
                    {
                        PrintCheckOutTag(dt, NewStr);
                    }
                }

                // PrintCookTag is called whether or not the bill was printed.
                PrintCookTag();

                // Returning OK tells the caller the free settlement was saved.
                this.DialogResult = DialogResult.OK;//免单成功
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Prints the current bill without settling it. Errors are shown through ShowMessge instead
        /// of a plain message box.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                PrintTag();
            }
            catch (Exception ex)
            {
                ShowMessge(1, ex.Message);
            }
        }

        /// <summary>
        /// 结账单打印函数
        /// </summary>
        private void PrintTag()
        {
            // Builds 16 header lines for PrintCheckOutTag. Lines whose condition fails stay null,
            // and only the amount due, the operator, the print time and the shop line are always
            // filled.
            try
            {
                string[] Str = new string[16];
                Str[0] = "账单号：" + txtInputID.Text.Trim();
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    Str[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                }
                else
                {
                    Str[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                }
                // The amount due starts from txtPriceY and loses each payment that is greater than
                // zero. For example, 200 - 50 (card) - 30 (bank) gives "120.0".
                decimal abc = Convert.ToDecimal(txtPriceY.Text);
                Str[2] = "消费 总 额：" + txtPrice.Text;
                if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                {
                    Str[3] = "最低 消 费：" + txtMin.Text;
                }
                if (Convert.ToDecimal(txtDeposit.Text) > 0)
                {
                    Str[4] = "押金 金 额：" + txtDeposit.Text;
                }
                if (Convert.ToDecimal(txtService.Text) > 0)
                {
                    Str[5] = "服  务  费：" + txtService.Text;
                }
                if (Convert.ToDecimal(txtSale.Text) > 0)
                {
                    // The discount label depends on the selected discount value: "0" means member
                    // card. Otherwise an empty txtName.Tag means a discount scheme alone, and a
                    // non-empty one means a scheme combined with a member card.
                    if (cmbDisCount.SelectedValue.ToString() == "0")
                    {
                        Str[6] = "会员卡打折：" + txtSale.Text;
                    }
                    else
                    {
                        // txtName.Tag must be set; a null Tag throws here and ends the print
                        // through the rethrow below.
                        if (txtName.Tag.ToString().Trim()=="")
                        {
                            Str[6] = "方案 打 折：" + txtSale.Text;
                        }
                        else
                        {
                            Str[6] = "打折方案/会员卡打折：" + txtSale.Text;
                        }                        
                    } 
                }
                if (Convert.ToDecimal(txtCard.Text) > 0)
                {
                    Str[7] = "存储卡支付：" + txtCard.Text;
                    abc -= Convert.ToDecimal(txtCard.Text);
                }
                if (Convert.ToDecimal(txtCoupon.Text) > 0)
                {
                    Str[8] = "代金卷卡支付：" + txtCoupon.Text;
                    abc -= Convert.ToDecimal(txtCoupon.Text);
                }
                if (Convert.ToDecimal(txtBank.Text) > 0)
                {
                    Str[9] = "银行卡支付：" + txtBank.Text;
                    abc -= Convert.ToDecimal(txtBank.Text);
                }
                if (Convert.ToDecimal(txtGua.Text) > 0)
                {
                    Str[10] = "单位 挂 账：" + txtGua.Text;
                    abc -= Convert.ToDecimal(txtGua.Text);
                }
                if (Convert.ToDecimal(txtSy.Text) > 0)
                {
                    Str[11] = "任意 打 折：" + txtSy.Text;
                    abc -= Convert.ToDecimal(txtSy.Text);
                }
                Str[12] = "应付 金 额：" + abc.ToString("0.0");
                Str[13] = "操作员：" + ParamInfo.USER_NAME;
                // The print time uses the local clock, unlike the free-bill path, which uses
                // server time.
                Str[14] = "打印时间：" + DateTime.Now.ToString();
                Str[15] = ParamInfo.SHOP_NM+"(Tel:"+ParamInfo.PHONE+")" ;
                
                DataTable dt = CreatePrintTable(1);
              
           
                for (int i = 0; i < this.gvConsum.Rows.Count; i++)
                {
                    
                    // The same BuyFlag rules as the free-bill printout decide which items appear
                    // and which show a zero amount.
                    if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                    {
                        DataRow dr = dt.NewRow();
                        dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0"); ;
                        dt.Rows.Add(dr);
                    }
                    else
                        if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            if (ParamInfo.PRINTBACK == "0")
                            {
                                DataRow dr = dt.NewRow();
                                dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                                dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = "0.0";
                                dt.Rows.Add(dr);
                            }                            
                        }
                        else
                            if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                            {
                                if (ParamInfo.PRINTBACK == "0")
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                                    dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                    dr["PC"] = "0.0";
                                    dt.Rows.Add(dr);
                                }                                
                            }
                            else
                                if (this.gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["NM"] = this.gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";
                                    dr["NUM"] = this.gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + this.gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                    dr["PC"] = "0.0";
                                    dt.Rows.Add(dr);
                                }
                }
                    
                //打印结账单
                PrintCheckOutTag(dt, Str);
            }
            catch (Exception ex)
            {
                // The exception is rethrown so btnPrint_Click reports it.
                throw ex;
            }
        }
    }
}
