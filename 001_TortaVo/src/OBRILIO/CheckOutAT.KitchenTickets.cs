/*
 * Sends a checkout's ordered dishes to kitchen and delivery printers, and drives the form's
 * on-screen number keypad and customer-type selection. PrintCookTag reads the consumption rows for
 * the current input ID, replaces each combo dish with its component dishes, then prints one order
 * ticket per consuming place and one delivery ticket per run of places that share a delivery
 * printer. The keypad handlers share the txt field, which MouseDown sets to the text box that keys
 * type into and the other buttons edit. Closing the form can push the change amount to the
 * customer display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutAT : BaseForm
    {
        /// <summary>
        /// Builds every print batch from one in-memory table dt, so combos must be expanded before
        /// either printing pass reads it. Any exception is rethrown to the caller.
        /// </summary>
        private void PrintCookTag()
        {
            DateTime dtNow = gf.GetServerTime();
            DataTable dtTag = CreatePrintTable(2);
            DataTable dtTmp = CreatePrintTable(2);
            DataRow[] dcrr;
            DataRow drr;
            string strPrintMachine = "";
            try
            {
                //够取着单数据
                strCom = "SELECT A.OrderNo OrderNo,A.MenuID MenuID,B.MenuName0 MenuName, B.PlaceID PlaceID,A.BuyFlag BuyFlag,A.Memos Memos,C.UnitName0 UnitName,A.Counts Counts,A.ClassID ClassID FROM TBConsumList A INNER JOIN TBMenuList AS B ON A.MenuID = B.MenuID LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID " +
                           " WHERE A.InputID='" + txtInputID.Text.Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);

                //将组合菜分离
                DataRow[] dr = dt.Select("ClassID=2");
                // Receives the component rows of one combo at a time and is reassigned for each
                // combo in the loop.
                DataTable dt1 = new DataTable();
                if (dr.Length > 0)
                {
                    // The combo rows were picked by the Select before any rows were added, and the
                    // component rows added below carry no ClassID, so they are never expanded
                    // again.
                    for (int i = 0; i < dr.Length; i++)
                    {
                        strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,C.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN TBMenuList AS B ON A.SubMenuID = B.MenuID LEFT JOIN TBUnit AS C ON B.UnitID = C.UnitID " +
                                    " WHERE A.MenuID=" + dr[i]["MenuID"].ToString();
                        dt1 = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                        for (int j = 0; j < dt1.Rows.Count; j++)
                        {
                            // Each component inherits the combo's order number, gift flag and memo
                            // but keeps its own name, place and unit.
                            drr = dt.NewRow();
                            drr["OrderNo"] = dr[i]["OrderNo"].ToString();
                            drr["MenuID"] = dt1.Rows[j]["SubMenuID"].ToString();
                            drr["MenuName"] = dt1.Rows[j]["MenuName"].ToString();
                            drr["PlaceID"] = dt1.Rows[j]["PlaceID"].ToString();
                            drr["BuyFlag"] = dr[i]["BuyFlag"].ToString();
                            drr["Memos"] = dr[i]["Memos"].ToString();
                            drr["UnitName"] = dt1.Rows[j]["UnitName"].ToString();
                            // Component quantity is scaled by the combo quantity: a combo ordered
                            // 2 times whose recipe uses 1.5 of a dish gives a row with Counts 3.
                            drr["Counts"] = Convert.ToDecimal(dt1.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(dr[i]["Counts"].ToString());
                            dt.Rows.Add(drr);
                        }

                        // Removing the combo row leaves only real dishes, so a combo prints as its
                        // parts at each part's own place.
                        dt.Rows.Remove(dr[i]);
                    }
                }

                //按厨房打印
                strCom = "SELECT PlaceID,Print0 FROM TBPlace WHERE IsConsume=1";
                DataTable dtP = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                // One order ticket per place, built from a fresh table so no place's dishes leak
                // into the next place's ticket.
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    dtTag = CreatePrintTable(2);
                    dcrr = dt.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                    for (int j = 0; j < dcrr.Length; j++)
                    {
                        drr = dtTag.NewRow();
                        // A BuyFlag other than "1" marks the dish as a gift, and the name gets the
                        // "<赠送>" suffix.
                        if (dcrr[j]["BuyFlag"].ToString().Trim() == "1")
                        {
                            drr["NM"] = dcrr[j]["MenuName"].ToString();
                        }
                        else
                        {
                            drr["NM"] = dcrr[j]["MenuName"].ToString() + "<赠送>";
                        }
                        // Quantity is shown with one decimal and the unit, so Counts 3 with unit
                        // "份" becomes "3.0/份".
                        drr["NUM"] = Convert.ToDecimal(dcrr[j]["Counts"].ToString()).ToString("0.0") + "/" + dcrr[j]["UnitName"].ToString();
                        drr["MSG"] = dcrr[j]["Memos"].ToString();
                        drr["ORD"] = dcrr[j]["OrderNo"].ToString();
                        dtTag.Rows.Add(drr);

                    }
                    // Places with no dishes on this order are skipped and print nothing.
                    if (dcrr.Length > 0)
                    {
                        // A place ID that contains a comma gets the empty printer name, the same
                        // value used for "本地打印", whatever its Print0 setting is.
                        if (dtP.Rows[i]["PlaceID"].ToString().IndexOf(',') > -1)
                        {
                            strPrintMachine = "";
                        }
                        else
                        {
                            // A blank printer setting is treated the same as "不打印" and suppresses
                            // the ticket.
                            if (dtP.Rows[i]["Print0"].ToString().Trim() == "")
                            {
                                strPrintMachine = "不打印";
                            }
                            else if (dtP.Rows[i]["Print0"].ToString().Trim() == "不打印")
                            {
                                strPrintMachine = "不打印";
                            }
                            else if (dtP.Rows[i]["Print0"].ToString().Trim() == "本地打印")
                            {
                                strPrintMachine = "";
                            }
                            else
                            {
                                strPrintMachine = dtP.Rows[i]["Print0"].ToString().Trim();
                            }
                        }
                        if (strPrintMachine != "不打印")
                        {
                            // With PRINTTYPE1 "0" all dishes of the place go on one ticket;
                            // otherwise each dish is printed on its own ticket.
                            if (ParamInfo.PRINTTYPE1 == "0")
                            {
                                // PRINTPAGE1 is the number of copies of each ticket.
                                for (int k = 0; k < Convert.ToInt32(ParamInfo.PRINTPAGE1); k++)
                                {
                                    // PRINTNUMTYPE chooses the ticket title: the table text when
                                    // "0", otherwise the input ID from its ninth character on.
                                    if (ParamInfo.PRINTNUMTYPE == "0")
                                    {
                                        PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                                    }
                                    else
                                    {
                                        PrintAddConsmumTag("点菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                                    }
                                }
                            }
                            else
                            {

                                for (int j = 0; j < dtTag.Rows.Count; j++)
                                {
                                    // A one-row copy of the current dish is made so
                                    // PrintAddConsmumTag receives a table holding just that dish.
                                    dtTmp = CreatePrintTable(2);
                                    DataRow drstmp = dtTmp.NewRow();
                                    for (int l = 0; l < dtTag.Columns.Count; l++)
                                    {
                                        drstmp[l] = dtTag.Rows[j][l];
                                    }
                                    dtTmp.Rows.Add(drstmp);
                                    for (int k = 0; k < Convert.ToInt32(ParamInfo.PRINTPAGE1); k++)
                                    {
                                        if (ParamInfo.PRINTNUMTYPE == "0")
                                        {
                                            PrintAddConsmumTag("点菜单 (" + txtTable.Text.Trim() + ")", "即起", "", strPrintMachine, dtTmp, txtInputID.Text);
                                        }
                                        else
                                        {
                                            PrintAddConsmumTag("点菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", strPrintMachine, dtTmp, txtInputID.Text);
                                        }
                                    }
                                }
                            }


                        }
                    }
                }

                //按传菜方式打印
                strCom = "";
                // Sorting by the delivery printer puts places that share a printer next to each
                // other, which the grouping loop below depends on.
                strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0 FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
                dtP = SqlHelper.ExecuteTables(CommandType.Text, strCom);

                // An empty name here means no group has started yet, so the first place always
                // opens the first group.
                strPrintMachine = "";

                dtTag = CreatePrintTable(2);
                for (int i = 0; i < dtP.Rows.Count; i++)
                {
                    // Consecutive places with the same printer are merged into one delivery
                    // ticket. While the current name is empty, the next place joins the group and
                    // its printer name is adopted, so a blank name never starts its own group.
                    if (strPrintMachine == dtP.Rows[i]["Print0"].ToString().Trim() || strPrintMachine == "")
                    {
                        strPrintMachine = dtP.Rows[i]["Print0"].ToString().Trim();
                        dcrr = dt.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                        for (int j = 0; j < dcrr.Length; j++)
                        {
                            drr = dtTag.NewRow();

                            if (dcrr[j]["BuyFlag"].ToString().Trim() == "1")
                            {
                                drr["NM"] = dcrr[j]["MenuName"].ToString();
                            }
                            else
                            {
                                drr["NM"] = dcrr[j]["MenuName"].ToString() + "<赠送>";
                            }
                            drr["NUM"] = Convert.ToDecimal(dcrr[j]["Counts"].ToString()).ToString("0.0") + "/" + dcrr[j]["UnitName"].ToString();
                            drr["MSG"] = dcrr[j]["Memos"].ToString();
                            // Delivery tickets use "0" for the order number instead of the dish's
                            // own order number.
                            drr["ORD"] = "0";
                            dtTag.Rows.Add(drr);
                        }
                    }
                    else
                    {
                        //打印
                        if (dtTag.Rows.Count > 0)
                        {
                            // Delivery tickets are printed once, not PRINTPAGE1 times, and ignore
                            // PRINTTYPE1.
                            if (ParamInfo.PRINTNUMTYPE == "0")
                            {
                                PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                            }
                            else
                            {
                                PrintAddConsmumTag("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                            }
                        }

                        // The new group starts with the dishes of the place whose printer
                        // differed.
                        dtTag = CreatePrintTable(2);
                        strPrintMachine = dtP.Rows[i]["Print0"].ToString().Trim();
                        dcrr = dt.Select("PlaceID='" + dtP.Rows[i]["PlaceID"].ToString() + "'");
                        for (int j = 0; j < dcrr.Length; j++)
                        {
                            drr = dtTag.NewRow();

                            if (dcrr[j]["BuyFlag"].ToString().Trim() == "1")
                            {
                                drr["NM"] = dcrr[j]["MenuName"].ToString();
                            }
                            else
                            {
                                drr["NM"] = dcrr[j]["MenuName"].ToString() + "<赠送>";
                            }
                            drr["NUM"] = Convert.ToDecimal(dcrr[j]["Counts"].ToString()).ToString("0.0") + "/" + dcrr[j]["UnitName"].ToString();
                            drr["MSG"] = dcrr[j]["Memos"].ToString();
                            drr["ORD"] = "0";
                            dtTag.Rows.Add(drr);
                        }
                    }
                }
                // The last group is never closed inside the loop, so it is printed here.
                if (dtTag.Rows.Count > 0)
                {
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        PrintAddConsmumTag("传菜单 (" + txtTable.Text.Trim() + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                    }
                    else
                    {
                        PrintAddConsmumTag("传菜单 (" + txtInputID.Text.Substring(8) + ")", "即起", "", strPrintMachine, dtTag, txtInputID.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //关闭窗口
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Makes the clicked text box the keypad target: the old target is reset to white, the new
        /// one is highlighted and its text fully selected, and the keypad is shown.
        /// </summary>
        private void textBox_MouseDown(object sender, MouseEventArgs e)
        {
            txt.BackColor = Color.White;

            txt = (TextBox)sender;
            txt.BackColor = Color.LightYellow;
            txt.Select(0, txt.Text.Length);
            pnlNumKey.Visible = true;
            if (txt.Name == "txtDisCount")
            {
                // The discount box puts the keypad 130 pixels below the top of its container and
                // the price box 200 pixels above it. Any other box gets the keypad just under
                // itself, 40 pixels below its top, with positions taken relative to its parent.
                pnlNumKey.Top = txt.Parent.Top + 130;
                pnlNumKey.Left = txt.Parent.Left;
            }
            else if (txt.Name == "txtPriceF")
            {
                pnlNumKey.Top = txt.Parent.Top - 200;
                pnlNumKey.Left = txt.Parent.Left;
            }
            else
            {
                pnlNumKey.Top = txt.Parent.Top + txt.Top + 40;
                pnlNumKey.Left = txt.Parent.Left + txt.Left;
            }

        }
        /// <summary>
        /// Appends the pressed button's caption to the target box.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if (txt == null)
            {
                MessageBox.Show("请选择要输入信息的文本框！");
                return;
            }
            else
            {
                // Because MouseDown selects the whole text, the first key pressed after choosing a
                // box replaces its value: "12" selected, pressing "5" leaves "5".
                if (txt.SelectedText != "")
                    txt.SelectedText = "";
                txt.Text = txt.Text + ((Button)sender).Text;
            }
        }
        /// <summary>
        /// Backspace key: removes the last character. Text that is empty or only spaces is left as
        /// it is.
        /// </summary>
        private void button28_Click(object sender, EventArgs e)
        {
            if (txt.Text.Trim() == "")
                return;
            else
                txt.Text = txt.Text.Substring(0, txt.Text.Length - 1);
        }

        /// <summary>
        /// Clears the target box completely.
        /// </summary>
        private void button25_Click(object sender, EventArgs e)
        {
            txt.Text = "";
        }

        /// <summary>
        /// Hides the keypad; the target box stays selected.
        /// </summary>
        private void button42_Click(object sender, EventArgs e)
        {
            pnlNumKey.Visible = false;
        }

        /// <summary>
        /// Shows the selection dialog beside the group box and, on OK, stores the chosen text on
        /// the label and the chosen value in its Tag.
        /// </summary>
        private void lbUser_Click(object sender, EventArgs e)
        {
            if (cmbFangan == null) return;
            cmbFangan.Location = new Point(groupBox4.Location.X + panel2.Location.X + 3, this.Location.Y + 30);
            if (cmbFangan.ShowDialog() == DialogResult.OK)
            {
                lbUser.Text = cmbFangan.SelectText;
                lbUser.Tag = cmbFangan.SelectValue;
                try
                {
                    //是否该顾客无效
                    if (ParamInfo.ISPOINT == "0")//会员有控制
                    {
                        if (lbUser.Tag.ToString() != "0")
                        {
                            txtDisCount.Text = "";
                            txtDisCount.Tag = "";
                            txtPoint.Text = "0.0";
                            txtName.Text = "";

                            btnFind.Enabled = false;
                        }
                        else
                        {
                            btnFind.Enabled = true;
                        }
                    }
                    else
                    {
                        btnFind.Enabled = true;
                    }
                    // Runs after the fields are set, in every branch, so it sees the cleared or
                    // kept discount values.
                    CheckDosCoutInfo();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// When KEXIAN is not "0", the customer display is switched to its change mode and shows
        /// the text of txtPriceL as the form closes.
        /// </summary>
        private void CheckOutAT_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (ParamInfo.KEXIAN != "0")
            {
                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData(txtPriceL.Text);
            }
        }

        /// <summary>
        /// Disposes the designer component container on explicit disposal before the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
