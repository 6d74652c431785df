/*
 * Handles the free-pricing and free-of-charge checkout paths of the checkout form, and reprints
 * the bill. The pricing button works out the outstanding amount and opens a panel. Enter moves
 * from the adjustment amount to its memo and then to the confirm button, which passes the adjusted
 * total to GetCheckOut. The free-bill button writes the whole settlement in one SQLite
 * transaction, then prints receipts and kitchen tickets, may open the cash drawer, and closes the
 * form with OK. The shared field txt tracks the highlighted box: each focus move paints the
 * previous box white and the new one light yellow.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common.Function;
using System.Data;
using System.Data.SQLite;
using TortaVo.OBRILIO;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutAT : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        ///  btnPrice_Click
        /// 定价点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrice_Click(object sender, EventArgs e)
        {
            // Any non-numeric text in the payment boxes makes Convert.ToDecimal throw; the message
            // is shown and the pricing panel stays hidden.
            try
            {
                // Outstanding amount is the original total minus card, coupon, bank,
                // company-account and arbitrary-discount amounts, to one decimal. Example: 100 -
                // 20 - 0 - 30 - 0 - 5 gives "45.0". Negative entries are subtracted here as well,
                // unlike in PrintTag.
                txtYSDJ.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCard.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtBank.Text) - Convert.ToDecimal(txtGua.Text) - Convert.ToDecimal(txtSy.Text)).ToString("0.0");
                // The adjustment starts at zero with a default memo, so confirming at once keeps
                // the outstanding amount unchanged.
                txtJEDJ.Text = "0.0";
                txtMemoDJ.Text = "结账抹零";
                pnlDJ.Visible = true;
                // Selecting the whole text lets the first typed digit replace the default "0.0".
                txtJEDJ.Focus();
                txtJEDJ.Select(0, txtJEDJ.Text.Length);

                // txt must already reference a control when this runs, or this line throws before
                // the highlight moves.
                txt.BackColor = System.Drawing.Color.White;
                txt = txtJEDJ;
                txt.BackColor = System.Drawing.Color.LightYellow;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// txtJEDJ_KeyPress
        /// txtJEDJ的键盘输入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtJEDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter; here it only moves focus to the memo box and does not submit.
            if (e.KeyChar == (char)13)
            {
                txtMemoDJ.Focus();
                txtMemoDJ.Select(0, txtMemoDJ.Text.Length);
                txt.BackColor = System.Drawing.Color.White;
                txt = txtMemoDJ;
                txt.BackColor = System.Drawing.Color.LightYellow;
            }
        }

        /// <summary>
        /// txtMemoDJ_KeyPress
        /// txtMemoDJ的键盘输入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMemoDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the memo box moves focus to the confirm button, so a second Enter activates
            // it.
            if (e.KeyChar == (char)13)
            {
                btnOKDJ.Select();
            }
        }

        /// <summary>
        /// btnOKDJ_Click
        /// 确认定价的按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            try
            {
                // Only blank text is rejected here; non-numeric text passes this check and then
                // fails at the conversion below, ending in the catch block.
                if (txtJEDJ.Text.Trim() == "")
                {
                    ShowMessge(1, "请正确输入任意定价金额！");
                    txtJEDJ.Focus();
                    txtJEDJ.Select(0, txtJEDJ.Text.Length);
                    txt.BackColor = System.Drawing.Color.White;
                    txt = txtJEDJ;
                    txt.BackColor = System.Drawing.Color.LightYellow;
                    return;
                }

                // A memo is required as well; both checks put focus and the highlight back on the
                // offending box before returning.
                if (txtMemoDJ.Text.Trim() == "")
                {
                    ShowMessge(1, "请输入任意定价的备注信息！");
                    txtMemoDJ.Focus();
                    txtMemoDJ.Select(0, txtMemoDJ.Text.Length);
                    txt.BackColor = System.Drawing.Color.White;
                    txt = txtMemoDJ;
                    txt.BackColor = System.Drawing.Color.LightYellow;
                    return;
                }

                // The confirmed total is the outstanding amount minus the adjustment. Example:
                // 45.0 - 0.5 passes 44.5 with mode "1". An adjustment larger than the outstanding
                // amount gives a negative value, which is passed on as is.
                GetCheckOut("1", Convert.ToDecimal(txtYSDJ.Text) - Convert.ToDecimal(txtJEDJ.Text));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// btnMian_Click
        /// 免单的结账按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMian_Click(object sender, EventArgs e)
        {
            // strSql is reused for each statement in turn, so it always holds the text of the most
            // recent query.
            string strSql = "";
            
            try
            {
                #region "01.检查是否正确输入备注信息"
                // A free bill needs a memo; returning here happens before any server time read or
                // database write.
                if (txtMemo.Text.Trim() == "")
                {
                    ShowMessge(1, "请输入免单结账的备注信息！");
                    txtMemo.Focus();
                    txtMemo.Select(0, txtMemo.Text.Length);
                    txt.BackColor = System.Drawing.Color.White;
                    txt = txtMemo;
                    txt.BackColor = System.Drawing.Color.LightYellow;
                    return;
                }
                #endregion

                // Server time is read once, so EndTime, the business date and the shift are all
                // derived from the same instant.
                DateTime tempDate = gf.GetServerTime();

                //创建事务连接，用于提交所有数据
                using (SQLiteConnection cn = SqlHelper.GetConnection())
                {
                    cn.Open();
                    // Every write below goes through tran, so the bonus row, the per-line SPrice
                    // resets and the check-in update commit or roll back together.
                    using (SQLiteTransaction tran = cn.BeginTransaction())
                    {
                        try
                        {
                            #region "02.更新水牌消费信息"
                            // The 33 slots are filled by index below; the statement from
                            // GetUpdateTBCheckInQuery consumes them by parameter name.
                            SQLiteParameter[] prams = new SQLiteParameter[33];
                            prams[0] = new SQLiteParameter("InputID", txtInputID.Text);
                            prams[1] = new SQLiteParameter("@ConsumPrice", txtPrice.Text);
                            prams[2] = new SQLiteParameter("@BaseConsume", txtMin.Text);
                            prams[3] = new SQLiteParameter("@Service", txtService.Text);
                            //01.检查是否需要给服务员加奖金
                            if (Convert.ToDecimal(txtService.Text) > 0)
                            {
                                // A waiter bonus is considered only when the service charge is
                                // positive; the waiter comes from the StrUserID of this bill's
                                // TBCheckIn row.
                                strSql = "select StrUserID from TBCheckIn where InputID=@InputID";
                                string StrUserID = SqlHelper.ExecuteScalar(CommandType.Text, strSql, new SQLiteParameter("@InputID", txtInputID.Text)).ToString();
                                // An empty result is treated as "0", meaning no waiter is
                                // attached, and then no TBWaiterBonus row is written.
                                if (StrUserID == "")
                                {
                                    StrUserID = "0";
                                }

                                if (StrUserID != "0")
                                {
                                    SQLiteParameter[] paraInsert = {
                                                            new SQLiteParameter("@UserID",StrUserID)
                                                            ,new SQLiteParameter("@InputID",txtInputID.Text) 
                                                            ,new SQLiteParameter("@Service",txtService.Text) 
                                                        };
                                    strSql = @"INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";

                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql, paraInsert);
                                }
                            }

                            // SumShould is the larger of consumption and minimum charge, plus
                            // service. Example: price 80, minimum 100, service 10 gives 110; price
                            // 120 gives 130. Equal values take the else branch and give the same
                            // sum.
                            if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                            {
                                prams[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                            }
                            else
                            {
                                prams[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                            }

                            // For a free bill, the card, points, discount, credit and member
                            // fields are written as zero or empty.
                            prams[5] = (new SQLiteParameter("@CardDisCount", "0"));
                            prams[6] = (new SQLiteParameter("@DisCountType", ""));
                            prams[7] = (new SQLiteParameter("@DisCountCard", ""));
                            prams[8] = (new SQLiteParameter("@PointCard", ""));
                            prams[9] = (new SQLiteParameter("@PointNum", "0"));
                            prams[10] = (new SQLiteParameter("@SuiyiDisCount", "0"));
                            // DJDisCount stores the difference between the form fields sswrY and
                            // sswrL, both converted to decimal.
                            prams[11] = (new SQLiteParameter("@DJDisCount", Convert.ToDecimal(sswrY)-Convert.ToDecimal(sswrL)));
                            prams[12] = (new SQLiteParameter("@ReceivedCard", "0"));
                            prams[13] = (new SQLiteParameter("@MenberID", ""));
                            prams[14] = (new SQLiteParameter("@CardID", ""));
                            prams[15] = (new SQLiteParameter("@ReceivedTicket", "0"));
                            prams[16] = (new SQLiteParameter("@ReceivedIC", "0"));
                            prams[17] = (new SQLiteParameter("@ICCardNO", ""));
                            prams[18] = (new SQLiteParameter("@ReceivedCredit", "0"));
                            prams[19] = (new SQLiteParameter("@CompanyID", ""));

                            //更新为免单
                            prams[20] = (new SQLiteParameter("@IsSettle", "2"));
                            prams[21] = (new SQLiteParameter("@SettleType", "2"));
                            // Received cash is zero because nothing is collected on a free bill.
                            prams[22] = (new SQLiteParameter("@ReceivedCash", "0"));

                            //当前账单消费总额，和MPrice，转给TBConsumList表格
                            decimal decSumCost = 0;
                            decimal decMPrice = 0;
                            // Every grid row counts toward the totals whatever its BuyFlag:
                            // CPrice×Counts goes into SumCost and MPrice×Counts into MPrice.
                            // Example: rows 12×2 and 30×1 give a SumCost of 54. Each line's SPrice
                            // in TBConsumList is also set to 0, matched by the row's InputID and
                            // OrderNo.
                            for (int i = 0; i < gvConsum.Rows.Count; i++)
                            {
                                decSumCost += Convert.ToDecimal(gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);
                                decMPrice += Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);

                                strSql = "UPDATE TBConsumList SET SPrice=0 WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                SQLiteParameter[] paraUpdate = {
                                                            new SQLiteParameter("@InputID", Convert.ToString(gvConsum.Rows[i].Cells["InputID"].Value))
                                                            ,new SQLiteParameter("@OrderNo", Convert.ToString(gvConsum.Rows[i].Cells["OrderNo"].Value))
                                                        };
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql, paraUpdate);
                            }

                            prams[23] = (new SQLiteParameter("@SumCost", decSumCost));
                            prams[24] = (new SQLiteParameter("@MPrice", decMPrice));

                            prams[25] = (new SQLiteParameter("@Memos", txtMemo.Text));
                            // EndTime is stored as text in year-month-day hour:minute:second form,
                            // taken from the server time read above.
                            prams[26] = (new SQLiteParameter("@EndTime", tempDate.ToString("yyyy-MM-dd HH:mm:ss")));

                            //计算水牌结账时间的营业日期
                            strSql = "SELECT MIN(StartTime) FROM TBOrderList";
                            // The earliest shift start is read as an HHmm string; an empty result
                            // means no shifts are configured.
                            string startTime = SqlHelper.ExecuteScalar(CommandType.Text, strSql).ToString();
                            if (startTime.Trim() == "")
                            {
                                //后台没有设置当日开始营业的时间，已刷新当前时间为准
                                prams[27] = (new SQLiteParameter("@EndWorkTime", tempDate.ToString("yyyyMMdd")));
                            }
                            else
                            {
                                // Checkouts before the earliest shift start belong to the previous
                                // business day. Example: with start "0600", a checkout at 02:30
                                // compares 230 < 600 and records yesterday's yyyyMMdd; at 06:00 or
                                // later it records today's date.
                                if (Convert.ToInt32(tempDate.ToString("HHmm")) < Convert.ToInt32(startTime))
                                {
                                    prams[27] = (new SQLiteParameter("@EndWorkTime", tempDate.AddDays(-1).ToString("yyyyMMdd")));
                                }
                                else
                                {
                                    prams[27] = (new SQLiteParameter("@EndWorkTime", tempDate.ToString("yyyyMMdd")));
                                }
                            }

                            // The settling user, place and counter come from the global ParamInfo
                            // session values.
                            prams[28] = (new SQLiteParameter("@EndUserID", ParamInfo.USER_ID));
                            prams[29] = (new SQLiteParameter("@EndPlaceID", ParamInfo.PLACE_ID));
                            prams[30] = (new SQLiteParameter("@EndCounterID", ParamInfo.COUNTER_ID));

                            // 获取班次信息
                            strSql = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            // Ordering by StartTime lets each shift's window end where the next
                            // shift begins.
                            DataTable dtIn = SqlHelper.ExecuteTables(CommandType.Text, strSql);
                            // With no shift rows, shift "1" is used; a single configured shift
                            // covers the whole day.
                            if (dtIn.Rows.Count == 0)
                            {
                                //直接默认为班次一
                                prams[31] = (new SQLiteParameter("@EndOrderID", "1"));
                            }
                            else if (dtIn.Rows.Count == 1)
                            {
                                prams[31] = (new SQLiteParameter("@EndOrderID", dtIn.Rows[0]["OrderID"].ToString()));
                            }
                            else
                            {
                                // Shift i owns the span from its start today to the next shift's
                                // start today. The last shift owns from its start until the first
                                // shift's start tomorrow, plus any time before today's first
                                // start. Example: with shifts "0800" and "1600", 10:00 picks the
                                // first, and 19:00 and 07:00 both pick the second. Because the
                                // windows are disjoint, only one row assigns the parameter.
                                for (int i = 0; i < dtIn.Rows.Count; i++)
                                {
                                    if (i == dtIn.Rows.Count - 1)
                                    {
                                        // Each StartTime is split into HH and mm with Substring,
                                        // so a value shorter than four characters throws, and the
                                        // transaction rolls back.
                                        if ((Convert.ToDateTime(tempDate.ToString("yyyy-MM-dd ") + dtIn.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtIn.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= tempDate && tempDate < Convert.ToDateTime(tempDate.AddDays(1).ToString("yyyy-MM-dd ") + dtIn.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtIn.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            || tempDate < Convert.ToDateTime(tempDate.ToString("yyyy-MM-dd ") + dtIn.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtIn.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            prams[31] = (new SQLiteParameter("@EndOrderID", dtIn.Rows[i]["OrderID"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(tempDate.ToString("yyyy-MM-dd ") + dtIn.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dtIn.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= tempDate && tempDate < Convert.ToDateTime(tempDate.ToString("yyyy-MM-dd ") + dtIn.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtIn.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            prams[31] = (new SQLiteParameter("@EndOrderID", dtIn.Rows[i]["OrderID"].ToString()));
                                        }
                                    }
                                }
                            }

                            #region "加入发票类型属性"
                            //增加发票信息
                            //0为不提供发票
                            prams[32] = (new SQLiteParameter("Invoice", "0"));
                            #endregion

                            // The check-in update runs last, after the bonus and line updates,
                            // using every parameter built above.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, GetUpdateTBCheckInQuery(), prams);
                            #endregion

                            // Commit happens only after all statements succeed. Any exception
                            // rolls back and is rethrown to the outer catch, which rethrows it
                            // again, so printing and closing are skipped and the form stays open.
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            throw ex;
                        }
                    }
                } //使用完毕，释放句柄

                #region "打印水牌消费小票"
                // PRINTPAGE0 is the number of receipt copies, parsed with Convert.ToInt32 below;
                // "0" skips the receipt entirely.
                if (ParamInfo.PRINTPAGE0 != "0")
                {
                    // The receipt has eight lines; slots 3 and 4 stay null when no minimum charge
                    // applies or there is no service charge.
                    string[] strPrint5 = new string[8];
                    strPrint5[0] = "账单号：" + txtInputID.Text.Trim();
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        strPrint5[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                    }
                    else
                    {
                        // Sequence-number mode prints characters 9 to 12 of the bill ID. An ID
                        // shorter than 12 characters throws here, after the database has already
                        // committed.
                        strPrint5[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                    }
                    strPrint5[2] = "消费 总 额：" + txtPrice.Text;
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        strPrint5[3] = "最低 消 费：" + txtMin.Text;
                    }
                    if (Convert.ToDecimal(txtService.Text) > 0)
                    {
                        strPrint5[4] = "服  务  费：" + txtService.Text;
                    }
                    // Payable and waived amounts are always equal and use the same larger-of rule
                    // as SumShould. Example: minimum 100, price 80, service 10 prints "110.0" on
                    // both lines.
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        strPrint5[5] = "应付 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                        strPrint5[6] = "免单 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                    }
                    else
                    {
                        strPrint5[5] = "应付 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                        strPrint5[6] = "免单 金 额：" + Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text)).ToString("0.0");
                    }
                    strPrint5[7] = "免单 备 注：" + txtMemo.Text;

                    DataTable dt = CreatePrintTable(1);

                    DataRow dr;
                    // Line rules: BuyFlag "1" or "5" prints SPrice×Counts with its amount. "2" and
                    // "4" appear with the (退) or (转) suffix and 0.0 only when PRINTBACK is "0".
                    // "3" always appears with (增) and 0.0. Any other flag is left off. The SPrice
                    // shown is the grid value, not the zero just written to the database.
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                            dt.Rows.Add(dr);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            if (ParamInfo.PRINTBACK == "0")
                            {
                                dr = dt.NewRow();
                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = "0.0";
                                dt.Rows.Add(dr);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            if (ParamInfo.PRINTBACK == "0")
                            {
                                dr = dt.NewRow();
                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = "0.0";
                                dt.Rows.Add(dr);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }

                    //打印份数
                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE0); i++)
                    {
                        // Each copy is a separate PrintCheckOutTag call with the same item table
                        // and header lines.
                        PrintCheckOutTag(dt, strPrint5);
                    }
                }
                #endregion

                #region "打印厨房的出品小票"
                // Kitchen tickets are printed whether or not any receipt copies were printed.
                PrintCookTag();
                #endregion

                #region "根据参数，决定是否发送钱箱打开命令"
                if (ParamInfo.QIANXIANG == "1")
                {
                    // The drawer command is sent as a raw string to the default printer, whose
                    // name is read from a new PrintDocument.
                    System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                    String pkInstalledPrinters = pd.PrinterSettings.PrinterName;
                    String pkLabel;
                    pkLabel = String.Concat(new object[] { "", '\x001b', 'p', '\0', '<', 'ÿ' });

                    RawPrinterHelper.SendStringToPrinter(pkInstalledPrinters, pkLabel);
                }
                #endregion

                //设置提交状态，返回业务母画面
                this.DialogResult = DialogResult.OK;
                // Setting DialogResult to OK before closing tells the calling form the checkout
                // finished, as opposed to being cancelled.
                this.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// btnPrint_Click
        /// 在取消的时候可以打印账单的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures while building or printing are shown in a message box and do not
                // propagate to the caller.
                this.PrintTag();
            }
            catch (Exception ex)
            {
                ShowMessge(1,  ex.Message);
            }
        }

        /// <summary>
        /// PrintTag
        /// 打印小票
        /// </summary>
        private void PrintTag()
        {
            try
            {
                // The receipt has sixteen lines; any line whose condition fails stays null.
                string[] strPrint5 = new string[16];
                strPrint5[0] = "账单号：" + txtInputID.Text.Trim();

                DataTable dt;
                if (ParamInfo.PRINTNUMTYPE == "0")
                {
                    strPrint5[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                }
                else
                {
                    strPrint5[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                }

                // decMoney starts at the original total and loses each payment that is greater
                // than zero. Example: 100 with card 20 and bank 30 prints "50.0". Zero or negative
                // entries are skipped, and the deposit and discount lines are printed but not
                // subtracted.
                decimal decMoney = Convert.ToDecimal(txtPriceY.Text);

                strPrint5[2] = "消费 总 额：" + txtPrice.Text;
                if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                {
                    strPrint5[3] = "最低 消 费：" + txtMin.Text;
                }
                if (Convert.ToDecimal(txtDeposit.Text) > 0)
                {
                    strPrint5[4] = "押金 金 额：" + txtDeposit.Text;
                }
                if (Convert.ToDecimal(txtService.Text) > 0)
                {
                    strPrint5[5] = "服  务  费：" + txtService.Text;
                }
                if (Convert.ToDecimal(txtSale.Text) > 0)
                {
                    // The discount label depends on lbUser.Tag being "0" and, otherwise, on
                    // whether txtName.Tag is blank; both Tags must be non-null or ToString throws.
                    if (lbUser.Tag.ToString() == "0")
                    {
                        strPrint5[6] = "会员卡打折：" + txtSale.Text;
                    }
                    else
                    {
                        if (txtName.Tag.ToString().Trim() == "")
                        {
                            strPrint5[6] = "方案 打 折：" + txtSale.Text;
                        }
                        else
                        {
                            strPrint5[6] = "打折方案/会员卡打折：" + txtSale.Text;
                        }
                    }
                }
                if (Convert.ToDecimal(txtCard.Text) > 0)
                {
                    strPrint5[7] = "存储卡支付：" + txtCard.Text;
                    decMoney = decMoney - Convert.ToDecimal(txtCard.Text);
                }
                if (Convert.ToDecimal(txtCoupon.Text) > 0)
                {
                    strPrint5[8] = "代金卷卡支付：" + txtCoupon.Text;
                    decMoney = decMoney - Convert.ToDecimal(txtCoupon.Text);
                }
                if (Convert.ToDecimal(txtBank.Text) > 0)
                {
                    strPrint5[9] = "银行卡支付：" + txtBank.Text;
                    decMoney = decMoney - Convert.ToDecimal(txtBank.Text);
                }
                if (Convert.ToDecimal(txtGua.Text) > 0)
                {
                    strPrint5[10] = "单位 挂 账：" + txtGua.Text;
                    decMoney = decMoney - Convert.ToDecimal(txtGua.Text);
                }
                if (Convert.ToDecimal(txtSy.Text) > 0)
                {
                    strPrint5[11] = "任意 打 折：" + txtSy.Text;
                    decMoney = decMoney - Convert.ToDecimal(txtSy.Text);
                }

                strPrint5[12] = "应付 金 额：" + decMoney.ToString("0.0");
                strPrint5[13] = "操作员：" + ParamInfo.USER_NAME;
                // The print time uses local DateTime.Now, not the server time used when settling.
                strPrint5[14] = "打印时间：" + DateTime.Now.ToString();
                strPrint5[15] = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";

                dt = CreatePrintTable(1);

                DataRow dr;
                // Items follow the same BuyFlag and PRINTBACK rules as the free-bill receipt.
                for (int i = 0; i < gvConsum.Rows.Count; i++)
                {
                    if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                        dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                        dt.Rows.Add(dr);
                    }
                    else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                    {
                        if (ParamInfo.PRINTBACK == "0")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                    {
                        if (ParamInfo.PRINTBACK == "0")
                        {
                            dr = dt.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dt.Rows.Add(dr);
                        }
                    }
                    else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                    {
                        dr = dt.NewRow();
                        dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";
                        dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                        dr["PC"] = "0.0";
                        dt.Rows.Add(dr);
                    }
                }

                // Only one copy is printed here, whatever PRINTPAGE0 is set to.
                this.PrintCheckOutTag(dt, strPrint5);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

    }
}
