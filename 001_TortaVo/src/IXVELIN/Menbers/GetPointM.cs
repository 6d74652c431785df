/*
 * Records one of two things against a member found by card number: a typed point amount, or a list
 * of goods with their summed point cost. A server lookup fills MID and the name and point labels,
 * then loads that member's history page in the embedded browser. The goods on offer come from the
 * local TBGetPoint table and appear in the left grid. The add, remove and double-click handlers
 * move single units into dtSet, an in-memory table bound to the right grid. Saving, or giving a
 * typed amount, posts to the same SetMemberPoint endpoint and then clears dtSet and re-reads the
 * member. ParamInfo.WRITECARDID sets how the card number arrives: typed by hand, from the
 * ScanerHook listener, or read through M1Card.
 */
namespace TortaVo.IXVELIN.Menbers
{
    using TortaVo.Common.Controls;
    using TortaVo.Common.Function;
    using TortaVo.Properties;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Windows.Forms;

    public class GetPointM : BaseForm
    {
        /// <summary>
        /// Holds the selected goods, one row per goods ID. SetTable builds it with columns
        /// GoodsID1, GoodsName1, Num1 and MinusPoint1 and binds it to gvPoint1. Num1 is the unit
        /// count and MinusPoint1 is the unit points times Num1.
        /// </summary>
        private DataTable dtSet;
        private TextBox txtID;
        private Label lbID;
        private Button btnFind;
        private GroupBox gbPoint;
        private GroupBox gpPoint1;
        private GroupBox gbPoint3;
        private Button btnDel;
        private Button btnAdd;
        private ImageButton btnNewPoint;
        private ImageButton btnSave;
        private DataGridView gvPointGoods;
        private DataGridView gvPoint1;
        private Label lbName;
        private Label lbName1;
        private Label lbPoint1;
        private Label lbPoint;
        private ImageButton btnAddPoint;
        private GroupBox groupBox1;
        private TextBox txtPoint;
        private Label label1;
        private DataGridViewTextBoxColumn GoodsID;
        private DataGridViewTextBoxColumn GoodsName;
        private DataGridViewTextBoxColumn MinusPoint;
        private DataGridViewTextBoxColumn MaxNum;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn GoodsID1;
        private DataGridViewTextBoxColumn GoodsName1;
        private DataGridViewTextBoxColumn Num1;
        private DataGridViewTextBoxColumn MinusPoint1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private WebBrowser webBrowser1;
        /// <summary>
        /// Delivers scanned codes through ScanerEvent. The constructor subscribes to it, Load
        /// starts it and FormClosing stops it, each only when WRITECARDID is "1".
        /// </summary>
        private ScanerHook listener = new ScanerHook();
        /// <summary>
        /// Member ID returned by the lookup. Empty means no member is selected, and both posting
        /// handlers refuse to run while it is empty.
        /// </summary>
        private string MID = "";
        private IContainer components = null;

        public GetPointM()
        {
            this.InitializeComponent();
            // Subscribing only in mode "1" matches the one mode in which Load starts the listener.
            if (ParamInfo.WRITECARDID == "1")
            {
                this.listener.ScanerEvent += new ScanerHook.ScanerDelegate(this.Listener_ScanerEvent);
            }
        }

