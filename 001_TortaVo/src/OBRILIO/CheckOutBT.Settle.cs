/*
 * Settles a table's bill in one database transaction, then prints the receipt. GetCheckOut first
 * checks member-card preconditions and form inputs, then assigns the next daily bill number. It
 * expands package items into component rows and writes consumption lines and stock changes. It
 * then inserts the bill with payment, discount, points, company-credit and shift values taken from
 * form controls. When points or a stored-card payment change a member's balances and rdoCC or
 * rdoJF is checked, the local transaction commits only after the member server answers "OK". After
 * commit it prints receipt copies and kitchen tags and closes the form with DialogResult.OK;
 * EscapeSqlString prepares values spliced into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Management;
using Newtonsoft.Json;
namespace TortaVo.OBRILIO
{
    public partial class CheckOutBT : BaseForm
    {
        #region Settle
        /// <summary>
        /// A type of "0" is the cash path: SettleType becomes "5" and cash comes from the deposit,
        /// tendered and change boxes. Any other type is stored as SettleType itself and takes cash
        /// from txtJEDJ. moling is added to DJDisCount only on non-"0" types, yet it is subtracted
        /// from the points base on every path. Every early return happens before commit or after a
        /// rollback, and leaves the form open.
        /// </summary>
        private void GetCheckOut(string type, decimal moling)
        {
            // A nonzero stored-card amount needs the member server, so the method stops when
            // ParamInfo.PING_YN is not "1". This check sits outside the try block, so a
            // non-numeric txtCard raises straight to the caller.
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {

                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            // A txtPoint.Tag that is null, blank or "0" means no points are earned. Any other
            // value is the points rate used further down, and like a card payment it needs PING_YN
            // to be "1".
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0") { }
            else
            {

                if (ParamInfo.PING_YN != "1")
                {
                    ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            #region "常量"

            // Stays empty unless points are earned or the stored card is charged. A non-empty
            // value later decides whether the member server must accept the change before commit.
            string strSubject = "";//操作科目
            #endregion
            GPParameter[] param;
            DataTable dt;
            // Filled with '≡'-separated fields for a stored-card payment, then wrapped with '≌'
            // sections before it is sent to the member server.
            string nextCode = "";
            // Receives the next TBCreditList OrderID when the bill is put on company credit.
            string newCode = "";
            try
            {
                DateTime serverTime = gf.GetServerTime();
                #region "数据检验"
                // An empty tendered box is treated as zero so the cash and receipt arithmetic
                // below can parse it.
                if (txtPriceF.Text.Trim() == "")
                {
                    txtPriceF.Text = "0";
                }

                // Any positive amount in txtSy requires a memo. A blank txtSy skips this check,
                // but it is parsed later without a guard, so it must hold a number by then.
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
                #endregion

                #region "插入数据"
                serverTime = gf.GetServerTime();
                // InputID is the date as yyyyMMdd followed by a four-digit counter, so
                // SUBSTR(InputID,1,8) selects today's bills and MAX finds the highest counter.
                strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + serverTime.ToString("yyyyMMdd") + "'";
                string countNum = SqlHelper.ExecuteScalar(strCom).ToString();// flag;
                // An empty result means no bill exists yet today, so numbering starts at 0001.
                if (countNum == "")
                {
                    txtInputID.Text = serverTime.ToString("yyyyMMdd") + "0001";
                }
                else
                {
                    // Characters 8 to 11 are the counter: a maximum ending in 0041 yields the same
                    // date prefix ending in 0042. Past 9999 the counter formats as five digits.
                    txtInputID.Text = serverTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(countNum.Substring(8, 4)) + 1).ToString("0000"));
                }
                // From here countNum is the new bill number. It is the InputID for every
                // consumption row inserted and updated below.
                countNum = txtInputID.Text;
                decimal d_py = 0;
                // Works on a copy, so rows added for package components and rows removed for the
                // packages themselves leave ds unchanged.
                DataTable tb = ds.Tables["TBConsumList"].Copy();
                // Rows with ClassID 2 and InFlag 1 are expanded into their components below.
                // Select returns rows of the copy, so they can later be removed from tb.
                DataRow[] drs = tb.Select("ClassID=2 AND InFlag=1");//渠道卡菜品
                // Points earned by this bill. The value stays 0 unless a points rate is set.
                decimal jcucc = 0;
                // A '|'-separated ClassID list from field 18 of the member record. When it is
                // empty, points are figured on txtPriceY instead.
                string md = "";
                // card_hge and card_mc start from fields 8 and 9 of the member record. They are
                // changed in memory by points and card payment, then checked and sent to the
                // server.
                decimal card_hge = 0;
                decimal card_mc = 0;
                string[] strsn = new string[] { };
                // txtName.Tag holds the member used for discount and points. The server record is
                // a '≌'-separated string, or "0" when the ID is unknown.
                if (txtName.Tag.ToString() != "")
                {
                    string ss = gf.getServerMemberInfoByID(txtName.Tag.ToString());
                    if (ss == "0")
                    {
                        ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    strsn = ss.Split('≌');
                     md = strsn[18];
                     card_hge = Convert.ToDecimal(strsn[8]);
                     card_mc = Convert.ToDecimal(strsn[9]);
                }

                // A stored-card member replaces strsn and both balances read above, so points and
                // card payment act on the card holder's record. md keeps the value from the
                // txtName member.
                if (txtCard.Tag != null && txtCard.Tag.ToString() != "")
                {
                    string ss = gf.getServerMemberInfoByID(txtCard.Tag.ToString());
                    if (ss == "0")
                    {
                        ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    strsn = ss.Split('≌');
                    
                    card_hge = Convert.ToDecimal(strsn[8]);
                    card_mc = Convert.ToDecimal(strsn[9]);
                }
                // Running line number passed to InsertConsum. It counts expanded package rows
                // first, then rows with MenuType "0".
                int flag = 0;
                #region "添加消费单"
                // Every consumption, stock, bonus, credit, bill and table write below goes through
                // gpTran. The shift and credit lookups use SqlHelper without it.
                using (GPConnection gpConnection = new GPConnection())
                {
                    using (GPTransaction gpTran = new GPTransaction(gpConnection))
                    {
                        // Set only after Commit succeeds, so the catch below rolls back
                        // uncommitted work only. An exception after commit, such as from the card
                        // writer, falls through to printing.
                        bool committed = false;
                        try
                        {
                            if (drs.Length > 0)
                            {
                                for (int una = 0; una < drs.Length; una++)//渠道卡
                                {
                                    
                                    flag++;
                                    // BuyFlag "3" rows pass 0 as the last InsertConsum argument.
                                    // Every other row passes 1, here and in the loop below.
                                    if (drs[una]["BuyFlag"].ToString().Trim() == "3")
                                    {
                                        InsertConsum(gpTran, drs[una], countNum, flag, serverTime, 0);
                                    }
                                    else
                                    {
                                        InsertConsum(gpTran, drs[una], countNum, flag, serverTime, 1);
                                    }
                                    // Loads this package's components from TBMenuCompose, joined
                                    // to ViewMenuList for name, place, stock flag and unit.
                                    strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + EscapeSqlString(drs[una]["MenuID"].ToString()) + "'";
                                    DataTable tableN = SqlHelper.ExecuteTables(strCom);
                                    for (int a = 0; a < tableN.Rows.Count; a++)
                                    {
                                        // Each component becomes a new tb row with MenuType "1"
                                        // and inherits the package's buy flag, memo and InFlag.
                                        // The next loop therefore adjusts its stock but does not
                                        // insert it as a consumption line.
                                        DataRow rt = tb.NewRow();
                                        rt["MenuID"] = tableN.Rows[a]["SubMenuID"].ToString();
                                        rt["MenuName"] = tableN.Rows[a]["MenuName"].ToString();
                                        rt["PlaceID"] = tableN.Rows[a]["PlaceID"].ToString();
                                        rt["IsStock"] = tableN.Rows[a]["IsStock"].ToString();
                                        rt["BuyFlagName"] = drs[una]["BuyFlagName"].ToString();
                                        rt["BuyFlag"] = drs[una]["BuyFlag"].ToString();
                                        rt["Memos"] = drs[una]["Memos"].ToString();
                                        rt["UnitName"] = tableN.Rows[a]["UnitName"].ToString();
                                        rt["MenuType"] = "1";
                                        rt["InFlag"] = drs[una]["InFlag"].ToString();
                                        // Component quantity is the per-package count times the
                                        // packages sold: 2 per package with 3 packages gives
                                        // Counts 6.
                                        rt["Counts"] = Convert.ToDecimal(tableN.Rows[a]["Nums"].ToString()) * Convert.ToDecimal(drs[una]["Counts"].ToString());
                                        tb.Rows.Add(rt);
                                    }
                                    // The package row leaves tb after its own InsertConsum, so the
                                    // next loop neither inserts it again nor changes its stock.
                                    tb.Rows.Remove(drs[una]);
                                }
                            }


                            // This loop also covers the components appended above. Only MenuType
                            // "0" rows are inserted, but every remaining row goes to SetStockInfo,
                            // with 1 or 0 as the last argument depending on IsStock.
                            for (int ui = 0; ui < tb.Rows.Count; ui++)//渠道客户卡菜品
                            {

                                if (tb.Rows[ui]["MenuType"].ToString().Trim() == "0")
                                {

                                    flag++;
                                    if (tb.Rows[ui]["BuyFlag"].ToString().Trim() == "3")
                                    {
                                        InsertConsum(gpTran, tb.Rows[ui], countNum, flag, serverTime, 0);
                                    }
                                    else
                                    {
                                        InsertConsum(gpTran, tb.Rows[ui], countNum, flag, serverTime, 1);
                                    }
                                }
                                if (tb.Rows[ui]["IsStock"].ToString() == "1")
                                {
                                    SetStockInfo(gpTran, tb.Rows[ui]["MenuID"].ToString(), Convert.ToDecimal(tb.Rows[ui]["Counts"].ToString()), 1, 1);
                                }
                                else
                                {
                                    SetStockInfo(gpTran, tb.Rows[ui]["MenuID"].ToString(), Convert.ToDecimal(tb.Rows[ui]["Counts"].ToString()), 1, 0);
                                }
                            }
                            #endregion
                            #region "添加账单"
                            // Parameters are filled mostly in index order, except 22, which needs
                            // the gift total summed in the grid loop further down. All 48 go to
                            // the statement from GetInserTBCheckInQuery.
                            param = new GPParameter[48];
                            param[0] = new GPParameter("@InputID", txtInputID.Text);
                            param[1] = new GPParameter("@CheckInFlag", "0");
                            param[2] = new GPParameter("@TableID", id_);
                            param[3] = new GPParameter("@GuestCount", ds.Tables["tbCheckIn"].Rows[0]["GuestCount"].ToString());
                            param[4] = new GPParameter("@GuestName", "");
                            param[5] = new GPParameter("@StrTime", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            // StartTime values in TBOrderList are four-digit HHmm text, and before
                            // the earliest one the bill belongs to the previous business day. With
                            // an earliest start of 0600, a bill at 02:30 compares 230 < 600 and
                            // takes the prior date.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            string orderStartTime = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (orderStartTime.Trim() == "")
                            {
                                param[6] = new GPParameter("@StrWorkTime", serverTime.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                if (Convert.ToInt32(serverTime.ToString("HHmm")) < Convert.ToInt32(orderStartTime))
                                {
                                    param[6] = new GPParameter("@StrWorkTime", serverTime.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    param[6] = new GPParameter("@StrWorkTime", serverTime.ToString("yyyyMMdd"));
                                }
                            }
                            param[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
                            param[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            param[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
                            param[10] = new GPParameter("@StrOrderID", "1");
                            // Picks the shift. With none configured it uses "1", and a single
                            // shift always matches. Otherwise rows sorted by start time are
                            // tested, and each match overwrites param[10], so the last match wins.
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dt1 = SqlHelper.ExecuteTables(strCom);
                            if (dt1.Rows.Count == 0)
                            {
                                param[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else if (dt1.Rows.Count == 1)
                            {
                                param[10] = new GPParameter("@StrOrderID", dt1.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                for (int b = 0; b < dt1.Rows.Count; b++)
                                {
                                    if (b == dt1.Rows.Count - 1)//最后一行
                                    {
                                        // The last shift spans midnight. It matches from its start
                                        // today until the first shift's start tomorrow, or at any
                                        // time before the first shift's start today.
                                        if ((Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt1.Rows[b]["StartTime"].ToString().Substring(0, 2) + ":" + dt1.Rows[b]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime
                                            && serverTime < Convert.ToDateTime(serverTime.AddDays(1).ToString("yyyy-MM-dd ") + dt1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            || serverTime < Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt1.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt1.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[10] = new GPParameter("@StrOrderID", dt1.Rows[b]["OrderID"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Here the upper bound is the next shift's start on the
                                        // following day, so every shift whose start has passed
                                        // today matches. With ascending starts, the last such row
                                        // remains, and that is the current shift.
                                        if (Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt1.Rows[b]["StartTime"].ToString().Substring(0, 2) + ":" + dt1.Rows[b]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime
                                            && serverTime < Convert.ToDateTime(serverTime.AddDays(1).ToString("yyyy-MM-dd ") + dt1.Rows[b + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt1.Rows[b + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[10] = new GPParameter("@StrOrderID", dt1.Rows[b]["OrderID"].ToString());

                                        }
                                    }
                                }

                            }
                            param[11] = new GPParameter("@GroupID", "");
                            param[12] = new GPParameter("@ConsumPrice", txtPrice.Text);
                            param[13] = new GPParameter("@BaseConsume", txtMin.Text);
                            param[14] = new GPParameter("@Service", txtService.Text);
                            // A positive service charge also writes a TBWaiterBonus row for the
                            // current user inside the same transaction.
                            if (Convert.ToDecimal(txtService.Text) > 0)
                            {
                                GPParameter[] paramw = new GPParameter[3];
                                paramw[0] = new GPParameter("@UserID", ParamInfo.USER_ID);
                                paramw[1] = new GPParameter("@InputID", InputID);
                                paramw[2] = new GPParameter("@Service", txtService.Text);
                                strCom = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                SqlHelper.ExecuteNonQuery(gpTran, strCom, paramw);
                            }
                            param[15] = new GPParameter("@Rate", "0");
                            // The amount due is the larger of consumption and minimum charge, plus
                            // service. Consumption 80, minimum 100 and service 10 give SumShould
                            // 110.
                            if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal((Convert.ToDecimal(txtMin.Text))))
                            {
                                param[16] = new GPParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                            }
                            else
                            {
                                param[16] = new GPParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                            }
                            param[17] = new GPParameter("@CardDisCount", txtSale.Text);
                            param[18] = new GPParameter("@DisCountType", "");
                            param[19] = new GPParameter("@DisCountCard", "");
                            param[20] = new GPParameter("@PointCard", "");
                            param[21] = new GPParameter("@PointNum", "0");
                            // DJDisCount is sswrY minus sswrL. Non-cash types add moling to it.
                            if (type == "0")
                            {
                                param[23] = new GPParameter("@DJDisCount", Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL));
                            }
                            else
                            {
                                param[23] = new GPParameter("@DJDisCount", moling + Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL));
                            }
                            param[24] = new GPParameter("@ReceivedCard", txtCard.Text);
                            param[25] = new GPParameter("@MenberID", "");
                            // When a discount amount is present, the discount type comes from
                            // cmbDisCount, with "0" stored as empty. The card and points details
                            // then depend on btnFind.Tag.
                            if (Convert.ToDecimal(txtSale.Text) > 0)
                            {
                                if (cmbDisCount.SelectedValue.ToString().Trim() == "0")
                                {
                                    param[18] = new GPParameter("@DisCountType", "");
                                }
                                else
                                {
                                    param[18] = new GPParameter("@DisCountType", cmbDisCount.SelectedValue.ToString());
                                }
                                // An empty btnFind.Tag stores no discount card and skips points on
                                // this branch, even when a points rate is set.
                                if (btnFind.Tag.ToString().Trim() == "")
                                {
                                    param[19] = new GPParameter("@DisCountCard", "");
                                }
                                else
                                {

                                    // A discount card is recorded only when txtDisCount.Tag is set
                                    // and not "0". The member ID then comes from txtName.Tag.
                                    if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                                    {
                                        param[19] = new GPParameter("@DisCountCard", "");
                                    }
                                    else
                                    {
                                        param[19] = new GPParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                        param[25] = new GPParameter("@MenberID", txtName.Tag);
                                    }

                                    if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                    {
                                        param[20] = new GPParameter("@PointCard", "");
                                        param[21] = new GPParameter("@PointNum", "0");
                                    }
                                    else
                                    {
                                        param[25] = new GPParameter("@MenberID", txtName.Tag);
                                        // Points base: with an empty md it is txtPriceY. Otherwise
                                        // it is the sum of Price over grid rows whose ClassID
                                        // appears in md.
                                        if (md == "")
                                        {
                                            jcucc = Convert.ToDecimal(txtPriceY.Text);
                                        }
                                        else
                                        {
                                            for (int vt = 0; vt < gvConsum.Rows.Count; vt++)
                                            {

                                                // The match expects each ID in md to be followed by
                                                // '|', and the leading '|' lets the first entry
                                                // match. With md "3|7|", ClassID 7 is found in
                                                // "|3|7|", while ClassID 73 is not.
                                                if (("|" + md).IndexOf("|" + gvConsum.Rows[vt].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                {
                                                    jcucc += Convert.ToDecimal(gvConsum.Rows[vt].Cells["Price"].Value);
                                                }
                                            }
                                        }
                                        // Points = (base − coupon − txtSy − moling) × rate,
                                        // floored at zero. Base 200, coupon 20, txtSy 10, moling 0
                                        // and rate 0.5 give 85.
                                        jcucc = (jcucc - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                        if (jcucc < 0)
                                        {
                                            jcucc = 0;
                                        }
                                        // Earned points are added to card_hge in memory.
                                        // strSubject becomes the member ID, which later triggers
                                        // the server update when rdoCC or rdoJF is checked.
                                        card_hge += jcucc;
                                        strSubject = txtName.Tag.ToString();
                                        param[20] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                        param[21] = new GPParameter("@PointNum", jcucc);
                                    }
                                }

                            }
                            else
                            {
                                // Without a discount amount, type and card are stored empty.
                                // Points follow the same rules as the branch above, but without
                                // the btnFind.Tag condition.
                                param[18] = new GPParameter("@DisCountType", "");
                                param[19] = new GPParameter("@DisCountCard", "");
                                if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                {
                                    param[20] = new GPParameter("@PointCard", "");
                                    param[21] = new GPParameter("@PointNum", "0");
                                }
                                else
                                {
                                    param[25] = new GPParameter("@MenberID", txtName.Tag);
                                    if (md == "")
                                    {
                                        jcucc = Convert.ToDecimal(txtPriceY.Text);
                                    }
                                    else
                                    {
                                        for (int vt = 0; vt < gvConsum.Rows.Count; vt++)
                                        {

                                            if (("|" + md).IndexOf("|" + gvConsum.Rows[vt].Cells["ClassID"].Value.ToString() + "|") > -1)
                                            {
                                                jcucc += Convert.ToDecimal(gvConsum.Rows[vt].Cells["Price"].Value);
                                            }
                                        }
                                    }
                                    jcucc = (jcucc - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                    if (jcucc < 0)
                                    {
                                        jcucc = 0;
                                    }
                                    card_hge += jcucc;
                                    strSubject = txtName.Tag.ToString();
                                    param[20] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim());
                                    param[21] = new GPParameter("@PointNum", jcucc);
                                }
                            }
                            param[26] = new GPParameter("@CardID", "");
                            // A stored-card payment overrides MenberID with the card holder and
                            // records chkCard.Tag as CardID.
                            if (Convert.ToDecimal(txtCard.Text) == 0)
                            {
                                param[26] = new GPParameter("@CardID", "");
                            }
                            else
                            {
                                param[25] = new GPParameter("@MenberID", txtCard.Tag);
                                param[26] = new GPParameter("@CardID", chkCard.Tag);
                                // rdoCC takes the payment from card_mc, otherwise from card_hge.
                                // Either balance may go negative here; it is checked just before
                                // commit.
                                if (rdoCC.Checked)
                                {
                                    card_mc -= Convert.ToDecimal(txtCard.Text);
                                    strSubject = txtCard.Tag.ToString();
                                }
                                else
                                {
                                    card_hge -= Convert.ToDecimal(txtCard.Text);
                                    strSubject = txtCard.Tag.ToString();
                                }

                                // The card record starts with the card member, chkCard.Tag, the
                                // shop name, 3 when rdoCC is checked or 5 otherwise, two zeros and
                                // the bill number.
                                nextCode = txtCard.Tag.ToString() + "≡";
                                nextCode = nextCode + chkCard.Tag.ToString() + "≡";
                                nextCode = nextCode + ParamInfo.SHOP_NM + "≡";
                                if (rdoCC.Checked)
                                {
                                    nextCode = nextCode + "3≡";
                                }
                                else
                                {
                                    nextCode = nextCode + "5≡";
                                }

                                nextCode = nextCode + "0≡";
                                nextCode = nextCode + "0≡";
                                nextCode = nextCode + txtInputID.Text.Trim() + "≡";
                                // SumShould is reused here, so the card record and the bill carry
                                // the same amount due.
                                nextCode += param[16].getVal() + "≡";
                                // The payment goes into the first of two amount slots under rdoCC
                                // and into the second otherwise, with 0 in the other slot.
                                if (rdoCC.Checked)
                                {
                                    nextCode = nextCode + txtCard.Text + "≡";
                                    nextCode = nextCode + "0≡";
                                }
                                else
                                {
                                    nextCode = nextCode + "0≡";
                                    nextCode = nextCode + txtCard.Text + "≡";
                                }
                                // Fixed blank and zero placeholders follow, then the new card_mc
                                // and card_hge, then the operator's ID and name. Positions come
                                // from this order alone, so moving or adding a field shifts every
                                // field after it.
                                nextCode += "≡";
                                nextCode += "0≡";
                                nextCode += "0≡";
                                nextCode += "≡";
                                nextCode += "≡";
                                nextCode += "0≡";
                                // card_hge here already includes any points added above as well as
                                // this payment.
                                nextCode = nextCode + card_mc.ToString() + "≡";
                                nextCode = nextCode + card_hge.ToString() + "≡";
                                nextCode += "≡";
                                nextCode = nextCode + ParamInfo.USER_ID + "≡";
                                nextCode = nextCode + ParamInfo.USER_NAME + "≡";


                            }
                            param[27] = new GPParameter("@ReceivedTicket", txtCoupon.Text);
                            param[28] = new GPParameter("@ReceivedIC", txtBank.Text);
                            param[29] = new GPParameter("@ICCardNO", txtBank.Tag.ToString().Trim());
                            param[30] = new GPParameter("@ReceivedCredit", txtGua.Text);
                            param[31] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            // A non-empty txtGua.Tag names the credit company. The credit amount
                            // is booked as a TBCreditList row and added to that company's totals.
                            if (txtGua.Tag.ToString().Trim() != "")
                            {

                                #region "单位挂账"
                                strCom = "SELECT CreditAmount FROM TBCreditCompany WHERE CompanyID='" + EscapeSqlString(txtGua.Tag.ToString().Trim()) + "'";
                                decimal d1 = Convert.ToDecimal(SqlHelper.ExecuteScalar(strCom));
                                // OrderID is SHOP_ID, then yyMM, then a four-digit counter. With a
                                // two-character SHOP_ID, the shop is SUBSTR(OrderID,1,2) and the
                                // month is SUBSTR(OrderID,3,4); the shop part is compared
                                // upper-cased.
                                strCom = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID='" + EscapeSqlString(txtGua.Tag.ToString()) + "' AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + EscapeSqlString(ParamInfo.SHOP_ID.ToUpper()) + "' AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",4)='" + serverTime.ToString("yyMM") + "'";
                                newCode = SqlHelper.ExecuteScalar(strCom).ToString();
                                if (newCode.Trim() == "")
                                {
                                    newCode = ParamInfo.SHOP_ID + serverTime.ToString("yyMM") + "0001";
                                }
                                else
                                {
                                    // The last four characters are the counter: a maximum ending
                                    // in 0007 gives the next code ending in 0008. When none exists
                                    // this month, numbering starts at 0001.
                                    newCode = ParamInfo.SHOP_ID + serverTime.ToString("yyMM") + (Convert.ToInt32(Convert.ToInt32(newCode.Substring(newCode.Length - 4)) + 1).ToString("0000"));
                                }
                                newCode = newCode.ToUpper();
                                GPParameter[] paramc = new GPParameter[11];
                                paramc[0] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                paramc[1] = new GPParameter("@OrderID", newCode);
                                paramc[2] = new GPParameter("@InputID", txtInputID.Text.Trim());
                                paramc[3] = new GPParameter("@Amount", param[16].getVal());
                                paramc[4] = new GPParameter("@CreditAmount", txtGua.Text);
                                // The new credit balance is the company's previous CreditAmount
                                // plus this bill's credit: 500 and 120 give 620. It is written to
                                // the list row and to TBCreditCompany below.
                                paramc[5] = new GPParameter("@BalanceAmount", d1 + Convert.ToDecimal(txtGua.Text));
                                paramc[6] = new GPParameter("@InDate", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                paramc[7] = new GPParameter("@InUser", ParamInfo.USER_ID);
                                paramc[8] = new GPParameter("@UserName0", ParamInfo.USER_NAME);
                                paramc[9] = new GPParameter("@UserName1", ParamInfo.USER_NAME);
                                paramc[10] = new GPParameter("@DownDate", serverTime.ToString("yyyyMMddHHmmss"));
                                strCom = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                                SqlHelper.ExecuteNonQuery(gpTran, strCom, paramc);
                                GPParameter[] paramu = new GPParameter[3];
                                paramu[0] = new GPParameter("@Amount", param[16].getVal());
                                paramu[1] = new GPParameter("@CreditAmount", Convert.ToDecimal(d1 + Convert.ToDecimal(txtGua.Text)));
                                paramu[2] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                                // Amount grows by the full amount due, while CreditAmount is
                                // overwritten with the balance computed above rather than
                                // incremented in SQL.
                                strCom = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                                SqlHelper.ExecuteNonQuery(gpTran, strCom, paramu);
                                #endregion
                            }
                            param[32] = new GPParameter("@IsSettle", "2");
                            // On the cash path, cash received is deposit plus tendered minus
                            // change: deposit 50, tendered 200 and change 30 give 220. Other types
                            // take txtJEDJ as it is.
                            if (type == "0")
                            {
                                param[33] = new GPParameter("@SettleType", "5");
                                param[34] = new GPParameter("@ReceivedCash", (Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text))));
                            }
                            else
                            {
                                param[33] = new GPParameter("@SettleType", type);
                                param[34] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtJEDJ.Text));
                            }
                            if (Convert.ToInt32(param[34].getVal()) < 0)
                            {
                                param[34].setVal("0");
                            }
                            // One pass over the grid does three things. It sums cost as CPrice ×
                            // Counts × CountFlag, writes each line's ZPrice into SPrice for the
                            // new bill, and totals gift lines (BuyFlag "3") at SPrice × Counts.
                            decimal decimalCost = 0;
                            for (int i = 0; i < gvConsum.Rows.Count; i++)
                            {
                                decimalCost += Convert.ToDecimal(gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value);
                                GPParameter[] paramp = new GPParameter[3];
                                paramp[0] = new GPParameter("@SPrice", gvConsum.Rows[i].Cells["ZPrice"].Value.ToString());
                                paramp[1] = new GPParameter("@InputID", countNum);
                                paramp[2] = new GPParameter("@OrderNo", gvConsum.Rows[i].Cells["OrderNo"].Value.ToString());
                                // Rows are matched by the new bill number and the grid's OrderNo,
                                // and UpState is reset to 0 on each one.
                                strCom = "UPDATE TBConsumList SET SPrice=@SPrice,UpState=0 WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                                SqlHelper.ExecuteNonQuery(gpTran, strCom, paramp);


                                if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                                {
                                    d_py = d_py + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);
                                }
                            }
                            // The gift total joins txtSy as SuiyiDisCount, which is why this
                            // parameter is set only after the loop.
                            param[22] = new GPParameter("@SuiyiDisCount", Convert.ToDecimal(txtSy.Text) + d_py);
                            param[35] = new GPParameter("@SumCost", decimalCost);
                            param[36] = new GPParameter("@MPrice", "0");
                            param[37] = new GPParameter("@Memos", txtMemo.Text);
                            param[38] = new GPParameter("@EndTime", serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The closing business date and shift are recomputed from the same
                            // serverTime with the same queries as the opening values.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            orderStartTime = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (orderStartTime.Trim() == "")
                            {
                                param[39] = new GPParameter("@EndWorkTime", serverTime.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                if (Convert.ToInt32(serverTime.ToString("HHmm")) < Convert.ToInt32(orderStartTime))
                                {
                                    param[39] = new GPParameter("@EndWorkTime", serverTime.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    param[39] = new GPParameter("@EndWorkTime", serverTime.ToString("yyyyMMdd"));
                                }
                            }

                            param[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                            param[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            param[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            dt = SqlHelper.ExecuteTables(strCom);
                            if (dt.Rows.Count == 0)
                            {
                                param[43] = new GPParameter("@EndOrderID", "1");
                            }
                            else if (dt.Rows.Count == 1)
                            {
                                param[43] = new GPParameter("@EndOrderID", dt.Rows[0]["OrderID"].ToString());
                            }
                            else
                            {
                                for (int b = 0; b < dt.Rows.Count; b++)
                                {
                                    if (b == dt.Rows.Count - 1)//最后一行
                                    {
                                        if ((Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt.Rows[b]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[b]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime
                                            && serverTime < Convert.ToDateTime(serverTime.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                            || serverTime < Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[43] = new GPParameter("@EndOrderID", dt.Rows[b]["OrderID"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Here a middle shift matches only between its own start
                                        // and the next shift's start on the same day.
                                        if (Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt.Rows[b]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[b]["StartTime"].ToString().Substring(2, 2) + ":00") <= serverTime
                                            && serverTime < Convert.ToDateTime(serverTime.ToString("yyyy-MM-dd ") + dt.Rows[b + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[b + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        {
                                            param[43] = new GPParameter("@EndOrderID", dt.Rows[b]["OrderID"].ToString());

                                        }
                                    }
                                }

                            }
                            param[44] = new GPParameter("@Invoice", "0");
                            param[45] = new GPParameter("@Deposit", "0");
                            param[46] = new GPParameter("@FanDate", "1900-01-01");
                            param[47] = new GPParameter("@InputIDP", txtInputID.Text);
                            SqlHelper.ExecuteNonQuery(gpTran, GetInserTBCheckInQuery(), param);
                            GPParameter[] paramt = new GPParameter[2];
                            // Marks the table with state 2. CheckInTime comes from the local
                            // clock, unlike the serverTime used for the bill.
                            paramt[0] = new GPParameter("@CheckInTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            paramt[1] = new GPParameter("@TableID", id_);
                            strCom = "UPDATE TBTableList SET TableState=2,CheckInTime=@CheckInTime WHERE TableID=@TableID";
                            SqlHelper.ExecuteNonQuery(gpTran, strCom, paramt);
                            #endregion
                            #region "更新餐台信息"
                            GPParameter[] paramd = new GPParameter[3];
                            paramd[0] = new GPParameter("@Amount", txtPrice.Text);
                            paramd[1] = new GPParameter("@Deposit", param[34].getVal().ToString());
                            paramd[2] = new GPParameter("@TableID", id_);
                            // Adds the consumption to the table's Amount and subtracts the cash
                            // received, as stored in param[34], from its Deposit.
                            strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                            SqlHelper.ExecuteNonQuery(gpTran, strCom, paramd);
                            #endregion
                            // Balances go to the member server only when points or a card payment
                            // set strSubject and rdoCC or rdoJF is checked. Otherwise the local
                            // writes commit directly.
                            if (strSubject != "" && (rdoCC.Checked || rdoJF.Checked))
                            {
                                // Both balances already include points and card payment, so a
                                // negative one undoes every write of this settlement.
                                if (card_hge < 0 || card_mc < 0)
                                {
                                    gpTran.Rollback();
                                    ShowMsg("会员余额不足！");
                                    return;
                                }
                                // Three '≌'-separated parts are sent: VPN_ID, member and both
                                // balances joined with '≡', then the card record, then field 0 of
                                // the member record.
                                nextCode = ParamInfo.VPN_ID + "≡" + strSubject + "≡" + card_hge.ToString() + "≡" + card_mc.ToString() + "≌" + nextCode + "≌" + strsn[0];
                                // The local commit waits for the server's "OK", so a server
                                // failure rolls back the bill, consumption, stock and credit
                                // writes.
                                if (gf.addServerMemberConsum(nextCode) == "OK")
                                {
                                    gpTran.Commit();
                                    committed = true;
                                    // When WRITECARDID is "2", field 0 and both new balances are
                                    // written to the card as '|'-separated text.
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card mm = new M1Card();
                                        mm.Write(strsn[0] + "|" + card_hge.ToString()+ "|" + card_mc.ToString());
                                    }
                                    // strSubject now holds field 7 of the member record and the
                                    // two new balances.
                                    strSubject = strsn[7] + "≡" + card_hge.ToString()+ "≡" + card_mc.ToString();
                                }
                                else
                                {
                                    ShowMsg("服务器会员信息保存失败！");
                                    gpTran.Rollback();
                                    return;
                                }
                                
                            }
                            else
                            {
                                gpTran.Commit();
                                committed = true;
                            }

                        }
                        catch (Exception ex)
                        {
                            ShowMsg("发生错误：" + ex.Message);
                            // Before commit, an error rolls back and leaves the form open. After
                            // commit, the message is shown and printing still runs.
                            if (!committed)
                            {
                                gpTran.Rollback();
                                return;
                            }
                        }
                    }
                }
                #endregion
                #region "账单打印处理"
                // The receipt is built only when the grid has lines. str has 16 slots, and a slot
                // stays null when its line does not apply.
                if (gvConsum.Rows.Count > 0)
                {
                    string[] str = new string[16];
                    str[0] = "账单号：" + txtInputID.Text.Trim();
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        str[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                    }
                    else
                    {
                        // With PRINTNUMTYPE other than "0", the receipt shows the four-digit
                        // counter from the bill number instead of the table.
                        str[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                    }

                    // The payable amount starts from txtPriceY, and each non-cash payment and
                    // txtSy are subtracted as their lines are added. 300 with card 100 and coupon
                    // 50 leaves 150.
                    decimal decimalAmount = Convert.ToDecimal(txtPriceY.Text);
                    str[2] = "消费 总 额：" + txtPrice.Text;
                    // The minimum-charge line appears only when consumption is below the minimum.
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        str[3] = "最低 消 费：" + txtMin.Text;
                    }
                    if (Convert.ToDecimal(txtDeposit.Text) > 0)
                    {
                        str[4] = "押金 金 额：" + txtDeposit.Text;
                    }
                    if (Convert.ToDecimal(txtService.Text) > 0)
                    {
                        str[5] = "服  务  费：" + txtService.Text;
                    }
                    if (Convert.ToDecimal(txtSale.Text) > 0)
                    {
                        if (cmbDisCount.SelectedValue.ToString() == "0")
                        {
                            str[6] = "会员卡打折：" + txtSale.Text;
                        }
                        else
                        {
                            if (txtName.Tag.ToString().Trim() == "")
                            {
                                str[6] = "方案 打 折：" + txtSale.Text;
                            }
                            else
                            {
                                str[6] = "打折方案/会员卡打折：" + txtSale.Text;
                            }

                        }

                    }
                    if (Convert.ToDecimal(txtCard.Text) > 0)
                    {
                        str[7] = "存储卡支付：" + txtCard.Text;
                        decimalAmount -= Convert.ToDecimal(txtCard.Text);
                    }
                    if (Convert.ToDecimal(txtCoupon.Text) > 0)
                    {
                        str[8] = "代金券卡支付：" + txtCoupon.Text;
                        decimalAmount -= Convert.ToDecimal(txtCoupon.Text);
                    }
                    if (Convert.ToDecimal(txtBank.Text) > 0)
                    {
                        str[9] = "银行卡支付：" + txtBank.Text;
                        decimalAmount -= Convert.ToDecimal(txtBank.Text);
                    }
                    if (Convert.ToDecimal(txtGua.Text) > 0)
                    {
                        str[10] = "单位 挂 账：" + txtGua.Text;
                        decimalAmount -= Convert.ToDecimal(txtGua.Text);
                    }
                    if (Convert.ToDecimal(txtSy.Text) > 0)
                    {
                        str[11] = "任意 打 折：" + txtSy.Text;
                        decimalAmount -= Convert.ToDecimal(txtSy.Text);
                    }
                    // A positive gift total takes over slot 11 from the txtSy line, although txtSy
                    // was already subtracted from the payable amount.
                    if (Convert.ToDecimal(d_py) > 0)
                    {
                        str[11] = "赠送 金 额：" + d_py.ToString("0.0");
                    }
                    // The cash path prints the payable amount, plus tendered and change only when
                    // something was tendered. Other types print moling and show txtJEDJ as both
                    // payable and received, with zero change.
                    if (type == "0")
                    {
                        str[12] = "应付 金 额：" + decimalAmount.ToString("0.0");
                        if (Convert.ToDecimal(txtPriceF.Text) != 0)
                        {
                            str[13] = "实收 现 金：" + Convert.ToDecimal(txtPriceF.Text).ToString("0.0");
                            str[14] = "找零 金 额：" + Convert.ToDecimal(txtPriceL.Text).ToString("0.0");
                        }
                    }
                    else
                    {
                        str[12] = "抹零 金 额：" + moling.ToString("0.0");
                        str[13] = "应付 金 额：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        str[14] = "实收 现 金：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        str[15] = "找零 金 额：0.0";
                    }

                    DataTable dtPrint = CreatePrintTable(1);
                    #region "初始化打印表"
                    // Paper_tp of place '01' picks the line format. With "0", every printed line
                    // shows SPrice × Counts.
                    string strPayt = SqlHelper.ExecuteScalar("select  Paper_tp from TBPlace where PlaceID='01'").ToString();
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        // Normal lines (BuyFlag 1 or 5) print price, quantity and line total.
                        // Returned (2) and transferred (4) lines print at 0.0 only when PRINTBACK
                        // is "0" or "2". Gift lines (3) always print at 0.0.
                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                        {
                            DataRow dr = dtPrint.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();
                            if (strPayt == "0")
                            {
                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                            }
                            else
                            {
                                // With PRINT_MEM_PRICE "1" and a discount selected, a line shows
                                // both prices and totals by ZPrice. SPrice 30, ZPrice 27 and
                                // Counts 2 print "30(27)×2" and 54.0.
                                if (ParamInfo.PRINT_MEM_PRICE == "1" && cmbDisCount.SelectedValue.ToString() != "0")
                                {
                                    dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "(" + gvConsum.Rows[i].Cells["ZPrice"].Value.ToString() + ")×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                    dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                                }
                                else
                                {
                                    dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                    dr["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");
                                }
                            }
                            dtPrint.Rows.Add(dr);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                            {
                                DataRow dr = dtPrint.NewRow();
                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";
                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = "0.0";
                                dtPrint.Rows.Add(dr);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                            {
                                DataRow dr = dtPrint.NewRow();
                                dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";
                                dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                                dr["PC"] = "0.0";
                                dtPrint.Rows.Add(dr);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            DataRow dr = dtPrint.NewRow();
                            dr["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(赠)";
                            dr["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();
                            dr["PC"] = "0.0";
                            dtPrint.Rows.Add(dr);
                        }
                    }
                    #endregion

                    // Print_cnt of place '01' sets how many receipt copies print; 0 prints none.
                    int printnum = Convert.ToInt32(SqlHelper.ExecuteScalar("select Print_cnt FROM TBPlace WHERE PlaceID='01'"));
                    for (int i = 0; i < printnum; i++)
                    {
                        PrintCheckOutTag(dtPrint, str);
                    }

                }

                // Kitchen tags print whether or not the grid had lines.
                PrintCookTag();
                #endregion
                // With QIANXIANG "1", a fixed control sequence is sent as raw text to the default
                // printer.
                if (ParamInfo.QIANXIANG == "1")
                {
                    PrintDocument pd = new PrintDocument();
                    string printerName = pd.PrinterSettings.PrinterName;
                    string strCd = "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255;
                    RawPrinterHelper.SendStringToPrinter(printerName, strCd);
                }
                // Reached after commit, including when an error followed the commit, so the caller
                // sees OK in both cases.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: ab'c becomes
        /// ab''c, and null becomes an empty string.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
