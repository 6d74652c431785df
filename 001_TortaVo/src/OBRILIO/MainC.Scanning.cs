/*
 * Handles barcode-scanner events and the product-code box on the sales screen, turning typed or
 * scanned codes into order lines. A scan is routed by which panel is visible: to barcode payment,
 * to the card field, or else to focusing txtID. Pressing Enter in txtID does one of three things:
 * sends an 18-character code starting with '9' to AddConsumCZ, adds the highlighted gvList row
 * through AddConsum, or queries ViewMenuList and either adds one exact match through AddConsumScan
 * or lists candidates in gvList. AddConsumScan appends a row to dtConsum and an item to gvConsum
 * at the same index. The Delete handler relies on that shared index to subtract from the totals
 * and remove both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Buttons;
using TortaVo.GPSkin.Forms;
using Newtonsoft.Json.Linq;
using System.IO.Ports;
using System.Management;
using System.Collections.Specialized;
using System.Diagnostics;
using TortaVo.Common;
using System.IO;
//添加记录日志引用
using System.Web;
using System.Web.UI;

using System.Diagnostics.Eventing.Reader;
using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    public partial class MainC : SkinForm
    {
        
        #region << 设置系统菜单 >>
        
        /// <summary>
        /// Forwards to the two-argument overload, always targeting pnlSysMenu.
        /// </summary>
        private void SetMenuInfo(String flag)
        {
            SetMenuInfo(pnlSysMenu, flag);
        }

        #endregion

        #region << 扫描商品 >>

        // 条形码扫描
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            // Scans that arrive while another form is active are dropped, so the same scanner
            // input is not applied to this form.
            if (!(this == Form.ActiveForm)) return;           

            // Panel visibility picks the target, and in every branch a one-character result is
            // ignored. The card field is filled only when WRITECARDID is "1".
            if (pnlWX.Visible)
            {
                if (codes.Result.Length > 1)
                {
                    BarcodePay(codes.Result);
                }
            }
            else if (pnlCC.Visible)
            {
                if (codes.Result.Length > 1 && ParamInfo.WRITECARDID == "1")
                {
                    txtCardCC.Text = codes.Result;
                }
            }
            else
            {
                if (codes.Result.Length > 1)
                {
                    // Outside the payment and card panels, a scan only moves focus to the
                    // product-code box.
                    txtID.Focus();
                }
            }
        }
        
        #endregion

        #region << 扫描条码、商品编码查找 >>

        /// <summary>
        /// On Enter, turns the text in txtID into an order line or a candidate list; other keys
        /// fall through to the refocus at the end.
        /// </summary>
        private void txtID_KeyUp(object sender, KeyEventArgs e)
        {
            // While strFlag is 1 the box ignores every key.
            if (strFlag == 1)
                return;

            // 13 is the Enter key code.
            if (e.KeyValue == 13)
            {
                if (isAct == 1) //处理会执行两次，有的话第二次不执行
                {
                    return;
                }


               
                // Blank input hides the candidate grid and stops; nothing is queried.
                if (txtID.Text.Trim() == "")
                {
                    gvList.Visible = false;

                    txtID.Focus();
                    txtID.Select(txtID.Text.Length, 0);
                    return;

                }

                // An 18-character code starting with '9' carries a six-character code in
                // positions 1–6; with the trailing spec digit it is the MenuID, as AddConsumCZ reads it.
                // For example, the code 9 + 000123 + 11 more characters looks up MenuID "0001231".
                // A missing row and a null IsSeason are both rejected.
                if (txtID.Text.Length == 18 && txtID.Text.Substring(0,1)=="9")
                {
                    object a = SqlHelper.ExecuteScalar("select IsSeason from TBMenuList where MenuID='" + txtID.Text.Substring(1, 6).Replace("'", "''") + "1'");
                    if (a is DBNull || a == null)
                    {
                        bf.ShowMsg("条码有误，商品不存在！");
                        txtID.Text = "";
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Length);
                        return;
                    }
                    else
                    {

						AddConsumCZ(txtID.Text);
                        return;
                    }
                }
                else if (gvList.Visible == true)
                {

                    // A visible grid means an earlier Enter listed candidates, so this Enter
                    // confirms one. An empty grid and a missing current row both give the same
                    // message and clear the box.
                    if (gvList.Rows.Count == 0)
                    {
                        bf.ShowMsg("请选择要增加的商品信息！");
                        txtID.Text = "";
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Length);
                        return;
                    }

                    if (gvList.CurrentRow == null)
                    {
                        bf.ShowMsg("请选择要增加的商品信息！");
                        txtID.Text = "";
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Length);
                        return;
                    }

                    // After adding, the box is cleared and the grid hidden so the next code starts
                    // fresh.
                    AddConsum();
                    txtID.Focus();
                    txtID.Text = "";
                   

                    txtID.Select(0, txtID.Text.Length);

                    gvList.Visible = false;

                }
                else
                {
                    if (txtID.Text.Trim() == "")
                    {
                        gvList.Visible = false;

                        txtID.Focus();
                        txtID.Select(txtID.Text.Length, 0);
                        return;

                    }

                    // Single quotes are doubled because the keyword is placed inside SQL string
                    // literals below.
                    string keyword = txtID.Text.Replace("'", "''");

                    // The union has three parts: MenuID or QueryID equal to keyword+"1", equal to
                    // the keyword itself, and a LIKE match that excludes rows equal to either
                    // exact form. All three keep only rows outside ClassID 1 and 3 that are on
                    // sale, not stopped and with UseYn 0.
                    strCom = "select * from (";

                    strCom += "SELECT MenuID MenuID0,MenuName0,UnitName0,SPrice SPrice0,Stock Stock0,IsSale IsGuqing0,IsStock IsStock0,CPrice CPrice0,MPrice MPrice0,Rate Rate0," +
                        "PlaceID PlaceID0,UnitID UnitID0,ClassID ClassID0,ClassName0,COrderID,OrderID OrderID0,IsCompo IsCompo0,IsDiscount IsDiscount0 FROM ViewMenuList" +
                        " WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID = '" + keyword + "1' OR QueryID  = '" + keyword + "1')";

                    strCom += " union all ";

                    strCom += "SELECT MenuID MenuID0,MenuName0,UnitName0,SPrice SPrice0,Stock Stock0,IsSale IsGuqing0,IsStock IsStock0,CPrice CPrice0,MPrice MPrice0,Rate Rate0," +
                        "PlaceID PlaceID0,UnitID UnitID0,ClassID ClassID0,ClassName0,COrderID,OrderID OrderID0,IsCompo IsCompo0,IsDiscount IsDiscount0 FROM ViewMenuList" +
                        " WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID = '" + keyword + "' OR QueryID  = '" + keyword + "')";

                    strCom += " union all ";

                    strCom += "SELECT MenuID MenuID0,MenuName0,UnitName0,SPrice SPrice0,Stock Stock0,IsSale IsGuqing0,IsStock IsStock0,CPrice CPrice0,MPrice MPrice0,Rate Rate0," +
                        "PlaceID PlaceID0,UnitID UnitID0,ClassID ClassID0,ClassName0,COrderID,OrderID OrderID0,IsCompo IsCompo0,IsDiscount IsDiscount0 FROM ViewMenuList" +
                        " WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID <> '" + keyword + "1' and MenuID <> '" + keyword + "' and QueryID  <> '" + keyword + "' and QueryID  <> '" + keyword + "1') AND (MenuID LIKE '%" + keyword + "%' OR QueryID  LIKE '%" + keyword + "%') ";

                    // The final sort is by COrderID then OrderID0, so exact hits are not
                    // guaranteed to come first. The '0'-suffixed aliases are the column names the
                    // grid binds to.
                    strCom += ") ts order by ts.COrderID,ts.OrderID0";

                    DataTable tabMenu = SqlHelper.ExecuteTables(strCom);

                    // With no hits the typed text stays in the box with the caret at its end, so
                    // it can be corrected.
                    if (tabMenu.Rows.Count == 0)
                    {
                        bf.ShowMsg("条码有误，商品不存在！");

                        gvList.Visible = false;

                        txtID.Focus();
                        txtID.Select(txtID.Text.Length, 0);
                        return;
                    }
                    else if (tabMenu.Rows.Count == 1 && tabMenu.Rows[0]["MenuID0"].ToString() == txtID.Text + "1")
                    {
                        // A single hit on MenuID equal to the text plus "1" is passed on as the
                        // typed text, and AddConsumScan then looks for that MenuID.
                        AddConsumScan(txtID.Text);
                    }
                    else
                    {
                        // With several hits, or a single hit found another way, the grid is shown,
                        // and the next Enter adds its current row through the branch above.
                        gvList.Visible = true;
                        // Binding replaces any earlier candidate list.
                        gvList.DataSource = tabMenu;

                        txtID.Focus();
                        txtID.Select(txtID.Text.Length, 0);
                    }
                }
            }

            // Runs for non-Enter keys and for every Enter path that did not return early, leaving
            // the caret at the end of the text.
            e.Handled = true;

            txtID.Focus();
            txtID.Select(txtID.Text.Length, 0);
        }
        
        #endregion

        #region << 删除商品 >>
        //键位对应表： http://vb.net-informations.com/keyboard/keyboard_key_constants.htm
        private void gvConsum_KeyUp(object sender, KeyEventArgs e)
        {
            // 46 is the Delete key code; only the first selected line is removed.
            if (e.KeyValue == 46)
            {
                if (gvConsum.Items.Count > 0)
                {
                    if (gvConsum.SelectedItems.Count > 0)
                    {
                        int iIndex = gvConsum.SelectedItems[0].Index;

                        // txtPriceY drops by the line's Price, while txtPrice drops by SPrice ×
                        // Counts. For SPrice 12.5 and Counts 2, txtPrice "50.0" becomes "25.0".
                        // Both are reformatted to one decimal.
                        txtPriceY.Text = Convert.ToDecimal(Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(dtConsum.Rows[iIndex]["Price"])).ToString("0.0");

                        txtPrice.Text = Convert.ToDecimal(Convert.ToDecimal(txtPrice.Text) - (Convert.ToDecimal(dtConsum.Rows[iIndex]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[iIndex]["Counts"]))).ToString("0.0");

                        // The data row and the list item are removed at the same index, which
                        // assumes dtConsum rows and gvConsum items line up one to one.
                        dtConsum.Rows[iIndex].Delete();

                        gvConsum.Items[iIndex].Remove();

                        // Selection moves to the item that took the deleted one's place, or to the
                        // previous item when the last one was deleted.
                        if (gvConsum.Items.Count > iIndex)
                        {
                            gvConsum.Items[iIndex].Selected = true;
                        }
                        else
                        {
                            if (iIndex > 0)
                                gvConsum.Items[iIndex - 1].Selected = true;
                            else if (gvConsum.Items.Count > 0)
                                gvConsum.Items[iIndex].Selected = true;
                        }
                        // Discount information is rechecked after the totals change.
                        CheckDisCountInfo();
                        

                    }
                }
            }
            else if (e.KeyValue > 64 && e.KeyValue < 91)
            {
                //A-Z
                txtID.Focus();
                // Letter keys (codes 65–90) replace the box text with the key name, e.g. "A". The
                // Select call puts the caret after it so typing continues there.
                txtID.Text = Convert.ToString(e.KeyCode);
                txtID.Select(txtID.Text.Length, txtID.Text.Length);
            }
            else if (e.KeyValue > 47 && e.KeyValue < 58)
            {
                //0-9
                txtID.Focus();
                // Top-row digits (codes 48–57) map to 0–9 by subtracting 48.
                txtID.Text = Convert.ToString(Convert.ToInt32(e.KeyValue) - 48);
                txtID.Select(txtID.Text.Length, txtID.Text.Length);
            }
            else if (e.KeyValue > 95 && e.KeyValue < 106)
            {
                //0-9
                txtID.Focus();
                // Keypad digits (codes 96–105) map to 0–9 by subtracting 96; NumPad7, code 103,
                // gives "7".
                txtID.Text = Convert.ToString(Convert.ToInt32(e.KeyValue) - 96);
                txtID.Select(txtID.Text.Length, txtID.Text.Length);
            }
        }

        #endregion

        #region << 点菜宝-扫描加菜 >>

        /// <summary>
        /// Signature used to re-run AddConsumScan on the UI thread.
        /// </summary>
        public delegate string AddConsumScanDelegate(string menuId);

        /// <summary>
        /// Adds one unit of the product whose MenuID is menuId + "1". It returns "" on success or
        /// when nothing is found, and the error message if the customer display fails. Off the UI
        /// thread it queues itself with BeginInvoke and returns "" at once, without waiting for the
        /// result.
        /// </summary>
        private string AddConsumScan(string menuId)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AddConsumScanDelegate(AddConsumScan), new object[] { menuId });
            }
            else
            {
                try
                {
                    //查询菜品

                    strCom = "SELECT MenuID,MenuName0 MenuName,UnitName0 UnitName,SPrice,Stock,IsSale IsGuqing,IsStock," +
                             "CPrice,MPrice,Rate,PlaceID,UnitID,ClassID,ClassName0 ClassName,IsCompo,IsDiscount FROM ViewMenuList WHERE ClassID<>1 AND ClassID<>3 AND IsSale=1 AND IsStop=0 AND UseYn=0 AND MenuID = '" + ("" + menuId).Replace("'", "''") + "1'";


                    DataTable dt1 = SqlHelper.ExecuteTables(strCom);

                    // A missing product shows a message and adds nothing.
                    if (dt1.Rows.Count == 0)
                    {
                        bf.ShowMsg("条码有误，商品不存在！");
                        return "";
                    }

                    // Low stock only warns; the line is still added.
                    if (dt1.Rows[0]["IsStock"].ToString() == "1")
                        if (Convert.ToDecimal(dt1.Rows[0]["Stock"].ToString()) <= 0)
                            bf.ShowMsg("此产品库存不足！");

                    // A new line starts with Discount 1 and Counts 1, and PriceZ is SPrice rounded
                    // to one decimal. For SPrice 12.34, PriceZ is "12.3" and Price becomes 12.3.
                    DataRow dr1 = dtConsum.NewRow();

                    dr1["MenuID"] = dt1.Rows[0]["MenuID"].ToString();

                    dr1["MenuName"] = dt1.Rows[0]["MenuName"].ToString();
                    dr1["ClassID"] = dt1.Rows[0]["ClassID"].ToString();
                    dr1["SPrice"] = Convert.ToDecimal(dt1.Rows[0]["SPrice"].ToString()).ToString("0.0");

                    dr1["Discount"] = "1";

                    dr1["PriceZ"] = Convert.ToDecimal(dt1.Rows[0]["SPrice"].ToString()).ToString("0.0");
                    dr1["Counts"] = "1";

                    dr1["Price"] = Convert.ToDecimal(Convert.ToDecimal(dr1["PriceZ"]) * Convert.ToDecimal(dr1["Counts"])) ;
                    dr1["UnitName"] = dt1.Rows[0]["UnitName"].ToString();
                    dr1["ClassName"] = dt1.Rows[0]["ClassName"].ToString();
                    // The entry time comes from the server clock, not the local one.
                    dr1["InDate"] = gf.GetServerTime();
                    dr1["InUser"] = ParamInfo.USER_NAME;
                    dr1["UnitID"] = dt1.Rows[0]["UnitID"].ToString();
                    dr1["CPrice"] = dt1.Rows[0]["CPrice"].ToString();
                    dr1["MPrice"] = dt1.Rows[0]["MPrice"].ToString();
                    dr1["Rate"] = dt1.Rows[0]["Rate"].ToString();
                    dr1["PlaceID"] = dt1.Rows[0]["PlaceID"].ToString();
                    dr1["InFlag"] = "1";
                    dr1["BuyFlag"] = "1";
                    dr1["Memos"] = "";
                    dr1["TargetID"] = "";
                    dr1["OrderNo"] = "0";
                    dr1["IsStock"] = dt1.Rows[0]["IsStock"].ToString();
                    dr1["MenuType"] = dt1.Rows[0]["IsCompo"].ToString();
                    dr1["CountFlag"] = "1";
                    dr1["IsDiscount"] = dt1.Rows[0]["IsDiscount"].ToString();
                    dr1["IsChengzhong"] = "0";  //是否称重标识

                    // The row is added before the list item so both land at the same index.
                    dtConsum.Rows.Add(dr1);

                    ListViewItem itemX;

                    // Columns are name, raw SPrice, SPrice × Discount, count "1.0" and line total.
                    // For SPrice 12.34 they show "12.34", "12.3", "1.0" and "12.3".
                    itemX = new ListViewItem(new[] { dt1.Rows[0]["MenuName"].ToString(),
                                                      dt1.Rows[0]["SPrice"].ToString(),
                                                      Convert.ToDecimal(Convert.ToDecimal(dt1.Rows[0]["SPrice"].ToString()) * Convert.ToDecimal(dr1["Discount"])).ToString("0.0"),
                                                      "1.0",
                                                       Convert.ToDecimal(Convert.ToDecimal(dr1["PriceZ"]) * Convert.ToDecimal(dr1["Counts"])).ToString("0.0")
                                                                      });

                    gvConsum.Items.Add(itemX);
                    // The new last line is selected and focused so a following Delete removes it.
                    gvConsum.Items[gvConsum.Items.Count - 1].Selected = true;
                    gvConsum.SelectedItems[0].Focused = true;
                    CheckDisCountInfo();
                    // KEXIAN "0" turns the customer display off. Any other value is used as the
                    // COM port number, opened at 2400 baud with 8 data bits and one stop bit, and
                    // txtPriceY is shown as the total.
                    if (ParamInfo.KEXIAN != "0")
                    {
                        try
                        {
                            disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                            disliay.DispiayType = CustomerDispiayType.Total;
                            disliay.DisplayData(txtPriceY.Text);//调用该方法，向客户显示窗口传入商品名称，该方法与商品名称调用位置放在一起即可
                        }
                        catch (Exception err)
                        {
                            // A display failure is returned as text, after the line has already
                            // been added.
                            return err.Message;
                        }
                    }
                }
                catch (Exception err)
                {
                    // Any other failure goes to the caller.
                    throw err;
                }
            }

            return "";
        }

        #endregion
    }


}
