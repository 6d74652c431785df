using System;
using System.Collections.Generic;
using System.Data;
using TortaVo.Common.Controls;

namespace TortaVo.Common.Function
{
    public partial class SocketManager : BaseForm
    {
        #region 终端下单的厨打、外卖单
        /// <summary>
        /// 厨打：按出品部门打印点菜单（PRINTTYPE1 "0" 整单一张，否则一菜一张），再按传菜部打印传菜单
        /// （同一打印机的部门合打，PRINTTYPE2 同上），餐台所在区域设有传菜部时另打一张区域包装单。
        /// isAll 为 false 时只打本次送厨（InFlag=1）的菜品；printType 为起菜方式（即起、叫起），memo 为整单备注
        /// </summary>
        private void PrintCookAddConsumTag(DataTable dtConsum, bool isAll, string tableName, string tableID, string inputID, string printType, string memo)
        {
            // 标题：餐台名；PRINTNUMTYPE 不为 "0" 或没有餐台时为账单的顺序号
            string title = ParamInfo.PRINTNUMTYPE == "0" && tableName != "" ? tableName : inputID.Substring(8);
            // Starts with " AND " because it is appended to a PlaceID condition. When isAll is
            // true it is empty, so every row of the place is printed.
            string filter = isAll ? "" : " AND InFlag=1";

            #region 点菜单
            DataTable dtPlace = SqlHelper.ExecuteTables("SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt FROM TBPlace WHERE IsConsume=1");
            for (int i = 0; i < dtPlace.Rows.Count; i++)
            {
                // Only this place's rows go onto its ticket.
                DataTable dtPrint = GetCookTable(dtConsum.Select("PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'" + filter));
                string printName = dtPlace.Rows[i]["Print0"].ToString().Trim();
                // A blank printer is treated like "不打印", so the place is skipped below.
                if (printName == "")
                {
                    printName = "不打印";
                }
                if (dtPrint.Rows.Count == 0 || printName == "不打印")
                {
                    continue;
                }
                // "0" prints one ticket holding every dish of the place. Any other value prints
                // one ticket per dish.
                if (ParamInfo.PRINTTYPE1 == "0")
                {
                    PrintAddConsmumTagByPage("点菜单 (" + title + ")", printType, memo, printName, dtPlace.Rows[i]["Print_tp"].ToString(), dtPlace.Rows[i]["Paper_tp"].ToString().Trim(), dtPlace.Rows[i]["Print_cnt"].ToString().Trim(), dtPrint, inputID);
                }
                else
                {
                    PrintAddConsmumTagByRow("点菜单 (" + title + ")", printType, memo, printName, dtPlace.Rows[i]["Print_tp"].ToString(), dtPlace.Rows[i]["Paper_tp"].ToString().Trim(), dtPlace.Rows[i]["Print_cnt"].ToString().Trim(), dtPrint, inputID);
                }
            }
            #endregion

            #region 传菜单
            // Rows are ordered by printer, so places sharing a printer are adjacent. The grouping
            // below depends on this order.
            DataTable dtDelivery = SqlHelper.ExecuteTables("SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints");
            List<DataRow> rows = new List<DataRow>();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                DataRow d = dtDelivery.Rows[i];
                // Rows pile up across consecutive places with the same printer until the printer
                // changes.
                foreach (DataRow dr in dtConsum.Select("PlaceID='" + d["PlaceID"].ToString() + "'" + filter))
                {
                    // PRINT_CHUANCAI 为 "0" 时前台（01）的菜品不上传菜单
                    if (!(ParamInfo.PRINT_CHUANCAI == "0" && dr["PlaceID"].ToString() == "01"))
                    {
                        rows.Add(dr);
                    }
                }
                // 按打印机排序，打印机换了（或最后一个部门）才打印
                if (i < dtDelivery.Rows.Count - 1 && dtDelivery.Rows[i + 1]["Print0"].ToString().Trim() == d["Print0"].ToString().Trim())
                {
                    continue;
                }
                // A group whose Print_cnt is 0 or less is dropped without printing.
                if (rows.Count > 0 && Convert.ToInt32(d["Print_cnt"]) > 0)
                {
                    if (ParamInfo.PRINTTYPE2 == "0")
                    {
                        PrintAddConsmumTagByPage("传菜单 (" + title + ")", printType, memo, d["Print0"].ToString().Trim(), d["Print_tp"].ToString(), d["Paper_tp"].ToString().Trim(), d["Print_cnt"].ToString().Trim(), GetCookTable(rows.ToArray()), inputID);
                    }
                    else
                    {
                        PrintAddConsmumTagByRow("传菜单 (" + title + ")", printType, memo, d["Print0"].ToString().Trim(), d["Print_tp"].ToString(), d["Paper_tp"].ToString().Trim(), d["Print_cnt"].ToString().Trim(), GetCookTable(rows.ToArray()), inputID);
                    }
                }
                // Cleared whether or not the group printed, so the next printer starts empty.
                rows.Clear();
            }
            #endregion

