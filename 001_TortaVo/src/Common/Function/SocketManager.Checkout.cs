using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Drawing.Printing;
using TortaVo.Common.Controls;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 终端结账 GetCheckOut
        /// <summary>
        /// 终端结账，规则同收银台 CheckOutS 的结账：消费明细转入历史消费，更新账单与餐台（有预订的餐台留给预订客人）；
        /// 会员卡或积分支付时先提交云端会员消费，成功才提交本地；结账后打印结账单。
        /// 参数同 printPCTag，dtConsum 为餐台的消费明细。成功返回 "1"+餐台号，否则返回原因
        /// </summary>
        /// <param name="type">结算方式（同 CheckOutS）</param>
        /// <param name="moling">抹零</param>
        /// <param name="zanshi">暂时结账：消费明细留在餐台（ZanshiJiezhang）</param>
        private string GetCheckOut(string tid, string tableName, string InputID_O, DataTable dtConsum, string ConsumPrice, string BaseConsume, string XJPrice, string txtPriceY, string txtCoupon,
            string WXZF, string txtSale, string fwf, string type, string moling, string groupInput, string MenberID, string CardID, bool rdoCC, bool rdoJF,
            string dzkq, string cardPrice, string isPoint, bool zanshi, string txtGuestCount, string cmbZhifu, string cmbDisCount)
        {
            // Any non-blank value other than "0" turns on points, and the same string is later
            // used as the points multiplier.
            bool blnPoint = !(isPoint.Trim() == "" || isPoint.Trim() == "0");
            // 会员卡支付与积分都要连接会员服务器
            if ((Convert.ToDecimal(cardPrice) != 0 || blnPoint) && ParamInfo.PING_YN != "1")
            {
                return "因服务器无法连接，不能使用会员卡功能！";
            }
            ArrayList tids = new ArrayList();
            string where;
            GPParameter key;
            string oderid;
            string lsUser = "";
            string lsAggreement = "";
            decimal ldcAggreement = 0;
            string lsRanks = "";
            string[] lsReturns = new string[0];
            decimal ldcCardPrice = 0;
            decimal ldcCompanyPrice = 0;
            string id = "";
            GPParameter[] pasParameters;
            GPParameter[] lPrintParameters = new GPParameter[33];
            DateTime dt1 = gf.GetServerTime();

            // 每个餐台一项：账单号,餐台号,服务员（没有为 0）,服务费,餐台名
            if (groupInput.Trim() == "")
            {
                object obj = SqlHelper.ExecuteScalar("SELECT UserID FROM TBTableList WHERE TableID=@TableID", new GPParameter("@TableID", tid));
                // A missing row gives null and a NULL UserID gives DBNull; both are stored as
                // waiter "0", which skips the waiter bonus insert.
                if (obj is DBNull || obj == null)
                {
                    // Each entry is "bill,table,waiter,service,name", split on ',' and read by
                    // position in the table loop.
                    tids.Add(InputID_O.Trim() + "," + tid + ",0," + fwf + "," + tableName);
                }
                else
                {
                    tids.Add(InputID_O.Trim() + "," + tid + "," + obj.ToString() + "," + fwf + "," + tableName);
                }
                where = "InputID=@InputID";
                key = new GPParameter("@InputID", InputID_O.Trim());
                oderid = InputID_O.Trim();
            }
            else
            {
                // 联合结账：组内各账单的服务费为消费额与最低消费中较大者乘以服务费率
                DataTable dtInput = SqlHelper.ExecuteTables("SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID=@GroupID",
                    new GPParameter("@GroupID", groupInput.Trim()));
                for (int i = 0; i < dtInput.Rows.Count; i++)
                {
                    decimal amount = Convert.ToDecimal(dtInput.Rows[i]["Amount"].ToString());
                    decimal baseConsume = Convert.ToDecimal(dtInput.Rows[i]["BaseConsume"].ToString());
                    // The larger of consumption and minimum charge times the rate, rounded to one
                    // decimal: amount 180, BaseConsume 200, Service 0.1 gives "20.0".
                    string service = ((amount > baseConsume ? amount : baseConsume) * Convert.ToDecimal(dtInput.Rows[i]["Service"].ToString())).ToString("0.0");
                    // A blank waiter becomes "0" so the bonus check treats it as no waiter.
                    string user = dtInput.Rows[i]["UserID"].ToString().Trim() == "" ? "0" : dtInput.Rows[i]["UserID"].ToString();
                    tids.Add(dtInput.Rows[i]["InputID"].ToString() + "," + dtInput.Rows[i]["TableID"].ToString() + "," + user + "," + service + "," + dtInput.Rows[i]["TableName"].ToString());
                }
                where = "InputID IN (SELECT InputID FROM TBCheckIn WHERE GroupID=@GroupID)";
                key = new GPParameter("@GroupID", groupInput.Trim());
                oderid = groupInput.Trim();
            }
            // This snapshot feeds the history rows, SumCost, the gift total and the points base,
            // so it must be read before TBConsumList is deleted.
            DataTable oIn = SqlHelper.ExecuteTables("SELECT * FROM TBConsumList WHERE " + where, key);
            // 再次结账时先删去已有的历史消费
            SqlHelper.ExecuteNonQuery("DELETE FROM TBEndConsumList WHERE " + where, key);

            // 会员的积分（8）、余额（9）与积分范围（18）取自云端
            if (MenberID != "")
            {
                // A reply of "0" means the member was not found.
                string lsReturn = gf.getServerMemberInfoByID(MenberID);
                if (lsReturn == "0")
                {
                    return "会员卡号不正确！";
                }
                // Fields 0, 7, 8, 9 and 18 are read, so a reply with fewer than 19 fields throws
                // here, before the transaction opens.
                lsReturns = lsReturn.Split('≌');
                lsRanks = lsReturns[18];
                // ldcCardPrice starts as the member's points and ldcCompanyPrice as the balance;
                // both are adjusted below and sent back as the new totals.
                ldcCardPrice = Convert.ToDecimal(lsReturns[8]);
                ldcCompanyPrice = Convert.ToDecimal(lsReturns[9]);
            }

            using (GPConnection cn = new GPConnection())
            using (GPTransaction tr = new GPTransaction(cn))
            {
                try
                {
                    // A temporary checkout writes no history and keeps TBConsumList, so the table
                    // can still be ordered on.
                    if (!zanshi)
                    {
                        #region 增加历史消费
                        for (int c = 0; c < oIn.Rows.Count; c++)
                        {
                            DataRow dr = oIn.Rows[c];
                            pasParameters = new GPParameter[23];
                            pasParameters[0] = new GPParameter("@InputID", dr["InputID"].ToString());
                            pasParameters[1] = new GPParameter("@OrderNo", dr["OrderNo"].ToString());
                            pasParameters[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                            pasParameters[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
                            pasParameters[4] = new GPParameter("@ZPrice", dr["SPrice"].ToString());
                            pasParameters[5] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                            pasParameters[6] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                            pasParameters[7] = new GPParameter("@Rate", dr["Rate"].ToString());
                            pasParameters[8] = new GPParameter("@BuyTime", Convert.ToDateTime(dr["BuyTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                            pasParameters[9] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                            pasParameters[10] = new GPParameter("@TargetID", dr["TargetID"].ToString());
                            pasParameters[11] = new GPParameter("@BuyType", dr["BuyType"].ToString());
                            pasParameters[12] = new GPParameter("@Counts", dr["Counts"].ToString());
                            pasParameters[13] = new GPParameter("@CountFlag", dr["CountFlag"].ToString());
                            pasParameters[14] = new GPParameter("@InUser", dr["InUser"].ToString());
                            pasParameters[15] = new GPParameter("@TerminalID", dr["TerminalID"].ToString());
                            pasParameters[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                            pasParameters[17] = new GPParameter("@PlaceID", dr["PlaceID"].ToString());
                            pasParameters[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                            pasParameters[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                            pasParameters[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                            pasParameters[21] = new GPParameter("@SettleType", type);
                            pasParameters[22] = new GPParameter("@MenuName", dr["MenuName"].ToString());
                            SqlHelper.ExecuteNonQuery(tr, GetInsertTBEndConsumList(), pasParameters);
                        }
                        #endregion
                        //删除消费临时表
                        SqlHelper.ExecuteNonQuery(tr, "DELETE FROM TBConsumList WHERE " + where, key);
                    }

                    #region 更新客台状态及主客台
                    // After the loop, id holds the last entry's InputID, and the sub-bill update
                    // below uses that value.
                    for (int i = 0; i < tids.Count; i++)
                    {
                        string[] tinfo = tids[i].ToString().Split(',');
                        id = tinfo[0];
                        string tableid = tinfo[1];
                        // The update takes 33 parameters; each branch fills 1–23 and 25, and the
                        // common code fills 0, 24 and 26–32.
                        pasParameters = new GPParameter[33];
                        pasParameters[0] = new GPParameter("@InputID", id);
                        pasParameters[3] = new GPParameter("@Service", tinfo[3]);
                        // 有服务费且有服务员时记服务员提成
                        if (Convert.ToDecimal(tinfo[3]) > 0 && tinfo[2].Trim() != "0")
                        {
                            SqlHelper.ExecuteNonQuery(tr, "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)",
                                new GPParameter("@UserID", tinfo[2].Trim()), new GPParameter("@InputID", id), new GPParameter("@Service", tinfo[3]));
                        }
                        // For a single bill this always matches. In a group only the bill whose
                        // InputID equals the group ID carries the totals; if none matches,
                        // lPrintParameters stays an array of nulls.
                        if (id == oderid)
                        {
                            // 主账单记金额、折扣、会员与收款
                            decimal ldcCanyin = 0;
                            decimal ldcSum = 0;
                            for (int j = 0; j < oIn.Rows.Count; j++)
                            {
                                // SumCost is cost price times count, e.g. CPrice 12.5 × Counts 2
                                // adds 25.
                                ldcSum += Convert.ToDecimal(oIn.Rows[j]["CPrice"]) * Convert.ToDecimal(oIn.Rows[j]["Counts"]);
                                // BuyFlag "3" rows are summed at selling price as the gift total.
                                if (oIn.Rows[j]["BuyFlag"].ToString() == "3")
                                {
                                    ldcCanyin += Convert.ToDecimal(oIn.Rows[j]["SPrice"]) * Convert.ToDecimal(oIn.Rows[j]["Counts"]);
                                }
                            }
                            pasParameters[1] = new GPParameter("@ConsumPrice", ConsumPrice);
                            pasParameters[2] = new GPParameter("@BaseConsume", BaseConsume);
                            // 应收为消费额与最低消费中较大者加服务费
                            if (Convert.ToDecimal(txtPriceY) > Convert.ToDecimal(BaseConsume))
                            {
                                pasParameters[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPriceY) + Convert.ToDecimal(fwf));
                            }
                            else
                            {
                                pasParameters[4] = new GPParameter("@SumShould", Convert.ToDecimal(BaseConsume) + Convert.ToDecimal(fwf));
                            }
                            pasParameters[5] = new GPParameter("@CardDisCount", "0");
                            pasParameters[6] = new GPParameter("@DisCountType", "");
                            pasParameters[7] = new GPParameter("@DisCountCard", "");
                            pasParameters[8] = new GPParameter("@PointCard", "");
                            pasParameters[9] = new GPParameter("@PointNum", "0");
                            pasParameters[13] = new GPParameter("@MenberID", "");
                            // 微信（2）、支付宝（3）结算不记折扣、积分、会员卡与卡券
                            if (type != "2" & type != "3")
                            {
                                // 赠送的菜品从打折中移到优惠（SuiyiDisCount）
                                pasParameters[5] = new GPParameter("@CardDisCount", Convert.ToDecimal(txtSale) - ldcCanyin);
                                // Points are earned only when no discount is given, so a
                                // discounted bill never earns points.
                                if (Convert.ToDecimal(txtSale) > 0)
                                {
                                    pasParameters[6] = new GPParameter("@DisCountType", cmbDisCount == "0" ? "" : cmbDisCount);
                                }
                                else if (blnPoint)
                                {
                                    // 积分：积分范围内菜品的金额减卡券与抹零，乘积分比例
                                    decimal ldcPoint = 0;
                                    pasParameters[13] = new GPParameter("@MenberID", MenberID);
                                    // With no class list, the whole txtPriceY counts toward
                                    // points.
                                    if (lsRanks == "")
                                    {
                                        ldcPoint = Convert.ToDecimal(txtPriceY);
                                    }
                                    else
                                    {
                                        for (int j = 0; j < oIn.Rows.Count; j++)
                                        {
                                            // The list is '|'-separated and the leading '|' forces
                                            // a whole-ID match: ranks "3|12|" with ClassID "2"
                                            // searches "|2|" in "|3|12|" and fails, while "12" is
                                            // found. The last ID matches only if the list ends
                                            // with '|'.
                                            if (("|" + lsRanks).IndexOf("|" + oIn.Rows[j]["ClassID"].ToString() + "|") > -1)
                                            {
                                                ldcPoint += Convert.ToDecimal(oIn.Rows[j]["SPrice"]) * Convert.ToDecimal(oIn.Rows[j]["Counts"]);
                                            }
                                        }
                                    }
                                    // Base 100, coupon 10, moling 0.5 and ratio 1 give 89.5
                                    // points. A negative result is clamped to 0.
                                    ldcPoint = (ldcPoint - Convert.ToDecimal(txtCoupon) - Convert.ToDecimal(moling)) * Convert.ToDecimal(isPoint);
                                    if (ldcPoint < 0)
                                    {
                                        ldcPoint = 0;
                                    }
                                    // Earned points are added before any points payment is
                                    // subtracted, so the same bill's points can pay toward it.
                                    ldcCardPrice = ldcCardPrice + ldcPoint;
                                    lsUser = MenberID;
                                    pasParameters[8] = new GPParameter("@PointCard", MenberID);
                                    pasParameters[9] = new GPParameter("@PointNum", ldcPoint);
                                    ldcAggreement = ldcPoint;
                                    // This "9" record is sent only if no card or points payment
                                    // follows. Otherwise the call below replaces it and carries
                                    // the earned points through ldcAggreement.
                                    lsAggreement = GetMemberConsum(MenberID, MenberID, "9", InputID_O.Trim(), pasParameters[4].getVal(), "0", "0", ldcAggreement, ldcCompanyPrice, ldcCardPrice);
                                }
                            }
                            pasParameters[10] = new GPParameter("@SuiyiDisCount", "0");
                            pasParameters[11] = new GPParameter("@DJDisCount", "0");
                            pasParameters[12] = new GPParameter("@ReceivedCard", "0");
                            pasParameters[14] = new GPParameter("@CardID", "");
                            pasParameters[15] = new GPParameter("@ReceivedTicket", "0");
                            if (type != "2" & type != "3")
                            {
                                pasParameters[10] = new GPParameter("@SuiyiDisCount", ldcCanyin);
                                pasParameters[11] = new GPParameter("@DJDisCount", moling);
                                if (rdoCC)
                                {
                                    pasParameters[12] = new GPParameter("@ReceivedCard", cardPrice);
                                }
                                else if (rdoJF)
                                {
                                    pasParameters[15] = new GPParameter("@ReceivedTicket", cardPrice);
                                }
                                // 会员卡支付扣余额（类型 3），积分支付扣积分（类型 5）
                                if (Convert.ToDecimal(cardPrice) != 0)
                                {
                                    pasParameters[13] = new GPParameter("@MenberID", MenberID);
                                    pasParameters[14] = new GPParameter("@CardID", CardID);
                                    if (rdoCC)
                                    {
                                        // Card payment takes from the balance. Any other case,
                                        // including neither option selected, takes from points and
                                        // is recorded as kind "5".
                                        ldcCompanyPrice -= Convert.ToDecimal(cardPrice);
                                    }
                                    else
                                    {
                                        ldcCardPrice -= Convert.ToDecimal(cardPrice);
                                    }
                                    lsUser = MenberID;
                                    lsAggreement = GetMemberConsum(MenberID, CardID, rdoCC ? "3" : "5", InputID_O.Trim(), pasParameters[4].getVal(),
                                        rdoCC ? cardPrice : "0", rdoCC ? "0" : cardPrice, ldcAggreement, ldcCompanyPrice, ldcCardPrice);
                                }
                            }
                            pasParameters[16] = new GPParameter("@ReceivedIC", "0");
                            pasParameters[17] = new GPParameter("@ICCardNO", "");
                            pasParameters[18] = new GPParameter("@ReceivedCredit", "0");
                            pasParameters[19] = new GPParameter("@CompanyID", "");
                            // txtCoupon is compared as text, so only the exact string "0" counts
                            // as no coupon.
                            if (type != "2" & type != "3" && txtCoupon != "0")
                            {
                                pasParameters[16] = new GPParameter("@ReceivedIC", txtCoupon);
                                pasParameters[17] = new GPParameter("@ICCardNO", cmbZhifu);
                            }
                            pasParameters[20] = new GPParameter("@IsSettle", "1");
                            pasParameters[21] = new GPParameter("@SettleType", type);
                            // Types 0/1 take cash from XJPrice and 6/7 from WXZF; all others
                            // record no cash.
                            if (type == "0" || type == "1")
                            {
                                pasParameters[22] = new GPParameter("@ReceivedCash", XJPrice);
                            }
                            else if (type == "6" || type == "7")
                            {
                                pasParameters[22] = new GPParameter("@ReceivedCash", WXZF);
                            }
                            else
                            {
                                pasParameters[22] = new GPParameter("@ReceivedCash", "0");
                            }
                            // A negative amount, such as change due, is stored as 0.
                            if (Convert.ToDecimal(pasParameters[22].getVal()) < 0)
                            {
                                pasParameters[22].setVal("0");
                            }
                            pasParameters[23] = new GPParameter("@SumCost", ldcSum);
                            pasParameters[25] = new GPParameter("@Memos", "");
                            // The same array instance is later passed to the receipt printer.
                            lPrintParameters = pasParameters;
                        }
                        else
                        {
                            // 组内其它账单金额记零，备注主账单号
                            pasParameters[1] = new GPParameter("@ConsumPrice", "0");
                            pasParameters[2] = new GPParameter("@BaseConsume", "0");
                            pasParameters[4] = new GPParameter("@SumShould", "0");
                            pasParameters[5] = new GPParameter("@CardDisCount", "0");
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
                            pasParameters[25] = new GPParameter("@Memos", "联合结账，结账账单号：" + InputID_O);
                        }
                        pasParameters[24] = new GPParameter("@MPrice", "0");
                        pasParameters[26] = new GPParameter("@EndTime", dt1.ToString("yyyy-MM-dd HH:mm:ss"));
                        // 营业日以最早的班次开始时间（HHmm）为界，之前结账的算前一天
                        string lsType = SqlHelper.ExecuteScalar("SELECT MIN(StartTime) FROM TBOrderList").ToString();
                        if (lsType.Trim() != "" && Convert.ToInt32(dt1.ToString("HHmm")) < Convert.ToInt32(lsType))
                        {
                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.AddDays(-1).ToString("yyyyMMdd"));
                        }
                        else
                        {
                            pasParameters[27] = new GPParameter("@EndWorkTime", dt1.ToString("yyyyMMdd"));
                        }
                        pasParameters[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                        pasParameters[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                        pasParameters[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                        // 班次：开始时间到下一班次开始之间，最后一班到次日第一班开始
                        DataTable lDtab = SqlHelper.ExecuteTables("SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime");
                        // A single shift covers the whole day. The loop below runs only when there
                        // are two or more.
                        if (lDtab.Rows.Count == 1)
                        {
                            pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[0]["OrderID"].ToString());
                        }
                        for (int n = 0; lDtab.Rows.Count > 1 && n < lDtab.Rows.Count; n++)
                        {
                            // StartTime must be at least four characters (HHmm), or Substring
                            // throws.
                            DateTime start = Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n]["StartTime"].ToString().Substring(2, 2) + ":00");
                            DateTime end;
                            if (n == lDtab.Rows.Count - 1)
                            {
                                end = Convert.ToDateTime(dt1.AddDays(1).ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00");
                            }
                            else
                            {
                                end = Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[n + 1]["StartTime"].ToString().Substring(2, 2) + ":00");
                            }
                            // With shifts 0600/1400/2200 and checkout at 01:00, the last shift
                            // runs from 22:00 to 06:00 the next day. 01:00 is before today's
                            // 06:00, so the second clause assigns 2200. A later match overwrites
                            // an earlier one.
                            if ((start <= dt1 && dt1 < end) || (n == lDtab.Rows.Count - 1 && dt1 < Convert.ToDateTime(dt1.ToString("yyyy-MM-dd ") + lDtab.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + lDtab.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")))
                            {
                                pasParameters[31] = new GPParameter("@EndOrderID", lDtab.Rows[n]["OrderID"].ToString());
                            }
                        }
                        // With no shifts, or no match, the shift defaults to "1".
                        if (pasParameters[31] == null)
                        {
                            pasParameters[31] = new GPParameter("@EndOrderID", "1");
                        }
                        pasParameters[32] = new GPParameter("@Invoice", "0");

                        if (zanshi)
                        {
                            // A temporary checkout skips the bill update and table release here.
                            ZanshiJiezhang(tr, dt1, pasParameters, type);
                        }
                        else
                        {
                            SqlHelper.ExecuteNonQuery(tr, GetUpdateTBCheckInQuery(), pasParameters);
                            // 没有预订的餐台空出（状态 1），有预订的留给预订客人（状态 3）
                            bool free = SqlHelper.ExecuteScalar("SELECT BookingID FROM TBTableList WHERE TableID=@TableID", new GPParameter("@TableID", tableid)).ToString().Trim() == "";
                            SqlHelper.ExecuteNonQuery(tr, "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID",
                                new GPParameter("@TableID", tableid), new GPParameter("@TableState", free ? 1 : 3), new GPParameter("@InputID", ""), new GPParameter("@Amount", "0"),
                                new GPParameter("@CheckInTime", dt1.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@Deposit", "0"));
                            if (free)
                            {
                                gf.SetBookingId(tr, tableid, "1");
                            }
                        }
                    }
                    #endregion
                    // 挂在该账单下的子账单（扫码预付等）一并结清
                    SqlHelper.ExecuteNonQuery(tr, "update TBCheckIn SET IsSettle=1,UpState=0 where  InputIDP = @InputIDP", new GPParameter("@InputIDP", id));
                    if (lsUser != "" && (rdoCC || rdoJF))
                    {
                        // Checked after all local writes but before commit, so an overdraw leaves
                        // nothing saved. For example, a balance of 50 with a card payment of 80
                        // gives -30.
                        if (ldcCardPrice < 0 || ldcCompanyPrice < 0)
                        {
                            tr.Rollback();
                            return "会员余额不足！";
                        }
                        // 云端保存会员消费成功才提交本地结账
                        lsAggreement = ParamInfo.VPN_ID + "≡" + lsUser + "≡" + ldcCardPrice.ToString() + "≡" + ldcCompanyPrice.ToString() + "≌" + lsAggreement + "≌" + lsReturns[0];
                        // The local transaction stays open during this call, and any reply other
                        // than "OK" discards the whole checkout.
                        if (gf.addServerMemberConsum(lsAggreement) != "OK")
                        {
                            tr.Rollback();
                            return "服务器会员信息保存失败！";
                        }
                        tr.Commit();
                        // The card is written only after the commit succeeds, with the new points
                        // and balance.
                        if (ParamInfo.WRITECARDID == "2")
                        {
                            M1Card m1card = new M1Card();
                            m1card.Write(lsReturns[0] + "|" + ldcCardPrice.ToString() + "|" + ldcCompanyPrice.ToString());
                        }
                        // 结账单上的会员：名称≡积分≡余额
                        lsUser = lsReturns[7] + "≡" + ldcCardPrice.ToString() + "≡" + ldcCompanyPrice.ToString();
                    }
                    else
                    {
                        tr.Commit();
                    }
                }
                catch (Exception)
                {
                    tr.Rollback();
                    throw;
                }
            }
            // Printing uses dtConsum from the caller, not the snapshot, and runs after the commit,
            // so a print error cannot undo the checkout.
            if (dtConsum.Rows.Count > 0)
            {
                PrintCheckOutTagS("1", tids, txtGuestCount, lPrintParameters, dtConsum, "0.0", "", lsUser);
            }
            // 电子卡券标记已用
            if (dzkq != "")
            {
                NameValueCollection LoginData = new NameValueCollection();
                LoginData.Add("var_data", ParamInfo.VPN_ID + "≌" + dzkq);
                LoadingYun(LoginData, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");
            }
            // 开钱箱
            if (ParamInfo.QIANXIANG == "1")
            {
                PrintDocument d = new PrintDocument();
                RawPrinterHelper.SendStringToPrinter(d.PrinterSettings.PrinterName, "" + (char)27 + (char)112 + (char)0 + (char)60 + (char)255);
            }
            // A group checkout also returns only the requesting table's ID.
            return "1" + tid;
        }

        /// <summary>
        /// 会员消费记录（以“≡”分隔，字段次序同 CheckOutS）：kind 3 会员卡支付，5 积分支付，9 只记积分
        /// </summary>
        private static string GetMemberConsum(string menberID, string cardID, string kind, string inputID, string sumShould, string card, string point, decimal addPoint, decimal companyPrice, decimal cardPrice)
        {
            // Empty fields are kept as "≡≡" so every later field keeps its position.
            return menberID + "≡" + cardID + "≡" + ParamInfo.SHOP_NM + "≡" + kind + "≡0≡0≡" + inputID + "≡" + sumShould + "≡" + card + "≡" + point + "≡≡0≡" + addPoint.ToString()
                + "≡≡≡0≡" + companyPrice.ToString() + "≡" + cardPrice.ToString() + "≡≡" + ParamInfo.USER_ID + "≡" + ParamInfo.USER_NAME + "≡";
        }
        #endregion
    }
}
