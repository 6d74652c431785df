/*
 * Handles the cashier's actions on the order being rung up: Alipay QR payment, marking a line as a
 * gift, weighing a line, holding and restoring orders, clearing the order, and the row context
 * menu. The current order is kept in two views, the dtConsum table and the gvConsum list, and the
 * code uses a selected list item's Index as the row index into dtConsum, so both must stay in the
 * same order. Held orders are whole tables in dsGuadan. jdIndex steps through them, and jdName
 * holds the name of the one last restored. Most edits end by calling CheckDisCountInfo and handing
 * keyboard focus back to txtID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Timers;
using System.Security.Cryptography;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using TortaVo.IXVELIN.Systems;
using System.Linq;
using System.Management;
using System.Net.Sockets;
 
 
 

using System.Collections.Specialized;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using TortaVo.GPSkin.Forms;
using ZXing;

namespace TortaVo.OBRILIO
{
    public partial class MainC : SkinForm
    {
        private delegate int DelegateFunction(string TeleNo, string time, string DevID);
        private delegate void DisonnectedDelegate();
        private delegate void HeartbeatDelegate();
        private delegate void PacketReceivedDelegate(string data);
        public delegate void SetStateEventHandler(TransmitState state);

        /// <summary>
        /// Shows the payment panel in one of two modes chosen by ParamInfo.JIEZHANG_QRCODE: "1"
        /// asks the server for a QR image for the order amount, and any other value shows a QR
        /// image stored in a local file.
        /// </summary>
        private void AliPay()
        {
            poupWinClose();

            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现新增的菜品信息！");
                return;
            }
            if(ParamInfo.JIEZHANG_QRCODE=="1")
            {
                // Server QR mode needs a LOGIN_GUBUM of 2 or more, while the local-file mode below
                // only rejects 0.
                if (ParamInfo.LOGIN_GUBUM < 2)
                {
                    bf.ShowMsg("免费版或专业版无法使用此功能！");
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Trim().Length);
                    return;
                }
                lbPayTitle.Text = "支付宝支付";
                WxImg.Visible = false;
                // Centres the panel on the form; for example, a 1024-pixel-wide form and a
                // 574-pixel panel give x = (1024 - 574) / 2 = 225.
                pnlWX.Location = new Point((this.Width - pnlWX.Width) / 2, (this.Height - pnlWX.Height) / 2);
                pnlWX.Visible = true;
                txtTM.Text = "";
                // WXYS takes txtPrice and the locked WXZF takes txtPriceY, so the amount sent to
                // the server is txtPriceY's text and cannot be edited here.
                WXYS.Text = txtPrice.Text;
                WXZF.Text = txtPriceY.Text;
                WXZF.Enabled = false;
                try
                {
                    // An empty or non-numeric amount aborts with a message and returns focus to
                    // txtID, leaving the panel open with the image hidden.
                    if (WXZF.Text == "")
                    {

                        bf.ShowMsg("请正确输入实收金额！");
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Trim().Length);
                        return;
                    }
                    decimal price = 0;
                    if (!decimal.TryParse(WXZF.Text, out price))
                    {

                        bf.ShowMsg("请正确输入实收金额！");
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Trim().Length);
                        return;
                    }
                    
                    WxImg.Visible = true;

                    // An empty ALI_PAY setting means no server request is made; the NoPay image
                    // and a service-number message are shown instead.
                    if (ParamInfo.ALI_PAY != "")
                    {

                        WXMSG.Visible = false;

                        NameValueCollection datas = new NameValueCollection();
                        // Fields are joined with '≌': the literal 2, VPN_ID, a 14-digit timestamp
                        // with a random 1–9999 suffix appended without a separator (15 to 18
                        // digits in all), and the amount text.
                        datas.Add("var_data", "2≌" + ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString() + "≌" + WXZF.Text);

                        try
                        {

                            // The response string is passed to PictureBox.Load, which treats it as
                            // a file path or URL; any failure of the request or the load goes to
                            // the catch and shows the NoPay image.
                            string result = bf.LoadingYun(datas, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/PreCreate/AliPayQrCode/0");

                            WxImg.Load(result);
                        }
                        catch (Exception ex)
                        {
                            WxImg.Image= Properties.Resources.NoPay;
                            WXMSG.Text = "因服务器连接失败，无法支付宝支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                        }
                    }
                    else
                    {
                        WxImg.Image = Properties.Resources.NoPay;
                        WXMSG.Text = "您的商户不支持支付宝支付业务\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;

                    }

                    // The print button is shown even when the NoPay image has replaced the QR
                    // code, and focus moves to the txtTM box cleared above.
                    btnQRPrint.Visible = true;
                    txtTM.Focus();

                }
                catch (Exception ex)
                {
                    WxImg.Image = Properties.Resources.NoPay;
                    WXMSG.Text = "因服务器连接失败，无法支付宝支付\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
            }
            else
            {
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    bf.ShowMsg("免费版无法使用此功能！");
                    txtID.Focus();
                    txtID.Select(0, txtID.Text.Trim().Length);
                    return;
                }
                else
                {
                    // The path is relative, so the file is looked up in the process's current
                    // working directory.
                    if (!File.Exists("ZHIFUBAO_ZHIFU_QRCODE.jpg"))
                    {
                        bf.ShowMsg("请设定支付宝支付二维码！");
                        txtID.Focus();
                        txtID.Select(0, txtID.Text.Trim().Length);
                        return;
                    }
                    lbPayTitle.Text = "支付宝支付";
                    WxImg.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg");
                    WxImg.Visible = true;
                    btnQRPrint.Visible = true;
                    // Resizes the panel to 574 by 310 and places it with fixed offsets rather than
                    // by its size; for example, a 1024 by 768 form puts it at (312, 234).
                    pnlWX.Size = new Size(574, 310);
                    pnlWX.Location = new Point(this.Width / 2 - 200, this.Height / 2 - 150);
                    pnlWX.Visible = true;
                    txtTM.Text = "";

                    Screen[] sc = Screen.AllScreens;

                    // With a second screen attached, the same QR image is also shown on the open
                    // form named "AD", if there is one; OpenForms returns null when no form has
                    // that name.
                    if (sc.Length > 1)
                    {
                        AD adFrom = (AD)Application.OpenForms["AD"];

                        if (adFrom != null)
                        {

                            adFrom.imgQR.Load("ZHIFUBAO_ZHIFU_QRCODE.jpg");
                            adFrom.imgQR.Visible = true;
                        }
                    }
                    // Unlike server mode, both amounts start from txtPriceY, and WXZF stays
                    // editable with its text selected, so typing replaces the suggested amount.
                    WXYS.Text = txtPriceY.Text;
                    WXZF.Text = WXYS.Text;
                    WXZF.Enabled = true;
                    WXZF.Focus();
                    WXZF.Select(0, WXZF.Text.Length);

                }

            }
        }

 
        /// <summary>
        /// Marks the selected line with BuyFlag "3" and BuyFlagName "赠", zeroes its Price and
        /// CountFlag, and tags its displayed name; a line already carrying that BuyFlagName is left
        /// untouched, so the tag is never appended twice.
        /// </summary>
        private void ZengSong()
        {
            if (gvConsum.SelectedItems.Count == 0)
            {
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }
            if (dtConsum.Rows[gvConsum.SelectedItems[0].Index]["BuyFlagName"].ToString() == "赠")
            {
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }
            dtConsum.Rows[gvConsum.SelectedItems[0].Index]["BuyFlag"] = "3";
            dtConsum.Rows[gvConsum.SelectedItems[0].Index]["BuyFlagName"] = "赠";
            dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Price"] = "0";
            dtConsum.Rows[gvConsum.SelectedItems[0].Index]["CountFlag"] = "0";
            gvConsum.SelectedItems[0].SubItems[0].Text = gvConsum.SelectedItems[0].SubItems[0].Text + "(赠)";

            CheckDisCountInfo();
            txtID.Focus();
            // Calling Select with a start equal to the text length puts the caret after the last
            // character instead of selecting the text, as the early-return paths do.
            txtID.Select(txtID.Text.Length, txtID.Text.Length);
        }

        /// <summary>
        /// Sets the selected line's quantity from a weight; nothing happens without a selection,
        /// and a CHENG_PORT of "0" stops with a message before the dialog opens.
        /// </summary>
        private void ChengZhong()
        {
            if (gvConsum.SelectedItems.Count == 0)
            {
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }

            if (ParamInfo.CHENG_PORT=="0")
            {
                bf.ShowMsg("未发现电子秤，请到正确设定电子秤的端口号");
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }
            // The loading screen opens before the modal ChengZhong dialog and is closed after it,
            // in both the OK and the failure branch.
            LoadingHelper.ShowLoadingScreen();

            ChengZhong cz = new ChengZhong();

           if( cz.ShowDialog()== DialogResult.OK)
            {
                // On OK the weight is read from ParamInfo.ZHONG_LIANG, and Price becomes PriceZ
                // times the weight rounded to one decimal; for example, 12 × 0.755 = 9.06 gives
                // "9.1". That string is also copied into ChengzhongPrice.
                dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Counts"] = ParamInfo.ZHONG_LIANG;
                dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Price"] = Convert.ToDecimal( Convert.ToDecimal(dtConsum.Rows[gvConsum.SelectedItems[0].Index]["PriceZ"]) * Convert.ToDecimal(ParamInfo.ZHONG_LIANG)).ToString("0.0");
                dtConsum.Rows[gvConsum.SelectedItems[0].Index]["ChengzhongPrice"] = dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Price"];

                // SubItems[3] and SubItems[4] are the Counts and Price columns, in the order
                // Jiedan builds the list items.
                gvConsum.SelectedItems[0].SubItems[3].Text = ParamInfo.ZHONG_LIANG;
                gvConsum.SelectedItems[0].SubItems[4].Text = dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Price"].ToString();

                CheckDisCountInfo();
            }
            else
            {
                bf.ShowMsg("电子秤重量获取失败！");

            }
            LoadingHelper.CloseForm();
            txtID.Focus();
            txtID.Select(txtID.Text.Length, txtID.Text.Length);
        }

        private void panel3_MouseClick(object sender, MouseEventArgs e)
        {
            txtID.Focus();
            // Selecting a prefix as long as the trimmed text highlights the code, so the next
            // keystroke overwrites it.
            txtID.Select(0, txtID.Text.Trim().Length);
        }

        private void txtID_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void btnGD_Click(object sender, EventArgs e)
        {
            GuaDan();
        }
        /// <summary>
        /// Holds the current order by adding the dtConsum table itself to dsGuadan, then calls
        /// CreateConsumTable and clears the list.
        /// </summary>
        private void GuaDan()
        {
            if (dtConsum.Rows.Count == 0)
            {
                bf.ShowMsg("未发现可挂单的订单信息！");
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }
 
            // If the current order was restored by Jiedan, its table is still in dsGuadan under
            // jdName, so holding it again returns silently, with no message.
            if (jdName != "")
            {
                if (dsGuadan.Tables[jdName] != null)
                {
                    return;
                }
            }
            dsGuadan.Tables.Add(dtConsum);
            // The newly added table is renamed to a timestamp plus a random 1–9999 suffix; this
            // name is what jdName later stores and what btnXD_Click removes by.
            dsGuadan.Tables[dsGuadan.Tables.Count - 1].TableName = DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1, 10000).ToString();
            CreateConsumTable();
            gvConsum.Items.Clear();
            // The button shows the held count; for example, three held orders give "挂单(F11)-3".
            btnGD.Text = "挂单(F11)-" + dsGuadan.Tables.Count.ToString();
            txtID.Focus();
            txtID.Select(0, txtID.Text.Trim().Length);

        }

        private void btnJD_Click(object sender, EventArgs e)
        {
            Jiedan();

        }
        /// <summary>
        /// Restores held orders in rotation: each call loads the table at jdIndex and then advances
        /// it, wrapping to 0 once it passes the last table. For example, with three held orders and
        /// jdIndex at 2, a call shows table 2 and the next call shows table 0.
        /// </summary>
        private void Jiedan()
        {
            if (dsGuadan.Tables.Count == 0)
            {
                bf.ShowMsg("未发现可解单的订单信息！");
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                return;
            }

            if (jdIndex >= dsGuadan.Tables.Count)
            {
                jdIndex = 0;
            }
            CreateConsumTable();
            gvConsum.Items.Clear();
            jdName = dsGuadan.Tables[jdIndex].TableName;
            // A copy is loaded, so the held table stays in dsGuadan until btnXD_Click removes it;
            // AcceptChanges marks the copied rows as unchanged.
            dtConsum = dsGuadan.Tables[jdIndex].Copy();
            dtConsum.AcceptChanges();

            jdIndex++;
            ListViewItem lvi;
            for (int i = 0; i < dtConsum.Rows.Count; i++)
            {
                // The column order MenuName, SPrice, PriceZ, Counts, Price fixes the SubItems
                // indexes 2 to 4 used by the quantity and weighing code.
                lvi = new ListViewItem(new string[] { dtConsum.Rows[i]["MenuName"].ToString(), dtConsum.Rows[i]["SPrice"].ToString(), dtConsum.Rows[i]["PriceZ"].ToString(), dtConsum.Rows[i]["Counts"].ToString(), dtConsum.Rows[i]["Price"].ToString() });

                gvConsum.Items.Add(lvi);
            }
            gvConsum.Items[gvConsum.Items.Count - 1].Selected = true;
            gvConsum.SelectedItems[0].Focused = true;

            CheckDisCountInfo();

            if (ParamInfo.KEXIAN != "0")
            {
                try
                {
                    // Opens the customer display on port "COM" plus KEXIAN at 2400 baud with 8
                    // data bits and shows the total; any exception is swallowed, so a missing
                    // display does not stop the restore.
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);

                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPriceY.Text);
                }
                catch (Exception)
                {

                }
            }

            // The button label drops the count suffix when no held order remains.
            if (dsGuadan.Tables.Count == 0)
            {
                btnGD.Text = "挂单(F11)";
            }
            else
            {
                btnGD.Text = "挂单(F11)-" + dsGuadan.Tables.Count.ToString();
            }
            txtID.Focus();
            txtID.Select(0, txtID.Text.Trim().Length);

        }

        /// <summary>
        /// Clears the current order; when jdName names a table still in dsGuadan, that held table
        /// is removed too, so Jiedan no longer offers it. The table indexer returns null when the
        /// name is absent.
        /// </summary>
        private void btnXD_Click(object sender, EventArgs e)
        {
            CreateConsumTable();
            gvConsum.Items.Clear();
 
            if (jdName != "")
            {
                if (dsGuadan.Tables[jdName] != null)
                {
                    dsGuadan.Tables.Remove(jdName);
                    dsGuadan.AcceptChanges();
                }
            }
            txtID.Focus();
            txtID.Select(0, txtID.Text.Trim().Length);
        }


        /// <summary>
        /// Cancels the row menu when no line is selected.
        /// </summary>
        private void cMenu_Opening(object sender, CancelEventArgs e)
        {

            if (gvConsum.SelectedItems.Count == 0)
            {
                txtID.Focus();
                txtID.Select(0, txtID.Text.Trim().Length);
                e.Cancel = true;
                return;
            }
        }

        private void cMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "tsDel")
            {
                if (gvConsum.Items.Count > 0)
                {
                    if (gvConsum.SelectedItems.Count > 0)
                    {
                        int index = gvConsum.SelectedItems[0].Index;

                        // The totals are adjusted before the row is removed; for example,
                        // txtPriceY 58.0 minus a Price of 12.5 gives 45.5, and txtPrice 60.0 minus
                        // SPrice 6 × Counts 2 gives 48.0.
                        txtPriceY.Text = (Convert.ToDecimal(txtPriceY.Text) - Convert.ToDecimal(dtConsum.Rows[index]["Price"])).ToString("0.0");
                        txtPrice.Text = (Convert.ToDecimal(txtPrice.Text) - Convert.ToDecimal(Convert.ToDecimal(dtConsum.Rows[index]["SPrice"]) * Convert.ToDecimal(dtConsum.Rows[index]["Counts"]))).ToString("0.0");

                        // The row and the list item are removed at the same index, which keeps the
                        // two views aligned.
                        dtConsum.Rows[index].Delete();

                        gvConsum.Items[index].Remove();

                        // Selection moves to the item that slid into the removed position, or to
                        // the previous item when the last one was removed.
                        if (gvConsum.Items.Count > index)
                        {
                            gvConsum.Items[index].Selected = true;
                        }
                        else
                        {
                            if (index > 0)
                            {
                                gvConsum.Items[index-1].Selected = true;
                            }
                            else if (gvConsum.Items.Count > 0)
                            {
                                gvConsum.Items[index].Selected = true;
                            }
                        }
 

                        CheckDisCountInfo();
                    }
                }
            }
            else if (e.ClickedItem.Name == "tsNum")
            {
                if (dtConsum.Rows.Count == 0)
                {
                    bf.ShowMsg("请选择商品商品信息！");
                    return;
                }
                if (gvConsum.SelectedItems.Count == 0)
                {
                    bf.ShowMsg("请选择商品商品信息！");
                    return;
                }
                ChangeNum frm = new ChangeNum();
                if (frm.ShowDialog() == DialogResult.OK)
                {

                    // The new quantity comes from ParamInfo.CHAN_NUM. The list shows it to one
                    // decimal and recomputes the line total from the PriceZ column text; for
                    // example, "8.0" × 3 gives "24.0".
                    dtConsum.Rows[gvConsum.SelectedItems[0].Index]["Counts"] = ParamInfo.CHAN_NUM;
                    gvConsum.SelectedItems[0].SubItems[3].Text = Convert.ToDecimal(ParamInfo.CHAN_NUM).ToString("0.0");
                    gvConsum.SelectedItems[0].SubItems[4].Text = Convert.ToDecimal(Convert.ToDecimal(gvConsum.SelectedItems[0].SubItems[2].Text) * Convert.ToDecimal(ParamInfo.CHAN_NUM)).ToString("0.0");

                    CheckDisCountInfo();
                }
            }
            else if (e.ClickedItem.Name == "tsZeng")
            {
                ZengSong();
            }
            else if (e.ClickedItem.Name == "tsCheng")
            {
                ChengZhong();
            }
        }


        private void chkKaquan_CheckedChanged(object sender, EventArgs e)
        {
            // txtKaquan is editable only while chkKaquan is checked.
            txtKaquan.Enabled = chkKaquan.Checked;
            txtKaquan.Focus();
        }
         
    }
}
