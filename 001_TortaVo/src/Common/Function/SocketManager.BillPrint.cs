/*
 * Builds order records and assembles checkout values for a bill print, as part of SocketManager.
 * InsertConsum and InsertEndConsum each turn one DataRow of an order into a parameter array and
 * run an insert inside the caller's GPTransaction, so several rows can share one transaction.
 * CreateConsumTable supplies an empty DataTable that has every column these two methods read by
 * name. The first printPCTag overload loads consumption rows for a single table or a table group
 * through the shared strCom field. It then computes cost, discounts, points and payment splits
 * into a 33-slot parameter array and passes them, with the table list, to PrintCheckOutTagS. The
 * second overload computes the same settlement values from a DataTable already in memory.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Management;
using System.Data.SqlClient;
using TortaVo.Common.Controls;
using System.Collections;

using System.Drawing.Printing;
using ZXing;
using ZXing.QrCode;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 点餐通信

        /// <summary>
        /// Writes one ordered item to the consumption list using the SQL text from
        /// GetInsertTBConsumList. dr must carry the columns read below, and CreateConsumTable
        /// defines all of them; a missing column throws ArgumentException. Any failure leaves
        /// through the catch, so the caller holding dbTrans decides whether to roll back.
        /// countFlag, uid and buyType come from the caller rather than from the row.
        /// </summary>
        private void InsertConsum(GPTransaction dbTrans, DataRow dr, string inputID, int orderNum, DateTime inTime, int countFlag, string uid, int buyType)
        {
            try
            {
                // Slots 0 to 21 are all filled before the call, one per named parameter.
                GPParameter[] parms = new GPParameter[22];
                parms[0] = new GPParameter("@InputID", inputID);
                parms[1] = new GPParameter("@OrderNo", orderNum);
                parms[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                parms[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
                parms[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                parms[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                parms[6] = new GPParameter("@Rate", dr["Rate"].ToString());
                // BuyTime is sent as text in a fixed 24-hour pattern, so 2:05 PM is written as
                // "14:05:00" after the date part whatever the machine's culture settings are.
                parms[7] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                parms[8] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                parms[9] = new GPParameter("@TargetID", dr["TargetID"].ToString());
                parms[10] = new GPParameter("@BuyType", buyType);
                parms[11] = new GPParameter("@Counts", dr["Counts"].ToString());
                parms[12] = new GPParameter("@CountFlag", countFlag);
                // Maps the display status text to its numeric code: "已点" to "1", "入厨" to "2", "出品"
                // to "3", "上菜" to "4". Any other text, including an empty cell, falls to the else
                // branch and is stored as "1".
                if (dr["States"].ToString() == "已点")
                {
                    parms[13] = new GPParameter("@States", "1");
                }
                else if (dr["States"].ToString() == "入厨")
                {
                    parms[13] = new GPParameter("@States", "2");
                }
                else if (dr["States"].ToString() == "出品")
                {
                    parms[13] = new GPParameter("@States", "3");
                }
                else if (dr["States"].ToString() == "上菜")
                {
                    parms[13] = new GPParameter("@States", "4");
                }
                else
                {
                    parms[13] = new GPParameter("@States", "1");
                }
                parms[14] = new GPParameter("@InUser", uid);
                parms[15] = new GPParameter("@TerminalID", "0");
                parms[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                // PlaceID may hold a comma-separated list. "A,B" splits into two entries, so
                // ParamInfo.PLACE_ID is used instead; "A" is stored as is; an empty cell splits
                // into one empty entry and is stored as an empty string.
                string[] placeList = dr["PlaceID"].ToString().Split(',');
                string PlaceID = "";
                if (placeList.Length > 1)
                {
                    parms[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                }
                else
                {
                    parms[17] = new GPParameter("@PlaceID", placeList[0]);
                }
                PlaceID = parms[17].getVal().ToString();
                parms[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                parms[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                parms[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                parms[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());
                // Runs inside dbTrans, so this insert commits or rolls back together with the
                // other statements the caller puts in the same transaction.
                SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBConsumList(), parms);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one item into the settled-consumption list using GetInsertTBEndConsumList. It
        /// differs from InsertConsum in these ways: the row's SPrice is sent as both SPrice and
        /// ZPrice, BuyType is always "0" and SettleType always "4". The user comes from the row's
        /// InUser column, and no States value is sent. The row-column requirements and exception
        /// behaviour are the same as in InsertConsum.
        /// </summary>
        private void InsertEndConsum(GPTransaction dbTrans, DataRow dr, string inputID, int orderNum, DateTime inTime, int countFlag)
        {
            try
            {
                GPParameter[] parms = new GPParameter[23];
                parms[0] = new GPParameter("@InputID", inputID);
                parms[1] = new GPParameter("@OrderNo", orderNum);
                parms[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
                parms[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
                parms[4] = new GPParameter("@ZPrice", dr["SPrice"].ToString());
                parms[5] = new GPParameter("@CPrice", dr["CPrice"].ToString());
                parms[6] = new GPParameter("@MPrice", dr["MPrice"].ToString());
                parms[7] = new GPParameter("@Rate", dr["Rate"].ToString());
                parms[8] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                parms[9] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
                parms[10] = new GPParameter("@TargetID", dr["TargetID"].ToString());
                parms[11] = new GPParameter("@BuyType", "0");
                parms[12] = new GPParameter("@Counts", dr["Counts"].ToString());
                parms[13] = new GPParameter("@CountFlag", countFlag);
                parms[14] = new GPParameter("@InUser", dr["InUser"].ToString());
                parms[15] = new GPParameter("@TerminalID", "0");
                parms[16] = new GPParameter("@Memos", dr["Memos"].ToString());
                // Same place rule as InsertConsum: more than one comma-separated entry means
                // ParamInfo.PLACE_ID is stored instead of the row's value.
                string[] placeList = dr["PlaceID"].ToString().Split(',');
                if (placeList.Length > 1)
                {
                    parms[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
                }
                else
                {
                    parms[17] = new GPParameter("@PlaceID", placeList[0]);
                }
                parms[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
                parms[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
                parms[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                parms[21] = new GPParameter("@SettleType", "4");
                parms[22] = new GPParameter("@MenuName", dr["MenuName"].ToString());
                SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBEndConsumList(), parms);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }





        #endregion





        /// <summary>
        /// Creates an empty 27-column table shaped for order rows. Every column that InsertConsum
        /// and InsertEndConsum read by name is present, so rows of this table can be passed to
        /// them. SPrice, Counts, Price, CPrice and MPrice are decimal and InDate is DateTime.
        /// Everything else is string, including OrderNo, CountFlag and Rate, so code comparing
        /// those must compare text.
        /// </summary>
        private DataTable CreateConsumTable()
        {
            DataTable dt = new DataTable();
            try
            {
                DataColumn dc = new DataColumn("States", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("MenuID", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("MenuName", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("SPrice", typeof(decimal));
                dt.Columns.Add(dc);
                dc = new DataColumn("Counts", typeof(decimal));
                dt.Columns.Add(dc);
                dc = new DataColumn("Price", typeof(decimal));
                dt.Columns.Add(dc);
                dc = new DataColumn("BuyFlag", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("BuyFlagName", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("UnitName", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("ClassName", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("InDate", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("InUser", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("UnitID", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("ClassID", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("CPrice", typeof(decimal));
                dt.Columns.Add(dc);
                dc = new DataColumn("MPrice", typeof(decimal));
                dt.Columns.Add(dc);
                dc = new DataColumn("Rate", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("PlaceID", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("InFlag", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("Memos", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("TargetID", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("OrderNo", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("IsStock", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("MenuType", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("CountFlag", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("IsDiscount", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("IsGuqing", typeof(string));
                dt.Columns.Add(dc);

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prepares and prints a checkout bill. With an empty groupInput it handles one table,
        /// InputID_O; otherwise it expands the group into all its checked-in tables. Each table
        /// becomes a comma-joined entry in tids, and the consumption rows of all listed inputs are
        /// loaded into dt. Settlement parameters are built for the entry whose InputID equals
        /// groupInput. Where they are used, string amounts such as txtPriceY, BaseConsume, fwf,
        /// txtSale, cardPrice, txtCoupon, moling and isPoint go through Convert.ToDecimal, so they
        /// must be numeric text; a blank value throws FormatException.
        /// </summary>
        private void printPCTag(string tid, string tableName, string InputID_O, string ConsumPrice, string BaseConsume, string XJPrice, string txtPriceY, string txtCoupon,
            string WXZF, string txtSale, string fwf, string type, string moling, string groupInput, string MenberID, string CardID, bool rdoCC, bool rdoJF,
            string dzkq, string cardPrice, string isPoint, bool zanshi, string txtGuestCount, string cmbZhifu, string cmbDisCount)
        {
            // Each entry has the form InputID,TableID,UserID,Service,TableName, e.g.
            // "A01,T5,0,30.0,Hall 5". Readers split on commas and take indexes 0, 1 and 3, and
            // those indexes stay correct even if the table name itself contains a comma.
            ArrayList tids = new ArrayList();
            string InputID = "";
            string CheckAddr = "";
            string tableID = "";
            decimal pointPrice = 0;
            decimal pointdefault = 0;
            string pointnum = "";
            GPParameter[] parms = new GPParameter[33];
            // Single-table path: the table's UserID is looked up, and a null or DBNull result is
            // written as "0" in the entry. groupInput is then set to InputID_O, so the loop below
            // matches this one entry.
            if (groupInput.Trim() == "")
            {
                // strCom is a shared field that each query in this method overwrites. The table ID
                // is embedded as a literal with single quotes doubled, so O'B becomes 'O''B' and
                // stays inside the quotes; a null tid becomes an empty ID.
                strCom = "SELECT UserID FROM TBTableList WHERE TableID='" + (tid ?? "").Replace("'", "''") + "'";
                object obj = SqlHelper.ExecuteScalar(strCom);
                if (obj is System.DBNull || obj == null)
                {
                    tids.Add(InputID_O.Trim() + "," + tid + ",0," + fwf + "," + tableName);
                }
                else
                {
                    tids.Add(InputID_O.Trim() + "," + tid + "," + obj.ToString() + "," + fwf + "," + tableName);
                }
                strCom = "SELECT * FROM TBConsumList WHERE InputID='" + InputID_O.Trim().Replace("'", "''") + "'";
                groupInput = InputID_O.Trim();
            }
            else
            {
                // Group path: returns one row per checked-in table of the group. Subqueries on
                // TBTableList and TBTableType pull in the table's name, minimum charge
                // (BaseConsume), service rate, user and current amount.
                strCom = "SELECT InputID,TableID,(SELECT TableName0 FROM TBTableList WHERE TableID=TBCheckIn.TableID) TableName, (SELECT BaseConsume FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) BaseConsume,(SELECT Service FROM TBTableType WHERE TypeID IN (SELECT TableType FROM TBTableList WHERE TableID=TBCheckIn.TableID)) Service,(SELECT UserID FROM TBTableList WHERE TableID=TBCheckIn.TableID) UserID,(SELECT Amount FROM TBTableList WHERE TableID=TBCheckIn.TableID) Amount FROM TBCheckIn WHERE GroupID='" + groupInput.Trim().Replace("'", "''") + "'";
                DataTable dtInput = SqlHelper.ExecuteTables(strCom);
                strCom = "SELECT * FROM TBConsumList WHERE ";
                string service = "0";
                for (int i = 0; i < dtInput.Rows.Count; i++)
                {
                    // The service charge is the rate times whichever is larger, the table's amount
                    // or its minimum. E.g. Amount 300, BaseConsume 200 and Service 0.1 give
                    // "30.0"; Amount 150 with the same minimum gives 200 × 0.1 = "20.0". Equal
                    // values use the minimum, and the "0.0" format rounds to one decimal.
                    if (Convert.ToDecimal(dtInput.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(dtInput.Rows[i]["BaseConsume"].ToString()))
                    {
                        service = Convert.ToDecimal(Convert.ToDecimal(dtInput.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(dtInput.Rows[i]["Service"].ToString())).ToString("0.0");
                    }
                    else
                    {
                        service = Convert.ToDecimal(Convert.ToDecimal(dtInput.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(dtInput.Rows[i]["Service"].ToString())).ToString("0.0");
                    }
                    // A blank UserID is written as "0", matching the single-table path.
                    if (dtInput.Rows[i]["UserID"].ToString().Trim() == "")
                    {
                        tids.Add(dtInput.Rows[i]["InputID"].ToString() + "," + dtInput.Rows[i]["TableID"].ToString() + ",0," + service + "," + dtInput.Rows[i]["TableName"].ToString());
                    }
                    else
                    {
                        tids.Add(dtInput.Rows[i]["InputID"].ToString() + "," + dtInput.Rows[i]["TableID"].ToString() + "," + dtInput.Rows[i]["UserID"].ToString() + "," + service + "," + dtInput.Rows[i]["TableName"].ToString());
                    }
                    strCom += " InputID='" + dtInput.Rows[i]["InputID"].ToString().Replace("'", "''") + "' OR ";
                }
                // Drops the three characters "OR " left by the last iteration. E.g. "...
                // InputID='A' OR InputID='B' OR " ends as "... InputID='B' " with a trailing
                // space.
                strCom = strCom.Substring(0, strCom.Length - 3);
            }
            // dt holds the consumption rows of every listed input together, so the cost and
            // discount totals below cover the whole group, not just the matched table.
            DataTable dt = SqlHelper.ExecuteTables(strCom);
            for (int i = 0; i < tids.Count; i++)
            {
                InputID = tids[i].ToString().Split(',')[0];
                tableID = tids[i].ToString().Split(',')[1];
                // parms is replaced on every pass. After the loop it holds either the filled array
                // of the matched entry or the fresh array from the last entry if no InputID equals
                // groupInput.
                parms = new GPParameter[33];
                parms[0] = new GPParameter("InputID", InputID);
                // Only the entry equal to groupInput is filled, and the loop then breaks, so a
                // single settlement record stands for the whole bill.
                if (InputID == groupInput)
                {
                    decimal discountAuto = 0;
                    decimal sumCost = 0;
                    // sumCost is cost price times count over all rows; discountAuto sums the sale
                    // value of rows with BuyFlag "3". E.g. a row with CPrice 8 and Counts 2 adds
                    // 16 to cost. A BuyFlag "3" row with SPrice 30 and Counts 2 adds 60 to
                    // discountAuto.
                    for (int ibf = 0; ibf < dt.Rows.Count; ibf++)
                    {
                        sumCost += Convert.ToDecimal(dt.Rows[ibf]["CPrice"]) * Convert.ToDecimal(dt.Rows[ibf]["Counts"]);
                        if (dt.Rows[ibf]["BuyFlag"].ToString() == "3")
                        {
                            discountAuto += Convert.ToDecimal(dt.Rows[ibf]["SPrice"]) * Convert.ToDecimal(dt.Rows[ibf]["Counts"]);
                        }
                    }
                    parms[1] = new GPParameter("@ConsumPrice", ConsumPrice);
                    parms[2] = new GPParameter("@BaseConsume", BaseConsume);
                    // Service comes from the entry's fourth field: the charge computed for that
                    // table in the group path, or fwf in the single-table path.
                    parms[3] = new GPParameter("@Service", tids[i].ToString().Split(',')[3]);
                    // The amount due is the larger of the food total and the minimum charge, plus
                    // fwf. E.g. txtPriceY 180, BaseConsume 200 and fwf 20 give 220; txtPriceY 250
                    // gives 270.
                    if (Convert.ToDecimal(txtPriceY) > Convert.ToDecimal(Convert.ToDecimal(BaseConsume)))
                    {
                        parms[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPriceY) + Convert.ToDecimal(fwf));
                    }
                    else
                    {
                        parms[4] = new GPParameter("@SumShould", Convert.ToDecimal(BaseConsume) + Convert.ToDecimal(fwf));
                    }
                    // Defaults for the discount, points and member slots. The branch below
                    // overwrites them only when type is neither "2" nor "3", so those two types
                    // settle with no discount, points, card or coupon values.
                    parms[5] = new GPParameter("@CardDisCount", "0");
                    parms[6] = new GPParameter("@DisCountType", "");
                    parms[7] = new GPParameter("@DisCountCard", "");
                    parms[8] = new GPParameter("@PointCard", "");
                    parms[9] = new GPParameter("@PointNum", "0");
                    parms[13] = new GPParameter("@MenberID", "");
                    // & on two bools evaluates both sides but gives the same result as && here.
                    if (type != "2" & type != "3")
                    {
                        parms[5] = new GPParameter("@CardDisCount", txtSale);
                        // A positive txtSale records the discount type, except that a cmbDisCount
                        // of "0" is stored as empty. Points are computed only when no discount is
                        // given.
                        if (Convert.ToDecimal(txtSale) > 0)
                        {
                            if (cmbDisCount == "0")
                            {
                                parms[6] = new GPParameter("@DisCountType", "");
                            }
                            else
                            {
                                parms[6] = new GPParameter("@DisCountType", cmbDisCount);
                            }
                            parms[7] = new GPParameter("@DisCountCard", "");
                        }
                        else
                        {
                            parms[6] = new GPParameter("@DisCountType", "");
                            parms[7] = new GPParameter("@DisCountCard", "");
                            // isPoint is used as a points rate; a blank value or "0" turns points
                            // off.
                            if (isPoint.Trim() == "" || isPoint.Trim() == "0")
                            {
                                parms[8] = new GPParameter("@PointCard", "");
                                parms[9] = new GPParameter("@PointNum", "0");
                            }
                            else
                            {
                                parms[13] = new GPParameter("@MenberID", MenberID);
                                // pointnum starts empty and is not changed in this method, so the
                                // points base is txtPriceY. A non-empty value would instead sum
                                // the sale value of rows whose ClassID followed by "|" appears in
                                // it.
                                if (pointnum == "")
                                {
                                    pointdefault = Convert.ToDecimal(txtPriceY);
                                }
                                else
                                {
                                    for (int ibr = 0; ibr < dt.Rows.Count; ibr++)
                                    {
                                        if (pointnum.IndexOf(dt.Rows[ibr]["ClassID"].ToString() + "|") > -1)
                                        {
                                            pointdefault += Convert.ToDecimal(dt.Rows[ibr]["SPrice"]) * Convert.ToDecimal(dt.Rows[ibr]["Counts"]);
                                        }
                                    }
                                }
                                // Points = (base − coupon − moling) × rate, floored at 0. E.g.
                                // base 200, txtCoupon 20, moling 0.5 and isPoint 0.1 give 179.5 ×
                                // 0.1 = 17.95. If the coupon exceeds the base, the result is 0.
                                pointdefault = (pointdefault - Convert.ToDecimal(txtCoupon) - Convert.ToDecimal(moling)) * Convert.ToDecimal(isPoint);
                                if (pointdefault < 0)
                                {
                                    pointdefault = 0;
                                }
                                // CheckAddr carries the member ID to PrintCheckOutTagS only when
                                // points are recorded; otherwise it stays empty.
                                CheckAddr = MenberID;
                                parms[8] = new GPParameter("@PointCard", MenberID);
                                parms[9] = new GPParameter("@PointNum", pointdefault);
                                pointPrice = pointdefault;
                            }
                        }
                    }
                    parms[10] = new GPParameter("@SuiyiDisCount", "0");
                    parms[11] = new GPParameter("@DJDisCount", "0");
                    parms[12] = new GPParameter("@ReceivedCard", "0");
                    parms[14] = new GPParameter("@CardID", "");
                    parms[15] = new GPParameter("@ReceivedTicket", "0");
                    if (type != "2" & type != "3")
                    {

                        // discountAuto from the BuyFlag "3" rows goes into SuiyiDisCount, and
                        // moling goes into DJDisCount.
                        parms[10] = new GPParameter("@SuiyiDisCount", discountAuto);
                        parms[11] = new GPParameter("@DJDisCount", moling);
                        // cardPrice goes to ReceivedCard when rdoCC is set, or else to
                        // ReceivedTicket when rdoJF is set; with both set, rdoCC wins. Member and
                        // card IDs are recorded whenever cardPrice is non-zero, even if neither
                        // option is set.
                        if (rdoCC)
                        {
                            parms[12] = new GPParameter("@ReceivedCard", cardPrice);
                        }
                        else if (rdoJF)
                        {
                            parms[15] = new GPParameter("@ReceivedTicket", cardPrice);
                        }
                        if (Convert.ToDecimal(cardPrice) != 0)
                        {
                            parms[13] = new GPParameter("@MenberID", MenberID);
                            parms[14] = new GPParameter("@CardID", CardID);
                        }
                    }
                    parms[16] = new GPParameter("@ReceivedIC", "0");
                    parms[17] = new GPParameter("@ICCardNO", "");
                    parms[18] = new GPParameter("@ReceivedCredit", "0");
                    parms[19] = new GPParameter("@CompanyID", "");
                    if (type != "2" & type != "3")
                    {
                        // The coupon amount and cmbZhifu are recorded only when txtCoupon is not
                        // exactly the text "0". A value such as "0.00" still counts as a coupon
                        // entry.
                        if (txtCoupon != "0")
                        {
                            parms[16] = new GPParameter("@ReceivedIC", txtCoupon);
                            parms[17] = new GPParameter("@ICCardNO", cmbZhifu);
                        }
                    }
                    parms[20] = new GPParameter("@IsSettle", "1");
                    parms[21] = new GPParameter("@SettleType", type);
                    // ReceivedCash takes XJPrice for types "0" and "1", WXZF for "6" and "7", and
                    // "0" for any other type, e.g. "4".
                    if (type == "0")
                    {
                        parms[22] = new GPParameter("@ReceivedCash", XJPrice);
                    }
                    else if (type == "1")
                    {
                        parms[22] = new GPParameter("@ReceivedCash", XJPrice);
                    }
                    else if (type == "6" || type == "7")
                    {
                        parms[22] = new GPParameter("@ReceivedCash", WXZF);
                    }
                    else
                    {
                        parms[22] = new GPParameter("@ReceivedCash", "0");
                    }
                    if (Convert.ToDecimal(parms[22].getVal()) < 0)
                    {
                    }
                    parms[23] = new GPParameter("@SumCost", sumCost);//成本
                    parms[24] = new GPParameter("@MPrice", "0");
                    parms[25] = new GPParameter("@Memos", "");

                    // EndTime is the local clock when the bill is prepared, in the same text
                    // pattern as BuyTime.
                    parms[26] = new GPParameter("@EndTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                    // The closing user, place and counter come from ParamInfo, not from the
                    // arguments.
                    parms[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                    parms[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                    parms[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                    parms[31] = new GPParameter("@EndOrderID", "1");
                    parms[32] = new GPParameter("Invoice", "0");

                    break;
                }
            }
            // Printing happens only when consumption rows were found, so an order with no items
            // produces no bill. tids, the guest count, parms, the rows and CheckAddr are passed
            // along.
            if (dt.Rows.Count > 0)
            {
                this.PrintCheckOutTagS("2", tids, txtGuestCount, parms, dt, "0.0", "", CheckAddr);
            }
        }


        /// <summary>
        /// Computes the same settlement values as the first overload, but from dtConsumList already
        /// in memory instead of querying by table or group. Service is fixed at "0" and no points
        /// are calculated. The rows need CPrice, Counts and SPrice values that convert to decimal,
        /// plus a BuyFlag column, as in CreateConsumTable.
        /// </summary>
        private void printPCTag(DataTable dtConsumList, string tid, string tableName, string InputID_O, string ConsumPrice, string BaseConsume, string XJPrice, string txtPriceY, string txtCoupon,
          string WXZF, string txtSale, string fwf, string type, string moling, string groupInput, string MenberID, string CardID, bool rdoCC, bool rdoJF,
          string dzkq, string cardPrice, string isPoint, bool zanshi, string txtGuestCount, string cmbZhifu, string cmbDisCount)
        {
            ArrayList tids = new ArrayList();
            GPParameter[] parms = new GPParameter[33];
            parms = new GPParameter[33];
            parms[0] = new GPParameter("InputID", InputID_O);
            decimal discountAuto = 0;
            decimal sumCost = 0;
            // Same totals as the group path. E.g. rows with CPrice 8 × Counts 2 and CPrice 5 ×
            // Counts 1 give sumCost 21; only BuyFlag "3" rows add their SPrice × Counts to
            // discountAuto.
            for (int i = 0; i < dtConsumList.Rows.Count; i++)
            {
                sumCost += Convert.ToDecimal(dtConsumList.Rows[i]["CPrice"]) * Convert.ToDecimal(dtConsumList.Rows[i]["Counts"]);
                if (dtConsumList.Rows[i]["BuyFlag"].ToString() == "3")
                {
                    discountAuto += Convert.ToDecimal(dtConsumList.Rows[i]["SPrice"]) * Convert.ToDecimal(dtConsumList.Rows[i]["Counts"]);
                }
            }
            parms[1] = new GPParameter("@ConsumPrice", ConsumPrice);
            parms[2] = new GPParameter("@BaseConsume", BaseConsume);
            parms[3] = new GPParameter("@Service", "0");
            // Same due-amount rule: the larger of txtPriceY and BaseConsume, plus fwf.
            if (Convert.ToDecimal(txtPriceY) > Convert.ToDecimal(Convert.ToDecimal(BaseConsume)))
            {
                parms[4] = new GPParameter("@SumShould", Convert.ToDecimal(txtPriceY) + Convert.ToDecimal(fwf));
            }
            else
            {
                parms[4] = new GPParameter("@SumShould", Convert.ToDecimal(BaseConsume) + Convert.ToDecimal(fwf));
            }
            parms[5] = new GPParameter("@CardDisCount", "0");
            parms[6] = new GPParameter("@DisCountType", "");
            parms[7] = new GPParameter("@DisCountCard", "");
            parms[8] = new GPParameter("@PointCard", "");
            parms[9] = new GPParameter("@PointNum", "0");
            parms[13] = new GPParameter("@MenberID", "");
            // For types other than "2" and "3", a positive txtSale records the discount. Otherwise
            // the point slots are set back to their defaults, since this overload has no member
            // points path.
            if (type != "2" & type != "3")
            {
                parms[5] = new GPParameter("@CardDisCount", txtSale);
                if (Convert.ToDecimal(txtSale) > 0)
                {
                    if (cmbDisCount == "0")
                    {
                        parms[6] = new GPParameter("@DisCountType", "");
                    }
                    else
                    {
                        parms[6] = new GPParameter("@DisCountType", cmbDisCount);
                    }
                    parms[7] = new GPParameter("@DisCountCard", "");
                }
                else
                {
                    parms[6] = new GPParameter("@DisCountType", "");
                    parms[7] = new GPParameter("@DisCountCard", "");
                    parms[8] = new GPParameter("@PointCard", "");
                    parms[9] = new GPParameter("@PointNum", "0");
                }
            }
            parms[10] = new GPParameter("@SuiyiDisCount", "0");
            parms[11] = new GPParameter("@DJDisCount", "0");
            parms[12] = new GPParameter("@ReceivedCard", "0");
            parms[14] = new GPParameter("@CardID", "");
            parms[15] = new GPParameter("@ReceivedTicket", "0");
            if (type != "2" & type != "3")
            {

                parms[10] = new GPParameter("@SuiyiDisCount", discountAuto);
                parms[11] = new GPParameter("@DJDisCount", moling);
                // Same card rule as the first overload: rdoCC first, then rdoJF, with member and
                // card IDs recorded whenever cardPrice is non-zero.
                if (rdoCC)
                {
                    parms[12] = new GPParameter("@ReceivedCard", cardPrice);
                }
                else if (rdoJF)
                {
                    parms[15] = new GPParameter("@ReceivedTicket", cardPrice);
                }
                if (Convert.ToDecimal(cardPrice) != 0)
                {
                    parms[13] = new GPParameter("@MenberID", MenberID);
                    parms[14] = new GPParameter("@CardID", CardID);
                }
            }
            parms[16] = new GPParameter("@ReceivedIC", "0");
            parms[17] = new GPParameter("@ICCardNO", "");
            parms[18] = new GPParameter("@ReceivedCredit", "0");
            parms[19] = new GPParameter("@CompanyID", "");
            if (type != "2" & type != "3")
            {
                if (txtCoupon != "0")
                {
                    parms[16] = new GPParameter("@ReceivedIC", txtCoupon);
                    parms[17] = new GPParameter("@ICCardNO", cmbZhifu);
                }
            }
            parms[20] = new GPParameter("@IsSettle", "1");
            parms[21] = new GPParameter("@SettleType", type);
            // Same cash mapping: XJPrice for "0" and "1", WXZF for "6" and "7", and "0" otherwise.
            if (type == "0")
            {
                parms[22] = new GPParameter("@ReceivedCash", XJPrice);
            }
            else if (type == "1")
            {
                parms[22] = new GPParameter("@ReceivedCash", XJPrice);
            }
            else if (type == "6" || type == "7")
            {
                parms[22] = new GPParameter("@ReceivedCash", WXZF);
            }
            else
            {
                parms[22] = new GPParameter("@ReceivedCash", "0");
            }
            if (Convert.ToDecimal(parms[22].getVal()) < 0)
            {
            }
            parms[23] = new GPParameter("@SumCost", sumCost);//成本
            parms[24] = new GPParameter("@MPrice", "0");
            parms[25] = new GPParameter("@Memos", "");
            parms[26] = new GPParameter("@EndTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The closing fields come from ParamInfo, as in the first overload.
            parms[28] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
            parms[29] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
            parms[30] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
            parms[31] = new GPParameter("@EndOrderID", "1");
            parms[32] = new GPParameter("Invoice", "0");
        }

    }
}
