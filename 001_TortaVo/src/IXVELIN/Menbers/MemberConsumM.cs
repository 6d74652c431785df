/*
 * Queries member consumption by showing a server page in the embedded browser instead of filling a
 * grid. On load, on a search click or on a preset click, GetConsumMain builds a query URL from the
 * shop id, txtID and the two pickers, and points webBrowser1 at it. It opens a loading screen that
 * webBrowser1_DocumentCompleted closes once the page arrives. btnDate opens a hidden panel of
 * preset range labels: hovering highlights one, and clicking sets both pickers, reloads and hides
 * the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class MemberConsumM : BaseForm
    {
        public MemberConsumM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MemberConsumM_Load(object sender, EventArgs e)
        {
            try
            {
                // Formatting now with a fixed 00:00:00 time and parsing it back cuts it to
                // midnight, so 14:37 becomes 00:00 of the same day; the first load covers midnight
                // up to the current moment.
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                dtDate2.Value = DateTime.Now;
                //加载数据
                GetConsumMain();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 页面主表数据加载
        /// </summary>
        private void GetConsumMain()
        {
            // Opening the loading screen here relies on the browser's DocumentCompleted event to
            // close it again.
            LoadingHelper.ShowLoadingScreen();

            // Both dates are sent to the hour as yyyyMMddHH, so a picker value of 14:37 is sent as
            // hour 14 with the minutes dropped; an empty txtID sends mid with no value.
            webBrowser1.Url = new Uri(ParamInfo.HTTPS + ParamInfo.MSW_IP +"/Shops/Haocanyin_V2/MemberConsum/0?sid=" + ParamInfo.SHOP_ID + "&mid=" + txtID.Text + "&dt1=" + dtDate1.Value.ToString("yyyyMMddHH") + "&dt2=" + dtDate2.Value.ToString("yyyyMMddHH"));
        }

        /// <summary>
        /// 关闭提示框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            LoadingHelper.CloseForm();
        }

        //搜索按钮离开
        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind0;
        }

        //搜索按钮移上去
        private void btnFind_MouseMove(object sender, MouseEventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind12;
        }

        /// <summary>
        /// Focus moves straight on to txtID whenever the search button gains it.
        /// </summary>
        private void btnFind_Enter(object sender, System.EventArgs e)
        {
            txtID.Focus();
        }

        //日期范围显示按钮点击
        private void btnDate_Click(object sender, EventArgs e)
        {
            try
            {
                // BringToFront keeps the panel above panel3 and the browser, which it overlaps.
                pnlDate.Visible = true;
                pnlDate.BringToFront();
                pnlDate.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //鼠标移上去日期为选项
        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            // Every preset label is reset to white before the sender is shaded, so only the
            // hovered one stays Gainsboro.
            lbToDay.BackColor = Color.White;
            lbYesterday.BackColor = Color.White;
            lbQianDay.BackColor = Color.White;
            lbWeek1.BackColor = Color.White;
            lbMonth1.BackColor = Color.White;
            lbMonth2.BackColor = Color.White;
            lbMonth3.BackColor = Color.White;
            ((Label)sender).BackColor = Color.Gainsboro;
        }

        //日期为选项按下
        private void label_Click(object sender, EventArgs e)
        {
            Label lb = (Label)sender;

            // Branches match the designer Name strings, so a renamed label would fall through to
            // just hiding the panel.
            if (lb.Name == "lbToDay")
            {
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                // Range ends use 23:00 because values go to the server only to the hour, and 23:00
                // is the day's last hour.
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbYesterday")
            {
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbQianDay")
            {
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd 00:00:00"));
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbWeek1")
            {
                // Starts at midnight seven days before today and ends at 23:00 today.
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbMonth1")
            {
                // AddMonths keeps the day number but clamps it to the shorter month, so on the
                // 31st after a 30-day month it yields the 30th.
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd 00:00:00"));
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbMonth2")
            {
                // This month's range starts at midnight on the 1st.
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                dtDate2.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 23:00:00"));

                GetConsumMain();
            }
            else if (lb.Name == "lbMonth3")
            {
                dtDate1.Value = Convert.ToDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                // The 1st of this month at 23:00 minus one day gives the last day of last month at
                // 23:00. On 15 March this yields 1 Feb 00:00 to 28 or 29 Feb 23:00, so month
                // length and leap years need no handling.
                dtDate2.Value = Convert.ToDateTime(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01 23:00:00")).AddDays(-1));

                GetConsumMain();
            }

            // Runs after every click, whichever branch was taken.
            pnlDate.Visible = false;
        }

        //单击搜索按钮
        private void btnFind_Click(object sender, EventArgs e)
        {
            // Errors here are passed on to the caller rather than shown in a message box as in
            // load and btnDate.
            try
            {
                GetConsumMain();
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }
    }
}
