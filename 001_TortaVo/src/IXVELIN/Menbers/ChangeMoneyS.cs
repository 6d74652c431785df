/*
 * Moves stored-card balance from the member whose ID the constructor receives to another member's
 * card. On load, CreateControls fills the read-only labels from TBMenberInfo and disables saving.
 * Checking the password, by button or by Enter in the password box, loads the source balance into
 * txtAmount and enables Save. SaveInfo validates the target card and the amount against that
 * balance. It then, in one SQLite transaction, writes a Flag 6 TBCardBusiness row and a new
 * balance for the source, then a Flag 7 row and a new balance for the target. Every query goes
 * through the shared strCom member, which each step overwrites.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;


namespace TortaVo.IXVELIN.Menbers
{
    /// <summary>
    /// 会员转账管理窗体
    /// </summary>
    public partial class ChangeMoneyS : BaseForm
    {
        /// <summary>
        /// 会员编码
        /// </summary>
        private string menberID_ = "";

        /// <summary>
        /// 初始化
        /// </summary>
        public ChangeMoneyS(string menberID)
        {
            // The controls are created first so that the form handed to GetLanguage already
            // contains them; translation runs only when LANGUAGE_FLAG is "1".
            InitializeComponent();
            //如果使用多语言接口
            if (ParamInfo.LANGUAGE_FLAG == "1")
            {
                this.GetLanguage(this);
            }
            // Only stored here; the member is not queried until the Load event calls
            // CreateControls.
            this.menberID_ = menberID;
        }

        #region 读取事件
        /// <summary>
        /// 初始化窗体数据
        /// </summary>
        private void ChangeMoneyS_Load(object sender, EventArgs e)
        {
            // Any exception from the lookup is reported in a message box and the form stays open
            // with whatever the labels held before.
            try
            {
                //创建常规控件
                this.CreateControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 创建常规控件
        /// <summary>
        /// 创建常规控件
        /// </summary>
        private void CreateControls()
        {
            // Save starts disabled and only a successful password check enables it; because a
            // successful transfer calls this method again, each transfer needs a fresh password
            // check.
            this.btnSave.Enabled = false;
            // LANGUAGE_FLAG is appended to the column name, so flag "1" reads MenberName1 and flag
            // "0" reads MenberName0, both aliased to MenberName; apostrophes in the ID are doubled
            // inside the SQL literal.
            this.strCom = "SELECT MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,CardID FROM TBMenberInfo WHERE MenberID='" + this.menberID_.Replace("'", "''") + "'";
            DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
            // With no matching member the method returns early, leaving the labels and inputs
            // unchanged and Save disabled.
            if (dt.Rows.Count == 0)
            {
                return;
            }
            this.txtMenberID.Text = this.menberID_;
            this.txtName.Text = dt.Rows[0]["MenberName"].ToString();
            this.txtCardID.Text = dt.Rows[0]["CardID"].ToString();
            this.txtPassWord.Text = "";
            this.txtInCardID.Text = "";
            this.txtInAmount.Text = "0";
            // Clearing the balance label matters because SaveInfo compares the transfer amount
            // against this text.
            this.txtAmount.Text = "";
            this.txtPassWord.Select();
        }
        #endregion

        #region 验证密码
        /// <summary>
        /// 验证转出会员卡密码
        /// </summary>
        private void btnPassWord_Click(object sender, EventArgs e)
        {
            try
            {
                // A row comes back only when both the member ID and the typed password match, so
                // an empty result means a wrong password (or an unknown member).
                this.strCom = "SELECT Amount FROM TBMenberInfo WHERE MenberID='" + this.menberID_.Replace("'", "''") + "' AND PassWord='" + this.txtPassWord.Text.Replace("'", "''") + "'";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                if (dt.Rows.Count == 0)
                {
                    //会员卡密码不正确！
                    this.ShowMessge(11, "转出会员卡密码不正确！");
                    
                    txtAmount.Focus();
                    return;
                }
                // From here on, the balance shown in txtAmount is the ceiling that SaveInfo
                // enforces for the transfer amount.
                this.btnSave.Enabled = true;
                txtAmount.Text = dt.Rows[0]["Amount"].ToString();
                this.txtInCardID.Select();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 保存数据
        /// <summary>
        /// 保存数据
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveInfo()
        {
            // Reused for both order numbers: first the source row's, then the target row's.
            string strOrderID = "";
            // The connection is opened only just before the transaction starts; finally disposes
            // it on every path, including the early validation returns.
            SQLiteConnection conn = SqlHelper.GetConnection();
            try
            {
                // Trimmed card numbers are compared, so " 123" and "123" count as the same card;
                // an empty target passes this check and is rejected by the next one.
                if (this.txtCardID.Text.Trim() == this.txtInCardID.Text.Trim())
                {
                    //同一个会员卡不能进行转帐！
                    this.ShowMessge(35, "同一个会员卡不能进行转帐！");
                    txtInCardID.Focus();
                    return;
                }

                // Only the first config row is used; its ShopID prefixes every order number, and
                // an empty table makes Rows[0] throw into the catch below.
                this.strCom = "SELECT ShopID,ShopName FROM TBSystemConfig";
                DataTable dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);


                string shopID_ = dtT.Rows[0]["ShopID"].ToString();
                string shopName_ = dtT.Rows[0]["ShopName"].ToString();

                //1-转出会员信息
                #region 取转入会员信息
                //请输入转入会员卡号！
                if (this.txtInCardID.Text.Trim() == "")
                {
                    this.ShowMessge(36, "请输入转入会员卡号！");

                    txtInCardID.Focus();
                    return;
                }
                // The target must exist under that card number and belong to a member type whose
                // IsDeposit is '1'; if several rows match, the first one supplies the member ID.
                this.strCom = "SELECT Amount,MenberID FROM TBMenberInfo WHERE CardID='" + this.txtInCardID.Text.Trim().Replace("'", "''") + "' AND MenberTypeID IN (SELECT MenberTypeID FROM TBMenberType WHERE IsDeposit='1')";
                dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                if (dtT.Rows.Count == 0)
                {
                    //转入会员卡号不正确，只有存储卡才能进行转账！
                    this.ShowMessge(37, "转入会员卡号不正确，只有存储卡才能进行转账！");
                    txtInCardID.Focus();
                    return;
                }
                string menberIDInT_ = dtT.Rows[0]["MenberID"].ToString();
                decimal amountT = Convert.ToDecimal(dtT.Rows[0]["Amount"].ToString());
                #endregion

                //金额有效性检查
                if (this.txtInAmount.Text.Trim() == "")
                {
                    //请输入转入金额！
                    this.ShowMessge(30, "请输入转入金额！");
                    txtInAmount.Focus();
                    return;
                }
                // Non-numeric text makes Convert.ToDecimal throw, which the catch reports; zero is
                // rejected along with negative values.
                if (Convert.ToDecimal(this.txtInAmount.Text) <= 0)
                {
                    //转入金额不能小于零！
                    this.ShowMessge(31, "转入金额不能小于零！");
                    txtInAmount.Focus();
                    return;
                }
                // Equality passes, so the whole displayed balance may be moved; for example, a
                // balance of 100 allows 100 but rejects 100.01.
                if (Convert.ToDecimal(this.txtInAmount.Text) > Convert.ToDecimal(txtAmount.Text))
                {
                    //转入金额不能大于转出会员卡余额！
                    this.ShowMessge(33, "转入金额不能大于转出会员卡余额！");
                    txtInAmount.Focus();
                    return;
                }

                //2-写入转出会员账
                conn.Open();
                // Both inserts and both balance updates run on this transaction; an exception
                // before Commit leaves all four uncommitted, and finally then disposes the
                // connection.
                SQLiteTransaction trans = conn.BeginTransaction();
                #region 取得本次交易流水号
                // Order numbers are shop ID + yyyyMM + a four-digit counter per member. With shop
                // ID "A1", SUBSTR(OrderID,1,2) must equal "A1" and SUBSTR(OrderID,3,6) must equal
                // the current month, and MAX picks this member's highest number for the month.
                this.strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID='" + this.menberID_.Replace("'", "''") + "' AND SUBSTR(OrderID,1," + shopID_.Length.ToString() + ")='" + shopID_.Replace("'", "''") + "' AND SUBSTR(OrderID," + (shopID_.Length+1).ToString() + ",6)='" + DateTime.Now.ToString("yyyyMM") + "'";
                strOrderID = SqlHelper.ExecuteScalar(CommandType.Text, this.strCom).ToString();
                // When MAX finds no rows its text is empty, so the counter for the month starts at
                // 0001.
                if (strOrderID.Trim() == "")
                {
                    strOrderID = shopID_ + DateTime.Now.ToString("yyyyMM") + "0001";
                }
                else
                {
                    // The last four characters are parsed and incremented: ...0007 becomes
                    // ...0008; once the counter passes 9999, the "0000" format yields five digits.
                    strOrderID = shopID_ + DateTime.Now.ToString("yyyyMM") + (Convert.ToInt32(Convert.ToInt32(strOrderID.Substring(strOrderID.Length - 4)) + 1).ToString("0000"));
                }
                #endregion
                // Indices 17 (AmountBalance), 18 (PointBalance), 22 (UserName0) and 23 (UserName1)
                // are filled in below, so the order of this array must not change. The *Mobile
                // parameters record the counterparty: the target's member ID, card and the amount
                // moved.
                SQLiteParameter[] cmdParm = new SQLiteParameter[]{new SQLiteParameter("@MenberID", this.txtMenberID.Text),
                                                         new SQLiteParameter("@OrderID", strOrderID),
                                                         new SQLiteParameter("@CardID", this.txtCardID.Text),
                                                         new SQLiteParameter("@ShopName", shopName_),
                                                         new SQLiteParameter("@Flag", "6"),
                                                         new SQLiteParameter("@AmountInOut", "0"),
                                                         new SQLiteParameter("@AmountService", "0"),
                                                         new SQLiteParameter("@InputID", ""),
                                                         new SQLiteParameter("@AmountConsum", "0"),
                                                         new SQLiteParameter("@AmountMoney", "0"),
                                                         new SQLiteParameter("@AmountPoint", "0"),
                                                         new SQLiteParameter("@GoodsID", ""),
                                                         new SQLiteParameter("@GoodsNum", "0"),
                                                         new SQLiteParameter("@MinusPoint", "0"),
                                                         new SQLiteParameter("@MenberIDMobile", menberIDInT_),
                                                         new SQLiteParameter("@CardIDMobile", this.txtInCardID.Text),
                                                         new SQLiteParameter("@AmountMobile", this.txtInAmount.Text),
                                                         new SQLiteParameter("@AmountBalance", ""),
                                                         new SQLiteParameter("@PointBalance", ""),
                                                         new SQLiteParameter("@NewCardID", ""),
                                                         new SQLiteParameter("@InDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                                         new SQLiteParameter("@InUser", ParamInfo.USER_ID),
                                                         new SQLiteParameter("@UserName0", ""),
                                                         new SQLiteParameter("@UserName1", ""),
                                                         new SQLiteParameter("@DownDate", DateTime.Now.ToString("yyyyMMddHHmmss"))};
                // The new source balance comes from the stored Amount, not from txtAmount. For
                // example, a stored 100 minus a transfer of 30 gives 70. Points are copied
                // unchanged, and a missing row records 0 for both.
                this.strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID='" + this.menberID_.Replace("'", "''") + "'";
                dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                //余额
                if (dtT.Rows.Count == 0)
                {
                    cmdParm[17].Value = "0";
                    cmdParm[18].Value = "0";
                }
                else
                {
                    cmdParm[17].Value = Convert.ToDecimal(Convert.ToDecimal(dtT.Rows[0]["Amount"].ToString()) - Convert.ToDecimal(this.txtInAmount.Text));
                    cmdParm[18].Value = dtT.Rows[0]["Point"].ToString();
                }
                //取操作员名称
                this.strCom = "SELECT UserName0,UserName1 FROM TBUserInfo WHERE UserID='" + ParamInfo.USER_ID + "'";
                dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                if (dtT.Rows.Count == 0)
                {
                    cmdParm[22].Value = ParamInfo.USER_ID;
                    cmdParm[23].Value = ParamInfo.USER_ID;
                }
                else
                {
                    cmdParm[22].Value = dtT.Rows[0]["UserName0"].ToString();
                    cmdParm[23].Value = dtT.Rows[0]["UserName1"].ToString();
                }
                this.strCom = "INSERT INTO TBCardBusiness ";
                this.strCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                this.strCom += "VALUES";
                this.strCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.strCom, cmdParm);

                //修改余额
                this.strCom = "UPDATE TBMenberInfo SET Amount=" + cmdParm[17].Value.ToString() + ",States='U' WHERE MenberID='" + this.menberID_.Replace("'", "''") + "'";
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.strCom);

                //3-写入转入会员卡账
                #region 取得本次交易流水号
                this.strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID='" + menberIDInT_.Replace("'", "''") + "' AND SUBSTR(OrderID,1," + shopID_.Length.ToString() + ")='" + shopID_.Replace("'", "''") + "' AND SUBSTR(OrderID," + (shopID_.Length + 1).ToString() + ",6)='" + DateTime.Now.ToString("yyyyMM") + "'";
                strOrderID = SqlHelper.ExecuteScalar(CommandType.Text, this.strCom).ToString();
                if (strOrderID.Trim() == "")
                {
                    strOrderID = shopID_ + DateTime.Now.ToString("yyyyMM") + "0001";
                }
                else
                {
                    strOrderID = shopID_ + DateTime.Now.ToString("yyyyMM") + (Convert.ToInt32(Convert.ToInt32(strOrderID.Substring(strOrderID.Length - 4)) + 1).ToString("0000"));
                }
                #endregion
                // Mirror of the source row with Flag "7": CardID is the target card, and the
                // *Mobile fields point back to the source member and card.
                cmdParm = new SQLiteParameter[]{new SQLiteParameter("@MenberID", menberIDInT_),
                                                         new SQLiteParameter("@OrderID", strOrderID),
                                                         new SQLiteParameter("@CardID", this.txtInCardID.Text),
                                                         new SQLiteParameter("@ShopName", shopName_),
                                                         new SQLiteParameter("@Flag", "7"),
                                                         new SQLiteParameter("@AmountInOut", "0"),
                                                         new SQLiteParameter("@AmountService", "0"),
                                                         new SQLiteParameter("@InputID", ""),
                                                         new SQLiteParameter("@AmountConsum", "0"),
                                                         new SQLiteParameter("@AmountMoney", "0"),
                                                         new SQLiteParameter("@AmountPoint", "0"),
                                                         new SQLiteParameter("@GoodsID", ""),
                                                         new SQLiteParameter("@GoodsNum", "0"),
                                                         new SQLiteParameter("@MinusPoint", "0"),
                                                         new SQLiteParameter("@MenberIDMobile", this.txtMenberID.Text),
                                                         new SQLiteParameter("@CardIDMobile", this.txtCardID.Text),
                                                         new SQLiteParameter("@AmountMobile", this.txtInAmount.Text),
                                                         new SQLiteParameter("@AmountBalance", ""),
                                                         new SQLiteParameter("@PointBalance", ""),
                                                         new SQLiteParameter("@NewCardID", ""),
                                                         new SQLiteParameter("@InDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                                         new SQLiteParameter("@InUser", ParamInfo.USER_ID),
                                                         new SQLiteParameter("@UserName0", ""),
                                                         new SQLiteParameter("@UserName1", ""),
                                                         new SQLiteParameter("@DownDate", DateTime.Now.ToString("yyyyMMddHHmmss"))};
                // The target is looked up again by card number. For example, a stored 50 plus a
                // transfer of 30 gives 80; with no row, the balance recorded is the transfer
                // amount alone.
                this.strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE CardID='" + this.txtInCardID.Text.Replace("'", "''") + "'";
                dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                //余额
                if (dtT.Rows.Count == 0)
                {
                    cmdParm[17].Value = this.txtInAmount.Text;
                    cmdParm[18].Value = "0";
                }
                else
                {
                    cmdParm[17].Value = Convert.ToDecimal(Convert.ToDecimal(dtT.Rows[0]["Amount"].ToString()) + Convert.ToDecimal(this.txtInAmount.Text));
                    cmdParm[18].Value = dtT.Rows[0]["Point"].ToString();
                }
                //取操作员名称
                this.strCom = "SELECT UserName0,UserName1 FROM TBUserInfo WHERE UserID='" + ParamInfo.USER_ID + "'";
                dtT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                if (dtT.Rows.Count == 0)
                {
                    cmdParm[22].Value = ParamInfo.USER_ID;
                    cmdParm[23].Value = ParamInfo.USER_ID;
                }
                else
                {
                    cmdParm[22].Value = dtT.Rows[0]["UserName0"].ToString();
                    cmdParm[23].Value = dtT.Rows[0]["UserName1"].ToString();
                }
                this.strCom = "INSERT INTO TBCardBusiness ";
                this.strCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                this.strCom += "VALUES";
                this.strCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.strCom, cmdParm);

                //修改余额
                this.strCom = "UPDATE TBMenberInfo SET Amount=" + cmdParm[17].Value.ToString() + ",States='U' WHERE MenberID='" + menberIDInT_.Replace("'", "''") + "'";
                SqlHelper.ExecuteNonQuery(trans, CommandType.Text, this.strCom);
                // Only after this call are the two ledger rows and the two balance changes stored
                // together.
                trans.Commit();

                //写入成功！
                this.ShowMessge(38, "会员卡金额转帐成功！");

                // Reloading re-reads the source member, clears the inputs and the balance, and
                // disables Save again.
                this.CreateControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success, on validation returns and after errors.
                conn.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// 转入会员信息
        /// </summary>
        private void txtInCardID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) moves focus to the amount box; other keys are typed normally.
            if (e.KeyChar == 13)
                this.txtInAmount.Select();
        }
        /// <summary>
        /// 验证转出会员卡密码
        /// </summary>
        private void txtPassWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Pressing Enter runs the same check as the verify button. A match enables Save
                // and shows the balance; a mismatch shows the error and changes nothing else.
                if (e.KeyChar == 13)
                {
                    this.strCom = "SELECT Amount FROM TBMenberInfo WHERE MenberID='" + this.menberID_.Replace("'", "''") + "' AND PassWord='" + this.txtPassWord.Text.Replace("'", "''") + "'";
                    DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                    if (dt.Rows.Count == 0)
                    {
                        //会员卡密码不正确！
                        this.ShowMessge(11, "转出会员卡密码不正确！");

                        txtAmount.Focus();
                        return;
                    }
                    this.btnSave.Enabled = true;
                    txtAmount.Text = dt.Rows[0]["Amount"].ToString();
                    this.txtInCardID.Select();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 取金额
        /// </summary>
        private void txtInAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter only moves focus to Save and does not trigger it, so the transfer still needs
            // a click or a further key press on the button.
            if (e.KeyChar == 13)
                this.btnSave.Select();
        }
    }
}
