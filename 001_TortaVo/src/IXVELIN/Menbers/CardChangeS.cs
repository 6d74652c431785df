/*
 * Form that records a member card change in TBCardBusiness and then writes the new card number
 * onto the member in TBMenberInfo. The constructor stores the member ID and order ID, and an empty
 * order ID selects the "new" path. On load, the form either fills the member's name and current
 * card for a new change or reloads the old and new card numbers of an existing change. On save, it
 * checks the new card number and reads the shop name and order-number prefix from the shop
 * configuration. A new change gets a generated order ID and an INSERT, while an existing one is
 * rewritten with an UPDATE. Either path then updates the member's card number.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.Data.OleDb;

namespace TortaVo.IXVELIN.Menbers
{
	public class CardChangeS : TortaVo.Common.Controls.BaseForm
	{
        private Label lbCardID1;
        private Label txtCardID0;
        private Label txtName;
        private TextBox txtCardID1;
        private Label txtMenberID;
        private Label lbMenberID;
        private Label lbCardID0;
        private Label lbName;
        private ImageButton btnSave;

        string menberID_ = "";
        /// <summary>
        /// Empty means a new card change. After a new save this holds the generated ID, so any
        /// later save on the same form takes the edit path.
        /// </summary>
        string orderID_ = "";	// 换卡单据编号
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CardChangeS(string menberID,string orderID)
        {
            InitializeComponent();		
            // When LANGUAGE_FLAG is "1", GetLanguage runs over the form's controls. The same flag
            // is also appended to the member-name column in the queries below.
            if (ParamInfo.LANGUAGE_FLAG == "1")
            {
                GetLanguage(this);
            }
            // Both IDs are stored before the Load event fires, so CardChangeS_Load can use them to
            // choose its path.
            menberID_ = menberID;
            orderID_ = orderID;
        }

        #region Windows 窗体设计器支持所需的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CardChangeS));
            this.lbCardID1 = new System.Windows.Forms.Label();
            this.txtCardID0 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.Label();
            this.txtCardID1 = new System.Windows.Forms.TextBox();
            this.txtMenberID = new System.Windows.Forms.Label();
            this.lbMenberID = new System.Windows.Forms.Label();
            this.lbCardID0 = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.btnSave = new TortaVo.Common.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // lbCardID1
            // 
            this.lbCardID1.Location = new System.Drawing.Point(1, 105);
            this.lbCardID1.Name = "lbCardID1";
            this.lbCardID1.Size = new System.Drawing.Size(145, 15);
            this.lbCardID1.TabIndex = 103;
            this.lbCardID1.Text = "新会员卡号";
            this.lbCardID1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCardID0
            // 
            this.txtCardID0.BackColor = System.Drawing.Color.White;
            this.txtCardID0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCardID0.Location = new System.Drawing.Point(152, 69);
            this.txtCardID0.Name = "txtCardID0";
            this.txtCardID0.Size = new System.Drawing.Size(172, 21);
            this.txtCardID0.TabIndex = 102;
            this.txtCardID0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.White;
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Location = new System.Drawing.Point(152, 39);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(172, 21);
            this.txtName.TabIndex = 101;
            this.txtName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCardID1
            // 
            this.txtCardID1.Location = new System.Drawing.Point(152, 99);
            this.txtCardID1.Name = "txtCardID1";
            this.txtCardID1.Size = new System.Drawing.Size(172, 21);
            this.txtCardID1.TabIndex = 100;
            // 
            // txtMenberID
            // 
            this.txtMenberID.BackColor = System.Drawing.Color.White;
            this.txtMenberID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMenberID.Location = new System.Drawing.Point(152, 9);
            this.txtMenberID.Name = "txtMenberID";
            this.txtMenberID.Size = new System.Drawing.Size(172, 21);
            this.txtMenberID.TabIndex = 99;
            this.txtMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMenberID
            // 
            this.lbMenberID.Location = new System.Drawing.Point(1, 15);
            this.lbMenberID.Name = "lbMenberID";
            this.lbMenberID.Size = new System.Drawing.Size(145, 15);
            this.lbMenberID.TabIndex = 98;
            this.lbMenberID.Text = "会员编号";
            this.lbMenberID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbCardID0
            // 
            this.lbCardID0.Location = new System.Drawing.Point(1, 75);
            this.lbCardID0.Name = "lbCardID0";
            this.lbCardID0.Size = new System.Drawing.Size(145, 15);
            this.lbCardID0.TabIndex = 97;
            this.lbCardID0.Text = "原会员卡号";
            this.lbCardID0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbName
            // 
            this.lbName.Location = new System.Drawing.Point(1, 45);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(145, 15);
            this.lbName.TabIndex = 96;
            this.lbName.Text = "会员名称";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(237, 139);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 29);
            this.btnSave.TabIndex = 104;
            this.btnSave.Text = "保  存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // CardChangeS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 188);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lbCardID1);
            this.Controls.Add(this.txtCardID0);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtCardID1);
            this.Controls.Add(this.txtMenberID);
            this.Controls.Add(this.lbMenberID);
            this.Controls.Add(this.lbCardID0);
            this.Controls.Add(this.lbName);
            this.Name = "CardChangeS";
            this.Text = "会员换卡管理";
            this.Load += new System.EventHandler(this.CardChangeS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
		
		#region 窗体加载
		/// <summary>
		/// Errors from either loading path are caught here and shown in a message box, and the form
		/// stays open.
		/// </summary>
		private void CardChangeS_Load(object sender, System.EventArgs e)
		{
			try
			{	
				// The empty-order-ID test here must match the one in btnSave_Click so that load
				// and save treat the same form in the same mode.
				if(orderID_ == "") // 按钮 新增
				{
					CreateControls();
				}
				else
				{
					GetChangeInfo();
				}
				// Focus goes to the new card number box in both modes, because it is the only
				// field the user can edit.
				txtCardID1.Select();
			}
			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(err.Message,"系统错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
        }

        private void CreateControls()
        {
            // The member-name column is picked by language flag: with flag "1" the query reads
            // MenberName1, aliased back to MenberName so the row can be read by one fixed name.
            strCom = "SELECT MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,CardID FROM TBMenberInfo WHERE MenberID='" + QuoteLiteral(menberID_) + "'";
            DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
            // If no member matches, Save is disabled and every field stays blank.
            if (dt.Rows.Count == 0)
            {
                this.btnSave.Enabled = false;
            }
            else
            {
                this.txtMenberID.Text = menberID_;
                this.txtName.Text = dt.Rows[0]["MenberName"].ToString();
                this.txtCardID0.Text = dt.Rows[0]["CardID"].ToString();
                // A new change starts with an empty new-card box, so the empty-input check in
                // btnSave_Click applies.
                this.txtCardID1.Text = "";
                this.txtCardID1.Select();
            }
        }

        /// <summary>
        /// 获取换卡信息
        /// </summary>
        private void GetChangeInfo()
        {
            strCom = "SELECT MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,CardID FROM TBMenberInfo WHERE MenberID='" + QuoteLiteral(menberID_) + "'";
            DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
            if (dt.Rows.Count == 0)
            {
                this.btnSave.Enabled = false;
            }
            else
            {
                this.txtMenberID.Text = menberID_;
                this.txtName.Text = dt.Rows[0]["MenberName"].ToString();

                // Loads the stored old and new card numbers for this member's existing change
                // record. If no record matches, reading Rows[0] throws and the Load handler's
                // catch shows the message.
                strCom = "SELECT CardID,NewCardID FROM TBCardBusiness WHERE MenberID='" + QuoteLiteral(menberID_) + "' AND OrderID='" + QuoteLiteral(orderID_) + "'";
                dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                this.txtCardID0.Text = dt.Rows[0]["CardID"].ToString();
                this.txtCardID1.Text = dt.Rows[0]["NewCardID"].ToString();
                this.txtCardID1.Select();
            }
        }
		#endregion

        #region 按钮事件
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{	
				string shopID,shopName; // 店铺配置

                // 查询店铺配置
                strCom = "SELECT ShopID,ShopName FROM TBSystemConfig";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                // Only the first row of TBSystemConfig is read. Its ShopID becomes the
                // order-number prefix and its ShopName is stored on the business record.
                shopID = dt.Rows[0]["ShopID"].ToString();
                shopName = dt.Rows[0]["ShopName"].ToString();

                // 检查要保存的信息	
                if (txtCardID1.Text.Trim() == "")
                {
                    ShowMessge(8, "请输入新会员卡号码！");
                    txtCardID1.Focus();
                    return;
                }

                if (orderID_.Trim() == "") // 按钮 新增
                {
                    // 判断是否已经存在当前的卡号
                    strCom = "SELECT COUNT(*) FROM TBMenberInfo WHERE CardID='" + txtCardID1.Text.Trim().Replace("'", "''") + "'";
                    int num = Convert.ToInt32(SqlHelper.ExecuteScalar(CommandType.Text, strCom));
                    if (num > 0)
                    {
                        ShowMessge(9, "系统中已经存在当前的会员卡号，请输入其它卡号！");
                        txtCardID1.Focus();
                        return;
                    }
                    
                    // 生成单据编号

                    strCom = "SELECT MAX(OrderID) OrderID FROM TBCardBusiness WHERE MenberID='" + QuoteLiteral(menberID_) + "' AND SUBSTR(OrderID,1,"+shopID.Length+")='"+QuoteLiteral(shopID)+"' AND SUBSTR(OrderID,"+(shopID.Length+1)+",6)='"+DateTime.Now.ToString("yyyyMM")+"'";
                    // When no order matches, MAX gives NULL, whose string form is empty, so the
                    // first branch starts numbering at 0001.
                    orderID_ = SqlHelper.ExecuteScalar(CommandType.Text, strCom).ToString();
                    if (orderID_.Trim() == "")
                    {
                        orderID_ = shopID + DateTime.Now.ToString("yyyyMM") + "0001";
                    }
                    else
                    {
                        // Takes the last four digits of the highest order ID and adds one, padded
                        // to four digits. For example, "S01" + month + "0007" becomes "S01" +
                        // month + "0008". After "9999" the format gives "10000", five digits long.
                        orderID_ = shopID + DateTime.Now.ToString("yyyyMM") + Convert.ToInt32(Convert.ToInt32(orderID_.Substring(orderID_.Length - 4)) + 1).ToString("0000");
                    }
                    
                     // 执行换卡业务
                    SQLiteParameter[] parameters = { new SQLiteParameter("@MenberID",txtMenberID.Text), // 会员编号
								                       new SQLiteParameter("@OrderID",orderID_), // 业务单编号
								                       new SQLiteParameter("@CardID",txtCardID0.Text), // 会员卡号
								                       new SQLiteParameter("@ShopName", shopName), //店铺名
                                                       new SQLiteParameter("@Flag", "8"), // 业务种类flag
								                       new SQLiteParameter("@AmountInOut", "0"), // 充值金额
								                       new SQLiteParameter("@AmountService", "0"), // 充值奖励金额
								                       new SQLiteParameter("@InputID", ""), // 乔装器充值解卡时的 操作ID
								                       new SQLiteParameter("@AmountConsum", "0"), // 消费金额
								                       new SQLiteParameter("@AmountMoney", "0"), // 消费偿还金额
								                       new SQLiteParameter("@AmountPoint", "0"), // 消费积分累计
                                                       new SQLiteParameter("@GoodsID", ""), // 兑换品商品编号
                                                       new SQLiteParameter("@GoodsNum", "0"), // 兑换数量
                                                       new SQLiteParameter("@MinusPoint", "0"), //兑换品所需积分 
								                       new SQLiteParameter("@MenberIDMobile", ""), // 本次充值搭棚客户会员编号
								                       new SQLiteParameter("@CardIDMobile",""), // 本次充值搭棚客户会员卡号 
                                                       new SQLiteParameter("@AmountMobile", "0"), // 本次被充值搭棚客户金额
								                       new SQLiteParameter("@AmountBalance", "0"), // 余额
								                       new SQLiteParameter("@PointBalance", "0"), // 积分
                                                       new SQLiteParameter("@NewCardID", txtCardID1.Text), // 新会员卡号
                                                       new SQLiteParameter("@InDate",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), // 系统时间
								                       new SQLiteParameter("@InUser", ParamInfo.USER_ID), // 操作员ID
								                       new SQLiteParameter("@UserName0",""), // 操作员简体名
								                       new SQLiteParameter("@UserName1",""), // 操作员繁体名
                                                       new SQLiteParameter("@DownDate", DateTime.Now.ToString("yyyyMMddHHmmss"))};

                    // 取会员余额和积分
                    strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID='" + QuoteLiteral(menberID_) + "'";
                    // Copies the member's current Amount and Point onto the record as its
                    // balances, using "0" for both if the member row is missing.
                    dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dt.Rows.Count == 0)
                    {
                        parameters[17].Value = "0";
                        parameters[18].Value = "0";
                    }
                    else
                    {
                        parameters[17].Value = dt.Rows[0]["Amount"].ToString();
                        parameters[18].Value = dt.Rows[0]["Point"].ToString();
                    }

                    // 取操作员用户名
                    strCom = "SELECT UserName0,UserName1 FROM TBUserInfo WHERE UserID='" + ParamInfo.USER_ID + "'";
                    // Looks up the operator's two display names. If the user ID has no TBUserInfo
                    // row, the ID itself is stored in both name columns.
                    dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dt.Rows.Count == 0)
                    {
                        parameters[22].Value = ParamInfo.USER_ID;
                        parameters[23].Value = ParamInfo.USER_ID;
                    }
                    else
                    {
                        parameters[22].Value = dt.Rows[0]["UserName0"].ToString();
                        parameters[23].Value = dt.Rows[0]["UserName1"].ToString();
                    }

                    strCom = "INSERT INTO TBCardBusiness ";
                    strCom += "(MenberID,OrderID,CardID,ShopName,Flag,AmountInOut,AmountService,InputID,AmountConsum,AmountMoney,AmountPoint,GoodsID,GoodsNum,MinusPoint,MenberIDMobile,CardIDMobile,AmountMobile,AmountBalance,PointBalance,NewCardID,InDate,InUser,UserName0,UserName1,DownDate)";
                    strCom += "VALUES";
                    strCom += "(@MenberID,@OrderID,@CardID,@ShopName,@Flag,@AmountInOut,@AmountService,@InputID,@AmountConsum,@AmountMoney,@AmountPoint,@GoodsID,@GoodsNum,@MinusPoint,@MenberIDMobile,@CardIDMobile,@AmountMobile,@AmountBalance,@PointBalance,@NewCardID,@InDate,@InUser,@UserName0,@UserName1,@DownDate)";
                    // The business record is inserted before the member's card number is changed,
                    // and the duplicate check above is the only uniqueness test made.
                    SqlHelper.ExecuteNonQuery(CommandType.Text, strCom, parameters);

                    // 修改会员的卡号
                    UpdateCarInfo(menberID_, txtCardID1.Text);

                    // The success message appears only after both the insert and the card update
                    // have returned without throwing.
                    ShowMessge(6, "会员换卡成功！");
                }
                else // 按钮 修改
                {
                    // 执行换卡业务                    
                    SQLiteParameter[] parameters = { new SQLiteParameter("@MenberID",txtMenberID.Text), // 会员编号
								                       new SQLiteParameter("@OrderID",orderID_), // 业务单编号
								                       new SQLiteParameter("@CardID",txtCardID0.Text), // 会员卡号
								                       new SQLiteParameter("@ShopName", shopName), //店铺名
                                                       new SQLiteParameter("@Flag", "8"), // 业务种类flag
								                       new SQLiteParameter("@AmountInOut", "0"), // 充值金额
								                       new SQLiteParameter("@AmountService", "0"), // 充值奖励金额
								                       new SQLiteParameter("@InputID", ""), // 乔装器充值解卡时的 操作ID
								                       new SQLiteParameter("@AmountConsum", "0"), // 消费金额
								                       new SQLiteParameter("@AmountMoney", "0"), // 消费偿还金额
								                       new SQLiteParameter("@AmountPoint", "0"), // 消费积分累计
								                       new SQLiteParameter("@MenberIDMobile", ""), // 本次充值搭棚客户会员编号
								                       new SQLiteParameter("@CardIDMobile",""), // 本次充值搭棚客户会员卡号 
                                                       new SQLiteParameter("@AmountMobile", "0"), // 本次被充值搭棚客户金额
								                       new SQLiteParameter("@AmountBalance", "0"), // 余额
								                       new SQLiteParameter("@PointBalance", "0"), // 积分
                                                       new SQLiteParameter("@NewCardID", txtCardID1.Text), // 新会员卡号
                                                       new SQLiteParameter("@InDate",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), // 系统时间
								                       new SQLiteParameter("@InUser", ParamInfo.USER_ID), // 操作员ID
								                       new SQLiteParameter("@UserName0",""), // 操作员简体名
								                       new SQLiteParameter("@UserName1",""), // 操作员繁体名
                                                       new SQLiteParameter("@DownDate", DateTime.Now.ToString("yyyyMMddHHmmss"))};  

                    // 取会员余额和积分
                    strCom = "SELECT Point,Amount FROM TBMenberInfo WHERE MenberID='" + QuoteLiteral(menberID_) + "'";
                    // This array has no GoodsID, GoodsNum or MinusPoint entries, so everything
                    // after AmountPoint sits three places earlier. AmountBalance and PointBalance
                    // are 14 and 15 here, and the user names are 19 and 20.
                    dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dt.Rows.Count == 0)
                    {
                        // As in the new path, a missing member row stores zero balances.
                        parameters[14].Value = "0";
                        parameters[15].Value = "0";
                    }
                    else
                    {
                        parameters[14].Value = dt.Rows[0]["Amount"].ToString();
                        parameters[15].Value = dt.Rows[0]["Point"].ToString();
                    }

                    // 取操作员用户名
                    strCom = "SELECT UserName0,UserName1 FROM TBUserInfo WHERE UserID='" + ParamInfo.USER_ID + "'";
                    // The operator lookup works the same way as in the new path, using the shifted
                    // indexes 19 and 20.
                    dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                    if (dt.Rows.Count == 0)
                    {
                        parameters[19].Value = ParamInfo.USER_ID;
                        parameters[20].Value = ParamInfo.USER_ID;
                    }
                    else
                    {
                        parameters[19].Value = dt.Rows[0]["UserName0"].ToString();
                        parameters[20].Value = dt.Rows[0]["UserName1"].ToString();
                    }

                    // MenberID and OrderID appear only in the WHERE clause, so editing rewrites
                    // the matching record's other fields without changing its key. InDate and
                    // DownDate are reset to the time of this save.
                    strCom = "UPDATE TBCardBusiness SET ";
                    strCom += "CardID=@CardID,ShopName=@ShopName,Flag=@Flag,AmountInOut=@AmountInOut,AmountService=@AmountService,InputID=@InputID,AmountConsum=@AmountConsum,AmountMoney=@AmountMoney,AmountPoint=@AmountPoint,MenberIDMobile=@MenberIDMobile,CardIDMobile=@CardIDMobile,AmountMobile=@AmountMobile,AmountBalance=@AmountBalance,PointBalance=@PointBalance,NewCardID=@NewCardID,InDate=@InDate,InUser=@InUser,UserName0=@UserName0,UserName1=@UserName1,DownDate=@DownDate ";
                    strCom += "WHERE MenberID=@MenberID AND OrderID=@OrderID";
                    SqlHelper.ExecuteNonQuery(CommandType.Text, strCom, parameters);

                    // 修改会员的卡号
                    UpdateCarInfo(menberID_, txtCardID1.Text);

                    ShowMessge(6, "会员换卡成功！");
                }
                // The form closes only after a successful save. A validation return or a caught
                // exception leaves it open with the user's input kept.
                this.Close();
			}// try
			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(err.Message,"系统错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
        #endregion

        #region 函数过程

        /// <summary>
        /// 修改会员卡号
        /// </summary>
        private void UpdateCarInfo(string menberID, string CardID)
        {
            // Sets the member's card number and marks the row with States 'U'. The values go
            // through parameters, so no quote escaping is needed.
            strCom = "UPDATE TBMenberInfo SET CardID=@CardID,States='U' WHERE MenberID=@MenberID";
            SQLiteParameter[] parameters = { new SQLiteParameter("@CardID", CardID),
                                               new SQLiteParameter("@MenberID", menberID) };
            SqlHelper.ExecuteNonQuery(CommandType.Text, strCom, parameters);
        }

        /// <summary>
        /// 转义 SQL 字符串常量中的单引号
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            // Null becomes an empty string, and each single quote is doubled. For example, O'Neil
            // becomes O''Neil, which stays one literal inside '...'.
            return (value ?? "").Replace("'", "''");
        }
        #endregion
    }
}
