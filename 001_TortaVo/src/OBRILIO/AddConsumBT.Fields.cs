using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class AddConsumBT : BaseForm
    {
        #region 控件
        private System.ComponentModel.IContainer components = null;
        private TextBox txtID;
        private DataGridView gvList;
        private DataGridView gvMain;
        private DataGridView gvConsum;
        private Label txtTable;
        private NumTextBox txtMan;
        private Label txtPrice;
        private Label txtPriceY;
        private NumTextBox txtPriceF;
        private Label txtPriceL;
        private Label cmbDisCount;
        private Panel pnlItems;
        private Panel pnlNum;
        private Panel pnlKeybord;
        private Panel pnlNumKey;
        private CheckBox chkCoupon;
        private Panel pnlWX;
        private PictureBox WxImg;
        private Label WXMSG;
        private NumTextBox WXZF;
        private Panel pnlCC;
        private TextBox txtCardCC;
        private TextBox txtPWCC;
        private Label txtNameCC;
        private Label txtTypeCC;
        private Label txtMoneyCC;
        private Label txtPointCC;
        private TextBox txtFXCC;
        private Label txtYSCC;
        private TextBox txtSSCC;
        private CheckBox rdoCC;
        private CheckBox rdoJF;
        private Label lbMsgCC;
        private Panel pnlDJ;
        private Label txtYSDJ;
        private NumTextBox txtDJ;
        private Label lbXJ;
        private Label xjDJ;
        private TextBox txtMemoDJ;
        private Label lbType;
        private FlowLayoutPanel txtType;
        private Label lbKaquan;
        private NumTextBox txtKaquan;
        private ImageButton btnOKDJ;
        #endregion

        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 餐台
        private String id_ = "";
        // 监听扫描仪
        private ScanerHook listener = new ScanerHook();
        // 客显
        private CustomerDisplay disliay;
        // 当前输入框（触摸键盘）
        private TextBox txt;
        // 点单
        private DataTable dtConsum;
        private int SHOW_FLAG = 0;
        /// <summary>
        /// Total discount taken off the payable amount by the last CheckDosCoutInfo run.
        /// </summary>
        private decimal salePrice = 0;
        /// <summary>
        /// Payable amount before rounding minus after rounding; negative when rounding went up.
        /// </summary>
        private decimal sswrY = 0;
        //会员信息
        private String[] arrMember = new string[0] { };
        //电子卡券
        private String dzkq = "";
        // 其它支付方式
        private string payTxt = "";
        /// <summary>
        /// Empty means no payment method was chosen; the other-payment checkout (mode 5) refuses to
        /// proceed while it is empty.
        /// </summary>
        private string payId = "";
        // ---------------------------------

        /// <summary>
        /// 本餐台未清台的账单，并清空点单
        /// </summary>
        private void GetConsumMain()
        {
            try
            {
                // Only this table's unsettled bills, newest first, so row 0 is the latest open
                // bill.
                strCom = "SELECT CASE IsSettle WHEN 0 THEN '进行收银' ELSE '已结账' END IsSettle ,InputID,StrTime,'删除' DelMenu,GuestCount,ConsumPrice,ReceivedCash FROM TBCheckIn  WHERE TableID=@ID AND IsSettle<>1 ORDER BY InputID DESC";
                DataTable dt = SqlHelper.ExecuteTables(strCom, new GPParameter("@ID", id_));
                gvMain.DataSource = dt;

                if (dt.Rows.Count > 0)
                {
                    // The guest count is prefilled from the latest open bill only.
                    txtMan.Text = dt.Rows[0]["GuestCount"].ToString();
                }

                // CreateConsumTable swaps in a new dtConsum, so the grid must be rebound
                // afterwards or it keeps showing the old order.
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;

                SHOW_FLAG = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 按编号或查询码查找菜品
        /// </summary>
        private void GetMenuList(string menuId)
        {
            try
            {
                gvList.DataSource = GetMenuTable(menuId);
                if (gvList.Rows.Count > 0)
                {
                    gvList.Rows[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 产生消费信息表
        /// </summary>
        private void CreateConsumTable()
        {
            txtPrice.Text = "0.0";
            txtPriceY.Text = "0.0";
            txtPriceF.Text = "0.0";
            txtPriceL.Text = "0.0";
            txtID.Text = "";
            dtConsum = NewConsumTable();
            txtID.Focus();
        }

        /// <summary>
        /// Inserts the form's current order table.
        /// </summary>
        private int InsertNewMenu(GPTransaction dbTrans, string inputID, int orderNum, DateTime inTime)
        {
            return InsertNewMenu(dbTrans, dtConsum, inputID, orderNum, inTime);
        }

        /// <summary>
        /// 微信、支付宝的付款结果：失败显示提示，成功按支付方式下单结账
        /// </summary>
        public void WexinPayOK(string data)
        {
            // Any text containing the error marker counts as failure. The first character picks
            // the channel: "1" WeChat, "2" Alipay, and on failure anything else is reported as
            // Alipay. On success they check out as mode 3 and 4; any other first character does
            // nothing. data must be non-null and non-empty, or IndexOf or Substring throws.
            if (data.IndexOf("错误：") > -1) //微信支付提示
            {
                WxImg.Image = Properties.Resources.NoPay;
                if (data.Substring(0, 1) == "1")
                {
                    WXMSG.Text = "微信支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
                else
                {
                    WXMSG.Text = "支付宝支付失败\n\r详情请咨询电话：" + ParamInfo.SEVICE_TEL;
                }
            }
            else
            {
                if (data.Substring(0, 1) == "1") { CheckoutInfo(3, data); } else if (data.Substring(0, 1) == "2") { CheckoutInfo(4, data); }
            }
        }
    }
}
