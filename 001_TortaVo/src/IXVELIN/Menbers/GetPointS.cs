using System;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Menbers
{
    /// <summary>
    /// 新建积分兑换礼品（TBGetPoint），由 GetPointM 打开
    /// </summary>
    public class GetPointS : BaseForm
    {
        private Label lbGoodsID;
        private NumTextBox txtGoodsID;
        private Label lbGoodsName;
        private TextBox txtGoodsName;
        private Label lbMinusPoint;
        private NumTextBox txtMinusPoint;
        private Label lbMaxNum;
        private NumTextBox txtMaxNum;
        private Button btnSave;

        public GetPointS()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbGoodsID = new System.Windows.Forms.Label();
            this.txtGoodsID = new TortaVo.Common.Controls.NumTextBox();
            this.lbGoodsName = new System.Windows.Forms.Label();
            this.txtGoodsName = new System.Windows.Forms.TextBox();
            this.lbMinusPoint = new System.Windows.Forms.Label();
            this.txtMinusPoint = new TortaVo.Common.Controls.NumTextBox();
            this.lbMaxNum = new System.Windows.Forms.Label();
            this.txtMaxNum = new TortaVo.Common.Controls.NumTextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbGoodsID
            // 
            this.lbGoodsID.Location = new System.Drawing.Point(10, 20);
            this.lbGoodsID.Name = "lbGoodsID";
            this.lbGoodsID.Size = new System.Drawing.Size(80, 24);
            this.lbGoodsID.Text = "礼品编号";
            this.lbGoodsID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGoodsID
            // 
            this.txtGoodsID.Location = new System.Drawing.Point(96, 22);
            this.txtGoodsID.Name = "txtGoodsID";
            this.txtGoodsID.Size = new System.Drawing.Size(180, 21);
            this.txtGoodsID.TabIndex = 0;
            // 
            // lbGoodsName
            // 
            this.lbGoodsName.Location = new System.Drawing.Point(10, 52);
            this.lbGoodsName.Name = "lbGoodsName";
            this.lbGoodsName.Size = new System.Drawing.Size(80, 24);
            this.lbGoodsName.Text = "礼品名称";
            this.lbGoodsName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGoodsName
            // 
            this.txtGoodsName.Location = new System.Drawing.Point(96, 54);
            this.txtGoodsName.Name = "txtGoodsName";
            this.txtGoodsName.Size = new System.Drawing.Size(180, 21);
            this.txtGoodsName.TabIndex = 1;
            // 
            // lbMinusPoint
            // 
            this.lbMinusPoint.Location = new System.Drawing.Point(10, 84);
            this.lbMinusPoint.Name = "lbMinusPoint";
            this.lbMinusPoint.Size = new System.Drawing.Size(80, 24);
            this.lbMinusPoint.Text = "兑换积分";
            this.lbMinusPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinusPoint
            // 
            this.txtMinusPoint.Location = new System.Drawing.Point(96, 86);
            this.txtMinusPoint.Name = "txtMinusPoint";
            this.txtMinusPoint.Size = new System.Drawing.Size(180, 21);
            this.txtMinusPoint.TabIndex = 2;
            // 
            // lbMaxNum
            // 
            this.lbMaxNum.Location = new System.Drawing.Point(10, 116);
            this.lbMaxNum.Name = "lbMaxNum";
            this.lbMaxNum.Size = new System.Drawing.Size(80, 24);
            this.lbMaxNum.Text = "最多兑换";
            this.lbMaxNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxNum
            // 
            this.txtMaxNum.Location = new System.Drawing.Point(96, 118);
            this.txtMaxNum.Name = "txtMaxNum";
            this.txtMaxNum.Size = new System.Drawing.Size(180, 21);
            this.txtMaxNum.TabIndex = 3;
            this.txtMaxNum.Text = "0";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(188, 154);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 29);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保  存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // GetPointS
            // 
            this.ClientSize = new System.Drawing.Size(300, 196);
            this.Controls.Add(this.lbGoodsID);
            this.Controls.Add(this.txtGoodsID);
            this.Controls.Add(this.lbGoodsName);
            this.Controls.Add(this.txtGoodsName);
            this.Controls.Add(this.lbMinusPoint);
            this.Controls.Add(this.txtMinusPoint);
            this.Controls.Add(this.lbMaxNum);
            this.Controls.Add(this.txtMaxNum);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetPointS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "积分兑换礼品";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Any database error is shown in a box, and the form stays open with its input intact.
            try
            {
                if (txtGoodsID.Text.Trim() == "")
                {
                    ShowMsg("请输入礼品编号！");
                    txtGoodsID.Focus();
                    return;
                }
                if (txtGoodsName.Text.Trim() == "")
                {
                    ShowMsg("请输入礼品名称！");
                    txtGoodsName.Focus();
                    return;
                }
                decimal point;
                // Zero, negative or non-numeric points are rejected before the database is
                // touched.
                if (!decimal.TryParse(txtMinusPoint.Text, out point) || point <= 0)
                {
                    ShowMsg("请正确输入兑换积分！");
                    txtMinusPoint.Focus();
                    return;
                }
                // The goods ID is checked trimmed, the same value that is inserted below.
                strCom = "SELECT COUNT(*) FROM TBGetPoint WHERE GoodsID=@GoodsID";
                if (Convert.ToInt32(SqlHelper.ExecuteScalar(strCom, new GPParameter("@GoodsID", txtGoodsID.Text.Trim()))) > 0)
                {
                    ShowMsg("此编号已经使用，请设定其它编号！");
                    return;
                }
                // The one trimmed name fills both GoodsName0 and GoodsName1.
                strCom = "INSERT INTO TBGetPoint (GoodsID,GoodsName0,GoodsName1,MinusPoint,MaxNum) VALUES (@GoodsID,@GoodsName,@GoodsName,@MinusPoint,@MaxNum)";
                // An empty max count is stored as "0". Any other text is passed as entered,
                // without parsing.
                SqlHelper.ExecuteNonQuery(strCom,
                    new GPParameter("@GoodsID", txtGoodsID.Text.Trim()),
                    new GPParameter("@GoodsName", txtGoodsName.Text.Trim()),
                    new GPParameter("@MinusPoint", point),
                    new GPParameter("@MaxNum", txtMaxNum.Text.Trim() == "" ? "0" : txtMaxNum.Text.Trim()));
                ShowMsg("积分兑换礼品新建成功！");
                // An OK result lets GetPointM tell a successful save from a plain close.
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
