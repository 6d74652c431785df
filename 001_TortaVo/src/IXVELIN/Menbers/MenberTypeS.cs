/*
 * Creates or edits one member category for the current shop through a remote service. The
 * constructor fetches the category record as a single '≌'-separated string before the form is
 * shown. The Load handler then fills the discount combo from a TBDiscountType query, and only
 * after that copies the remote fields into the controls. Saving rebuilds a '≌'-separated string in
 * a fixed field order and posts it back, and only an "OK" reply closes the form. Side links open
 * the discount editor, the range dialog, the SMS purchase form and a help page.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.Common;
using Newtonsoft.Json;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class MenberTypeS : BaseForm
    {
        /// <summary>
        /// Fields of the fetch reply, read by position: 0 SMS count, 1 name, 2 range, 3 own-point
        /// ratio, 4 default points, 5 discount id, 7 default flag, 8 and 9 the two distribution
        /// ratios, 10 SMS flag; index 6 is not read here.
        /// </summary>
        private string[] sRemoteInfo;
        private Label lbDefaultPoint;
        private TextBox txtName0;
        private Label lbName0;
        private Label lbIsPoint;
        private Label lbIsDiscount;
        private NumTextBox txtDefaultPoint;
        private ComboBox cmbIsDiscount;
        private Button btnIsDiscount;
        private Label label2;
        private ImageButton btnSave;
        private NumericUpDown txtPoint;
        private ComboBox cmbDefault;
        private Label label3;
        private Button btnArea;
        private ToolTip toolTip1;
        private NumericUpDown ErjiFenxiao;
        private Label label4;
        private NumericUpDown YijiFenxiao;
        private Label label5;
        private LinkLabel linkLabel1;
        private LinkLabel btnFanwei;
        private Button button1;
        private ComboBox cmbSMS;
        private Label label1;
        private LinkLabel linkLabel2;
        private Label lbSMS;
        public static string fanwei = "";
        /// <summary>
        /// Set to 1 while Load fills the controls and back to 0 afterwards; it stays 1 if loading
        /// throws.
        /// </summary>
        private int strFlag = 0;
        // 获得传递的参数
        private string id_ = "";


        /// <summary>
        /// An empty or blank id means a new category. The loading screen is closed in finally, so
        /// it also closes when the fetch throws, but that exception still escapes the constructor
        /// to whoever creates the form.
        /// </summary>
        public MenberTypeS(string id)
        {
            LoadingHelper.ShowLoadingScreen();
            InitializeComponent();
            id_ = id;
            //跨域调用
            NameValueCollection parm = new NameValueCollection();
            parm.Add("sid", ParamInfo.VPN_ID);
            // A new category is requested as mid "0", so the reply still carries the SMS count in
            // field 0.
            if (id_.Trim() == "")
            {
                parm.Add("mid", "0");
            }
            else
            {
                parm.Add("mid", id_.Trim());
            }
            string info;
            try
            {
                info = LoadingYun(parm, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetMenberType/0");
            }
            finally
            {
                LoadingHelper.CloseForm();
            }
            // When editing, GetMemberType reads indexes up to 10, so a reply with fewer than 11
            // fields throws there, and Load reports it in a message box.
            this.sRemoteInfo = info.Split('≌');
        }


        /// <summary>
        /// GetDiscountInfo must run first, because GetMemberType casts cmbIsDiscount.DataSource to
        /// a DataTable to find the saved discount. If either step throws, the message is shown and
        /// the form stays open with partly filled controls.
        /// </summary>
        private void MenberTypeS_Load(object sender, EventArgs e)
        {
            try
            {
                //执行读取信息的函数   
                strFlag = 1;
                // 读取打折类型
                GetDiscountInfo();
                // 获得会员类型信息
                GetMemberType();
                strFlag = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        // 获得会员类型信息
        private void GetMemberType()
        {
            try
            {
                // Filled from field 0 for both new and existing categories; only its visibility
                // differs.
                lbSMS.Text = "可发送的短信个数 " + sRemoteInfo[0] + "个";
                if (id_.Trim() == "")
                {
                    // 种别名称
                    this.txtName0.Text = "";
                    fanwei = "";
                    // 消费本人积分比率
                    this.txtPoint.Text = "0";
                    this.YijiFenxiao.Text = "0";
                    this.ErjiFenxiao.Text = "0";
                    // A new category starts with both distribution ratios and the own-point ratio
                    // at 0, 1 default point and SMS off. It is also locked to "是" as the default
                    // type, since cmbDefault's items are "否" then "是".
                    this.txtDefaultPoint.Text = "1";
                    this.cmbSMS.SelectedIndex = 0;
                    lbSMS.Visible = false;
                    linkLabel2.Visible = false;
                    this.cmbDefault.SelectedIndex = 1;
                    this.cmbDefault.Enabled = false;
                }
                else
                {
                    // 种别名称
                    this.txtName0.Text = sRemoteInfo[1];
                    // fanwei is static, so the range is shared by every open copy of this form and
                    // outlives it. Save sends whatever value it holds; a new category starts with
                    // it cleared.
                    fanwei = sRemoteInfo[2];
                    // 消费本人积分比率
                    this.txtPoint.Text = sRemoteInfo[3];
                    // 默认积分数
                    this.txtDefaultPoint.Text = sRemoteInfo[4];
                    // 一级三级分销返利比率
                    this.YijiFenxiao.Text = sRemoteInfo[8];
                    // 二级三级分销返利比率
                    this.ErjiFenxiao.Text = sRemoteInfo[9];
                    // 打折类型
                    int discountIndex = 0;
                    // Looks for the row whose DiscountID equals field 5. With no match the index
                    // stays 0, the "请选择打折类型" placeholder. Example: field 5 "10" selects the
                    // "按会员价打折" row that GetDiscountInfo appends last.
                    DataTable discountTable = (DataTable)this.cmbIsDiscount.DataSource;
                    for (int i = 0; i < discountTable.Rows.Count; i++)
                    {
                        if (discountTable.Rows[i]["DiscountID"].ToString() == sRemoteInfo[5].Trim())
                        {
                            discountIndex = i;
                            break;
                        }
                    }
                    this.cmbIsDiscount.SelectedIndex = discountIndex;
                    // 是否默认类型1=默认
                    if (sRemoteInfo[7] == "0")
                    {
                        // Field 7 "0" shows "否" and leaves the choice editable; any other value
                        // shows "是" and locks it.
                        this.cmbDefault.SelectedIndex = 0;
                        this.cmbDefault.Enabled = true;
                    }
                    else
                    {
                        this.cmbDefault.SelectedIndex = 1;
                        // 本店不能改了
                        this.cmbDefault.Enabled = false;
                    }
                    // 是否发送短信
                    if (sRemoteInfo[10] == "" || sRemoteInfo[10] == "0")
                    {
                        // Setting SelectedIndex raises cmbSMS_SelectedIndexChanged, which sets the
                        // SMS label and link visibility first.
                        this.cmbSMS.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbSMS.SelectedIndex = 1;
                    }
                    // This test checks only "0", so an empty field 10 selects "不发送短信" above and
                    // still ends with the SMS label and link shown.
                    if (sRemoteInfo[10] == "0")
                    {
                        lbSMS.Visible = false;
                        linkLabel2.Visible = false;
                    }
                    else
                    {
                        lbSMS.Visible = true;
                        linkLabel2.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        // 取得打折类型信息
        private void GetDiscountInfo()
        {
            try
            {
                // The ParamInfo.LANGUAGE_FLAG suffix chooses which name column is read. The alias
                // keeps the column named DiscountName, so DisplayMember never changes.
                strCom = "SELECT DiscountID, DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName "
                    + "FROM TBDiscountType "
                    + "WHERE DiscountFlag=0 "
                    + "AND UseYn=0";
                DataTable table = SqlHelper.ExecuteTables(strCom);
                // 缺省会员折扣方式
                DataRow newRow = table.NewRow();
                // The final order is the placeholder "0" inserted at index 0, then the query rows,
                // then "10" appended. Example: two query rows give four items, with "按会员价打折" at
                // index 3.
                newRow["DiscountID"] = "10";
                newRow["DiscountName"] = "按会员价打折";
                table.Rows.Add(newRow);

                //缺省选项
                newRow = table.NewRow();
                newRow["DiscountID"] = "0";
                newRow["DiscountName"] = "请选择打折类型";
                table.Rows.InsertAt(newRow, 0);
                this.cmbIsDiscount.DataSource = table;
                this.cmbIsDiscount.DisplayMember = "DiscountName";
                this.cmbIsDiscount.ValueMember = "DiscountID";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        // 打折类型选择按钮
        private void btnIsDiscount_MouseMove(object sender, MouseEventArgs e)
        {
            btnIsDiscount.BackgroundImage = TortaVo.Properties.Resources.subAdd1;
        }

        private void btnIsDiscount_MouseLeave(object sender, EventArgs e)
        {
            btnIsDiscount.BackgroundImage = TortaVo.Properties.Resources.subAdd0;
        }

        private void btnIsDiscount_Enter(object sender, EventArgs e)
        {
            cmbIsDiscount.Focus();
        }

        private void btnIsDiscount_Click(object sender, EventArgs e)
        {
            try
            {
                TortaVo.IXVELIN.BaseInfo.DiscountM dis = new TortaVo.IXVELIN.BaseInfo.DiscountM();
                // Rebinds the list after any dialog result except No; the earlier selection is not
                // restored here.
                if (dis.ShowDialog() != DialogResult.No)
                    GetDiscountInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        // 保存会员类型
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the name and the own-point ratio block saving. Blank distribution ratios
                // and default points are written back as "0" so the sent fields are never empty.
                if (this.txtName0.Text.Trim() == "")
                {
                    ShowMsg("请输入会员类型名称！");
                    this.txtName0.Focus();
                    return;
                }
                if (txtPoint.Text.Trim() == "")
                {
                    ShowMsg("请正确输入消费本人返积分比例！");
                    this.txtPoint.Focus();
                    return;
                }
                if (ErjiFenxiao.Text.Trim() == "")
                {
                    ErjiFenxiao.Text = "0";
                }
                if (YijiFenxiao.Text.Trim() == "")
                {
                    YijiFenxiao.Text = "0";
                }
                if (txtDefaultPoint.Text == "")
                {
                    txtDefaultPoint.Text = "0";
                }
                LoadingHelper.ShowLoadingScreen();
                NameValueCollection parm = new NameValueCollection();
                // The field order is shop id, category id (empty for new), name, range, own ratio,
                // default points, discount id, constant "1", default index, first-level ratio,
                // second-level ratio and SMS index. That makes twelve fields with no trailing
                // separator. The two ratios go out in the same order as fetch fields 8 and 9.
                string sendstr = ParamInfo.VPN_ID + "≌";
                sendstr += id_.Trim() + "≌";
                sendstr += txtName0.Text + "≌";
                sendstr += fanwei + "≌";
                sendstr += txtPoint.Text + "≌";
                sendstr += txtDefaultPoint.Text + "≌";
                // A disabled combo sends "0", the same id as the placeholder row.
                if (cmbIsDiscount.Enabled)
                    sendstr += cmbIsDiscount.SelectedValue.ToString() + "≌";
                else
                    sendstr += "0" + "≌";
                sendstr += "1" + "≌";
                // Index 0 "否" or 1 "是" is sent as-is, matching field 7, where "0" means not
                // default.
                sendstr += cmbDefault.SelectedIndex.ToString() + "≌";
                sendstr += YijiFenxiao.Text + "≌";
                sendstr += ErjiFenxiao.Text + "≌";
                // Index 0 "不发送短信" sends 0 and index 1 "发送短信" sends 1, matching the "0" test on
                // fetch field 10.
                sendstr += cmbSMS.SelectedIndex.ToString();
                parm.Add("var_data", sendstr);
                try
                {
                    string result = LoadingYun(parm, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SaveMenberType/0");
                    LoadingHelper.CloseForm();
                    // Any trimmed reply other than "OK" is shown as raw text, and the form stays
                    // open for another try.
                    if (result.Trim() != "OK")
                    {
                        LoadingHelper.CloseForm();
                        MessageBox.Show(result);
                    }
                    else
                    {
                        LoadingHelper.CloseForm();
                        ShowMsg("会员类型信息保存成功！");
                        Close();
                    }
                }
                catch (Exception ex2)
                {
                    // A failing call is logged with its message, and the user sees a generic
                    // connection error with the service phone number.
                    LoadingHelper.CloseForm();
                    LogHelper1.WriteLine("MenberTypeS/SaveMenberType:" + ex2.Message);
                    MessageBox.Show("服务器连接失败，请与服务商联系， 电话：" + ParamInfo.SEVICE_TEL);
                }
            }
            catch (Exception ex)
            {
                LoadingHelper.CloseForm();
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LoadingHelper.CloseForm();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help page with the default handler for the URL.
            System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Haocanyin/Instructions?menuflg=3012");
        }

        private void btnFanwei_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog's result is not read here; Save sends whatever the static fanwei holds at
            // that moment.
            PointRange pointRange2 = new PointRange();
            pointRange2.ShowDialog();
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the SMS purchase form as a modal dialog; the SMS count label is not refreshed
            // after it closes.
            TortaVo.IXVELIN.Systems.frmSMS frm = new TortaVo.IXVELIN.Systems.frmSMS();
            frm.ShowDialog();
        }

        private void cmbSMS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the SMS count and purchase link only while "发送短信" is selected.
            if (cmbSMS.SelectedIndex == 0)
            {
                lbSMS.Visible = false;
                linkLabel2.Visible = false;
            }
            else
            {
                lbSMS.Visible = true;
                linkLabel2.Visible = true;
            }
        }
    }
}
