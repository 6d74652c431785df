/*
 * Settles a table's bill from the checkout form. It first checks the member-network conditions and
 * the payment inputs. It then writes the whole settlement to SQLite in one transaction, and
 * afterwards reports member activity to a server, prints the receipt and kitchen slips, and can
 * send a raw string to the default printer. GetCheckOut reads its amounts from the form's text
 * boxes and from values kept in control Tag properties, and fills a 33-slot parameter array for
 * the bill update step by step. Along the way it issues side writes through the same transaction:
 * waiter bonus, member points or balance, card ledger, credit ledger, line prices and table
 * totals. QueryScalar and some SqlHelper reads run outside that transaction, while
 * QueryTableInTran reads through it; one server time taken at the start stamps every record, order
 * number and business day.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SQLite;
using System.Windows.Forms;

using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using TortaVo.OBRILIO;

using System.Drawing.Printing;

namespace TortaVo.OBRILIO
{
	/// <summary>
	/// 餐台结算窗体
	/// </summary>
	/// 
	public partial class CheckOutAT : BaseForm
	{
        #region  /*结算*/

        /// <summary>
        /// Settles the current bill. A type of "0" is a normal checkout: cash paid minus change is
        /// recorded and SettleType is stored as "5". Any other type is stored as SettleType itself,
        /// and the cash comes from txtJEDJ. moling is the amount written off; it is added to
        /// DJDisCount and printed for non-"0" types. The method returns early without writing
        /// anything when a member or payment check fails, and database errors roll back and are
        /// rethrown.
        /// </summary>
        private void GetCheckOut(string type, decimal moling)
        {
            //会员卡 从服务器获取积分，判断是否申请会员网络认证，否 则报错
            if (Convert.ToDecimal(txtCard.Text) != 0)  //会员有储值卡支付
            {
                if (ParamInfo.ISCHAIN == 1) //所有分店， 要判断是否申请会员网络认证
                {
                    //会员网络认证
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (ParamInfo.MEMBER == false)
                        {
                            MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                }

            }

            // txtPoint.Tag holds the member's point rate. A null, blank or "0" value means no
            // points are earned, so the same chain-mode checks run here only when points would be
            // written.
            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
            {
                //会员卡无积分
            }
            else
            {
                if (ParamInfo.ISCHAIN == 1) //所有分店， 要判断是否申请会员网络认证
                {
                    //会员网络认证
                    if (ParamInfo.PING_YN == "1")
                    {
                        if (ParamInfo.MEMBER == false)
                        {
                            MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                        return;
                    }
                }
            }


            // This local strCom shadows a form field of the same name. The statements below that
            // use this.strCom write to that field, not to this local.
            string strCom = "";
            SQLiteParameter[] arrSqlPara;            //申明参数对象数组
            SQLiteParameter[] arrSubPara;

            //新的订单号
            string strOrder = "";
            string strMenber = "";

            // mobileMess gathers the card transaction fields joined by "≡", in the same order as
            // the TBCardBusiness insert. After commit it is prefixed with member point and balance
            // data and sent to the server.
            string mobileMess = "";            //留给移动服务器
            DateTime dt;



            try
            {
                #region //有打折方案/会员卡打折/任意打折 是 否输入备注信息
                // Server time is fetched once, so the bill end time, ledger timestamps, monthly
                // order numbers and business day all agree with each other whatever the local
                // clock says.
                dt = gf.GetServerTime();      //计费前应先取得服务器时间 2014-12-18


                // Only a normal checkout (type "0") requires the change to be non-negative. A
                // negative txtPriceL means the cash paid does not cover the amount due.
                if (Convert.ToDecimal(txtPriceL.Text) < 0 && type == "0")
                {
                    //弹出提示
                    ShowMessge(1, "付款金额不足，不能结帐！");

                    txtPriceF.Focus();
                    txtPriceF.Select(0, txtPriceF.Text.Length);

                    // txt tracks the highlighted input box. The previous box is reset to white
                    // before the paid-cash box becomes the highlighted one.
                    txt.BackColor = Color.White;
                    txt = txtPriceF;
                    txt.BackColor = Color.LightYellow;

                    return;
                }
                // A positive arbitrary discount in txtSy must carry a memo. An empty txtSy box
                // skips the check, so ToDecimal is never called on an empty string.
                if (txtSy.Text.Trim() != "")
                {
                    if (Convert.ToDecimal(txtSy.Text) > 0)
                    {
                        if (txtMemo.Text.Trim() == "")
                        {
                            ShowMessge(1, "请输入进行任意打折的备注信息！");
                            return;
                        }
                    }
                }

                #endregion

                //数据库操作
                using (SQLiteConnection conn = SqlHelper.GetConnection())
                {
                    conn.Open();
                    // Every write below passes tran, so the bill, member, ledger and table changes
                    // commit together or are rolled back together.
                    using (SQLiteTransaction tran = conn.BeginTransaction())
                    {
                    try
                    {
                        #region // 1.账单表更新
                        //账单表更新，可以在完成入单与结算同时完成。 如果暂结这里读取gvConsum的值时没有意义了
                        arrSqlPara = new SQLiteParameter[33];

                        // The 33 slots of arrSqlPara are filled out of index order, as the code
                        // reaches each value. All of them are passed together to the statement
                        // from GetUpdateTBCheckInQuery near the end.
                        arrSqlPara[0] = new SQLiteParameter("InputID", txtInputID.Text);
                        arrSqlPara[1] = new SQLiteParameter("@ConsumPrice", txtPrice.Text);
                        arrSqlPara[2] = new SQLiteParameter("@BaseConsume", txtMin.Text);
                        arrSqlPara[3] = new SQLiteParameter("@Service", txtService.Text);

                        //服务员服务费
                        if (Convert.ToDecimal(txtService.Text) > 0)
                        {
                            // A positive service fee is credited to the waiter recorded on the
                            // check-in. A NULL StrUserID reads as "" and is treated as "0",
                            // meaning no waiter, and then no bonus row is written.
                            strCom = "select StrUserID from TBCheckIn where InputID=@InputID";
                            string strUserID = QueryScalar(strCom, new SQLiteParameter("@InputID", txtInputID.Text)).ToString();
                            if (strUserID == "")
                            {
                                strUserID = "0";
                            }

                            if (strUserID != "0")
                            {
                                arrSubPara = new SQLiteParameter[3];

                                arrSubPara[0] = new SQLiteParameter("@UserID", strUserID);
                                arrSubPara[1] = new SQLiteParameter("@InputID", txtInputID.Text);
                                arrSubPara[2] = new SQLiteParameter("@Service", txtService.Text);

                                strCom = "INSERT INTO TBWaiterBonus (UserID,InputID,Service)VALUES(@UserID,@InputID,@Service)";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                            }
                        }

                        // @SumShould is the larger of the consumption total and the minimum
                        // charge, plus the service fee. For example, price 80, minimum 100 and
                        // service 10 give 110. The card and credit ledger entries later reuse this
                        // value through arrSqlPara[4], so it must be set before them.
                        if (Convert.ToDecimal(txtPrice.Text) > Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                        {
                            arrSqlPara[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtPrice.Text) + Convert.ToDecimal(txtService.Text));
                        }
                        else
                        {
                            arrSqlPara[4] = new SQLiteParameter("@SumShould", Convert.ToDecimal(txtMin.Text) + Convert.ToDecimal(txtService.Text));
                        }

                        arrSqlPara[5] = new SQLiteParameter("@CardDisCount", txtSale.Text);

                        // These are defaults for the member and point slots. Later branches
                        // overwrite slot 13 with the discount-card member, the points member or,
                        // last of all, the stored-card member, so the final value comes from the
                        // last branch that ran.
                        arrSqlPara[13] = new SQLiteParameter("@MenberID", "");     //V91.2新增
                        //返回会员卡积分
                        arrSqlPara[8] = new SQLiteParameter("@PointCard", "");
                        arrSqlPara[9] = new SQLiteParameter("@PointNum", "0");

                        //_成功付款会员卡必要信息
                        if (Convert.ToDecimal(txtSale.Text) > 0)
                        {
                            //方案折扣
                            if (lbUser.Tag.ToString().Trim() == "0")
                            {
                                // An lbUser.Tag of "0" means no discount plan, which is stored as
                                // an empty DisCountType.
                                arrSqlPara[6] = new SQLiteParameter("@DisCountType", "");
                            }
                            else
                            {
                                arrSqlPara[6] = new SQLiteParameter("@DisCountType", lbUser.Tag.ToString());
                            }

                            //会员卡折扣
                            if (btnFind.Tag.ToString().Trim() == "")
                            {
                                // btnFind.Tag holds the member card used for the discount. A blank
                                // value means no card discount.
                                arrSqlPara[7] = new SQLiteParameter("@DisCountCard", "");
                            }
                            else
                            {
                                //会员卡折扣=0
                                if (txtDisCount.Tag.ToString().Trim() == "" || txtDisCount.Tag.ToString().Trim() == "0")
                                {
                                    // A txtDisCount.Tag that is blank or "0" means the card gives
                                    // no discount, so no discount card is recorded.
                                    arrSqlPara[7] = new SQLiteParameter("@DisCountCard", "");
                                }
                                else
                                {
                                    arrSqlPara[7] = new SQLiteParameter("@DisCountCard", btnFind.Tag.ToString().Trim());
                                    arrSqlPara[13] = new SQLiteParameter("@MenberID", txtName.Tag);     //V91.2新增
                                }
                                //返回会员卡积分
                                if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                                {
                                    arrSqlPara[8] = new SQLiteParameter("@PointCard", "");
                                    arrSqlPara[9] = new SQLiteParameter("@PointNum", "0");
                                }
                                else
                                {
                                    // Points earned are the original price less the coupon and the
                                    // arbitrary discount, times the rate in txtPoint.Tag. For
                                    // example, 200 - 20 - 30 = 150 at rate 0.5 adds 75 points. The
                                    // same figure is stored in @PointNum, and each member change
                                    // also sets States='U'.
                                    arrSqlPara[13] = new SQLiteParameter("@MenberID", txtName.Tag);     //V91.2新增

                                    //只要有会员付款就要修改会员卡积分
                                    arrSubPara = new SQLiteParameter[3];
                                    arrSubPara[0] = new SQLiteParameter("@Consum", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)));
                                    arrSubPara[1] = new SQLiteParameter("@Rate", Convert.ToDecimal(txtPoint.Tag.ToString().Trim()));
                                    arrSubPara[2] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                    strCom = "UPDATE TBMenberInfo SET Point=Point+@Consum * @Rate,States='U' WHERE MenberID=@MenberID";
                                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                                    // strMenber marks that a member row changed, which later
                                    // triggers the server report.
                                    strMenber = txtName.Tag.ToString();

                                    arrSqlPara[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                    arrSqlPara[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));
                                }
                            }
                        }
                        else
                        {
                            // Without a sale discount, neither plan nor card is recorded. Points
                            // are still awarded by the same formula when a point rate is present.
                            arrSqlPara[6] = new SQLiteParameter("@DisCountType", "");
                            arrSqlPara[7] = new SQLiteParameter("@DisCountCard", "");
                            //返回会员卡积分
                            if (txtPoint.Tag == null || txtPoint.Tag.ToString().Trim() == "" || txtPoint.Tag.ToString().Trim() == "0")
                            {
                                arrSqlPara[8] = new SQLiteParameter("@PointCard", "");
                                arrSqlPara[9] = new SQLiteParameter("@PointNum", "0");
                            }
                            else
                            {
                                arrSqlPara[13] = new SQLiteParameter("@MenberID", txtName.Tag);     //V91.2新增

                                //只要有会员付款就要修改会员卡积分
                                arrSubPara = new SQLiteParameter[3];
                                arrSubPara[0] = new SQLiteParameter("@Consum", Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)));
                                arrSubPara[1] = new SQLiteParameter("@Rate", Convert.ToDecimal(txtPoint.Tag.ToString().Trim()));
                                arrSubPara[2] = new SQLiteParameter("@MenberID", txtName.Tag.ToString().Trim());
                                strCom = "UPDATE TBMenberInfo SET Point=Point+@Consum * @Rate,States='U' WHERE MenberID=@MenberID";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                                strMenber = txtName.Tag.ToString();

                                arrSqlPara[8] = new SQLiteParameter("@PointCard", txtName.Tag.ToString().Trim());
                                arrSqlPara[9] = new SQLiteParameter("@PointNum", (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(txtCoupon.Text) - Convert.ToDecimal(txtSy.Text)) * Convert.ToDecimal(txtPoint.Tag.ToString()));

                            }
                        }

                        //任意打折
                        arrSqlPara[10] = new SQLiteParameter("@SuiyiDisCount", txtSy.Text);

                        //自动抹零
                        if (type == "0")
                        {
                            // For a normal checkout, DJDisCount is sswrY minus sswrL. Other types
                            // also add moling; for example, moling 3 with sswrY 0.4 and sswrL 0
                            // gives 3.4.
                            arrSqlPara[11] = new SQLiteParameter("@DJDisCount", Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL));
                        }
                        else
                        {
                            arrSqlPara[11] = new SQLiteParameter("@DJDisCount", moling + Convert.ToDecimal(sswrY) - Convert.ToDecimal(sswrL));
                        }

                        //会员卡现金付款
                        arrSqlPara[12] = new SQLiteParameter("@ReceivedCard", txtCard.Text);

                        // With no stored-card amount there is no card ID, no balance change and no
                        // TBCardBusiness row.
                        if (Convert.ToDecimal(txtCard.Text) == 0)
                        {
                            //付款为0不返积分
                            arrSqlPara[14] = new SQLiteParameter("@CardID", "");
                        }
                        else
                        {
                            arrSqlPara[13] = new SQLiteParameter("@MenberID", txtCard.Tag);     //V91.2新增
                            // When the card pays, the member ID comes from txtCard.Tag and
                            // replaces any member set earlier; the card ID comes from chkCard.Tag.
                            arrSqlPara[14] = new SQLiteParameter("@CardID", chkCard.Tag);

                            #region //储值卡支付 写入卡信息/储值卡写入
                            //更新会员卡存款/积分
                            if (rdoCC.Checked)
                            {
                                // With rdoCC checked, txtCard's amount is deducted from the stored
                                // balance. Otherwise the same figure is deducted from points.
                                arrSubPara = new SQLiteParameter[2];

                                arrSubPara[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                arrSubPara[1] = new SQLiteParameter("@Amount", txtCard.Text);
                                strCom = "UPDATE TBMenberInfo SET Amount=Amount-@Amount,States='U' WHERE MenberID=@MenberID";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                                strMenber = txtCard.Tag.ToString();
                            }
                            else
                            {
                                arrSubPara = new SQLiteParameter[2];

                                arrSubPara[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                                arrSubPara[1] = new SQLiteParameter("@Point", txtCard.Text);
                                strCom = "UPDATE TBMenberInfo SET Point=Point-@Point,States='U' WHERE MenberID=@MenberID";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                                strMenber = txtCard.Tag.ToString();
                            }

                            //更新会员卡积分表
                            arrSubPara = new SQLiteParameter[25];

                            //取得订单号
                            this.strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID=@MenberID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))="
                                + "@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";  //2015/09/12
                            // This finds the next card order number for the member, shop and
                            // month. The SQL compares the first SHOP_ID.Length characters,
                            // upper-cased, with the shop ID, and the next six with yyyyMM; for
                            // example, shop ID "S01" checks SUBSTR(OrderID,1,3) and
                            // SUBSTR(OrderID,4,6). The text is stored in the field this.strCom and
                            // run outside the transaction through QueryScalar.
                            strOrder = QueryScalar(this.strCom,
                                new SQLiteParameter("@MenberID", txtCard.Tag.ToString()),
                                new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()),
                                new SQLiteParameter("@Month", dt.ToString("yyyyMM"))).ToString();

                            // MAX over no rows gives DBNull, whose ToString is "", so the first
                            // order of the month gets suffix 0001. Otherwise everything after the
                            // shop ID and month is parsed and incremented, so ...0007 becomes
                            // ...0008. The "0000" format only pads, so a counter of 9999 yields a
                            // five-digit suffix.
                            if (strOrder.Trim() == "")
                            {
                                strOrder = ParamInfo.SHOP_ID + dt.ToString("yyyyMM") + "0001";
                            }
                            else
                            {
                                strOrder = ParamInfo.SHOP_ID + dt.ToString("yyyyMM") + Convert.ToInt32(Convert.ToInt32(strOrder.Substring(ParamInfo.SHOP_ID.Length + 6)) + 1).ToString("0000");
                            }

                            arrSubPara[0] = new SQLiteParameter("@MenberID", txtCard.Tag.ToString());
                            // Each value appended to mobileMess mirrors the parameter set on the
                            // line before it, keeping both in the same field order.
                            mobileMess = txtCard.Tag.ToString() + "≡";
                            arrSubPara[1] = new SQLiteParameter("@OrderID", strOrder);
                            mobileMess = mobileMess + strOrder + "≡";
                            arrSubPara[2] = new SQLiteParameter("@CardID", chkCard.Tag);
                            mobileMess = mobileMess + chkCard.Tag.ToString() + "≡";
                            arrSubPara[3] = new SQLiteParameter("@ShopName", ParamInfo.SHOP_NM);
                            mobileMess = mobileMess + ParamInfo.SHOP_NM + "≡";

                            if (rdoCC.Checked)
                            {
                                // Flag "3" marks a stored-amount payment and "5" a points payment.
                                // The same code goes into mobileMess.
                                arrSubPara[4] = new SQLiteParameter("@Flag", "3");
                                mobileMess = mobileMess + "3≡";
                            }
                            else
                            {
                                arrSubPara[4] = new SQLiteParameter("@Flag", "5");                     //卡消费
                                mobileMess = mobileMess + "5≡";
                            }
                            //存储卡消费
                            arrSubPara[5] = new SQLiteParameter("@AmountInOut", "0");
                            mobileMess = mobileMess + "0≡";
                            //服务费
                            arrSubPara[6] = new SQLiteParameter("@AmountService", "0");
                            mobileMess = mobileMess + "0≡";

                            arrSubPara[7] = new SQLiteParameter("@InputID", txtInputID.Text.Trim());
                            mobileMess = mobileMess + txtInputID.Text.Trim() + "≡";
                            // AmountConsum reuses the @SumShould value set earlier, not the card
                            // amount.
                            arrSubPara[8] = new SQLiteParameter("@AmountConsum", arrSqlPara[4].Value);         // 消费金额   
                            mobileMess = mobileMess + arrSqlPara[4].Value + "≡";
                            // The paid figure goes to AmountMoney for stored-amount payments and
                            // to AmountPoint for point payments; the other field is "0".
                            if (rdoCC.Checked)
                            {
                                arrSubPara[9] = new SQLiteParameter("@AmountMoney", txtCard.Text);             // 卡内余额  
                                mobileMess = mobileMess + txtCard.Text + "≡";
                                arrSubPara[10] = new SQLiteParameter("@AmountPoint", "0");                     // 消费积分
                                mobileMess = mobileMess + "0≡";
                            }
                            else
                            {
                                arrSubPara[9] = new SQLiteParameter("@AmountMoney", "0");                      // 卡内余额
                                mobileMess = mobileMess + "0≡";
                                arrSubPara[10] = new SQLiteParameter("@AmountPoint", txtCard.Text);            // 消费积分
                                mobileMess = mobileMess + txtCard.Text + "≡";
                            }

                            arrSubPara[11] = new SQLiteParameter("@GoodsID", "");                 //商品代码
                            mobileMess = mobileMess + "≡";
                            arrSubPara[12] = new SQLiteParameter("@GoodsNum", "0");               //商品数量  
                            mobileMess = mobileMess + "0≡";
                            arrSubPara[13] = new SQLiteParameter("@MinusPoint", "0");             //抵用积分  
                            mobileMess = mobileMess + "0≡";
                            arrSubPara[14] = new SQLiteParameter("@MenberIDMobile", "");          //异动会员代码  
                            mobileMess = mobileMess + "≡";
                            arrSubPara[15] = new SQLiteParameter("@CardIDMobile", "");            //连动卡代码  
                            mobileMess = mobileMess + "≡";
                            arrSubPara[16] = new SQLiteParameter("@AmountMobile", "0");           // 连动消费  
                            mobileMess = mobileMess + "0≡";

                            //取得随后的余额
                            strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID=@MenberID";
                            // This read goes through the transaction after the deduction above, so
                            // the logged balances already include this payment. If no member row
                            // is found, zeros are logged instead.
                            DataTable tbCard = QueryTableInTran(tran, strCom, new SQLiteParameter("@MenberID", txtCard.Tag.ToString()));

                            if (tbCard.Rows.Count == 0)
                            {
                                arrSubPara[17] = new SQLiteParameter("@AmountBalance", "0");   // 余额
                                mobileMess = mobileMess + "0≡";
                                arrSubPara[18] = new SQLiteParameter("@PointBalance", "0");    // 积分
                                mobileMess = mobileMess + "0≡";
                            }
                            else
                            {
                                arrSubPara[17] = new SQLiteParameter("@AmountBalance", tbCard.Rows[0]["Amount"].ToString());     // 余额
                                mobileMess = mobileMess + tbCard.Rows[0]["Amount"].ToString() + "≡";
                                arrSubPara[18] = new SQLiteParameter("@PointBalance", tbCard.Rows[0]["Point"].ToString());       // 积分
                                mobileMess = mobileMess + tbCard.Rows[0]["Point"].ToString() + "≡";
                            }


                            arrSubPara[19] = new SQLiteParameter("@NewCardID", "");             //新卡ID  
                            mobileMess = mobileMess + "≡";
                            // InDate and DownDate carry the same server time in two formats.
                            arrSubPara[20] = new SQLiteParameter("@InDate", dt.ToString("yyyy-MM-dd HH:mm:ss"));   //卡交易时间 服务器时间
                            mobileMess = mobileMess + dt.ToString("yyyy-MM-dd HH:mm:ss") + "≡";

                            arrSubPara[21] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);  //操作员
                            mobileMess = mobileMess + ParamInfo.USER_ID + "≡";
                            arrSubPara[22] = new SQLiteParameter("@UserName0", ParamInfo.USER_NAME);
                            mobileMess = mobileMess + ParamInfo.USER_NAME + "≡";
                            arrSubPara[23] = new SQLiteParameter("@UserName1", ParamInfo.USER_NAME);
                            mobileMess = mobileMess + ParamInfo.USER_NAME + "≡";
                            arrSubPara[24] = new SQLiteParameter("@DownDate", dt.ToString("yyyyMMddHHmmss"));     //用于连线，不用时同 InDate
                            mobileMess = mobileMess + dt.ToString("yyyyMMddHHmmss");

                            strCom = "INSERT INTO TBCardBusiness ";
                            strCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                            strCom += "VALUES";
                            strCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";

                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                        }


                        #endregion

                        #region //信用卷写入
                        // The coupon, bank card and credit amounts go only into the bill row here.
                        // The bank card number comes from txtBank.Tag.
                        arrSqlPara[15] = new SQLiteParameter("@ReceivedTicket", txtCoupon.Text);

                        #endregion

                        #region //银行卡写入
                        arrSqlPara[16] = new SQLiteParameter("@ReceivedIC", txtBank.Text);
                        arrSqlPara[17] = new SQLiteParameter("@ICCardNO", txtBank.Tag.ToString().Trim());

                        #endregion

                        #region //挂账写入
                        //账单表 挂账记录
                        arrSqlPara[18] = new SQLiteParameter("@ReceivedCredit", txtGua.Text);
                        // txtGua.Tag holds the credit company ID. A non-blank value means part of
                        // the bill is put on account.
                        arrSqlPara[19] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());

                        if (txtGua.Tag.ToString().Trim() != "")      //表示有挂账写入
                        {
                            //取得挂账单号 应该算在事物之内，因失败可能导至数据库有问题。2015/09/14
                            strCom = "SELECT MAX(OrderID) OrderID FROM TBCreditList WHERE CompanyID=@CompanyID AND UPPER(SUBSTR(OrderID,1," + ParamInfo.SHOP_ID.Length + "))="
                                + "@ShopID AND SUBSTR(OrderID," + (ParamInfo.SHOP_ID.Length + 1) + ",6)=@Month";  //2015/09/12
                            // Credit order numbers follow the same shop + month + four-digit
                            // scheme as card orders, but are counted per company. Here the counter
                            // is taken from the last four characters, and the query uses the local
                            // strCom.
                            strOrder = QueryScalar(strCom,
                                new SQLiteParameter("@CompanyID", txtGua.Tag.ToString()),
                                new SQLiteParameter("@ShopID", ParamInfo.SHOP_ID.ToUpper()),
                                new SQLiteParameter("@Month", dt.ToString("yyyyMM"))).ToString();

                            if (strOrder.Trim() == "")
                            {
                                strOrder = ParamInfo.SHOP_ID + dt.ToString("yyyyMM") + "0001";
                            }
                            else
                            {
                                strOrder = ParamInfo.SHOP_ID + dt.ToString("yyyyMM") + Convert.ToInt32(Convert.ToInt32(strOrder.Substring(strOrder.Length - 4)) + 1).ToString("0000");
                            }

                            arrSubPara = new SQLiteParameter[11];

                            arrSubPara[0] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            arrSubPara[1] = new SQLiteParameter("@OrderID", strOrder);
                            arrSubPara[2] = new SQLiteParameter("@InputID", txtInputID.Text.Trim());
                            arrSubPara[3] = new SQLiteParameter("@Amount", arrSqlPara[4].Value);
                            arrSubPara[4] = new SQLiteParameter("@CreditAmount", txtGua.Text);
                            // The new balance is the previous balance held in chkGua.Tag plus this
                            // credit, for example 500 + 120 = 620. The same figure is written to
                            // TBCreditCompany.CreditAmount, while that table's Amount grows by the
                            // bill's SumShould.
                            arrSubPara[5] = new SQLiteParameter("@BalanceAmount", Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text));   //前余额+申请本次挂账金额
                            arrSubPara[6] = new SQLiteParameter("@InDate", dt.ToString("yyyy-MM-dd HH:mm:ss")); //服务器时间
                            arrSubPara[7] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);
                            arrSubPara[8] = new SQLiteParameter("@UserName0", ParamInfo.USER_NAME);
                            arrSubPara[9] = new SQLiteParameter("@UserName1", ParamInfo.USER_NAME);
                            arrSubPara[10] = new SQLiteParameter("@DownDate", dt.ToString("yyyyMMddHHmmss"));

                            strCom = "INSERT INTO TBCreditList (CompanyID,OrderID,InputID,Amount,CreditAmount,BalanceAmount,InDate,InUser,UserName0,UserName1,DownDate)VALUES(@CompanyID,@OrderID,@InputID,@Amount,@CreditAmount,@BalanceAmount,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);

                            //合作公司挂账表更改余额 Amount加账单总金额 CreditAmount赋值 = 前余额+本次申请挂账金额
                            arrSubPara = new SQLiteParameter[3];
                            arrSubPara[0] = new SQLiteParameter("@Amount", arrSqlPara[4].Value);
                            arrSubPara[1] = new SQLiteParameter("@CreditAmount", Convert.ToDecimal(Convert.ToDecimal(chkGua.Tag) + Convert.ToDecimal(txtGua.Text)));
                            arrSubPara[2] = new SQLiteParameter("@CompanyID", txtGua.Tag.ToString().Trim());
                            strCom = "UPDATE TBCreditCompany SET Amount=Amount+@Amount,CreditAmount=@CreditAmount WHERE CompanyID=@CompanyID";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                        }

                        #endregion
                        // IsSettle "2" marks the bill as settled, including a bill that was only
                        // provisionally settled before.
                        arrSqlPara[20] = new SQLiteParameter("@IsSettle", "2");  //更新暂结 为结算

                        #region //结算模式
                        if (type == "0")
                        {
                            //结账
                            arrSqlPara[21] = new SQLiteParameter("@SettleType", "5");            //结账
                            // For a normal checkout, cash received is the deposit plus the amount
                            // paid minus the change, for example 0 + 200 - 30 = 170. Other types
                            // use the deposit plus txtJEDJ.
                            arrSqlPara[22] = new SQLiteParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtPriceF.Text) - Convert.ToDecimal(txtPriceL.Text)));
                        }
                        else
                        {
                            arrSqlPara[21] = new SQLiteParameter("@SettleType", type);            //抹零|现金|暂结|支票

                            arrSqlPara[22] = new SQLiteParameter("@ReceivedCash", Convert.ToDecimal(txtDeposit.Text) + (Convert.ToDecimal(txtJEDJ.Text)));    // 现金实际付款
                        }

                        #endregion

                        // A negative cash figure is stored as 0. The same slot also feeds the
                        // table deposit update below.
                        if (Convert.ToInt32(arrSqlPara[22].Value) < 0)
                        {
                            arrSqlPara[22].Value = 0;
                        }


                        #region //修改账单详细成本
                        decimal decSumCost = 0;  //最终菜品成本 2015/07/13
                        decimal decMPrice = 0;  //最终菜品原价

                        // Cost and list-price totals are summed over every grid row, whatever its
                        // BuyFlag, as CPrice×Counts and MPrice×Counts. Each row's stored SPrice is
                        // also replaced with the grid's ZPrice.
                        for (int i = 0; i < gvConsum.Rows.Count; i++)
                        {
                            decSumCost = decSumCost + Convert.ToDecimal(gvConsum.Rows[i].Cells["CPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);    // 2015/07/13 加最终菜品成本
                            decMPrice = decMPrice + Convert.ToDecimal(gvConsum.Rows[i].Cells["MPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value);    // 2015/07/13 加最终菜品成本原价

                            arrSubPara = new SQLiteParameter[3];
                            arrSubPara[0] = new SQLiteParameter("@SPrice", gvConsum.Rows[i].Cells["ZPrice"].Value);
                            arrSubPara[1] = new SQLiteParameter("@InputID", gvConsum.Rows[i].Cells["InputID"].Value);
                            arrSubPara[2] = new SQLiteParameter("@OrderNo", gvConsum.Rows[i].Cells["OrderNo"].Value);
                            strCom = "UPDATE TBConsumList SET SPrice=@SPrice WHERE InputID=@InputID AND  OrderNo=@OrderNo";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strCom, arrSubPara);
                        }
                        #endregion

                        arrSqlPara[23] = new SQLiteParameter("@SumCost", decSumCost);
                        arrSqlPara[24] = new SQLiteParameter("@MPrice", decMPrice);

                        //备注信息
                        arrSqlPara[25] = new SQLiteParameter("@Memos", txtMemo.Text);

                        #region //账单结算修改账单主表 的 结账时间、结账人、结账服务窗、结账柜台

                        arrSqlPara[26] = new SQLiteParameter("@EndTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));  //服务器时间

                        //工作日处理           验证
                        strCom = "SELECT MIN(StartTime) FROM TBOrderList";
                        // This sets the business day. MIN(StartTime) is the earliest shift start
                        // as HHmm, and a server time before it belongs to the previous day. For
                        // example, an earliest start of 0600 and a time of 02:30 give 230 < 600,
                        // so the previous day's date is used. With no shifts, the current date is
                        // used. This read does not pass tran.
                        string strTime = SqlHelper.ExecuteScalar(CommandType.Text, strCom).ToString();

                        if (strTime.Trim() == "")
                        {
                            arrSqlPara[27] = new SQLiteParameter("@EndWorkTime", dt.ToString("yyyyMMdd"));  //服务器时间
                        }
                        else
                        {
                            if (Convert.ToInt32(dt.ToString("HHmm")) < Convert.ToInt32(strTime))  //服务器时间
                            {
                                arrSqlPara[27] = new SQLiteParameter("@EndWorkTime", dt.AddDays(-1).ToString("yyyyMMdd"));  //服务器时间
                            }
                            else
                            {
                                arrSqlPara[27] = new SQLiteParameter("@EndWorkTime", dt.ToString("yyyyMMdd"));  //服务器时间
                            }
                        }

                        arrSqlPara[28] = new SQLiteParameter("@EndUserID", ParamInfo.USER_ID);
                        arrSqlPara[29] = new SQLiteParameter("@EndPlaceID", ParamInfo.PLACE_ID);
                        arrSqlPara[30] = new SQLiteParameter("@EndCounterID", ParamInfo.COUNTER_ID);
                        #endregion

                        #region //账单结算修改账单主表
                        // Shifts are read ordered by their HHmm StartTime, and the bill gets the
                        // shift whose window holds the server time. Row i runs from its start up
                        // to the next row's start. The last row runs from its start to the first
                        // start of the next day, and also covers any time before today's first
                        // start. With starts 0600, 1400 and 2200, 15:00 is the second shift, while
                        // 23:00 and 03:00 are the third. No shifts gives "1", and a single shift
                        // is used as is.
                        strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
                        DataTable tbOrder = SqlHelper.ExecuteTables(CommandType.Text, strCom);

                        if (tbOrder.Rows.Count == 0)
                        {
                            arrSqlPara[31] = new SQLiteParameter("@EndOrderID", "1");
                        }
                        else if (tbOrder.Rows.Count == 1)
                        {
                            arrSqlPara[31] = new SQLiteParameter("@EndOrderID", tbOrder.Rows[0]["OrderID"].ToString());
                        }
                        else
                        {
                            for (int i = 0; i < tbOrder.Rows.Count; i++)
                            {
                                if (i == tbOrder.Rows.Count - 1)
                                {
                                    if ((Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + tbOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + tbOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt &&  //服务器时间
                                       dt < Convert.ToDateTime(dt.AddDays(1).ToString("yyyy-MM-dd ") + tbOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tbOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) ||  //服务器时间
                                       dt < Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + tbOrder.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tbOrder.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))  //服务器时间
                                    {
                                        arrSqlPara[31] = new SQLiteParameter("@EndOrderID", tbOrder.Rows[i]["OrderID"].ToString());
                                    }
                                }
                                else
                                {
                                    if (Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + tbOrder.Rows[i]["StartTime"].ToString().Substring(0, 2) + ":" + tbOrder.Rows[i]["StartTime"].ToString().Substring(2, 2) + ":00") <= dt &&  //服务器时间
                                       dt < Convert.ToDateTime(dt.ToString("yyyy-MM-dd ") + tbOrder.Rows[i + 1]["StartTime"].ToString().Substring(0, 2) + ":" + tbOrder.Rows[i + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))  //服务器时间
                                    {
                                        arrSqlPara[31] = new SQLiteParameter("@EndOrderID", tbOrder.Rows[i]["OrderID"].ToString());
                                    }
                                }
                            }
                        }

                        #endregion

                        arrSqlPara[32] = new SQLiteParameter("Invoice", "0");  //更新发票 为0
                        // This runs after every slot has been set, so the check-in row gets all
                        // totals, payments, times and shift in one statement.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, GetUpdateTBCheckInQuery(), arrSqlPara);


                        //旧版会员管理之前的（moblie）功能
                        if (strMenber != "")
                        {
                            // This prefixes the card message with VPN_ID, the member ID and the
                            // current points and balance, read through the transaction, and
                            // separates that header with "≌". When only points changed, the part
                            // after "≌" is empty. If the member row is missing, Rows[0] throws and
                            // the transaction rolls back.
                            DataTable dtMMobile = QueryTableInTran(tran, "select Point,Amount from TBMenberInfo where MenberID=@MenberID", new SQLiteParameter("@MenberID", strMenber));
                            mobileMess = ParamInfo.VPN_ID + "≡" + strMenber + "≡" + dtMMobile.Rows[0]["Point"].ToString() + "≡" + dtMMobile.Rows[0]["Amount"].ToString() + "≌" + mobileMess;
                        }





                        #region //更新餐台金额/押金
                        // The table's running amount grows by txtPrice, and its deposit falls by
                        // the cash figure in slot 22, taken after it was clamped to zero.
                        arrSubPara = new SQLiteParameter[3];
                        arrSubPara[0] = new SQLiteParameter("@Amount", txtPrice.Text);
                        arrSubPara[1] = new SQLiteParameter("@Deposit", arrSqlPara[22].Value);
                        arrSubPara[2] = new SQLiteParameter("@TableID", id_);
                        this.strCom = "UPDATE TBTableList SET Amount=Amount+@Amount, Deposit=Deposit-@Deposit WHERE TableID=@TableID";
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, this.strCom, arrSubPara);

                        #endregion

                        // The commit comes before the server report and printing, so a failure in
                        // those later steps leaves the settlement saved.
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        // The transaction is rolled back and the error rethrown. The outer catch
                        // rethrows again, so the caller gets the error and the form is not closed.
                        tran.Rollback();
                        throw e;
                    }
                    }

                }
                // The server report is sent only when a member row changed, and only after the
                // data is committed.
                if (strMenber != "")
                {
                    gf.addServerMemberConsum(mobileMess);
                }

                #region //打印结帐单   判断输入单份数量，如是1打1份否则多份打印
                //不打印结账明细
                if (ParamInfo.PRINTPAGE0 != "0")
                {

                    // Receipt lines go into fixed slots. A slot is left null when its amount is
                    // zero or does not apply to this settlement type.
                    string[] pr = new string[16];

                    pr[0] = "账单号：" + txtInputID.Text.Trim();
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        pr[1] = "餐台号：" + txtTable.Text + "   [" + txtGuestCount.Text + "位]";
                    }
                    else
                    {
                        // When PRINTNUMTYPE is not "0", the four characters from index 8 of the
                        // bill ID are printed as the sequence number, so the ID must be at least
                        // 12 characters long.
                        pr[1] = "顺序号：" + txtInputID.Text.Trim().Substring(8, 4) + "   [" + txtGuestCount.Text + "位]";
                    }
                    // decC starts from the original price, and each non-cash payment and the
                    // arbitrary discount below are subtracted from it to give the cash due. For
                    // example, 300 - card 100 - coupon 50 = 150.0.
                    decimal decC = Convert.ToDecimal(txtPriceY.Text);

                    pr[2] = "消费 总 额：" + txtPrice.Text;
                    if (Convert.ToDecimal(txtPrice.Text) < Convert.ToDecimal(Convert.ToDecimal(txtMin.Text)))
                    {
                        pr[3] = "最低 消 费：" + txtMin.Text;
                    }
                    if (Convert.ToDecimal(txtDeposit.Text) > 0)
                    {
                        pr[4] = "押金 金 额：" + txtDeposit.Text;
                    }

                    if (Convert.ToDecimal(txtService.Text) > 0)
                    {
                        pr[5] = "服  务  费：" + txtService.Text;
                    }

                    if (Convert.ToDecimal(txtSale.Text) > 0)
                    {
                        // An lbUser.Tag of "0" (no plan) is labelled as a card discount. With a
                        // plan, a blank txtName.Tag is labelled as a plan discount; otherwise the
                        // label names both.
                        if (lbUser.Tag.ToString() == "0")
                        {
                            pr[6] = "会员卡打折：" + txtSale.Text;
                        }
                        else
                        {
                            if (txtName.Tag.ToString().Trim() == "")
                            {
                                pr[6] = "方案 打 折：" + txtSale.Text;
                            }
                            else
                            {
                                pr[6] = "打折方案/会员卡打折：" + txtSale.Text;
                            }
                        }
                    }

                    if (Convert.ToDecimal(txtCard.Text) > 0)
                    {
                        pr[7] = "存储卡支付：" + txtCard.Text;
                        decC = decC - Convert.ToDecimal(txtCard.Text);
                    }

                    if (Convert.ToDecimal(txtCoupon.Text) > 0)
                    {
                        pr[8] = "代金卷卡支付：" + txtCoupon.Text;
                        decC = decC - Convert.ToDecimal(txtCoupon.Text);
                    }

                    if (Convert.ToDecimal(txtBank.Text) > 0)
                    {
                        pr[9] = "银行卡支付：" + txtBank.Text;
                        decC = decC - Convert.ToDecimal(txtBank.Text);
                    }

                    if (Convert.ToDecimal(txtGua.Text) > 0)
                    {
                        pr[10] = "单位 挂 账：" + txtGua.Text;
                        decC = decC - Convert.ToDecimal(txtGua.Text);
                    }
                    if (Convert.ToDecimal(txtSy.Text) > 0)
                    {
                        pr[11] = "任意 打 折：" + txtSy.Text;
                        decC = decC - Convert.ToDecimal(txtSy.Text);
                    }

                    //实际付款
                    if (type == "0")
                    {
                        // A normal checkout prints the amount due, the cash received and the
                        // change. Other types print the write-off, and show txtJEDJ as both the
                        // amount due and the cash received, with zero change.
                        pr[12] = "应付 金 额：" + decC.ToString("0.0");
                        pr[13] = "实收 现 金：" + Convert.ToDecimal(txtPriceF.Text).ToString("0.0");
                        pr[14] = "找零 金 额：" + Convert.ToDecimal(txtPriceL.Text).ToString("0.0");
                    }
                    else
                    {
                        pr[12] = "抹零 金 额：" + moling.ToString("0.0");
                        pr[13] = "应付 金 额：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        pr[14] = "实收 现 金：" + Convert.ToDecimal(txtJEDJ.Text).ToString("0.0");
                        pr[15] = "找零 金 额：0.0";
                    }

                    // Ordered items (BuyFlag 1 or 5) print with a line total. Returned (2) and
                    // transferred (4) items print at 0.0 only when PRINTBACK is "0", and added (3)
                    // items always print at 0.0.
                    DataTable tbMenu = CreatePrintTable(1);
                    for (int i = 0; i < gvConsum.Rows.Count; i++)
                    {
                        if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "1" || gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "5")
                        {
                            DataRow tbRow = tbMenu.NewRow();
                            tbRow["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString();      //菜品名称
                            tbRow["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();     //菜品数量
                            tbRow["PC"] = Convert.ToDecimal(Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value)).ToString("0.0");       //合计
                            tbMenu.Rows.Add(tbRow);
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "2")
                        {
                            if (ParamInfo.PRINTBACK == "0")
                            {
                                DataRow tbRow = tbMenu.NewRow();
                                tbRow["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(退)";      //菜品名称
                                tbRow["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();     //菜品数量
                                tbRow["PC"] = "0.0";
                                tbMenu.Rows.Add(tbRow);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "4")
                        {
                            if (ParamInfo.PRINTBACK == "0")
                            {
                                DataRow tbRow = tbMenu.NewRow();
                                tbRow["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(转)";      //菜品名称
                                tbRow["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();     //菜品数量
                                tbRow["PC"] = "0.0";
                                tbMenu.Rows.Add(tbRow);
                            }
                        }
                        else if (gvConsum.Rows[i].Cells["BuyFlag"].Value.ToString() == "3")
                        {
                            DataRow tbRow = tbMenu.NewRow();
                            tbRow["NM"] = gvConsum.Rows[i].Cells["MenuName"].Value.ToString() + "(增)";      //菜品名称
                            tbRow["NUM"] = gvConsum.Rows[i].Cells["SPrice"].Value.ToString() + "×" + gvConsum.Rows[i].Cells["Counts"].Value.ToString();     //菜品数量
                            tbRow["PC"] = "0.0";
                            tbMenu.Rows.Add(tbRow);
                        }
                    }

                    // PRINTPAGE0 is the number of copies printed; "0" skips the receipt entirely.
                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE0); i++)
                    {
                        PrintCheckOutTag(tbMenu, pr);
                    }
                }
                #endregion

                //厨房打印 撤消、添加、换台，带备注，非记账单 等
                PrintCookTag();

                //2014-12-18 加钱箱完成后直接打开钱箱
                if (ParamInfo.QIANXIANG == "1")
                {
                    // The default printer's name is taken from a new PrintDocument, and the
                    // control string is sent to it raw. This happens only when QIANXIANG is "1".
                    PrintDocument pd = new PrintDocument();
                    string pn = pd.PrinterSettings.PrinterName;
                    string p1 = "" + (char)27 + (char)112 + (char)00 + (char)60 + (char)255;
                    TortaVo.Common.Function.RawPrinterHelper.SendStringToPrinter(pn, p1);
                }

                // An OK result tells the caller that the bill was settled.
                DialogResult = DialogResult.OK;
                this.Close();
                #endregion
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Opens its own connection for each call and disposes of it, so the query runs outside
        /// GetCheckOut's transaction. ExecuteScalar returns null when no row comes back, and DBNull
        /// for a NULL value.
        /// </summary>
        private object QueryScalar(string sql, params SQLiteParameter[] prms)
        {
            using (SQLiteConnection c = SqlHelper.GetConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
            {
                cmd.Parameters.AddRange(prms);
                c.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// DataAdapter.Fill opens the closed connection for the read and closes it again. The
        /// adapter, command and connection are all disposed on return.
        /// </summary>
        private DataTable QueryTable(string sql, params SQLiteParameter[] prms)
        {
            using (SQLiteConnection c = SqlHelper.GetConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                cmd.Parameters.AddRange(prms);
                DataTable t = new DataTable();
                da.Fill(t);
                return t;
            }
        }

        /// <summary>
        /// Reads through the given transaction's connection, so uncommitted writes of that
        /// transaction are visible. The connection stays open.
        /// </summary>
        private DataTable QueryTableInTran(SQLiteTransaction tran, string sql, params SQLiteParameter[] prms)
        {
            // The command is bound to the transaction's own connection, which belongs to the
            // caller's using block and is not closed here.
            using (SQLiteCommand cmd = new SQLiteCommand(sql, tran.Connection, tran))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                cmd.Parameters.AddRange(prms);
                DataTable t = new DataTable();
                da.Fill(t);
                return t;
            }
        }

        #endregion
	}
}
