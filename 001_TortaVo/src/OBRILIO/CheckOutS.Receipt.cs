/*
 * Handles checkout steps for a table and exposes them through the buttons on a checkout form.
 * ZanshiJiezhang moves an open check-in into a newly numbered record, carrying over its settlement
 * values. It moves the check-in's consumption rows into the end-consumption table, clears the old
 * record and resets the table. The round-off, free and back buttons check their memo fields and
 * then hand a settle-type code and an amount to GetCheckOut. PrintTag builds one summary string
 * per table and a settlement parameter array, then passes both to PrintCheckOutTagS. The closing
 * handlers stop the listener and can show the change amount on the customer display.
 */
using System;
using System.Collections;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using TortaVo.Common;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutS : BaseForm
    {
        /// <summary>
        /// Numbers the new record by day: it takes today's highest InputID, whose first 8
        /// characters are inTime as yyyyMMdd, and adds one to the 4 digits after them. If that
        /// maximum ends in 0041, the new ID is the same prefix plus 0042. paramO must hold the old
        /// InputID at index 0 and settlement values at indexes 1 to 32. Index 26 is not read,
        /// because EndTime comes from inTime. The inserts, update and delete all run on dbTrans, so
        /// the caller decides commit or rollback.
        /// </summary>
        private void ZanshiJiezhang(DateTime inTime, GPParameter[] paramO, string type, GPTransaction dbTrans)
        {
            string oldInputId = paramO[0].getVal().ToString();
            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
            string newInputId = SqlHelper.ExecuteScalar(strCom).ToString();
            GPParameter[] param = new GPParameter[48];
            // An empty maximum means the day has no IDs yet, so the sequence starts at 0001.
            if (newInputId == "")
            {
                param[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + "0001");
            }
            else
            {
                param[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + (Convert.ToInt32(newInputId.Substring(8, 4)) + 1).ToString("0000"));
            }
            // newInputId is reused as the key for every copied consumption row below.
            newInputId = param[0].getVal().ToString();

            DataTable checkIn = SqlHelper.ExecuteTables("select * from tbcheckIn where inputID = '" + QuoteLiteral(oldInputId) + "'");
            // The old InputID must exist. With no row, Rows[0] throws and nothing is written.
            DataRow row = checkIn.Rows[0];
            // Identity, start and rate fields come from the stored row, while amounts and
            // end-of-visit fields come from paramO, so the new record combines both.
            param[1] = new GPParameter("@CheckInFlag", row["CheckInFlag"].ToString());
            param[2] = new GPParameter("@TableID", row["TableID"].ToString());
            param[3] = new GPParameter("@GuestCount", row["GuestCount"].ToString());
            param[4] = new GPParameter("@GuestName", row["GuestName"].ToString());
            // Reformatting through Convert.ToDateTime gives StrTime the same text layout as
            // EndTime.
            param[5] = new GPParameter("@StrTime", Convert.ToDateTime(row["StrTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
            param[6] = new GPParameter("@StrWorkTime", row["StrWorkTime"].ToString());
            param[7] = new GPParameter("@StrUserID", row["StrUserID"].ToString());
            param[8] = new GPParameter("@StrPlaceID", row["StrPlaceID"].ToString());
            param[9] = new GPParameter("@StrCounterID", row["StrCounterID"].ToString());
            param[10] = new GPParameter("@StrOrderID", row["StrOrderID"].ToString());
            param[11] = new GPParameter("@GroupID", row["GroupID"].ToString());
            param[12] = new GPParameter("@ConsumPrice", paramO[1].getVal().ToString());
            param[13] = new GPParameter("@BaseConsume", paramO[2].getVal().ToString());
            param[14] = new GPParameter("@Service", paramO[3].getVal().ToString());
            param[15] = new GPParameter("@Rate", row["Rate"].ToString());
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
            param[37] = new GPParameter("@Memos", paramO[25].getVal().ToString());
            param[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
            param[39] = new GPParameter("@EndWorkTime", paramO[27].getVal().ToString());
            param[40] = new GPParameter("@EndUserID", paramO[28].getVal().ToString());
            param[41] = new GPParameter("@EndPlaceID", paramO[29].getVal().ToString());
            param[42] = new GPParameter("@EndCounterID", paramO[30].getVal().ToString());
            param[43] = new GPParameter("@EndOrderID", paramO[31].getVal().ToString());
            param[44] = new GPParameter("@Invoice", paramO[32].getVal().ToString());
            // The deposit moves to the new record here. The update below then sets it to zero on
            // the old one, so the deposit stays on only one of the two records.
            param[45] = new GPParameter("@Deposit", row["Deposit"].ToString());
            param[46] = new GPParameter("@FanDate", "1900-01-01");
            // InputIDP stores the old ID on the new record, which links the two.
            param[47] = new GPParameter("@InputIDP", oldInputId);
            SqlHelper.ExecuteNonQuery(dbTrans, GetInserTBCheckInQuery(), param);

            // This runs after the row was read at the top, so the values already copied are not
            // affected.
            SqlHelper.ExecuteNonQuery(dbTrans, "update TBCheckIn SET Deposit=0,UpState=0 where  inputID = @InputID",
                new GPParameter[] { new GPParameter("@InputID", oldInputId) });

            // Loaded into memory before the delete below, so the loop copies every row that
            // existed at this point.
            DataTable consum = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList WHERE InputID='" + QuoteLiteral(oldInputId) + "'");
            for (int i = 0; i < consum.Rows.Count; i++)
            {
                DataRow item = consum.Rows[i];
                param = new GPParameter[23];
                param[0] = new GPParameter("@InputID", newInputId);
                param[1] = new GPParameter("@OrderNo", item["OrderNo"].ToString());
                param[2] = new GPParameter("@MenuID", item["MenuID"].ToString());
                param[3] = new GPParameter("@SPrice", item["SPrice"].ToString());
                // ZPrice takes the same SPrice value as the line above.
                param[4] = new GPParameter("@ZPrice", item["SPrice"].ToString());
                param[5] = new GPParameter("@CPrice", item["CPrice"].ToString());
                param[6] = new GPParameter("@MPrice", item["MPrice"].ToString());
                param[7] = new GPParameter("@Rate", item["Rate"].ToString());
                param[8] = new GPParameter("@BuyTime", Convert.ToDateTime(item["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                param[9] = new GPParameter("@BuyFlag", item["BuyFlag"].ToString());
                param[10] = new GPParameter("@TargetID", item["TargetID"].ToString());
                param[11] = new GPParameter("@BuyType", item["BuyType"].ToString());
                param[12] = new GPParameter("@Counts", item["Counts"].ToString());
                param[13] = new GPParameter("@CountFlag", item["CountFlag"].ToString());
                param[14] = new GPParameter("@InUser", item["InUser"].ToString());
                param[15] = new GPParameter("@TerminalID", item["TerminalID"].ToString());
                param[16] = new GPParameter("@Memos", item["Memos"].ToString());
                param[17] = new GPParameter("@PlaceID", item["PlaceID"].ToString());
                param[18] = new GPParameter("@MenuType", item["MenuType"].ToString());
                param[19] = new GPParameter("@UnitID", item["UnitID"].ToString());
                param[20] = new GPParameter("@ClassID", item["ClassID"].ToString());
                // Every copied row gets the settle type passed in by the caller, not the row's own
                // value.
                param[21] = new GPParameter("@SettleType", type);
                param[22] = new GPParameter("@MenuName", item["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBEndConsumList(), param);
            }

            // The delete comes after the copy loop, so the old check-in keeps no consumption rows
            // once the new ones exist.
            SqlHelper.ExecuteNonQuery(dbTrans, "DELETE FROM TBConsumList WHERE InputID=@InputID",
                new GPParameter[] { new GPParameter("@InputID", oldInputId) });

            // The table gets state 5 with zero amount and deposit, keyed by the TableID of the old
            // check-in.
            param = new GPParameter[4];
            param[0] = new GPParameter("@TableID", row["TableID"].ToString());
            param[1] = new GPParameter("@TableState", 5);
            param[2] = new GPParameter("@Amount", "0");
            param[3] = new GPParameter("@Deposit", "0");
            strCom = "UPDATE TBTableList SET TableState=@TableState,Amount=@Amount,Deposit=@Deposit WHERE TableID=@TableID";
            SqlHelper.ExecuteNonQuery(dbTrans, strCom, param);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, so a'b becomes
        /// a''b. Null gives an empty string.
        /// </summary>
        private static string QuoteLiteral(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Opens the round-off panel. The amount due is the original price minus card, coupon,
        /// credit and arbitrary discount. For example 100 − 20 − 10 − 0 − 5 gives 65.0. Text that
        /// is not a number raises an exception, which is shown in a message box.
        /// </summary>
        private void btnPrice_Click(object sender, EventArgs e)
        {
            try
            {
                txtYSDJ.Text = (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCard.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtGua.Text) - Convert.ToDecimal(txtSy.Text)).ToString("0.0");
                // The round-off amount starts at 0.0, and a default memo is filled in, so OK works
                // without typing.
                txtJEDJ.Text = "0.0";
                txtMemoDJ.Text = "结账抹零";
                pnlDJ.Visible = true;
                txtJEDJ.Focus();
                // Selecting the whole text means the first key typed replaces the 0.0.
                txtJEDJ.Select(0, txtJEDJ.Text.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Enter moves from the amount box to the memo box. The next handler moves on to the OK
        /// button, so the panel can be finished from the keyboard.
        /// </summary>
        private void txtJEDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                txtMemoDJ.Focus();
            }
        }

        private void txtMemoDJ_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnOKDJ.Select();
            }
        }

        /// <summary>
        /// Both fields must be non-blank before checkout. The amount passed on is due minus
        /// round-off: 65.0 due and 5.0 entered sends 60.0 with code "1".
        /// </summary>
        private void btnOKDJ_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtJEDJ.Text.Trim() == "")
                {
                    ShowMsg("请正确输入抹零结账金额！");
                    txtJEDJ.Focus();
                    return;
                }
                if (txtMemoDJ.Text.Trim() == "")
                {
                    ShowMsg("请输入抹零结账的备注信息！");
                    txtMemoDJ.Focus();
                    return;
                }
                GetCheckOut("1", Convert.ToDecimal(txtYSDJ.Text) - Convert.ToDecimal(txtJEDJ.Text));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Requires the shared memo, then checks out with code "2" and a zero amount.
        /// </summary>
        private void btnMian_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtMemo.Text.Trim() == "")
                {
                    ShowMsg("请输入免单结账的备注信息！");
                    txtMemo.Focus();
                    return;
                }
                GetCheckOut("2", 0m);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same memo check and message as the free button, but uses code "3".
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtMemo.Text.Trim() == "")
                {
                    ShowMsg("请输入免单结账的备注信息！");
                    txtMemo.Focus();
                    return;
                }
                GetCheckOut("3", 0m);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the data for the settlement slip. Each table becomes one string
        /// "InputID,TableID,UserID,service,tableName", and only fields 0 and 3 are read back later.
        /// The settlement array is filled only for the entry whose InputID equals mainId. If none
        /// matches, param is the empty array made on the last pass, or the initial one if there are
        /// no tables.
        /// </summary>
        private void PrintTag()
        {
            DateTime serverTime = gf.GetServerTime();
            ArrayList tableList = new ArrayList();
            string mainId = "";
            GPParameter[] param = new GPParameter[33];

            // An empty btnOK.Tag means a single table, keyed by id_ and the InputID box. Otherwise
            // the tag is a GroupID and every check-in in that group is gathered.
            if (btnOK.Tag.ToString().Trim() == "")
            {
                strCom = "SELECT UserID FROM TBTableList WHERE TableID='" + QuoteLiteral(id_) + "'";
                object userId = SqlHelper.ExecuteScalar(strCom);
                // A missing user on the table is written as "0" so the string keeps five fields.
                if (userId is DBNull || userId == null)
                {
                    tableList.Add(txtInputID.Text.Trim() + "," + id_ + ",0," + txtService.Text + "," + txtTable.Text);
                }
                else
                {
                    tableList.Add(txtInputID.Text.Trim() + "," + id_ + "," + userId.ToString() + "," + txtService.Text + "," + txtTable.Text);
                }
                strCom = "SELECT * FROM TBConsumList WHERE InputID='" + QuoteLiteral(txtInputID.Text.Trim()) + "'";
                mainId = txtInputID.Text.Trim();
            }
            else
            {
                // Subqueries on the table list and table type fetch each check-in's name, minimum
                // spend, service rate, user and running amount in one round trip.
                strCom = "SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID='" + QuoteLiteral(btnOK.Tag.ToString().Trim()) + "'";
                DataTable tables = SqlHelper.ExecuteTables(strCom);
                strCom = "SELECT * FROM TBConsumList WHERE ";
                for (int t = 0; t < tables.Rows.Count; t++)
                {
                    DataRow row = tables.Rows[t];
                    string service;
                    // Service is charged on the larger of the running amount and the minimum
                    // spend. An amount of 300 with a minimum of 200 and a rate of 0.1 gives 30.0.
                    if (Convert.ToDecimal(row["Amount"].ToString()) > Convert.ToDecimal(row["BaseConsume"].ToString()))
                    {
                        service = (Convert.ToDecimal(row["Amount"].ToString()) * Convert.ToDecimal(row["Service"].ToString())).ToString("0.0");
                    }
                    else
                    {
                        service = (Convert.ToDecimal(row["BaseConsume"].ToString()) * Convert.ToDecimal(row["Service"].ToString())).ToString("0.0");
                    }
                    if (row["UserID"].ToString().Trim() == "")
                    {
                        tableList.Add(row["InputID"].ToString() + "," + row["TableID"].ToString() + ",0," + service + "," + row["TableName"].ToString());
                    }
                    else
                    {
                        tableList.Add(row["InputID"].ToString() + "," + row["TableID"].ToString() + "," + row["UserID"].ToString() + "," + service + "," + row["TableName"].ToString());
                    }
                    // Each check-in adds an OR term, so all the group's consumption rows come back
                    // in one query.
                    strCom = strCom + " InputID='" + QuoteLiteral(row["InputID"].ToString()) + "' OR ";
                }
                // Drops the final "OR " so the WHERE clause ends on the last condition.
                strCom = strCom.Substring(0, strCom.Length - 3);
                mainId = btnOK.Tag.ToString().Trim();
            }

            DataTable consum = SqlHelper.ExecuteTables(strCom);
            for (int t = 0; t < tableList.Count; t++)
            {
                string[] fields = tableList[t].ToString().Split(',');
                string inputId = fields[0];
                // A fresh array each pass, so values filled for one entry never leak into another.
                param = new GPParameter[33];
                param[0] = new GPParameter("InputID", inputId);
                if (inputId == mainId)
                {
                    decimal freeAmount = 0m;
                    decimal costSum = 0m;
                    // costSum adds CPrice×Counts over every loaded row, across the whole group
                    // when grouped. freeAmount adds SPrice×Counts for rows with BuyFlag "3".
                    for (int j = 0; j < consum.Rows.Count; j++)
                    {
                        costSum += Convert.ToDecimal(consum.Rows[j]["CPrice"]) * Convert.ToDecimal(consum.Rows[j]["Counts"]);
                        if (consum.Rows[j]["BuyFlag"].ToString() == "3")
                        {
                            freeAmount += Convert.ToDecimal(consum.Rows[j]["SPrice"]) * Convert.ToDecimal(consum.Rows[j]["Counts"]);
                        }
                    }
                    param[1] = new GPParameter("@ConsumPrice", txtPrice.Text);
                    param[2] = new GPParameter("@BaseConsume", txtMin.Text);
                    param[3] = new GPParameter("@Service", fields[3]);
                    // The amount due is the larger of original price and minimum, plus service: a
                    // price of 150, a minimum of 200 and service of 20 give 220.
                    if (Convert.ToDecimal(txtPriceY.Text) > Convert.ToDecimal(txtMin.Text))
                    {
                        param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPriceY.Text) + Convert.ToDecimal(txtService.Text));
                    }
                    else
                    {
                        param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                    }
                    // Blank discount, point and member defaults are set first. The branches below
                    // overwrite only what applies.
                    param[6] = new GPParameter("@DisCountType", "");
                    param[7] = new GPParameter("@DisCountCard", "");
                    param[8] = new GPParameter("@PointCard", "");
                    param[9] = new GPParameter("@PointNum", "0");
                    param[13] = new GPParameter("@MenberID", "");
                    // The free-item value is taken out of the card discount here and added to the
                    // arbitrary discount further down, so their sum still equals sale plus
                    // arbitrary. A sale of 50 with 20 free gives 30 here, and an arbitrary
                    // discount of 5 becomes 25.
                    param[5] = new GPParameter("@CardDisCount", Convert.ToDecimal(txtSale.Text) - freeAmount);
                    // When a sale discount exists, the discount card and points are recorded only
                    // if a member was found through btnFind. With no sale discount, points are
                    // recorded whenever a point rate is present.
                    if (Convert.ToDecimal(txtSale.Text) > 0m)
                    {
                        // A selected value of "0" is stored as an empty discount type.
                        if (cmbDisCount.SelectedValue.ToString().Trim() == "0")
                        {
                            param[6] = new GPParameter("@DisCountType", "");
                        }
                        else
                        {
                            param[6] = new GPParameter("@DisCountType", cmbDisCount.SelectedValue.ToString());
                        }
                        if (btnFind.Tag.ToString().Trim() == "")
                        {
                            param[7] = new GPParameter("@DisCountCard", "");
                        }
                        else
                        {
                            if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                            {
                                param[7] = new GPParameter("@DisCountCard", "");
                            }
                            else
                            {
                                param[7] = new GPParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                param[13] = new GPParameter("@MenberID", txtName.Tag);
                            }
                            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                            {
                                param[8] = new GPParameter("@PointCard", "");
                                param[9] = new GPParameter("@PointNum", "0");
                            }
                            else
                            {
                                param[13] = new GPParameter("@MenberID", txtName.Tag);
                                param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                // Points are price minus coupon and arbitrary discount, times the
                                // rate in txtPoint.Tag: (200 − 20 − 10) × 0.01 gives 1.70.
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
                            param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                            param[9] = new GPParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                        }
                    }
                    param[12] = new GPParameter("@ReceivedCard", "0");
                    param[14] = new GPParameter("@CardID", "");
                    param[10] = new GPParameter("@SuiyiDisCount", Convert.ToDecimal(txtSy.Text) + freeAmount);
                    param[11] = new GPParameter("@DJDisCount", "0");
                    param[15] = new GPParameter("@ReceivedTicket", "0");
                    // A card payment replaces any member ID set above, because it is assigned
                    // later. rdoCC records it as card money and rdoJF as ticket money.
                    if (Convert.ToDecimal(txtCard.Text) != 0m)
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
                    // When the coupon box is checked, its amount goes in as ReceivedIC, with the
                    // payment method's text as the card number.
                    if (chkCoupon.Checked)
                    {
                        param[16] = new GPParameter("@ReceivedIC", txtCoupon.Text.Trim());
                        param[17] = new GPParameter("@ICCardNO", cmbZhifu.Text);
                    }
                    param[20] = new GPParameter("@IsSettle", "1");
                    param[21] = new GPParameter("@SettleType", "0");
                    // Cash is the deposit plus the amount tendered minus the change, floored at
                    // zero. A deposit of 100, tendered 50 and change 200 gives −50, which is
                    // stored as 0.
                    param[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text)));
                    if (Convert.ToDecimal(param[22].getVal()) < 0m)
                    {
                        param[22].setVal("0");
                    }
                    param[23] = new GPParameter("@SumCost", costSum);
                    param[24] = new GPParameter("@MPrice", "0");
                    param[25] = new GPParameter("@Memos", txtMemo.Text);
                    param[26] = new GPParameter("@EndTime", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    // Stops after the main entry, since only that entry's settlement is needed for
                    // the slip.
                    break;
                }
            }
            // Prints only when the consumption grid has rows. Its DataSource must be a DataTable,
            // or the cast throws.
            if (gvConsum.Rows.Count > 0)
            {
                PrintCheckOutTagS("2", tableList, txtGuestCount.Text, param, (DataTable)gvConsum.DataSource, "0.0", "", "");
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintTag();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// listener.Stop is called here and also in FormClosing, so a normal close calls it twice.
        /// When KEXIAN is not "0", the customer display switches to change mode and shows
        /// txtPriceL.
        /// </summary>
        private void CheckOutS_FormClosed(object sender, FormClosedEventArgs e)
        {
            listener.Stop();
            if (ParamInfo.KEXIAN != "0")
            {
                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData(txtPriceL.Text);
            }
        }

        private void CheckOutS_FormClosing(object sender, FormClosingEventArgs e)
        {
            listener.Stop();
        }

        /// <summary>
        /// Disposes the designer's components container when disposing, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
