/*
 * Settles a checkout for one bill or for a group of bills. It first validates the form and
 * collects each table's bill, waiter and service charge. Then, inside one transaction, it copies
 * consumption rows to TBEndConsumList, updates every TBCheckIn row with totals, discounts,
 * payments and shift data, resets the tables, and writes credit and waiter-bonus rows. The bill
 * whose InputID equals oderid carries all the amounts, and the other bills get zero amounts apart
 * from their service charge. When a member card or points are involved, the adjusted balances go
 * to a member server, and the transaction commits only on an "OK" reply. After commit it prints a
 * receipt, may post the dzkq value, may send a raw string to the default printer, and closes the
 * form.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Drawing.Printing;
using System.Net.Sockets;
using System.Collections.Specialized;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutS : BaseForm
    {
        #region 提交结算
        /// <summary>
        /// 提交结算
        /// </summary>
        /// <param name="type">结算方式 0-现金结算,1-签单结算,2-微信结算,3-支付宝结算,4-历史结账(暂时没用), 5-会员结账,6-微信刷卡，7-微信扫码</param>
        /// <param name="moling">抹零</param>
        private void GetCheckOut(string type, decimal moling)
        {
            // Convert.ToDecimal needs txtCard to hold a number, so a blank or non-numeric entry
            // throws here. A non-zero card amount also requires ParamInfo.PING_YN to be "1";
            // otherwise the method shows the message and returns before any database work.
            if (Convert.ToDecimal(this.txtCard.Text) != 0)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            // The empty branch covers the no-points case: a null, blank or "0" tag on txtPoint.
            // Any other tag is a points rate and needs the same PING_YN check as card payment.
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
            { }
            else
            {
                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            string lsSql = "";
            string lsCom;
            GPParameter[] arrParameter;
            DataTable lDtab;
            // Each entry is a comma-joined string "InputID,TableID,UserID,service,table name",
            // with UserID "0" when no waiter is set. The settlement loop splits it again by
            // position, so the field order must not change.
            ArrayList larlTables = new ArrayList();
            string id = "";
            string tableid = "";
            string lsUser = "";
            // oderid holds the single bill's InputID, or the GroupID from btnOK.Tag in group mode.
            // The settlement loop compares each entry's InputID with it to pick the bill that
            // carries the amounts.
            string oderid = "";
            string lsOrderID = "";
            // lsReturns stays empty unless a member lookup below succeeds. The server upload and
            // the card write later read its elements 0 and 7.
            string[] lsReturns = new string[0];
            decimal ldcPoint = 0;

            // lsAggreement collects the '≡'-separated member record sent to the server, and
            // ldcAggreement is the points figure placed inside it.
            string lsAggreement = "";
            decimal ldcAggreement = 0;
            // lsRanks is filled only by the txtName lookup, from element 18 of its reply, and
            // stays empty otherwise.
            string lsRanks = "";
            // The 33 slots match indices 0 to 32 used by the TBCheckIn update. Each
            // settlement-loop pass allocates a fresh array, and lPrintParameters keeps the main
            // bill's array for the receipt.
            GPParameter[] pasParameters = new GPParameter[33];
            GPParameter[] lPrintParameters = new GPParameter[33];
            try
            {
                // dt1 is read once, so EndTime, CheckInTime, the credit OrderID prefix, the work
                // date and the shift choice all use the same instant.
                DateTime dt1 = gf.GetServerTime();
                // A blank txtPriceF becomes "0" so that the cash total for type "0" can convert it
                // without throwing.
                if (this.txtPriceF.Text.Trim() == "")
                {
                    this.txtPriceF.Text = "0";
                }
                // A positive txtSy amount is accepted only together with a memo. A blank txtSy
                // skips the check, and a non-numeric one throws.
                if (this.txtSy.Text.Trim() != "")
                {
                    if (Convert.ToDecimal(this.txtSy.Text) > 0)
                    {
                        if (this.txtMemo.Text.Trim() == "")
                        {
                            this.ShowMsg("请输入进行任意打折的备注信息！");
                            return;
                        }
                    }
                }

                // lsLastsql deletes earlier TBEndConsumList rows and lsSql deletes the live
                // TBConsumList rows. Both use the same InputID condition as the SELECT built in
                // strCom.
                string lsLastsql = "";
                string lsType = "";
                // An empty btnOK.Tag means one bill, identified by txtInputID and id_. Any other
                // value is a GroupID whose TBCheckIn rows are settled together. btnOK.Tag must not
                // be null here.
                if (btnOK.Tag.ToString().Trim() == "")
                {
                    this.strCom = "SELECT UserID FROM TBTableList WHERE TableID='" + EscapeSqlLiteral(Convert.ToString(this.id_)) + "'";
                    object lObject = SqlHelper.ExecuteScalar(this.strCom);
                    // A missing or NULL UserID is stored as "0", which the waiter-bonus step reads
                    // as "no waiter".
                    if (lObject is DBNull || lObject == null)
                    {
                        // In single mode the service charge and the table name come straight from
                        // txtService and txtTable on the form.
                        larlTables.Add(txtInputID.Text.Trim() + "," + this.id_ + ",0," + this.txtService.Text + "," + this.txtTable.Text);
                    }
                    else
                    {
                        larlTables.Add(txtInputID.Text.Trim() + "," + this.id_ + "," + lObject.ToString() + "," + this.txtService.Text + "," + this.txtTable.Text);
                    }

                    // strCom is a form-level field, reused here as the query for the consumption
                    // rows that are read into oIn after both branches.
                    this.strCom = "SELECT * FROM TBConsumList WHERE InputID='" + EscapeSqlLiteral(this.txtInputID.Text.Trim()) + "'";
                    lsSql = "DELETE FROM TBConsumList WHERE InputID='" + EscapeSqlLiteral(this.txtInputID.Text.Trim()) + "'";
                    lsLastsql = "DELETE FROM TBEndConsumList WHERE InputID='" + EscapeSqlLiteral(this.txtInputID.Text.Trim()) + "'";
                    oderid = txtInputID.Text.Trim();
                }
                else
                {
                    // Returns one row per check-in of the group. Correlated subqueries on
                    // TBTableList and TBTableType supply the table name, base consumption, service
                    // rate, waiter and current amount.
                    this.strCom = "SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID='" + EscapeSqlLiteral(this.btnOK.Tag.ToString().Trim()) + "'";
                    DataTable ldtbCheckIn = SqlHelper.ExecuteTables(this.strCom);
                    this.strCom = "SELECT * FROM TBConsumList WHERE ";
                    lsSql = "DELETE FROM TBConsumList WHERE ";
                    lsLastsql = "DELETE FROM TBEndConsumList WHERE ";
                    string ldc;
                    for (int i = 0; i < ldtbCheckIn.Rows.Count; i++)
                    {
                        // The service charge is the larger of Amount and BaseConsume, times the
                        // service rate, to one decimal. Amount 300, BaseConsume 200 and rate 0.1
                        // give "30.0"; Amount 150 with the same base gives 200 × 0.1 = "20.0".
                        // Equal values take the BaseConsume branch, with the same result.
                        if (Convert.ToDecimal(ldtbCheckIn.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(ldtbCheckIn.Rows[i]["BaseConsume"].ToString()))
                        {
                            ldc = Convert.ToDecimal(Convert.ToDecimal(ldtbCheckIn.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(ldtbCheckIn.Rows[i]["Service"].ToString())).ToString("0.0");
                        }
                        else
                        {
                            ldc = Convert.ToDecimal(Convert.ToDecimal(ldtbCheckIn.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(ldtbCheckIn.Rows[i]["Service"].ToString())).ToString("0.0");
                        }
                        // A blank UserID is stored as "0", matching the single-bill case.
                        if (ldtbCheckIn.Rows[i]["UserID"].ToString().Trim() == "")
                        {
                            larlTables.Add(ldtbCheckIn.Rows[i]["InputID"].ToString() + "," + ldtbCheckIn.Rows[i]["TableID"].ToString() + ",0," + ldc + "," + ldtbCheckIn.Rows[i]["TableName"].ToString());
                        }
                        else
                        {
                            larlTables.Add(ldtbCheckIn.Rows[i]["InputID"].ToString() + "," + ldtbCheckIn.Rows[i]["TableID"].ToString() + "," + ldtbCheckIn.Rows[i]["UserID"].ToString() + "," + ldc + "," + ldtbCheckIn.Rows[i]["TableName"].ToString());
                        }
                        // Each check-in appends an InputID condition followed by " OR " to all
                        // three statements, so they cover the same set of bills.
                        this.strCom = this.strCom + " InputID='" + EscapeSqlLiteral(ldtbCheckIn.Rows[i]["InputID"].ToString()) + "' OR ";
                        lsSql = lsSql + " InputID='" + EscapeSqlLiteral(ldtbCheckIn.Rows[i]["InputID"].ToString()) + "' OR ";
                        lsLastsql = lsLastsql + " InputID='" + EscapeSqlLiteral(ldtbCheckIn.Rows[i]["InputID"].ToString()) + "' OR ";
                    }
                    // Cutting three characters drops the final "OR " and leaves a trailing space.
                    // For example, "InputID='A' OR  InputID='B' OR " becomes "InputID='A' OR
                    // InputID='B' ". The group must return at least one row for a complete WHERE
                    // clause to remain.
                    this.strCom = this.strCom.Substring(0, this.strCom.Length - 3);
                    lsSql = lsSql.Substring(0, lsSql.Length - 3);
                    lsLastsql = lsLastsql.Substring(0, lsLastsql.Length - 3);
                    // In group mode oderid is the GroupID, so the main-bill branch below runs only
                    // for a check-in whose InputID equals that GroupID.
                    oderid = btnOK.Tag.ToString().Trim();
                }
                // oIn holds the live consumption rows of every bill being settled. lDtab is the
                // grid's table and serves the ZPrice lookup before the settlement loop reassigns
                // it to TBOrderList rows, so the history loop must stay ahead of that
                // reassignment.
                DataTable oIn = SqlHelper.ExecuteTables(this.strCom);
                lDtab = (DataTable)gvConsum.DataSource;
                // Clearing the existing history rows first keeps the inserts below from adding a
                // second copy for these bills. This statement runs on its own, before the
                // transaction is opened.
                SqlHelper.ExecuteNonQuery(lsLastsql);

                decimal ldcCardPrice = 0;
                decimal ldcCompanyPrice = 0;

                // A non-empty txtName.Tag is a member ID. The reply is split on '≌': element 18
                // gives the point class list, and elements 8 and 9 give the two balances that the
                // points and card steps adjust. A reply of "0" ends the method with a message
                // after the loading form is closed. txtName.Tag must not be null.
                if (txtName.Tag.ToString() != "")
                {
                    string lsReturn = gf.getServerMemberInfoByID(txtName.Tag.ToString());
                    if (lsReturn == "0")
                    {
                        this.ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    lsReturns = lsReturn.Split('≌');
                    lsRanks = lsReturns[18];
                    ldcCardPrice = Convert.ToDecimal(lsReturns[8]);
                    ldcCompanyPrice = Convert.ToDecimal(lsReturns[9]);
                }

                // A card-payment member in txtCard.Tag is looked up the same way. Its reply
                // replaces lsReturns and both balances, while lsRanks keeps its value from the
                // txtName lookup.
                if (txtCard.Tag != null && txtCard.Tag.ToString() != "")
                {
                    string lsReturn = gf.getServerMemberInfoByID(txtCard.Tag.ToString());
                    if (lsReturn == "0")
                    {
                        this.ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    lsReturns = lsReturn.Split('≌');
                    ldcCardPrice = Convert.ToDecimal(lsReturns[8]);
                    ldcCompanyPrice = Convert.ToDecimal(lsReturns[9]);

                }
                // Every SqlHelper write in this block takes tr. A rollback therefore undoes the
                // history copy, consumption delete, check-in updates, table resets, credit rows
                // and bonus rows together.
                using (GPConnection cn = new GPConnection())
                {
                    using (GPTransaction tr = new GPTransaction(cn))
                    {
                        // committed tells the catch block whether tr has already been committed.
                        // After that point, errors from printing or the coupon post are only
                        // shown; they are not rolled back or rethrown.
                        bool committed = false;
                        try
                        {
                            // When chkZanshi is checked, the consumption rows are neither copied
                            // to history nor deleted here. The settlement loop hands each bill to
                            // ZanshiJiezhang instead.
                            if (chkZanshi.Checked == false)
                            {
                                #region 增加历史消费
                                for (int c = 0; c < oIn.Rows.Count; c++)
                                {
                                    // The 23 parameters fill the insert text returned by
                                    // GetInsertTBEndConsumList. Only SettleType comes from the
                                    // method's argument; the rest are copied from the oIn row,
                                    // apart from ZPrice.
                                    pasParameters = new GPParameter[23];
                                    pasParameters[0] = new GPParameter("@InputID", oIn.Rows[c]["InputID"].ToString());
                                    pasParameters[1] = new GPParameter("@OrderNo", oIn.Rows[c]["OrderNo"].ToString());
                                    pasParameters[2] = new GPParameter("@MenuID", oIn.Rows[c]["MenuID"].ToString());
                                    pasParameters[3] = new GPParameter("@SPrice", oIn.Rows[c]["SPrice"].ToString());
                                    // The grid row with the same InputID and OrderNo supplies
                                    // ZPrice, and when none matches, SPrice is used. Quotes in the
                                    // filter values are doubled, which DataTable filter syntax
                                    // also reads as a literal quote.
                                    DataRow[] lDataRows = lDtab.Select("InputID='" + EscapeSqlLiteral(oIn.Rows[c]["InputID"].ToString()) + "' AND OrderNo='" + EscapeSqlLiteral(oIn.Rows[c]["OrderNo"].ToString()) + "'");
                                    if (lDataRows.Length > 0)
                                    {
                                        pasParameters[4] = new GPParameter("@ZPrice", lDataRows[0]["ZPrice"].ToString());
                                    }
                                    else
                                    {
                                        pasParameters[4] = new GPParameter("@ZPrice", oIn.Rows[c]["SPrice"].ToString());
                                    }
                                    pasParameters[5] = new GPParameter("@CPrice", oIn.Rows[c]["CPrice"].ToString());
                                    pasParameters[6] = new GPParameter("@MPrice", oIn.Rows[c]["MPrice"].ToString());
                                    pasParameters[7] = new GPParameter("@Rate", oIn.Rows[c]["Rate"].ToString());
                                    // BuyTime is parsed and rewritten in "yyyy-MM-dd HH:mm:ss"
                                    // form. A value that does not parse as a date throws and rolls
                                    // the transaction back.
                                    pasParameters[8] = new GPParameter("@BuyTime", Convert.ToDateTime(oIn.Rows[c]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                                    pasParameters[9] = new GPParameter("@BuyFlag", oIn.Rows[c]["BuyFlag"].ToString());
                                    pasParameters[10] = new GPParameter("@TargetID", oIn.Rows[c]["TargetID"].ToString());
                                    pasParameters[11] = new GPParameter("@BuyType", oIn.Rows[c]["BuyType"].ToString());
                                    pasParameters[12] = new GPParameter("@Counts", oIn.Rows[c]["Counts"].ToString());
                                    pasParameters[13] = new GPParameter("@CountFlag", oIn.Rows[c]["CountFlag"].ToString());
                                    pasParameters[14] = new GPParameter("@InUser", oIn.Rows[c]["InUser"].ToString());
                                    pasParameters[15] = new GPParameter("@TerminalID", oIn.Rows[c]["TerminalID"].ToString());
                                    pasParameters[16] = new GPParameter("@Memos", oIn.Rows[c]["Memos"].ToString());
                                    pasParameters[17] = new GPParameter("@PlaceID", oIn.Rows[c]["PlaceID"].ToString());
                                    pasParameters[18] = new GPParameter("@MenuType", oIn.Rows[c]["MenuType"].ToString());
                                    pasParameters[19] = new GPParameter("@UnitID", oIn.Rows[c]["UnitID"].ToString());
                                    pasParameters[20] = new GPParameter("@ClassID", oIn.Rows[c]["ClassID"].ToString());
                                    pasParameters[21] = new GPParameter("@SettleType", type);
                                    pasParameters[22] = new GPParameter("@MenuName", oIn.Rows[c]["MenuName"].ToString());
                                    SqlHelper.ExecuteNonQuery(tr, GetInsertTBEndConsumList(), pasParameters);
                                }
                                #endregion
                                //删除消费临时表
                                SqlHelper.ExecuteNonQuery(tr, lsSql);
                            }
                            #region 更新客台状态及主客台
                            // Each entry in larlTables gets one pass. The pass updates that bill's
                            // check-in, resets its table and closes its child check-ins, in that
                            // order.
                            for (int i = 0; i < larlTables.Count; i++)
                            {
                                // Fields 0 and 1 of the entry are its InputID and TableID. Fields
                                // 2 and 3, waiter and service charge, are split out again inside
                                // each branch.
                                id = (larlTables[i].ToString().Split(','))[0];   //获得账单号
                                tableid = (larlTables[i].ToString().Split(','))[1]; //获取客台号
                                // A fresh 33-slot array each pass leaves the previous pass's
                                // values unchanged, including those shared with lPrintParameters.
                                pasParameters = new GPParameter[33];
                                pasParameters[0] = new GPParameter("InputID", id);
                                // Only the bill matching oderid carries amounts, discounts,
                                // payments and member data. Every other bill in the group takes
                                // the else branch with zero amounts.
                                if (id == oderid)
                                {
                                    decimal ldcCanyin = 0;
                                    decimal ldcSum = 0;
                                    // ldcSum totals CPrice × Counts over all oIn rows, that is,
                                    // over every bill in the settlement. For example, CPrice 12 ×
                                    // 2 and 30 × 1 give 54. ldcCanyin totals SPrice × Counts over
                                    // only the rows whose BuyFlag is "3".
                                    for (int j = 0; j < oIn.Rows.Count; j++)
                                    {
                                        ldcSum += Convert.ToDecimal(oIn.Rows[j]["CPrice"]) * Convert.ToDecimal(oIn.Rows[j]["Counts"]);
                                        if (oIn.Rows[j]["BuyFlag"].ToString() == "3")
                                        {
                                            ldcCanyin += Convert.ToDecimal(oIn.Rows[j]["SPrice"]) * Convert.ToDecimal(oIn.Rows[j]["Counts"]);
                                        }
                                    }
                                    pasParameters[1] = new GPParameter("@ConsumPrice", txtPrice.Text);
                                    pasParameters[2] = new GPParameter("@BaseConsume", txtMin.Text);
                                    pasParameters[3] = new GPParameter("@Service", larlTables[i].ToString().Split(',')[3]);

                                    // A waiter-bonus row is written only when the service charge
                                    // is positive and a waiter is set (UserID not "0"). The else
                                    // branch for the other bills applies the same rule.
                                    if (Convert.ToDecimal(larlTables[i].ToString().Split(',')[3]) > 0)
                                    {
                                        if (larlTables[i].ToString().Split(',')[2].Trim() != "0")
                                        {
                                            arrParameter = new GPParameter[3];
                                            arrParameter[0] = new GPParameter("@UserID", larlTables[i].ToString().Split(',')[2].Trim());
                                            arrParameter[1] = new GPParameter("@InputID", larlTables[i].ToString().Split(',')[0]);
                                            arrParameter[2] = new GPParameter("@Service", larlTables[i].ToString().Split(',')[3]);
                                            lsCom = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                            SqlHelper.ExecuteNonQuery(tr, lsCom, arrParameter);
                                        }
                                    }
                                    // SumShould is the larger of txtPrice and txtMin, plus
                                    // txtService. Price 180, minimum 200 and service 20 give 220,
                                    // while price 250 gives 270. Equal values take the else branch
                                    // with the same total.
                                    if (Convert.ToDecimal(this.txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(this.txtMin.Text)))
                                    {
                                        pasParameters[4] = new GPParameter("@SumShould", Convert.ToDecimal(this.txtPrice.Text) + Convert.ToDecimal(this.txtService.Text));
                                    }
                                    else
                                    {
                                        pasParameters[4] = new GPParameter("@SumShould", Convert.ToDecimal(this.txtMin.Text) + Convert.ToDecimal(this.txtService.Text));
                                    }
                                    // Slots 5 to 9 and 13 get neutral defaults first, so they are
                                    // filled even when type "2" or "3" skips the block below.
                                    pasParameters[5] = new GPParameter("@CardDisCount", "0");
                                    pasParameters[6] = new GPParameter("@DisCountType", "");
                                    pasParameters[7] = new GPParameter("@DisCountCard", "");
                                    pasParameters[8] = new GPParameter("@PointCard", "");
                                    pasParameters[9] = new GPParameter("@PointNum", "0");
                                    pasParameters[13] = new GPParameter("@MenberID", "");

                                    // Types "2" and "3" skip all discount, points, card, coupon
                                    // and credit handling. The non-short-circuit & gives the same
                                    // result as && here, because both operands are plain
                                    // comparisons.
                                    if (type != "2" & type != "3")
                                    {
                                        // The BuyFlag "3" amount is taken out of the card discount
                                        // and added to SuiyiDisCount further down. Sale 50 and
                                        // ldcCanyin 20 give CardDisCount 30, and with txtSy 10,
                                        // SuiyiDisCount becomes 30.
                                        pasParameters[5] = new GPParameter("@CardDisCount", Convert.ToDecimal(this.txtSale.Text) - ldcCanyin);
                                        if (Convert.ToDecimal(this.txtSale.Text) > 0)
                                        {
                                            // A selected discount value of "0" is stored as an
                                            // empty discount type.
                                            if (this.cmbDisCount.SelectedValue.ToString().Trim() == "0")
                                            {
                                                pasParameters[6] = new GPParameter("@DisCountType", "");
                                            }
                                            else
                                            {
                                                pasParameters[6] = new GPParameter("@DisCountType", this.cmbDisCount.SelectedValue.ToString());
                                            }
                                            // With no card in btnFind.Tag, no discount card is
                                            // stored and no points are computed. With a card, it
                                            // is stored only when txtDisCount.Tag is neither blank
                                            // nor "0", and then the txtName member ID is recorded
                                            // as well.
                                            if (this.btnFind.Tag.ToString().Trim() == "")
                                            {
                                                pasParameters[7] = new GPParameter("@DisCountCard", "");
                                            }
                                            else
                                            {
                                                if (this.txtDisCount.Tag.ToString().Trim() == "" || this.txtDisCount.Tag.ToString().Trim() == "0")
                                                {
                                                    pasParameters[7] = new GPParameter("@DisCountCard", "");
                                                }
                                                else
                                                {
                                                    pasParameters[7] = new GPParameter("@DisCountCard", this.btnFind.Tag.ToString().Trim());
                                                    pasParameters[13] = new GPParameter("@MenberID", txtName.Tag);
                                                }
                                                // Inside a positive sale discount, points are
                                                // reached only when btnFind.Tag holds a card. With
                                                // txtSale at 0 or below, the outer else branch
                                                // computes them the same way.
                                                if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                                {
                                                    pasParameters[8] = new GPParameter("@PointCard", "");
                                                    pasParameters[9] = new GPParameter("@PointNum", "0");
                                                }
                                                else
                                                {
                                                    pasParameters[13] = new GPParameter("@MenberID", txtName.Tag);
                                                    // With no class list from the server, the whole
                                                    // original price earns points. Otherwise only grid
                                                    // rows whose ClassID is a whole '|'-separated entry
                                                    // of lsRanks count.
                                                    if (lsRanks == "")
                                                    {
                                                        // With no class list, the whole txtPriceY amount is
                                                        // the point base.
                                                        ldcPoint = Convert.ToDecimal(txtPriceY.Text);
                                                    }
                                                    else
                                                    {
                                                        for (int my = 0; my < gvConsum.Rows.Count; my++)
                                                        {
                                                            // An entry matches only when a '|' follows it in
                                                            // lsRanks. With lsRanks "A1|B2|", the search text
                                                            // "|A1|B2|" contains "|B2|". With "A1|B2", the text
                                                            // "|A1|B2" does not, so the last class never
                                                            // matches.
                                                            if (("|" + lsRanks).IndexOf("|" + gvConsum.Rows[my].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                            {
                                                                ldcPoint += Convert.ToDecimal(gvConsum.Rows[my].Cells["Price"].Value);
                                                            }
                                                        }
                                                    }
                                                    // Coupon, txtSy and moling come off the base before
                                                    // the txtPoint.Tag rate applies, and a negative
                                                    // result becomes 0. Base 300, coupon 50, txtSy 10,
                                                    // moling 0.5 and rate 0.1 give (300 − 50 − 10 − 0.5)
                                                    // × 0.1 = 23.95.
                                                    ldcPoint = (ldcPoint - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                                    if (ldcPoint < 0)
                                                    {
                                                        ldcPoint = 0;
                                                    }
                                                    // The earned points are added to the element-8
                                                    // balance, and lsUser is set so that the member
                                                    // record below is built and the balance check can
                                                    // run.
                                                    ldcCardPrice = ldcCardPrice + ldcPoint;
                                                    lsUser = this.txtName.Tag.ToString();
                                                    pasParameters[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                                    pasParameters[9] = new GPParameter("@PointNum", ldcPoint);
                                                    ldcAggreement = ldcPoint;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a sale discount, no discount type or card is
                                            // stored, but points are still computed whenever
                                            // txtPoint.Tag holds a rate.
                                            pasParameters[6] = new GPParameter("@DisCountType", "");
                                            pasParameters[7] = new GPParameter("@DisCountCard", "");
                                            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                            {
                                                pasParameters[8] = new GPParameter("@PointCard", "");
                                                pasParameters[9] = new GPParameter("@PointNum", "0");
                                            }
                                            else
                                            {
                                                pasParameters[13] = new GPParameter("@MenberID", txtName.Tag);
                                                // This is the same base, class filter and formula as
                                                // the discounted branch, so a change to one must be
                                                // mirrored in the other.
                                                if (lsRanks == "")
                                                {
                                                    ldcPoint = Convert.ToDecimal(txtPriceY.Text);
                                                }
                                                else
                                                {
                                                    for (int my = 0; my < gvConsum.Rows.Count; my++)
                                                    {
                                                        if (("|" + lsRanks).IndexOf("|" + gvConsum.Rows[my].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                        {
                                                            ldcPoint += Convert.ToDecimal(gvConsum.Rows[my].Cells["Price"].Value);
                                                        }
                                                    }
                                                }
                                                ldcPoint = (ldcPoint - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                                if (ldcPoint < 0)
                                                {
                                                    ldcPoint = 0;
                                                }

                                                ldcCardPrice = ldcCardPrice + ldcPoint;
                                                lsUser = this.txtName.Tag.ToString();
                                                pasParameters[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                                pasParameters[9] = new GPParameter("@PointNum", ldcPoint);
                                                ldcAggreement = ldcPoint;
                                            }
                                        }
                                        // The record has 21 fields, each ending in '≡', at fixed
                                        // positions. They hold the member ID twice (from lsUser
                                        // and txtName.Tag), the shop name, a constant 9, the
                                        // InputID, SumShould from slot 4, the points figure, both
                                        // balances and the operator's ID and name, with "0" or
                                        // empty fillers in between. The card branch below builds
                                        // the same layout.
                                        if (lsUser != "")
                                        {
                                            lsAggreement = lsUser + "≡";
                                            lsAggreement = lsAggreement + this.txtName.Tag.ToString() + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.SHOP_NM + "≡";
                                            lsAggreement = lsAggreement + "9≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + this.txtInputID.Text.Trim() + "≡";
                                            lsAggreement = lsAggreement + pasParameters[4].getVal() + "≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + ldcAggreement.ToString() + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + ldcCompanyPrice.ToString() + "≡";
                                            lsAggreement = lsAggreement + ldcCardPrice.ToString() + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.USER_ID + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.USER_NAME + "≡";
                                        }
                                    }
                                    // These defaults stand for types "2" and "3", which skip the
                                    // block below.
                                    pasParameters[10] = new GPParameter("@SuiyiDisCount", "0");
                                    pasParameters[11] = new GPParameter("@DJDisCount", "0");
                                    pasParameters[12] = new GPParameter("@ReceivedCard", "0");
                                    pasParameters[14] = new GPParameter("@CardID", "");
                                    pasParameters[15] = new GPParameter("@ReceivedTicket", "0");
                                    if (type != "2" & type != "3")
                                    {
                                        // txtSy plus ldcCanyin is recorded as SuiyiDisCount, and
                                        // the moling argument as DJDisCount.
                                        pasParameters[10] = new GPParameter("@SuiyiDisCount", Convert.ToDecimal(this.txtSy.Text) + ldcCanyin);
                                        pasParameters[11] = new GPParameter("@DJDisCount", moling);
                                        // The txtCard amount goes to ReceivedCard when rdoCC is
                                        // checked, to ReceivedTicket when rdoJF is checked, and to
                                        // neither otherwise.
                                        if (this.rdoCC.Checked)
                                        {
                                            pasParameters[12] = new GPParameter("@ReceivedCard", this.txtCard.Text);
                                        }
                                        else if (this.rdoJF.Checked)
                                        {
                                            pasParameters[15] = new GPParameter("@ReceivedTicket", this.txtCard.Text);
                                        }
                                        // A non-zero card amount links the bill to the card member
                                        // and card ID and deducts the amount from one balance. It
                                        // comes from the element-9 balance when rdoCC is checked
                                        // and from the element-8 balance otherwise. A balance of
                                        // 100 and a card amount of 30 leave 70; a negative result
                                        // is caught before commit.
                                        if (Convert.ToDecimal(this.txtCard.Text) != 0)
                                        {
                                            pasParameters[13] = new GPParameter("@MenberID", this.txtCard.Tag);
                                            pasParameters[14] = new GPParameter("@CardID", this.chkCard.Tag);
                                            if (this.rdoCC.Checked)
                                            {
                                                ldcCompanyPrice -= Convert.ToDecimal(this.txtCard.Text);
                                                lsUser = this.txtCard.Tag.ToString();
                                            }
                                            else
                                            {
                                                ldcCardPrice -= Convert.ToDecimal(this.txtCard.Text);
                                                lsUser = this.txtCard.Tag.ToString();
                                            }
                                            // This record replaces any points record built above
                                            // and keeps the same 21-field layout. Field 4 is 3 for
                                            // rdoCC and 5 otherwise. The card amount sits in field
                                            // 9 for rdoCC or field 10 otherwise, with "0" in the
                                            // other field. Earned points still appear through
                                            // ldcAggreement and the adjusted balances.
                                            lsAggreement = this.txtCard.Tag.ToString() + "≡";
                                            lsAggreement = lsAggreement + this.chkCard.Tag.ToString() + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.SHOP_NM + "≡";
                                            if (this.rdoCC.Checked)
                                            {
                                                lsAggreement = lsAggreement + "3≡";
                                            }
                                            else
                                            {
                                                lsAggreement = lsAggreement + "5≡";
                                            }
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + this.txtInputID.Text.Trim() + "≡";
                                            lsAggreement = lsAggreement + pasParameters[4].getVal() + "≡";
                                            if (this.rdoCC.Checked)
                                            {
                                                lsAggreement = lsAggreement + this.txtCard.Text + "≡";
                                                lsAggreement = lsAggreement + "0≡";
                                            }
                                            else
                                            {
                                                lsAggreement = lsAggreement + "0≡";
                                                lsAggreement = lsAggreement + this.txtCard.Text + "≡";
                                            }
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + ldcAggreement.ToString() + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + "0≡";
                                            lsAggreement = lsAggreement + ldcCompanyPrice.ToString() + "≡";
                                            lsAggreement = lsAggreement + ldcCardPrice.ToString() + "≡";
                                            lsAggreement = lsAggreement + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.USER_ID + "≡";
                                            lsAggreement = lsAggreement + ParamInfo.USER_NAME + "≡";
                                        }
                                    }
                                    // ReceivedCredit and CompanyID are filled from txtGua for
                                    // every payment type. The coupon and the credit ledger below
                                    // apply only outside types "2" and "3". txtGua.Tag must not be
                                    // null.
                                    pasParameters[16] = new GPParameter("@ReceivedIC", "0");
                                    pasParameters[17] = new GPParameter("@ICCardNO", "");
                                    pasParameters[18] = new GPParameter("@ReceivedCredit", txtGua.Text);
                                    pasParameters[19] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                    if (type != "2" & type != "3")
                                    {
                                        // A checked chkCoupon stores the txtCoupon amount, with
                                        // cmbZhifu's text as ICCardNO.
                                        if (chkCoupon.Checked)
                                        {
                                            pasParameters[16] = new GPParameter("@ReceivedIC", txtCoupon.Text.Trim());
                                            pasParameters[17] = new GPParameter("@ICCardNO", cmbZhifu.Text);
                                        }
                                        // A company in txtGua.Tag adds a TBCreditList row and
                                        // updates the company's totals within the same
                                        // transaction.
                                        if (this.txtGua.Tag.ToString().Trim() != "")
                                        {
                                            lsCom = "SELECT CreditAmount FROM TBCreditCompany WHERE CompanyID='" + EscapeSqlLiteral(this.txtGua.Tag.ToString().Trim()) + "'";
                                            decimal ldc_value = Convert.ToDecimal(SqlHelper.ExecuteScalar(lsCom));
                                            // Finds this company's highest OrderID that starts
                                            // with the shop ID (compared in upper case) followed
                                            // by dt1's "yyMM". Numbering therefore restarts each
                                            // month.
                                            lsCom = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID='" + EscapeSqlLiteral(this.txtGua.Tag.ToString()) + "' AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + EscapeSqlLiteral(ParamInfo.SHOP_ID.ToUpper()) + "' AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",4)='" + dt1.ToString("yyMM") + "'";
                                            lsOrderID = SqlHelper.ExecuteScalar(lsCom).ToString();
                                            // A new OrderID is the shop ID, then yyMM, then a
                                            // four-digit counter. No match gives counter 0001, and
                                            // a highest ID ending in 0041 gives 0042. The last
                                            // four characters of the existing ID must parse as an
                                            // integer.
                                            if (lsOrderID.Trim() == "")
                                            {
                                                lsOrderID = ParamInfo.SHOP_ID + dt1.ToString("yyMM") + "0001";
                                            }
                                            else
                                            {
                                                lsOrderID = ParamInfo.SHOP_ID + dt1.ToString("yyMM") + Convert.ToInt32(Convert.ToInt32(lsOrderID.Substring(lsOrderID.Length - 4)) + 1).ToString("0000");
                                            }
                                            lsOrderID = lsOrderID.ToUpper();
                                            arrParameter = new GPParameter[11];
                                            arrParameter[0] = new GPParameter("@CompanyID", this.txtGua.Tag.ToString().Trim());
                                            arrParameter[1] = new GPParameter("@OrderID", lsOrderID);
                                            arrParameter[2] = new GPParameter("@InputID", oInputID);
                                            arrParameter[3] = new GPParameter("@Amount", pasParameters[4].getVal());
                                            arrParameter[4] = new GPParameter("@CreditAmount", this.txtGua.Text);
                                            // BalanceAmount is the company's stored CreditAmount
                                            // plus this bill's credit, for example 500 + 120 =
                                            // 620. The same sum is written back to
                                            // TBCreditCompany.
                                            arrParameter[5] = new GPParameter("@BalanceAmount", ldc_value + Convert.ToDecimal(this.txtGua.Text));
                                            arrParameter[6] = new GPParameter("@InDate", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                            arrParameter[7] = new GPParameter("@InUser", ParamInfo.USER_ID);
                                            arrParameter[8] = new GPParameter("@UserName0", ParamInfo.USER_NAME);
                                            arrParameter[9] = new GPParameter("@UserName1", ParamInfo.USER_NAME);
                                            arrParameter[10] = new GPParameter("@DownDate", dt1.ToString("yyyyMMddHHmmss"));
                                            lsCom = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                            SqlHelper.ExecuteNonQuery(tr, lsCom, arrParameter);

                                            arrParameter = new GPParameter[1];
                                            arrParameter[0] = new GPParameter("@CompanyID", this.txtGua.Tag.ToString().Trim());
                                            // Amount grows by this bill's SumShould, and
                                            // CreditAmount is set to the new balance. Both numbers
                                            // go into the SQL text directly; only CompanyID is
                                            // passed as a parameter.
                                            lsCom = "UPDATE TBCreditCompany SET Amount=Amount+" + pasParameters[4].getVal() + ",CreditAmount=" + Convert.ToDecimal(ldc_value + Convert.ToDecimal(this.txtGua.Text)).ToString() + " WHERE CompanyID=@CompanyID";
                                            SqlHelper.ExecuteNonQuery(tr, lsCom, arrParameter);
                                        }
                                    }
                                    pasParameters[20] = new GPParameter("@IsSettle", "1");
                                    pasParameters[21] = new GPParameter("@SettleType", type);
                                    // ReceivedCash depends on the type. Type "0" uses the deposit
                                    // plus txtPriceF minus txtPriceL, so deposit 100, 200 and 50
                                    // give 250. Type "1" uses txtJEDJ, types "6" and "7" use
                                    // WXZF's text, and all others record 0.
                                    if (type == "0")
                                    {
                                        pasParameters[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(this.txtDeposit.Text) + (Convert.ToDecimal(this.txtPriceF.Text) - Convert.ToDecimal(this.txtPriceL.Text)));
                                    }
                                    else if (type == "1")
                                    {
                                        pasParameters[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(this.txtJEDJ.Text));
                                    }
                                    else if (type == "6" || type == "7")
                                    {
                                        pasParameters[22] = new GPParameter("@ReceivedCash", WXZF.Text);
                                    }
                                    else
                                    {
                                        pasParameters[22] = new GPParameter("@ReceivedCash", "0");
                                    }
                                    // A negative cash figure is stored as 0. For example, deposit
                                    // 0, txtPriceF 20 and txtPriceL 50 give −30, which becomes 0.
                                    if (Convert.ToDecimal(pasParameters[22].getVal()) < 0)
                                    {
                                        pasParameters[22].setVal("0");
                                    }
                                    // SumCost is the cost total over every bill in the settlement,
                                    // taken from ldcSum.
                                    pasParameters[23] = new GPParameter("@SumCost", ldcSum);
                                    pasParameters[24] = new GPParameter("@MPrice", "0");
                                    pasParameters[25] = new GPParameter("@Memos", txtMemo.Text);
                                    pasParameters[26] = new GPParameter("@EndTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                    // The earliest StartTime in TBOrderList, read as an HHmm
                                    // number, marks the work-day boundary. With 0600, a settlement
                                    // at 02:30 (230 < 600) is booked to the previous date, and one
                                    // at 07:00 to the current date. An empty table gives the
                                    // current date.
                                    lsCom = "SELECT MIN(StartTime) FROM TBOrderList";
                                    lsType = SqlHelper.ExecuteScalar(lsCom).ToString();
                                    if (lsType.Trim() == "")
                                    {
                                        pasParameters[27] = new GPParameter("@EndWorkTime", dt1.ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        if (Convert.ToInt32(dt1.ToString("HHmm")) < Convert.ToInt32(lsType))
                                        {
                                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.AddDays(-1).ToString("yyyyMMdd"));
                                        }
                                        else
                                        {
                                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.ToString("yyyyMMdd"));
                                        }
                                    }
                                    pasParameters[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                                    pasParameters[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                                    pasParameters[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                                    // EndOrderID picks the TBOrderList row whose time window holds
                                    // dt1. No rows gives "1", and one row gives that row.
                                    // Otherwise the rows are ordered by StartTime, and each window
                                    // runs from its own start to the next row's start.
                                    lsCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                    lDtab = SqlHelper.ExecuteTables(lsCom);
                                    if (lDtab.Rows.Count == 0)
                                    {
                                        pasParameters[31] = new GPParameter("@EndOrderID", "1");
                                    }
                                    else
                                        if (lDtab.Rows.Count == 1)
                                        {
                                            pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[0]["OrderID"].ToString());
                                        }
                                        else
                                        {
                                            // With starts 0600, 1400 and 2200, 10:00 matches the
                                            // first row and 23:30 the last. 03:00 also matches the
                                            // last, through the before-first-start test. StartTime
                                            // values need at least four characters for the hour
                                            // and minute substrings.
                                            for (int n = 0; n < lDtab.Rows.Count; n++)
                                            {
                                                if (n == (lDtab.Rows.Count - 1))
                                                {
                                                    // The last window runs from its start today to the
                                                    // first start tomorrow, and it also covers any time
                                                    // today before the first start.
                                                    if ((Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt1 && dt1 < Convert.ToDateTime(dt1.AddDays(1).ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                    {
                                                        pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[n]["OrderID"].ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt1 && dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                    {
                                                        pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[n]["OrderID"].ToString());
                                                    }
                                                }
                                            }
                                        }
                                    pasParameters[32] = new GPParameter("Invoice", "0");
                                    // The array is shared, but later code points pasParameters at
                                    // new arrays instead of changing this one. lPrintParameters
                                    // therefore keeps this bill's values for the receipt; only the
                                    // EndOrderID fallback below still writes into it.
                                    lPrintParameters = pasParameters;
                                }
                                else
                                {
                                    // The other bills in a joint settlement keep their own service
                                    // charge and waiter bonus. They get zeros for all amounts and
                                    // payments, and a memo naming the paying bill from txtInputID.
                                    pasParameters[1] = new GPParameter("@ConsumPrice", "0");
                                    pasParameters[2] = new GPParameter("@BaseConsume", "0");
                                    pasParameters[3] = new GPParameter("@Service", larlTables[i].ToString().Split(',')[3]);
                                    if (Convert.ToDecimal(larlTables[i].ToString().Split(',')[3]) > 0)
                                    {
                                        if (larlTables[i].ToString().Split(',')[2].Trim() != "0")
                                        {
                                            arrParameter = new GPParameter[3];
                                            arrParameter[0] = new GPParameter("@UserID", larlTables[i].ToString().Split(',')[2].Trim());
                                            arrParameter[1] = new GPParameter("@InputID", larlTables[i].ToString().Split(',')[0]);
                                            arrParameter[2] = new GPParameter("@Service", larlTables[i].ToString().Split(',')[3]);
                                            lsCom = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                            SqlHelper.ExecuteNonQuery(tr, lsCom, arrParameter);
                                        }
                                    }
                                    pasParameters[4] = new GPParameter("@SumShould", "0");
                                    pasParameters[5] = new GPParameter("@CardDisCount", "0");
                                    // DisCountType is "0" here, whereas the main bill's default is
                                    // an empty string.
                                    pasParameters[6] = new GPParameter("@DisCountType", "0");
                                    pasParameters[7] = new GPParameter("@DisCountCard", "");
                                    pasParameters[8] = new GPParameter("@PointCard", "");
                                    pasParameters[9] = new GPParameter("@PointNum", "0");
                                    pasParameters[10] = new GPParameter("@SuiyiDisCount", "0");
                                    pasParameters[11] = new GPParameter("@DJDisCount", "0");
                                    pasParameters[12] = new GPParameter("@ReceivedCard", "0");
                                    pasParameters[13] = new GPParameter("@MenberID", "");
                                    pasParameters[14] = new GPParameter("@CardID", "");
                                    pasParameters[15] = new GPParameter("@ReceivedTicket", "0");
                                    pasParameters[16] = new GPParameter("@ReceivedIC", "0");
                                    pasParameters[17] = new GPParameter("@ICCardNO", "");
                                    pasParameters[18] = new GPParameter("@ReceivedCredit", "0");
                                    pasParameters[19] = new GPParameter("@CompanyID", "");
                                    pasParameters[20] = new GPParameter("@IsSettle", "1");
                                    pasParameters[21] = new GPParameter("@SettleType", type);
                                    pasParameters[22] = new GPParameter("@ReceivedCash", "0");
                                    pasParameters[23] = new GPParameter("@SumCost", "0");
                                    pasParameters[24] = new GPParameter("@MPrice", "0");
                                    pasParameters[25] = new GPParameter("@Memos", "联合结账，结账账单号：" + txtInputID.Text);
                                    pasParameters[26] = new GPParameter("@EndTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                    // The work date follows the same earliest-StartTime rule as
                                    // for the main bill.
                                    lsCom = "SELECT MIN(StartTime) FROM TBOrderList";
                                    lsType = SqlHelper.ExecuteScalar(lsCom).ToString();
                                    if (lsType.Trim() == "")
                                    {
                                        pasParameters[27] = new GPParameter("@EndWorkTime", dt1.ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        if (Convert.ToInt32(dt1.ToString("HHmm")) < Convert.ToInt32(lsType))
                                        {
                                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.AddDays(-1).ToString("yyyyMMdd"));
                                        }
                                        else
                                        {
                                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.ToString("yyyyMMdd"));
                                        }
                                    }
                                    pasParameters[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                                    pasParameters[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                                    pasParameters[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                                    // The shift selection follows the same window rules as for the
                                    // main bill.
                                    lsCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                    lDtab = SqlHelper.ExecuteTables(lsCom);
                                    if (lDtab.Rows.Count == 0)
                                    {
                                        pasParameters[31] = new GPParameter("@EndOrderID", "1");
                                    }
                                    else
                                        if (lDtab.Rows.Count == 1)
                                        {
                                            pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[0]["OrderID"].ToString());
                                        }
                                        else
                                        {
                                            for (int n = 0; n < lDtab.Rows.Count; n++)
                                            {
                                                if (n == (lDtab.Rows.Count - 1))
                                                {
                                                    if ((Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt1 && dt1 < Convert.ToDateTime(dt1.AddDays(1).ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                    {
                                                        pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[n]["OrderID"].ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt1 && dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                                    {
                                                        pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[n]["OrderID"].ToString());
                                                    }
                                                }
                                            }
                                        }
                                    pasParameters[32] = new GPParameter("Invoice", "0");
                                }
                                // If no window matched, EndOrderID falls back to "1", as for an
                                // empty TBOrderList.
                                if (pasParameters[31] == null)
                                {
                                    pasParameters[31] = new GPParameter("@EndOrderID", "1");
                                }
                                // With chkZanshi checked, dt1, the prepared parameters, the type
                                // and the transaction go to ZanshiJiezhang. The check-in update
                                // and the table reset below are skipped for this bill.
                                if (chkZanshi.Checked)
                                {
                                    ZanshiJiezhang(dt1,pasParameters, type, tr);
                                }
                                else
                                {
                                    // Writes the 33 parameters through the statement from
                                    // GetUpdateTBCheckInQuery. The BookingID lookup that follows
                                    // expects a TBTableList row for tableid.
                                    SqlHelper.ExecuteNonQuery(tr, GetUpdateTBCheckInQuery(), pasParameters);
                                    strCom = "SELECT BookingID FROM TBTableList WHERE TableID='" + EscapeSqlLiteral(tableid) + "'";
                                    // A table with no BookingID goes to state 1, and
                                    // gf.SetBookingId is called with "1". A table with a BookingID
                                    // goes to state 3. Both cases clear InputID, Amount and
                                    // Deposit and set CheckInTime to dt1.
                                    if (SqlHelper.ExecuteScalar(strCom).ToString().Trim() == "")
                                    {
                                        pasParameters = new GPParameter[6];
                                        pasParameters[0] = new GPParameter("@TableID", tableid);
                                        pasParameters[1] = new GPParameter("@TableState", 1);
                                        pasParameters[2] = new GPParameter("@InputID", "");
                                        pasParameters[3] = new GPParameter("@Amount", "0");
                                        pasParameters[4] = new GPParameter("@CheckInTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                        pasParameters[5] = new GPParameter("@Deposit", "0");
                                        strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";
                                        SqlHelper.ExecuteNonQuery(tr, strCom, pasParameters);
                                        gf.SetBookingId(tr, tableid, "1");
                                    }
                                    else
                                    {
                                        pasParameters = new GPParameter[6];
                                        pasParameters[0] = new GPParameter("@TableID", tableid);
                                        pasParameters[1] = new GPParameter("@TableState", 3);
                                        pasParameters[2] = new GPParameter("@InputID", "");
                                        pasParameters[3] = new GPParameter("@Amount", "0");
                                        pasParameters[4] = new GPParameter("@CheckInTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                                        pasParameters[5] = new GPParameter("@Deposit", "0");
                                        strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";
                                        SqlHelper.ExecuteNonQuery(tr, strCom, pasParameters);
                                    }
                                }
                                arrParameter = new GPParameter[1];
                                arrParameter[0] = new GPParameter("@InputIDP", id);
                                // Child check-ins linked through InputIDP to this table's bill
                                // are marked settled and flagged for upload (UpState 0).
                                SqlHelper.ExecuteNonQuery(tr, "update TBCheckIn SET IsSettle=1,UpState=0 where  InputIDP = @InputIDP", arrParameter);
                            }
                            #endregion
                            // Member balances go to the server only when a member was used and
                            // rdoCC or rdoJF is checked. Any other case commits directly in the
                            // else branch.
                            if (lsUser != "" && (rdoCC.Checked || rdoJF.Checked))
                            {
                                // A negative balance after the points and card adjustments rolls
                                // back everything written through tr and stops with a message.
                                if (ldcCardPrice < 0 || ldcCompanyPrice < 0)
                                {
                                    tr.Rollback();
                                    this.ShowMsg("会员余额不足！");
                                    return;
                                }
                                // The payload is VPN_ID≡member≡card balance≡company balance, then
                                // '≌' and the 21-field record, then '≌' and element 0 of the
                                // member reply.
                                lsAggreement = ParamInfo.VPN_ID + "≡" + lsUser + "≡" + ldcCardPrice.ToString() + "≡" + ldcCompanyPrice.ToString() + "≌" + lsAggreement + "≌" + lsReturns[0];
                                // The transaction commits only after the server answers "OK". Any
                                // other answer rolls everything back and ends the method with a
                                // message.
                                if (gf.addServerMemberConsum(lsAggreement) == "OK")
                                {
                                    tr.Commit();
                                    committed = true;
                                    // When ParamInfo.WRITECARDID is "2", the card receives element
                                    // 0 and both new balances as "id|card|company", after commit.
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card m1card = new M1Card();
                                        m1card.Write(lsReturns[0] + "|" + ldcCardPrice.ToString() + "|" + ldcCompanyPrice.ToString());
                                    }
                                    // lsUser is reused as the receipt's member line: element 7 of
                                    // the reply and both new balances, separated by '≡'.
                                    lsUser = lsReturns[7] + "≡" + ldcCardPrice.ToString() + "≡" + ldcCompanyPrice.ToString();
                                    if (gvConsum.Rows.Count > 0)
                                    {

                                        // lsFM passes txtPriceL to the receipt to one decimal, but
                                        // only for a type "0" settlement with a positive value;
                                        // otherwise it stays "0.0". A type "1" settlement with no
                                        // memo prints txtMemoDJ instead.
                                        string lsFM = "0.0";
                                        if (Convert.ToDecimal(this.txtPriceL.Text) > 0 && type == "0")
                                        {
                                            lsFM = Convert.ToDecimal(this.txtPriceL.Text).ToString("0.0");
                                        }
                                        string ls_memos = txtMemo.Text;
                                        if (type == "1" && ls_memos == "")
                                        {
                                            ls_memos = txtMemoDJ.Text;
                                        }
                                        // The receipt gets every table entry, the main bill's
                                        // parameters, the grid rows and the member line. It is
                                        // printed only when the grid has rows.
                                        PrintCheckOutTagS("1", larlTables, txtGuestCount.Text, lPrintParameters, (DataTable)gvConsum.DataSource, lsFM, ls_memos, lsUser);
                                    }
                                }
                                else
                                {
                                    this.ShowMsg("服务器会员信息保存失败！");
                                    tr.Rollback();
                                    return;
                                }
                            }
                            else
                            {
                                // This is the direct path: commit first, then print the same
                                // receipt. Here lsUser is either empty or the member ID set by the
                                // points or card code.
                                tr.Commit();
                                committed = true;
                                if (gvConsum.Rows.Count > 0)
                                {

                                    string lsFM = "0.0";
                                    if (Convert.ToDecimal(this.txtPriceL.Text) > 0 && type == "0")
                                    {
                                        lsFM = Convert.ToDecimal(this.txtPriceL.Text).ToString("0.0");
                                    }
                                    string ls_memos = txtMemo.Text;
                                    if (type == "1" && ls_memos == "")
                                    {
                                        ls_memos = txtMemoDJ.Text;
                                    }
                                    PrintCheckOutTagS("1", larlTables, txtGuestCount.Text, lPrintParameters, (DataTable)gvConsum.DataSource, lsFM, ls_memos, lsUser);
                                }
                            }

                            // A non-empty dzkq is posted together with VPN_ID after commit.
                            // Because committed is already true, a failure here only produces a
                            // message.
                            if (dzkq != "")
                            {
                                NameValueCollection LoginData = new NameValueCollection();
                                LoginData.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                                string lsResult = LoadingYun(LoginData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Before commit, an error rolls back and is rethrown to the outer
                            // catch. After commit, the data stays, only a message is shown, and
                            // the method goes on to the printer step and closes the form.
                            if (!committed)
                            {
                                tr.Rollback();
                                throw ex;
                            }
                            this.ShowMsg("发生错误：" + ex.Message);
                        }
                    }
                }
                // When ParamInfo.QIANXIANG is "1", a fixed control string is sent raw to the
                // printer named in a new PrintDocument's default settings.
                if (ParamInfo.QIANXIANG == "1")
                {
                    PrintDocument d = new PrintDocument();
                    string printName = d.PrinterSettings.PrinterName;
                    string str = "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255;
                    RawPrinterHelper.SendStringToPrinter(printName, str);
                }
                // The form closes after any settlement that reaches this point, including one
                // where a post-commit error was shown.
                this.Close();
            }
            catch (Exception ex)
            {
                // Errors from validation, lookups or a rolled-back transaction reach this point
                // and are rethrown to the caller, and the form stays open.
                throw ex;
            }
        }

        /// <summary>
        /// Returns "" for null and otherwise doubles each single quote, so it's becomes it''s
        /// inside a quoted literal. Both the SQL text and the DataTable.Select filter above use it.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
   }
}
