/*
 * Drives the order screen for one table whose id comes from the constructor. On load it reads the
 * table name, fills the grid of unsettled check-ins, the buy-type list and the menu list, and
 * binds an empty order-line table to the lower grid. The check-in grid then steers the rest: its
 * status cell opens checkout, its delete cell removes the check-in inside one transaction, and any
 * other cell loads that check-in's order lines and colors them by buy flag. Reads go through two
 * helpers that bind a single @ID parameter. Handlers share dtConsum, SHOW_FLAG and strFlag, so a
 * reset or reload in one handler changes what the others see.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.SQLite;
using System.Windows.Forms;
using System.IO.Ports;
using TortaVo.Common.Function;
using System.Drawing.Printing;

namespace TortaVo.OBRILIO
{
    ///<summary>
    ///类 名:AddConsumA.cs
    ///类描述:消费点菜页面.
    ///</summary>
    public partial class AddConsumA : TortaVo.Common.Controls.BaseForm
    {
        #region 构造函数

        /// <summary>
        /// Order-line table bound to gvConsum. It is replaced, never cleared: either a new empty
        /// table from CreateConsumTable or the query result for a clicked check-in, so gvConsum
        /// must be rebound after each replacement.
        /// </summary>
        DataTable dtConsum;
        /// <summary>
        /// Set to 1 when the lower grid shows a clicked check-in's saved lines, and back to 0
        /// whenever it is reset to an empty table.
        /// </summary>
        int SHOW_FLAG = 0;
        /// <summary>
        /// Customer display; created only when ParamInfo.KEXIAN is not "0", otherwise it stays
        /// null.
        /// </summary>
        CustomerDisplay disliay;
        string id_ = "";

        private Label lbMenu;
        private Label txtMenu;
        private GroupBox groupBox1;
        private TortaVo.Common.Controls.NumTextBox txtNum;
        private Label lbNum;
        private TextBox txtID;
        private Label lbID;
        private TortaVo.Common.Controls.ImageButton btnOK;
        private TabControl tabMenu;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private DataGridView gvList;
        private DataGridView gvConsum;
        private Label txtTable;
        private Label lbTable;
        private TortaVo.Common.Controls.ImageButton btnAddConsum;
        private Button btnMemo;
        private ComboBox cmbType;
        private ImageList imageList1;
        private TreeView tvClass;
        private Panel pnlNum;
        private Button btnCancel;
        private TortaVo.Common.Controls.NumTextBox txtNumP;
        private Button btnAdd;
        private Label lbNumP;
        private ContextMenuStrip cMenu;
        private DataGridViewTextBoxColumn MenuID0;
        private DataGridViewTextBoxColumn MenuName0;
        private DataGridViewTextBoxColumn UnitName0;
        private DataGridViewTextBoxColumn SPrice0;
        private DataGridViewTextBoxColumn Stock0;
        private DataGridViewTextBoxColumn IsGuqing0;
        private DataGridViewTextBoxColumn IsStock0;
        private DataGridViewTextBoxColumn CPrice0;
        private DataGridViewTextBoxColumn MPrice0;
        private DataGridViewTextBoxColumn Rate0;
        private DataGridViewTextBoxColumn MenuType0;
        private DataGridViewTextBoxColumn PlaceID0;
        private DataGridViewTextBoxColumn UnitID0;
        private DataGridViewTextBoxColumn ClassID0;
        private DataGridViewTextBoxColumn ClassName0;
        private DataGridViewTextBoxColumn IsCompo0;
        private DataGridViewTextBoxColumn AutoCol;
        private Button button1;
        private DataGridViewTextBoxColumn States;
        private DataGridViewTextBoxColumn MenuID;
        private DataGridViewTextBoxColumn MenuName;
        private DataGridViewTextBoxColumn SPrice;
        private DataGridViewTextBoxColumn Counts;
        private DataGridViewTextBoxColumn Price;
        private DataGridViewTextBoxColumn BuyFlag;
        private DataGridViewTextBoxColumn BuyFlagName;
        private DataGridViewTextBoxColumn UnitName;
        private DataGridViewTextBoxColumn ClassName;
        private DataGridViewTextBoxColumn InDate;
        private DataGridViewTextBoxColumn InUser;
        private DataGridViewTextBoxColumn UnitID;
        private DataGridViewTextBoxColumn ClassID;
        private DataGridViewTextBoxColumn CPrice;
        private DataGridViewTextBoxColumn MPrice;
        private DataGridViewTextBoxColumn Rate;
        private DataGridViewTextBoxColumn PlaceID;
        private DataGridViewTextBoxColumn InFlag;
        private DataGridViewTextBoxColumn Memos;
        private DataGridViewTextBoxColumn TargetID;
        private DataGridViewTextBoxColumn OrderNo;
        private DataGridViewTextBoxColumn IsStock;
        private DataGridViewTextBoxColumn MenuType;
        private DataGridView gvMain;
        private Label label3;
        private TortaVo.Common.Controls.NumTextBox txtMan;
        private DataGridViewLinkColumn IsSettle;
        private DataGridViewTextBoxColumn InputID;
        private DataGridViewTextBoxColumn StrTime;
        private DataGridViewLinkColumn DelMenu;
        private DataGridViewTextBoxColumn ConsumPrice;
        private DataGridViewTextBoxColumn ReceivedCash;
        private DataGridViewTextBoxColumn GuestCount;
        private DataGridViewTextBoxColumn auto;
        private Label txtPrice;
        private Label lbPrice;
        private TortaVo.Common.Controls.ImageButton btnZhong;
        private Button btnZhong1;
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent runs before the id is stored; no query runs until the Load event,
        /// which reads id_.
        /// </summary>
        public AddConsumA(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        #endregion

        #region --属性区--

        #endregion
        #region --事件处理区--

        private void AddConsumA_Activated(object sender, EventArgs e)
        {
        }

        private void AddConsumA_Load(object sender, EventArgs e)
        {
            try
            {
                pnlNum.Visible = false;
                // The language suffix selects a per-language name column, and the alias keeps the
                // result column called TableName whatever the suffix is.
                strCom = "SELECT TableName" + ParamInfo.LANGUAGE_FLAG + " TableName FROM TBTableList WHERE TableID=@ID";
                // An unknown table id returns no row, so ExecuteScalar gives null and ToString
                // throws; the catch below resets strFlag and shows the message.
                txtTable.Text = ExecuteScalarById(strCom, id_).ToString();
                // strFlag = 1 during loading stops tabMenu_SelectedIndexChanged from reloading the
                // menu while the controls are being filled. It is set back to 0 when loading
                // ends, whether or not it succeeds.
                strFlag = 1;
                btnMemo.Tag = "";
                
                // GetConsumMain already binds an empty order table; the later CreateConsumTable
                // call binds a second new empty table, so the grid ends up holding the one created
                // last.
                GetConsumMain();
                GetAddConsumType();
                // The menu is filtered by whatever txtID holds at load time.
                GetMenuList(txtID.Text);
                CreateConsumTable();
                gvConsum.DataSource = dtConsum;

                // KEXIAN holds the serial port number: a value of 3 opens COM3 at 2400 baud, one
                // stop bit and 8 data bits, then shows the current txtPrice text as a total.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay = new CustomerDisplay("COM" + ParamInfo.KEXIAN, int.Parse("2400"), StopBits.One.ToString(), 8);
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPrice.Text);
                }
                strFlag = 0;
            }
            catch (Exception x)
            {
                // Reset here as well, or every later tab change would keep returning before it
                // reloads the menu.
                strFlag = 0;
                MessageBox.Show(x.Message);
            }
        }

       

        #endregion

      

        /// <summary>
        /// Lists the table's check-ins with IsSettle other than 1, newest InputID first, mapping
        /// the status code to a label and adding a literal delete-text column for the link cell.
        /// The guest count comes from the first row, which is the newest check-in. The lower grid
        /// is then reset to an empty order table.
        /// </summary>
        private void GetConsumMain()
        {
            try
            {
                strCom = "SELECT CASE IsSettle WHEN 0 THEN '进行收银' ELSE '已结账' END IsSettle ,InputID,StrTime,'删除' DelMenu,GuestCount,ConsumPrice,ReceivedCash FROM TBCheckIn  WHERE TableID=@ID AND IsSettle<>1 ORDER BY InputID DESC";
                DataTable dt = ExecuteTableById(strCom, id_);
                gvMain.DataSource = dt;

                // With no open check-in, txtMan keeps the text it already had.
                if (dt.Rows.Count > 0)
                {
                    txtMan.Text = dt.Rows[0]["GuestCount"].ToString();
                }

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
        /// Chooses the action from the clicked column's name: checkout for IsSettle, deletion for
        /// DelMenu, and for any other column, loading that check-in's order lines.
        /// </summary>
        private void gvMain_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells report index -1, so header clicks do nothing.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            else if (this.gvMain.Columns[e.ColumnIndex].Name == "IsSettle")
            {
                // The comparison is against the label made by the CASE in the query. The query
                // drops only IsSettle = 1, so any other nonzero value (2, for example) still shows
                // as settled and is blocked here.
                if (this.gvMain.Rows[e.RowIndex].Cells["IsSettle"].Value.ToString() == "已结账")
                {
                    MessageBox.Show("因此单据已进行了结账，不能重复进行收银！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The checkout form is kept in ParamInfo.FRM_CHECKOUT and receives the row's
                    // InputID; the grids refresh only when it closes with OK.
                    ParamInfo.FRM_CHECKOUT = new CheckOutA(this.gvMain.Rows[e.RowIndex].Cells["InputID"].Value.ToString());
                    ParamInfo.FRM_CHECKOUT.Name = "CheckOutA";
                    if (ParamInfo.FRM_CHECKOUT.ShowDialog() == DialogResult.OK)
                    {
                        // Same query as GetConsumMain, but it does not refresh txtMan. An
                        // exception here is not caught in this handler.
                        strCom = "SELECT CASE IsSettle WHEN 0 THEN '进行收银' ELSE '已结账' END IsSettle ,InputID,StrTime,'删除' DelMenu,GuestCount,ConsumPrice,ReceivedCash FROM TBCheckIn  WHERE TableID=@ID AND IsSettle<>1 ORDER BY InputID DESC";
                        DataTable dt = ExecuteTableById(strCom, id_);
                        gvMain.DataSource = dt;
                        CreateConsumTable();
                        gvConsum.DataSource = dtConsum;
                        SHOW_FLAG = 0;
                    }
                }
            }
            else if (this.gvMain.Columns[e.ColumnIndex].Name == "DelMenu")
            {
                if (MessageBox.Show("您确定要删除此单据的开单信息吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                
                    // The local delete runs in one transaction and commits before the server call.
                    // The server call is made only when memberReversal is not empty.
                    using (var conn = SqlHelper.GetConnection())
                    {
                        conn.Open();
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                DeleteCheckInfo(transaction);
                                transaction.Commit();
                                if (memberReversal != "")
                                {
                                    gf.delServerMemberConsum(memberReversal);
                                }
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                MessageBox.Show(ex.Message);
                            }
                        }
                    }

                    // The refresh runs whether the delete committed or rolled back, so the grids
                    // always show the database's current state.
                    GetConsumMain();
                    CreateConsumTable();
                    gvConsum.DataSource = dtConsum;
                    GetMenuList(txtID.Text);
                }
            }
            else
            {
                // Any other column loads the order lines of that row's check-in.
                SHOW_FLAG = 1;
                // Lines are ordered by OrderNo, and the status codes 0–4 map to labels. Names come
                // from sub-selects that use the language suffix, and BuyFlagName matches only the
                // first character of BuyFlag. Price is SPrice*Counts*CountFlag*1.0: the factor 1.0
                // makes SQLite compute in floating point, so SPrice 12, Counts 2 and CountFlag 1
                // give 24.0. InFlag, Memos and TargetID are constant columns, so the result has
                // the same 24 column names as CreateConsumTable.
                strCom = "SELECT CASE States WHEN 0 THEN '未付款' WHEN 1 THEN '已付款' WHEN 2 THEN '入厨' WHEN 3 THEN '出品' WHEN 4 THEN '上菜' END States,MenuID,(SELECT MenuName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) MenuName,SPrice, Counts,SPrice*Counts*CountFlag*1.0 Price,BuyFlag,(SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText FROM TBComboList WHERE ListName='BuyFlag' AND ItemValue=SUBSTR(BuyFlag,1,1)) BuyFlagName,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBConsumList.UnitID) UnitName,(SELECT ClassName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuClass WHERE ClassID=TBConsumList.ClassID) ClassName,BuyTime InDate,(SELECT UserName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUserInfo WHERE UserID=TBConsumList.InUser) InUser,UnitID,ClassID,CPrice,MPrice,Rate,PlaceID,0 InFlag,'' Memos,'' TargetID,OrderNo,(SELECT IsStock FROM TBMenuList WHERE MenuID=TBConsumList.MenuID) IsStock,MenuType FROM TBConsumList WHERE InputID=@ID ORDER BY OrderNo";
                // dtConsum now takes its column types from the query result, not from
                // CreateConsumTable's declared types.
                this.dtConsum = ExecuteTableById(strCom, gvMain.Rows[e.RowIndex].Cells["InputID"].Value.ToString());
                this.gvConsum.DataSource = dtConsum;


                //颜色设置
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    // Flags "1" and "5" give black, "3" gives blue, and anything else gives red;
                    // Trim allows for padded values. Row i of the table is used as row i of the
                    // grid, which holds because the grid was just rebound and not sorted.
                    if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "1" || dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "5")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    }
                    else if (dtConsum.Rows[i]["BuyFlag"].ToString().Trim() == "3")
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Blue;
                    }
                    else
                    {
                        gvConsum.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                    }
                }
            }
        }

     

        /// <summary>
        /// No explicit Open: the data adapter's Fill opens a closed connection and closes it again
        /// afterwards. Each call uses its own connection, disposed on return.
        /// </summary>
        private DataTable ExecuteTableById(string sql, string id)
        {
            using (var conn = SqlHelper.GetConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                cmd.Parameters.AddWithValue("@ID", id);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Unlike Fill, ExecuteScalar needs an open connection, so it is opened here. The result is
        /// the first column of the first row, or null when no row matches.
        /// </summary>
        private object ExecuteScalarById(string sql, string id)
        {
            using (var conn = SqlHelper.GetConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@ID", id);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Builds a new empty table with 24 columns whose names match the aliases of the order-line
        /// query. SPrice, Counts and Price are decimal and InDate is DateTime, but CPrice, MPrice
        /// and Rate are strings. Every call makes a new instance, so callers rebind gvConsum
        /// afterwards.
        /// </summary>
        private void CreateConsumTable()
        {
            try
            {
                this.dtConsum = new DataTable();
                DataColumn dc = new DataColumn("States", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("MenuID", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("MenuName", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("SPrice", typeof(Decimal));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("Counts", typeof(Decimal));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("Price", typeof(Decimal));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("BuyFlag", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("BuyFlagName", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("UnitName", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("ClassName", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("InDate", typeof(DateTime));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("InUser", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("UnitID", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("ClassID", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("CPrice", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("MPrice", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("Rate", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("PlaceID", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("InFlag", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("Memos", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("TargetID", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("OrderNo", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("IsStock", typeof(String));
                dtConsum.Columns.Add(dc);
                dc = new DataColumn("MenuType", typeof(String));
                dtConsum.Columns.Add(dc);
            }
            catch (Exception x)
            {
                throw x;
            }
        }

       

        private void GetAddConsumType()
        {
            try
            {
                // Buy types are ordered by ItemSort; the combo shows the language-specific text
                // and returns ItemValue.
                strCom = "SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText,ItemValue FROM TBComboList WHERE ListName='BuyType' ORDER BY ItemSort";
                DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
                cmbType.DataSource = dt;
                cmbType.DisplayMember = "ItemText";
                cmbType.ValueMember = "ItemValue";
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// The number panel is hidden on every tab change, even during loading, because that
        /// happens before the strFlag check.
        /// </summary>
        private void tabMenu_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                pnlNum.Visible = false;
                if (strFlag == 1)
                {
                    return;
                }
                GetMenuList(txtID.Text);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region 消费区分类按钮
        /// <summary>
        /// 1 while AddConsumA_Load is filling controls, 0 otherwise; read only by
        /// tabMenu_SelectedIndexChanged.
        /// </summary>
        int strFlag = 0;
        int cMenuFlag = 0;
       
        #endregion
       
 
    }
}
