/*
 * Drives the checkout form's on-screen numeric keypad and its popup panels. A mouse-down handler
 * on a text box makes that box the shared `txt` target, highlights it, selects its contents and
 * moves pnlNumKey next to it. The keypad buttons then append to, backspace or clear whichever box
 * `txt` holds. poupWinClose hides the five popup panels. The closing handlers stop `listener`; on
 * close, the change amount can be sent to the customer display, and a second screen's AD form is
 * reset.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using System.Data;
using System.Drawing;
using TortaVo.Common.Function;
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutST : TortaVo.Common.Controls.BaseForm
    {
        private void textBox_MouseDown(object sender, MouseEventArgs e)
        {
            // The previous target is set back to white before switching, so only one box looks
            // active at a time.
            txt.BackColor = Color.White;
            txt = (TextBox)sender;
            txt.BackColor = Color.LightYellow;
            // Selecting the whole text lets the next keypad press replace the old value, because
            // btn_Click clears the selection before appending.
            txt.Select(0, txt.Text.Length);
            pnlNumKey.BringToFront();

            // The discount, price and card-fee boxes get fixed offsets from their parent panel.
            if (txt.Name == "txtDisCount")
            {
                pnlNumKey.Top = txt.Parent.Top + 130;
                pnlNumKey.Left = txt.Parent.Left;
            }
            else if (txt.Name == "txtPriceF")
            {
                pnlNumKey.Top = txt.Parent.Top - 200;
                pnlNumKey.Left = txt.Parent.Left;
            }
            else if (txt.Name == "txtZFCC")
            {
                pnlNumKey.Top = txt.Parent.Top - 130;
                pnlNumKey.Left = txt.Parent.Left - 20;
            }
            else
            {
                // Other boxes add their position inside the parent to the parent's position, e.g.
                // parent Top 100 and box Top 20 put the keypad at Top 160.
                pnlNumKey.Top = txt.Parent.Top + txt.Top + 40;
                pnlNumKey.Left = txt.Parent.Left + txt.Left;
            }
            pnlNumKey.Visible = true;

        }
        //数字键盘
        private void btn_Click(object sender, EventArgs e)
        {
            // Digits need a target box; without one the user is prompted and nothing is typed.
            if (txt == null)
            {
                MessageBox.Show("请选择要输入信息的文本框！");
                return;
            }
            if (txt.SelectedText != "")
            {
                // Only a selection is removed; the new character is then added at the end of the
                // text, not at the caret.
                txt.SelectedText = "";
            }
            // The button's caption is the character typed, so every key that uses this handler
            // enters its own label.
            txt.Text = txt.Text + ((Button)sender).Text;
        }

        /// <summary>
        /// 退格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button28_Click(object sender, EventArgs e)
        {

            // Text made only of spaces counts as empty and is left alone; otherwise one trailing
            // character is dropped, e.g. "12.5" becomes "12.".
            if (txt.Text.Trim() == "")
            {
                return;
            }
            txt.Text = txt.Text.Substring(0, txt.Text.Length - 1);
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button25_Click(object sender, EventArgs e)
        {
            txt.Text = "";
        }
        //隐藏键盘
        private void button42_Click(object sender, EventArgs e)
        {
            pnlNumKey.Visible = false;
        }

        private void CheckOutST_FormClosed(object sender, FormClosedEventArgs e)
        {
            listener.Stop();
            // Any KEXIAN value other than "0" sends txtPriceL's text to the customer display in
            // Change mode.
            if (ParamInfo.KEXIAN != "0")
            {
                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData(txtPriceL.Text);
            }

            Screen[] sc;
            sc = Screen.AllScreens;//获取所有屏幕
            // With more than one screen, an open form named "AD" is cleared to an empty table with
            // nm, num and price columns, blank labels, money "0.0" and a hidden QR image.
            if (sc.Length > 1)
            {

                TortaVo.IXVELIN.Systems.AD ciApp = (TortaVo.IXVELIN.Systems.AD)Application.OpenForms["AD"];
                if (ciApp != null)
                {
                    DataTable dt = new DataTable();
                    DataColumn dc = new DataColumn("nm");
                    dt.Columns.Add(dc);
                    dc = new DataColumn("num");
                    dt.Columns.Add(dc);
                    dc = new DataColumn("price");
                    dt.Columns.Add(dc);
                    ciApp.setList(dt);
                    ciApp.lbID.Text = "";
                    ciApp.lbTable.Text = "";
                    ciApp.lbMoney.Text = "0.0";
                    ciApp.imgQR.Visible = false;

                }
            }
        }

        #region 折扣结账

        #region 事件
        //选择折扣账单
        private void cmbDisCount_Click(object sender, EventArgs e)
        {

            poupWinClose();
            // Centres the item panel on the form, e.g. form width 1024 and panel width 400 give
            // Left 312.
            pnlItems.Location = new Point((this.Width - pnlItems.Width) / 2, (this.Height - pnlItems.Height) / 2);
            pnlItems.Visible = true;

        }

        private void poupWinClose()
        {
            pnlWX.Visible = false;
            pnlCC.Visible = false;
            pnlDJ.Visible = false;
            pnlNumKey.Visible = false;
            pnlItems.Visible = false;
        }

        #endregion
        #region 公共方法
        /// <summary>
        /// 折扣方式结账 (关闭)
        /// </summary>
        private void btnOKFH_Click(object sender, EventArgs e)
        {
            poupWinClose();
        }



        /// <summary>
        /// 选择折扣单时 取消结账
        /// </summary>
        private void btnItemCancel_Click(object sender, EventArgs e)
        {
            poupWinClose();
        }
        #endregion
        #endregion

        #region 外卖弹出层

        /// <summary>
        /// 弹出情况onMouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtZFGZ_MouseDown(object sender, MouseEventArgs e)
        {
            txt.BackColor = Color.White;
            txt = (TextBox)sender;
            txt.BackColor = Color.LightYellow;
            txt.Select(0, txt.Text.Length);
            pnlNumKey.BringToFront();

            // Puts the keypad 130 pixels above pnlGZ so it does not cover the fields of that
            // panel.
            pnlNumKey.Location = new Point(pnlGZ.Location.X, pnlGZ.Location.Y - 130);

            pnlNumKey.Visible = true;

        }

        /// <summary>
        /// 外卖定金
        /// </summary>
        private void txtDJ_MouseDown(object sender, MouseEventArgs e)
        {
            txt.BackColor = Color.White;
            txt = (TextBox)sender;
            txt.BackColor = Color.LightYellow;
            txt.Select(0, txt.Text.Length);
            pnlNumKey.BringToFront();

            // Places the keypad 45 pixels below the top of pnlDJ for the deposit box.
            pnlNumKey.Location = new Point(pnlDJ.Location.X, pnlDJ.Location.Y + 45);

            pnlNumKey.Visible = true; ;
        }

        /// <summary>
        /// 卡券编号
        /// </summary>
        private void txtKaquan_MouseDown(object sender, MouseEventArgs e)
        {
            txt.BackColor = Color.White;
            txt = (TextBox)sender;
            txt.BackColor = Color.LightYellow;
            txt.Select(0, txt.Text.Length);
            pnlNumKey.BringToFront();

            // Uses the same panel as the deposit box, but 30 pixels down, for the card number.
            pnlNumKey.Location = new Point(pnlDJ.Location.X, pnlDJ.Location.Y + 30);
            pnlNumKey.Visible = true;
        }

        private void btnPayFH_Click(object sender, EventArgs e)
        {
            // Closing the payment panel also hides the QR print button and, on a second screen,
            // the QR image shown to the customer.
            pnlWX.Visible = false;
            pnlNumKey.Visible = false;
            btnQRPrint.Visible = false;
            Screen[] sc;
            sc = Screen.AllScreens;//获取所有屏幕
            if (sc.Length > 1)
            {

                TortaVo.IXVELIN.Systems.AD ciApp = (TortaVo.IXVELIN.Systems.AD)Application.OpenForms["AD"];
                if (ciApp != null)
                {
                    ciApp.imgQR.Visible = false;
                }
            }
        }
        #endregion

        private void CheckOutST_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The listener is stopped as soon as closing starts, before FormClosed runs.
            listener.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
