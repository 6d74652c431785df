/*
 * Prints the kitchen and delivery tickets for the current bill and updates the customer display
 * when the form closes. PrintCookTag reads the bill's consumption rows and replaces each set menu
 * with its component dishes. It then prints one order ticket per kitchen place that has items,
 * choosing the printer from that place's Print0 setting. Finally it groups the places by their
 * delivery station's printer and prints one delivery ticket per printer. Ticket titles use the
 * table text or the tail of the bill id, depending on ParamInfo.PRINTNUMTYPE.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.Web;
using Newtonsoft.Json.Linq;

using System.Security.Cryptography;
using System.Web.Security;

using Newtonsoft.Json;
using System.Collections.Generic;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutA : BaseForm
    {
        /// <summary>
        /// 打印厨房小票
        /// </summary>
        private void PrintCookTag()
        {
            //打印

            //获得当前的服务器时间
            DateTime serverTime = gf.GetServerTime();
            // Ticket lines go into tables filled with NM (name), NUM (quantity/unit), MSG (memo)
            // and ORD (order number); dt1 is rebuilt for each place below.
            DataTable dt1 = CreatePrintTable(2);//消费打印表
            DataTable temppdt = CreatePrintTable(2);
            DataRow tempdr;
            string prints = "";

            try
            {
                // Reads every consumption row of the bill in txtInputID, with single quotes
                // doubled inside the literal; the LEFT JOIN keeps dishes that have no unit,
                // leaving their UnitName empty.
                strCom = "SELECT A.OrderNo OrderNo,A.MenuID MenuID,B.MenuName0 MenuName, B.PlaceID PlaceID,A.BuyFlag BuyFlag,A.Memos Memos,C.UnitName0 UnitName,A.Counts Counts,A.ClassID ClassID FROM TBConsumList A INNER JOIN TBMenuList AS B ON A.MenuID = B.MenuID LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                DataTable dt = TortaVo.Common.Function.SqlHelper.ExecuteTables(System.Data.CommandType.Text, strCom);
                //套餐菜式
                DataRow[] tas = dt.Select("ClassID=2");
                DataTable dt2 = new DataTable();

                if (tas.Length > 0)
                {
                    // tas is a fixed snapshot taken before the loop, so the component rows added
                    // to dt here are never expanded again.
                    for (int i = 0; i < tas.Length; i++)
                    {
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,C.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID  WHERE A.MenuID=" + tas[i]["MenuID"].ToString();
                        dt2 = TortaVo.Common.Function.SqlHelper.ExecuteTables(System.Data.CommandType.Text, strCom);
                        for (int k = 0; k < dt2.Rows.Count; k++)
                        {
                            tempdr = dt.NewRow();
                            tempdr["MenuID"] = dt2.Rows[k]["SubMenuID"].ToString();
                            tempdr["MenuName"] = dt2.Rows[k]["MenuName"].ToString();
                            tempdr["PlaceID"] = dt2.Rows[k]["PlaceID"].ToString();
                            // Components take the gift flag, memo and order number of their set,
                            // so they print the same way the set would.
                            tempdr["BuyFlag"] = tas[i]["BuyFlag"].ToString();
                            tempdr["Memos"] = tas[i]["Memos"].ToString();
                            tempdr["UnitName"] = dt2.Rows[k]["UnitName"].ToString();
                            // Component quantity is the per-set amount times the number of sets,
                            // e.g. Nums 3 × Counts 2 gives 6.
                            tempdr["Counts"] = Convert.ToDecimal(dt2.Rows[k]["Nums"].ToString()) * Convert.ToDecimal(tas[i]["Counts"].ToString());
                            tempdr["OrderNo"] = tas[i]["OrderNo"].ToString();
                            dt.Rows.Add(tempdr);
                        }
                        // The set row itself is dropped so only its components reach the tickets;
                        // it is removed only after all its components have been added.
                        dt.Rows.Remove(tas[i]);
                    }
                }

                strCom = "SELECT PlaceID,Print0 FROM TBPlace WHERE IsConsume=1";
                DataTable dt0 = TortaVo.Common.Function.SqlHelper.ExecuteTables(System.Data.CommandType.Text, strCom);
                // One pass per place marked IsConsume=1; each component carries its own PlaceID,
                // so one set can be split across several kitchens.
                for (int j = 0; j < dt0.Rows.Count; j++)
                {
                    dt1 = CreatePrintTable(2);
                    DataRow[] tarr = dt.Select("PlaceID='" + dt0.Rows[j]["PlaceID"].ToString() + "'");
                    for (int k = 0; k < tarr.Length; k++)
                    {
                        tempdr = dt1.NewRow();
                        // Any BuyFlag other than "1" is printed as a gift, with the <赠送> marker
                        // after the name.
                        if (tarr[k]["BuyFlag"].ToString().Trim() == "1")
                        {
                            tempdr["NM"] = tarr[k]["MenuName"].ToString();
                        }
                        else
                        {
                            tempdr["NM"] = tarr[k]["MenuName"].ToString() + "<赠送>";
                        }
                        // The quantity is shown with one decimal and the unit, e.g. 6 and 份 give
                        // "6.0/份"; an item with no unit ends in a bare "/".
                        tempdr["NUM"] = Convert.ToDecimal(tarr[k]["Counts"].ToString()).ToString("0.0") + "/" + tarr[k]["UnitName"].ToString();
                        tempdr["MSG"] = tarr[k]["Memos"].ToString();
                        tempdr["ORD"] = tarr[k]["OrderNo"].ToString();
                        dt1.Rows.Add(tempdr);
                    }

                    // Places with no items on this bill get no ticket.
                    if (tarr.Length > 0)
                    {
                        #region 厨房打
                        // A PlaceID containing a comma and the "本地打印" setting both pass an empty
                        // printer name; an empty Print0 or "不打印" skips this place.
                        if (dt0.Rows[j]["PlaceID"].ToString().IndexOf(',') > -1)
                        {
                            prints = "";
                        }
                        else
                        {
                            if (dt0.Rows[j]["Print0"].ToString().Trim() == "")
                            {
                                prints = "不打印";
                            }
                            else if (dt0.Rows[j]["Print0"].ToString().Trim() == "不打印")
                            {
                                prints = "不打印";
                            }
                            else if (dt0.Rows[j]["Print0"].ToString().Trim() == "本地打印")
                            {
                                prints = "";
                            }
                            else
                            {
                                prints = dt0.Rows[j]["Print0"].ToString().Trim();
                            }
                        }

                        if (prints != "不打印")
                        {
                            {

                                // With PRINTTYPE1 "0", one ticket lists all of this place's lines;
                                // otherwise each line gets a ticket of its own.
                                if (ParamInfo.PRINTTYPE1 == "0")//是不是打一个打印机
                                {
                                    // PRINTPAGE1 is the number of copies and is parsed on every
                                    // pass, so a non-numeric value throws here.
                                    for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE1); i++)
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", "即起", "", prints, dt1, txtInputID.Text);
                                        }
                                        else
                                        {
                                            // Substring(8) prints the bill id from its ninth
                                            // character on and throws if the id is shorter than 8
                                            // characters.
                                            PrintAddConsmumTag("点菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", prints, dt1, txtInputID.Text);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int d = 0; d < dt1.Rows.Count; d++)
                                    {
                                        // A fresh one-row table per line; copying by column index
                                        // works because both tables come from CreatePrintTable(2)
                                        // with the same layout.
                                        temppdt = CreatePrintTable(2);
                                        tempdr = temppdt.NewRow();
                                        for (int g = 0; g < dt1.Columns.Count; g++)
                                        {
                                            tempdr[g] = dt1.Rows[d][g];
                                        }
                                        temppdt.Rows.Add(tempdr);
                                        for (int i = 0; i < Convert.ToInt32(ParamInfo.PRINTPAGE1); i++)
                                        {
                                            if (ParamInfo.PRINTNUMTYPE == "0")
                                            {
                                                PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", "即起", "", prints, temppdt, txtInputID.Text);
                                            }
                                            else
                                            {
                                                PrintAddConsmumTag("点菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", prints, temppdt, txtInputID.Text);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }

                }

                #region 传菜打
                strCom = "";
                // Ordering by delivery printer puts all places that share a printer next to each
                // other, which the grouping loop below depends on.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0 FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";

                dt0 = TortaVo.Common.Function.SqlHelper.ExecuteTables(System.Data.CommandType.Text, strCom);
                prints = "";
                dt1 = CreatePrintTable(2);
                // Lines build up in dt1 while the printer stays the same; when it changes, the
                // previous printer's ticket is printed and a new one is started.
                for (int j = 0; j < dt0.Rows.Count; j++)
                {
                    // Example: rows (hot, P1), (cold, P1), (bar, P2) put hot and cold lines on one
                    // P1 ticket; the bar row sends that ticket and starts the P2 one.
                    if (prints == dt0.Rows[j]["Print0"].ToString().Trim() || prints == "")
                    {
                        prints = dt0.Rows[j]["Print0"].ToString().Trim();
                        DataRow[] tarr = dt.Select("PlaceID='" + dt0.Rows[j]["PlaceID"].ToString() + "'");
                        for (int k = 0; k < tarr.Length; k++)
                        {
                            tempdr = dt1.NewRow();
                            if (tarr[k]["BuyFlag"].ToString().Trim() == "1")
                            {
                                tempdr["NM"] = tarr[k]["MenuName"].ToString();
                            }
                            else
                            {
                                tempdr["NM"] = tarr[k]["MenuName"].ToString() + "<赠送>";
                            }
                            tempdr["NUM"] = Convert.ToDecimal(tarr[k]["Counts"].ToString()).ToString("0.0") + "/" + tarr[k]["UnitName"].ToString();
                            tempdr["MSG"] = tarr[k]["Memos"].ToString();
                            // Delivery tickets mix lines from several places, so the order number
                            // is set to "0" rather than taken from the row.
                            tempdr["ORD"] = "0";
                            dt1.Rows.Add(tempdr);
                        }
                    }
                    else
                    {
                        // The group that just ended is printed only if its places had items on
                        // this bill.
                        if (dt1.Rows.Count > 0)
                        {
                            if (ParamInfo.PRINTNUMTYPE == "0")
                            {
                                PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", "", prints, dt1, txtInputID.Text);
                            }
                            else
                            {
                                PrintAddConsmumTag("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", prints, dt1, txtInputID.Text);
                            }
                        }

                        // Starts the new printer's group with this row's items.
                        dt1 = CreatePrintTable(2);
                        prints = dt0.Rows[j]["Print0"].ToString().Trim();
                        DataRow[] tarr = dt.Select("PlaceID='" + dt0.Rows[j]["PlaceID"].ToString() + "'");
                        for (int k = 0; k < tarr.Length; k++)
                        {
                            tempdr = dt1.NewRow();
                            if (tarr[k]["BuyFlag"].ToString().Trim() == "1")
                            {
                                tempdr["NM"] = tarr[k]["MenuName"].ToString();
                            }
                            else
                            {
                                tempdr["NM"] = tarr[k]["MenuName"].ToString() + "<赠送>";
                            }
                            tempdr["NUM"] = Convert.ToDecimal(tarr[k]["Counts"].ToString()).ToString("0.0") + "/" + tarr[k]["UnitName"].ToString();
                            tempdr["MSG"] = tarr[k]["Memos"].ToString();
                            tempdr["ORD"] = "0";
                            dt1.Rows.Add(tempdr);
                        }
                    }
                }
                // The last group is never sent inside the loop, so it is printed here; without
                // this step the last printer would get no ticket.
                if (dt1.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", "", prints, dt1, txtInputID.Text);
                    }
                    else
                    {
                        PrintAddConsmumTag("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", prints, dt1, txtInputID.Text);
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CheckOutA_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unless KEXIAN is "0", the customer display is switched to change mode and shows the
            // value in txtPriceL when the form closes.
            if (ParamInfo.KEXIAN != "0")
            {
                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData(txtPriceL.Text);
            }
        }
    }
}
