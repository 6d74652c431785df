/*
 * Turns one '|'-delimited app order string into a settled bill. CheckoutInfoBByAPP reads each
 * ordered dish from ViewMenuList and rejects the order if a dish is missing or off sale. For
 * member orders it loads the card from a server. Inside one GPTransaction it then writes the
 * TBCheckIn row, the item lines through InsertNewMenu and the table amount, plus delivery and
 * phone tallies when field 20 is 2. A member order commits only after the server accepts the new
 * balances. After the commit it prints the checkout tag and may mark a coupon as used.
 * InsertNewMenu expands combo dishes into their sub-dishes, writes the lines, adjusts stock and
 * sends the kitchen print.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using TortaVo.Common.Controls;


using System.Net.Sockets;
using Newtonsoft.Json;
using System.Collections.Specialized;

namespace TortaVo.Common.Function
{
    public partial class SocketManager:BaseForm
    {

        #region APP 点菜
        /// <summary>
        /// Field 22 of prm holds the items, separated by '﹏'. Each item splits on '︴' into MenuID,
        /// count, memo and count flag. The splits on the next lines run before the try, so a string
        /// with fewer than 23 fields throws straight to the caller. On success the method returns
        /// "1" followed by the new InputID. Otherwise it returns a Chinese message text.
        /// </summary>
        private string CheckoutInfoBByAPP(string prm)
        {
            string[] split0;
            string[] split1;
            string strInputID;
            BaseForm cFB;
            decimal _SumShopp;
            decimal _DisCount;
            GPParameter[] parms;
            DateTime strNow;
            string strBalanceRETRNDATAS;
            decimal _PointSumShopp;
            decimal _TJDisCounts;
            DataTable dtCombo;
            string strBalanceInfos;
            string[] BalanceInfo;
            split0 = prm.Split(new char[1] { '|' });
            // The item loop below stops at split1.Length - 1, so the segment after the last '﹏' is
            // never read. For example "A︴2︴︴1﹏B︴1︴︴1﹏" splits into three parts, and only A and B
            // are processed.
            split1 = split0[22].Split(new char[1] { '﹏' });
            strInputID = "";
            // The outer catch reads this flag. An exception raised after the commit must not turn
            // a saved bill into a failure reply.
            bool committed = false;
            BalanceInfo = new string[] { };
            try
            {


                cFB = new BaseForm();
                _SumShopp = Convert.ToDecimal(split0[2]) - Convert.ToDecimal(split0[3]);
                _DisCount = Convert.ToDecimal(split0[3]);
                // Field 3 is rounded per ISROUNDING: "1" rounds up, "2" rounds down, and "3" uses
                // decimal.Round, which rounds half to even. The result is stored back with one
                // decimal. For example 87.6 becomes "88.0", "87.0" or "88.0". Any other setting
                // leaves the field as sent.
                if (ParamInfo.ISROUNDING == "1")
                {
                    split0[3] = decimal.Ceiling(Convert.ToDecimal(split0[3])).ToString("0.0");
                }
                else
                    if (ParamInfo.ISROUNDING == "2")
                    {
                        split0[3] = decimal.Floor(Convert.ToDecimal(split0[3])).ToString("0.0");
                    }
                    else
                        if (ParamInfo.ISROUNDING == "3")
                        {
                            split0[3] = decimal.Round(Convert.ToDecimal(split0[3]), 0).ToString("0.0");
                        }

                // _DisCount now holds only what the rounding removed. With 87.6 rounded up to 88.0
                // it is -0.4, and with floor it is 0.6. It feeds @CardDisCount and the printed
                // discount.
                _DisCount = _DisCount - Convert.ToDecimal(split0[3]);

                // Server time sets the InputID date, the start and end times, the work date and
                // the shift. The InDate of item rows and the table CheckInTime use local
                // DateTime.Now instead.
                strNow = gf.GetServerTime();
                strBalanceRETRNDATAS = "";
                _PointSumShopp = 0;
                _TJDisCounts = 0;


                DataTable _dtConsum = new DataTable();
                for (int i = 0; i < split1.Length - 1; i++)
                {
                    string[] split2 = split1[i].Split(new char[1] { '︴' });
                    // A count flag of "0" gives BuyFlag "3". Because Price is SPrice * Counts *
                    // CountFlag, such a line is priced 0. Its full SPrice * Counts goes into
                    // _TJDisCounts instead. For example SPrice 20 and count 2 give Price 0 and add
                    // 40.
                    string postCountFlag = "1";
                    if (split2[3] == "0")
                    {
                        postCountFlag = "3";
                    }

                    // Both values are parsed and re-printed with the invariant culture, so they go
                    // into the SQL text with a '.' separator. A non-numeric count throws here,
                    // before any query runs.
                    string _prmCounts = Convert.ToDecimal(split2[1], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    string _prmCountFlag = Convert.ToDecimal(split2[3], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                    // OrderNo is the item's position plus one. The language suffix chooses which
                    // ItemText column names the BuyFlag. The filters leave out ClassID 1 and 3 and
                    // any stopped, unsold or disabled menu.
                    string strCommand = @"SELECT 1 States,MenuID , MenuName0 MenuName,SPrice ," + _prmCounts + @" Counts,SPrice*" + _prmCounts + @" * " + _prmCountFlag + @" Price," + postCountFlag + @"  BuyFlag,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + @" ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=" + postCountFlag + @") BuyFlagName,UnitName0 UnitName,ClassName0 ClassName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"' InDate,'" + split0[14].Replace("'", "''") +
                        @"' InUser,UnitID,ClassID,CPrice,MPrice,Rate,PlaceID,1 InFlag,'" + split2[2].Replace("'", "''") + @"' Memos,'' TargetID," + Convert.ToString(i + 1) +
                        @" OrderNo,IsStock,IsCompo MenuType," + _prmCountFlag + @" CountFlag,IsDiscount,IsSale IsGuqing  FROM ViewMenuList WHERE MenuID='" + split2[0].Replace("'", "''") + @"' AND ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0  ORDER BY OrderID";

                    DataTable _dtProteinor = SqlHelper.ExecuteTables(strCommand);

                    // Both early returns happen before any write, so nothing needs to be undone.
                    if (_dtProteinor.Rows.Count == 0)
                    {
                        return "菜品停售或有误";
                    }
                    if (_dtProteinor.Rows[0]["IsGuqing"].ToString() == "0")
                    {
                        return _dtProteinor.Rows[0]["MenuName"].ToString() + "停售，点菜失败";
                    }


                    // The CPrice * Counts total becomes @SumCost on the check-in row.
                    _PointSumShopp += Convert.ToDecimal(_dtProteinor.Rows[0]["CPrice"]) * Convert.ToDecimal(_dtProteinor.Rows[0]["Counts"]);

                    if (_dtProteinor.Rows[0]["BuyFlag"].ToString() == "3")
                    {
                        _TJDisCounts += Convert.ToDecimal(_dtProteinor.Rows[0]["SPrice"]) * Convert.ToDecimal(_dtProteinor.Rows[0]["Counts"]);
                    }


                    // The first result is copied so _dtConsum takes its schema. Later results are
                    // merged into it, and every returned row, not only row 0, is kept.
                    if (_dtConsum.Rows.Count == 0)
                    {
                        _dtConsum = _dtProteinor.Copy();

                    }
                    else
                    {
                        _dtConsum.Merge(_dtProteinor);
                    }
                    _dtConsum.AcceptChanges();
                }

                decimal _balannceXF = 0;
                decimal _balannceJF = 0;
                // Field 9 equal to "1" marks a member order, and field 11 is the card sent to the
                // server. A reply of "0" aborts the order before the transaction starts. Otherwise
                // the reply splits on '≌'. Items 9 and 8 seed the two running balances that the
                // payment and points below adjust.
                if (split0[9] == "1")
                {
                    string GetMemberInfo = gf.getServerMemberInfoByCard(split0[11]);
                    if (GetMemberInfo == "0")
                    {
                        return "会员卡信息有误，点菜失败";
                    }
                    else
                    {
                        BalanceInfo = GetMemberInfo.Split(new char[1] { '≌' });

                        _balannceXF = Convert.ToDecimal(BalanceInfo[9]);
                        _balannceJF = Convert.ToDecimal(BalanceInfo[8]);


                    }

                }

                using (GPConnection _dbConn = new GPConnection())
                {
                    using (GPTransaction _dbTrans = new GPTransaction(_dbConn))
                    {
                        try
                        {
                            // The check-in parameters are filled by index, with 0 to 47 used
                            // below. A slot is replaced when a later branch overrides its default.
                            parms = new GPParameter[48];

                            // The new InputID is the work-day date in yyyyMMdd followed by a
                            // four-digit sequence read from characters 8–11 of today's highest ID.
                            // If the max ends in "0012", the new ID ends in "0013". An empty max
                            // starts at "0001".
                            strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + strNow.ToString("yyyyMMdd") + "'";
                            strInputID = SqlHelper.ExecuteScalar(strCom).ToString();

                            if (strInputID == "")
                            {
                                parms[0] = new GPParameter("@InputID", strNow.ToString("yyyyMMdd") + "0001");
                            }
                            else
                            {
                                parms[0] = new GPParameter("@InputID", strNow.ToString("yyyyMMdd") + Convert.ToInt32(Convert.ToInt32(strInputID.Substring(8, 4)) + 1).ToString("0000"));
                            }
                            strInputID = parms[0].getVal().ToString();
                            // Field 20 picks the order type. Types 0 and 3 get CheckInFlag "3" and
                            // the others get "2". Type 0 uses the table in field 0. Type 3 and all
                            // other types store a fixed text as TableID.
                            if (Convert.ToDecimal(split0[20]) == 0 || Convert.ToDecimal(split0[20]) == 3)
                            {
                                parms[1] = new GPParameter("@CheckInFlag", "3");
                            }
                            else
                            {
                                parms[1] = new GPParameter("@CheckInFlag", "2");
                            }
                            if (Convert.ToDecimal(split0[20]) == 0)
                            {
                                parms[2] = new GPParameter("@TableID", split0[0]);
                            }
                            else
                                if (Convert.ToDecimal(split0[20]) == 3)
                                {
                                    parms[2] = new GPParameter("@TableID", "退货");
                                }
                                else
                                {
                                    parms[2] = new GPParameter("@TableID", "外卖");

                                }
                            parms[3] = new GPParameter("@GuestCount", "1");
                            if (Convert.ToDecimal(split0[20]) == 0 || Convert.ToDecimal(split0[20]) == 3)
                            {
                                parms[4] = new GPParameter("@GuestName", "");
                            }
                            else
                            {
                                parms[4] = new GPParameter("@GuestName", "外卖");

                            }

                            parms[5] = new GPParameter("@StrTime", strNow.ToString("yyyy-MM-dd HH:mm:ss"));

                            // The work date rolls back one day when the current HHmm is earlier
                            // than the earliest shift StartTime. For example, with StartTime
                            // "0600" an order at 02:30 gives 230 < 600, so it is booked to the
                            // previous day. With no shifts, today is used.
                            strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                            string _SFPSOrder = SqlHelper.ExecuteScalar(strCom).ToString();
                            if (_SFPSOrder.Trim() == "")
                            {
                                parms[6] = new GPParameter("@StrWorkTime", strNow.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                if (Convert.ToInt32(strNow.ToString("HHmm")) < Convert.ToInt32(_SFPSOrder))
                                {
                                    parms[6] = new GPParameter("@StrWorkTime", strNow.AddDays(-1).ToString("yyyyMMdd"));
                                }
                                else
                                {
                                    parms[6] = new GPParameter("@StrWorkTime", strNow.ToString("yyyyMMdd"));
                                }
                            }


                            parms[7] = new GPParameter("@StrUserID", split0[14]);
                            parms[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
                            parms[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);

                            // The shift starts as "1". With several rows, sorted by StartTime,
                            // each one is tested in turn. The loop never breaks, so the last
                            // matching row wins. StartTime must be at least four HHmm characters,
                            // or Substring throws.
                            parms[10] = new GPParameter("@StrOrderID", "1");
                            strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                            DataTable dt12 = SqlHelper.ExecuteTables(strCom);
                            if (dt12.Rows.Count == 0)
                            {
                                parms[10] = new GPParameter("@StrOrderID", "1");
                            }
                            else
                                if (dt12.Rows.Count == 1)
                                {
                                    parms[10] = new GPParameter("@StrOrderID", dt12.Rows[0]["OrderID"].ToString());
                                }
                                else
                                {
                                    for (int ss = 0; ss < dt12.Rows.Count; ss++)
                                    {
                                        // The last shift matches from its start today until
                                        // tomorrow's first start, or whenever now is still before
                                        // today's first start. With shifts 0600 and 1700, an order
                                        // at 03:00 fails row 0. It fails the first test on row 1
                                        // but passes the second, so it gets the 1700 shift.
                                        if (ss == dt12.Rows.Count - 1)
                                        {
                                            if (((Convert.ToDateTime(strNow.ToString("yyyy-MM-dd ") + dt12.Rows[ss]["StartTime"].ToString().Substring(0, 2) + ":" + dt12.Rows[ss]["StartTime"].ToString().Substring(2, 2) + ":00") <= strNow) && (strNow < Convert.ToDateTime(strNow.AddDays(1).ToString("yyyy-MM-dd ") + dt12.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt12.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))) || (strNow < Convert.ToDateTime(strNow.ToString("yyyy-MM-dd ") + dt12.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + dt12.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")))
                                            {
                                                parms[10] = new GPParameter("@StrOrderID", dt12.Rows[ss]["OrderID"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            // Other shifts match from today's start until the next
                                            // shift's start tomorrow. That window is wide, so
                                            // later rows must overwrite it. At 18:00 with 0600 and
                                            // 1700, row 0 matches first and row 1 then replaces
                                            // it. At 10:00 only row 0 matches.
                                            if ((Convert.ToDateTime(strNow.ToString("yyyy-MM-dd ") + dt12.Rows[ss]["StartTime"].ToString().Substring(0, 2) + ":" + dt12.Rows[ss]["StartTime"].ToString().Substring(2, 2) + ":00") <= strNow) && (strNow < Convert.ToDateTime(strNow.AddDays(1).ToString("yyyy-MM-dd ") + dt12.Rows[ss + 1]["StartTime"].ToString().Substring(0, 2) + ":" + dt12.Rows[ss + 1]["StartTime"].ToString().Substring(2, 2) + ":00")))
                                            {
                                                parms[10] = new GPParameter("@StrOrderID", dt12.Rows[ss]["OrderID"].ToString());
                                            }

                                        }
                                    }
                                }

                            parms[11] = new GPParameter("@GroupID", "");


                            // @ConsumPrice takes field 1 and @SumShould takes field 2.
                            // @CardDisCount adds field 5 to the rounding difference.
                            parms[12] = new GPParameter("@ConsumPrice", split0[1]);
                            parms[13] = new GPParameter("@BaseConsume", "0");
                            parms[14] = new GPParameter("@Service", "0");
                            parms[15] = new GPParameter("@Rate", "0");
                            parms[16] = new GPParameter("@SumShould", split0[2]);
                            parms[17] = new GPParameter("@CardDisCount", _DisCount + Convert.ToDecimal(split0[5]));

                            parms[18] = new GPParameter("@DisCountType", split0[4]);
                            parms[19] = new GPParameter("@DisCountCard", "");
                            parms[20] = new GPParameter("@PointCard", "");
                            parms[21] = new GPParameter("@PointNum", "0");
                            parms[22] = new GPParameter("@SuiyiDisCount", _TJDisCounts);
                            parms[23] = new GPParameter("@DJDisCount", _SumShopp);
                            parms[24] = new GPParameter("@ReceivedCard", "0");
                            parms[25] = new GPParameter("@MenberID", "");
                            parms[26] = new GPParameter("@CardID", "");
                            parms[27] = new GPParameter("@ReceivedTicket", "0");

                            strBalanceInfos = "";
                            // In the member branch, item 0 of the server reply is the member ID
                            // used for the discount card, the point card, @MenberID and the
                            // records below. The discount card is set only when reply item 14 is
                            // not "0".
                            if (split0[9] == "1")
                            {
                                if (BalanceInfo[14] != "0")
                                {
                                    parms[19] = new GPParameter("@DisCountCard", BalanceInfo[0]);
                                }

                                // Points are earned unless field 12 is "2". Reply item 18 is an
                                // optional '|'-separated list of class IDs, and the empty catch
                                // leaves it "" when the reply is shorter. With no list, the base
                                // is field 2. With a list, it is the summed Price of matching
                                // lines. Points equal the base times reply item 13, and they are
                                // added to the points balance.
                                if (split0[12] != "2")
                                {
                                    decimal _JFClassXF = 0;
                                    string _d_prmJFClassPro = "";

                                    try
                                    {
                                        _d_prmJFClassPro = BalanceInfo[18];
                                    }
                                    catch (Exception ex)
                                    { }

                                    if (_d_prmJFClassPro == "")
                                    {
                                        _JFClassXF = Convert.ToDecimal(split0[2]);
                                    }
                                    else
                                    {
                                        for (int _H = 0; _H < _dtConsum.Rows.Count; _H++)
                                        {
                                            // A leading "|" lets the first ID match. The list must
                                            // end in "|" for its last ID to match. For example
                                            // "2|5|" becomes "|2|5|", which contains "|5|" for
                                            // ClassID 5.
                                            if (("|" + _d_prmJFClassPro).IndexOf("|" + _dtConsum.Rows[_H]["ClassID"].ToString() + "|") > -1)
                                            {
                                                _JFClassXF += Convert.ToDecimal(_dtConsum.Rows[_H]["Price"].ToString());
                                            }
                                        }
                                    }

                                    parms[20] = new GPParameter("@PointCard", BalanceInfo[0]);
                                    parms[21] = new GPParameter("@PointNum", _JFClassXF * Convert.ToDecimal(BalanceInfo[13]));
                                    _balannceJF += _JFClassXF * Convert.ToDecimal(BalanceInfo[13]);
                                }

                                if (split0[12] == "1")
                                {
                                    parms[24] = new GPParameter("@ReceivedCard", split0[13]);
                                }
                                else
                                    if (split0[12] == "2")
                                {
                                    parms[27] = new GPParameter("@ReceivedTicket", split0[13]);
                                }
                                parms[25] = new GPParameter("@MenberID", BalanceInfo[0]);
                                parms[26] = new GPParameter("@CardID", BalanceInfo[2]);





                                if (split0[12] == "1")
                                {
                                    _balannceXF = _balannceXF - Convert.ToDecimal(split0[13]);
                                }
                                else
                                    if (split0[12] == "2")
                                {
                                    _balannceJF = _balannceJF - Convert.ToDecimal(split0[13]);
                                }

                                // This builds the '≡'-separated consumption record sent to the
                                // server, so field positions are fixed and empty fields remain as
                                // bare "≡". In order it holds: member, card and shop; a type code
                                // of 3, 5 or 9 by payment type; InputID; SumShould; the card and
                                // ticket amounts; points from field 2 times the rate; the new
                                // balances; and the operator.
                                strBalanceRETRNDATAS = BalanceInfo[0] + "≡";
                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + BalanceInfo[2] + "≡";
                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + ParamInfo.SHOP_NM + "≡";

                                if (split0[12] == "1")
                                {
                                    strBalanceRETRNDATAS += "3≡";

                                }
                                else
                                    if (split0[12] == "2")
                                {
                                    strBalanceRETRNDATAS += "5≡";

                                }
                                else
                                {
                                    strBalanceRETRNDATAS += "9≡";

                                }

                                strBalanceRETRNDATAS += "0≡";
                                strBalanceRETRNDATAS += "0≡";

                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + strInputID + "≡";
                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + parms[16].getVal() + "≡";

                                if (split0[12] == "1")
                                {
                                    strBalanceRETRNDATAS = strBalanceRETRNDATAS + split0[13] + "≡";
                                    strBalanceRETRNDATAS += "0≡";
                                }
                                else if (split0[12] == "2")
                                {
                                    strBalanceRETRNDATAS += "0≡";
                                    strBalanceRETRNDATAS = strBalanceRETRNDATAS + split0[13] + "≡";
                                }
                                else
                                {
                                    strBalanceRETRNDATAS += "0≡";
                                    strBalanceRETRNDATAS += "0≡";
                                }
                                strBalanceRETRNDATAS += "≡";
                                strBalanceRETRNDATAS += "0≡";

                                if (split0[12] != "2")
                                {
                                    // These earned points come from field 2 directly, not from the
                                    // class-filtered base used for @PointNum.
                                    strBalanceRETRNDATAS = strBalanceRETRNDATAS + (Convert.ToDecimal(split0[2]) * Convert.ToDecimal(BalanceInfo[13])).ToString() + "≡";

                                }
                                else
                                {
                                    strBalanceRETRNDATAS += "0≡";

                                }
                                strBalanceRETRNDATAS += "≡";
                                strBalanceRETRNDATAS += "≡";
                                strBalanceRETRNDATAS += "0≡";


                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + _balannceXF.ToString() + "≡";
                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + _balannceJF.ToString() + "≡";
                                strBalanceRETRNDATAS += "≡";

                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + ParamInfo.USER_ID + "≡";
                                strBalanceRETRNDATAS = strBalanceRETRNDATAS + ParamInfo.USER_NAME + "≡";
                            }


                            // IC card payment is recorded only for type 0 orders whose field 6
                            // card number is filled. Its amount comes from field 8.
                            if (Convert.ToDecimal(split0[20]) == 0)
                            {
                                if (split0[6] != "")
                                {
                                    parms[28] = new GPParameter("@ReceivedIC", split0[8]);
                                    parms[29] = new GPParameter("@ICCardNO", split0[6]);
                                }
                                else
                                {
                                    parms[28] = new GPParameter("@ReceivedIC", "0");
                                    parms[29] = new GPParameter("@ICCardNO", "");

                                }
                            }
                            else
                            {
                                parms[28] = new GPParameter("@ReceivedIC", "0");
                                parms[29] = new GPParameter("@ICCardNO", "");
                            }
                            parms[30] = new GPParameter("@ReceivedCredit", "0");
                            parms[31] = new GPParameter("@CompanyID", "");

                            // For type 0 orders, @IsSettle is "1" when no table was given in field
                            // 0 and "2" otherwise. All other types get "1". Type 3 forces
                            // @SettleType "3", while the rest take field 15.
                            if (Convert.ToDecimal(split0[20]) == 0)
                            {
                                if (split0[0] == "")
                                {
                                    parms[32] = new GPParameter("@IsSettle", "1");
                                }
                                else
                                {
                                    parms[32] = new GPParameter("@IsSettle", "2");
                                }
                            }
                            else
                            {
                                parms[32] = new GPParameter("@IsSettle", "1");
                            }
                            if (Convert.ToDecimal(split0[20]) == 3)
                            {
                                parms[33] = new GPParameter("@SettleType", "3");
                            }
                            else
                            {
                                parms[33] = new GPParameter("@SettleType", split0[15]);
                            }
                            parms[34] = new GPParameter("@ReceivedCash", split0[3]);
                            // For types 0 and 3, the memo names the payment by field 15: "4" cash,
                            // "6" WeChat, "7" Alipay. Any other code leaves parms[37] unset. Other
                            // order types store the field 19 address with the field 18 phone in
                            // brackets.
                            if (Convert.ToDecimal(split0[20]) == 0 || Convert.ToDecimal(split0[20]) == 3)
                            {
                                if (split0[15] == "4")
                                {
                                    parms[37] = new GPParameter("@Memos", "现金支付");
                                }
                                else if (split0[15] == "6")
                                {
                                    parms[37] = new GPParameter("@Memos", "微信支付");
                                }
                                else if (split0[15] == "7")
                                {
                                    parms[37] = new GPParameter("@Memos", "支付宝支付");
                                }
                            }
                            else
                            {

                                parms[37] = new GPParameter("@Memos", split0[19] + "(" + split0[18] + ")");
                            }
                            parms[35] = new GPParameter("@SumCost", _PointSumShopp);
                            parms[36] = new GPParameter("@MPrice", "0");
                            parms[38] = new GPParameter("@EndTime", strNow.ToString("yyyy-MM-dd HH:mm:ss"));
                            // The end work date and end shift copy the start values already placed
                            // in parms[6] and parms[10].
                            parms[39] = new GPParameter("@EndWorkTime", parms[6].getVal().ToString());
                            parms[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
                            parms[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                            parms[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                            parms[43] = new GPParameter("@EndOrderID", parms[10].getVal().ToString());
                            parms[44] = new GPParameter("@Invoice", "0");
                            parms[45] = new GPParameter("@Deposit", "0");
                            parms[46] = new GPParameter("@FanDate", "1900-01-01");
                            parms[47] = new GPParameter("@InputIDP", strInputID);



                            // Item lines are numbered from 1, because InsertNewMenu starts at
                            // orderNum 0 and increments before each write.
                            SqlHelper.ExecuteNonQuery(_dbTrans, cFB.GetInserTBCheckInQuery(), parms);

                            InsertNewMenu(_dbTrans, strInputID, 0, strNow, _dtConsum, split0, Convert.ToDecimal(split0[20]), split0[14]);
                            // The ordered table is marked state 2 and field 1 is added to its
                            // Amount. Non-table orders pass field 0 too, and it may match no row.
                            strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+@Amount,CheckInTime=@CheckInTime WHERE TableID=@TableID";
                            GPParameter[] tableParms = new GPParameter[3];
                            tableParms[0] = new GPParameter("@Amount", Convert.ToDecimal(split0[1]));
                            tableParms[1] = new GPParameter("@CheckInTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            tableParms[2] = new GPParameter("@TableID", split0[0]);
                            SqlHelper.ExecuteNonQuery(_dbTrans, strCom, tableParms);

                            // Type 2 orders also get a TBWaimaiList row with a fresh GUID and
                            // States "8". Its memo joins "guid⊥InputID" and later values with '≌',
                            // using fields 16 and 2 and fixed texts.
                            if (Convert.ToDecimal(split0[20]) == 2)
                            {
                                string w_Guid = Guid.NewGuid().ToString();
                                string strMemos = w_Guid + "⊥" + strInputID;
                                strMemos += "≌" + split0[16];

                                strMemos += "≌" + split0[2];




                                strMemos += "≌立即送达";
                                strMemos += "≌货到付款";
                                strMemos += "≌";

                                strMemos += "≌1";

                                strMemos += "≌" + split0[16];

                                strMemos += "≌电话";


                                parms = new GPParameter[11];
                                parms[0] = new GPParameter("guid", w_Guid);
                                parms[1] = new GPParameter("InputID", strInputID);
                                parms[2] = new GPParameter("Tel", "电话：" + split0[18]);
                                parms[3] = new GPParameter("Adds", split0[19]);
                                parms[4] = new GPParameter("States", "8");
                                parms[5] = new GPParameter("Memos", strMemos);
                                parms[6] = new GPParameter("paotuiNM", "");
                                parms[7] = new GPParameter("paotuiTel", "");
                                parms[8] = new GPParameter("openID", "");
                                parms[9] = new GPParameter("inDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                parms[10] = new GPParameter("udate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

  
                                string strCommand = "insert into TBWaimaiList (guid,InputID,Tel,Adds,States,Memos,paotuiNM,paotuiTel,openID,inDate,udate)values(@guid,@InputID,@Tel,@Adds,@States,@Memos,@paotuiNM,@paotuiTel,@openID,@inDate,@udate)";
                                SqlHelper.ExecuteNonQuery(_dbTrans, strCommand, parms);

                                // TBTakeAway keeps a running total per phone number. A new number
                                // gets Counts 1 and field 1 as its Price. A known number adds
                                // field 1 to Price, adds 1 to Counts and overwrites the address.
                                // For example 120.5 over 3 orders plus 40 gives 160.5 and 4.
                                if (split0[18] != "")
                                {
                                    strCom = "SELECT Price,Counts FROM TBTakeAway WHERE Tel='" + split0[18].Replace("'", "''") + "'";
                                    dtCombo = SqlHelper.ExecuteTables(strCom);
                                    if (dtCombo.Rows.Count == 0)
                                    {
                                        parms = new GPParameter[4];
                                        parms[0] = new GPParameter("@Tel", split0[18]);
                                        parms[1] = new GPParameter("@Adds", split0[19]);
                                        parms[2] = new GPParameter("@Price", split0[1]);
                                        parms[3] = new GPParameter("@Counts", "1");
                                        strCom = "INSERT INTO TBTakeAway (Tel,Adds,Price,Counts)VALUES(@Tel,@Adds,@Price,@Counts)";
                                        SqlHelper.ExecuteNonQuery(_dbTrans, strCom,parms);
                                    }
                                    else
                                    {
                                        parms = new GPParameter[4];
                                        parms[0] = new GPParameter("@Tel", split0[18]);
                                        parms[1] = new GPParameter("@Adds", split0[19]);
                                        parms[2] = new GPParameter("@Price", Convert.ToDecimal(dtCombo.Rows[0]["Price"].ToString()) + Convert.ToDecimal(split0[1]));
                                        parms[3] = new GPParameter("@Counts", Convert.ToInt32(dtCombo.Rows[0]["Counts"].ToString()) + 1);
                                        strCom = "UPDATE TBTakeAway SET Adds=@Adds,Price=@Price,Counts=@Counts WHERE Tel=@Tel";
                                        SqlHelper.ExecuteNonQuery(_dbTrans, strCom,parms);
                                    }
                                }

                            }


                            // A negative balance means the payment was larger than the card or
                            // points balance. For example a balance of 50 and a card payment of 80
                            // give -30, and all writes are rolled back. The server must reply "OK"
                            // to the new balances before the local commit happens. Any other reply
                            // rolls back.
                            if (BalanceInfo.Length > 0 && split0[9] == "1")
                            {
                                if (_balannceJF < 0 || _balannceXF < 0)
                                {
                                    _dbTrans.Rollback();
                                    return "会员余额不足！";
                                }

                                strBalanceInfos = ParamInfo.VPN_ID + "≡" + BalanceInfo[0] + "≡" + _balannceJF.ToString() + "≡" + _balannceXF.ToString() + "≌" + strBalanceRETRNDATAS + "≌" + BalanceInfo[0];

                                if (gf.addServerMemberConsum(strBalanceInfos) == "OK")
                                {
                                    _dbTrans.Commit();
                                    committed = true;

                                    // The card is written only after the commit, and only when
                                    // WRITECARDID is "2".
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card fm2 = new M1Card();
                                        fm2.Write(BalanceInfo[0] + "|" + _balannceJF.ToString() + "|" + _balannceXF.ToString());
                                    }
                                }
                                else
                                {
                                    _dbTrans.Rollback();
                                    return "服务器会员信息保存失败！";
                                }
                                // After the commit the long server record is no longer needed. The
                                // variable is reused as a short "item 7≡points≡balance" text for
                                // the printed tag.
                                strBalanceRETRNDATAS = BalanceInfo[7] + "≡" + _balannceJF.ToString() + "≡" + _balannceXF.ToString();


                            }
                            else
                            {
                                _dbTrans.Commit();
                                committed = true;
                            }

                            // BC_Flag tells the print that a member paid with card balance or
                            // points.
                            bool BC_Flag = false;
                            if (split0[9] == "1" && (split0[12] == "1" || split0[12] == "2"))
                            {
                                BC_Flag = true;
                            }
                            // The rounded field 3 amount goes into one of three print amounts by
                            // payment code: "4" fills the first, "7" the second and "6" the third.
                            // The printed discount is _TJDisCounts + rounding + field 5 +
                            // _SumShopp. For example 40 - 0.4 + 0 + 12.4 gives 52.0.
                            if (_dtConsum.Rows.Count > 0)
                            {
                                string _StrAmountMain1 = "0";
                                string _StrAmountMain2 = "0";
                                string _StrAmountMain3 = "0";

                                if (split0[15] == "4")
                                {
                                    _StrAmountMain1 = split0[3];

                                }
                                else if (split0[15] == "6")
                                {
                                    _StrAmountMain3 = split0[3];

                                }
                                else if (split0[15] == "7")
                                {
                                    _StrAmountMain2 = split0[3];

                                }
                                cFB.PrintCheckOutTagAPP(_dtConsum, strInputID, "", split0[1], Convert.ToDecimal(_TJDisCounts) + _DisCount + Convert.ToDecimal(split0[5]) + _SumShopp, _StrAmountMain1, BC_Flag,
                                    split0[13], strBalanceRETRNDATAS, _StrAmountMain3, _StrAmountMain2, split0[8], split0[6],
                                    Convert.ToDecimal(split0[16]), split0[17], split0[18], split0[19], Convert.ToDecimal(split0[20]));
                            }

                            //更新优惠券状态
                            if (split0[7] != "")
                            {
                                // The coupon code from field 7 is posted with VPN_ID to the cloud
                                // endpoint, and the reply is not checked.
                                NameValueCollection _paramM = new NameValueCollection();
                                _paramM.Add("var_data", ParamInfo.VPN_ID + "≌" + split0[7]);

                                string _retrnData = cFB.LoadingYun(_paramM, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetDianziCoupon/0");

                            }



                        }
                        catch (Exception ex)
                        {
                            // Writes are rolled back and the exception goes to the outer catch.
                            // There a message box shows it. The failure text is returned only if
                            // the commit had not happened, so a print or coupon error after the
                            // commit still returns the InputID.
                            _dbTrans.Rollback();
                            throw ex;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                if (!committed)
                    return "点菜失败：" + ex.Message;
            }
            // On success the reply is "1" followed by the InputID, for example the date followed
            // by "0013".
            return "1" + strInputID;

        }


        /// <summary>
        /// Writes the order lines of dtConsum under inputID inside the caller's transaction.
        /// orderNum is the starting line number, and the final number is returned. scYN is the
        /// order type from field 20. Combo rows, meaning ClassID 2 with InFlag 1, each get their
        /// own line and are then replaced by their sub-dishes. Ordinary dishes get lines in a
        /// second pass, and every InFlag 1 row updates stock.
        /// </summary>
        private int InsertNewMenu(GPTransaction dbTrans, string inputID, int orderNum, DateTime inTime, DataTable dtConsum, string[] prms, decimal scYN, string uid)
        {
            DataTable dtA = CreatePrintTable(2);
            DataTable dtP = CreatePrintTable(2);
            try
            {
                // Expansion happens on a copy. The caller's table, used later for the checkout
                // print, keeps its combo rows and gets no sub-dish rows.
                DataTable _newdtConsum = dtConsum.Copy();
                DataRow[] comboRows = _newdtConsum.Select("ClassID=2 AND InFlag=1");



                if (comboRows.Length > 0)
                {
                    for (int i = 0; i < comboRows.Length; i++)
                    {
                        orderNum++;
                        // The consumption flag passed depends on order type and BuyFlag. BuyFlag
                        // "3" always passes 0. Type 0 passes 1 otherwise, and type 3 passes -1.
                        // Other types write through InsertEndConsum with 0 or 1.
                        if (scYN == 0)
                        {
                            if (comboRows[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, 0, uid, 0);
                            }
                            else
                            {
                                InsertConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, 1, uid, 0);

                            }
                        }
                        else if (scYN == 3)
                        {
                            if (comboRows[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, 0, uid, 0);
                            }
                            else
                            {
                                InsertConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, -1, uid, 0);

                            }
                        }
                        else
                        {
                            if (comboRows[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertEndConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, 0);
                            }
                            else
                            {
                                InsertEndConsum(dbTrans, comboRows[i], inputID, orderNum, inTime, 1);

                            }
                        }

                        // The combo's MenuID is read from the copied row. Its sub-dishes come from
                        // TBMenuCompose joined to ViewMenuList.
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName" +
                                  " FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID " +
                                  " WHERE A.MenuID='" + comboRows[i]["MenuID"].ToString() + "'";
                        DataTable dtM = SqlHelper.ExecuteTables(strCom);
                        for (int j = 0; j < dtM.Rows.Count; j++)
                        {
                            DataRow drNewCombo = _newdtConsum.NewRow();
                            drNewCombo["MenuID"] = dtM.Rows[j]["SubMenuID"].ToString();
                            drNewCombo["MenuName"] = dtM.Rows[j]["MenuName"].ToString();
                            drNewCombo["PlaceID"] = dtM.Rows[j]["PlaceID"].ToString();
                            drNewCombo["IsStock"] = dtM.Rows[j]["IsStock"].ToString();

                            drNewCombo["BuyFlagName"] = comboRows[i]["BuyFlagName"].ToString();
                            drNewCombo["BuyFlag"] = comboRows[i]["BuyFlag"].ToString();
                            drNewCombo["Memos"] = comboRows[i]["Memos"].ToString();
                            drNewCombo["UnitName"] = dtM.Rows[j]["UnitName"].ToString();
                            drNewCombo["MenuType"] = "1";
                            drNewCombo["InFlag"] = comboRows[i]["InFlag"].ToString();
                            // Sub-dish rows take MenuType "1" and copy the combo's BuyFlag, memo,
                            // InFlag and OrderNo. Their count is Nums times the combo count, so 3
                            // per combo times 2 combos gives 6.
                            drNewCombo["Counts"] = Convert.ToDecimal(dtM.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(comboRows[i]["Counts"].ToString());
                            drNewCombo["OrderNo"] = comboRows[i]["OrderNo"].ToString();

                            _newdtConsum.Rows.Add(drNewCombo);
                        }

                        // The combo row is removed once its line is written. comboRows is a fixed
                        // array from Select, so removing rows from the table does not shift the
                        // loop.
                        _newdtConsum.Rows.Remove(comboRows[i]);
                    }
                }

                // Only MenuType "0" rows get lines here. Sub-dish rows are MenuType "1", and their
                // combo already has its line. Type 3 orders take the InsertEndConsum path in this
                // pass, unlike in the combo pass.
                DataRow[] _drs = _newdtConsum.Select("InFlag=1");
                for (int i = 0; i < _drs.Length; i++)
                {
                    if (_drs[i]["MenuType"].ToString().Trim() == "0")
                    {
                        orderNum++;
                        if (scYN == 0)
                        {
                            if (_drs[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertConsum(dbTrans, _drs[i], inputID, orderNum, inTime, 0, uid, 0);
                            }
                            else
                            {
                                InsertConsum(dbTrans, _drs[i], inputID, orderNum, inTime, 1, uid, 0);

                            }
                        }
                        else
                        {
                            if (_drs[i]["BuyFlag"].ToString().Trim() == "3")
                            {
                                InsertEndConsum(dbTrans, _drs[i], inputID, orderNum, inTime, 0);
                            }
                            else
                            {
                                InsertEndConsum(dbTrans, _drs[i], inputID, orderNum, inTime, 1);
                            }
                        }
                    }
                    // Every InFlag 1 row, sub-dishes included, goes to SetStockInfo with its
                    // count. The last argument is 1 when the dish's IsStock is "1" and 0
                    // otherwise.
                    if (_drs[i]["IsStock"].ToString() == "1")
                    {
                        SetStockInfo(dbTrans, _drs[i]["MenuID"].ToString(), Convert.ToDecimal(_drs[i]["Counts"].ToString()), 1, 1);
                    }
                    else
                    {
                        SetStockInfo(dbTrans, _drs[i]["MenuID"].ToString(), Convert.ToDecimal(_drs[i]["Counts"].ToString()), 1, 0);
                    }
                }



                //厨打
                PrintCookAddConsumTag(_newdtConsum, false, "", "", inputID, "即起", "");

                // The kitchen ticket above is sent before the caller commits. The caller discards
                // this returned line count.
                return orderNum;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

    }
}
