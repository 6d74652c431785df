/*
 * Shows the checkout screen for one table. On load it reads that table's open record, or, for a
 * grouped table, every table whose check-in row in the group has TableState 2. It fills in the
 * bill, minimum charge, service charge, guest count and deposit, and binds the consumed items to
 * the grid. Discount types come from TBDiscountType with two fixed choices added, and
 * CheckDosCoutInfo recomputes the figures when the discount or member card changes. While Load
 * fills the controls, strFlag is 1 so that change handlers stay quiet. Shortcut keys drive focus,
 * printing and checkout, and an optional serial customer display echoes the amounts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.Properties;
using System.IO.Ports;
using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 消费统计
    /// </summary>
    public partial class CheckOutS : BaseForm
    {
        #region 控件
        private Label lbYSGZ;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region 变量
        /// <summary>
        /// Customer-facing serial display. It is created in Load only when ParamInfo.KEXIAN is not
        /// "0", so every use must sit behind that same test.
        /// </summary>
        TortaVo.Common.Function.CustomerDisplay disliay;
        private string id_ = "";
        /// <summary>
        /// Set to 1 while Load binds data, so that cmbDisCount_SelectedIndexChanged returns early
        /// and txtPriceF_TextChanged skips the display. Load sets it back to 0 as its last step.
        /// </summary>
        private int strFlag = 0;
        /// <summary>
        /// Table state read in Load; the value "5" makes oInputID come from the check-in memos
        /// column instead of the input ID.
        /// </summary>
        string tabState = "2";
        string oInputID = "";
        decimal sswrL = 0;
        string memPrice = "0.0";
        string dzkq = "";
        /// <summary>
        /// Keyboard scanner hook. Its event is wired in the constructor and it begins listening
        /// only when Load calls Start.
        /// </summary>
        private ScanerHook listener = new ScanerHook();

        private System.Drawing.Point mouseDownPoint = System.Drawing.Point.Empty;
        private Rectangle rect = Rectangle.Empty;
        private bool isDrag = false;
        int strGZ = 0;
        #endregion

        #region 窗体初始化
        /// <summary>
        /// The id is the TableID used by every table lookup in Load and FomartControl.
        /// </summary>
        public CheckOutS(string id)
        {
            InitializeComponent();
            id_ = id;
            listener.ScanerEvent += new ScanerHook.ScanerDelegate(Listener_ScanerEvent);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted SQL literal, and turns
        /// null into an empty string. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region 窗体激活
        /// <summary>
        /// Each time the form is activated, the received-amount box gets focus with its whole text
        /// selected, so typing replaces the value.
        /// </summary>
        private void CheckOutS_Activated(object sender, EventArgs e)
        {
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
        }
        #endregion

        #region 窗体装载
        private void CheckOutS_Load(object sender, EventArgs e)
        {
            try
            {
                decimal sumAmt = 0;
                decimal baseAmt = 0;
                decimal ServAmt = 0;
                int guestCount = 0;

                strFlag = 1;
                FomartControl();
                // One row per table, with the table-type minimum and service rate and the check-in
                // group, guest count and memos pulled in through subqueries.
                strCom = "SELECT InputID,Amount,(SELECT BaseConsume FROM TBTableType WHERE TypeID=TableType) BaseConsume,";
                strCom += "(SELECT Service FROM TBTableType WHERE TypeID=TableType) Service,";
                strCom += "(SELECT GroupID FROM TBCheckIn WHERE InputID=TBTableList.InputID) GroupID,";
                strCom += "(SELECT GuestCount FROM TBCheckIn WHERE InputID=TBTableList.InputID) GuestCount,";
                strCom += "(SELECT memos FROM TBCheckIn WHERE InputID=TBTableList.InputID) oInputID,";
                strCom += "TableState  FROM TBTableList WHERE TableID='" + EscapeSql(id_) + "'";
                DataTable dt = SqlHelper.ExecuteTables(strCom);
                // With no row for this table there is nothing to check out, so the action buttons
                // are disabled and the rest of Load is skipped.
                if (dt.Rows.Count == 0)
                {
                    btnOK.Enabled = false;
                    btnFind.Enabled = false;
                    btnPrint.Enabled = false;
                    return;
                }
                txtInputID.Text = dt.Rows[0]["InputId"].ToString().Trim();
                tabState = dt.Rows[0]["TableState"].ToString().Trim();
                oInputID = txtInputID.Text;
                if (tabState == "5")
                {
                    oInputID = dt.Rows[0]["oInputID"].ToString().Trim();
                }
                // The group ID is kept in btnOK.Tag; an empty tag means a single-table checkout,
                // and later code, such as the deposit lookup, branches on it.
                btnOK.Tag = dt.Rows[0]["GroupID"].ToString().Trim();

                if (dt.Rows[0]["GroupID"].ToString().Trim() == "")
                {
                    txtPrice.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
                    txtGuestCount.Text = dt.Rows[0]["GuestCount"].ToString().Trim();
                    txtMin.Text = Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                    // The service charge is the service rate times the larger of the amount and
                    // the minimum charge. For example, amount 80, minimum 100 and rate 0.1 give
                    // 100 × 0.1 = 10.0; when the two are equal, the minimum is used, with the same
                    // result.
                    if (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) > Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()))
                    {
                        txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                    }
                    else
                    {
                        txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                    }
                    strCom = "SELECT (SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID, ";
                    // Multiplying by 1.0 makes the database return non-integer numbers even when
                    // the stored columns are integers. SPrice appears twice so that ZPrice starts
                    // equal to the sale price.
                    strCom += "MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,";
                    strCom += "(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,";
                    // The line amount is SPrice × Counts × CountFlag, and memPrices is the same
                    // product using MPrice.
                    strCom += "SPrice*Counts*CountFlag*1.0 Price,MPrice*Counts*CountFlag*1.0  memPrices,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,";
                    strCom += "(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,";
                    strCom += "BuyTime InTime,MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo ";
                    strCom += "FROM TBConsumList WHERE InputID='" + EscapeSql(txtInputID.Text.Trim()) + "' ORDER BY OrderNo";

                }
                else
                {
                    chkZanshi.Visible = false;
                    strCom = "SELECT InputID,Amount,(SELECT BaseConsume FROM TBTableType WHERE TypeID=TableType) BaseConsume,";
                    strCom += "(SELECT GuestCount FROM TBCheckIn WHERE InputID=TBTableList.InputID) GuestCount,";
                    strCom += "(SELECT Service FROM TBTableType WHERE TypeID=TableType) Service ";
                    // Loads every table whose check-in row has TableState 2 and belongs to this
                    // group, so that their bills can be combined.
                    strCom += "FROM TBTableList WHERE TableID IN (SELECT TableID FROM TBCheckIn WHERE TableState=2 AND GroupID='" + EscapeSql(dt.Rows[0]["GroupID"].ToString().Trim()) + "')";
                    DataTable table1 = SqlHelper.ExecuteTables(strCom);
                    if (table1.Rows.Count > 0)
                    {
                        strCom = "SELECT (SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID, ";
                        strCom += " MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,";
                        strCom += "(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,";
                        strCom += "SPrice*Counts*CountFlag*1.0 Price,MPrice*Counts*CountFlag*1.0  memPrices,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,";
                        strCom += "(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,";
                        strCom += "BuyTime InTime,MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo ";
                        strCom += "FROM TBConsumList WHERE ";
                        for (int i = 0; i < table1.Rows.Count; i++)
                        {
                            // Totals are summed over the group. The service charge is worked out
                            // per table with the rule above and then added, so one table's
                            // shortfall below its minimum is not offset by another table's
                            // surplus.
                            sumAmt += Convert.ToDecimal(table1.Rows[i]["Amount"].ToString());
                            baseAmt += Convert.ToDecimal(table1.Rows[i]["BaseConsume"].ToString());
                            guestCount += Convert.ToInt32(table1.Rows[i]["GuestCount"].ToString());
                            if (Convert.ToDecimal(table1.Rows[i]["Amount"].ToString()) > Convert.ToDecimal(table1.Rows[i]["BaseConsume"].ToString()))
                            {
                                ServAmt += Convert.ToDecimal(Convert.ToDecimal(table1.Rows[i]["Amount"].ToString()) * Convert.ToDecimal(table1.Rows[i]["Service"].ToString()));
                            }
                            else
                            {
                                ServAmt += Convert.ToDecimal(Convert.ToDecimal(table1.Rows[i]["BaseConsume"].ToString()) * Convert.ToDecimal(table1.Rows[i]["Service"].ToString()));
                            }
                            // Builds a chain of InputID='x' OR clauses, one per table.
                            strCom += "InputID='" + EscapeSql(table1.Rows[i]["InputID"].ToString()) + "' OR ";
                        }
                        // Cuts the trailing "OR " (three characters). For inputs A and B this
                        // leaves "InputID='A' OR InputID='B' " followed by the ORDER BY, which
                        // groups rows by input and then by order number.
                        strCom = strCom.Substring(0, strCom.Length - 3) + " ORDER BY InputID,OrderNo";
                        txtPrice.Text = sumAmt.ToString("0.0");
                        txtService.Text = ServAmt.ToString("0.0");
                        txtMin.Text = baseAmt.ToString("0.0");
                        txtGuestCount.Text = guestCount.ToString();
                    }
                    else
                    {
                        // No table of the group is in state 2, so the figures fall back to this
                        // table's own row.
                        txtPrice.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
                        txtMin.Text = Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()).ToString("0.0");
                        txtGuestCount.Text = dt.Rows[0]["GuestCount"].ToString();
                        if (Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) > Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()))
                        {
                            txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                        }
                        else
                        {
                            txtService.Text = Convert.ToDecimal(Convert.ToDecimal(dt.Rows[0]["BaseConsume"].ToString()) * Convert.ToDecimal(dt.Rows[0]["Service"].ToString())).ToString("0.0");
                        }

                        // Unlike the two other item queries, this one selects no memPrices column.
                        strCom = "SELECT (SELECT TableID FROM TBCheckIn WHERE InputID=TBConsumList.InputID) TableID, ";
                        strCom += "MenuName,SPrice*1.0 SPrice,SPrice*1.0 ZPrice, Counts*1.0 Counts,";
                        strCom += "(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,";
                        strCom += "SPrice*Counts*CountFlag*1.0 Price,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,";
                        strCom += "(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,";
                        strCom += "BuyTime InTime,MenuID,ClassID,(SELECT IsDiscount FROM ViewMenuList WHERE MenuID=TBConsumList.MenuID) IsDiscount,BuyFlag,CountFlag,CPrice,MPrice,InputID,OrderNo ";
                        strCom += "FROM TBConsumList WHERE InputID='" + EscapeSql(txtInputID.Text.Trim()) + "' ORDER BY OrderNo";
                    }
                }
                // Whichever branch ran, strCom now holds the item query, and its result becomes
                // the grid's data.
                DataTable ConsumTable = SqlHelper.ExecuteTables(strCom);
                gvConsum.DataSource = ConsumTable;

                //游打折类型
                strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault ";
                strCom += "FROM TBDiscountType WHERE UseYn=0";
                DataTable table = SqlHelper.ExecuteTables(strCom);
                // Ordinary consumption (ID "0") is inserted at index 0, and member-price discount
                // (ID "10") is appended last. btnFind_Click relies on these positions, because it
                // selects by index.
                DataRow row = table.NewRow();
                row["DiscountID"] = "0";
                row["DiscountName"] = "普通消费";
                row["IsDefault"] = "0";
                table.Rows.InsertAt(row, 0);
                row = table.NewRow();
                row["DiscountID"] = "10";
                row["DiscountName"] = "按会员价打折";
                row["IsDefault"] = "0";
                table.Rows.Add(row);
                cmbDisCount.DataSource = table;
                cmbDisCount.DisplayMember = "DiscountName";
                cmbDisCount.ValueMember = "DiscountID";
                // When several rows are flagged as default, the first one returned wins. With none
                // flagged, ordinary consumption "0" is selected. The value is given in the column's
                // own type: Mono's ComboBox matches it with Equals, so the text "0" finds no row.
                DataRow[] foundRow = table.Select("IsDefault='1'");
                if (foundRow.Length > 0)
                {
                    cmbDisCount.SelectedValue = foundRow[0]["DiscountID"];
                }
                else
                {
                    cmbDisCount.SelectedValue = table.Rows[0]["DiscountID"];
                }

                // For a single table, the deposit is that check-in's Deposit, or 0.0 when no
                // check-in row is found.
                if (btnOK.Tag.ToString().Trim() == "")
                {
                    strCom = "SELECT Deposit FROM TBCheckIn WHERE InputID='" + EscapeSql(txtInputID.Text) + "'";
                    DataTable dtD = SqlHelper.ExecuteTables(strCom);
                    if (dtD.Rows.Count > 0)
                    {
                        txtDeposit.Text = Convert.ToDecimal(dtD.Rows[0]["Deposit"].ToString()).ToString("0.0");
                    }
                    else
                    {
                        txtDeposit.Text = "0.0";
                    }
                }
                else
                {
                    txtDeposit.Text = "0.0";
                    // For a group, the deposits of every TBCheckIn row with this GroupID are
                    // summed, with no filter on table state.
                    strCom = "SELECT Deposit FROM TBCheckIn WHERE GroupID='" + EscapeSql(btnOK.Tag.ToString().Trim()) + "'";
                    DataTable dtD = SqlHelper.ExecuteTables(strCom);
                    for (int a = 0; a < dtD.Rows.Count; a++)
                    {
                        txtDeposit.Text = Convert.ToDecimal(Convert.ToDecimal(txtDeposit.Text) + Convert.ToDecimal(dtD.Rows[a]["Deposit"].ToString())).ToString("0.0");
                    }
                }

                // The discount change handler was silenced during binding, so the discount figures
                // are computed here once, explicitly.
                CheckDosCoutInfo();
                if (ParamInfo.KEXIAN != "0")
                {
                    // Opens the display on port "COM" plus the configured number, at 2400 baud
                    // with 8 data bits and one stop bit, and first shows the total from txtPriceY.
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPriceY.Text);
                }
                cmbZhifu.DataSource = SqlHelper.ExecuteTables("SELECT RingID,RingName0 FROM TBServiceRing");
                cmbZhifu.DisplayMember = "RingName0";
                cmbZhifu.ValueMember = "RingID";
                // When LOGIN_GUBUM is 0, the checkbox is forced off and locked.
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    chkKaquan.Checked = false;
                    chkKaquan.Enabled = false;
                }
                listener.Start();
                // The card-input mode decides how a card number can be entered. "0" allows typing
                // both the card and the password; "1" leaves the card box enabled but read-only
                // and clears and disables the password; "2" disables both. Any other value leaves
                // the designer settings.
                if (ParamInfo.WRITECARDID == "0")
                {
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly = false;
                    txtPWCC.Enabled = true;
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    txtCardCC.Enabled = true;
                    txtCardCC.ReadOnly = true;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    txtCardCC.Enabled = false;
                    txtCardCC.ReadOnly = false;
                    txtPWCC.Text = "";
                    txtPWCC.Enabled = false;
                }
                // Only past this point do the discount combo and the received-amount box react to
                // changes.
                strFlag = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 数据格式初始化
        /// <summary>
        /// Resets every amount box to "0.0" and clears member and tag state before Load fills them.
        /// The table name is read again here from TBTableList.
        /// </summary>
        private void FomartControl()
        {
            txtInputID.Text = "";
            txtTable.Text = SqlHelper.ExecuteScalar("SELECT TableName" + ParamInfo.LANGUAGE_FLAG + " TableName FROM TBTableList WHERE TableID='" + EscapeSql(id_) + "'").ToString();
            txtPrice.Text = "0.0";
            txtDisCount.Text = "";
            // Typing a member card number is allowed only in card-input mode "0".
            if (ParamInfo.WRITECARDID == "0")
            {
                txtDisCount.Enabled = true;
            }
            else
            {
                txtDisCount.Enabled = false;
            }
            btnFind.Tag = "";
            txtDisCount.Tag = "";
            txtName.Text = "";
            txtName.Tag = "";
            txtPoint.Text = "0.0";
            txtMin.Text = "0.0";
            txtService.Text = "0.0";
            txtSale.Text = "0.0";
            txtDeposit.Text = "0.0";
            txtPriceY.Text = "0.0";
            txtPriceF.Text = "0.0";
            txtPriceL.Text = "0.0";
            txtCard.Text = "0.0";
            txtCoupon.Text = "0.0";
            txtGua.Text = "0.0";
            txtGua.Tag = "";
            txtSy.Text = "0.0";
            txtMemo.Text = "";
        }
        #endregion

        private void txtPriceF_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter.
            if (e.KeyChar == (char)13)
            {
                btnOK.Select();
            }
        }

        private void cmbDisCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignores selection changes raised while Load is binding the combo.
                if (strFlag == 1)
                {
                    return;
                }
                CheckDosCoutInfo();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                // Member cards need the server; PING_YN must be "1", or the lookup is refused.
                if (ParamInfo.PING_YN != "1")
                {
                    MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
                    return;
                }
                // An empty card box clears the current member. It unlocks the discount combo and
                // the coupon option and recomputes, without calling the server.
                if (txtDisCount.Text.Trim() == "")
                {
                    btnFind.Tag = "";
                    txtDisCount.Tag = "";
                    txtName.Text = "";
                    txtPoint.Text = "0.0";
                    txtPoint.Tag = "";
                    cmbDisCount.Enabled = true;
                    chkCoupon.Enabled = true;
                    CheckDosCoutInfo();
                    return;
                }
                TortaVo.Common.Controls.LoadingHelper.ShowLoadingScreen();
                // A result of "0" means the card was not found. Any other result is a single
                // string whose fields are separated by '≌'.
                string row = gf.getServerMemberInfoByCard(txtDisCount.Text);
                if (row == "0")
                {
                    ShowMsg("会员卡号不正确！");
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                string[] dtM = row.Split('≌');
                // A card whose fields 13 and 14 are both zero is rejected.
                if (Convert.ToDecimal(dtM[13]) == 0 && Convert.ToDecimal(dtM[14]) == 0)
                {
                    ShowMsg("只有积分卡或打折卡才能使用！");
                    TortaVo.Common.Controls.LoadingHelper.CloseForm();
                    return;
                }
                // Attaching a member resets any card payment already entered, so the two cannot
                // both stay in effect.
                chkCard.Checked = false;
                txtCard.Text = "0.0";
                txtCard.Tag = "";
                // The card number moves into btnFind.Tag and the input box is cleared, so later
                // code reads the active card from the tag.
                btnFind.Tag = txtDisCount.Text;
                txtDisCount.Tag = dtM[14];
                txtDisCount.Text = "";
                // Field 14 is used as a position in the discount list, not as a DiscountID, so the
                // list order built in Load matters.
                cmbDisCount.SelectedIndex = Convert.ToInt32(dtM[14]);
                txtName.Text = dtM[1];
                txtName.Tag = dtM[0];
                txtPoint.Text = dtM[8];
                txtPoint.Tag = dtM[13];
                // The loading screen is closed on every exit path, including the catch, so it
                // cannot remain over the form.
                CheckDosCoutInfo();
                TortaVo.Common.Controls.LoadingHelper.CloseForm();
            }
            catch (Exception ex)
            {
                TortaVo.Common.Controls.LoadingHelper.CloseForm();
                MessageBox.Show(ex.Message);
            }
        }

        private void btnFind_MouseHover(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind2;
        }

        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            btnFind.BackgroundImage = Properties.Resources.btnFind1;
        }

        /// <summary>
        /// Whenever the search button receives focus, focus moves straight on to the
        /// received-amount box.
        /// </summary>
        private void btnFind_Enter(object sender, EventArgs e)
        {
            txtPriceF.Focus();
            txtPriceF.Select(0, txtPriceF.Text.Length);
        }

        #region 键盘按键事件
        /// <summary>
        /// Handles shortcut keys before child controls see them. Each key handled here returns
        /// true, which consumes it.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F2:
                    txtPriceF.Focus();
                    txtPriceF.Select(0, txtPriceF.Text.Length);
                    return true;
                case Keys.F5:
                    PrintTag();
                    return true;
                // Enter starts checkout only when no popup payment panel is open and the member
                // card box is not focused. Even when nothing runs, Enter is still consumed.
                case Keys.Return:
                    if (!pnlGZ.Visible && !pnlDJ.Visible && !pnlCC.Visible && !pnlDJJ.Visible && !pnlWX.Visible && txtDisCount.Focused == false)
                    {
                        GetCheckOut("0", 0);
                    }
                    return true;
                case Keys.Escape:
                    // Escape closes the form with a Cancel result.
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region 计价方式
        /// <summary>
        /// Recomputes change through ZhaoLing on every edit. The display shows the received amount
        /// only after Load has finished, and only when a display port is configured.
        /// </summary>
        private void txtPriceF_TextChanged(object sender, EventArgs e)
        {
            ZhaoLing();
            if (ParamInfo.KEXIAN != "0" && strFlag == 0)
            {
                disliay.DispiayType = CustomerDispiayType.Recive;
                disliay.DisplayData(txtPriceF.Text);
            }
        }
        #endregion

        #region 组控件事件
        /// <summary>
        /// Clicking the group area closes every popup panel. A payment checkbox whose amount is
        /// still exactly "0.0" is unticked, so opening a panel without entering anything undoes the
        /// choice.
        /// </summary>
        private void groupBox_Click(object sender, EventArgs e)
        {
            pnlCC.Visible = false;
            if (txtCard.Text == "0.0")
            {
                // The text is compared exactly with "0.0", the format used throughout this form; a
                // value such as "0" or "0.00" would keep the box ticked.
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            pnlDJJ.Visible = false;
            if (txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlGZ.Visible = false;
            if (txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
            }
            pnlDJ.Visible = false;
            pnlSY.Visible = false;
            pnlWX.Visible = false;
        }

        /// <summary>
        /// Does the same as groupBox_Click when the grid is clicked, and also clears txtGua.Tag
        /// when that amount is "0.0".
        /// </summary>
        private void gvConsum_MouseClick(object sender, MouseEventArgs e)
        {
            pnlCC.Visible = false;
            if (txtCard.Text == "0.0")
            {
                chkCard.Checked = false;
                txtCard.Tag = "";
            }
            pnlDJJ.Visible = false;
            if (txtCoupon.Text == "0.0")
            {
                chkCoupon.Checked = false;
            }
            pnlGZ.Visible = false;
            if (txtGua.Text == "0.0")
            {
                chkGua.Checked = false;
                txtGua.Tag = "";
            }
            pnlSY.Visible = false;
            pnlDJ.Visible = false;
            pnlWX.Visible = false;
        }
        #endregion
    }

}
