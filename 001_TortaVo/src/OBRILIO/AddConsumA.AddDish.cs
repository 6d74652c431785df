/*
 * Builds order rows for the consumption table in an ordering form, taking the dish from either the
 * menu grid or the dish-category tree, then re-totals the bill and can push the total to the
 * customer display. The tree and numeric-panel handlers prepare the dish name and quantity that
 * AddConsum later reads from txtNum or txtNumP. SHOW_FLAG is shared state: AddConsum switches it
 * from 1 to 0 on the first addition, and cMenu_Opening uses it to choose which context-menu items
 * to offer. Mouse handlers swap button images between two resources for hover feedback.
 */
#region
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.Properties;
#endregion

namespace TortaVo.OBRILIO
{
    public partial class AddConsumA : BaseForm
    {
        
#region  函数定义

        #region  增加菜品到消费表

        // 增加菜品到消费表
        private void AddConsum()
        {
            // Any exception is rethrown to the caller, so the error is handled by whichever
            // handler invoked AddConsum.
            try
            {
                // 如果为第一个增加
                if (SHOW_FLAG == 1)
                {
                    // 创建消费表
                    CreateConsumTable();

                    gvConsum.DataSource = dtConsum;

                    // 显示方式，0为减少点菜消费，1为增加点菜消费
                    SHOW_FLAG = 0;
                }

                DataRow r;
                string[] s;
                string[] s1;

                // 如果菜品列表选择了菜品
                if (tabMenu.SelectedIndex == 0)
                {
                    // A sold-out flag of "1" blocks the sale outright, before any row is created.
                    if (gvList.SelectedRows[0].Cells["IsGuqing0"].Value.ToString() == "1")
                    {
                        ShowMessge(1, "因此产品已沽清，暂停销售！");
                        return;
                    }

                    // Low stock only asks for confirmation, and only for stock-tracked dishes
                    // (IsStock0 "1") whose stock is zero or negative; answering No adds nothing.
                    if (gvList.SelectedRows[0].Cells["IsStock0"].Value.ToString() == "1" && Convert.ToDecimal(gvList.SelectedRows[0].Cells["Stock0"].Value.ToString()) <= Convert.ToDecimal(0))
                    {
                        if (ShowMessge(1, "库存不足，是否要进行销售？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    }

                    r = dtConsum.NewRow();
                    r["States"] = "已点";
                    r["MenuID"] = gvList.SelectedRows[0].Cells["MenuID0"].Value.ToString();
                    r["MenuName"] = gvList.SelectedRows[0].Cells["MenuName0"].Value.ToString();
                    r["SPrice"] = gvList.SelectedRows[0].Cells["SPrice0"].Value.ToString();

                    // When the quantity panel is open its field wins over the inline quantity box,
                    // so the number typed in whichever input is showing is used.
                    if (pnlNum.Visible)
                    {
                        r["Counts"] = txtNumP.Text;
                    }
                    else
                    {
                        r["Counts"] = txtNum.Text;
                    }

                    // Line amount is unit price times quantity, e.g. SPrice 12.5 with Counts 2
                    // gives Price 25; a non-numeric quantity makes Convert.ToDecimal throw.
                    r["Price"] = Convert.ToDecimal(Convert.ToDecimal(r["SPrice"]) * Convert.ToDecimal(r["Counts"]));
                    r["BuyFlag"] = "1";
                    r["BuyFlagName"] = "点单";
                    r["UnitName"] = gvList.SelectedRows[0].Cells["UnitName0"].Value.ToString();
                    r["ClassName"] = gvList.SelectedRows[0].Cells["ClassName0"].Value.ToString();
                    r["InDate"] = gf.GetServerTime();
                    r["InUser"] = ParamInfo.USER_NAME;
                    r["UnitID"] = gvList.SelectedRows[0].Cells["UnitID0"].Value.ToString();
                    r["ClassID"] = gvList.SelectedRows[0].Cells["ClassID0"].Value.ToString();
                    r["CPrice"] = gvList.SelectedRows[0].Cells["CPrice0"].Value.ToString();
                    r["MPrice"] = gvList.SelectedRows[0].Cells["MPrice0"].Value.ToString();
                    r["Rate"] = gvList.SelectedRows[0].Cells["Rate0"].Value.ToString();

                    // A dish can list several places separated by commas; a single entry is kept
                    // as is, e.g. "3" stays "3".
                    s = gvList.SelectedRows[0].Cells["PlaceID0"].Value.ToString().Split(new[] { ',' });

                    // With more than one place, e.g. "3,5", the current ParamInfo.PLACE_ID is used
                    // instead of picking one of them.
                    if (s.Length > 1)
                    {
                        r["PlaceID"] = ParamInfo.PLACE_ID;
                    }
                    else
                    {
                        r["PlaceID"] = gvList.SelectedRows[0].Cells["PlaceID0"].Value.ToString();
                    }

                    r["InFlag"] = "1";
                    r["Memos"] = "";
                    r["TargetID"] = "";
                    r["OrderNo"] = "0";
                    r["IsStock"] = gvList.SelectedRows[0].Cells["IsStock0"].Value.ToString();
                    r["MenuType"] = gvList.SelectedRows[0].Cells["IsCompo0"].Value.ToString();

                    // New rows go to index 0 so the latest dish appears at the top, and the grid's
                    // first row is highlighted to mark it.
                    dtConsum.Rows.InsertAt(r, 0);
                    gvConsum.Rows[0].DefaultCellStyle.BackColor = Color.OldLace;
                }
                else
                {
                    // The Tag is pipe-separated and must hold at least 15 fields: 0 id, 1 name, 2
                    // unit name, 3 sale price, 4 stock, 5 sold-out flag, 6 stock-tracked flag, 7
                    // CPrice, 8 MPrice, 9 Rate, 10 places, 11 class id, 12 class name, 13 unit id,
                    // 14 menu type.
                    s = tvClass.SelectedNode.Tag.ToString().Split(new[] { '|' });

                    if (s[5] == "1")
                    {
                        ShowMessge(1, "因此产品已沽清，暂停销售！");
                        return;
                    }

                    // Same stock rule as the grid branch: field 6 marks stock tracking and field 4
                    // is the stock compared with zero.
                    if (s[6] == "1" && Convert.ToDecimal(s[4]) <= Convert.ToDecimal(0))
                    {
                        if (ShowMessge(1, "库存不足，是否要进行销售？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    }

                    r = dtConsum.NewRow();
                    r["States"] = "已点";
                    r["MenuID"] = s[0];
                    r["MenuName"] = s[1];
                    r["SPrice"] = s[3];

                    if (pnlNum.Visible)
                    {
                        r["Counts"] = txtNumP.Text;
                    }
                    else
                    {
                        r["Counts"] = txtNum.Text;
                    }

                    r["Price"] = Convert.ToDecimal(Convert.ToDecimal(r["SPrice"]) * Convert.ToDecimal(r["Counts"]));
                    r["BuyFlag"] = "1";
                    r["BuyFlagName"] = "点单";
                    r["UnitName"] = s[2];
                    r["ClassName"] = s[12];
                    r["InDate"] = gf.GetServerTime();
                    r["InUser"] = ParamInfo.USER_NAME;
                    r["UnitID"] = s[13];
                    r["ClassID"] = s[11];
                    r["CPrice"] = s[7];
                    r["MPrice"] = s[8];
                    r["Rate"] = s[9];

                    // The place list in field 10 is split separately so s keeps the Tag fields;
                    // more than one place again falls back to ParamInfo.PLACE_ID.
                    s1 = s[10].Split(new[] { ',' });

                    if (s1.Length > 1)
                    {
                        r["PlaceID"] = ParamInfo.PLACE_ID;
                    }
                    else
                    {
                        r["PlaceID"] = s[10];
                    }


                    r["InFlag"] = "1";
                    r["Memos"] = "";
                    r["TargetID"] = "";
                    r["OrderNo"] = "0";
                    r["IsStock"] = s[6];
                    // Here the menu type is converted to an integer, whereas the grid branch
                    // stores the cell text.
                    r["MenuType"] = Convert.ToInt32(s[14]);

                    dtConsum.Rows.InsertAt(r, 0);
                    gvConsum.Rows[0].DefaultCellStyle.BackColor = Color.OldLace;
                }

                // The total is recomputed from every row rather than adjusted incrementally, e.g.
                // rows of 25 and 8.5 give "33.5" with one decimal place.
                Decimal totalPrice = 0;
                for (int i = 0; i < dtConsum.Rows.Count; i++)
                {
                    totalPrice = totalPrice + Convert.ToDecimal(dtConsum.Rows[i]["Price"].ToString());
                }

                txtPrice.Text = totalPrice.ToString("0.0");

                // A KEXIAN value other than "0" enables the customer display, which is switched to
                // total mode before the formatted total is sent.
                if (ParamInfo.KEXIAN != "0")
                {
                    disliay.DispiayType = CustomerDispiayType.Total;
                    disliay.DisplayData(txtPrice.Text);// 将值传递到客显
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region  备注

        /// <summary>
        /// Leaving the button restores the normal image; hovering shows btnMin2.
        /// </summary>
        private void btnMemo_MouseLeave(object sender, EventArgs e)
        {
            btnMemo.BackgroundImage = Resources.btnMin1;
        }

        private void btnMemo_MouseMove(object sender, MouseEventArgs e)
        {
            btnMemo.BackgroundImage = Resources.btnMin2;
        }
       

        #endregion

        #region    单击窗口及点击基础信息区

        /// <summary>
        /// 单击窗口
        /// </summary>
        private void AddConsumA_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the form background closes the quantity panel without adding anything.
            pnlNum.Visible = false;
        }

        private void btnAdd_MouseLeave(object sender, EventArgs e)
        {
            btnAdd.BackgroundImage = Resources.btnMin1;
        }

        private void btnAdd_MouseMove(object sender, MouseEventArgs e)
        {
            btnAdd.BackgroundImage = Resources.btnMin2;
        }
        
        // 点击基础信息区
        private void lbTable_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the info area closes the panel and returns input focus to txtID.
            pnlNum.Visible = false;
            txtID.Focus();
        }
        
        private void groupBox1_Enter(object sender, EventArgs e)
        {
            txtID.Visible = false;
        }
        #endregion

        #region   btnCancel    取消按钮

        /// <summary>
        /// Cancel closes the quantity panel and selects all of txtID so the next entry overwrites
        /// it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            pnlNum.Visible = false;

            txtID.Focus();
            txtID.Select(0, txtID.Text.Length);
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            btnCancel.BackgroundImage = Resources.btnMin1;
        }

        private void btnCancel_MouseMove(object sender, MouseEventArgs e)
        {
            btnCancel.BackgroundImage = Resources.btnMin2;
        }
        #endregion

        #region  双击treeview中的菜单  直接增加菜品到消费表

        // 双击treeview中的菜单  直接增加菜品到消费表
        private void tvClass_NodeMouseDoubleClick(object sender,
                                                  TreeNodeMouseClickEventArgs e)
        {
            // 如果单击的节点为NULL，则返回
            if (tvClass.SelectedNode == null)
            {
                return;
            }

            // 如果单击了父节点，则返回
            if (tvClass.SelectedNode.Nodes.Count > 0)
            {
                return;
            }


            if (tvClass.SelectedNode.Text.IndexOf("\uffe5") > -1)
            {
                txtMenu.Text = tvClass.SelectedNode.Tag.ToString().Split(new[] { '|' })[1];
                pnlNum.Visible = true;
                btnAdd.Text = "增加";
                lbNumP.Text = "数量";
                txtNumP.Text = "1";
                btnAdd.Tag = "1";
                txtNumP.Focus();
                txtNumP.Select(0, txtNumP.Text.Length);
            }
            return;
        }

        #endregion

        #region   在菜品类别树形列单击，显示菜品信息

        // 在菜品类别树形列单击，显示菜品信息
        private void tvClass_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // 如果是父节点
            if (tvClass.SelectedNode.Nodes.Count > 0)
            {
                tvClass.SelectedNode = tvClass.SelectedNode.Nodes[0];
            }
              // 子节点
            else if (tvClass.SelectedNode.Text.IndexOf("\uffe5") > -1)
            {
                pnlNum.Visible = false;

                txtMenu.Text = tvClass.SelectedNode.Tag.ToString().Split(new[] { '|' })[1];

                txtNum.Focus();
                txtNum.Select(0, txtNum.Text.Length);
            }
        }


        #endregion

        #region  把选的菜单放到消费表中

        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            return;
        }

        #endregion

        #region  打开右键菜单

        //打开右键菜单
        private void cMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 将菜单清空
            cMenu.Items.Clear();
            
            // 如果不能弹出窗口，则返回
            if (cMenuFlag == 0)
            {
                e.Cancel = true;
            }
            else
            {
                // 点菜
                if (gvConsum.CurrentRow == null)
                {
                    // 如果没有点菜信息，退出
                    e.Cancel = true;
                }
                else
                {
                    ToolStripMenuItem t;

                    // 加菜
                    if (SHOW_FLAG == 0)
                    {
                        t = new ToolStripMenuItem("删除菜品");
                        t.Tag = "1";
                        cMenu.Items.Add(t);

                        t = new ToolStripMenuItem("赠送菜品");
                        t.Tag = "2";
                        cMenu.Items.Add(t);

                        t = new ToolStripMenuItem("外卖菜品");
                        t.Tag = "3";
                        cMenu.Items.Add(t);
                    }
                    else
                    {
                        // Otherwise only rows whose BuyFlag is "1" get a single return-dish item
                        // tagged "1"; any other BuyFlag cancels the menu.
                        if (gvConsum.CurrentRow.Cells["BuyFlag"].Value.ToString() != "1")
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                           
                               t = new ToolStripMenuItem("顾客退菜");
                                t.Tag = "1";
                               cMenu.Items.Add(t);
                            }
                    }
                }
            }
        }

        #endregion

        #endregion

    }
}
