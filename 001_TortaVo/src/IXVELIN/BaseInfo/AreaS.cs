using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.BaseInfo
{
    /// <summary>
    /// 房台区域的新建与修改（TBTableArea），由 AreaM 打开
    /// </summary>
    public class AreaS : BaseForm
    {
        private Label lbName0;
        private TextBox txtName0;
        private Label lbOrder;
        private NumTextBox txtOrder;
        private Label lbDelivery;
        private ComboBox cmbDelivery;
        private Label lbPlace;
        private CheckedListBox lstPlace;
        private Button btnSave;

        private string id_ = "";

        public AreaS(string id)
        {
            InitializeComponent();
            id_ = id;
        }

        private void InitializeComponent()
        {
            this.lbName0 = new System.Windows.Forms.Label();
            this.txtName0 = new System.Windows.Forms.TextBox();
            this.lbOrder = new System.Windows.Forms.Label();
            this.txtOrder = new TortaVo.Common.Controls.NumTextBox();
            this.lbDelivery = new System.Windows.Forms.Label();
            this.cmbDelivery = new System.Windows.Forms.ComboBox();
            this.lbPlace = new System.Windows.Forms.Label();
            this.lstPlace = new System.Windows.Forms.CheckedListBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(10, 20);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(80, 24);
            this.lbName0.Text = "区域名称";
            this.lbName0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName0
            // 
            this.txtName0.Location = new System.Drawing.Point(96, 22);
            this.txtName0.Name = "txtName0";
            this.txtName0.Size = new System.Drawing.Size(180, 21);
            this.txtName0.TabIndex = 0;
            // 
            // lbOrder
            // 
            this.lbOrder.Location = new System.Drawing.Point(10, 52);
            this.lbOrder.Name = "lbOrder";
            this.lbOrder.Size = new System.Drawing.Size(80, 24);
            this.lbOrder.Text = "显示顺序";
            this.lbOrder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOrder
            // 
            this.txtOrder.Location = new System.Drawing.Point(96, 54);
            this.txtOrder.Name = "txtOrder";
            this.txtOrder.Size = new System.Drawing.Size(180, 21);
            this.txtOrder.TabIndex = 1;
            // 
            // lbDelivery
            // 
            this.lbDelivery.Location = new System.Drawing.Point(10, 84);
            this.lbDelivery.Name = "lbDelivery";
            this.lbDelivery.Size = new System.Drawing.Size(80, 24);
            this.lbDelivery.Text = "传菜部";
            this.lbDelivery.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDelivery
            // 
            this.cmbDelivery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDelivery.Location = new System.Drawing.Point(96, 86);
            this.cmbDelivery.Name = "cmbDelivery";
            this.cmbDelivery.Size = new System.Drawing.Size(180, 20);
            this.cmbDelivery.TabIndex = 2;
            // 
            // lbPlace
            // 
            this.lbPlace.Location = new System.Drawing.Point(10, 116);
            this.lbPlace.Name = "lbPlace";
            this.lbPlace.Size = new System.Drawing.Size(80, 24);
            this.lbPlace.Text = "所属部门";
            this.lbPlace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lstPlace
            // 
            this.lstPlace.CheckOnClick = true;
            this.lstPlace.Location = new System.Drawing.Point(96, 118);
            this.lstPlace.Name = "lstPlace";
            this.lstPlace.Size = new System.Drawing.Size(180, 84);
            this.lstPlace.TabIndex = 3;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(188, 214);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 29);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保  存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // AreaS
            // 
            this.ClientSize = new System.Drawing.Size(300, 256);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.txtName0);
            this.Controls.Add(this.lbOrder);
            this.Controls.Add(this.txtOrder);
            this.Controls.Add(this.lbDelivery);
            this.Controls.Add(this.cmbDelivery);
            this.Controls.Add(this.lbPlace);
            this.Controls.Add(this.lstPlace);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AreaS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "房台区域管理";
            this.Load += new System.EventHandler(this.AreaS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AreaS_Load(object sender, EventArgs e)
        {
            try
            {
                // 传菜部："0" 为不使用
                DataTable dt = SqlHelper.ExecuteTables("SELECT DeliveryID,Name0 FROM TBDelivery ORDER BY DeliveryID");
                DataRow dr = dt.NewRow();
                dr["DeliveryID"] = "0";
                dr["Name0"] = "不使用";
                dt.Rows.InsertAt(dr, 0);
                cmbDelivery.DataSource = dt;
                cmbDelivery.DisplayMember = "Name0";
                cmbDelivery.ValueMember = "DeliveryID";

                DataTable dtPlace = SqlHelper.ExecuteTables("SELECT PlaceID,PlaceName0 FROM TBPlace ORDER BY PlaceID");
                lstPlace.DataSource = dtPlace;
                lstPlace.DisplayMember = "PlaceName0";
                lstPlace.ValueMember = "PlaceID";

                if (id_ == "")
                {
                    txtOrder.Text = "1";
                    return;
                }
                dt = SqlHelper.ExecuteTables("SELECT AreaName0,OrderID,DeliveryID,PlaceID FROM TBTableArea WHERE AreaID=@AreaID", new GPParameter("@AreaID", id_));
                if (dt.Rows.Count > 0)
                {
                    txtName0.Text = dt.Rows[0]["AreaName0"].ToString();
                    txtOrder.Text = dt.Rows[0]["OrderID"].ToString();
                    cmbDelivery.SelectedValue = dt.Rows[0]["DeliveryID"].ToString();
                    // 所属部门以逗号分隔保存
                    string places = "," + dt.Rows[0]["PlaceID"].ToString() + ",";
                    for (int i = 0; i < dtPlace.Rows.Count; i++)
                    {
                        lstPlace.SetItemChecked(i, places.Contains("," + dtPlace.Rows[i]["PlaceID"].ToString() + ","));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入房台区域名称！");
                    txtName0.Focus();
                    return;
                }
                string places = "";
                foreach (DataRowView place in lstPlace.CheckedItems)
                {
                    places += (places == "" ? "" : ",") + place["PlaceID"].ToString();
                }
                GPParameter[] pValue = new GPParameter[] {
                    new GPParameter("@AreaID", id_),
                    new GPParameter("@AreaName0", txtName0.Text.Trim()),
                    new GPParameter("@OrderID", txtOrder.Text.Trim() == "" ? "1" : txtOrder.Text.Trim()),
                    new GPParameter("@DeliveryID", cmbDelivery.SelectedValue.ToString()),
                    new GPParameter("@PlaceID", places)
                };
                if (id_ == "")
                {
                    strCom = "INSERT INTO TBTableArea (AreaName0,AreaName1,OrderID,DeliveryID,PlaceID) VALUES (@AreaName0,@AreaName0,@OrderID,@DeliveryID,@PlaceID)";
                }
                else
                {
                    strCom = "UPDATE TBTableArea SET AreaName0=@AreaName0,AreaName1=@AreaName0,OrderID=@OrderID,DeliveryID=@DeliveryID,PlaceID=@PlaceID WHERE AreaID=@AreaID";
                }
                SqlHelper.ExecuteNonQuery(strCom, pValue);
                ShowMsg("房台区域信息保存成功！");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
