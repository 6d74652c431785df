using System;
using System.Data;
using TortaVo.Common.Function;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 快餐下单与结账共用的消费明细写入（AddConsumB/BT、CheckOutB/BT、MainT）
    /// </summary>
    public partial class BaseForm
    {
        /// <summary>
        /// 插入餐桌消费明细表（TBConsumList）：一行菜品，由当前登录用户下单，消费方式 0
        /// </summary>
        public void InsertConsum(GPTransaction dbTrans, DataRow dr, string inputID, int orderNum, DateTime inTime, int countFlag)
        {
            // The array length must equal the number of slots filled below.
            GPParameter[] parms = new GPParameter[22];
            parms[0] = new GPParameter("@InputID", inputID);
            parms[1] = new GPParameter("@OrderNo", orderNum);
            // Every column read here must exist in the row or the indexer throws. A DBNull value
            // is sent as an empty string.
            parms[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
            parms[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
            parms[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
            parms[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
            parms[6] = new GPParameter("@Rate", dr["Rate"].ToString());
            // BuyTime is sent as text to whole seconds, so fractional seconds are dropped.
            parms[7] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
            parms[8] = new GPParameter("@BuyFlag", dr["BuyFlag"].ToString());
            parms[9] = new GPParameter("@TargetID", dr["TargetID"].ToString());
            // BuyType "0", States "1" and TerminalID "0" are fixed; values in the row never
            // override them.
            parms[10] = new GPParameter("@BuyType", "0");
            parms[11] = new GPParameter("@Counts", dr["Counts"].ToString());
            parms[12] = new GPParameter("@CountFlag", countFlag);
            parms[13] = new GPParameter("@States", "1");
            // The line is recorded under the logged-in user, not under any InUser value held in
            // the row.
            parms[14] = new GPParameter("@InUser", ParamInfo.USER_ID);
            parms[15] = new GPParameter("@TerminalID", "0");
            parms[16] = new GPParameter("@Memos", dr["Memos"].ToString());
            parms[17] = new GPParameter("@PlaceID", dr["PlaceID"].ToString());
            parms[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
            parms[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
            parms[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
            parms[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());
            // Runs on the caller's transaction. Exceptions are not caught here and reach the
            // caller.
            SqlHelper.ExecuteNonQuery(dbTrans, GetInsertTBConsumList(), parms);
        }

        /// <summary>
        /// 写入新点的菜品（InFlag=1 的行）：套餐（ClassID=2）记一行后拆成子菜计库存，
        /// 其余 MenuType 为 0 的行记消费明细，全部行按 IsStock 减库存。返回最后的排序号
        /// </summary>
        public int InsertNewMenu(GPTransaction dbTrans, DataTable dtConsum, string inputID, int orderNum, DateTime inTime)
        {
            // Works on a copy, so expanding and removing set rows never changes the caller's
            // table.
            DataTable dtMC = dtConsum.Copy();
            DataRow[] dr = dtMC.Select("ClassID=2 AND InFlag=1");
            // After its components are added, each set row is removed from the copy. Without that
            // removal the loop below would write the set a second time and call SetStockInfo for
            // the set itself. The dr array was taken before the loop, so removing rows does not
            // shift it.
            for (int k = 0; k < dr.Length; k++)
            {
                // The counter goes up before each write, so the first new row gets orderNum + 1
                // and the value returned is the last one used. E.g. 5 passed in, one set and two
                // dishes gives 6, 7 and 8, and 8 is returned.
                orderNum++;
                // BuyFlag "3" is written with CountFlag 0, and GetCheckOutTable prices a line as
                // SPrice × Counts × CountFlag, so those lines come to 0.0 on the bill. Every other
                // flag is written with CountFlag 1.
                if (dr[k]["BuyFlag"].ToString().Trim() == "3")
                {
                    InsertConsum(dbTrans, dr[k], inputID, orderNum, inTime, 0);
                }
                else
                {
                    InsertConsum(dbTrans, dr[k], inputID, orderNum, inTime, 1);
                }

                DataTable dtz = SqlHelper.ExecuteTables("SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName " +
                                                        "FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID WHERE A.MenuID=@MenuID",
                                                        new GPParameter("@MenuID", dr[k]["MenuID"].ToString()));
                for (int i = 0; i < dtz.Rows.Count; i++)
                {
                    // Component rows get no SPrice, CPrice, MPrice, Rate, UnitID or ClassID. They
                    // hold only what the stock step and printing read, which is why they must
                    // never reach InsertConsum.
                    DataRow tmprow = dtMC.NewRow();
                    tmprow["MenuID"] = dtz.Rows[i]["SubMenuID"].ToString();
                    tmprow["MenuName"] = dtz.Rows[i]["MenuName"].ToString();
                    tmprow["PlaceID"] = dtz.Rows[i]["PlaceID"].ToString();
                    tmprow["IsStock"] = dtz.Rows[i]["IsStock"].ToString();
                    tmprow["BuyFlagName"] = dr[k]["BuyFlagName"].ToString();
                    tmprow["BuyFlag"] = dr[k]["BuyFlag"].ToString();
                    tmprow["Memos"] = dr[k]["Memos"].ToString();
                    tmprow["UnitName"] = dtz.Rows[i]["UnitName"].ToString();
                    // Components are marked MenuType "1", so the second loop calls SetStockInfo
                    // for them but writes no consumption line. The set itself was already written
                    // above.
                    tmprow["MenuType"] = "1";
                    // InFlag is copied from the set so the component matches the "InFlag=1"
                    // selection below.
                    tmprow["InFlag"] = dr[k]["InFlag"].ToString();
                    // Component quantity is the per-set quantity times the sets ordered, e.g. 2
                    // per set × 3 sets gives 6. Either value failing to parse as a decimal throws
                    // and stops the whole method.
                    tmprow["Counts"] = Convert.ToDecimal(dtz.Rows[i]["Nums"].ToString()) * Convert.ToDecimal(dr[k]["Counts"].ToString());
                    // Components keep the set's OrderNo column, and the orderNum counter is not
                    // advanced for them.
                    tmprow["OrderNo"] = dr[k]["OrderNo"].ToString();
                    dtMC.Rows.Add(tmprow);
                }
                //删除套餐中记录
                dtMC.Rows.Remove(dr[k]);
            }

            // Picks up both the original new rows and the component rows added above. Rows whose
            // InFlag is not "1" are skipped.
            DataRow[] dw = dtMC.Select("InFlag=1");
            for (int i = 0; i < dw.Length; i++)
            {
                // Only MenuType "0" rows become consumption lines. Set components ("1") and any
                // other type only reach the stock step.
                if (dw[i]["MenuType"].ToString().Trim() == "0")
                {
                    orderNum++;
                    if (dw[i]["BuyFlag"].ToString().Trim() == "3")
                    {
                        InsertConsum(dbTrans, dw[i], inputID, orderNum, inTime, 0);
                    }
                    else
                    {
                        InsertConsum(dbTrans, dw[i], inputID, orderNum, inTime, 1);
                    }
                }
                // SetStockInfo runs for every selected row, including rows whose IsStock is not
                // "1"; IsStock only picks the last argument. Counts must parse as a decimal here.
                if (dw[i]["IsStock"].ToString() == "1")
                {
                    SetStockInfo(dbTrans, dw[i]["MenuID"].ToString(), Convert.ToDecimal(dw[i]["Counts"].ToString()), 1, 1);
                }
                else
                {
                    SetStockInfo(dbTrans, dw[i]["MenuID"].ToString(), Convert.ToDecimal(dw[i]["Counts"].ToString()), 1, 0);
                }
            }
            return orderNum;
        }

        /// <summary>
        /// 快餐点单的消费信息表：列名与收银窗体（MainC）的点单表相同
        /// </summary>
        public DataTable NewConsumTable()
        {
            // Column names must match those read by InsertConsum and InsertNewMenu. Counts is
            // decimal so the quantity arithmetic there can use it.
            DataTable dt = new DataTable();
            dt.Columns.Add("MenuID", typeof(string));       //菜品编号
            dt.Columns.Add("MenuName", typeof(string));     //菜品名称
            dt.Columns.Add("SPrice", typeof(decimal));      //售价
            dt.Columns.Add("Discount", typeof(decimal));    //折扣
            dt.Columns.Add("PriceZ", typeof(decimal));      //折后单价
            dt.Columns.Add("Counts", typeof(decimal));      //数量
            dt.Columns.Add("Price", typeof(decimal));       //总计
            dt.Columns.Add("BuyFlag", typeof(string));
            dt.Columns.Add("BuyFlagName", typeof(string));
            dt.Columns.Add("UnitName", typeof(string));     //单位
            dt.Columns.Add("ClassName", typeof(string));    //菜品分类
            dt.Columns.Add("InDate", typeof(DateTime));     //消费时间
            dt.Columns.Add("InUser", typeof(string));       //发生人
            dt.Columns.Add("UnitID", typeof(string));       //单位编码
            dt.Columns.Add("ClassID", typeof(string));      //菜品分类编码
            dt.Columns.Add("CPrice", typeof(decimal));      //成本价
            dt.Columns.Add("MPrice", typeof(decimal));      //会员价
            dt.Columns.Add("Rate", typeof(string));         //税加成比率
            dt.Columns.Add("PlaceID", typeof(string));      //产地
            // InsertNewMenu treats rows with InFlag "1" as the ones still to be written.
            dt.Columns.Add("InFlag", typeof(string));       //线上消费
            dt.Columns.Add("Memos", typeof(string));        //备注
            dt.Columns.Add("TargetID", typeof(string));     //赠送方
            dt.Columns.Add("OrderNo", typeof(string));      //排序号
            dt.Columns.Add("IsStock", typeof(string));
            dt.Columns.Add("MenuType", typeof(string));
            dt.Columns.Add("CountFlag", typeof(string));
            dt.Columns.Add("IsDiscount", typeof(string));
            dt.Columns.Add("IsChengzhong", typeof(string));
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// 按编号或查询码查找可售菜品（点菜窗体 AddConsumA 的列表查询）
        /// </summary>
        public DataTable GetMenuTable(string menuId)
        {
            // Every output column gets a trailing 0. LANGUAGE_FLAG is appended to the MenuName,
            // UnitName and ClassName column names, so the text comes from the matching language
            // column. For a PlaceID containing a comma, stock and sale state are read for the
            // current PLACE_ID; otherwise they are read for the dish's own PlaceID. This also
            // overwrites the shared strCom field.
            strCom = "SELECT MenuID MenuID0,MenuName" + ParamInfo.LANGUAGE_FLAG + " MenuName0,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBMenuList.UnitID) UnitName0,SPrice SPrice0,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT Stock FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT Stock FROM TBPlaceGoods WHERE PlaceID=@PlaceID AND MenuID=TBMenuList.MenuID) END Stock0,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID=@PlaceID AND MenuID=TBMenuList.MenuID) END IsGuqing0,IsStock IsStock0,CPrice CPrice0,MPrice MPrice0,Rate Rate0,PlaceID PlaceID0,UnitID UnitID0,ClassID ClassID0,(SELECT ClassName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuClass WHERE ClassID=TBMenuList.ClassID) ClassName0,IsCompo IsCompo0 FROM TBMenuList WHERE IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID LIKE @Key OR QueryID LIKE @Key) ORDER BY OrderID";
            // The key is wrapped in % on both sides, so it matches anywhere in MenuID or QueryID.
            // An empty key matches every non-null ID, and a typed % or _ acts as a wildcard.
            return SqlHelper.ExecuteTables(strCom, new GPParameter("@PlaceID", ParamInfo.PLACE_ID), new GPParameter("@Key", "%" + menuId + "%"));
        }

        /// <summary>
        /// 快餐结账后按账单打印点餐单（各出品部门）与传菜单（CheckOutB、CheckOutBT）
        /// </summary>
        public void PrintCookTag(string inputID, string tableName)
        {
            // Prints kitchen order tickets per place, then serving tickets grouped by delivery
            // printer.
            DateTime date = gf.GetServerTime();
            // Tables from CreatePrintTable(2) hold NM, NUM, MSG and ORD.
            DataTable dtAll = this.CreatePrintTable(2);
            DataTable dt = this.CreatePrintTable(2);
            DataRow[] drAll;
            DataRow newrow;
            string PName = "";
            string PPaper = "";
            string Pmtype = "";
            string PCount = "";

            //菜单打印
            try
            {
                #region 获取菜谱数据
                //获取菜单数据
                strCom = "SELECT A.OrderNo OrderNo,A.MenuID MenuID,B.MenuName0 MenuName, B.PlaceID PlaceID,A.BuyFlag BuyFlag,A.Memos Memos,B.UnitName0 UnitName,A.Counts Counts,A.ClassID ClassID FROM TBConsumList A INNER JOIN ViewMenuList AS B ON A.MenuID = B.MenuID  WHERE A.InputID='" + inputID.Replace("'", "''") + "'";
                // All dishes of this bill with their place. Set meals are expanded into their
                // parts before routing, so each part goes to its own kitchen.
                DataTable dtTemp = SqlHelper.ExecuteTables(strCom);     //菜谱临时表
                // ClassID 2 rows are set meals.
                DataRow[] TCmenu = dtTemp.Select("ClassID=2");          //套餐菜谱临时表
                DataTable dtTCList = new DataTable();                   //套餐菜品列表
                if (TCmenu.Length > 0)                                  //若有套餐菜品
                {
                    for (int i = 0; i < TCmenu.Length; i++)             //遍历打印菜品
                    {
                        // Components of one set meal, each with its own place and unit.
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + TCmenu[i]["MenuID"].ToString().Replace("'", "''") + "'";
                        dtTCList = SqlHelper.ExecuteTables(strCom);
                        for (int j = 0; j < dtTCList.Rows.Count; j++)
                        {
                            newrow = dtTemp.NewRow();
                            newrow["MenuID"] = dtTCList.Rows[j]["SubMenuID"].ToString();
                            newrow["MenuName"] = dtTCList.Rows[j]["MenuName"].ToString();
                            newrow["PlaceID"] = dtTCList.Rows[j]["PlaceID"].ToString();
                            // Each component inherits the set's BuyFlag, memo and order number, so
                            // a gifted set prints its parts as gifted.
                            newrow["BuyFlag"] = TCmenu[i]["BuyFlag"].ToString();
                            newrow["Memos"] = TCmenu[i]["Memos"].ToString();
                            newrow["UnitName"] = dtTCList.Rows[j]["UnitName"].ToString();
                            // Component count is the per-set quantity times the sets ordered, e.g.
                            // 2 per set × 3 sets gives 6.
                            newrow["Counts"] = Convert.ToDecimal(dtTCList.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(TCmenu[i]["Counts"].ToString());
                            newrow["OrderNo"] = TCmenu[i]["OrderNo"].ToString();
                            dtTemp.Rows.Add(newrow);
                        }
                        // The set row itself is dropped after its parts are added, so the set name
                        // never reaches a kitchen. Removing is done through the TCmenu array, not
                        // by index into dtTemp, so the removal does not disturb this loop.
                        dtTemp.Rows.Remove(TCmenu[i]);
                    }
                }
                #endregion

                #region 获取打印部位
                //获取打印部位
                strCom = " SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt FROM TBPlace WHERE IsConsume=1";
                DataTable dtPart = SqlHelper.ExecuteTables(strCom);
                // Only places with IsConsume=1 are walked, so a dish whose PlaceID is not among
                // them gets no kitchen ticket.
                for (int i = 0; i < dtPart.Rows.Count; i++)
                {
                    // Places with a print count of 0 get no kitchen ticket.
                    if (Convert.ToInt32(dtPart.Rows[i]["Print_cnt"]) > 0)               //若选择打印
                    {
                        Pmtype = dtPart.Rows[i]["Print_tp"].ToString();                 //打印模板
                        PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();          //纸张类型
                        PCount = dtPart.Rows[i]["Print_cnt"].ToString().Trim();         //打印张数
                        // A new table for each place, so one place's dishes never carry over onto
                        // the next ticket.
                        dt = this.CreatePrintTable(2);                                  //打印数据表

                        // Selects this place's dishes after set expansion.
                        drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                        for (int j = 0; j < drAll.Length; j++)
                        {
                            newrow = dt.NewRow();
                            #region 位赋值
                            // Only flag "1" counts as normal. Every other flag in this table gets
                            // the gifted marker.
                            if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                            {
                                newrow["NM"] = drAll[j]["MenuName"].ToString();
                            }
                            else
                            {
                                newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                            }

                            // Quantity shown with one decimal and the unit, e.g. 2 and 份 gives
                            // "2.0/份".
                            newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                            newrow["MSG"] = drAll[j]["Memos"].ToString();
                            newrow["ORD"] = drAll[j]["OrderNo"].ToString();
                            #endregion
                            dt.Rows.Add(newrow);
                        }
                        // No ticket is printed for a place with no dishes.
                        if (drAll.Length > 0)
                        {
                            #region 厨房打印
                            // A blank printer or "不打印" means skip. "本地打印" maps to an empty printer
                            // name, which is passed on as is.
                            if (dtPart.Rows[i]["Print0"].ToString().Trim() == "")
                            {
                                PName = "不打印";
                            }
                            else if (dtPart.Rows[i]["Print0"].ToString().Trim() == "不打印")
                            {
                                PName = "不打印";
                            }
                            else if (dtPart.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                            {
                                PName = "";
                            }
                            else
                            {
                                PName = dtPart.Rows[i]["Print0"].ToString().Trim();
                            }

                            if (PName != "不打印")
                            {
                                // PRINTTYPE1 "0" prints one ticket holding all the place's dishes.
                                // Any other value prints a separate ticket per dish, each copied
                                // into a fresh one-row table.
                                if (ParamInfo.PRINTTYPE1 == "0")
                                {
                                    if (ParamInfo.PRINTNUMTYPE == "0")
                                    {
                                        PrintAddConsmumTagByPage("点餐单 (" + tableName.Trim() + ")",
                                            "即起", "", PName, Pmtype, PPaper, PCount, dt, inputID);
                                    }
                                    else
                                    {
                                        // The title uses the input ID from character 9 on, so the
                                        // ID must be longer than 8 characters.
                                        PrintAddConsmumTagByPage("点餐单 (" + inputID.Substring(8) + ")",
                                            "即起", "", PName, Pmtype, PPaper, PCount, dt, inputID);
                                    }
                                }
                                else
                                {
                                    // Each single-dish ticket also gets PCount copies, e.g. 3
                                    // dishes with a count of 2 give 6 slips.
                                    for (int k = 0; k < dt.Rows.Count; k++)
                                    {
                                        dtAll = this.CreatePrintTable(2);
                                        DataRow drs = dtAll.NewRow();
                                        for (int m = 0; m < dt.Columns.Count; m++)
                                        {
                                            // Copies by column index, which relies on dt and dtAll
                                            // having the same column order from
                                            // CreatePrintTable(2).
                                            drs[m] = dt.Rows[k][m];
                                        }
                                        dtAll.Rows.Add(drs);
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTagByPage("点餐单 (" + tableName.Trim() + ")",
                                                "即起", "", PName, Pmtype, PPaper, PCount, dtAll, inputID);
                                        }
                                        else
                                        {
                                            PrintAddConsmumTagByPage("点餐单 (" + inputID.Substring(8) + ")",
                                                "即起", "", PName, Pmtype, PPaper, PCount, dtAll, inputID);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
                #endregion

                #region 传菜
                //取打印传菜数据[外送配送方式不为空]
                strCom = "";
                // Ordered by printer, so places sharing a delivery printer come in a row and are
                // merged into one serving ticket.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtPart = SqlHelper.ExecuteTables(strCom);
                // An empty PName means no group is open yet; the first counted row starts the
                // first serving ticket.
                PName = "";
                dt = this.CreatePrintTable(2);
                //新增传菜
                for (int i = 0; i < dtPart.Rows.Count; i++)
                {
                    // A place with Print_cnt 0 is skipped without printing the open group, so
                    // places on either side of it that share a printer still merge. A null
                    // Print_cnt throws from Convert.ToInt32.
                    if (Convert.ToInt32(dtPart.Rows[i]["Print_cnt"]) > 0)               //若选择打印
                    {
                        // The same printer as the previous row, or the first row, keeps adding to
                        // the current ticket.
                        if (PName == dtPart.Rows[i]["Print0"].ToString().Trim() || PName == "")
                        {
                            #region 相同打印机
                            // Settings are overwritten for every row on the same printer, so a
                            // merged ticket prints with the template, paper and count of the last
                            // place in its group.
                            Pmtype = dtPart.Rows[i]["Print_tp"].ToString().Trim();      //打印模板
                            PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();      //纸张类型
                            PCount = dtPart.Rows[i]["Print_cnt"].ToString().Trim();     //打印张数
                            PName = dtPart.Rows[i]["Print0"].ToString().Trim();         //打印机
                            // Unlike kitchen tickets, the delivery printer name is used as read.
                            // No "不打印" or "本地打印" mapping happens here.
                            drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drAll.Length; j++)
                            {
                                // With PRINT_CHUANCAI "0", dishes of place '01' are left off
                                // serving tickets.
                                if (ParamInfo.PRINT_CHUANCAI == "0" && drAll[j]["PlaceID"].ToString() == "01")
                                {
                                    //如果指定不打印厨房，则跳过
                                    continue;
                                }
                                newrow = dt.NewRow();
                                #region 位赋值
                                if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString();
                                }
                                else
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                                }

                                newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                                newrow["MSG"] = drAll[j]["Memos"].ToString();
                                // Serving tickets carry order number "0", not the dish's own.
                                newrow["ORD"] = "0";
                                #endregion
                                dt.Rows.Add(newrow);
                            }
                            #endregion
                        }
                        else
                        {
                            #region 不同打印机
                            //若打印数量打印，再清空，重新装载
                            if (dt.Rows.Count > 0)
                            {
                                // The previous printer's group is printed before PName and the
                                // other settings are replaced below. Reversing these steps would
                                // send that group to the new printer with the new settings.
                                if (ParamInfo.PRINTNUMTYPE == "0")
                                {
                                    // The second title line is the input ID from its ninth
                                    // character even when PRINTNUMTYPE is "0", so a short ID
                                    // throws here as well.
                                    PrintAddConsmumTagByPage("传菜单 (" + tableName.Trim() + ")", inputID.Substring(8), "", PName, Pmtype, PPaper, PCount, dt, inputID);
                                }
                                else
                                {
                                    PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", PName, Pmtype, PPaper, PCount, dt, inputID);
                                }
                            }

                            dt = this.CreatePrintTable(2);                              //打印数据表
                            PName = dtPart.Rows[i]["Print0"].ToString().Trim();         //打印机
                            Pmtype = dtPart.Rows[i]["Print_tp"].ToString().Trim();      //打印模板
                            PPaper = dtPart.Rows[i]["Paper_tp"].ToString().Trim();      //纸张类型
                            PCount = dtPart.Rows[i]["Print_cnt"].ToString().Trim();     //打印张数

                            //复制菜单项
                            drAll = dtTemp.Select("PlaceID='" + dtPart.Rows[i]["PlaceID"].ToString() + "'");
                            for (int j = 0; j < drAll.Length; j++)
                            {
                                // Excludes place '01' in the same way as the same-printer branch,
                                // and the two branches must stay alike.
                                if (ParamInfo.PRINT_CHUANCAI == "0" && drAll[j]["PlaceID"].ToString() == "01")
                                {
                                    //如果指定不打印厨房，则跳过
                                    continue;
                                }
                                newrow = dt.NewRow();
                                #region 位赋值
                                if (drAll[j]["BuyFlag"].ToString().Trim() == "1")//正常
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString();
                                }
                                else
                                {
                                    newrow["NM"] = drAll[j]["MenuName"].ToString() + "<赠>";
                                }

                                newrow["NUM"] = Convert.ToDecimal(drAll[j]["Counts"].ToString()).ToString("0.0") + "/" + drAll[j]["UnitName"].ToString();
                                newrow["MSG"] = drAll[j]["Memos"].ToString();
                                newrow["ORD"] = "0";
                                #endregion
                                dt.Rows.Add(newrow);
                            }
                            #endregion
                        }
                    }
                }
                //打印最后一张
                if (dt.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + tableName.Trim() + ")", inputID.Substring(8), "", PName, Pmtype, PPaper, PCount, dt, inputID);
                    }
                    else
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", PName, Pmtype, PPaper, PCount, dt, inputID);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Rethrows, so a failure stops the remaining tickets and reaches the caller.
                throw ex;
            }
        }
    }
}
