/*
 * Declares the controls of a checkout form that derives from BaseForm, and overrides Dispose to
 * free its component container. The form has group boxes for bill details, discount entry, price
 * totals and payment-method check boxes, plus a DataGridView and a memo box. Several Panel fields
 * each sit beside a NumTextBox, an ImageButton and message labels, one such group per panel. The
 * form also holds a Windows Forms timer, a CustomerDisplay and a TimeSpan. This part has no event
 * handlers or layout code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TortaVo.Common;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutA : BaseForm
    {
        /// <summary>
        /// C# fields with no access modifier are private, so these fields have the same access as
        /// the ones marked private below.
        /// </summary>
        GroupBox groupBox1;
        Label txtInputID;
        Label lbInputID;
        Label txtPrice;
        Label lbPrice;
        Label txtTable;
        Label lbTable;
        GroupBox gbDisCount;
        Label txtPoint;
        Label lbPoint;
        Label txtName;
        Label lbName;
        TextBox txtDisCount;
        Label lbCard;
        ComboBox cmbDisCount;
        Label lbDisCount;
        GroupBox groupBox3;
        Label lbPriceF;
        Label txtPriceY;
        Label lbPriceY;
        Label txtSale;
        Label lbSale;
        Label txtService;
        Label lbService;
        Label txtMin;
        Label lbMin;
        Label txtPriceL;
        Label lbPriceL;
        /// <summary>
        /// This amount field is a NumTextBox, so it can be edited, while the other totals in this
        /// group are Labels that code can only write to.
        /// </summary>
        NumTextBox txtPriceF;
        GroupBox groupBox4;
        CheckBox chkCard;
        Label txtCard;
        Label label25;
        CheckBox chkSY;
        CheckBox chkBank;
        CheckBox chkCoupon;
        CheckBox chkGua;
        /// <summary>
        /// This grid is the only DataGridView declared here, and the only control here that can
        /// show many rows at once.
        /// </summary>
        DataGridView gvConsum;
        TextBox txtMemo;
        ImageButton btnOK;
        Label lbMemo;
        Label label37;
        Label txtSy;
        Label label31;
        Label txtGua;
        Label label29;
        Label txtBank;
        Label label27;
        private Label txtCoupon;

        private Button btnFind;
        private Button btnPrint;
        private Label txtDeposit;
        private Label lbDeposit;
        private Button btnPrice;
        private Panel pnlCC;
        private Button btnCC;
        private Label lbCardNum;
        private TextBox txtPWCC;
        private Label lbPW;
        private TextBox txtCardCC;
        private Label lbNameCC;
        private Label txtTypeCC;
        private Label lbTypeCC;
        private Label txtNameCC;
        private Label lbZFCC;
        private Label label3;
        private Label txtYSCC;
        private Label lbYSCC;
        private Label lbMsgCC;
        private ImageButton btnOKCC;
        private NumTextBox txtZFCC;
        private Panel pnlDJJ;
        private ImageButton btnOKDJJ;
        private Label lbMsgDJJ;
        private NumTextBox txtZFDJJ;
        private Label lbZFDJJ;
        private Label txtYSDJJ;
        private Label lbYSDJJ;
        private Panel pnlYH;
        private TextBox txtNunYH;
        private Label lbNumYH;
        private ImageButton btnOKYH;
        private Label lbMsgYH;
        private NumTextBox txtZFYH;
        private Label lbZFYH;
        private Label txtYSYH;
        private Label lbYSYH;
        private Panel pnlGZ;
        private ImageButton btnOKGZ;
        private Label lbMsgGZ;
        private NumTextBox txtZFGZ;
        private Label lbZFGZ;
        private Label label4;
        private Label txtYSGZ;
        private Label lbYSGZ;
        private Label txtMoneyGZ;
        private Label lbMoneyGZ;
        private Label txtMaxGZ;
        private Label lbMaxGZ;
        private Label txtTelGZ;
        private Label lbTelGZ;
        private Label txtNameGZ;
        private Label lbNameGZ;
        private Label lbCompanyGZ;
        private TextBox txtCompanyGZ;
        private ListBox listGZ;
        private ImageButton btnMian;

        #region ---控件---
        #region 数据
        /// <summary>
        /// Each column is kept in its own field, so code can reach a column directly instead of
        /// looking it up by name or index.
        /// </summary>
        DataGridViewTextBoxColumn TableID;
        DataGridViewTextBoxColumn MenuName;
        DataGridViewTextBoxColumn SPrice;
        DataGridViewTextBoxColumn ZPrice;
        DataGridViewTextBoxColumn Counts;
        DataGridViewTextBoxColumn UnitName;
        DataGridViewTextBoxColumn Price;
        DataGridViewTextBoxColumn BuyFlagName;
        DataGridViewTextBoxColumn InUser;
        DataGridViewTextBoxColumn InTime;
        DataGridViewTextBoxColumn MenuID;
        DataGridViewTextBoxColumn ClassID;
        DataGridViewTextBoxColumn IsDiscount;
        DataGridViewTextBoxColumn BuyFlag;
        DataGridViewTextBoxColumn CountFlag;
        DataGridViewTextBoxColumn CPrice;
        DataGridViewTextBoxColumn MPrice;
        DataGridViewTextBoxColumn InputID;
        DataGridViewTextBoxColumn OrderNo;
        #endregion

        Panel pnlSY;
        private ImageButton btnOKSY;
        private NumTextBox txtPriceSY;
        private Label lbPriceSY;
        Panel pnlDJ;
        private ImageButton btnOKDJ;
        private NumTextBox txtJEDJ;
        private Label lbJEDJ;
        private TextBox txtMemoDJ;
        private Label lbMemoDJ;
        private Label txtYSDJ;
        private Label lbYSDJ;
        private Button button1;
        private Label txtGuestCount;
        private Label lbGuestCount;
        /// <summary>
        /// These two RadioButtons are the only radio controls here, and they sit among the fields
        /// of pnlCC.
        /// </summary>
        private RadioButton rdoJF;
        private RadioButton rdoCC;
        private Label txtPointCC;
        private Label txtMoneyCC;

        ImageButton btnWx;
        Panel pnlWX;
        PictureBox WxImg;

        #endregion
        private ImageButton WXOK;
        private NumTextBox WXZF;
        private Label label2;

        private Button btnBarCD;
        private Label WXMSG;

        private TextBox txtTM;
        private Label lbPayTitle;
        private Label WXYS;
        private Label label7;
        /// <summary>
        /// This is the Windows Forms Timer, which raises Tick on the UI thread, so a handler can
        /// touch these controls without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer tmAdd;
        private ImageButton WXQX;

        private CustomerDisplay disliay;

        /// <summary>
        /// This is a struct field, so until something assigns it, it holds TimeSpan.Zero.
        /// </summary>
        private TimeSpan ts;

        /// <summary>
        /// Frees this form's resources. Disposing is true when Dispose() is called, and false when
        /// the finalizer runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Component objects are managed and may only be disposed on the explicit path. The
            // null check covers the case where components was never assigned past its null
            // initializer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // This call sits outside the if, so BaseForm always does its own cleanup, whether
            // disposing is true or false.
            base.Dispose(disposing);
        }

        /// <summary>
        /// This starts as null, so Dispose skips it unless some code creates a Container and
        /// assigns it here.
        /// </summary>
        private IContainer components = null;
    }
}
