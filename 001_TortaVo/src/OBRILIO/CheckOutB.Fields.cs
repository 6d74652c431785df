using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutB : BaseForm
    {
        #region 控件
        private System.ComponentModel.IContainer components = null;
        Label txtInputID;
        Label txtTable;
        Label txtGuestCount;
        Label txtName;
        Label txtPoint;
        TextBox txtDisCount;
        private Button btnFind;
        ComboBox cmbDisCount;
        DataGridView gvConsum;
        DataGridViewTextBoxColumn InputID;
        Label txtPrice;
        Label txtMin;
        Label txtService;
        Label txtSale;
        Label txtPriceY;
        NumTextBox txtPriceF;
        Label txtPriceL;
        private Label txtDeposit;
        CheckBox chkCard;
        Label txtCard;
        private Label txtCoupon;
        Label txtBank;
        Label txtGua;
        Label txtSy;
        TextBox txtMemo;
        private NumTextBox txtJEDJ;
        private Panel pnlCC;
        private TextBox txtCardCC;
        private RadioButton rdoCC;
        private RadioButton rdoJF;
        #endregion

        // ---------------------------------
        // 定义变量
        // ---------------------------------
        // 餐台
        private String id_ = "";
        // 账单与消费明细（tbCheckIn、TBConsumList）
        private DataSet ds = new DataSet();
        // 监听扫描仪
        private ScanerHook listener = new ScanerHook();
        // 客显
        private CustomerDisplay disliay;
        // 应收、找零的四舍五入差额
        private decimal sswrY = 0;
        /// <summary>
        /// Both rounding differences are stored as the amount before rounding minus the amount
        /// after rounding. A positive value is the part dropped, and a negative value is the part
        /// added.
        /// </summary>
        private decimal sswrL = 0;
        // ---------------------------------
    }
}
