/*
 * Settles a table's bill at checkout in one database transaction, then prints the receipt.
 * GetCheckOut first checks member-card use and the discount memo, assigns the next daily bill
 * number and loads member balances through gf. Inside the transaction it does the following:
 * writes consumption lines, expanding rows with ClassID 2 and InFlag 1 into their TBMenuCompose
 * components; adjusts stock; records any service bonus and company credit; inserts the TBCheckIn
 * row; and updates the table. When a member card or points are involved, the new balances go to
 * the server first, and the local transaction commits only on an "OK" reply. After that it prints
 * receipt copies and kitchen tags, may send the drawer string, and closes the form with
 * DialogResult.OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using Newtonsoft.Json;
using System.Drawing.Printing;
namespace TortaVo.OBRILIO
{
    public partial class CheckOutB : BaseForm
    {
        private void GetCheckOut(string type, decimal moling)
        {
           
            #region 优惠方式判断
            // A stored-value payment needs the member server. When ParamInfo.PING_YN is not "1",
            // checkout stops here, before a bill number is taken. txtCard.Text must hold a number,
            // because this conversion runs before the try block.
            if (Convert.ToDecimal(txtCard.Text) != 0)
            {
                if (ParamInfo.PING_YN != "1")
                {
                    this.ShowMsg("因服务器无法连接，不能使用会员卡功能！");

                    return;
                }
            }
            // Runs the same server check for earning points. txtPoint.Tag holds the points rate
            // used further down; null, blank or "0" means no points, and the check is skipped.
            if (!(txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0"))
            {
                if (ParamInfo.PING_YN != "1")
                {
                    this.ShowMsg("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
            }
            #endregion

            String strSql = "";
            GPParameter[] para;
            DataTable dt;
            string inputID = "";
            // strCon carries the card transaction record into the sync message. inputID stays
            // empty unless points or a stored-value payment apply, and that empty value decides
            // whether a sync happens.
            string strCon = "";
            DateTime dtServer;
            try
            {
                dtServer = gf.GetServerTime();
                #region 数字转化
                // A blank tendered amount becomes "0" so that the cash and change conversions for
                // type "0" and for printing do not fail.
                if (txtPriceF.Text.Trim() == "")
                {
                    txtPriceF.Text = "0";
                }
                // A free discount in txtSy above zero must have a memo. The memo is stored in
                // @Memos on the bill.
                if (txtSy.Text.Trim() != "")
                {
                    if (Convert.ToDecimal(txtSy.Text) > 0)
                    {
                        if (txtMemo.Text.Trim() == "")
                        {
                            this.ShowMsg("请输入进行任意打折的备注信息！");
                            return;

                        }
                    }
                }

                #endregion


                #region 账单编号初始化
                dtServer = gf.GetServerTime();
                // The bill number is the server date as yyyyMMdd followed by a four-digit counter
                // that restarts each day. It is taken from the largest InputID with today's
                // prefix.
                strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + dtServer.ToString("yyyyMMdd") + "'";

                string sInputid = SqlHelper.ExecuteScalar(strCom).ToString();
                // An empty result means no bill yet today, so the counter starts at 0001.
                if (sInputid == "")
                {
                    txtInputID.Text = dtServer.ToString("yyyyMMdd") + "0001";
                }
                else
                {
                    // Digits 9 to 12 of the day's largest number are incremented. A maximum ending
                    // in 0041 gives a new number ending in 0042.
                    txtInputID.Text = dtServer.ToString("yyyyMMdd") + Convert.ToInt32(Convert.ToInt32(sInputid.Substring(8, 4)) + 1).ToString("0000");
                }
                // sInputid keys every TBConsumList row written below and the grid price updates
                // after them.
                sInputid = txtInputID.Text;
                #endregion

                #region 判断套餐中是否加入了赠菜如果有定义赠菜金额
                // zengsong collects the value of BuyFlag 3 rows from the grid and is later added
                // to @SuiyiDisCount. i numbers the consumption lines across both insert loops.
                decimal zengsong = 0;
                // Working on a copy lets component rows be added and parent rows removed without
                // changing ds.Tables["TBConsumList"]. Rows with ClassID=2 AND InFlag=1 are the
                // ones expanded.
                DataTable dtConsum = ds.Tables["TBConsumList"].Copy();
                DataRow[] dr_A = dtConsum.Select("ClassID=2 AND InFlag=1");
                int i = 0;
                decimal jifen = 0;
                string key = "";
                decimal jifenye = 0;
                decimal cardmoney = 0;
                string[] cardinfo = new string[0];

                #region 会员信息
                // Member data comes back as one string split on '≌'. Index 8 feeds jifenye, index
                // 9 cardmoney and index 18 key; index 0 and index 7 are read after the commit. A
                // reply of "0" means the card was not found, and the loading form is closed before
                // returning.
                if (txtName.Tag.ToString() != "")
                {
                    string memberInfo = gf.getServerMemberInfoByID(txtName.Tag.ToString());
                    if (memberInfo == "0")
                    {
                        this.ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    cardinfo = memberInfo.Split('≌');
                    jifenye = Convert.ToDecimal(cardinfo[8]);
                    cardmoney = Convert.ToDecimal(cardinfo[9]);
                    key = cardinfo[18];
                }
                // A card in txtCard.Tag replaces cardinfo, jifenye and cardmoney from txtName.Tag
                // when both are set. key still keeps the value read for txtName.Tag.
                if (txtCard.Tag != null && txtCard.Tag.ToString() != "")
                {
                    string memberInfo = gf.getServerMemberInfoByID(txtCard.Tag.ToString());
                    if (memberInfo == "0")
                    {
                        this.ShowMsg("会员卡号不正确！");
                        LoadingHelper.CloseForm();
                        return;
                    }
                    cardinfo = memberInfo.Split('≌');
                    jifenye = Convert.ToDecimal(cardinfo[8]);
                    cardmoney = Convert.ToDecimal(cardinfo[9]);
                }
                #endregion

                // Every database write of the bill runs in this one transaction. committed records
                // whether Commit has run, so the catch below knows whether it must still roll
                // back.
                using (GPConnection conn = new GPConnection())
                using (GPTransaction dbCon = new GPTransaction(conn))
                {
                    bool committed = false;
                    try
                    {
                        // Each matching row is first written as its own consumption line: the last
                        // argument is 0 for BuyFlag 3 and 1 otherwise. Its components are then
                        // appended to the copy.
                        if (dr_A.Length > 0)
                        {
                            for (int h = 0; h < dr_A.Length; h++)
                            {
                                i++;
                                if (dr_A[h]["BuyFlag"].ToString().Trim() == "3")
                                {
                                    InsertConsum(dbCon, dr_A[h], sInputid, i, dtServer, 0);
                                }
                                else
                                {
                                    InsertConsum(dbCon, dr_A[h], sInputid, i, dtServer, 1);
                                }
                                // Components come from TBMenuCompose joined with ViewMenuList.
                                // Each new row gets MenuType "1", so the next loop adjusts its
                                // stock but does not write it as a consumption line again.
                                // BuyFlag, BuyFlagName, Memos and InFlag are inherited from the
                                // parent row.
                                strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + QuoteSqlText(dr_A[h]["MenuID"].ToString()) + "'";
                                DataTable dt_A = SqlHelper.ExecuteTables(strCom);
                                for (int t = 0; t < dt_A.Rows.Count; t++)
                                {
                                    DataRow newR = dtConsum.NewRow();
                                    newR["MenuID"] = dt_A.Rows[t]["SubMenuID"].ToString();
                                    newR["MenuName"] = dt_A.Rows[t]["MenuName"].ToString();
                                    newR["PlaceID"] = dt_A.Rows[t]["PlaceID"].ToString();
                                    newR["IsStock"] = dt_A.Rows[t]["IsStock"].ToString();
                                    newR["BuyFlagName"] = dr_A[h]["BuyFlagName"].ToString();
                                    newR["BuyFlag"] = dr_A[h]["BuyFlag"].ToString();
                                    newR["Memos"] = dr_A[h]["Memos"].ToString();
                                    newR["UnitName"] = dt_A.Rows[t]["UnitName"].ToString();
                                    newR["MenuType"] = "1";
                                    newR["InFlag"] = dr_A[h]["InFlag"].ToString();
                                    // The component quantity is the component's Nums times the
                                    // parent's Counts. For example, 3 per set with 2 sets ordered
                                    // gives 6.
                                    newR["Counts"] = Convert.ToDecimal(dt_A.Rows[t]["Nums"].ToString()) * Convert.ToDecimal(dr_A[h]["Counts"].ToString());
                                    dtConsum.Rows.Add(newR);
                                }
                                // Removing the parent keeps it out of the stock loop. dr_A is a
                                // separate array, so removing rows from the table does not disturb
                                // this for loop.
                                dtConsum.Rows.Remove(dr_A[h]);
                            }
                        }
                        // Walks the copy, which now holds the remaining original rows followed by
                        // the appended component rows. Only rows with MenuType "0" become
                        // consumption lines here.
                        for (int h = 0; h < dtConsum.Rows.Count; h++)
                        {
                            if (dtConsum.Rows[h]["MenuType"].ToString().Trim() == "0")
                            {
                                i++;
                                if (dtConsum.Rows[h]["BuyFlag"].ToString().Trim() == "3")
                                {
                                    InsertConsum(dbCon, dtConsum.Rows[h], sInputid, i, dtServer, 0);
                                }
                                else
                                {
                                    InsertConsum(dbCon, dtConsum.Rows[h], sInputid, i, dtServer, 1);
                                }
                            }
                            #region 库存计算
                            // SetStockInfo runs for every row of the copy, component rows
                            // included. Its fourth argument is always 1, and its last is 1 when
                            // IsStock is "1" and 0 otherwise.
                            if (dtConsum.Rows[h]["IsStock"].ToString() == "1")
                            {
                                SetStockInfo(dbCon, dtConsum.Rows[h]["MenuID"].ToString(), Convert.ToDecimal(dtConsum.Rows[h]["Counts"].ToString()), 1, 1);
                            }
                            else
                            {
                                SetStockInfo(dbCon, dtConsum.Rows[h]["MenuID"].ToString(), Convert.ToDecimal(dtConsum.Rows[h]["Counts"].ToString()), 1, 0);
                            }
                            #endregion
                        }
                #endregion
                        #region TBCheckIn
                        // The TBCheckIn insert takes 48 parameters addressed by index.
                        // @SuiyiDisCount (slot 22) is filled only after the grid loop has summed
                        // zengsong. @SumShould (slot 16) is read back through getVal for the card
                        // record and the credit rows, so it must be set before those sections run.
                        para = new GPParameter[48];
                        para[0] = new GPParameter("@InputID", txtInputID.Text); //账单流水号
                        para[1] = new GPParameter("@CheckInFlag", "0"); //临时帐
                        para[2] = new GPParameter("@TableID", this.id_); //台位
                        para[3] = new GPParameter("@GuestCount", (ds.Tables["tbCheckIn"].Rows[0]["GuestCount"].ToString())); //客位
                        para[4] = new GPParameter("@GuestName", ""); //客人姓名
                        para[5] = new GPParameter("@StrTime", dtServer.ToString("yyyy-MM-dd HH:mm:ss")); //登录时间

                        #region 餐厅的营业开始班次
                        // The business date is the server date, or the previous day when the
                        // current HHmm is earlier than the earliest StartTime in TBOrderList. With
                        // an earliest start of 0600, a checkout at 02:30 gives 230 < 600, so the
                        // bill is booked on the previous day. With no shifts, the server date is
                        // used.
                        strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                        string sTime = SqlHelper.ExecuteScalar(strCom).ToString();
                        if (sTime.Trim() == "")
                        {
                            para[6] = new GPParameter("@StrWorkTime", dtServer.ToString("yyyyMMdd")); //登录营业日期
                        }
                        else
                        {
                            if (Convert.ToInt32(dtServer.ToString("HHmm")) < Convert.ToInt32(sTime))
                            {
                                para[6] = new GPParameter("@StrWorkTime", dtServer.AddDays(-1).ToString("yyyyMMdd")); //登录营业日期
                            }
                            else
                            {
                                para[6] = new GPParameter("@StrWorkTime", dtServer.ToString("yyyyMMdd")); //登录营业日期
                            }
                        }
                        #endregion

               
                        para[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID); //登录用户编号
                        para[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);  //登录店铺编号
                        para[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID); //收款机号
                
               
                        // Chooses @StrOrderID from TBOrderList ordered by StartTime. It defaults
                        // to "1" when there are no shifts and takes the only row when there is
                        // one. StartTime is read as four characters, HHmm.
                        para[10] = new GPParameter("@StrOrderID", "1");
                        strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                        dt = SqlHelper.ExecuteTables(strCom);
                        if (dt.Rows.Count == 0)
                        {
                            para[10] = new GPParameter("@StrOrderID", "1"); //班次编号
                        }
                        else if (dt.Rows.Count == 1)
                        {
                            para[10] = new GPParameter("@StrOrderID", dt.Rows[0]["OrderID"].ToString()); //班次编号
                        }
                        else
                        {
                            // For every shift but the last, the test is: that shift's start today
                            // <= now < the next shift's start on the following day. Each later
                            // match overwrites an earlier one. With shifts 0600, 1400 and 2200 at
                            // 15:00, the first two both match and 1400 wins.
                            for (int h = 0; h < dt.Rows.Count; h++)
                            {
                                // The last shift also covers the hours after midnight. It matches
                                // when now is at or after its start today and before the first
                                // shift's start tomorrow, or when now is before the first shift's
                                // start today. At 03:00 with the shifts above, 03:00 < 06:00, so
                                // 2200 is selected.
                                if (h == dt.Rows.Count - 1)
                                {
                                    if ((Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[h]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[h]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtServer
                                        &&
                                        dtServer < Convert.ToDateTime(dtServer.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        ||
                                        dtServer < Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")
                                    )
                                    {
                                        para[10] = new GPParameter("@StrOrderID", dt.Rows[h]["OrderID"].ToString()); //班次编号
                                    }
                                }
                                else
                                {
                                    if (Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[h]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[h]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtServer
                                        &&
                                        dtServer < Convert.ToDateTime(dtServer.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[h + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[h + 1]["StartTime"].ToString().Substring(2, 2) + ":00")
                                    )
                                    {
                                        para[10] = new GPParameter("@StrOrderID", dt.Rows[h]["OrderID"].ToString()); //班次编号
                                    }
                                }
                            }
                        }
                        para[11] = new GPParameter("@GroupID", ""); //并台注
                        para[12] = new GPParameter("@ConsumPrice", txtPrice.Text); //消费金额
                        // @BaseConsume stores the minimum charge from txtMin, which is also the
                        // floor used for @SumShould below.
                        para[13] = new GPParameter("@BaseConsume", txtMin.Text);

                        para[14] = new GPParameter("@Service", txtService.Text); //附加费用
                        // A service charge above zero also writes a TBWaiterBonus row for the
                        // current user inside the transaction, keyed by this.InputID.
                        if (Convert.ToDecimal(txtService.Text) > 0)
                        {
                            GPParameter[] para_W = new GPParameter[3];
                            para_W[0] = new GPParameter("@UserID", ParamInfo.USER_ID); //服务费服务员ID
                            para_W[1] = new GPParameter("@InputID", this.InputID); //账单ID
                            para_W[2] = new GPParameter("@Service", txtService.Text); //服务费
                            strSql = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                            SqlHelper.ExecuteNonQuery(dbCon,strSql, para_W);

                        }
                        para[15] = new GPParameter("@Rate", "0"); //折扣率
                        //应付=消费+服务
                        if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                        {
                            // The amount due is the larger of consumption and the minimum charge,
                            // plus service. With consumption 180, minimum 200 and service 20,
                            // @SumShould is 220. When the two are equal, the minimum branch gives
                            // the same result.
                            para[16] = new GPParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text)); //应付款
                        }
                        else
                        {
                            para[16] = new GPParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text)); //应付款
                        }
                        para[17] = new GPParameter("@CardDisCount", txtSale.Text); //卡类折扣率
                        // The scheme, card and points slots start empty. They are overwritten
                        // below only when a discount or points apply.
                        para[18] = new GPParameter("@DisCountType", "");
                        para[19] = new GPParameter("@DisCountCard", "");
                        para[20] = new GPParameter("@PointCard", "");
                        para[21] = new GPParameter("@PointNum", "0");
                        if (type == "0")
                        {
                            // @DJDisCount is sswrY minus sswrL, plus moling when type is not "0".
                            // For sswrY 10.4, sswrL 10, moling 0.6 and type "1", it is 1.0.
                            para[23] = new GPParameter("@DJDisCount", Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL)); //代金折扣
                        }
                        else
                        {
                            para[23] = new GPParameter("@DJDisCount", moling + Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL)); //代金折扣
                        }
                        // @ReceivedCard is the stored-value amount. When it is zero, @CardID stays
                        // empty further down.
                        para[24] = new GPParameter("@ReceivedCard", txtCard.Text); //储值卡消费金额
                        para[25] = new GPParameter("@MenberID", "");
                        // With txtSale above zero, a selected scheme value of "0" is stored as no
                        // scheme. The card and member are stored only when btnFind.Tag is set and
                        // txtDisCount.Tag is neither blank nor "0". Points are computed only
                        // inside the btnFind.Tag branch, so an empty btnFind.Tag means no points
                        // with a discount.
                        if (Convert.ToDecimal(txtSale.Text) > 0)
                        {
                            if (cmbDisCount.SelectedValue.ToString().Trim() == "0")
                            {
                                para[18] = new GPParameter("@DisCountType", ""); //优惠方案
                            }
                            else
                            {
                                para[18] = new GPParameter("@DisCountType", cmbDisCount.SelectedValue.ToString()); //优惠方案
                            }

                            if (btnFind.Tag.ToString().Trim() == "")
                            {
                                para[19] = new GPParameter("@DisCountCard", ""); //优惠卡类ID
                            }
                            else
                            {
                                if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                                {
                                    para[19] = new GPParameter("@DisCountCard", ""); //优惠卡类ID
                                }
                                else
                                {
                                    para[19] = new GPParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                    para[25] = new GPParameter("@MenberID", txtName.Tag);
                                }
                                if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                {
                                    para[20] = new GPParameter("@PointCard", ""); //积分卡类ID
                                    para[21] = new GPParameter("@PointNum", "0"); //可累计积分数
                                }
                                else
                                {
                                    para[25] = new GPParameter("@MenberID", txtName.Tag);
                                    // The points base is txtPriceY when key is empty. Otherwise
                                    // only grid rows whose ClassID appears in key count. key is
                                    // matched as a '|'-separated list: with key "3|7|", the string
                                    // "|3|7|" contains "|7|" for class 7 but not "|37|".
                                    if (key == "")
                                    {
                                        jifen = Convert.ToDecimal(txtPriceY.Text);
                                    }
                                    else
                                    {
                                        for (int i1 = 0; i1 < gvConsum.Rows.Count; i1++)
                                        {
                                            if (("|" + key).IndexOf("|" + gvConsum.Rows[i1].Cells["ClassID"].Value.ToString() + "|") > -1)
                                                jifen = jifen + Convert.ToDecimal(gvConsum.Rows[i1].Cells["Price"].Value);
                                        }
                                    }
                                    // Earned points = (base − voucher − free discount − rounding)
                                    // × rate from txtPoint.Tag. Example: (200 − 20 − 10 − 0) × 0.5
                                    // = 85. A negative result is clamped to 0.
                                    jifen = (jifen - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                    if (jifen < 0)
                                    {
                                        jifen = 0;
                                    }
                                    // Earned points are added to jifenye, which becomes the new
                                    // balance sent to the server. Setting inputID marks the bill
                                    // as having a member to sync after the local writes.
                                    jifenye = jifenye + jifen;
                                    inputID = txtName.Tag.ToString();
                                    para[20] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim()); //积分卡类ID
                                    para[21] = new GPParameter("@PointNum", jifen); //可累计积分数
                                }
                            }
                        }
                        else
                        {
                            // Without a discount, no scheme or card is stored, but points are
                            // computed the same way whenever txtPoint.Tag gives a rate.
                            para[18] = new GPParameter("@DisCountType", ""); //优惠方案
                            para[19] = new GPParameter("@DisCountCard", ""); //优惠卡类ID 
                            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                            {
                                para[20] = new GPParameter("@PointCard", ""); //积分卡类ID
                                para[21] = new GPParameter("@PointNum", "0"); //可累计积分数
                            }
                            else
                            {
                                para[25] = new GPParameter("@MenberID", txtName.Tag);
                                if (key == "")
                                {
                                    jifen = Convert.ToDecimal(txtPriceY.Text);
                                }
                                else
                                {
                                    for (int i1 = 0; i1 < gvConsum.Rows.Count; i1++)
                                    {
                                        if (("|" + key).IndexOf("|" + gvConsum.Rows[i1].Cells["ClassID"].Value.ToString() + "|") > -1)
                                            jifen = jifen + Convert.ToDecimal(gvConsum.Rows[i1].Cells["Price"].Value);
                                    }
                                }
                                jifen = (jifen - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text) - moling) * Convert.ToDecimal(txtPoint.Tag.ToString());
                                if (jifen < 0)
                                {
                                    jifen = 0;
                                }
                                jifenye = jifenye + jifen;
                                inputID = txtName.Tag.ToString();
                                para[20] = new GPParameter("@PointCard", txtName.Tag.ToString().Trim()); //积分卡类ID
                                para[21] = new GPParameter("@PointNum", jifen); //可累计积分数
                            }
                        }
                        #endregion
                        #region 储值卡
                        // For a stored-value payment, @MenberID and @CardID switch to the card.
                        // With rdoCC checked, the amount comes off cardmoney; otherwise it comes
                        // off jifenye, after earned points were added. For example, 100 points
                        // plus 20 earned minus 50 paid leaves 70.
                        para[26] = new GPParameter("@CardID", "");
                        if (Convert.ToDecimal(txtCard.Text) == 0)
                        {
                            para[26] = new GPParameter("@CardID", ""); //储值卡
                        }
                        else
                        {
                            para[25] = new GPParameter("@MenberID", txtCard.Tag);
                            para[26] = new GPParameter("@CardID", chkCard.Tag);
                            if (rdoCC.Checked)
                            {
                                cardmoney = cardmoney - Convert.ToDecimal(txtCard.Text);
                                inputID = txtCard.Tag.ToString();
                        
                            }
                            else
                            {
                                jifenye = jifenye - Convert.ToDecimal(txtCard.Text);
                                inputID = txtCard.Tag.ToString();

                            }
                            // strCon is the card transaction record, with positional fields joined
                            // by '≡'. In order: card tag, chkCard tag, shop name, code "3" or "5",
                            // two zeros, bill number, amount due, then the paid amount in the
                            // first slot for rdoCC or the second otherwise, fixed filler fields,
                            // the new balances and the user.
                            strCon = txtCard.Tag.ToString() + "≡";
                            strCon = strCon + chkCard.Tag.ToString() + "≡";
                            strCon = strCon + ParamInfo.SHOP_NM + "≡";
                            if (rdoCC.Checked)
                            {
                                strCon = strCon + "3" + "≡";
                            }
                            else
                            {
                                strCon = strCon + "5" + "≡";
                            }

                            strCon = strCon + "0" + "≡";
                            strCon = strCon + "0" + "≡";
                            strCon = strCon + txtInputID.Text.Trim() + "≡";
                            strCon = strCon + para[16].getVal() + "≡";
                            if (rdoCC.Checked)
                            {
                                strCon = strCon + txtCard.Text + "≡";
                                strCon = strCon + "0" + "≡";

                            }
                            else
                            {
                                strCon = strCon + "0" + "≡";
                                strCon = strCon + txtCard.Text + "≡";
                            }
                            strCon = strCon + "" + "≡";
                            strCon = strCon + "0" + "≡";
                            strCon = strCon + "0" + "≡";
                            strCon = strCon + "" + "≡";
                            strCon = strCon + "" + "≡";
                            strCon = strCon + "0" + "≡";

                            strCon = strCon + cardmoney.ToString() + "≡";//会员帐户余额
                            strCon = strCon + jifenye.ToString() + "≡";//会员积分余额
                            strCon = strCon + "" + "≡";
                            strCon = strCon + ParamInfo.USER_ID + "≡";
                            strCon = strCon + ParamInfo.USER_NAME + "≡";
                        }
                        #endregion

                        #region 代金券
                        // Voucher, bank card and company credit amounts go into the bill as
                        // entered. txtBank.Tag and txtGua.Tag must not be null, because ToString
                        // is called on them.
                        para[27] = new GPParameter("@ReceivedTicket", txtCoupon.Text); //代金券消费金额
                        para[28] = new GPParameter("@ReceivedIC", txtBank.Text); //IC卡消费金额
                        para[29] = new GPParameter("@ICCardNO", txtBank.Tag.ToString().Trim()); //IC卡卡号
                        #endregion

                        #region 挂账单位
                        para[30] = new GPParameter("@ReceivedCredit", txtGua.Text); //挂账消费金额
                        para[31] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                        // A company charge writes a TBCreditList row and updates the company's
                        // totals in the same transaction, so both are undone if the bill later
                        // rolls back.
                        if (txtGua.Tag.ToString().Trim() != "")
                        {
                            #region 挂账余额计算
                            strSql = "SELECT CreditAmount FROM TBCreditCompany WHERE CompanyID='" + QuoteSqlText(txtGua.Tag.ToString().Trim()) + "'";
                            decimal cardyue = Convert.ToDecimal(SqlHelper.ExecuteScalar(strSql));
                            // The credit OrderID is SHOP_ID, then yyMM, then a four-digit counter
                            // per company and month; the shop prefix is compared in upper case. A
                            // last number ending in 0012 gives 0013, no match gives 0001, and the
                            // result is upper-cased.
                            strSql = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID='" + QuoteSqlText(txtGua.Tag.ToString()) + "' AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))='" + QuoteSqlText(ParamInfo.SHOP_ID.ToUpper()) + "' AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",4)='" + dtServer.ToString("yyMM") + "'";
                            string strID = SqlHelper.ExecuteScalar(strSql).ToString();
                            if (strID.Trim() == "")
                            {
                                strID = ParamInfo.SHOP_ID + dtServer.ToString("yyMM") + "0001";
                            }
                            else
                            {
                                strID = ParamInfo.SHOP_ID + dtServer.ToString("yyMM") + Convert.ToInt32(Convert.ToInt32(strID.Substring(strID.Length - 4)) + 1).ToString("0000");
                            }
                            strID = strID.ToUpper();
                            #endregion
                            GPParameter[] para_C = new GPParameter[11];
                            para_C[0] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            para_C[1] = new GPParameter("@OrderID", strID);
                            para_C[2] = new GPParameter("@InputID", txtInputID.Text.Trim());
                            para_C[3] = new GPParameter("@Amount", para[16].getVal());
                            para_C[4] = new GPParameter("@CreditAmount", txtGua.Text);
                            // The new balance is the company's current CreditAmount plus this
                            // charge, for example 500 + 120 = 620. The same value is written back
                            // to TBCreditCompany.
                            para_C[5] = new GPParameter("@BalanceAmount", cardyue + Convert.ToDecimal(txtGua.Text));
                            para_C[6] = new GPParameter("@InDate", dtServer.ToString("yyyy-MM-dd HH:mm:ss"));
                            para_C[7] = new GPParameter("@InUser", ParamInfo.USER_ID);
                            para_C[8] = new GPParameter("@UserName0", ParamInfo.USER_NAME);
                            para_C[9] = new GPParameter("@UserName1", ParamInfo.USER_NAME);
                            para_C[10] = new GPParameter("@DownDate", dtServer.ToString("yyyyMMddHHmmss"));
                            strSql = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                            SqlHelper.ExecuteNonQuery(dbCon,strSql, para_C);
                            GPParameter[] para_U = new GPParameter[3];
                            para_U[0] = new GPParameter("@Amount", para[16].getVal());
                            para_U[1] = new GPParameter("@CreditAmount", Convert.ToDecimal(cardyue + Convert.ToDecimal(txtGua.Text)).ToString());
                            para_U[2] = new GPParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            // Amount grows by the bill's @SumShould, and CreditAmount is set to
                            // the new balance computed above.
                            strSql = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                            SqlHelper.ExecuteNonQuery(dbCon,strSql, para_U);

                        }
                        #endregion

                        #region 后台数据
                        // When type is not "0", type is stored as the settle type and txtJEDJ as
                        // the cash received. Type "0" stores settle type "5", with cash as deposit
                        // plus tendered minus change: deposit 100, tendered 200 and change 30 give
                        // 270.
                        para[32] = new GPParameter("@IsSettle", "2"); //结算标志
                        if (type != "0")
                        {
                            para[33] = new GPParameter("@SettleType", type); //结帐方式
                            para[34] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtJEDJ.Text)); //实收金额
                        }
                        else
                        {
                            para[33] = new GPParameter("@SettleType", "5"); //结帐方式
                            para[34] = new GPParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text))); //实收金额
                        }
                        // A negative cash figure is stored as 0. The same value is later
                        // subtracted from the table's Deposit.
                        if (Convert.ToInt32(para[34].getVal()) < 0)
                        {
                            para[34].setVal("0");
                        }
                        // pCost sums CPrice × Counts × CountFlag over the grid, so a row with
                        // CountFlag 0 adds no cost. A row of 12 × 2 × 1 adds 24.
                        decimal pCost = 0;

                        for (i = 0; i < gvConsum.Rows.Count; i++)
                        {
                            pCost = pCost + Convert.ToDecimal(gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value);

                            // Each grid row's saved SPrice is replaced by its ZPrice and UpState
                            // is set to 0, matched on the new bill number and OrderNo.
                            GPParameter[] para_S = new GPParameter[3];
                            para_S[0] = new GPParameter("@SPrice", gvConsum.Rows[i].Cells["ZPrice"].Value);
                            para_S[1] = new GPParameter("@InputID", sInputid);
                            para_S[2] = new GPParameter("@OrderNo", gvConsum.Rows[i].Cells["OrderNo"].Value);
                            strSql = "UPDATE TBConsumList SET SPrice=@SPrice,UpState=0 WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                            SqlHelper.ExecuteNonQuery(dbCon,strSql, para_S);

                            // Free rows add SPrice × Counts to zengsong, for example 30 × 2 = 60.
                            // With txtSy at 10, @SuiyiDisCount becomes 70.
                            if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                            {
                                zengsong = zengsong + (Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value));
                            }

                        }
                        // Set only here, because zengsong is known only after every grid row has
                        // been visited.
                        para[22] = new GPParameter("@SuiyiDisCount", Convert.ToDecimal(txtSy.Text) + zengsong); //任意打折

                        para[35] = new GPParameter("@SumCost", pCost); //总成本
                        para[36] = new GPParameter("@MPrice", "0"); //抹零金额
                        para[37] = new GPParameter("@Memos", txtMemo.Text); //帐单备注
                        para[38] = new GPParameter("@EndTime", dtServer.ToString("yyyy-MM-dd HH:mm:ss")); //结帐时间
                        #region 餐厅的营业开始班次
                        strSql = "SELECT MIN(StartTime) FROM TBOrderList";
                        // The end business date follows the same rule as @StrWorkTime, re-reading
                        // the earliest shift start.
                        sTime = SqlHelper.ExecuteScalar(strSql).ToString();
                        if (sTime.Trim() == "")
                        {
                            para[39] = new GPParameter("@EndWorkTime", dtServer.ToString("yyyyMMdd")); //登录营业日期
                        }
                        else
                        {
                            if (Convert.ToInt32(dtServer.ToString("HHmm")) < Convert.ToInt32(sTime))
                            {
                                para[39] = new GPParameter("@EndWorkTime", dtServer.AddDays(-1).ToString("yyyyMMdd")); //登录营业日期
                            }
                            else
                            {
                                para[39] = new GPParameter("@EndWorkTime", dtServer.ToString("yyyyMMdd")); //登录营业日期
                            }
                        }
                        #endregion
                        para[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID); //结帐服务员编号
                        para[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID); //结帐门店
                        para[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID); //结帐机号

                        // @EndOrderID uses the same shift list, but for each shift other than the
                        // last, the upper bound is the next shift's start on the same day. With
                        // shifts 0600, 1400 and 2200 at 15:00, only 1400 matches. The test for the
                        // last shift is the same as for @StrOrderID.
                        para[43] = new GPParameter("@EndOrderID", "1");
                        strSql = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                        dt = SqlHelper.ExecuteTables(strSql);
                        if (dt.Rows.Count == 0)
                        {
                            para[43] = new GPParameter("@EndOrderID", "1"); //班次编号
                        }
                        else if (dt.Rows.Count == 1)
                        {
                            para[43] = new GPParameter("@EndOrderID", dt.Rows[0]["OrderID"].ToString()); //班次编号
                        }
                        else
                        {
                            for (i = 0; i < dt.Rows.Count; i++)
                            {

                                if (i == dt.Rows.Count - 1)
                                {
                                    if ((Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtServer
                                        &&
                                        dtServer < Convert.ToDateTime(dtServer.AddDays(1).ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
                                        ||
                                        dtServer < Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")
                                    )
                                    {
                                        para[43] = new GPParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString()); //班次编号
                                    }
                                }
                                else
                                {
                                    if (Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dtServer
                                        &&
                                        dtServer < Convert.ToDateTime(dtServer.ToString("yyyy-MM-dd ") + dt.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00")
                                    )
                                    {
                                        para[43] = new GPParameter("@EndOrderID", dt.Rows[i]["OrderID"].ToString()); //班次编号
                                    }
                                }

                            }
                        }

                        para[44] = new GPParameter("@Invoice", "0"); //发票表示
                        para[45] = new GPParameter("@Deposit", "0"); //剩余押金
                        para[46] = new GPParameter("@FanDate", "1900-01-01"); //反结日期


                        para[47] = new GPParameter("@InputIDP", txtInputID.Text);
                        #endregion
                        // Writes the TBCheckIn row. An exception here or later, before Commit,
                        // rolls back the consumption, stock and credit writes made above.
                        SqlHelper.ExecuteNonQuery(dbCon,GetInserTBCheckInQuery(), para);

                        #region 修改台位状态
                        // Sets the table to state 2, with CheckInTime taken from the local clock
                        // (DateTime.Now) rather than dtServer.
                        strCom = "UPDATE TBTableList SET TableState=2,CheckInTime=@CheckInTime WHERE TableID=@TableID";
                        GPParameter[] para_T = new GPParameter[2];
                        para_T[0] = new GPParameter("@CheckInTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        para_T[1] = new GPParameter("@TableID", id_);
                        SqlHelper.ExecuteNonQuery(dbCon,strCom, para_T);
                        #endregion

                        #region 台位统计
                        // Adds the consumption to the table's Amount and subtracts @ReceivedCash
                        // from its Deposit.
                        strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                        para_T = new GPParameter[3];
                        para_T[0] = new GPParameter("@Amount", txtPrice.Text);
                        para_T[1] = new GPParameter("@Deposit", para[34].getVal().ToString());
                        para_T[2] = new GPParameter("@TableID", id_);
                        SqlHelper.ExecuteNonQuery(dbCon,strCom, para_T);
                        #endregion

                        #region  会员卡积分
                        // Balances are synced only when a member was recorded and rdoCC or rdoJF
                        // is checked. A negative cardmoney or jifenye rolls back and stops. The
                        // server call runs before Commit, so any reply other than "OK" rolls back
                        // every local write of this bill.
                        if (inputID != "" && (rdoCC.Checked || rdoJF.Checked))
                        {
                            if (cardmoney < 0 || jifenye < 0)
                            {
                                dbCon.Rollback();
                                this.ShowMsg("会员余额不足！");
                                return;
                            }
                            // The sync message is VPN_ID, member, new points and new balance
                            // joined by '≡', then strCon and cardinfo[0], with the three parts
                            // separated by '≌'.
                            string strMember = ParamInfo.VPN_ID + "≡";
                            strMember = strMember + inputID + "≡";
                            strMember = strMember + jifenye + "≡";
                            strMember = strMember + cardmoney + "≌";
                            strMember = strMember + strCon + "≌";
                            strMember = strMember + cardinfo[0];

                            string strFlag = gf.addServerMemberConsum(strMember);

                            if (strFlag == "OK")
                            {
                                dbCon.Commit();
                                committed = true;
                                // When WRITECARDID is "2", the new balances are also written to
                                // the card as cardinfo[0]|jifenye|cardmoney, after the commit.
                                if (ParamInfo.WRITECARDID == "2")
                                {
                                    M1Card m1 = new M1Card();
                                    m1.Write(cardinfo[0] + "|" + jifenye + "|" + cardmoney);
                                }
                                strCon = cardinfo[7] + "≡";
                                strCon = strCon + jifenye + "≡";
                                strCon = strCon + cardmoney;
                                inputID = strCon;
                            }
                            else
                            {
                                this.ShowMsg("服务器会员信息保存失败！");
                                dbCon.Rollback();
                                return;
                            }
                        }
                        else
                        {
                            // Without a member sync, the bill commits directly.
                            dbCon.Commit();
                            committed = true;
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A failure before the commit rolls back the whole bill and returns. After
                        // the commit the error is shown, and printing and closing the form go on.
                        this.ShowMsg(ex.Message);
                        if (!committed)
                        {
                            dbCon.Rollback();
                            return;
                        }
                    }
                }

                // The receipt is built only when the grid has rows. strPrint has 16 fixed slots,
                // and the slots for absent amounts stay null.
                if (gvConsum.Rows.Count > 0)
                {

                    string[] strPrint = new string[16];
                    strPrint[0] = "账单号：" + txtInputID.Text.Trim();
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        strPrint[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                    }
                    else
                    {
                        // When PRINTNUMTYPE is not "0", the receipt shows the four-digit daily
                        // counter from the bill number instead of the table.
                        strPrint[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                    }
                    // jifen is reused here as the printed amount due: txtPriceY minus the card,
                    // voucher, bank, credit and free-discount amounts that are above zero. For
                    // example, 300 − 50 card − 20 voucher prints 230 for type "0".
                    jifen = Convert.ToDecimal(txtPriceY.Text);
                    strPrint[2] = "消费 总 额：" + txtPrice.Text;
                    // The minimum-charge line is printed only when consumption is below txtMin.
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        strPrint[3] = "最低 消 费：" + txtMin.Text;
                    }

                    if (Convert.ToDecimal(txtDeposit.Text) > 0)
                    {
                        strPrint[4] = "押金 金 额：" + txtDeposit.Text;
                    }
                    if (Convert.ToDecimal(txtService.Text) > 0)
                    {
                        strPrint[5] = "服  务  费：" + txtService.Text;
                    }
                    // The discount label depends on the scheme. Value "0" prints as a member card
                    // discount, a scheme without a member as a scheme discount, and a scheme with
                    // a member as both.
                    if (Convert.ToDecimal(txtSale.Text) > 0)
                    {
                        if (cmbDisCount.SelectedValue.ToString() == "0")
                        {
                            strPrint[6] = "会员卡打折：" + txtSale.Text;
                        }
                        else
                        {
                            if (txtName.Tag.ToString().Trim() == "")
                            {
                                strPrint[6] = "方案 打 折：" + txtSale.Text;
                            }
                            else
                            {
                                strPrint[6] = "打折方案/会员卡打折：" + txtSale.Text;
                            }
                        }
                    }


                    if (Convert.ToDecimal(txtCard.Text) > 0)
                    {
                        strPrint[7] = "存储卡支付：" + txtCard.Text;
                        jifen = jifen - Convert.ToDecimal(txtCard.Text);
                    }

                    if (Convert.ToDecimal(txtCoupon.Text) > 0)
                    {
                        strPrint[8] = "代金券卡支付：" + txtCoupon.Text;
                        jifen = jifen - Convert.ToDecimal(txtCoupon.Text);
                    }
                    if (Convert.ToDecimal(txtBank.Text) > 0)
                    {
                        strPrint[9] = "银行卡支付：" + txtBank.Text;
                        jifen = jifen - Convert.ToDecimal(txtBank.Text);
                    }
                    if (Convert.ToDecimal(txtGua.Text) > 0)
                    {
                        strPrint[10] = "单位 挂 账：" + txtGua.Text;
                        jifen = jifen - Convert.ToDecimal(txtGua.Text);
                    }

                    if (Convert.ToDecimal(txtSy.Text) > 0)
                    {
                        strPrint[11] = "任意 打 折：" + txtSy.Text;
                        jifen = jifen - Convert.ToDecimal(txtSy.Text);
                    }

                    if (Convert.ToDecimal(zengsong) > 0)
                    {
                        // The gift line shares slot 11 with the free-discount line and replaces it
                        // when both apply. Only the free-discount amount is subtracted from the
                        // due figure.
                        strPrint[11] = "赠送 金 额：" + zengsong.ToString("0.0");
                    }
                    // Type "0" prints the computed amount due and, when cash was tendered, the
                    // cash and change. Other types print moling and use txtJEDJ as both the amount
                    // due and the cash, with zero change.
                    if (type == "0")
                    {

                        strPrint[12] = "应付 金 额：" + jifen.ToString("0.0");
                        if (Convert.ToDecimal(txtPriceF.Text) != 0)
                        {
                            strPrint[13] = "实收 现 金：" + Convert.ToDecimal(txtPriceF.Text).ToString("0.0");
                            strPrint[14] = "找零 金 额：" + Convert.ToDecimal(txtPriceL.Text).ToString("0.0");
                        }
                    }
                    else
                    {
                        strPrint[12] = "抹零 金 额：" + moling.ToString("0.0");
                        strPrint[13] = "应付 金 额：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        strPrint[14] = "实收 现 金：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        strPrint[15] = "找零 金 额：0.0";
                    }
                    #region 前台厨房打印
                    DataTable dtBill = CreatePrintTable(1);
                    // Paper_tp of place '01' chooses the line format. "0" always prints
                    // SPrice×Counts with that product as the total.
                    string TicketBill = SqlHelper.ExecuteScalar("select  Paper_tp from TBPlace where PlaceID='01'").ToString();
                    for (int h = 0; h < gvConsum.Rows.Count; h++)
                    {
                        // BuyFlag 1 and 5 rows are priced. On other paper types, with
                        // PRINT_MEM_PRICE "1" and a scheme selected, the discounted price appears
                        // in brackets and is used for the total: 20(18)×2 prints 36.0.
                        if (gvConsum.Rows[h].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[h].Cells["BuyFlag"].Value.ToString() == "5")
                        {

                            DataRow newR = dtBill.NewRow();
                            newR["NM"] = gvConsum.Rows[h].Cells["MenuName"].Value.ToString();
                            if (TicketBill == "0")
                            {
                                newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                                newR["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[h].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[h].Cells["Counts"].Value)).ToString("0.0");
                            }
                            else
                            {
                                //<!--小票打印时如启用会员打印会员折后价格-->
                                if (ParamInfo.PRINT_MEM_PRICE == "1" && cmbDisCount.SelectedValue.ToString() != "0")
                                {
                                    newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "(" + gvConsum.Rows[h].Cells["ZPrice"].Value.ToString() + ")×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                                    newR["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[h].Cells["ZPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[h].Cells["Counts"].Value)).ToString("0.0");
                                }
                                else
                                {
                                    newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                                    newR["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[h].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[h].Cells["Counts"].Value)).ToString("0.0");
                                }
                            }
                            dtBill.Rows.Add(newR);
                        }
                        else if (gvConsum.Rows[h].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            // BuyFlag 2 and 4 rows print at 0.0 with the tags (退) and (转), but
                            // only when PRINTBACK is "0" or "2". Rows with any other flag not
                            // handled here are left off the receipt.
                            if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                            {
                                DataRow newR = dtBill.NewRow();
                                newR["NM"] = gvConsum.Rows[h].Cells["MenuName"].Value.ToString() + "(退)";
                                newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                                newR["PC"] = "0.0";
                                dtBill.Rows.Add(newR);
                            }
                        }
                        else if (gvConsum.Rows[h].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            if (ParamInfo.PRINTBACK == "0" || ParamInfo.PRINTBACK == "2")
                            {
                                DataRow newR = dtBill.NewRow();
                                newR["NM"] = gvConsum.Rows[h].Cells["MenuName"].Value.ToString() + "(转)";
                                newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                                newR["PC"] = "0.0";
                                dtBill.Rows.Add(newR);
                            }
                        }
                        else if (gvConsum.Rows[h].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            // BuyFlag 3 rows always print, tagged (赠), at 0.0.
                            DataRow newR = dtBill.NewRow();
                            newR["NM"] = gvConsum.Rows[h].Cells["MenuName"].Value.ToString() + "(赠)";
                            newR["NUM"] = gvConsum.Rows[h].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[h].Cells["Counts"].Value.ToString();
                            newR["PC"] = "0.0";
                            dtBill.Rows.Add(newR);
                        }
                    }

                    #endregion
                    // Print_cnt of place '01' sets how many copies are printed; 0 prints none.
                    int iCount = Convert.ToInt32(SqlHelper.ExecuteScalar("select Print_cnt FROM TBPlace WHERE PlaceID='01'"));
                    for (int h = 0; h < iCount; h++)
                    {
                        PrintCheckOutTag(dtBill, strPrint);
                    }
                }
                // Kitchen tags are printed even when the grid is empty.
                PrintCookTag();
                #region 打印发送钱箱指令
                // When QIANXIANG is "1", the fixed control string below is sent raw to the default
                // printer of a new PrintDocument; the region names it the cash drawer command.
                if (ParamInfo.QIANXIANG == "1")
                {
                    PrintDocument page = new System.Drawing.Printing.PrintDocument();
                    string printerName = page.PrinterSettings.PrinterName;
                    string SendOpenPrintBox;
                    SendOpenPrintBox = "" +
                                       (char)27 +
                                       "p" + (char)0 +
                                       (char)(60) + (char)(255);
                    RawPrinterHelper.SendStringToPrinter(printerName, SendOpenPrintBox);
                }
                #endregion
                // Closing with OK happens only after the commit and printing; an earlier return
                // leaves the form open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Errors outside the transaction's own handler, such as from conversions, the
                // bill-number query or printing, reach the caller, and the form is not closed.
                throw ex;
            }
        }

        /// <summary>
        /// Doubles single quotes in values placed inside quoted SQL literals; null becomes an empty
        /// string.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
