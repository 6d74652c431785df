/*
 * Settles one table, or every table in a check-in group, in a single database transaction. It
 * first collects one comma-joined entry per table (input ID, table ID, user ID or "0", service
 * fee, table name) and a matching query over TBConsumList, and reads member data from the server
 * when a member tag is set. Inside the transaction it copies consumption rows to TBEndConsumList,
 * writes settlement values into TBCheckIn for each entry and frees each table. It may also post
 * member consumption to the server before committing. After the commit it prints the receipt, then
 * may open the drawer and closes the form.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;

using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 单据结账
    /// </summary>
    public partial class CheckOutST : BaseForm
    {
		//台位结账操作
		private void GetCheckOut(string type, decimal moling)
        {
            // Convert.ToDecimal throws on blank text, so txtCard must hold a number when this
            // runs. A non-zero card payment needs the server flag PING_YN to be "1", because the
            // card balance is later settled through server calls.
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            // The empty if-branch leaves the no-points case alone. Any non-blank, non-"0" points
            // rate in txtPoint.Tag triggers the same server-availability check as a card payment.
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
            {
            }
            else
            {
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
			// These locals are shared by the two passes below. aryInfo is filled in step one and
			// read in step five. inputID marks which aryInfo entry receives the real amounts.
			// payTxt, strRegInfo, yfYue and yfJF build up the member record that is sent to the
			// server.
			string strSQLTable = "";
            GPParameter[] param;
            DataTable dtTable;
            DataTable dtTable1;
            ArrayList aryInfo = new ArrayList();
            string strInputID = "";
            string strTableID = "";
            string nextID = "";
            string inputID = "";
            string llInput = "";
            decimal sumDisOld = 0;
            string payTxt = "";
            string strRegInfo = "";
            decimal sumDis = 0;
            // Starts as an empty array and is replaced by the split member record when a member
            // tag is set; strServer[0] and strServer[7] are read only on the member-payment path.
            string[] strServer = new string[] { };
            // Holds the parameter set of the main entry once step six runs; it is handed to the
            // receipt printer, so its 33 slots follow the TBCheckIn update layout.
            GPParameter[] paramLishi = new GPParameter[33];

            //服务器时间
            DateTime dtimeGP = gf.GetServerTime();

            // A blank received amount becomes "0", so the cash formula for settle type "0" can
            // convert it without throwing.
            if (txtPriceF.Text.Trim() == "") { txtPriceF.Text = "0"; }
            // A positive value in txtSy (later stored as SuiyiDisCount) is accepted only when
            // txtMemo holds a reason; otherwise the settlement stops before any data is touched.
            if (txtSy.Text.Trim() != "")
            {
                if (Convert.ToDecimal(txtSy.Text) > 0)
                {
                    if (txtMemo.Text.Trim() == "")
                    {
                        ShowMsg("请输入进行任意打折的备注信息！");
                        return;
                    }
                }
            }

            //步骤一：判断是否单个结账，如果是单个结账,则台位台账取出
            string strDelTBConsumListSQL = "";
            // Both delete statements are built alongside the select, so the same set of input IDs
            // is copied, deleted and re-selected consistently.
            string strDelTBEndConsumListSQL = "";
            // An empty btnOK.Tag means a single table identified by id_; a non-empty tag is read
            // as a GroupID in TBCheckIn, and all check-ins of that group are settled together.
            if (btnOK.Tag.ToString().Trim() == "")
            {
                // The table's UserID decides whether the service fee is later booked to a person;
                // a missing value is stored as "0" in the entry, which step six treats as "no
                // person".
                strCom = "SELECT UserID FROM TBTableList WHERE TableID='" + id_ + "'";
                object objUserID = SqlHelper.ExecuteScalar(strCom);
                if (objUserID is DBNull || objUserID == null)
                {
                    // Single-table mode takes the service fee straight from txtService, while
                    // group mode recomputes it per table from the table type.
                    aryInfo.Add(txtInputID.Text.Trim() + "," + id_ + ",0," + txtService.Text + "," + txtTable.Text);	//单号，台位，台位客房类别，服务费,台位名称
                }
                else
                {
                    aryInfo.Add(txtInputID.Text.Trim() + "," + id_ + "," + objUserID.ToString() + "," + txtService.Text + "," + txtTable.Text);	//单号，台位，台位客房类别，服务费,台位名称
                }
                // strCom is a member of the class, reused here and later as scratch SQL text; the
                // value set here is the query run after the if/else.
                strCom = "SELECT * FROM TBConsumList WHERE InputID='" + txtInputID.Text.Trim() + "'";
                strDelTBConsumListSQL = "DELETE FROM TBConsumList WHERE InputID='" + txtInputID.Text.Trim() + "'";
                strDelTBEndConsumListSQL = "DELETE FROM TBEndConsumList WHERE InputID='" + txtInputID.Text.Trim() + "'";
                // In single mode the main entry is the one whose input ID equals txtInputID, so
                // exactly that table gets the real totals in step six.
                inputID = txtInputID.Text.Trim();
            }
            else
            {
                //查询出当前要结账的台位
                strCom = "SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID='" + btnOK.Tag.ToString().Trim() + "'";
                dtTable = SqlHelper.ExecuteTables(strCom);
                strCom = "SELECT * FROM TBConsumList WHERE ";
                strDelTBConsumListSQL = "DELETE FROM TBConsumList WHERE ";
                strDelTBEndConsumListSQL = "DELETE FROM TBEndConsumList WHERE ";
                // Reset only once before the loop, but every iteration overwrites it in one of the
                // two branches below, so no value carries over between tables.
                string strBService="0";
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                
                // Service fee = the larger of Amount and BaseConsume, times the Service rate,
                // formatted to one decimal. Example: Amount 180, BaseConsume 200, rate 0.1 → 200 ×
                // 0.1 = "20.0".
                if (Convert.ToDecimal(dtTable.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(dtTable.Rows[i]["BaseConsume"].ToString()))
                 {
                             strBService = Convert.ToDecimal(Convert.ToDecimal(dtTable.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(dtTable.Rows[i]["Service"].ToString())).ToString("0.0");
                        }
                         else
                        {
                            strBService = Convert.ToDecimal(Convert.ToDecimal(dtTable.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(dtTable.Rows[i]["Service"].ToString())).ToString("0.0");
                        }
                
                
                
                    // Same five-field layout as single mode; downstream code reads fields 0 to 3
                    // by position, so the field order must stay the same.
                    if (dtTable.Rows[i]["UserID"].ToString().Trim() == "")
                    {
                        aryInfo.Add(dtTable.Rows[i]["InputID"].ToString() + "," + dtTable.Rows[i]["TableID"].ToString() + ",0," + strBService + "," + dtTable.Rows[i]["TableName"].ToString());	//单号，台位，台位客房类别，服务费
                    }
                else
                    {
                        aryInfo.Add(dtTable.Rows[i]["InputID"].ToString() + "," + dtTable.Rows[i]["TableID"].ToString() + "," + dtTable.Rows[i]["UserID"].ToString() + "," + strBService + "," + dtTable.Rows[i]["TableName"].ToString());	//单号，台位，台位客房类别，服务费
                
                }
                    // Each check-in appends "InputID='x' OR " to the select and to both deletes,
                    // giving one OR chain per statement.
                    strCom = strCom + " InputID='" + dtTable.Rows[i]["InputID"].ToString() + "' OR ";
                    strDelTBConsumListSQL = strDelTBConsumListSQL + " InputID='" + dtTable.Rows[i]["InputID"].ToString() + "' OR ";
                    strDelTBEndConsumListSQL = strDelTBEndConsumListSQL + " InputID='" + dtTable.Rows[i]["InputID"].ToString() + "' OR ";
                }
                // Removing three characters drops the trailing "OR " and leaves a harmless space.
                // Example: "WHERE  InputID='A' OR " becomes "WHERE  InputID='A' ". This assumes
                // the group query returned at least one row.
                strCom = strCom.Substring(0, strCom.Length - 3);
                strDelTBConsumListSQL = strDelTBConsumListSQL.Substring(0, strDelTBConsumListSQL.Length - 3);
                strDelTBEndConsumListSQL = strDelTBEndConsumListSQL.Substring(0, strDelTBEndConsumListSQL.Length - 3);
                // In group mode inputID is the group ID itself, so in step six only an entry whose
                // input ID equals that group ID takes the main-entry branch.
                inputID = btnOK.Tag.ToString().Trim();
            }

            // dtTable is reused and now holds the raw consumption rows to be archived. dtTable1 is
            // the grid's bound table, which carries the ZPrice values edited on screen.
            dtTable = SqlHelper.ExecuteTables(strCom);
            dtTable1 = (DataTable)gvConsum.DataSource;
            // This delete is issued without the transaction object and before the inserts in step
            // three. Any earlier archived rows for these orders are cleared first, so the copy
            // does not duplicate them.
            SqlHelper.ExecuteNonQuery(strDelTBEndConsumListSQL);
            decimal yfYue = 0;
            decimal yfJF = 0;
            // txtName.Tag must not be null here, since ToString is called on it directly. A
            // non-empty value is looked up on the server, and the reply "0" means the card was not
            // found.
            if (txtName.Tag.ToString() != "")
            {
                string strRes = gf.getServerMemberInfoByID(txtName.Tag.ToString());
                if (strRes == "0")
                {
                    ShowMsg("会员卡号不正确！");
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                // The server reply is split on '≌'. Field 8 seeds yfYue, field 9 seeds yfJF and
                // field 18 becomes llInput, the class list used for points; the whole array is
                // kept in strServer for the server post and card write.
                string[] Views = strRes.Split('≌');
                strServer = Views;
                llInput = strServer[18];
                yfYue = Convert.ToDecimal(Views[8]);
                yfJF = Convert.ToDecimal(Views[9]);
            }
            // A card-payment member in txtCard.Tag is looked up the same way. When both tags are
            // set, this second result replaces strServer, yfYue and yfJF, but llInput keeps the
            // value from txtName.
            if (txtCard.Tag != null && txtCard.Tag.ToString() != "")
            {
                string strRes = gf.getServerMemberInfoByID(txtCard.Tag.ToString());
                if (strRes == "0")
                {
                    ShowMsg("会员卡号不正确！");
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                string[] Views = strRes.Split('≌');
                strServer = Views;
                yfYue = Convert.ToDecimal(Views[8]);
                yfJF = Convert.ToDecimal(Views[9]);
            }

            //步骤二：执行事务---------------------------------------------------------------------------------
            using (GPConnection conn = new GPConnection())
            {
                // Every write that must succeed together goes through tran. Reads done with
                // ExecuteScalar or ExecuteTables without tran are plain lookups.
                using (GPTransaction tran = new GPTransaction(conn))
                {
                    // Marks the point after which rollback is no longer possible. The catch uses
                    // it to choose between rolling back and rethrowing, or only showing the error
                    // once the data is already committed.
                    bool committed = false;
                    try
                    {
                        // When chkZanshi is checked the consumption rows are neither archived nor
                        // deleted, and step six later calls ZanshiJiezhang instead of the normal
                        // TBCheckIn update.
                        if (!chkZanshi.Checked)
                        {
                            //步骤三：台项台账------------------------------------------------------------------
                            for (int i = 0; i < dtTable.Rows.Count; i++)
                            {
                                // Copies every TBConsumList column named here into
                                // TBEndConsumList, plus the settle type passed by the caller,
                                // using the SQL from GetInsertTBEndConsumList.
                                param = new GPParameter[23];
                                param[0] = new GPParameter("@InputID", dtTable.Rows[i]["InputID"].ToString());
                                param[1] = new GPParameter("@OrderNo", dtTable.Rows[i]["OrderNo"].ToString());
                                param[2] = new GPParameter("@MenuID", dtTable.Rows[i]["MenuID"].ToString());
                                param[3] = new GPParameter("@SPrice", dtTable.Rows[i]["SPrice"].ToString());
                                // The grid row with the same InputID and OrderNo supplies ZPrice.
                                // When no grid row matches, the stored SPrice is used, so every
                                // archived row has a ZPrice.
                                DataRow[] drs = dtTable1.Select("InputID='" + dtTable.Rows[i]["InputID"].ToString() + "' AND OrderNo='" + dtTable.Rows[i]["OrderNo"].ToString() + "'");
                                if (drs.Length > 0)
                                {
                                    param[4] = new GPParameter("@ZPrice", drs[0]["ZPrice"].ToString());
                                }
                                else
                                {
                                    param[4] = new GPParameter("@ZPrice", dtTable.Rows[i]["SPrice"].ToString());
                                }
                                param[5] = new GPParameter("@CPrice", dtTable.Rows[i]["CPrice"].ToString());
                                param[6] = new GPParameter("@MPrice", dtTable.Rows[i]["MPrice"].ToString());
                                param[7] = new GPParameter("@Rate", dtTable.Rows[i]["Rate"].ToString());
                                // BuyTime is reparsed and written back as "yyyy-MM-dd HH:mm:ss",
                                // so the stored text format does not depend on the local culture.
                                param[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dtTable.Rows[i]["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                                param[9] = new GPParameter("@BuyFlag", dtTable.Rows[i]["BuyFlag"].ToString());
                                param[10] = new GPParameter("@TargetID", dtTable.Rows[i]["TargetID"].ToString());
                                param[11] = new GPParameter("@BuyType", dtTable.Rows[i]["BuyType"].ToString());
                                param[12] = new GPParameter("@Counts", dtTable.Rows[i]["Counts"].ToString());
                                param[13] = new GPParameter("@CountFlag", dtTable.Rows[i]["CountFlag"].ToString());
                                param[14] = new GPParameter("@InUser", dtTable.Rows[i]["InUser"].ToString());
                                param[15] = new GPParameter("@TerminalID", dtTable.Rows[i]["TerminalID"].ToString());
                                param[16] = new GPParameter("@Memos", dtTable.Rows[i]["Memos"].ToString());
                                param[17] = new GPParameter("@PlaceID", dtTable.Rows[i]["PlaceID"].ToString());
                                param[18] = new GPParameter("@MenuType", dtTable.Rows[i]["MenuType"].ToString());
                                param[19] = new GPParameter("@UnitID", dtTable.Rows[i]["UnitID"].ToString());
                                param[20] = new GPParameter("@ClassID", dtTable.Rows[i]["ClassID"].ToString());
                                param[21] = new GPParameter("@SettleType", type);
                                param[22] = new GPParameter("@MenuName", dtTable.Rows[i]["MenuName"].ToString());
                                SqlHelper.ExecuteNonQuery(tran, GetInsertTBEndConsumList(), param);
                            }
                            // The live rows are deleted only after all inserts have run inside the
                            // same transaction, so a failure part-way removes nothing.
                            SqlHelper.ExecuteNonQuery(tran, strDelTBConsumListSQL);
                        }

                        //步骤五：取得维护台账的数据------------------------------------------------------------
                        for (int i = 0; i < aryInfo.Count; i++)
                        {
                            // Fields 0 and 1 of each entry give the check-in to update and the
                            // table to free afterwards.
                            strInputID = aryInfo[i].ToString().Split(',')[0];
                            strTableID = aryInfo[i].ToString().Split(',')[1];

                            //步骤六：维护结账表，更新作业编码并为参数赋值--------------------------------------
                            param = new GPParameter[33];
                            param[0] = new GPParameter("InputID", strInputID);
                            // Only the main entry receives the screen totals, discounts, payments
                            // and credit. Every other entry in a group takes the zeroed branch
                            // below.
                            if (strInputID == inputID)
                            {
                                decimal sumCost = 0;
                                decimal sumPrice = 0;
                                for (int j = 0; j < dtTable.Rows.Count; j++)
                                {
                                    // sumPrice adds CPrice × Counts over all rows, and sumCost
                                    // adds SPrice × Counts only for rows with BuyFlag "3".
                                    // Example: rows (CPrice 10, Counts 2) and (CPrice 5, Counts 1,
                                    // BuyFlag 3, SPrice 5) give sumPrice 25 and sumCost 5.
                                    sumPrice += Convert.ToDecimal(dtTable.Rows[j]["CPrice"]) * Convert.ToDecimal(dtTable.Rows[j]["Counts"]);
                                    if (dtTable.Rows[j]["BuyFlag"].ToString() == "3")
                                    {
                                        sumCost += Convert.ToDecimal(dtTable.Rows[j]["SPrice"]) * Convert.ToDecimal(dtTable.Rows[j]["Counts"]);
                                    }
                                }
                                param[1] = new GPParameter("@ConsumPrice", txtPrice.Text);
                                param[2] = new GPParameter("@BaseConsume", txtMin.Text);
                                param[3] = new GPParameter("@Service", aryInfo[i].ToString().Split(',')[3]);
                                // A positive service fee is recorded in TBWaiterBonus only when
                                // field 2 holds a real user ID rather than "0". The same rule is
                                // repeated for non-main entries.
                                if (Convert.ToDecimal(aryInfo[i].ToString().Split(',')[3]) > 0)
                                {
                                    if (aryInfo[i].ToString().Split(',')[2].Trim() != "0")//服务费入个人
                                    {
                                        GPParameter[] paramService = new GPParameter[3];
                                        paramService[0] = new GPParameter("@UserID", aryInfo[i].ToString().Split(',')[2].Trim());
                                        paramService[1] = new GPParameter("@InputID", aryInfo[i].ToString().Split(',')[0]);
                                        paramService[2] = new GPParameter("@Service", aryInfo[i].ToString().Split(',')[3]);
                                        strSQLTable = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                        SqlHelper.ExecuteNonQuery(tran, strSQLTable, paramService);
                                    }
                                }
                                // SumShould is the larger of the consumption total and the minimum
                                // charge, plus the service fee. Example: price 150, minimum 200,
                                // service 20 → 220. param[4] is later copied into the server
                                // record and the credit entry.
                                if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                                {
                                    param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                                }
                                else
                                {
                                    param[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                                }
                                // These defaults stay in place for settle types "2" and "3", which
                                // skip every discount, points and card calculation below.
                                param[5] = new GPParameter("@CardDisCount", "0");
                                param[6] = new GPParameter("@DisCountType", "");
                                param[7] = new GPParameter("@DisCountCard", "");
                                param[8] = new GPParameter("@PointCard", "");
                                param[9] = new GPParameter("@PointNum", "0");
                                param[13] = new GPParameter("@MenberID", "");
                                // The single & still gives the right result on two bools; both
                                // sides are simply always evaluated.
                                if (type != "2" & type != "3")
                                {
                                    // sumCost is taken out of the card discount here and added to
                                    // SuiyiDisCount in slot 10, so the two discounts together
                                    // still equal txtSale plus txtSy. Example: sale 30, sumCost 5
                                    // → card 25, other discount txtSy + 5.
                                    param[5] = new GPParameter("@CardDisCount", Convert.ToDecimal(txtSale.Text) - sumCost);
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
                                        // Points are calculated in this branch only when
                                        // btnFind.Tag is set. With a positive sale but an empty
                                        // btnFind.Tag, no points are recorded even if a points
                                        // rate exists.
                                        if (btnFind.Tag.ToString().Trim() == "")
                                        {
                                            param[7] = new GPParameter("@DisCountCard", "");
                                        }
                                        else
                                        {
                                            // A discount card counts only when txtDisCount.Tag
                                            // holds a real value. In that case the card from
                                            // btnFind.Tag and the member from txtName.Tag are both
                                            // written.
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
                                                // With no class list, the points base is the whole
                                                // txtPriceY amount. Otherwise only grid rows whose
                                                // ClassID is listed in llInput count, matched as
                                                // "|id|" against "|" + llInput. Example: llInput
                                                // "A|B|" matches ClassID "B" through "|B|".
                                                if (llInput == "")
                                                {
                                                    sumDis = Convert.ToDecimal(txtPriceY.Text);
                                                }
                                                else
                                                {
                                                    for (int k = 0; k < gvConsum.Rows.Count; k++)
                                                    {
                                                        if (("|" + llInput).IndexOf("|" + gvConsum.Rows[k].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                        {
                                                            sumDis += Convert.ToDecimal(gvConsum.Rows[k].Cells["Price"].Value);
                                                        }
                                                    }
                                                }
                                                // Points = (base − coupon − txtSy − moling) × the
                                                // rate in txtPoint.Tag, floored at zero. Example:
                                                // (200 − 20 − 10 − 0.5) × 0.1 = 16.95. The result is
                                                // added to yfYue, stored as PointNum and kept in
                                                // sumDisOld for the server record.
                                                sumDis = (sumDis - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                                if (sumDis < 0)
                                                {
                                                    sumDis = 0;
                                                }
                                                yfYue += sumDis;
                                                payTxt = txtName.Tag.ToString();
                                                param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                                param[9] = new GPParameter("@PointNum", sumDis);
                                                sumDisOld = sumDis;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no sale discount, the discount fields are cleared,
                                        // but points are still computed exactly as in the branch
                                        // above.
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
                                            if (llInput == "")
                                            {
                                                sumDis = Convert.ToDecimal(txtPriceY.Text);
                                            }
                                            else
                                            {
                                                for (int k = 0; k < gvConsum.Rows.Count; k++)
                                                {
                                                    if (("|" + llInput).IndexOf("|" + gvConsum.Rows[k].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                    {
                                                        sumDis += Convert.ToDecimal(gvConsum.Rows[k].Cells["Price"].Value);
                                                    }
                                                }
                                            }
                                            sumDis = (sumDis - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                            if (sumDis < 0)
                                            {
                                                sumDis = 0;
                                            }
                                            yfYue += sumDis;
                                            payTxt = txtName.Tag.ToString();
                                            param[8] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                            param[9] = new GPParameter("@PointNum", sumDis);
                                            sumDisOld = sumDis;
                                        }
                                    }
                                    // payTxt is set only when points were granted. The '≡'-joined
                                    // record then carries the member, shop, input ID, SumShould,
                                    // points and the resulting yfJF and yfYue, and each field's
                                    // position is fixed.
                                    if (payTxt != "")
                                    {
                                        strRegInfo = payTxt + "≡";//结账1
                                        strRegInfo = strRegInfo + txtName.Tag.ToString() + "≡";//结账2
                                        strRegInfo = strRegInfo + ParamInfo.SHOP_NM + "≡";//结账3
                                        strRegInfo += "9≡";
                                        strRegInfo += "0≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + txtInputID.Text.Trim() + "≡";
                                        strRegInfo = strRegInfo + param[4].getVal() + "≡";
                                        strRegInfo += "0≡";
                                        strRegInfo += "0≡";
                                        strRegInfo += "≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + sumDisOld.ToString() + "≡";
                                        strRegInfo += "≡";
                                        strRegInfo += "≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + yfJF.ToString() + "≡";
                                        strRegInfo = strRegInfo + yfYue.ToString() + "≡";
                                        strRegInfo += "≡";
                                        strRegInfo = strRegInfo + ParamInfo.USER_ID + "≡";
                                        strRegInfo = strRegInfo + ParamInfo.USER_NAME + "≡";
                                    }
                                }
                                param[10] = new GPParameter("@SuiyiDisCount", "0");
                                param[11] = new GPParameter("@DJDisCount", "0");
                                param[12] = new GPParameter("@ReceivedCard", "0");
                                param[14] = new GPParameter("@CardID", "");
                                param[15] = new GPParameter("@ReceivedTicket", "0");
                                // The other discount, the per-order discount (moling) and the card
                                // payments apply only outside settle types "2" and "3"; those
                                // types keep the zeros set just above.
                                if (type != "2" & type != "3")
                                {
                                    param[10] = new GPParameter("@SuiyiDisCount", Convert.ToDecimal(txtSy.Text) + sumCost);
                                    param[11] = new GPParameter("@DJDisCount", moling);
                                    // rdoCC stores the txtCard amount as ReceivedCard and rdoJF as
                                    // ReceivedTicket. If neither is checked, a non-zero amount is
                                    // still deducted below but is stored in neither slot.
                                    if (rdoCC.Checked)
                                    {
                                        param[12] = new GPParameter("@ReceivedCard", txtCard.Text);
                                    }
                                    else if (rdoJF.Checked)
                                    {
                                        param[15] = new GPParameter("@ReceivedTicket", txtCard.Text);
                                    }
                                    // A non-zero card payment makes txtCard.Tag the member for the
                                    // check-in and deducts the amount from yfJF under rdoCC,
                                    // otherwise from yfYue. A resulting negative value makes step
                                    // seven roll back.
                                    if (Convert.ToDecimal(txtCard.Text) != 0)
                                    {
                                        param[13] = new GPParameter("@MenberID", txtCard.Tag);
                                        param[14] = new GPParameter("@CardID", chkCard.Tag);
                                        if (rdoCC.Checked)
                                        {
                                            yfJF -= Convert.ToDecimal(txtCard.Text);
                                            payTxt = txtCard.Tag.ToString();
                                        }
                                        else
                                        {
                                            yfYue -= Convert.ToDecimal(txtCard.Text);
                                            payTxt = txtCard.Tag.ToString();
                                        }
                                        // This rebuild replaces any points-only record from above.
                                        // The mode value and the position of the amount (ninth or
                                        // tenth field) depend on rdoCC, while the points in
                                        // sumDisOld are still included.
                                        strRegInfo = txtCard.Tag.ToString() + "≡";//结账1
                                        strRegInfo = strRegInfo + chkCard.Tag.ToString() + "≡";//结账2
                                        strRegInfo = strRegInfo + ParamInfo.SHOP_NM + "≡";//结账3
                                        if (rdoCC.Checked)
                                        {
                                            strRegInfo += "3≡";
                                        }
                                        else
                                        {
                                            strRegInfo += "5≡";
                                        }
                                        strRegInfo += "0≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + txtInputID.Text.Trim() + "≡";
                                        strRegInfo = strRegInfo + param[4].getVal() + "≡";
                                        if (rdoCC.Checked)
                                        {
                                            strRegInfo = strRegInfo + txtCard.Text + "≡";
                                            strRegInfo += "0≡";
                                        }
                                        else
                                        {
                                            strRegInfo += "0≡";
                                            strRegInfo = strRegInfo + txtCard.Text + "≡";
                                        }
                                        strRegInfo += "≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + sumDisOld.ToString() + "≡";
                                        strRegInfo += "≡";
                                        strRegInfo += "≡";
                                        strRegInfo += "0≡";
                                        strRegInfo = strRegInfo + yfJF.ToString() + "≡";
                                        strRegInfo = strRegInfo + yfYue.ToString() + "≡";
                                        strRegInfo += "≡";
                                        strRegInfo = strRegInfo + ParamInfo.USER_ID + "≡";
                                        strRegInfo = strRegInfo + ParamInfo.USER_NAME + "≡";
                                    }
                                }
                                // Coupon and credit fields are always present. ReceivedCredit and
                                // CompanyID come from txtGua even for settle types "2" and "3",
                                // but a credit entry is written only for the other types.
                                param[16] = new GPParameter("@ReceivedIC", "0");
                                param[17] = new GPParameter("@ICCardNO", "");
                                param[18] = new GPParameter("@ReceivedCredit", txtGua.Text);
                                param[19] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                if (type != "2" & type != "3")
                                {
                                    // this.payTxt is the class member, not the local payTxt
                                    // declared at the top of this method, so the coupon number
                                    // comes from state kept by the form.
                                    if (chkCoupon.Checked)
                                    {
                                        param[16] = new GPParameter("@ReceivedIC", txtCoupon.Text.Trim());
                                        param[17] = new GPParameter("@ICCardNO", this.payTxt);
                                    }
                                    // A credit company in txtGua.Tag gets a TBCreditList row and
                                    // an updated balance. The old CreditAmount is read first,
                                    // because both writes store old + txtGua as the new balance.
                                    // Example: 500 + 120 = 620.
                                    if (txtGua.Tag.ToString().Trim() != "")
                                    {
                                        strSQLTable = "SELECT CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtGua.Tag.ToString().Trim() + "'";
                                        decimal oldAmount = Convert.ToDecimal(SqlHelper.ExecuteScalar(strSQLTable));
                                        // The latest OrderID for this shop and server month is
                                        // found by matching SHOP_ID as a prefix and yyMM right
                                        // after it, so the sequence restarts every month.
                                        strSQLTable = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID='" + txtGua.Tag.ToString() + "' AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + ParamInfo.SHOP_ID.ToUpper() + "' AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",4)='" + dtimeGP.ToString("yyMM") + "'";
                                        nextID = SqlHelper.ExecuteScalar(strSQLTable).ToString();
                                        // The first order of the month gets sequence 0001;
                                        // otherwise the last four digits are incremented. Example:
                                        // a maximum ending 0007 gives a new ID ending 0008. The
                                        // result is upper-cased to match the UPPER comparison
                                        // above.
                                        if (nextID.Trim() == "")
                                        {
                                            nextID = ParamInfo.SHOP_ID + dtimeGP.ToString("yyMM") + "0001";
                                        }
                                        else
                                        {
                                            nextID = ParamInfo.SHOP_ID + dtimeGP.ToString("yyMM") + (Convert.ToInt32(Convert.ToInt32(nextID.Substring(nextID.Length - 4)) + 1).ToString("0000"));
                                        }
                                        nextID = nextID.ToUpper();
                                        GPParameter[] paramCredit = new GPParameter[11];
                                        paramCredit[0] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                        paramCredit[1] = new GPParameter("@OrderID", nextID);
                                        // The credit row records the class member oInputID as its
                                        // InputID, not the strInputID of this entry.
                                        paramCredit[2] = new GPParameter("@InputID", oInputID);
                                        paramCredit[3] = new GPParameter("@Amount", param[4].getVal());
                                        paramCredit[4] = new GPParameter("@CreditAmount", txtGua.Text);
                                        paramCredit[5] = new GPParameter("@BalanceAmount", oldAmount + Convert.ToDecimal(txtGua.Text));
                                        paramCredit[6] = new GPParameter("@InDate", dtimeGP.ToString("yyyy-MM-dd HH:mm:ss"));
                                        paramCredit[7] = new GPParameter("@InUser", ParamInfo.USER_ID);
                                        paramCredit[8] = new GPParameter("@UserName0", ParamInfo.USER_NAME);
                                        paramCredit[9] = new GPParameter("@UserName1", ParamInfo.USER_NAME);
                                        paramCredit[10] = new GPParameter("@DownDate", dtimeGP.ToString("yyyyMMddHHmmss"));
                                        strSQLTable = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                        SqlHelper.ExecuteNonQuery(tran, strSQLTable, paramCredit);
                                        GPParameter[] paramCompany = new GPParameter[3];
                                        // The company's running Amount grows by SumShould, while
                                        // CreditAmount is set to the same old + txtGua figure
                                        // written into the credit row.
                                        paramCompany[0] = new GPParameter("@Amount", param[4].getVal());
                                        paramCompany[1] = new GPParameter("@CreditAmount", Convert.ToDecimal(oldAmount + Convert.ToDecimal(txtGua.Text)));
                                        paramCompany[2] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                        strSQLTable = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                                        SqlHelper.ExecuteNonQuery(tran, strSQLTable, paramCompany);
                                    }
                                }
                                param[20] = new GPParameter("@IsSettle", "1");
                                param[21] = new GPParameter("@SettleType", type);
                                // Cash received depends on the settle type. Type "0" uses deposit
                                // + received − txtPriceL, type "1" uses txtDJ, types "6" and "7"
                                // use the WXZF text, and any other type uses 0. Example for "0":
                                // 100 + 200 − 30 = 270.
                                if (type == "0")
                                {
                                    param[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text));
                                }
                                else if (type == "1")
                                {
                                    param[22] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtDJ.Text));
                                }
                                else if (type == "6" || type == "7")
                                {
                                    param[22] = new GPParameter("@ReceivedCash", this.WXZF.Text);
                                }
                                else
                                {
                                    param[22] = new GPParameter("@ReceivedCash", "0");
                                }
                                // A negative cash figure, such as change larger than deposit plus
                                // payment, is stored as 0.
                                if (Convert.ToDecimal(param[22].getVal()) < 0)
                                {
                                    param[22].setVal("0");
                                }
                                param[23] = new GPParameter("@SumCost", sumPrice);
                                param[24] = new GPParameter("@MPrice", "0");
                                param[25] = new GPParameter("@Memos", txtMemo.Text);
                                param[26] = new GPParameter("@EndTime", dtimeGP.ToString("yyyy-MM-dd HH:mm:ss"));
                                // The earliest shift start in TBOrderList, as HHmm, sets the
                                // business day. A settlement before that hour counts for the
                                // previous date. Example: start "0600" and a server time of 02:30
                                // give 230 < 600, so the day before is used.
                                strSQLTable = "SELECT MIN(StartTime) FROM TBOrderList";
                                string strStartTime = SqlHelper.ExecuteScalar(strSQLTable).ToString();
                                if (strStartTime.Trim() == "")
                                {
                                    param[27] = new GPParameter("@EndWorkTime", dtimeGP.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    if (Convert.ToInt32(dtimeGP.ToString("HHmm")) < Convert.ToInt32(strStartTime))
                                    {
                                        param[27] = new GPParameter("@EndWorkTime",dtimeGP.AddDays(-1).ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        param[27] = new GPParameter("@EndWorkTime",dtimeGP.ToString("yyyyMMdd"));
                                    }
                                }
                                param[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                                param[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                                param[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                                // Shifts are sorted by StartTime, which must be four HHmm digits
                                // for the Substring calls below. With no shifts the ID is "1", and
                                // with one shift it is that shift's ID.
                                strSQLTable = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                dtTable1 = SqlHelper.ExecuteTables(strSQLTable);
                                if (dtTable1.Rows.Count == 0)
                                {
                                    param[31] = new GPParameter("@EndOrderID", "1");
                                }
                                else if (dtTable1.Rows.Count == 1)
                                {
                                    param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[0]["OrderID"].ToString());
                                }
                                else
                                {
                                    // Shift k covers from its start to the next shift's start on
                                    // the same day. The last shift also covers until the first
                                    // shift's start the next day, and any time before the first
                                    // start today. Example: shifts 0800 and 1600 put 17:00 and
                                    // 07:00 in the second shift.
                                    for (int k = 0; k < dtTable1.Rows.Count; k++)
                                    {
                                        if (k == dtTable1.Rows.Count - 1)
                                        {
                                            if ((Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtimeGP && dtimeGP < Convert.ToDateTime(dtimeGP.AddDays(1).ToString("yyyy-MM-dd ") + dtTable1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || dtimeGP < Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[k]["OrderID"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            if (Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtimeGP && dtimeGP < Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[k]["OrderID"].ToString());
                                            }
                                        }
                                    }
                                }
                                param[32] = new GPParameter("Invoice", "0");
                                // paramLishi keeps a reference to the main entry's parameters for
                                // the receipt; the non-main branch builds new arrays, so this
                                // stays intact.
                                paramLishi = param;
                            }
                            else
                            {
                                // Non-main entries in a group are closed with zero amounts,
                                // keeping only their own service fee and bonus. Their memo points
                                // to txtInputID, and their business day and shift are worked out
                                // the same way as for the main entry.
                                param[1] = new GPParameter("@ConsumPrice", "0");
                                param[2] = new GPParameter("@BaseConsume", "0");
                                param[3] = new GPParameter("@Service", aryInfo[i].ToString().Split(',')[3]);
                                if (Convert.ToDecimal(aryInfo[i].ToString().Split(',')[3]) > 0)
                                {
                                    if (aryInfo[i].ToString().Split(',')[2].Trim() != "0")//服务费入个人
                                    {
                                        GPParameter[] paramService = new GPParameter[3];
                                        paramService[0] = new GPParameter("@UserID", aryInfo[i].ToString().Split(',')[2].Trim());
                                        paramService[1] = new GPParameter("@InputID", aryInfo[i].ToString().Split(',')[0]);
                                        paramService[2] = new GPParameter("@Service", aryInfo[i].ToString().Split(',')[3]);
                                        strSQLTable = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                        SqlHelper.ExecuteNonQuery(tran, strSQLTable, paramService);
                                    }
                                }
                                param[4] = new GPParameter("@SumShould", "0");
                                param[5] = new GPParameter("@CardDisCount", "0");
                                param[6] = new GPParameter("@DisCountType", "0");
                                param[7] = new GPParameter("@DisCountCard", "");
                                param[8] = new GPParameter("@PointCard", "");
                                param[9] = new GPParameter("@PointNum", "0");
                                param[10] = new GPParameter("@SuiyiDisCount", "0");
                                param[11] = new GPParameter("@DJDisCount", "0");
                                param[12] = new GPParameter("@ReceivedCard", "0");
                                param[13] = new GPParameter("@MenberID", "");
                                param[14] = new GPParameter("@CardID", "");
                                param[15] = new GPParameter("@ReceivedTicket", "0");
                                param[16] = new GPParameter("@ReceivedIC", "0");
                                param[17] = new GPParameter("@ICCardNO", "");
                                param[18] = new GPParameter("@ReceivedCredit", "0");
                                param[19] = new GPParameter("@CompanyID", "");
                                param[20] = new GPParameter("@IsSettle", "1");
                                param[21] = new GPParameter("@SettleType", type);
                                param[22] = new GPParameter("@ReceivedCash", "0");
                                param[23] = new GPParameter("@SumCost", "0");
                                param[24] = new GPParameter("@MPrice", "0");
                                param[25] = new GPParameter("@Memos", "联合结账，结账账单号：" + txtInputID.Text);
                                param[26] = new GPParameter("@EndTime", dtimeGP.ToString("yyyy-MM-dd HH:mm:ss"));
                                strSQLTable = "SELECT MIN(StartTime) FROM TBOrderList";
                                string strStartTime = SqlHelper.ExecuteScalar(strSQLTable).ToString();
                                if (strStartTime.Trim() == "")
                                {
                                    param[27] = new GPParameter("@EndWorkTime", dtimeGP.ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    if (Convert.ToInt32(dtimeGP.ToString("HHmm")) < Convert.ToInt32(strStartTime))
                                    {
                                        param[27] = new GPParameter("@EndWorkTime", dtimeGP.AddDays(-1).ToString("yyyyMMdd"));
                                    }
                                    else
                                    {
                                        param[27] = new GPParameter("@EndWorkTime", dtimeGP.ToString("yyyyMMdd"));
                                    }
                                }
                                param[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                                param[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                                param[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                                strSQLTable = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                                dtTable1 = SqlHelper.ExecuteTables(strSQLTable);
                                if (dtTable1.Rows.Count == 0)
                                {
                                    param[31] = new GPParameter("@EndOrderID", "1");
                                }
                                else if (dtTable1.Rows.Count == 1)
                                {
                                    param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[0]["OrderID"].ToString());
                                }
                                else
                                {
                                    for (int k = 0; k < dtTable1.Rows.Count; k++)
                                    {
                                        if (k == dtTable1.Rows.Count - 1)
                                        {
                                            if ((Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtimeGP && dtimeGP < Convert.ToDateTime(dtimeGP.AddDays(1).ToString("yyyy-MM-dd ") + dtTable1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || dtimeGP < Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[k]["OrderID"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            if (Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtimeGP && dtimeGP < Convert.ToDateTime(dtimeGP.ToString("yyyy-MM-dd ") + dtTable1.Rows[k + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dtTable1.Rows[k + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            {
                                                param[31] = new GPParameter("@EndOrderID", dtTable1.Rows[k]["OrderID"].ToString());
                                            }
                                        }
                                    }
                                }
                                param[32] = new GPParameter("Invoice", "0");//是否开发票
                            }
                            // ZanshiJiezhang receives the complete parameter set and the open
                            // transaction instead of the TBCheckIn update, and the table is not
                            // freed in that mode.
                            if (chkZanshi.Checked)
                            {

                                ZanshiJiezhang(dtimeGP, param, type, tran);
                            }
                            else//设置台位结账
                            {
                                // Writes all 33 settlement values into TBCheckIn for this entry
                                // using the SQL from GetUpdateTBCheckInQuery.
                                SqlHelper.ExecuteNonQuery(tran, GetUpdateTBCheckInQuery(), param);

                                // The table's BookingID decides its next state. With no booking it
                                // goes to state 1 and gf.SetBookingId is called with "1"; with a
                                // booking it goes to state 3. Both cases clear InputID, Amount and
                                // Deposit.
                                strCom = "SELECT BookingID FROM TBTableList WHERE TableID='" + strTableID + "'";
                                object objBookingID = SqlHelper.ExecuteScalar(strCom);
                                if (objBookingID.ToString().Trim() == "")
                                {
                                    //预定修改为入住
                                    param = new GPParameter[]{
                                 new GPParameter("@TableID",strTableID),
                                 new GPParameter("@TableState",1),
                                 new GPParameter("@InputID",""),
                                 new GPParameter("@Amount","0"),
                                 new GPParameter("@CheckInTime",dtimeGP.ToString("yyyy-MM-dd HH:mm:ss")),
                                 new GPParameter("@Deposit","0")
                            };

                                    strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";

                                    SqlHelper.ExecuteNonQuery(tran, strCom, param);

                                    gf.SetBookingId(tran, strTableID, "1");
                                }
                                else
                                {
                                    //预定修改为入住
                                    param = new GPParameter[]{
                                 new GPParameter("@TableID",strTableID),
                                 new GPParameter("@TableState",3),
                                 new GPParameter("@InputID",""),
                                 new GPParameter("@Amount","0"),
                                 new GPParameter("@CheckInTime",dtimeGP.ToString("yyyy-MM-dd HH:mm:ss")),
                                 new GPParameter("@Deposit","0")
                            };

                                    strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";

                                    SqlHelper.ExecuteNonQuery(tran, strCom, param);
                                }
                            }
                            // Check-ins whose InputIDP points to this entry are marked settled
                            // with UpState 0. This runs in both the normal and the chkZanshi
                            // modes.
                            SqlHelper.ExecuteNonQuery(tran, "update TBCheckIn SET IsSettle=1,UpState=0 where  InputIDP = @InputID", new GPParameter[] { new GPParameter("@InputID", strInputID) });
                        }


                        // The server is involved only when a member amount was recorded and one
                        // card radio is checked. Points without a checked radio are committed
                        // locally without posting.
                        if (payTxt != "" && (rdoCC.Checked || rdoJF.Checked))
                        {
                            // Checked before posting, so an overdrawn balance rolls back every
                            // write made in the transaction and nothing reaches the server.
                            if (yfYue < 0 || yfJF < 0)
                            {
                                tran.Rollback();
                                ShowMsg("会员余额不足！");
                                return;
                            }
                            // The final record is VPN_ID, payTxt and the two balances joined by
                            // '≡', then '≌', the built record, '≌' and the member's first server
                            // field.
                            strRegInfo = ParamInfo.VPN_ID + "≡" + payTxt + "≡" + yfYue.ToString() + "≡" + yfJF.ToString() + "≌" + strRegInfo + "≌" + strServer[0];
                            // The local transaction is committed only after the server answers
                            // "OK"; any other answer rolls it back and ends the method without
                            // printing.
                            if (gf.addServerMemberConsum(strRegInfo) == "OK")
                            {
                                tran.Commit();
                                committed = true;
                                // With WRITECARDID set to "2", the new balances are also written
                                // to the card as the member field, yfYue and yfJF joined by '|'.
                                if (ParamInfo.WRITECARDID == "2")
                                {
                                    M1Card m1Card = new M1Card();
                                    m1Card.Write(strServer[0] + "|" + yfYue.ToString() + "|" + yfJF.ToString());
                                }
                                // payTxt is reused as the receipt's member line: server field 7,
                                // then the two new balances, joined by '≡'.
                                payTxt = strServer[7] + "≡";
                                payTxt += yfYue.ToString() + "≡";
                                payTxt += yfJF.ToString();
                                if (gvConsum.Rows.Count > 0)
                                {

                                    // The txtPriceL amount is printed only for settle type "0"
                                    // when it is positive, rounded to one decimal; for example
                                    // 12.34 prints "12.3". Otherwise "0.0" is printed.
                                    string strTItmeWXZFX = "0.0";
                                    if (Convert.ToDecimal(txtPriceL.Text) > 0 && type == "0")
                                    {
                                        strTItmeWXZFX = Convert.ToDecimal(txtPriceL.Text).ToString("0.0");
                                    }
                                    string memoOut = txtMemo.Text;
                                    // For settle type "1" with no general memo, the memo entered
                                    // in txtMemoDJ is printed instead.
                                    if (type == "1" && memoOut == "")
                                    {
                                        memoOut = txtMemoDJ.Text;
                                    }
                                    PrintCheckOutTagS("1", aryInfo, txtGuestCount.Text, paramLishi, (DataTable)gvConsum.DataSource, strTItmeWXZFX, memoOut, payTxt);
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
                            // With no member payment to post, the transaction commits at once, and
                            // printing follows under the same rules as the member path.
                            tran.Commit();
                            committed = true;
                            if (gvConsum.Rows.Count > 0)
                            {
                                string strTItmeWXZFX = "0.0";
                                if (Convert.ToDecimal(txtPriceL.Text) > 0 && type == "0")
                                {
                                    strTItmeWXZFX = Convert.ToDecimal(txtPriceL.Text).ToString("0.0");
                                }
                                string memoOut = txtMemo.Text;
                                if (type == "1" && memoOut == "")
                                {
                                    memoOut = txtMemoDJ.Text;
                                }
                                
                                PrintCheckOutTagS("1", aryInfo, txtGuestCount.Text, paramLishi, (DataTable)gvConsum.DataSource, strTItmeWXZFX, memoOut, payTxt);
                            }
                        }
                        // A non-empty dzkq member is posted to the cloud endpoint after the commit
                        // together with VPN_ID. The reply is stored but not checked, and a failure
                        // here lands in the catch as a shown message.
                        if (dzkq != "")
                        {
                            System.Collections.Specialized.NameValueCollection postValues = new System.Collections.Specialized.NameValueCollection();
                            postValues.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                            string resultStr = LoadingYun(postValues, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Zalnotia_V2/SetDianziCoupon/0");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Before the commit the transaction is rolled back and the exception
                        // rethrown to the caller. After the commit only a message is shown, and
                        // the drawer step and form close still run.
                        if (!committed)
                        {
                            tran.Rollback();
                            throw ex;
                        }
                        ShowMsg("发生错误：" + ex.Message);
                    }
                }
            }

            //步骤七：调用启钱箱指令
            if (ParamInfo.QIANXIANG == "1")
            {
                // A new PrintDocument reports the default printer's name, which is where the raw
                // command string is sent.
                PrintDocument pd = new PrintDocument();
                string n = pd.PrinterSettings.PrinterName;
                string str = "" + '\x1b' + 'p' + '\x0' + '\x3c' + '\xff';
                // The string goes to the printer unformatted through RawPrinterHelper, and only
                // when QIANXIANG is "1".
                RawPrinterHelper.SendStringToPrinter(n, str);
            }

            //结完账关闭结账界面
            this.Close();
        }
    }
}
