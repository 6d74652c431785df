/*
 * Looks up dishes for a consumption-entry form and collects a quantity before handing off to
 * AddConsum. Each edit of txtID reruns GetMenuList. On the grid tab, GetMenuList fills gvList with
 * dishes whose MenuID or QueryID contains the typed text. On any other tab, it rebuilds tvClass
 * with every saleable dish, grouped under a recommended node, a set-meal node and the class
 * hierarchy, and preselects the first prefix match. Key and mouse handlers move the grid
 * selection, pass focus between txtID and txtNum, and open the pnlNum quantity popup. The Enter
 * key in txtNum, btnOK and the popup's btnAdd all check for a selected dish and a positive decimal
 * quantity before calling AddConsum, and tabMenu.SelectedIndex decides which view every handler
 * works on.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common.Function;
using System.Data;

namespace TortaVo.OBRILIO
{
    public partial class AddConsumA : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// Rebuilds the dish list for menuId. Tab 0 runs a contains search and binds the result to
        /// the grid. Other tabs ignore menuId when loading, reload every saleable dish into
        /// tvClass, and use menuId only as a prefix to pick the node to preselect. Exceptions are
        /// rethrown, and txtID_TextChanged shows them in a message box.
        /// </summary>
        private void GetMenuList(string menuId)
        {
            try
            {
                // A new lookup closes the quantity popup so it does not stay open over a list that
                // has just changed.
                this.pnlNum.Visible = false;
                if (this.tabMenu.SelectedIndex == 0)
                {
                    // Single quotes are doubled so the typed text stays inside the quoted LIKE
                    // literal, e.g. O'B becomes O''B.
                    string safeMenuId = menuId.Replace("'", "''");
                    // Columns get a trailing 0 because the grid handlers read cells by names such
                    // as MenuName0, and LANGUAGE_FLAG is appended to the name columns to pick
                    // their language variant. Stock and the sale flag come from TBPlaceGoods. When
                    // PlaceID holds no comma (CHARINDEX returns 0), the dish's own place is used,
                    // e.g. '3', while a list like '3,5' uses ParamInfo.PLACE_ID. Only rows with
                    // IsSale=1, IsStop=0 and UseYn=0 are returned, in OrderID order.
                    this.strCom = "SELECT MenuID MenuID0,MenuName" + ParamInfo.LANGUAGE_FLAG + " MenuName0,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBMenuList.UnitID) UnitName0,SPrice SPrice0,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT Stock FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT Stock FROM TBPlaceGoods WHERE PlaceID="+ParamInfo.PLACE_ID+" AND MenuID=TBMenuList.MenuID) END Stock0,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID="+ParamInfo.PLACE_ID+" AND MenuID=TBMenuList.MenuID) END IsGuqing0,IsStock IsStock0,CPrice CPrice0,MPrice MPrice0,Rate Rate0,PlaceID PlaceID0,UnitID UnitID0,ClassID ClassID0,(SELECT ClassName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuClass WHERE ClassID=TBMenuList.ClassID) ClassName0,IsCompo IsCompo0 FROM TBMenuList WHERE IsSale=1 AND IsStop=0 AND UseYn=0 AND (MenuID LIKE '%" + safeMenuId + "%' OR QueryID  LIKE '%" + safeMenuId + "%') ORDER BY OrderID";
                    // The strCom field is reused as the buffer for each query text before it is
                    // run.
                    this.gvList.DataSource = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                    // The first row is selected and its name shown so that the Up and Down
                    // handlers in txtID_KeyDown have a selected row to move from.
                    if (this.gvList.Rows.Count > 0)
                    {
                        this.txtMenu.Text = gvList.Rows[0].Cells["MenuName0"].Value.ToString();
                        this.gvList.Rows[0].Selected = true;
                    }
                    else
                    {
                        // Clearing the name when nothing matches keeps txtMenu from showing a dish
                        // that is no longer listed.
                        this.txtMenu.Text = "";
                    }
                }
                else
                {
                    // treeNode is the current top-level node, item and item2 its children and
                    // grandchildren, and treeNode2 ends up holding the first dish node whose
                    // MenuID or QueryID starts with menuId.
                    System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode();
                    System.Windows.Forms.TreeNode item = new System.Windows.Forms.TreeNode();
                    System.Windows.Forms.TreeNode item2 = new System.Windows.Forms.TreeNode();
                    System.Windows.Forms.TreeNode treeNode2 = null;
                    System.Windows.Forms.TreeNode treeNode3 = null;
                    // The tree is cleared and rebuilt on every call, so earlier nodes and any
                    // selection in them are discarded.
                    this.tvClass.Nodes.Clear();
                    // Same columns as the grid query but without the 0 suffix and without the text
                    // filter, plus QueryID for the prefix match and IsHotMenu for the recommended
                    // group.
                    this.strCom = "SELECT MenuID ,QueryID,MenuName" + ParamInfo.LANGUAGE_FLAG + " MenuName,(SELECT UnitName" + ParamInfo.LANGUAGE_FLAG + " FROM TBUnit WHERE UnitID=TBMenuList.UnitID) UnitName,SPrice ,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT Stock FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT Stock FROM TBPlaceGoods WHERE PlaceID=" + ParamInfo.PLACE_ID + " AND MenuID=TBMenuList.MenuID) END Stock,CASE CHARINDEX(',',PlaceID) WHEN 0 THEN (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID=TBMenuList.PlaceID AND MenuID=TBMenuList.MenuID) ELSE (SELECT IsSale FROM TBPlaceGoods WHERE PlaceID=" + ParamInfo.PLACE_ID + " AND MenuID=TBMenuList.MenuID) END IsGuqing,IsStock,CPrice,MPrice,Rate,PlaceID,UnitID,ClassID,(SELECT ClassName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenuClass WHERE ClassID=TBMenuList.ClassID) ClassName,IsCompo,IsHotMenu  FROM TBMenuList WHERE IsSale=1 AND IsStop=0 AND UseYn=0  ORDER BY OrderID";
                    //TBMenuList
                    DataTable DT = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);                     
                    //TBMenuClass 
                    this.strCom = "SELECT ClassID,ClassName" + ParamInfo.LANGUAGE_FLAG + " ClassName,ParentID,OrderID FROM TBMenuClass WHERE ClassID<>1 AND ClassID<>2 AND UseYn=0";
                    // Classes 1 and 2 are left out of the hierarchy; class 2 dishes get their own
                    // set-meal node below, built straight from DT.
                    DataTable DT2 = SqlHelper.ExecuteTables(CommandType.Text, this.strCom);
                    
                    // Hot dishes are listed first and also appear again under their own class, so
                    // one dish can show up twice in the tree; because the first match wins, the
                    // copy in this group is the one preselected.
                    DataRow[] MRows = DT.Select("IsHotMenu=1");
                    if (MRows.Length > 0)
                    {
                        // Group nodes use image 0 for both states and an empty Tag, while dish
                        // nodes use images 1 and 2 and a filled Tag; the Enter and OK checks rely
                        // on that empty Tag to refuse a group.
                        treeNode = new System.Windows.Forms.TreeNode("推荐菜", 0, 0);
                        treeNode.Tag = "";
                        for (int i = 0; i < MRows.Length; i = i + 1)
                        {
                            item = new TreeNode(MRows[i]["MenuName"].ToString() + "   ￥" + MRows[i]["SPrice"].ToString(), 1, 2);
                            // The Tag packs 15 pipe-separated fields in a fixed order: MenuID,
                            // MenuName, UnitName, SPrice, Stock, IsGuqing, IsStock, CPrice,
                            // MPrice, Rate, PlaceID, ClassID, ClassName, UnitID, IsCompo. Index 1
                            // is read back as the dish name when a node is preselected.
                            item.Tag = MRows[i]["MenuID"].ToString() + "|" + MRows[i]["MenuName"].ToString() + "|" + MRows[i]["UnitName"].ToString() + "|" + MRows[i]["SPrice"].ToString() + "|" + MRows[i]["Stock"].ToString() + "|" + MRows[i]["IsGuqing"].ToString() + "|" + MRows[i]["IsStock"].ToString() + "|" + MRows[i]["CPrice"].ToString() + "|" + MRows[i]["MPrice"].ToString() + "|" + MRows[i]["Rate"].ToString() + "|" + MRows[i]["PlaceID"].ToString() + "|" + MRows[i]["ClassID"].ToString() + "|" + MRows[i]["ClassName"].ToString() + "|" + MRows[i]["UnitID"].ToString() + "|" + MRows[i]["IsCompo"].ToString();
                            // Prefix test on MenuID, tried only while nothing has matched yet, so
                            // the first match in tree order wins. For example, menuId '10' matches
                            // MenuID '1023' but not '2100'. The length check keeps Substring from
                            // throwing on IDs shorter than the input, and the comparison is
                            // case-sensitive.
                            if (treeNode2 == null && menuId.Trim().Length > 0)
                            {
                                if (MRows[i]["MenuID"].ToString().Trim().Length >= menuId.Length)
                                {
                                    if (MRows[i]["MenuID"].ToString().Substring(0, menuId.Length) == menuId)
                                    {
                                        treeNode2 = item;
                                    }
                                }
                            }

                            // When MenuID did not match, QueryID gets the same prefix test against
                            // the same input.
                            if (treeNode2 == null && menuId.Trim().Length > 0)
                            {
                                if (MRows[i]["QueryID"].ToString().Trim().Length >= menuId.Length)
                                {
                                    if (MRows[i]["QueryID"].ToString().Substring(0, menuId.Length) == menuId)
                                    {
                                        treeNode2 = item;
                                    }
                                }
                            }
                            if (treeNode3 == null)
                            {
                                treeNode3 = item;
                            }
                            treeNode.Nodes.Add(item);
                        }
                        // The recommended group is added only when at least one hot dish exists,
                        // so no empty group appears.
                        this.tvClass.Nodes.Add(treeNode);
                    }
                    // Set-meal dishes are taken from the loaded rows whose ClassID is 2.
                    MRows = DT.Select("ClassID=2");
                    if (MRows.Length > 0)
                    {
                        treeNode = new System.Windows.Forms.TreeNode("套餐", 0, 0);
                        treeNode.Tag = "";
                        for (int i = 0; i < MRows.Length; i = i + 1)
                        {
                            item = new TreeNode(MRows[i]["MenuName"].ToString() + "   ￥" + MRows[i]["SPrice"].ToString(), 1, 2);
                            // Set-meal tags keep the same 15-field layout but put a fixed unit
                            // text in the UnitName slot, SPrice in the MPrice slot and 0 in the
                            // UnitID slot.
                            item.Tag = MRows[i]["MenuID"].ToString() + "|" + MRows[i]["MenuName"].ToString() + "|套|" + MRows[i]["SPrice"].ToString() + "|" + MRows[i]["Stock"].ToString() + "|" + MRows[i]["IsGuqing"].ToString() + "|" + MRows[i]["IsStock"].ToString() + "|" + MRows[i]["CPrice"].ToString() + "|" + MRows[i]["SPrice"].ToString() + "|" + MRows[i]["Rate"].ToString() + "|" + MRows[i]["PlaceID"].ToString() + "|" + MRows[i]["ClassID"].ToString() + "|" + MRows[i]["ClassName"].ToString() + "|0|" + MRows[i]["IsCompo"].ToString();
                            if (treeNode2 == null && menuId.Trim().Length > 0)
                            {
                                if (MRows[i]["MenuID"].ToString().Trim().Length >= menuId.Length)
                                {
                                    if (MRows[i]["MenuID"].ToString().Substring(0, menuId.Length) == menuId)
                                    {
                                        treeNode2 = item;
                                    }
                                }
                            }

                            if (treeNode2 == null && menuId.Trim().Length > 0)
                            {
                                if (MRows[i]["QueryID"].ToString().Trim().Length >= menuId.Length)
                                {
                                    if (MRows[i]["QueryID"].ToString().Substring(0, menuId.Length) == menuId)
                                    {
                                        treeNode2 = item;
                                    }
                                }
                            }
                            if (treeNode3 == null)
                            {
                                treeNode3 = item;
                            }
                            treeNode.Nodes.Add(item);
                        }
                        this.tvClass.Nodes.Add(treeNode);
                    }
                    //一级 ID=ParentID
                    DataRow[] DRows = DT2.Select("ClassID=ParentID");

                    // A class whose ParentID equals its own ClassID is top-level, and each such
                    // class becomes a root node in the order DT2 returns them.
                    for (int i = 0; i < DRows.Length; i = i + 1)
                    {
                        treeNode = new System.Windows.Forms.TreeNode(DRows[i]["ClassName"].ToString(), 0, 0);
                        treeNode.Tag = "";
                        //二级别
                        MRows = DT2.Select("ParentID=" + DRows[i]["ClassID"].ToString() + " AND ParentID<>ClassID");
                        // Children are classes whose ParentID points at this class, excluding the
                        // class itself. When a top-level class has children, each child becomes a
                        // group holding its dishes, and rows whose ClassID is the top-level class
                        // are not listed. Without children, its own dishes hang directly under it.
                        if (MRows.Length > 0)
                        {
                            for (int j = 0; j < MRows.Length; j = j + 1)
                            {
                                // Second-level groups also carry an empty Tag, so they cannot be
                                // confirmed as a dish.
                                item = new TreeNode(MRows[j]["ClassName"].ToString(),0,0);
                                item.Tag = "";
                                // Dishes are matched to the second-level class through
                                // DataTable.Select on the loaded table, so building the tree sends
                                // no further queries.
                                DataRow[] Rows = DT.Select("ClassID=" + MRows[j]["ClassID"].ToString());
                                for (int k = 0; k < Rows.Length; k = k + 1)
                                {
                                    item2 = new TreeNode(Rows[k]["MenuName"].ToString() + "   ￥" + Rows[k]["SPrice"].ToString(), 1, 2);
                                    item2.Tag = Rows[k]["MenuID"].ToString() + "|" + Rows[k]["MenuName"].ToString() + "|" + Rows[k]["UnitName"].ToString() + "|" + Rows[k]["SPrice"].ToString() + "|" + Rows[k]["Stock"].ToString() + "|" + Rows[k]["IsGuqing"].ToString() + "|" + Rows[k]["IsStock"].ToString() + "|" + Rows[k]["CPrice"].ToString() + "|" + Rows[k]["MPrice"].ToString() + "|" + Rows[k]["Rate"].ToString() + "|" + Rows[k]["PlaceID"].ToString() + "|" + Rows[k]["ClassID"].ToString() + "|" + Rows[k]["ClassName"].ToString() + "|" + Rows[k]["UnitID"].ToString() + "|" + Rows[k]["IsCompo"].ToString();
                                    if (treeNode2 == null && menuId.Trim().Length > 0)
                                    {
                                        if (Rows[k]["MenuID"].ToString().Trim().Length >= menuId.Length)
                                        {
                                            if (Rows[k]["MenuID"].ToString().Substring(0, menuId.Length) == menuId)
                                            {
                                                treeNode2 = item2;
                                            }
                                        }
                                    }

                                    if (treeNode2 == null && menuId.Trim().Length > 0)
                                    {
                                        if (Rows[k]["QueryID"].ToString().Trim().Length >= menuId.Length)
                                        {
                                            if (Rows[k]["QueryID"].ToString().Substring(0, menuId.Length) == menuId)
                                            {
                                                treeNode2 = item2;
                                            }
                                        }
                                    }
                                    if (treeNode3 == null)
                                    {
                                        treeNode3 = item2;
                                    }
                                    item.Nodes.Add(item2);
                                }
                                treeNode.Nodes.Add(item);
                            }
                        }
                        else
                        {
                            // A top-level class without subclasses lists its own dishes one level
                            // deep, using the same Tag layout and match tests.
                            MRows = DT.Select("ClassID=" + DRows[i]["ClassID"].ToString());
                            for (int j = 0; j < MRows.Length; j = j + 1)
                            {
                                item = new TreeNode(MRows[j]["MenuName"].ToString() + "   ￥" + MRows[j]["SPrice"].ToString(),1,2);
                                item.Tag = MRows[j]["MenuID"].ToString() + "|" + MRows[j]["MenuName"].ToString() + "|" + MRows[j]["UnitName"].ToString() + "|" + MRows[j]["SPrice"].ToString() + "|" + MRows[j]["Stock"].ToString() + "|" + MRows[j]["IsGuqing"].ToString() + "|" + MRows[j]["IsStock"].ToString() + "|" + MRows[j]["CPrice"].ToString() + "|" + MRows[j]["MPrice"].ToString() + "|" + MRows[j]["Rate"].ToString() + "|" + MRows[j]["PlaceID"].ToString() + "|" + MRows[j]["ClassID"].ToString() + "|" + MRows[j]["ClassName"].ToString() + "|" + MRows[j]["UnitID"].ToString() + "|" + MRows[j]["IsCompo"].ToString();
                                if (treeNode2 == null && menuId.Trim().Length > 0)
                                {
                                    if (MRows[j]["MenuID"].ToString().Trim().Length >= menuId.Length)
                                    {
                                        if (MRows[j]["MenuID"].ToString().Substring(0, menuId.Length) == menuId)
                                        {
                                            treeNode2 = item;
                                        }
                                    }
                                }

                                if (treeNode2 == null && menuId.Trim().Length > 0)
                                {
                                    if (MRows[j]["QueryID"].ToString().Trim().Length >= menuId.Length)
                                    {
                                        if (MRows[j]["QueryID"].ToString().Substring(0, menuId.Length) == menuId)
                                        {
                                            treeNode2 = item;
                                        }
                                    }
                                }
                                if (treeNode3 == null)
                                {
                                    treeNode3 = item;
                                }
                                treeNode.Nodes.Add(item);
                            }
                        }
                        this.tvClass.Nodes.Add(treeNode);

                        // This runs after each top-level class is added, so the selection and
                        // txtMenu are set again on every pass; once a match exists, the same node
                        // is reselected. When DT2 has no top-level class, the block is not
                        // reached.
                        if (treeNode2 != null)
                        {
                            this.tvClass.SelectedNode = treeNode2;
                            // Field 1 of the Tag is MenuName; for a Tag like '101|Rice|bowl|...',
                            // txtMenu shows 'Rice'.
                            string[] strA = treeNode2.Tag.ToString().Split('|');
                            this.txtMenu.Text = strA[1];
                        }
                        else
                        {
                            this.txtMenu.Text = "";
                        }
                    }
                }
                // Focus returns to txtID so typing can continue straight after the list refreshes.
                this.txtID.Focus();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reruns the lookup on each edit of txtID. When strFlag equals 1, the change is ignored
        /// and no query runs. Errors are caught and shown in a message box rather than escaping the
        /// event.
        /// </summary>
        private void txtID_TextChanged(object sender, EventArgs e)
        {
            try{
                this.pnlNum.Visible = false;
                if (strFlag==1)
                {
                    return;
                }
                GetMenuList(this.txtID.Text);
            }catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }

        /// <summary>
        /// Keyboard navigation from txtID, where KeyValue 38 is Up, 40 is Down and 13 is Enter. On
        /// the grid tab, Up and Down move the selected row by one while focus stays in txtID with
        /// its text selected, so the next keystroke replaces the search text. Enter moves on to the
        /// quantity box.
        /// </summary>
        private void txtID_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.pnlNum.Visible = false;
            if (this.tabMenu.SelectedIndex == 0)
            {
                // While the grid is empty, these keys do nothing on the grid tab.
                if (gvList.Rows.Count > 0 )
                {
                    if (e.KeyValue == 38)
                    {
                        // At the first row, Up leaves the selection as it is but still keeps
                        // focus; reading SelectedRows[0] relies on GetMenuList having selected a
                        // row.
                        if (this.gvList.SelectedRows[0].Index > 0)
                        {
                            this.gvList.Rows[this.gvList.SelectedRows[0].Index - 1].Selected = true;
                            this.txtMenu.Text = this.gvList.SelectedRows[0].Cells["MenuName0"].Value.ToString();
                        }
                        // Marking the key handled stops the TextBox from also acting on the arrow
                        // key.
                        e.Handled = true;
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                    }
                    else if (e.KeyValue == 40)
                    {
                        // Down stops at the last row: with 5 rows and index 4 selected, 5 > 5 is
                        // false and nothing moves.
                        if (this.gvList.Rows.Count > this.gvList.SelectedRows[0].Index + 1)
                        {
                            this.gvList.Rows[this.gvList.SelectedRows[0].Index + 1].Selected = true;
                            this.txtMenu.Text = this.gvList.SelectedRows[0].Cells["MenuName0"].Value.ToString();
                        }
                        e.Handled = true;
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                    }
                    else if (e.KeyValue == 13)
                    {
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                    }
                }
            }
            else
            {
                // On the tree tab, Up and Down are swallowed and leave the tree selection alone;
                // only Enter moves on to the quantity box.
                if (e.KeyValue == 38)
                {
                    e.Handled = true;
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
                else if (e.KeyValue == 40)
                {
                    e.Handled = true;
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
                else if (e.KeyValue == 13)
                {
                    this.txtNum.Focus();
                    this.txtNum.Select(0, this.txtNum.Text.Length);
                }
            }
        }

        /// <summary>
        /// Enter in the grid moves to the quantity box, and any key pressed while the grid is empty
        /// sends focus back to txtID.
        /// </summary>
        private void gvList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.pnlNum.Visible = false;
            if (gvList.Rows.Count > 0)
            {
                if (e.KeyValue == 13)
                {
                    this.txtNum.Focus();
                    this.txtNum.Select(0, this.txtNum.Text.Length);
                }
            }
            else
            {
                this.txtID.Focus();
                this.txtID.Select(0, this.txtID.Text.Length);
            }
        }

        /// <summary>
        /// A single click shows the clicked dish's name and returns focus to txtID; the clicked row
        /// stays the current row that the add checks read.
        /// </summary>
        private void gvList_CellMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            this.pnlNum.Visible = false;
            if (this.gvList.CurrentRow != null)
            {
                this.txtMenu.Text = this.gvList.CurrentRow.Cells["MenuName0"].Value.ToString();
            }
            this.txtID.Focus();
            this.txtID.Select(0, this.txtID.Text.Length);
        }

        /// <summary>
        /// A double click opens the pnlNum popup with a quantity of 1 and sets btnAdd.Tag to '1',
        /// which btnAdd_Click requires before it adds anything.
        /// </summary>
        private void gvList_CellMouseDoubleClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            this.pnlNum.Visible = true;
            this.btnAdd.Text = "增加";
            this.lbNumP.Text = "数量";
            this.txtNumP.Text = "1";
            this.btnAdd.Tag = "1";
            this.txtNumP.Focus();
            this.txtNumP.Select(0, this.txtNumP.Text.Length);
        }

        /// <summary>
        /// Key handling in the quantity box. Up returns to txtID, Down on the grid tab also
        /// advances the selected row, and Enter validates and adds.
        /// </summary>
        private void txtNum_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.pnlNum.Visible = false;
            if (this.tabMenu.SelectedIndex == 0)
            {
                if (e.KeyValue == 38)
                {
                    e.Handled = true;
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
                else if (e.KeyValue == 40)
                {
                    // SelectedRows.Count is checked first here, so a grid with no selected row
                    // leaves the selection unchanged instead of reading index 0.
                    if (this.gvList.SelectedRows.Count > 0 && this.gvList.Rows.Count > this.gvList.SelectedRows[0].Index + 1)
                    {
                        this.gvList.Rows[this.gvList.SelectedRows[0].Index + 1].Selected = true;
                        this.txtMenu.Text = this.gvList.SelectedRows[0].Cells["MenuName0"].Value.ToString();
                    }
                    e.Handled = true;
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
                else if (e.KeyValue == 13)
                {
                    // Enter runs the same checks as CheckAddConsum, in the same order: a non-empty
                    // list, a current row, a non-blank quantity, then a positive number. Each
                    // failure shows a message, focuses the field to correct and stops.
                    if (this.gvList.Rows.Count == 0)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    // A list that has rows but no current row is refused with the same message.
                    if (this.gvList.CurrentRow == null)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.txtNum.Text.Trim() == "")
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    // decimal.TryParse rejects text that is not a number in the current culture.
                    decimal num;
                    // Zero and negatives are refused as well, e.g. '0' and '-2' fail while '1.5'
                    // passes. The parsed value is used only for this check.
                    if (!decimal.TryParse(this.txtNum.Text, out num) || num <= 0)
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    // After adding, focus goes back to txtID with its text selected, ready for the
                    // next search.
                    this.AddConsum();
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
            }
            else
            {
                if (e.KeyValue == 38)
                {
                    e.Handled = true;
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
                else if (e.KeyValue == 40)
                {
                    // On the tree tab, Down is swallowed and focus stays in the quantity box.
                    e.Handled = true;
                }
                else if (e.KeyValue == 13)
                {
                    // Tree-tab checks: the tree must have nodes and a selected node, and that node
                    // must be a dish rather than a group, told apart by the filled Tag that
                    // GetMenuList sets.
                    if (this.tvClass.Nodes.Count == 0)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.tvClass.SelectedNode == null)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.tvClass.SelectedNode.Tag.ToString().Trim() == "")
                    {
                        this.ShowMessge(1, "请正确选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.txtNum.Text.Trim() == "")
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    decimal num;
                    if (!decimal.TryParse(this.txtNum.Text, out num) || num <= 0)
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    this.AddConsum();
                    this.txtID.Focus();
                    this.txtID.Select(0, this.txtID.Text.Length);
                }
            }
        }

        /// <summary>
        /// Confirms the popup opened by a double click. Only when btnAdd.Tag is '1' is the quantity
        /// in txtNumP checked and AddConsum called. Otherwise the click just hides the popup and
        /// returns focus to txtID.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            if (this.btnAdd.Tag.ToString() == "1")
            {
                if (this.txtNumP.Text.Trim() == "")
                {
                    this.ShowMessge(1, "请正确输入要增加的商品数量！");
                    this.txtNumP.Focus();
                    this.txtNumP.Select(0, this.txtNumP.Text.Length);
                    return;
                }
                decimal numP;
                // The same positive-decimal rule as for txtNum, applied to txtNumP. A rejected
                // value keeps the popup open, because the method returns before hiding it.
                if (!decimal.TryParse(this.txtNumP.Text, out numP) || numP <= 0)
                {
                    this.ShowMessge(1, "请正确输入要增加的商品数量！");
                    this.txtNumP.Focus();
                    this.txtNumP.Select(0, this.txtNumP.Text.Length);
                    return;
                }
                this.AddConsum();
            }
            this.pnlNum.Visible = false;
            this.txtID.Focus();
            this.txtID.Select(0, this.txtID.Text.Length);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from the checks or from AddConsum is shown as a message instead
                // of escaping the click handler.
                CheckAddConsum();
            }
            catch (Exception error)
            {
                this.ShowMessge(1, error.Message);
            }
        }

        /// <summary>
        /// Validation behind btnOK, which picks the grid or tree rules by tabMenu.SelectedIndex and
        /// calls AddConsum only when every check passes. It follows the Enter path of
        /// txtNum_KeyDown but does not move focus after a successful add. Exceptions are rethrown
        /// to btnOK_Click, which shows them as messages.
        /// </summary>
        private void CheckAddConsum()
        {
            try
            {
                this.pnlNum.Visible = false;
                if (this.tabMenu.SelectedIndex == 0)
                {
                    if (this.gvList.Rows.Count == 0)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.gvList.CurrentRow == null)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.txtNum.Text.Trim() == "")
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    decimal num;
                    if (!decimal.TryParse(this.txtNum.Text, out num) || num <= 0)
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    this.AddConsum();
                }
                else
                {
                    // On the tree tab, a selected group node is refused by its empty Tag before
                    // the quantity is looked at.
                    if (this.tvClass.Nodes.Count == 0)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.tvClass.SelectedNode == null)
                    {
                        this.ShowMessge(1, "请选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.tvClass.SelectedNode.Tag.ToString().Trim() == "")
                    {
                        this.ShowMessge(1, "请正确选择要增加的商品信息！");
                        this.txtID.Focus();
                        this.txtID.Select(0, this.txtID.Text.Length);
                        return;
                    }
                    if (this.txtNum.Text.Trim() == "")
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    decimal num;
                    if (!decimal.TryParse(this.txtNum.Text, out num) || num <= 0)
                    {
                        this.ShowMessge(1, "请正确输入要增加的商品数量！");
                        this.txtNum.Focus();
                        this.txtNum.Select(0, this.txtNum.Text.Length);
                        return;
                    }
                    this.AddConsum();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
