/*
 * Records one deposit or withdrawal against a member card and updates that member's stored
 * balance. The constructor keeps the member ID. On load, CreateControls fills the flag list and
 * the member's name and card number. The flag choice decides whether the bonus or the password
 * field is usable, and the Enter key moves focus along the fields that are enabled. Saving checks
 * the input, builds a new order number, inserts a TBCardBusiness row and then writes the new
 * balance to TBMenberInfo. Every query is built in the shared strCom field, and quoted values pass
 * through SqlText.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class CardMoneyS : BaseForm
    {
        /// <summary>
        /// Member key for every query in CreateControls and SaveInfo; it is always quoted through
        /// SqlText or passed as a parameter.
        /// </summary>
        private string menberID_ = "";
        public CardMoneyS(string menberID)
        {
            InitializeComponent();
            // LANGUAGE_FLAG is also added to column names in the queries below, so its value picks
            // which text columns are read.
            if (ParamInfo.LANGUAGE_FLAG == "1")
            {
                GetLanguage(this);
            }
            this.menberID_ = menberID;
        }

        /// <summary>
        /// Errors while loading, such as an empty flag list or a failed query, are shown in a
        /// message box and the form still opens.
        /// </summary>
        private void CardMoneyS_Load(object sender, EventArgs e)
        {
            try
            {
                this.CreateControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CreateControls()
        {
            // The language flag is appended to the column name. With flag "1" this reads
            // ItemText1, aliased back to ItemText, so DisplayMember can stay fixed.
            strCom = "SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText,ItemValue FROM TBComboList WHERE ListName='InOutFlag'";
            this.ddlFlag.DataSource = SqlHelper.ExecuteTables(CommandType.Text, strCom);
            this.ddlFlag.DisplayMember = "ItemText";
            this.ddlFlag.ValueMember = "ItemValue";
            // Needs at least one InOutFlag row. On an empty list this assignment throws, and the
            // Load handler catches it.
            this.ddlFlag.SelectedIndex = 0;

            strCom = "SELECT MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,CardID FROM TBMenberInfo WHERE MenberID='" + SqlText(this.menberID_) + "'";
            DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
            // With no matching member, Save is disabled and the fields stay blank, so SaveInfo
            // cannot be reached through the button.
            if (dt.Rows.Count == 0)
            {
                btnSave.Enabled = false;
                return;
            }
            this.txtMenberID.Text = this.menberID_;
            this.txtName.Text = dt.Rows[0]["MenberName"].ToString();
            this.txtCardID.Text = dt.Rows[0]["CardID"].ToString();
            this.txtAmount.Text = "";
            // The bonus field is enabled here whatever the flag is, while the password state below
            // follows the flag.
            this.txtService.Enabled = true;
            this.txtService.Text = "0";
            this.txtPassWord.Text = "";
            if (this.ddlFlag.SelectedValue.ToString() == "1")
            {
                this.txtPassWord.Enabled = false;
            }
            else
            {
                this.txtPassWord.Enabled = true;
            }
            this.txtAmount.Focus();
        }

        /// <summary>
        /// Enter (char 13) moves focus along the chain flag, amount, bonus, password, Save.
        /// </summary>
        private void ddlFlag_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.txtAmount.Select();
            }
        }

        private void txtAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                // Disabled fields are skipped, so with the bonus field off focus goes to the
                // password or to Save.
                if (this.txtService.Enabled)
                {
                    this.txtService.Select();
                }
                else if (this.txtPassWord.Enabled)
                {
                    this.txtPassWord.Select();
                }
                else
                {
                    this.btnSave.Select();
                }
            }
        }

        private void txtService_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                if (this.txtPassWord.Enabled)
                {
                    this.txtPassWord.Select();
                }
                else
                {
                    this.btnSave.Select();
                }
            }
        }

        private void txtPassWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.btnSave.Select();
            }
        }

        /// <summary>
        /// The checks come first and each returns early with a coded message. The insert and the
        /// balance update run only after every check has passed.
        /// </summary>
        private void SaveInfo()
        {
            try
            {
                string strOrderID = "";
                if (this.txtAmount.Text.Trim() == "")
                {
                    ShowMessge(30, "请输入存取款金额！");
                    this.txtAmount.Focus();
                    return;
                }

                // Text that is not a number makes Convert.ToDecimal throw, and the catch below
                // reports it.
                if (Convert.ToDecimal(this.txtAmount.Text) <= 0)
                {
                    ShowMessge(31, "存取款金额不能小于零！");
                    this.txtAmount.Focus();
                    return;
                }

                if (this.txtService.Enabled)
                {
                    if (this.txtService.Text.Trim() == "")
                    {
                        this.txtService.Text = "0";
                    }
                    // The bonus must parse as a whole number here, so text such as 1.5 throws and
                    // is reported by the catch.
                    if (Convert.ToInt32(this.txtService.Text) < 0)
                    {
                        ShowMessge(32, "赠送金额不能小于零！");
                        this.txtService.Focus();
                        return;
                    }
                }

                // Only flag "2" needs the card password and a balance check.
                if (this.ddlFlag.SelectedValue.ToString() == "2")
                {
                    if (this.txtPassWord.Text.Trim() == "")
                    {
                        ShowMessge(10, "请输入会员卡密码！");
                        this.txtPassWord.Focus();
                        return;
                    }

                    strCom = "SELECT PassWord FROM TBMenberInfo WHERE MenberID='" + SqlText(this.menberID_) + "'";
                    // The trimmed input is compared with the stored password as plain text.
                    if (this.txtPassWord.Text.Trim() != SqlHelper.ExecuteScalar(CommandType.Text, strCom).ToString())
                    {
                        ShowMessge(11, "会员卡密码不正确，请重新输入！");
                        this.txtPassWord.Focus();
                        return;
                    }

                    strCom = "SELECT Amount FROM TBMenberInfo WHERE MenberID='" + SqlText(this.menberID_) + "'";
                    // The stored balance must cover the amount. For example, a balance of 50 with
                    // an amount of 80 is refused and the amount text is selected again.
                    if (Convert.ToDecimal(SqlHelper.ExecuteScalar(CommandType.Text, strCom)) < Convert.ToDecimal(this.txtAmount.Text))
                    {
                        ShowMessge(33, "因取款金额大于会员卡余额，不能进行取款！");
                        this.txtAmount.Select(0, this.txtAmount.Text.Length);
                        return;
                    }
                }

                //获取门店信息
                SQLiteParameter[] list;
                // Only the first config row is read. Its ShopID becomes the prefix of every order
                // number.
                strCom = "SELECT ShopID,ShopName FROM TBSystemConfig";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                string shopID = dt.Rows[0]["ShopID"].ToString();
                string shopName = dt.Rows[0]["ShopName"].ToString();


                //业务编号生成
                strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID='" + SqlText(this.menberID_) + "'";
                // Finds this member's highest OrderID for this shop in the current month, with the
                // shop ID first and then yyyyMM.
                strCom += " AND SUBSTR(OrderID,1," + shopID.Length + ")='" + SqlText(shopID) + "'";
                strCom += " AND SUBSTR(OrderID," + (shopID.Length + 1) + ",6)='" + DateTime.Now.ToString("yyyyMM") + "'";
                strOrderID = SqlHelper.ExecuteScalar(CommandType.Text, strCom).ToString();
                // An empty result starts the sequence at 0001. Otherwise the last four digits are
                // increased, so a maximum ending in 0007 gives a new number ending in 0008. After
                // 9999 the suffix grows to 10000.
                if (strOrderID.Trim() == "")
                {
                    strOrderID = shopID + DateTime.Now.ToString("yyyyMM") + "0001";
                }
                else
                {
                    strOrderID = shopID + DateTime.Now.ToString("yyyyMM") + (Convert.ToInt32(strOrderID.Substring(strOrderID.Length - 4)) + 1).ToString("0000");
                }

                //设置SqlPara
                list = new SQLiteParameter[25];
                list[0] = new SQLiteParameter("@MenberID", this.txtMenberID.Text);
                list[1] = new SQLiteParameter("@OrderID", strOrderID);
                list[2] = new SQLiteParameter("@CardID", this.txtCardID.Text);
                list[3] = new SQLiteParameter("@ShopName", shopName);
                list[4] = new SQLiteParameter("@Flag", this.ddlFlag.SelectedValue.ToString());
                list[5] = new SQLiteParameter("@AmountInOut", this.txtAmount.Text);
                list[6] = new SQLiteParameter("@AmountService", this.txtService.Text);
                list[7] = new SQLiteParameter("@InputID", "");
                list[8] = new SQLiteParameter("@AmountConsum", "0");
                list[9] = new SQLiteParameter("@AmountMoney", "0");
                list[10] = new SQLiteParameter("@AmountPoint", "0");
                list[11] = new SQLiteParameter("@GoodsID", "");
                list[12] = new SQLiteParameter("@GoodsNum", "0");
                list[13] = new SQLiteParameter("@MinusPoint", "0");
                list[14] = new SQLiteParameter("@MenberIDMobile", "");
                list[15] = new SQLiteParameter("@CardIDMobile", "");
                list[16] = new SQLiteParameter("@AmountMobile", "0");
                // The balance is read again here so the new value is based on the current stored
                // amount.
                strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID='" + SqlText(this.menberID_) + "'";
                dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (dt.Rows.Count == 0)
                {
                    list[17] = new SQLiteParameter("@AmountBalance", "0");
                    list[18] = new SQLiteParameter("@PointBalance", "0");
                }
                else
                {
                    // Flag "1" adds both amount and bonus, so 100 + 50 + 10 gives 160. Any other
                    // flag subtracts only the amount, so 100 − 50 gives 50.
                    if (this.ddlFlag.SelectedValue.ToString() == "1")
                    {
                        list[17] = new SQLiteParameter("@AmountBalance", (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) + Convert.ToDecimal(this.txtAmount.Text) + Convert.ToDecimal(this.txtService.Text)).ToString());
                    }
                    else
                    {
                        list[17] = new SQLiteParameter("@AmountBalance", (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) - Convert.ToDecimal(this.txtAmount.Text)).ToString());
                    }
                    // Points are recorded unchanged, because this operation does not touch them.
                    list[18] = new SQLiteParameter("@PointBalance", dt.Rows[0]["Point"].ToString());
                }
                list[19] = new SQLiteParameter("@NewCardID", "");
                list[20] = new SQLiteParameter("@InDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                list[21] = new SQLiteParameter("@InUser", ParamInfo.USER_ID);
                // If the user is not found, the user ID is stored in both name columns.
                strCom = "SELECT UserName0,UserName1 FROM TBUserInfo WHERE UserID='" + SqlText(ParamInfo.USER_ID) + "'";
                dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                if (dt.Rows.Count == 0)
                {
                    list[22] = new SQLiteParameter("@UserName0", ParamInfo.USER_ID);
                    list[23] = new SQLiteParameter("@UserName1", ParamInfo.USER_ID);
                }
                else
                {
                    list[22] = new SQLiteParameter("@UserName0", dt.Rows[0]["UserName0"].ToString());
                    list[23] = new SQLiteParameter("@UserName1", dt.Rows[0]["UserName1"].ToString());
                }
                // InDate keeps a readable timestamp, while DownDate stores the same moment in
                // compact yyyyMMddHHmmss form.
                list[24] = new SQLiteParameter("@DownDate", DateTime.Now.ToString("yyyyMMddHHmmss"));

                //插入业务
                strCom = "INSERT INTO TBCardBusiness ";
                strCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                strCom += "VALUES";
                strCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                // The business row is written before the balance, and both use the same computed
                // AmountBalance.
                SqlHelper.ExecuteNonQuery(CommandType.Text, strCom, list);

                //设定会员Amount
                strCom = "UPDATE TBMenberInfo SET Amount=" + list[17].Value.ToString() + ",States='U' WHERE MenberID=@MenberID";
                // The new balance from list[17] is placed in the SQL text directly, while the
                // member ID goes in as a parameter. States is set to 'U' in the same update.
                SqlHelper.ExecuteNonQuery(CommandType.Text, strCom, new SQLiteParameter[] { new SQLiteParameter("@MenberID", this.menberID_) });

                ShowMessge(34, "存取款业务操作成功！");
                // The form closes without setting DialogResult here.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void ddlFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The bonus and the password are cleared on every flag change, so a bonus typed under
            // one flag is never carried to another.
            this.txtService.Text = "0";
            this.txtPassWord.Text = "";
            // Flag "1" uses the bonus field and no password. Every other flag reverses this, so
            // its bonus is saved as 0.
            if (this.ddlFlag.SelectedValue.ToString() == "1")
            {
                this.txtPassWord.Enabled = false;
                this.txtService.Enabled = true;
            }
            else
            {
                this.txtPassWord.Enabled = true;
                this.txtService.Enabled = false;
            }
        }

        private void txtAmount_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// SaveInfo catches its own exceptions; this outer catch only covers anything that escapes
        /// it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Sets DialogResult to OK and then closes the form.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
