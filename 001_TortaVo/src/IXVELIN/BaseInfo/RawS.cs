/*
 * Edits one raw-material record and creates new ones, stored as a TBMenuList row plus a
 * TBMenuSpeck row with SpeckID 1 that holds its cost price. The constructor's id chooses the mode:
 * an empty id means create, any other value means edit that MenuID. On load the unit list is bound
 * first, then the record is read into the fields, and the save button is disabled for LOGIN_GUBUM
 * 0 or 1. Saving validates the fields, then inserts both rows or updates them. The lookup code is
 * built by GetPYString, which keeps ASCII and maps other characters through GetPYChar to one
 * letter each.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.OBRILIO;

#endregion

namespace TortaVo.IXVELIN.BaseInfo {
    public partial class RawS : BaseForm {
        /// <summary>
        /// Empty means create mode. It is set only in the constructor and decides both how the form
        /// is filled and whether saving inserts or updates.
        /// </summary>
        private string      id_ = "";
        // 原材料为 ClassID 3；消耗品（ConsumablesS）沿用此窗体，ClassID 1
        protected string    classID  = "3";
        /// <summary>
        /// Put into the validation and success messages in btnSave_Click.
        /// </summary>
        protected string    itemName = "原材料";

        /// <summary>
        /// Pass "" to create a record, or an existing MenuID to edit it.
        /// </summary>
        public RawS(string id) {
            InitializeComponent();
            id_ = id;
        }

        private void RawS_Load(object sender, EventArgs e) {
            try {
                // Units must be bound before GetRaw runs, because GetRaw selects the stored UnitID
                // through SelectedValue, which can only match an item already in the list.
                GetUnitInfo();
                GetRaw();

                //程序试用版和正式版时有些功能无法操作
                //==================================================================================
                if (ParamInfo.LOGIN_GUBUM == 0) {
                    // For edition 0 saving is blocked. The link reads "upgrade" when REG_YN is 1
                    // and "register" otherwise, the same test syslink_LinkClicked uses to choose
                    // which dialog to open.
                    btnSave.Enabled = false;
                    sysmsg.Text     = "免费版无法使用此功能！";
                    sysmsg.Visible  = true;
                    if (ParamInfo.REG_YN == 1) {
                        syslink.Text = "马上升级";
                    }
                    else {
                        syslink.Text = "马上注册";
                    }
                    syslink.Visible = true;
                }
                else if (ParamInfo.LOGIN_GUBUM == 1) {
                    // Edition 1 is blocked too, but is always offered an upgrade. For any other
                    // LOGIN_GUBUM value Save stays enabled and the notice stays hidden.
                    btnSave.Enabled = false;
                    sysmsg.Text     = "专业版无法使用此功能！";
                    sysmsg.Visible  = true;
                    syslink.Text    = "马上升级";
                    syslink.Visible = true;
                }
                //==================================================================================
            }
            catch (Exception ex) {
                // A failure in either load step is shown, and the form stays open with whatever
                // had been filled before the failure.
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void syslink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // REG_YN 1 opens the purchase dialog and any other value opens registration, matching
            // the link text set in RawS_Load.
            if (ParamInfo.REG_YN == 1) {
                new BuyService().ShowDialog();
            }
            else {
                new Register().ShowDialog();
            }
        }

        /// <summary>
        ///     取得原材料信息
        /// </summary>
        private void GetRaw() {
            try {
                DataTable dt;

                // Create mode blanks the fields and leaves the ID editable. The price starts at
                // "0", so it passes the decimal check in btnSave_Click if it is left untouched.
                if (id_ == "") {
                    txtID.Text    = "";
                    txtID.Enabled = true;
                    txtName0.Text = "";
                    txtName1.Text = "";
                    txtCPrice.Text = "0";
                }
                else {
                    // The cost price comes from a subquery on the SpeckID 1 spec row. Single
                    // quotes in the id are doubled so that the literal stays closed.
                    strCom = "SELECT  MenuName0,MenuName1,UnitID," +
                             "(select CPrice from TBMenuSpeck where MenuID=TBMenuList.MenuID and SpeckID=1) CPrice " +
                             "FROM TBMenuList WHERE MenuID='" + id_.Replace("'", "''") + "'";

                    dt = SqlHelper.ExecuteTables(strCom);
                    if (dt.Rows.Count > 0) {
                        // Setting txtName0 fires txtName0_TextChanged, which overwrites txtName1.
                        // The next line must therefore come after it so the stored MenuName1
                        // survives.
                        txtName0.Text = dt.Rows[0]["MenuName0"].ToString();
                        txtName1.Text = dt.Rows[0]["MenuName1"].ToString();
                        cmbUnitID.SelectedValue = dt.Rows[0]["UnitID"].ToString();
                        txtCPrice.Text = dt.Rows[0]["CPrice"].ToString();
                    }
                    else {
                        // With no matching row the fields are blanked, but the ID below is still
                        // locked, so a save goes down the update path for this id.
                        txtName0.Text = "";
                        txtName1.Text = "";
                        txtCPrice.Text = "0";
                    }

                    txtID.Text    = id_;
                    // The ID is locked in edit mode because both UPDATE statements key on it.
                    txtID.Enabled = false;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        ///     取得计量单位信息
        /// </summary>
        private void GetUnitInfo() {
            try {
                // Only units with UseYn=0 are offered, so a record whose unit is not among them
                // finds no matching item.
                strCom = "SELECT * FROM TBUnit WHERE UseYn=0";
                cmbUnitID.DataSource    = SqlHelper.ExecuteTables(strCom);
                // The display column is chosen by appending the language flag to "UnitName"; for
                // example, a flag of 0 selects UnitName0.
                cmbUnitID.DisplayMember = "UnitName" + ParamInfo.LANGUAGE_FLAG;
                cmbUnitID.ValueMember   = "UnitID";
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        ///     保存原材料数据
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            GPParameter[] pValue;

            try {
                // The checks run in this order: ID, first name, then price. Each one focuses the
                // offending field and stops the save before any database work.
                if (txtID.Text.Trim() == "") {
                    ShowMsg("请输入" + itemName + "代码！");
                    txtID.Focus();
                    return;
                }
                if (txtName0.Text.Trim() == "") {
                    ShowMsg("请输入" + itemName + "名称！");
                    txtName0.Focus();
                    return;
                }
                decimal cPrice;
                // Any text that will not parse as a decimal, such as "" or "1,2,3x", is rejected
                // here, so the price parameters below only ever receive text that parsed.
                if (!decimal.TryParse(txtCPrice.Text.Trim(), out cPrice)) {
                    ShowMsg("请输入正确的进价！");
                    txtCPrice.Focus();
                    return;
                }
                if (txtName1.Text.Trim() == "") {
                    // An empty second name is filled from the first before either the INSERT or
                    // the UPDATE uses it.
                    txtName1.Text = txtName0.Text;
                }

                if (id_.Trim() == "") {
                    // A new ID is refused if any TBMenuList row already uses it. Quotes are
                    // doubled as in GetRaw.
                    strCom = "SELECT COUNT(*) FROM TBMenuList WHERE MenuID='" + txtID.Text.Trim().Replace("'", "''") + "'";
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom).ToString()) > 0) {
                        ShowMsg("此编号已经使用，请设定其它编号！");
                        return;
                    }
                    else {
                        // A raw material is stored as a TBMenuList row with ClassID 3 (a consumable 1), not for
                        // sale and stock-tracked, with the other flags at zero. The lookup code is
                        // taken from the first name in upper case.
                        pValue    = new GPParameter[22];
                        pValue[0] = new GPParameter("@MenuID", txtID.Text.Trim());
                        pValue[1] = new GPParameter("@MenuName0", txtName0.Text);
                        pValue[2] = new GPParameter("@MenuName1", txtName1.Text);
                        pValue[3] = new GPParameter("@QueryID", GetPYString(txtName0.Text).ToUpper());
                        pValue[4] = new GPParameter("@ClassID", classID);
                        pValue[5] = new GPParameter("@UnitID", cmbUnitID.SelectedValue);
                        pValue[6] = new GPParameter("@Rate", "0");
                        pValue[7] = new GPParameter("@OrderID", "1");
                        pValue[8] = new GPParameter("@RemarkName0", "");
                        pValue[9] = new GPParameter("@RemarkName1", "");
                        pValue[10] = new GPParameter("@IsSale", "0");
                        pValue[11] = new GPParameter("@PlaceID", "");
                        pValue[12] = new GPParameter("@IsCompo", "0");
                        pValue[13] = new GPParameter("@IsStock", "1");
                        pValue[14] = new GPParameter("@AlarmStock", "0");
                        pValue[15] = new GPParameter("@IsDiscount", "0");
                        pValue[16] = new GPParameter("@IsStop", "0");
                        pValue[17] = new GPParameter("@IsSeason", "0");
                        pValue[18] = new GPParameter("@IsService", "0");
                        pValue[19] = new GPParameter("@IsMCount", "0");
                        pValue[20] = new GPParameter("@IsShowClient", "0");
                        pValue[21] = new GPParameter("@useYn", "0");
                        strCom = "INSERT INTO TBMenuList ";
                        strCom += "(MenuID,MenuName0,MenuName1,QueryID,ClassID,UnitID,Rate,OrderID,RemarkName0,RemarkName1,IsSale,PlaceID,IsCompo,IsStock,AlarmStock,IsDiscount,IsStop,IsSeason,IsService,IsMCount,IsShowClient,useYn)";
                        strCom += "VALUES";
                        strCom += "(@MenuID,@MenuName0,@MenuName1,@QueryID,@ClassID,@UnitID,@Rate,@OrderID,@RemarkName0,@RemarkName1,@IsSale,@PlaceID,@IsCompo,@IsStock,@AlarmStock,@IsDiscount,@IsStop,@IsSeason,@IsService,@IsMCount,@IsShowClient,@useYn)";
                        SqlHelper.ExecuteNonQuery(strCom, pValue);

                        // The spec row with SpeckID 1 is the one GetRaw reads CPrice from. Its
                        // sale price, member price and stock all start at zero.
                        pValue    = new GPParameter[9];
                        pValue[0] = new GPParameter("@MenuID", txtID.Text.Trim());
                        pValue[1] = new GPParameter("@SpeckID", "1");
                        pValue[2] = new GPParameter("@SpeckName", "");
                        pValue[3] = new GPParameter("@SPrice", "0");
                        pValue[4] = new GPParameter("@CPrice", txtCPrice.Text);
                        pValue[5] = new GPParameter("@MPrice", "0");
                        pValue[6] = new GPParameter("@Stock", "0");
                        pValue[7] = new GPParameter("@IsSale", "0");
                        pValue[8] = new GPParameter("@AlarmStock", "0");
                        strCom = "INSERT INTO TBMenuSpeck (MenuID,SpeckID,SpeckName,SPrice,CPrice,MPrice,Stock,IsSale,AlarmStock)" +
                                 "VALUES(@MenuID,@SpeckID,@SpeckName,@SPrice,@CPrice,@MPrice,@Stock,@IsSale,@AlarmStock)";
                        SqlHelper.ExecuteNonQuery(strCom, pValue);

                        ShowMsg(itemName + "信息新建成功！");
                        // id_ is still empty here, so GetRaw clears the fields for the next entry
                        // and the form stays open.
                        GetRaw();
                    }
                }
                else {
                    // An edit changes only the names, the lookup code (rebuilt from the first
                    // name) and the unit. ClassID and the flags set at creation stay as they were.
                    pValue    = new GPParameter[5];
                    pValue[0] = new GPParameter("@MenuID", txtID.Text.Trim());
                    pValue[1] = new GPParameter("@MenuName0", txtName0.Text);
                    pValue[2] = new GPParameter("@MenuName1", txtName1.Text);
                    pValue[3] = new GPParameter("@QueryID", GetPYString(txtName0.Text).ToUpper());
                    pValue[4] = new GPParameter("@UnitID", cmbUnitID.SelectedValue);
                    strCom = "UPDATE TBMenuList SET MenuName0=@MenuName0,MenuName1=@MenuName1,QueryID=@QueryID,UnitID=@UnitID WHERE MenuID=@MenuID";
                    SqlHelper.ExecuteNonQuery(strCom, pValue);

                    // The cost price is written back to the same SpeckID 1 row that GetRaw reads.
                    pValue    = new GPParameter[3];
                    pValue[0] = new GPParameter("@MenuID", txtID.Text.Trim());
                    pValue[1] = new GPParameter("@SpeckID", "1");
                    pValue[2] = new GPParameter("@CPrice", txtCPrice.Text);
                    strCom = "update TBMenuSpeck set CPrice=@CPrice where MenuID=@MenuID and SpeckID=@SpeckID";
                    SqlHelper.ExecuteNonQuery(strCom, pValue);

                    ShowMsg(itemName + "信息修改成功！");
                    // After an edit the form closes, while after a create it stays open.
                    Close();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void txtName0_TextChanged(object sender, EventArgs e) {
            // Every edit to the first name overwrites the second name, which is hidden in the form
            // layout, so it normally follows the first name.
            txtName1.Text = txtName0.Text;
        }

        /// <summary>
        ///     取得汉字拼音码的函数
        /// </summary>
        /// <param name="str">输入要进行转换的来源字符串，并返回转换后的拼音码字符串</param>
        public static string GetPYString(string str) {
            string Result        = "";
            string StrTemp       = "";
            char   p             = (char) 0;
            string OriginalString = str;

            // Each character adds one character to the result. For example, "AB（x）" gives "AB(x)",
            // and an empty string gives "".
            for (int i = 0; i < OriginalString.Length; i++) {
                p = OriginalString[i];
                // Printable ASCII and spaces are kept as they are, and only the full-width
                // parentheses among the rest are converted to ASCII ones.
                if (p >= '!' && p <= '~' || p == ' ' || p == '）' || p == '（') {
                    if (p == '）' || p == '（') {
                        if (p == '（') Result += '(';
                        if (p == '）') Result += ')';
                    }
                    else Result += p.ToString();
                }
                else {
                    // Every other character is replaced by the single letter or "*" that GetPYChar
                    // returns.
                    StrTemp = GetPYChar(p.ToString());
                    Result  += StrTemp;
                }
            }

            return Result;
        }

        /// <summary>
        ///     取得汉字的拼音码的首字母
        /// </summary>
        /// <param name="c">输入单个汉字，并返回转换后的拼音码字符串</param>
        public static string GetPYChar(string c) {
            // Builds a single upper-case letter from the two GB2312 bytes of one character. The checks run in order, and every range test is an
            // exclusive upper bound that relies on all the earlier tests having failed, so
            // reordering them changes the results.
            byte[] ZW;
            ZW = new byte[2];

            //得到GB2312编码的字节数组
            ZW = System.Text.Encoding.GetEncoding("GB2312").GetBytes(c);

            // The two bytes form one number, high byte first. For example, bytes 0xB0 and 0xA1
            // give 176*256+161 = 45217 = 0xB0A1. That fails the "*" test, passes the next one, and
            // yields "A".
            int i = ((ZW[0]) * 256 + (ZW[1]));
            // These four exact codes are tested first. Each is above 0xD7FA (58557 is 0xE4BD, for
            // instance), so without these tests they would fall through to "*".
            if (i == 58557) {
                return "H";
            }
            if (i == 63182) {
                return "X";
            }
            if (i == 60105) {
                return "S";
            }
            if (i == 59627) {
                return "H";
            }
            // Anything below 0xB0A1 gives "*". The letters I, U and V have no range in the chain
            // below.
            if (i < 0xB0A1) {
                return "*";
            }
            if (i < 0xB0C5) {
                return "A";
            }
            if (i < 0xB2C1) {
                return "B";
            }
            if (i < 0xB4EE) {
                return "C";
            }
            if (i < 0xB6EA) {
                return "D";
            }
            if (i < 0xB7A2) {
                return "E";
            }
            if (i < 0xB8C1) {
                return "F";
            }
            if (i < 0xB9FE) {
                return "G";
            }
            if (i < 0xBBF7) {
                return "H";
            }
            if (i < 0xBFA6) {
                return "J";
            }
            if (i < 0xC0AC) {
                return "K";
            }
            if (i < 0xC2E8) {
                return "L";
            }
            if (i < 0xC4C3) {
                return "M";
            }
            if (i < 0xC5B6) {
                return "N";
            }
            if (i < 0xC5BE) {
                return "O";
            }
            if (i < 0xC6DA) {
                return "P";
            }
            if (i < 0xC8BB) {
                return "Q";
            }
            if (i < 0xC8F6) {
                return "R";
            }
            if (i < 0xCBFA) {
                return "S";
            }
            if (i < 0xCDDA) {
                return "T";
            }
            if (i < 0xCEF4) {
                return "W";
            }
            if (i < 0xD1B9) {
                return "X";
            }
            if (i < 0xD4D1) {
                return "Y";
            }
            if (i < 0xD7FA) {
                return "Z";
            }
            // Codes at or above 0xD7FA, other than the four handled above, also give "*".
            return "*";
        }

        private void txtID_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter (13) moves focus in the order ID, first name, second name, unit, price, and
            // finally the save button.
            if (e.KeyChar == 13) {
                txtName0.Select();
            }
        }

        private void txtName0_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == 13) {
                txtName1.Select();
            }
        }

        private void txtName1_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == 13) {
                cmbUnitID.Select();
            }
        }

        private void cmbUnitID_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == 13) {
                txtCPrice.Select();
            }
        }

        private void txtCPrice_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == 13) {
                // Enter on the price only focuses Save; a further Enter or a click is needed to
                // save.
                btnSave.Select();
            }
        }
    }
}