            #region 区域包装单
            // Only the first matching row is used.
            DataTable dtArea = SqlHelper.ExecuteTables("SELECT B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBTableArea A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.DeliveryID<>'0' AND A.AreaID IN (SELECT AreaID FROM TBTableList WHERE TableID=@TableID)",
                new GPParameter("@TableID", tableID));
            // Unlike the tickets above, this takes every dish whatever its place. The
            // PRINT_CHUANCAI front-desk exclusion does not apply here.
            DataRow[] all = dtConsum.Select(isAll ? "" : "InFlag=1");
            if (dtArea.Rows.Count > 0 && all.Length > 0 && Convert.ToInt32(dtArea.Rows[0]["Print_cnt"]) > 0)
            {
                // Always printed one ticket per order, whatever PRINTTYPE2 is.
                PrintAddConsmumTagByPage("传菜单 (" + title + ")", printType, memo, dtArea.Rows[0]["Print0"].ToString().Trim(), dtArea.Rows[0]["Print_tp"].ToString(), dtArea.Rows[0]["Paper_tp"].ToString().Trim(), dtArea.Rows[0]["Print_cnt"].ToString().Trim(), GetCookTable(all), inputID);
            }
            #endregion
        }

        /// <summary>
        /// 厨打表：品名（非点单的注明，如 &lt;退单&gt;、&lt;赠送&gt;）、数量/单位、备注、顺序号
        /// </summary>
        private DataTable GetCookTable(DataRow[] rows)
        {
            DataTable dt = CreatePrintTable(2);
            foreach (DataRow dr in rows)
            {
                string name = dr["MenuName"].ToString();
                string flagName = dr["BuyFlagName"].ToString().Trim();
                // A blank flag or "点单" adds no suffix.
                if (flagName != "" && flagName != "点单")
                {
                    name += "<" + flagName + ">";
                }
                // Values must follow the column order of CreatePrintTable(2): name, quantity,
                // memo, order number. Counts 2 with unit "份" prints "2.0/份".
                dt.Rows.Add(name, Convert.ToDecimal(dr["Counts"].ToString()).ToString("0.0") + "/" + dr["UnitName"].ToString(), dr["Memos"].ToString(), dr["OrderNo"].ToString());
            }
            return dt;
        }

        /// <summary>
        /// 外卖单（前台打印机）：外卖订单（TBWaimaiList）的菜品、金额、送达时间、付款方式、备注、电话与地址；
        /// flag 为 1 时标题注明补打
        /// </summary>
        private void printCheckOutTagPT(string guid, int flag)
        {
            // The guid must match an order, because Rows[0] is read without a count check.
            DataTable waimai = SqlHelper.ExecuteTables("SELECT Tel,Adds,Memos,InputID FROM TBWaimaiList WHERE guid=@guid", new GPParameter("@guid", guid));
            // 备注：guid⊥账单号≌配送费≌总额≌送达时间≌付款方式≌备注≌…
            string[] infos = waimai.Rows[0]["Memos"].ToString().Split('≌');
            string inputID = waimai.Rows[0]["InputID"].ToString();
            // The line amount is worked out in SQL as SPrice*Counts*CountFlag, so CountFlag scales
            // each line.
            DataTable dtConsum = SqlHelper.ExecuteTables("SELECT MenuName,SPrice,Counts,SPrice*Counts*CountFlag Price FROM TBConsumList WHERE InputID=@InputID ORDER BY OrderNo", new GPParameter("@InputID", inputID));
            DataTable dt = CreatePrintTable(1);
            foreach (DataRow dr in dtConsum.Rows)
            {
                dt.Rows.Add(dr["MenuName"].ToString(), dr["SPrice"].ToString() + "×" + dr["Counts"].ToString(), Convert.ToDecimal(dr["Price"]).ToString("0.0"));
            }
            List<string> rp = new List<string>();
            // Only an InputID longer than 8 characters loses its first 8. A shorter one is printed
            // whole.
            rp.Add("外卖单号：" + (inputID.Length > 8 ? inputID.Substring(8) : inputID) + (flag == 1 ? "（补打）" : ""));
            rp.Add("送达时间：" + infos[3]);
            rp.Add("消费总额：" + infos[2]);
            rp.Add("配  送  费：" + infos[1]);
            rp.Add("付款方式：" + infos[4]);
            // "备注说明" is skipped like an empty memo.
            if (infos[5].Trim() != "" && infos[5].Trim() != "备注说明")
            {
                rp.Add("备注：" + infos[5]);
            }
            rp.Add(waimai.Rows[0]["Tel"].ToString());
            rp.Add("送餐地址：" + waimai.Rows[0]["Adds"].ToString());
            PrintCheckOutTag(dt, rp.ToArray());
        }
        #endregion
    }
}