        /// <summary>
        /// Adds one unit of the goods selected in gvPointGoods to dtSet.
        /// gvPointGoods_CellMouseDoubleClick repeats the same steps.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.gvPointGoods.CurrentRow != null)
                {
                    string str = this.gvPointGoods.CurrentRow.Cells["GoodsID"].Value.ToString();
                    string str2 = this.gvPointGoods.CurrentRow.Cells["GoodsName"].Value.ToString();
                    string str3 = this.gvPointGoods.CurrentRow.Cells["MinusPoint"].Value.ToString();
                    string str4 = this.gvPointGoods.CurrentRow.Cells["MaxNum"].Value.ToString();
                    // Looks for an existing row for this goods, so a repeated add raises its count
                    // instead of adding a second row.
                    DataRow[] rowArray = this.dtSet.Select("GoodsID1=" + str);
                    if (rowArray.Length > 0)
                    {
                        // A MaxNum of 0 means no limit. Otherwise the add is refused once the
                        // count has reached MaxNum. With MaxNum 3 and Num1 already 3 the message
                        // is shown; with Num1 at 2 the add goes ahead.
                        if ((Convert.ToInt32(str4) != 0) && (Convert.ToInt32(str4) <= Convert.ToInt32(rowArray[0]["Num1"].ToString())))
                        {
                            this.ShowMsg("赠送物品数量不能大于最大赠送数量！");
                            return;
                        }
                        rowArray[0]["Num1"] = Convert.ToInt32(rowArray[0]["Num1"]) + 1;
                        // Points are recomputed from the unit value, not accumulated: a unit value
                        // of 5 with Num1 now 3 gives MinusPoint1 15.
                        rowArray[0]["MinusPoint1"] = Convert.ToDecimal(str3) * Convert.ToInt32(rowArray[0]["Num1"]);
                    }
                    else
                    {
                        DataRow row = this.dtSet.NewRow();
                        row["GoodsID1"] = str;
                        row["GoodsName1"] = str2;
                        // A new row starts at one unit, so its points equal the unit value.
                        row["Num1"] = 1;
                        row["MinusPoint1"] = str3;
                        this.dtSet.Rows.Add(row);
                    }
                    // Rebinding after each change refreshes the right grid.
                    this.gvPoint1.DataSource = this.dtSet;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Hover images: MouseMove shows the highlighted image and MouseLeave restores the normal
        /// one. btnDel and btnFind follow the same pattern.
        /// </summary>
        private void btnAdd_MouseLeave(object sender, EventArgs e)
        {
            this.btnAdd.BackgroundImage = Resources.btnAdd0;
        }

        private void btnAdd_MouseMove(object sender, MouseEventArgs e)
        {
            this.btnAdd.BackgroundImage = Resources.btnAdd1;
        }

        /// <summary>
        /// Records a typed point amount for the current member through SetMemberPoint, with the
        /// goods text fixed to the point-gift label and num set to 1. The checks run in order:
        /// server reachable (PING_YN "1"), member selected, amount entered, amount parses as an
        /// int.
        /// </summary>
        private void btnAddPoint_Click(object sender, EventArgs E)
        {
            string strmid;
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用此功能！");
            }
            else if (this.MID == "")
            {
                this.ShowMsg("请选择会员信息！");
                this.txtPoint.Focus();
            }
            else if (this.txtPoint.Text.Trim() == "")
            {
                this.ShowMsg("请输入赠送积分！");
                this.txtPoint.Focus();
            }
            else
            {
                int result = 0;
                // Only whole numbers pass; input such as "12.5" or "abc" is rejected before
                // anything is sent.
                if (!int.TryParse(this.txtPoint.Text, out result))
                {
                    this.ShowMsg("请正确输入赠送积分！");
                    this.txtPoint.Focus();
                }
                else
                {
                    LoadingHelper.ShowLoadingScreen();
                    // The request carries the shop VPN_ID, the member ID, the operator ID and
                    // name, and the amount exactly as typed.
                    NameValueCollection postValues = new NameValueCollection();
                    postValues.Add("sid", ParamInfo.VPN_ID);
                    postValues.Add("mid", this.MID);
                    postValues.Add("goods", "赠送积分");
                    postValues.Add("num", "1");
                    postValues.Add("point", this.txtPoint.Text);
                    postValues.Add("uid", ParamInfo.USER_ID);
                    postValues.Add("unm", ParamInfo.USER_NAME);
                    try
                    {
                        LoadingHelper.CloseForm();
                        strmid = this.LoadingYun(postValues, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetMemberPoint/0");
                        // Any reply that contains "OK" counts as success. Any other reply is shown
                        // to the user as the message.
                        if (strmid.Trim().IndexOf("OK") > -1)
                        {
                            this.dtSet.Rows.Clear();
                            this.gvPoint1.DataSource = this.dtSet;
                            // In mode "2" the part of the reply after the first '|' is written to
                            // the card. A non-empty result from Write stops the handler before the
                            // member is re-read.
                            if (ParamInfo.WRITECARDID == "2")
                            {
                                M1Card card = new M1Card();
                                if (card.Write(strmid.Split(new char[] { '|' })[1]) != "")
                                {
                                    this.ShowMsg("写入会员卡发生错误，请核实会员卡设备操作正确！");
                                    return;
                                }
                            }
                            // Re-reading the member refreshes the shown balance and the history
                            // page.
                            this.GetMenberInfo();
                            this.ShowMsg("积分赠送成功！");
                        }
                        else
                        {
                            this.ShowMsg(strmid);
                        }
                    }
                    catch (Exception)
                    {
                        LoadingHelper.CloseForm();
                        MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                    }
                    LoadingHelper.CloseForm();
                }
            }
        }

        /// <summary>
        /// Removes one unit of the goods selected in gvPoint1. gvPoint1_CellMouseDoubleClick does
        /// the same.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.gvPoint1.CurrentRow != null)
                {
                    string str = this.gvPoint1.CurrentRow.Cells["GoodsID1"].Value.ToString();
                    object[] objArray1 = new object[] { "GoodsID1=", str };
                    DataRow[] rowArray = this.dtSet.Select(string.Concat(objArray1));
                    if (rowArray.Length > 0)
                    {
                        // The unit value is derived back from the stored total. MinusPoint1 15
                        // with Num1 3 gives 5, which leaves Num1 at 2 and MinusPoint1 at 10.
                        decimal num = Convert.ToDecimal(rowArray[0]["MinusPoint1"]) / Convert.ToInt32(rowArray[0]["Num1"]);
                        rowArray[0]["Num1"] = Convert.ToInt32(rowArray[0]["Num1"]) - 1;
                        rowArray[0]["MinusPoint1"] = Convert.ToDecimal(rowArray[0]["MinusPoint1"]) - num;
                        // Num1 is compared as text, and the row is dropped once its count reaches
                        // zero.
                        if (rowArray[0]["Num1"].ToString() == "0")
                        {
                            this.dtSet.Rows.Remove(rowArray[0]);
                        }
                    }
                    this.gvPoint1.DataSource = this.dtSet;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnDel_MouseLeave(object sender, EventArgs e)
        {
            this.btnDel.BackgroundImage = Resources.btnDel0;
        }

        private void btnDel_MouseMove(object sender, MouseEventArgs e)
        {
            this.btnDel.BackgroundImage = Resources.btnDel1;
        }

        /// <summary>
        /// Member lookup needs the server, so it is refused when PING_YN is not "1".
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用此功能！");
            }
            else
            {
                this.GetMenberInfo();
            }
        }

