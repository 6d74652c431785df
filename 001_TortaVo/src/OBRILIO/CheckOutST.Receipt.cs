/*
 * Handles several checkout actions on the CheckOutST form. ZanshiJiezhang copies an open check-in
 * to a new record inside the caller's GPTransaction, archives its consumption rows and resets the
 * table. The rounding-off, free and payback buttons check their inputs and then call GetCheckOut
 * with codes "1", "2" or "3". Printing builds a receipt parameter set from the form's text boxes
 * and tags. State is shared through form fields: strCom holds the last SQL text, txt is the
 * highlighted input box, btnOKDJ.Tag picks how the popup's OK button acts, and payId, payTxt and
 * dzkq carry payment and coupon choices between handlers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Web.Script.Serialization;
using System.Net.Security;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Management;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 结账结帐功能权限的界面类
    /// </summary>
    public partial class CheckOutST : BaseForm
    {
        /// <summary>
        /// 暂时结账事件
        /// </summary>
        /// <param name="inTime">操作时间</param>
        /// <param name="paramO">结账相关信息</param>
        /// <param name="type">结账类型</param>
        /// <param name="dbTrans">数据库操作类</param>
        private void ZanshiJiezhang(DateTime inTime, GPParameter[] paramO, string type, GPTransaction dbTrans)
        {
            // MAX over today's InputIDs finds the last sequence used for this date. With no rows
            // it returns DBNull, whose ToString() is the empty string checked below.
            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
            string strCheckInID = SqlHelper.ExecuteScalar(strCom).ToString();
            GPParameter[] param = new GPParameter[48];
            // New IDs are the date as yyyyMMdd plus a four-digit sequence. The first of the day
            // gets 0001; if the current maximum ends in 0041, the next one ends in 0042.
            if (strCheckInID == "")
            {
                param[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + "0001");
            }
            else
            {
                param[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + Convert.ToInt32((Convert.ToInt32(strCheckInID.Substring(8, 4)) + 1)).ToString("0000"));
            }
            // strCheckInID now holds the new ID, so each copied consumption row below is attached
            // to the new record, not the source.
            strCheckInID = param[0].getVal().ToString();
            // paramO[0] is the source check-in's InputID. Rows[0] is used without a count check,
            // so a missing source row throws before anything is written.
            DataTable dtCheckIn = SqlHelper.ExecuteTables("select * from tbcheckIn where inputID = " + SqlQuoted(paramO[0].getVal().ToString()));

            // Seating, start and guest fields come from the stored check-in row; the amounts and
            // end fields come from paramO by fixed position.
            param[1] = new GPParameter("@CheckInFlag", dtCheckIn.Rows[0]["CheckInFlag"].ToString());
            param[2] = new GPParameter("@TableID", dtCheckIn.Rows[0]["TableID"].ToString());
            param[3] = new GPParameter("@GuestCount", dtCheckIn.Rows[0]["GuestCount"].ToString());
            param[4] = new GPParameter("@GuestName", dtCheckIn.Rows[0]["GuestName"].ToString());
            param[5] = new GPParameter("@StrTime", Convert.ToDateTime(dtCheckIn.Rows[0]["StrTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
            param[6] = new GPParameter("@StrWorkTime", dtCheckIn.Rows[0]["StrWorkTime"].ToString());
            param[7] = new GPParameter("@StrUserID", dtCheckIn.Rows[0]["StrUserID"].ToString());
            param[8] = new GPParameter("@StrPlaceID", dtCheckIn.Rows[0]["StrPlaceID"].ToString());
            param[9] = new GPParameter("@StrCounterID", dtCheckIn.Rows[0]["StrCounterID"].ToString());
            param[10] = new GPParameter("@StrOrderID", dtCheckIn.Rows[0]["StrOrderID"].ToString());
            param[11] = new GPParameter("@GroupID", dtCheckIn.Rows[0]["GroupID"].ToString());
            param[12] = new GPParameter("@ConsumPrice", paramO[1].getVal().ToString());
            param[13] = new GPParameter("@BaseConsume", paramO[2].getVal().ToString());
            param[14] = new GPParameter("@Service", paramO[3].getVal().ToString());
            param[15] = new GPParameter("@Rate", dtCheckIn.Rows[0]["Rate"].ToString());
            param[16] = new GPParameter("@SumShould", paramO[4].getVal().ToString());
            param[17] = new GPParameter("@CardDisCount", paramO[5].getVal().ToString());
            param[18] = new GPParameter("@DisCountType", paramO[6].getVal().ToString());
            param[19] = new GPParameter("@DisCountCard", paramO[7].getVal().ToString());
            param[20] = new GPParameter("@PointCard", paramO[8].getVal().ToString());
            param[21] = new GPParameter("@PointNum", paramO[9].getVal().ToString());
            param[22] = new GPParameter("@SuiyiDisCount", paramO[10].getVal().ToString());
            param[23] = new GPParameter("@DJDisCount", paramO[11].getVal().ToString());
            param[24] = new GPParameter("@ReceivedCard", paramO[12].getVal().ToString());
            param[25] = new GPParameter("@MenberID", paramO[13].getVal().ToString());
            param[26] = new GPParameter("@CardID", paramO[14].getVal().ToString());
            param[27] = new GPParameter("@ReceivedTicket", paramO[15].getVal().ToString());
            param[28] = new GPParameter("@ReceivedIC", paramO[16].getVal().ToString());
            param[29] = new GPParameter("@ICCardNO", paramO[17].getVal().ToString());
            param[30] = new GPParameter("@ReceivedCredit", paramO[18].getVal().ToString());
            param[31] = new GPParameter("@CompanyID", paramO[19].getVal().ToString());
            param[32] = new GPParameter("@IsSettle", paramO[20].getVal().ToString());
            param[33] = new GPParameter("@SettleType", paramO[21].getVal().ToString());
            param[34] = new GPParameter("@ReceivedCash", paramO[22].getVal().ToString());
            param[35] = new GPParameter("@SumCost", paramO[23].getVal().ToString());
            param[36] = new GPParameter("@MPrice", paramO[24].getVal().ToString());
            // Memos and InputIDP both carry the source InputID, which links the new record back to
            // the one it was copied from.
            param[37] = new GPParameter("@Memos", paramO[0].getVal().ToString());
            param[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
            param[39] = new GPParameter("@EndWorkTime", paramO[27].getVal().ToString());
            param[40] = new GPParameter("@EndUserID", paramO[28].getVal().ToString());
            param[41] = new GPParameter("@EndPlaceID", paramO[29].getVal().ToString());
            param[42] = new GPParameter("@EndCounterID", paramO[30].getVal().ToString());
            param[43] = new GPParameter("@EndOrderID", paramO[31].getVal().ToString());
            param[44] = new GPParameter("@Invoice", paramO[32].getVal().ToString());
            param[45] = new GPParameter("@Deposit", dtCheckIn.Rows[0]["Deposit"].ToString());
            // The reverse-settlement date is set to a fixed placeholder of 1900-01-01.
            param[46] = new GPParameter("@FanDate", "1900-01-01");
            param[47] = new GPParameter("@InputIDP", paramO[0].getVal().ToString());
            SqlHelper.ExecuteNonQuery(dbTrans, GetInserTBCheckInQuery(), param);
            GPParameter[] paramInput = new GPParameter[1];
            paramInput[0] = new GPParameter("@InputID", paramO[0].getVal().ToString());
            // The source row stays in TBCheckIn, but its Deposit is zeroed here, so the deposit is
            // recorded only on the new row.
            SqlHelper.ExecuteNonQuery(dbTrans, "update TBCheckIn SET Deposit=0,UpState=0 where  inputID = @InputID", paramInput);

            // Consumption rows are read before the DELETE below; reversing these two steps would
            // copy nothing.
            DataTable dtConsum = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList WHERE InputID=" + SqlQuoted(paramO[0].getVal().ToString()));
            for (int i = 0; i < dtConsum.Rows.Count; i++)
            {
                // Each item becomes a TBEndConsumList row under the new InputID, with the caller's
                // settlement type on every row.
                param = new GPParameter[23];
                param[0] = new GPParameter("@InputID", strCheckInID);
                param[1] = new GPParameter("@OrderNo", dtConsum.Rows[i]["OrderNo"].ToString());
                param[2] = new GPParameter("@MenuID", dtConsum.Rows[i]["MenuID"].ToString());
                param[3] = new GPParameter("@SPrice", dtConsum.Rows[i]["SPrice"].ToString());
                param[4] = new GPParameter("@ZPrice", dtConsum.Rows[i]["SPrice"].ToString());//老版没有ZPrice 默认为SPrice
                param[5] = new GPParameter("@CPrice", dtConsum.Rows[i]["CPrice"].ToString());
                param[6] = new GPParameter("@MPrice", dtConsum.Rows[i]["MPrice"].ToString());
                param[7] = new GPParameter("@Rate", dtConsum.Rows[i]["Rate"].ToString());
                param[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dtConsum.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                param[9] = new GPParameter("@BuyFlag", dtConsum.Rows[i]["BuyFlag"].ToString());
                param[10] = new GPParameter("@TargetID", dtConsum.Rows[i]["TargetID"].ToString());
                param[11] = new GPParameter("@BuyType", dtConsum.Rows[i]["BuyType"].ToString());
                param[12] = new GPParameter("@Counts", dtConsum.Rows[i]["Counts"].ToString());
                param[13] = new GPParameter("@CountFlag", dtConsum.Rows[i]["CountFlag"].ToString());
                param[14] = new GPParameter("@InUser", dtConsum.Rows[i]["InUser"].ToString());
                param[15] = new GPParameter("@TerminalID", dtConsum.Rows[i]["TerminalID"].ToString());
                param[16] = new GPParameter("@Memos", dtConsum.Rows[i]["Memos"].ToString());
                param[17] = new GPParameter("@PlaceID", dtConsum.Rows[i]["PlaceID"].ToString());
                param[18] = new GPParameter("@MenuType", dtConsum.Rows[i]["MenuType"].ToString());
                param[19] = new GPParameter("@UnitID", dtConsum.Rows[i]["UnitID"].ToString());
                param[20] = new GPParameter("@ClassID", dtConsum.Rows[i]["ClassID"].ToString());
                param[21] = new GPParameter("@SettleType", type);
                param[22] = new GPParameter("@MenuName", dtConsum.Rows[i]["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBEndConsumList(), param);
            }
            paramInput = new GPParameter[1];
            paramInput[0] = new GPParameter("@InputID", paramO[0].getVal().ToString());
            // Removes the source's open consumption rows once all copies are queued on dbTrans.
            SqlHelper.ExecuteNonQuery(dbTrans, "DELETE FROM TBConsumList WHERE InputID=@InputID", paramInput);
            // Frees the table's running totals and sets TableState to 5.
            param = new GPParameter[4];
            param[0] = new GPParameter("@TableID", dtCheckIn.Rows[0]["TableID"].ToString());
            param[1] = new GPParameter("@TableState", 5);
            param[2] = new GPParameter("@Amount", "0");
            param[3] = new GPParameter("@Deposit", "0");
            strCom = "UPDATE TBTableList SET TableState=@TableState,Amount=@Amount,Deposit=@Deposit WHERE TableID=@TableID";
            SqlHelper.ExecuteNonQuery(dbTrans, strCom, param);
        }

        /// <summary>
        /// 结账抹零事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrice_Click(object sender, EventArgs e)
        {
            try
            {
                poupWinClose();
                // The remaining amount due is the original price minus card, coupon, credit and
                // free-discount amounts, shown to one decimal. For example, 128.5 − 20 − 0 − 0 −
                // 8.5 gives 100.0.
                txtYSDJ.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCard.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtGua.Text) - Convert.ToDecimal(txtSy.Text)).ToString("0.0");
                txtDJ.Text = "";
                xjDJ.Visible = false;
                lbXJ.Visible = false;
                // Switches the shared popup to rounding-off mode: the cash field is hidden, the
                // memo box is shown and the label reads as a memo prompt.
                txtMemoDJ.Visible = true;
                txtType.Visible = false;
                lbType.Text = "备注：";
                // Tag "2" sends btnOKDJ_Click to its rounding-off branch; any value other than "5"
                // takes that branch.
                btnOKDJ.Tag = "2";
                pnlDJ.Visible = true;
                txtDJ.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 抹零金额 KeyPress事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves input to the memo box. The shared txt field tracks the highlighted box:
            // the old one is reset to white and the new one turns light yellow.
            if (e.KeyChar == '\r')
            {
                txtMemoDJ.Focus();
                txtMemoDJ.Select(0, txtMemoDJ.Text.Length);
                txt.BackColor = Color.White;
                txt = txtMemoDJ;
                txt.BackColor = Color.LightYellow;
            }
        }

        /// <summary>
        /// 抹零备注信息 KeyPress事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMemoDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter on the memo moves focus to the confirm button without clicking it.
            if (e.KeyChar == '\r')
            {
                btnOKDJ.Select();
            }
        }

        /// <summary>
        /// 抹零结账确定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            try
            {
                // When the e-coupon box is enabled, the coupon number must be checked by the web
                // service before any amount is accepted.
                if (txtKaquan.Enabled)
                {
                    if (txtKaquan.Text.Trim() == "")
                    {
                        ShowMsg("请输入要核销的电子卡券号码！");
                        return;
                    }

                    NameValueCollection postValues = new NameValueCollection();
                    // The service receives the VPN_ID and the coupon number joined by the '≌'
                    // separator, along with the current amount due from txtYSDJ.
                    postValues.Add("var_data", ParamInfo.VPN_ID + "≌" + txtKaquan.Text.Trim());
                    postValues.Add("price", txtYSDJ.Text);
                    string sorc = LoadingYun(postValues, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetDianziCoupon/0");
                    // An empty reply and each of the codes DT, XF and MIN shows its own failure
                    // message and stops the handler. Any other reply is taken as the amount.
                    if (sorc == "")
                    {
                        System.Windows.Forms.MessageBox.Show("因电子卡券号码无效，核销失败！");
                        return;
                    }

                    if (sorc == "DT")
                    {
                        System.Windows.Forms.MessageBox.Show("因电子卡券有效期已过，核销失败！");
                        return;
                    }
                    if (sorc == "XF")
                    {
                        System.Windows.Forms.MessageBox.Show("因电子卡券已经消费，核销失败！");
                        return;
                    }

                    if (sorc == "MIN")
                    {
                        System.Windows.Forms.MessageBox.Show("因消费总额小于电子卡券最低消费额，核销失败！");
                        return;
                    }

                    // The accepted coupon number is kept in dzkq, and the service's reply becomes
                    // the amount in txtDJ.
                    dzkq = txtKaquan.Text.Trim();
                    txtDJ.Text = sorc;
                }

                pnlNumKey.Visible = false;

                // Mode "5" is the payment-method popup, and it needs a payId chosen first.
                if (btnOKDJ.Tag.ToString() == "5" && payId == "")
                {
                    ShowMsg("请选择支付方式！");
                    return;
                }

                if (btnOKDJ.Tag.ToString() == "5")
                {
                    // In payment mode the entered amount becomes the coupon payment, and
                    // txtCoupon.Tag remembers the payment's text. Then the discount info and
                    // change are recomputed before the popup closes.
                    txtCoupon.Text = txtDJ.Text;
                    txtCoupon.Tag = payTxt;

                    CheckDosCoutInfo();
                    ZhaoLing();
                    poupWinClose();
                    txtPriceF.Focus();
                    txtPriceF.Select(0, txtPriceF.Text.Length);
                }
                else
                {
                    // Both the amount and a memo are required before a rounding-off checkout is
                    // made.
                    if (txtDJ.Text.Trim() == "")
                    {
                        ShowMsg("请正确输入抹零结账金额！");
                        txtDJ.Focus();
                        return;
                    }

                    if (txtMemoDJ.Text.Trim() == "")
                    {
                        ShowMsg("请输入抹零结账的备注信息！");
                        txtMemoDJ.Focus();
                        return;
                    }
                    // Passes the difference between the amount due and the amount actually taken.
                    // For example, 100.0 − 98 gives 2.0. Text that is not a number throws, and the
                    // catch shows the message.
                    GetCheckOut("1", Convert.ToDecimal(txtYSDJ.Text) - Convert.ToDecimal(txtDJ.Text));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 免单结账事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMian_Click(object sender, EventArgs e)
        {
            poupWinClose();
            ArrayList resList = new ArrayList();
            try
            {
                // A free checkout needs a memo; if it is empty, the memo box gets focus, is
                // selected and is highlighted through the shared txt field.
                if (txtMemo.Text.Trim() == "")
                {
                    ShowMsg("请输入免单结账的备注信息！");
                    txtMemo.Focus();
                    txtMemo.Select(0, txtMemo.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtMemo;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // Code "2" with a zero amount is the free-checkout call.
                GetCheckOut("2", 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 回款结账事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            poupWinClose();
            ArrayList resList = new ArrayList();
            try
            {
                // Uses the same memo check and prompt text as the free checkout.
                if (txtMemo.Text.Trim() == "")
                {
                    ShowMsg("请输入免单结账的备注信息！");
                    txtMemo.Focus();
                    txtMemo.Select(0, txtMemo.Text.Length);
                    txt.BackColor = Color.White;
                    txt = txtMemo;
                    txt.BackColor = Color.LightYellow;
                    return;
                }
                // Code "3" with a zero amount is the payback checkout.
                GetCheckOut("3", 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 打印事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintTag();
        }

        //打印方法
        private void PrintTag()
        {
            poupWinClose();
            // The end time comes from gf.GetServerTime(), not the local clock.
            DateTime inTime = gf.GetServerTime();
            DataTable tables;
            ArrayList list = new ArrayList();
            // Each list entry is a comma-joined string "InputID,TableID,UserID,Service,TableName".
            // UserID is written as "0" when the table has none.
            string InPutID = "";
            string tableID = "";
            string strID = "";
            string MemberId = "";
            GPParameter[] param = new GPParameter[33];
            // An empty btnOK.Tag means a single table. Otherwise the tag holds a GroupID, and
            // every check-in of that group is gathered.
            if (btnOK.Tag.ToString().Trim() == "")
            {
                strCom = "SELECT UserID FROM TBTableList WHERE TableID=" + SqlQuoted(Convert.ToString(id_));
                object userID = SqlHelper.ExecuteScalar(strCom);
                // The scalar is tested for both DBNull and null, so a table row with no UserID and
                // a missing table row both give "0".
                if (userID is System.DBNull || userID == null)
                {
                    list.Add(txtInputID.Text.Trim() + "," + id_ + ",0," + txtService.Text + "," + txtTable.Text);
                }
                else
                {
                    list.Add(txtInputID.Text.Trim() + "," + id_ + "," + userID.ToString() + "," + txtService.Text + "," + txtTable.Text);
                }
                strCom = "SELECT * FROM TBConsumList WHERE InputID=" + SqlQuoted(txtInputID.Text.Trim());
                strID = txtInputID.Text.Trim();
            }
            else
            {
                // For every check-in in the group, one query fetches the table name, minimum
                // charge, service rate, waiter and running amount through subselects on
                // TBTableList and TBTableType.
                strCom = "SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID=" + SqlQuoted(btnOK.Tag.ToString().Trim());
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                strCom = "SELECT * FROM TBConsumList WHERE ";
                string SNum = "0";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Service is charged on the larger of the running amount and the minimum
                    // charge. For example, Amount 300, BaseConsume 200 and Service 0.1 give 30.0.
                    if (Convert.ToDecimal(dt.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(dt.Rows[i]["BaseConsume"].ToString()))
                    {
                        SNum = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(dt.Rows[i]["Service"].ToString())).ToString("0.0");
                    }
                    else
                    {
                        SNum = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(dt.Rows[i]["Service"].ToString())).ToString("0.0");
                    }

                    if (dt.Rows[i]["UserID"].ToString().Trim() == "")
                    {
                        list.Add(dt.Rows[i]["InputID"].ToString() + "," + dt.Rows[i]["TableID"].ToString() + ",0," + SNum + "," + dt.Rows[i]["TableName"].ToString());
                    }
                    else
                    {
                        list.Add(dt.Rows[i]["InputID"].ToString() + "," + dt.Rows[i]["TableID"].ToString() + "," + dt.Rows[i]["UserID"].ToString() + "," + SNum + "," + dt.Rows[i]["TableName"].ToString());
                    }
                    // Adds an InputID=… OR term per check-in. The Substring below cuts the
                    // trailing "OR " so the WHERE clause ends on a condition.
                    strCom += " InputID=" + SqlQuoted(dt.Rows[i]["InputID"].ToString()) + " OR ";
                }
                strCom = strCom.Substring(0, strCom.Length - 3);
                strID = btnOK.Tag.ToString().Trim();
            }
            // tables holds the consumption rows of every check-in collected above, so the totals
            // below cover the whole group.
            tables = SqlHelper.ExecuteTables(strCom);
            for (int i = 0; i < list.Count; i++)
            {
                InPutID = list[i].ToString().Split(',')[0];
                tableID = list[i].ToString().Split(',')[1];
                param = new GPParameter[33];
                param[0] = new GPParameter("InputID", InPutID);
                // Only the list entry whose InputID equals strID fills param, and the loop stops
                // after it. In group mode strID holds the GroupID, so this needs an InputID equal
                // to it.
                if (InPutID == strID)
                {
                    decimal SaleQT = 0;
                    decimal PriceT = 0;
                    for (int j = 0; j < tables.Rows.Count; j++)
                    {
                        // PriceT sums CPrice × Counts over all rows and becomes SumCost. SaleQT
                        // sums SPrice × Counts only for rows with BuyFlag "3".
                        PriceT += Convert.ToDecimal(tables.Rows[j]["CPrice"]) * Convert.ToDecimal(tables.Rows[j]["Counts"]);
                        if (tables.Rows[j]["BuyFlag"].ToString() == "3")
                        {
                            SaleQT += Convert.ToDecimal(tables.Rows[j]["SPrice"]) * Convert.ToDecimal(tables.Rows[j]["Counts"]);
                        }
                    }
                    param[1] = new GPParameter("@ConsumPrice", txtPrice.Text);
                    param[2] = new GPParameter("@BaseConsume", txtMin.Text);
                    param[3] = new GPParameter("@Service", list[i].ToString().Split(',')[3]);
                    // The amount due is the larger of the original price and the minimum charge,
                    // plus service. For example, 80 below a minimum of 100 with 10 service gives
                    // 110.
                    if (Convert.ToDecimal(txtPriceY.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPriceY.Text) + Convert.ToDecimal(txtService.Text));
                    }
                    else
                    {
                        param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                    }
                    // Defaults are set first, and the later assignments to the same slots replace
                    // them.
                    param[5] = new GPParameter("@CardDisCount", "0");
                    param[6] = new GPParameter("@DisCountType", "");
                    param[7] = new GPParameter("@DisCountCard", "");
                    param[8] = new GPParameter("@PointCard", "");
                    param[9] = new GPParameter("@PointNum", "0");
                    param[13] = new GPParameter("@MenberID", "");
                    // SaleQT is moved out of the card discount and into the free discount at
                    // param[10]. For example, Sale 30 and SaleQT 10 give CardDisCount 20, and Sy 5
                    // gives SuiyiDisCount 15.
                    param[5] = new GPParameter("@CardDisCount", (Convert.ToDecimal(txtSale.Text) - SaleQT));
                    if (Convert.ToDecimal(txtSale.Text) > 0)
                    {
                        if (cmbDisCount.Tag.ToString().Trim() == "0")
                        {
                            param[6] = new GPParameter("@DisCountType", "");
                        }
                        else
                        {
                            param[6] = new GPParameter("@DisCountType", cmbDisCount.Tag.ToString());
                        }
                        if (btnFind.Tag.ToString().Trim() == "")
                        {
                            param[7] = new GPParameter("@DisCountCard", "");
                        }
                        else
                        {
                            // The discount card number is recorded only when btnFind.Tag holds a
                            // card and txtDisCount.Tag is neither empty nor "0". In that case the
                            // member ID comes from txtName.Tag.
                            if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                            {
                                param[7] = new GPParameter("@DisCountCard", "");
                            }
                            else
                            {
                                param[7] = new GPParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                param[13] = new GPParameter("@MenberID", txtName.Tag);
                            }
                            // Points are earned on the price minus coupon and free discount, times
                            // the rate in txtPoint.Tag. For example, (200 − 20 − 0) × 1 gives 180.
                            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                            {
                                param[8] = new GPParameter("@PointCard", "");
                                param[9] = new GPParameter("@PointNum", "0");
                            }
                            else
                            {
                                param[13] = new GPParameter("@MenberID", txtName.Tag);
                                MemberId = txtName.Tag.ToString();
                                param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                param[9] = new GPParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                            }
                        }
                    }
                    else
                    {
                        param[6] = new GPParameter("@DisCountType", "");
                        param[7] = new GPParameter("@DisCountCard", "");
                        if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                        {
                            param[8] = new GPParameter("@PointCard", "");
                            param[9] = new GPParameter("@PointNum", "0");
                        }
                        else
                        {
                            param[13] = new GPParameter("@MenberID", txtName.Tag);
                            MemberId = txtName.Tag.ToString();
                            param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                            param[9] = new GPParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                        }
                    }
                    param[10] = new GPParameter("@SuiyiDisCount", "0");
                    param[11] = new GPParameter("@DJDisCount", "0");
                    param[12] = new GPParameter("@ReceivedCard", "0");
                    param[14] = new GPParameter("@CardID", "");
                    param[10] = new GPParameter("@SuiyiDisCount", (Convert.ToDecimal(txtSy.Text) + SaleQT));
                    param[11] = new GPParameter("@DJDisCount", "0");
                    param[15] = new GPParameter("@ReceivedTicket", "0");
                    // A non-zero card amount records the card's member and card IDs. The amount
                    // counts as stored-value payment when rdoCC is checked, or as point payment
                    // when rdoJF is checked.
                    if (Convert.ToDecimal(txtCard.Text) != 0)
                    {
                        param[13] = new GPParameter("@MenberID", txtCard.Tag);
                        param[14] = new GPParameter("@CardID", chkCard.Tag);
                        if (rdoCC.Checked)
                        {
                            param[12] = new GPParameter("@ReceivedCard", txtCard.Text);
                        }
                        else if (rdoJF.Checked)
                        {
                            param[15] = new GPParameter("@ReceivedTicket", txtCard.Text);
                        }
                    }
                    param[16] = new GPParameter("@ReceivedIC", "0");
                    param[17] = new GPParameter("@ICCardNO", "");
                    param[18] = new GPParameter("@ReceivedCredit", txtGua.Text);
                    param[19] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());

                    // When the coupon checkbox is on, the coupon amount is recorded as the IC
                    // payment and payTxt as its number.
                    if (chkCoupon.Checked)
                    {
                        param[16] = new GPParameter("@ReceivedIC", txtCoupon.Text.Trim());
                        param[17] = new GPParameter("@ICCardNO", payTxt);
                    }
                    param[20] = new GPParameter("@IsSettle", "1");
                    param[21] = new GPParameter("@SettleType", "0");
                    // Cash received is the deposit plus the tendered amount minus change, and it
                    // is raised to 0 if negative. For example, 50 + (100 − 20) gives 130.
                    param[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text)));
                    if (Convert.ToDecimal(param[22].getVal()) < 0)
                    {
                        param[22].setVal("0");
                    }
                    param[23] = new GPParameter("@SumCost", PriceT);
                    param[24] = new GPParameter("@MPrice", "0");
                    param[25] = new GPParameter("@Memos", txtMemo.Text);
                    // Slots 27 to 32 of param stay null for printing.
                    param[26] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
                }
            }
            // A receipt is printed only if the consumption grid has rows, and the grid's own
            // DataSource is passed as the item list.
            if (gvConsum.Rows.Count > 0)
                PrintCheckOutTagS("2", list, txtGuestCount.Text, param, (DataTable)gvConsum.DataSource, "0.0", "", "");
        }

        /// <summary>
        /// 工作站退出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        //将文本写成SQL字符串常量
        private static string SqlQuoted(string value)
        {
            // Wraps the text in single quotes and doubles any quote inside it, so a'b becomes
            // 'a''b'. A null value becomes ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }
    }

}