        /// <summary>
        /// Sends focus back to the card number box whenever the find button gains focus.
        /// </summary>
        private void btnFind_Enter(object sender, EventArgs e)
        {
            this.txtID.Focus();
        }

        private void btnFind_MouseLeave(object sender, EventArgs e)
        {
            this.btnFind.BackgroundImage = Resources.btnFind0;
        }

        private void btnFind_MouseMove(object sender, MouseEventArgs e)
        {
            this.btnFind.BackgroundImage = Resources.btnFind12;
        }

        /// <summary>
        /// Opens the GetPointS dialog and reloads the goods list unless the dialog returns No.
        /// </summary>
        private void btnNewPoint_Click(object sender, EventArgs e)
        {
            try
            {
                if (new GetPointS().ShowDialog() != DialogResult.No)
                {
                    this.GetPointGoodsInfo();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sends every selected goods row for the current member as one SetMemberPoint request. The
        /// point value is the sum of MinusPoint1, and goods is the names joined with a trailing
        /// comma. Rows A (10) and B (5) send "A,B," with point 15, and num is always "1".
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string strmid;
            if (ParamInfo.PING_YN != "1")
            {
                MessageBox.Show("因服务器无法连接，不能使用此功能！");
            }
            else
            {
                strmid = "";
                try
                {
                    if (this.MID == "")
                    {
                        this.ShowMsg("请选择要赠送物品的会员信息！");
                        this.txtID.Focus();
                    }
                    else if (this.dtSet.Rows.Count == 0)
                    {
                        this.ShowMsg("未发现已选赠送物品信息！");
                    }
                    else
                    {
                        decimal d = 0M;
                        string name = "";
                        for (int i = 0; i < this.dtSet.Rows.Count; i++)
                        {
                            // MinusPoint1 is stored as text, so each value is converted to decimal
                            // before it is added.
                            d += Convert.ToDecimal(this.dtSet.Rows[i]["MinusPoint1"].ToString());
                            name = name + this.dtSet.Rows[i]["GoodsName1"].ToString() + ",";
                        }
                        if (name == "")
                        {
                            this.ShowMsg("请选择兑分物品！");
                        }
                        else
                        {
                            LoadingHelper.ShowLoadingScreen();
                            NameValueCollection postValues = new NameValueCollection();
                            postValues.Add("sid", ParamInfo.VPN_ID);
                            postValues.Add("mid", this.MID);
                            postValues.Add("goods", name);
                            postValues.Add("num", "1");
                            postValues.Add("point", d.ToString());
                            postValues.Add("uid", ParamInfo.USER_ID);
                            postValues.Add("unm", ParamInfo.USER_NAME);
                            try
                            {
                                LoadingHelper.CloseForm();
                                strmid = this.LoadingYun(postValues, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetMemberPoint/0");
                                // Success and card-write handling match btnAddPoint_Click. dtSet
                                // is cleared before the card write, so a failed write still leaves
                                // the selection empty.
                                if (strmid.Trim().IndexOf("OK") > -1)
                                {
                                    this.dtSet.Rows.Clear();
                                    this.gvPoint1.DataSource = this.dtSet;
                                    if (ParamInfo.WRITECARDID == "2")
                                    {
                                        M1Card card = new M1Card();
                                        if (card.Write(strmid.Split(new char[] { '|' })[1]) != "")
                                        {
                                            this.ShowMsg("写入会员卡发生错误，请核实会员卡设备操作正确！");
                                            return;
                                        }
                                    }
                                    this.GetMenberInfo();
                                    this.ShowMsg("兑分物品赠送成功！");
                                }
                                else
                                {
                                    this.ShowMsg(strmid);
                                }
                            }
                            catch (Exception)
                            {
                                LoadingHelper.CloseForm();
                                MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                            }
                            LoadingHelper.CloseForm();
                        }
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, if one exists, before the base form disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Looks up the member by card number, fills MID and the labels, and loads the history
        /// page. MID and the labels are cleared first, so a lookup that finds no member leaves none
        /// selected.
        /// </summary>
        private void GetMenberInfo()
        {
            try
            {
                this.lbName1.Text = "";
                this.lbPoint1.Text = "";
                this.MID = "";
                // In mode "2" the box is overwritten with the first '|' field read from the card,
                // so any typed value is ignored.
                if (ParamInfo.WRITECARDID == "2")
                {
                    M1Card card = new M1Card();
                    this.txtID.Text = card.Read(20).Split(new char[] { '|' })[0];
                }
                if (this.txtID.Text.Trim() == "")
                {
                    this.ShowMsg("请输入要查询的会员卡号！");
                    this.txtID.Focus();
                }
                else
                {
                    LoadingHelper.ShowLoadingScreen();
                    NameValueCollection postValues = new NameValueCollection();
                    postValues.Add("sid", ParamInfo.VPN_ID);
                    postValues.Add("cid", this.txtID.Text);
                    try
                    {
                        string str = this.LoadingYun(postValues, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetMenberInfoByPoint/0");
                        // An empty reply means the card number did not resolve to a member.
                        if (str.Trim() == "")
                        {
                            LoadingHelper.CloseForm();
                            this.ShowMsg("会员信息有误！");
                        }
                        else
                        {
                            // Reply fields are separated by '≌'. Field 0 is the member ID, field 1
                            // the name and field 4 the point balance; fields 2 and 3 are not used
                            // here.
                            string[] strArray = str.Split(new char[] { '≌' });
                            this.MID = strArray[0];
                            this.lbName1.Text = strArray[1];
                            this.lbPoint1.Text = strArray[4] + "分";
                            // Starts loading this member's history page in the embedded browser.
                            this.GetPointList(this.MID);
                        }
                        LoadingHelper.CloseForm();
                    }
                    catch (Exception)
                    {
                        LoadingHelper.CloseForm();
                        MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads the goods on offer from TBGetPoint. The name column is chosen by appending
        /// LANGUAGE_FLAG and is aliased back to GoodsName, so the grid's column binding still
        /// matches. btnAdd is enabled only when at least one row exists. Exceptions go back to the
        /// caller, whose handler shows them.
        /// </summary>
        private void GetPointGoodsInfo()
        {
            try
            {
                this.strCom = "SELECT GoodsID,GoodsName" + ParamInfo.LANGUAGE_FLAG + " GoodsName,MinusPoint,MaxNum FROM TBGetPoint";
                this.gvPointGoods.DataSource = SqlHelper.ExecuteTables(this.strCom);
                if (this.gvPointGoods.Rows.Count > 0)
                {
                    this.btnAdd.Enabled = true;
                }
                else
                {
                    this.btnAdd.Enabled = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Points the embedded browser at the history page for the given member ID, passing SHOP_ID
        /// in the query string. The loading screen shown here is closed in
        /// webBrowser1_DocumentCompleted.
        /// </summary>
        private void GetPointList(string mid)
        {
            LoadingHelper.ShowLoadingScreen();
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.Url = new Uri(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/MenberSetPoint/0?sid=" + ParamInfo.SHOP_ID + "&mid=" + mid);
        }

        /// <summary>
        /// Creates dtSet and binds it to gvPoint1. The column names must match the Name and
        /// DataPropertyName of gvPoint1's columns and the names the handlers use in Select and in
        /// row indexers. No DataType is given, so every column holds strings and each read converts
        /// the value.
        /// </summary>
        private void SetTable()
        {
            this.dtSet = new DataTable();
            DataColumn column = new DataColumn("GoodsID1");
            this.dtSet.Columns.Add(column);
            column = new DataColumn("GoodsName1");
            this.dtSet.Columns.Add(column);
            column = new DataColumn("Num1");
            this.dtSet.Columns.Add(column);
            column = new DataColumn("MinusPoint1");
            this.dtSet.Columns.Add(column);
            this.gvPoint1.DataSource = this.dtSet;
        }

        /// <summary>
        /// Stops the scanner listener that Load started in mode "1".
        /// </summary>
        private void GetPointM_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ParamInfo.WRITECARDID == "1")
            {
                this.listener.Stop();
            }
        }

        /// <summary>
        /// Fills the goods grid and creates dtSet, then sets up the card box by WRITECARDID. "0"
        /// makes it editable. "1" makes it read-only, filled by the scanner. "2" disables it,
        /// because GetMenberInfo reads the card instead. Any other value leaves the box as the
        /// designer set it.
        /// </summary>
        private void GetPointM_Load(object sender, EventArgs e)
        {
            try
            {
                this.lbName1.Tag = "";
                this.lbName1.Text = "";
                this.lbPoint1.Text = "";
                this.GetPointGoodsInfo();
                this.SetTable();
                this.txtID.Focus();
                if (ParamInfo.WRITECARDID == "0")
                {
                    this.txtID.Enabled = true;
                    this.txtID.ReadOnly = false;
                }
                else if (ParamInfo.WRITECARDID == "1")
                {
                    this.listener.Start();
                    this.txtID.Enabled = true;
                    this.txtID.ReadOnly = true;
                }
                else if (ParamInfo.WRITECARDID == "2")
                {
                    this.txtID.Enabled = false;
                    this.txtID.ReadOnly = false;
                }
                // Loads the history page with member ID "0" before any member is chosen.
                this.GetPointList("0");
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same steps as btnDel_Click, so each double-click removes one unit.
        /// </summary>
        private void gvPoint1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (this.gvPoint1.CurrentRow != null)
                {
                    string str = this.gvPoint1.CurrentRow.Cells["GoodsID1"].Value.ToString();
                    object[] objArray1 = new object[] { "GoodsID1=", str };
                    DataRow[] rowArray = this.dtSet.Select(string.Concat(objArray1));
                    if (rowArray.Length > 0)
                    {
                        decimal num = Convert.ToDecimal(rowArray[0]["MinusPoint1"]) / Convert.ToInt32(rowArray[0]["Num1"]);
                        rowArray[0]["Num1"] = Convert.ToInt32(rowArray[0]["Num1"]) - 1;
                        rowArray[0]["MinusPoint1"] = Convert.ToDecimal(rowArray[0]["MinusPoint1"]) - num;
                        if (rowArray[0]["Num1"].ToString() == "0")
                        {
                            this.dtSet.Rows.Remove(rowArray[0]);
                        }
                    }
                    this.gvPoint1.DataSource = this.dtSet;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same steps as btnAdd_Click, so each double-click adds one unit under the same MaxNum
        /// limit.
        /// </summary>
        private void gvPointGoods_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (this.gvPointGoods.CurrentRow != null)
                {
                    string str = this.gvPointGoods.CurrentRow.Cells["GoodsID"].Value.ToString();
                    string str2 = this.gvPointGoods.CurrentRow.Cells["GoodsName"].Value.ToString();
                    string str3 = this.gvPointGoods.CurrentRow.Cells["MinusPoint"].Value.ToString();
                    string str4 = this.gvPointGoods.CurrentRow.Cells["MaxNum"].Value.ToString();
                    object[] objArray1 = new object[] { "GoodsID1=", str };
                    DataRow[] rowArray = this.dtSet.Select(string.Concat(objArray1));
                    if (rowArray.Length > 0)
                    {
                        if ((Convert.ToInt32(str4) != 0) && (Convert.ToInt32(str4) <= Convert.ToInt32(rowArray[0]["Num1"].ToString())))
                        {
                            this.ShowMsg("赠送物品数量不能大于最大赠送数量！");
                            return;
                        }
                        rowArray[0]["Num1"] = Convert.ToInt32(rowArray[0]["Num1"]) + 1;
                        rowArray[0]["MinusPoint1"] = Convert.ToDecimal(str3) * Convert.ToInt32(rowArray[0]["Num1"]);
                    }
                    else
                    {
                        DataRow row = this.dtSet.NewRow();
                        row["GoodsID1"] = str;
                        row["GoodsName1"] = str2;
                        row["Num1"] = 1;
                        row["MinusPoint1"] = str3;
                        this.dtSet.Rows.Add(row);
                    }
                    this.gvPoint1.DataSource = this.dtSet;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Designer layout. The handlers index cells by the grid columns' Name values. The
        /// DataPropertyName values bind gvPointGoods to the query columns and gvPoint1 to dtSet, so
        /// renaming any of them breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            DataGridViewCellStyle style5 = new DataGridViewCellStyle();
            DataGridViewCellStyle style6 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GetPointM));
            DataGridViewCellStyle style7 = new DataGridViewCellStyle();
            DataGridViewCellStyle style8 = new DataGridViewCellStyle();
            DataGridViewCellStyle style9 = new DataGridViewCellStyle();
            DataGridViewCellStyle style10 = new DataGridViewCellStyle();
            DataGridViewCellStyle style11 = new DataGridViewCellStyle();
            DataGridViewCellStyle style12 = new DataGridViewCellStyle();
            this.txtID = new TextBox();
            this.lbID = new Label();
            this.gbPoint = new GroupBox();
            this.gvPointGoods = new DataGridView();
            this.GoodsID = new DataGridViewTextBoxColumn();
            this.GoodsName = new DataGridViewTextBoxColumn();
            this.MinusPoint = new DataGridViewTextBoxColumn();
            this.MaxNum = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.btnNewPoint = new ImageButton();
            this.gpPoint1 = new GroupBox();
            this.gvPoint1 = new DataGridView();
            this.GoodsID1 = new DataGridViewTextBoxColumn();
            this.GoodsName1 = new DataGridViewTextBoxColumn();
            this.Num1 = new DataGridViewTextBoxColumn();
            this.MinusPoint1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            this.btnSave = new ImageButton();
            this.gbPoint3 = new GroupBox();
            this.webBrowser1 = new WebBrowser();
            this.lbName = new Label();
            this.btnDel = new Button();
            this.btnAdd = new Button();
            this.btnFind = new Button();
            this.lbName1 = new Label();
            this.lbPoint1 = new Label();
            this.lbPoint = new Label();
            this.btnAddPoint = new ImageButton();
            this.groupBox1 = new GroupBox();
            this.txtPoint = new TextBox();
            this.label1 = new Label();
            this.gbPoint.SuspendLayout();
            ((ISupportInitialize) this.gvPointGoods).BeginInit();
            this.gpPoint1.SuspendLayout();
            ((ISupportInitialize) this.gvPoint1).BeginInit();
            this.gbPoint3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.txtID.Location = new Point(0x1c6, 0x18);
            this.txtID.MaxLength = 20;
            this.txtID.Name = "txtID";
            this.txtID.Size = new Size(0x75, 0x15);
            this.txtID.TabIndex = 0x86;
            this.lbID.Location = new Point(0x16d, 30);
            this.lbID.Name = "lbID";
            this.lbID.Size = new Size(0x53, 15);
            this.lbID.TabIndex = 0x87;
            this.lbID.Text = "会员卡号";
            this.lbID.TextAlign = ContentAlignment.MiddleRight;
            this.gbPoint.Controls.Add(this.gvPointGoods);
            this.gbPoint.Controls.Add(this.btnNewPoint);
            this.gbPoint.Location = new Point(12, 0x76);
            this.gbPoint.Name = "gbPoint";
            this.gbPoint.Size = new Size(0x11e, 0x113);
            this.gbPoint.TabIndex = 0x88;
            this.gbPoint.TabStop = false;
            this.gbPoint.Text = "可选赠送物品列表";
            this.gvPointGoods.AllowUserToAddRows = false;
            this.gvPointGoods.AllowUserToDeleteRows = false;
            this.gvPointGoods.AllowUserToOrderColumns = true;
            this.gvPointGoods.BackgroundColor = Color.AliceBlue;
            this.gvPointGoods.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = Color.WhiteSmoke;
            style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.gvPointGoods.ColumnHeadersDefaultCellStyle = style;
            this.gvPointGoods.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvPointGoods.Columns.AddRange(new DataGridViewColumn[] { this.GoodsID, this.GoodsName, this.MinusPoint, this.MaxNum, this.dataGridViewTextBoxColumn5 });
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = Color.Lime;
            style2.SelectionForeColor = SystemColors.ControlText;
            style2.WrapMode = DataGridViewTriState.False;
            this.gvPointGoods.DefaultCellStyle = style2;
            this.gvPointGoods.EnableHeadersVisualStyles = false;
            this.gvPointGoods.Location = new Point(6, 0x37);
            this.gvPointGoods.MultiSelect = false;
            this.gvPointGoods.Name = "gvPointGoods";
            this.gvPointGoods.ReadOnly = true;
            style3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style3.BackColor = SystemColors.ActiveCaption;
            style3.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.gvPointGoods.RowHeadersDefaultCellStyle = style3;
            this.gvPointGoods.RowHeadersVisible = false;
            style4.SelectionBackColor = Color.Lime;
            style4.SelectionForeColor = Color.Black;
            this.gvPointGoods.RowsDefaultCellStyle = style4;
            this.gvPointGoods.RowTemplate.Height = 0x17;
            this.gvPointGoods.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvPointGoods.Size = new Size(0x110, 0xd6);
            this.gvPointGoods.TabIndex = 0x12;
            this.gvPointGoods.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.gvPointGoods_CellMouseDoubleClick);
            this.GoodsID.DataPropertyName = "GoodsID";
            this.GoodsID.HeaderText = "GoodsID";
            this.GoodsID.Name = "GoodsID";
            this.GoodsID.ReadOnly = true;
            this.GoodsID.Visible = false;
            this.GoodsID.Width = 5;
            this.GoodsName.DataPropertyName = "GoodsName";
            this.GoodsName.HeaderText = "物品名称";
            this.GoodsName.Name = "GoodsName";
            this.GoodsName.ReadOnly = true;
            this.GoodsName.Width = 120;
            this.MinusPoint.DataPropertyName = "MinusPoint";
            style5.Format = "N2";
            this.MinusPoint.DefaultCellStyle = style5;
            this.MinusPoint.HeaderText = "减扣积分";
            this.MinusPoint.Name = "MinusPoint";
            this.MinusPoint.ReadOnly = true;
            this.MinusPoint.Width = 60;
            this.MaxNum.DataPropertyName = "MaxNum";
            style6.Format = "N2";
            this.MaxNum.DefaultCellStyle = style6;
            this.MaxNum.HeaderText = "最大数量";
            this.MaxNum.Name = "MaxNum";
            this.MaxNum.ReadOnly = true;
            this.MaxNum.Width = 60;
            this.dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn5.HeaderText = "";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.btnNewPoint.BackColor = Color.Transparent;
            this.btnNewPoint.BackgroundImage = (Image) resources.GetObject("btnNewPoint.BackgroundImage");
            this.btnNewPoint.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnNewPoint.FlatAppearance.BorderSize = 0;
            this.btnNewPoint.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnNewPoint.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnNewPoint.FlatStyle = FlatStyle.Flat;
            this.btnNewPoint.ForeColor = Color.White;
            this.btnNewPoint.Location = new Point(6, 20);
            this.btnNewPoint.Name = "btnNewPoint";
            this.btnNewPoint.Size = new Size(0x69, 0x1d);
            this.btnNewPoint.TabIndex = 0x11;
            this.btnNewPoint.Text = "新建兑分物品";
            this.btnNewPoint.UseVisualStyleBackColor = true;
            this.btnNewPoint.Click += new EventHandler(this.btnNewPoint_Click);
            this.gpPoint1.Controls.Add(this.gvPoint1);
            this.gpPoint1.Controls.Add(this.btnSave);
            this.gpPoint1.Location = new Point(0x15d, 0x76);
            this.gpPoint1.Name = "gpPoint1";
            this.gpPoint1.Size = new Size(0x11a, 0x113);
            this.gpPoint1.TabIndex = 0x89;
            this.gpPoint1.TabStop = false;
            this.gpPoint1.Text = "已选赠送物品列表";
            this.gvPoint1.AllowUserToAddRows = false;
            this.gvPoint1.AllowUserToDeleteRows = false;
            this.gvPoint1.AllowUserToOrderColumns = true;
            this.gvPoint1.BackgroundColor = Color.AliceBlue;
            this.gvPoint1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            style7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style7.BackColor = Color.WhiteSmoke;
            style7.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style7.ForeColor = SystemColors.WindowText;
            style7.SelectionBackColor = SystemColors.Highlight;
            style7.SelectionForeColor = SystemColors.HighlightText;
            style7.WrapMode = DataGridViewTriState.True;
            this.gvPoint1.ColumnHeadersDefaultCellStyle = style7;
            this.gvPoint1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvPoint1.Columns.AddRange(new DataGridViewColumn[] { this.GoodsID1, this.GoodsName1, this.Num1, this.MinusPoint1, this.dataGridViewTextBoxColumn7 });
            style8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style8.BackColor = SystemColors.Window;
            style8.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style8.ForeColor = SystemColors.ControlText;
            style8.SelectionBackColor = Color.Lime;
            style8.SelectionForeColor = SystemColors.ControlText;
            style8.WrapMode = DataGridViewTriState.False;
            this.gvPoint1.DefaultCellStyle = style8;
            this.gvPoint1.EnableHeadersVisualStyles = false;
            this.gvPoint1.Location = new Point(6, 0x37);
            this.gvPoint1.MultiSelect = false;
            this.gvPoint1.Name = "gvPoint1";
            this.gvPoint1.ReadOnly = true;
            style9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style9.BackColor = SystemColors.ActiveCaption;
            style9.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style9.ForeColor = SystemColors.WindowText;
            style9.SelectionBackColor = SystemColors.Highlight;
            style9.SelectionForeColor = SystemColors.HighlightText;
            style9.WrapMode = DataGridViewTriState.True;
            this.gvPoint1.RowHeadersDefaultCellStyle = style9;
            this.gvPoint1.RowHeadersVisible = false;
            style10.SelectionBackColor = Color.Lime;
            style10.SelectionForeColor = Color.Black;
            this.gvPoint1.RowsDefaultCellStyle = style10;
            this.gvPoint1.RowTemplate.Height = 0x17;
            this.gvPoint1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gvPoint1.Size = new Size(270, 0xd6);
            this.gvPoint1.TabIndex = 0x13;
            this.gvPoint1.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.gvPoint1_CellMouseDoubleClick);
            this.GoodsID1.DataPropertyName = "GoodsID1";
            this.GoodsID1.HeaderText = "GoodsID1";
            this.GoodsID1.Name = "GoodsID1";
            this.GoodsID1.ReadOnly = true;
            this.GoodsID1.Visible = false;
            this.GoodsID1.Width = 5;
            this.GoodsName1.DataPropertyName = "GoodsName1";
            this.GoodsName1.HeaderText = "物品名称";
            this.GoodsName1.Name = "GoodsName1";
            this.GoodsName1.ReadOnly = true;
            this.GoodsName1.Width = 120;
            this.Num1.DataPropertyName = "Num1";
            style11.Format = "N2";
            this.Num1.DefaultCellStyle = style11;
            this.Num1.HeaderText = "数量";
            this.Num1.Name = "Num1";
            this.Num1.ReadOnly = true;
            this.Num1.Width = 50;
            this.MinusPoint1.DataPropertyName = "MinusPoint1";
            style12.Format = "N2";
            this.MinusPoint1.DefaultCellStyle = style12;
            this.MinusPoint1.HeaderText = "减扣积分";
            this.MinusPoint1.Name = "MinusPoint1";
            this.MinusPoint1.ReadOnly = true;
            this.MinusPoint1.Width = 70;
            this.dataGridViewTextBoxColumn7.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn7.HeaderText = "";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.btnSave.BackColor = Color.Transparent;
            this.btnSave.BackgroundImage = (Image) resources.GetObject("btnSave.BackgroundImage");
            this.btnSave.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.ForeColor = Color.White;
            this.btnSave.Location = new Point(0x90, 20);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(0x84, 0x1d);
            this.btnSave.TabIndex = 0x12;
            this.btnSave.Text = "保存当前赠送物品";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.gbPoint3.Controls.Add(this.webBrowser1);
            this.gbPoint3.Location = new Point(12, 0x191);
            this.gbPoint3.Name = "gbPoint3";
            this.gbPoint3.Size = new Size(0x26b, 0xb2);
            this.gbPoint3.TabIndex = 0x8a;
            this.gbPoint3.TabStop = false;
            this.gbPoint3.Text = "历时赠送物品列表";
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new Point(3, 0x11);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(0x265, 0x9e);
            this.webBrowser1.TabIndex = 0xce;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            this.lbName.Location = new Point(12, 0x19);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(0x42, 0x12);
            this.lbName.TabIndex = 0x8d;
            this.lbName.Text = "会员名称：";
            this.lbName.TextAlign = ContentAlignment.MiddleRight;
            this.btnDel.BackColor = Color.Transparent;
            this.btnDel.BackgroundImage = Resources.btnDel0;
            this.btnDel.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnDel.FlatAppearance.BorderSize = 0;
            this.btnDel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnDel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnDel.FlatStyle = FlatStyle.Flat;
            this.btnDel.Location = new Point(0x130, 0x127);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(0x27, 0x19);
            this.btnDel.TabIndex = 140;
            this.btnDel.UseVisualStyleBackColor = false;
            this.btnDel.MouseLeave += new EventHandler(this.btnDel_MouseLeave);
            this.btnDel.MouseMove += new MouseEventHandler(this.btnDel_MouseMove);
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.btnAdd.BackColor = Color.Transparent;
            this.btnAdd.BackgroundImage = Resources.btnAdd0;
            this.btnAdd.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnAdd.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnAdd.FlatStyle = FlatStyle.Flat;
            this.btnAdd.Location = new Point(0x130, 0xe1);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(0x27, 0x19);
            this.btnAdd.TabIndex = 0x8b;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.MouseLeave += new EventHandler(this.btnAdd_MouseLeave);
            this.btnAdd.MouseMove += new MouseEventHandler(this.btnAdd_MouseMove);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnFind.BackColor = Color.Transparent;
            this.btnFind.BackgroundImage = Resources.btnFind0;
            this.btnFind.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnFind.FlatAppearance.BorderSize = 0;
            this.btnFind.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnFind.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnFind.FlatStyle = FlatStyle.Flat;
            this.btnFind.ForeColor = Color.Transparent;
            this.btnFind.Location = new Point(0x241, 9);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new Size(0x36, 0x31);
            this.btnFind.TabIndex = 0x85;
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.MouseLeave += new EventHandler(this.btnFind_MouseLeave);
            this.btnFind.MouseMove += new MouseEventHandler(this.btnFind_MouseMove);
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            this.btnFind.Enter += new EventHandler(this.btnFind_Enter);
            this.lbName1.AutoSize = true;
            this.lbName1.ForeColor = Color.Red;
            this.lbName1.Location = new Point(0x4c, 0x1b);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new Size(0x29, 12);
            this.lbName1.TabIndex = 0x90;
            this.lbName1.Text = "label1";
            this.lbPoint1.AutoSize = true;
            this.lbPoint1.ForeColor = Color.Red;
            this.lbPoint1.Location = new Point(0x116, 0x1b);
            this.lbPoint1.Name = "lbPoint1";
            this.lbPoint1.Size = new Size(0x29, 12);
            this.lbPoint1.TabIndex = 0x94;
            this.lbPoint1.Text = "label1";
            this.lbPoint.Location = new Point(200, 0x19);
            this.lbPoint.Name = "lbPoint";
            this.lbPoint.Size = new Size(80, 0x12);
            this.lbPoint.TabIndex = 0x93;
            this.lbPoint.Text = "当前积分：";
            this.lbPoint.TextAlign = ContentAlignment.MiddleRight;
            this.btnAddPoint.BackColor = Color.Transparent;
            this.btnAddPoint.BackgroundImage = (Image) resources.GetObject("btnAddPoint.BackgroundImage");
            this.btnAddPoint.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnAddPoint.FlatAppearance.BorderSize = 0;
            this.btnAddPoint.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnAddPoint.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnAddPoint.FlatStyle = FlatStyle.Flat;
            this.btnAddPoint.ForeColor = Color.White;
            this.btnAddPoint.Location = new Point(0x20e, 13);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new Size(0x57, 0x1d);
            this.btnAddPoint.TabIndex = 0x97;
            this.btnAddPoint.Text = "赠送积分";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new EventHandler(this.btnAddPoint_Click);
            this.groupBox1.Controls.Add(this.txtPoint);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnAddPoint);
            this.groupBox1.Location = new Point(12, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x26b, 0x30);
            this.groupBox1.TabIndex = 0x98;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "赠送积分";
            this.txtPoint.Location = new Point(0x193, 0x12);
            this.txtPoint.MaxLength = 20;
            this.txtPoint.Name = "txtPoint";
            this.txtPoint.Size = new Size(0x75, 0x15);
            this.txtPoint.TabIndex = 0x98;
            this.label1.Location = new Point(0x13a, 0x18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x53, 15);
            this.label1.TabIndex = 0x99;
            this.label1.Text = "赠送积分数";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x283, 0x245);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.lbPoint1);
            base.Controls.Add(this.lbPoint);
            base.Controls.Add(this.lbName1);
            base.Controls.Add(this.lbName);
            base.Controls.Add(this.btnDel);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.gbPoint3);
            base.Controls.Add(this.gpPoint1);
            base.Controls.Add(this.gbPoint);
            base.Controls.Add(this.txtID);
            base.Controls.Add(this.lbID);
            base.Controls.Add(this.btnFind);
            base.Name = "GetPointM";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "GetPointM";
            base.Load += new EventHandler(this.GetPointM_Load);
            base.FormClosing += new FormClosingEventHandler(this.GetPointM_FormClosing);
            this.gbPoint.ResumeLayout(false);
            ((ISupportInitialize) this.gvPointGoods).EndInit();
            this.gpPoint1.ResumeLayout(false);
            ((ISupportInitialize) this.gvPoint1).EndInit();
            this.gbPoint3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Copies the scanned code into the card number box. It does not start a lookup; that still
        /// needs the find button.
        /// </summary>
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            this.txtID.Text = codes.Result;
        }

        /// <summary>
        /// Closes the loading screen once the history page has finished loading.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            LoadingHelper.CloseForm();
        }
    }
}
