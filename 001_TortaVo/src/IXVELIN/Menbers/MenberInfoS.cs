/*
 * Loads one member record and the member-type list from a remote service, shows them in an
 * editable form, and posts the edited record back. The constructor fetches the raw response into
 * sRemoteInfo. The Load handler calls GetMenberInfo to parse it and fill the combo boxes, with the
 * sex and status lists read from the local TBComboList table. The Enter key moves focus through
 * the fields and, on the last one, starts the save. SaveMenberInfo checks the licence and
 * connection flags, validates the input, optionally writes the card, then posts a '≌'-joined
 * record. strFlg keeps the phone-to-card copy off while fields are being filled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Resources;
using System.Web.Security;
using System.Collections.Specialized;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class MenberInfoS : BaseForm
    {
        /// <summary>
        /// Raw response from GetMenberInfo: a member-type list and a member record separated by
        /// '↑'. It is set once in the constructor and read only by GetMenberInfo.
        /// </summary>
        private string sRemoteInfo = "";
        /// <summary>
        /// An empty or blank id means a new member; any other value selects the record to edit.
        /// </summary>
        private string menberID_ = "";
        /// <summary>
        /// Stays 0 while Load fills the fields, so txtphone_TextChanged does not copy the loaded
        /// phone into the card number. Load sets it to 1 at the end, except on the free-version
        /// path, which returns early and leaves it 0.
        /// </summary>
        private int strFlg = 0;
        #region 主程序的框架部分

        public MenberInfoS(string menberID)
        {
            LoadingHelper.ShowLoadingScreen();
            InitializeComponent();
            menberID_ = menberID;

            //设定POST参数的变量
            NameValueCollection para = new NameValueCollection();
            para.Add("sid", ParamInfo.VPN_ID);
            // A blank id is sent as "0", so the service still returns the member-type list with no
            // existing record.
            if (menberID_.Trim() == "")
            {
                para.Add("mid", "0");
            }
            else
            {
                para.Add("mid", menberID_.Trim());
            }

            //获取会员信息
            try
            {
                // Any exception from the request leaves the constructor after the finally block
                // closes the loading screen, so the form is never built.
                sRemoteInfo = LoadingYun(para, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/GetMenberInfo/0");
            }
            finally
            {
                LoadingHelper.CloseForm();
            }
        }

        /// <summary>
        /// Any exception from GetMenberInfo is caught here and shown as a system error, after which
        /// strFlg is still set to 1.
        /// </summary>
        private void MenberInfoS_Load(object sender, EventArgs e)
        {
            try
            {

                strFlg = 0;
                this.linkLabel2.Visible = false;

                #region 初期化

                //设定会员信息画面的各个选项
                GetMenberInfo();
                txtName0.Select();

                //免费版无法使用
                if (ParamInfo.LOGIN_GUBUM == 0)
                {
                    this.btnSave.Enabled = false;
                    lbMsg.Text = "免费版无法使用此功能！";
                    lbMsg.Visible = true;
                    if (ParamInfo.REG_YN == 1)
                    {
                        this.linkLabel2.Text = "马上升级";
                    }
                    else
                    {
                        this.linkLabel2.Text = "马上注册";
                    }
                    this.linkLabel2.Visible = true;
                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            strFlg = 1;
        }

        #endregion

        #region 各个事件
        /// <summary>
        /// The branch tests the same REG_YN value that Load used to set the link text, so "upgrade"
        /// opens BuyService and "register" opens Register.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ParamInfo.REG_YN == 1)
            {
                TortaVo.OBRILIO.BuyService BuyForm = new TortaVo.OBRILIO.BuyService();
                BuyForm.ShowDialog();
            }
            else
            {
                TortaVo.OBRILIO.Register f_Register = new TortaVo.OBRILIO.Register();
                f_Register.ShowDialog();
            }
        }

        #region 会员信息取得方法
        /// <summary>
        /// Precondition: sRemoteInfo holds at least one '↑'. Every '≌'-separated type entry before
        /// it must have the form id=name, or the [1] index throws and Load reports the error. The
        /// member record after it is read by fixed positions: 0 id, 1 name, 2 second name, 3 card,
        /// 4 type, 6 sex, 7 birthday, 8 phone, 11 status, 12 end date.
        /// </summary>
        private void GetMenberInfo()
        {
            try
            {
                string[] sTemp = sRemoteInfo.Split('↑')[0].Split('≌');
                DataTable dt = new DataTable();
                DataColumn dc = new DataColumn("MenberTypeID");
                dt.Columns.Add(dc);
                dc = new DataColumn("MenberTypeName");
                dt.Columns.Add(dc);

                for (int i = 0; i < sTemp.Length; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["MenberTypeID"] = sTemp[i].Split('=')[0];
                    dr["MenberTypeName"] = sTemp[i].Split('=')[1];
                    dt.Rows.Add(dr);
                }
                // Marks the built rows as unchanged before the table is bound to cmbMenberType.
                dt.AcceptChanges();

                string[] sInfo = sRemoteInfo.Split('↑')[1].Split('≌');

                this.cmbMenberType.DataSource = dt;
                this.cmbMenberType.DisplayMember = "MenberTypeName";
                this.cmbMenberType.ValueMember = "MenberTypeID";


                // LANGUAGE_FLAG is appended to the column name, so the displayed text comes from
                // the language-specific ItemText column, aliased back to ItemText for binding.
                strCom = "SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText,ItemValue FROM TBComboList WHERE ListName='Sex' ORDER BY ItemSort";
                this.cmbSex.DataSource = SqlHelper.ExecuteTables(strCom);
                this.cmbSex.DisplayMember = "ItemText";
                this.cmbSex.ValueMember = "ItemValue";



                strCom = "SELECT ItemText" + ParamInfo.LANGUAGE_FLAG + " ItemText,ItemValue FROM TBComboList WHERE ListName='UseYn' ORDER BY ItemSort";
                this.cmbIsUse.DataSource = SqlHelper.ExecuteTables(strCom);
                this.cmbIsUse.DisplayMember = "ItemText";
                this.cmbIsUse.ValueMember = "ItemValue";

                // New-member path: the card number stays editable, and no end date is set until
                // the checkbox is ticked.
                if (menberID_ == "")
                {
                    txtMenberID.Text = "";
                    txtName0.Text = "";
                    txtName1.Text = "";
                    txtCardID.Text = "";
                    txtCardID.Enabled = true;
                    txtphone.Text = "";
                    chkEndDate.Checked = false;
                    dtpEndDate.Enabled = false;
                    this.txtName0.Select();
                }
                else
                {
                    // The record must have at least 13 fields, because index 12 is read below.
                    if (sInfo.Length > 0)
                    {
                        txtMenberID.Text = sInfo[0];
                        // Setting txtName0 fires txtName0_TextChanged, which copies it into
                        // txtName1. The next line must come after it so the stored second name
                        // replaces that copy.
                        txtName0.Text = sInfo[1];
                        txtName1.Text = sInfo[2];
                        txtCardID.Text = sInfo[3];
                        // An existing member's card number is locked. txtName1_KeyPress checks
                        // Enabled so the Enter chain skips this field.
                        txtCardID.Enabled = false;
                        cmbMenberType.SelectedValue = sInfo[4];
                        cmbSex.SelectedValue = sInfo[6];
                        dtpBirthday.Value = Convert.ToDateTime(sInfo[7]);
                        txtphone.Text = sInfo[8];
                        // SelectedValue must match an ItemValue from TBComboList. If no item
                        // matches, the combo keeps whatever it had selected before.
                        cmbIsUse.SelectedValue = sInfo[11];
                        //有效日期
                        if (sInfo[12] == "00000000")
                        {
                            chkEndDate.Checked = false;
                            dtpEndDate.Enabled = false;
                        }
                        else
                        {
                            chkEndDate.Checked = true;
                            dtpEndDate.Enabled = true;
                            dtpEndDate.Value = Convert.ToDateTime(sInfo[12].Substring(0, 4) + "-" + sInfo[12].Substring(4, 2) + "-" + sInfo[12].Substring(6, 2));
                        }
                    }
                }
                this.txtName0.Focus();
            }
            catch
            {
                throw;
            }

        }
        #endregion


        #region 各个输入键盘事件
        /// <summary>
        /// Each Enter handler below moves focus to the next field in form order, so the user can
        /// fill the form from the keyboard alone.
        /// </summary>
        private void txtName0_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.txtName1.Select();
            }
        }

        private void txtName1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (this.txtCardID.Enabled == true)
                {
                    this.txtCardID.Select();
                }
                else
                {
                    this.cmbMenberType.Select();
                }
            }
        }

        private void txtCardID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.cmbMenberType.Select();
            }
        }

        private void cmbMenberType_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.cmbSex.Select();
            }
        }

        private void cmbSex_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.dtpBirthday.Select();
            }
        }

        private void dtpBirthday_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.txtphone.Select();
            }
        }

        private void txtphone_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.cmbIsUse.Select();
            }
        }

        private void cmbIsUse_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.chkEndDate.Select();
            }
        }

        /// <summary>
        /// With no end date, Enter here saves at once, because the date picker is disabled and
        /// there is nothing left to fill.
        /// </summary>
        private void chkEndDate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (this.chkEndDate.Checked)
                {
                    this.dtpEndDate.Select();
                }
                else
                {
                    // The KeyPressEventArgs is passed as a plain EventArgs. btnSave_Click does not
                    // use it.
                    btnSave_Click(sender, e);
                }
            }
        }

        private void dtpEndDate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnSave_Click(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Keeps the date picker's enabled state in step with the checkbox, so the picker can only
        /// be edited when an end date will be saved.
        /// </summary>
        private void chkEndDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkEndDate.Checked)
            {
                this.dtpEndDate.Enabled = true;
            }
            else
            {
                this.dtpEndDate.Enabled = false;
            }
        }

        #region 会员信息保存
        /// <summary>
        /// Checks run in a fixed order: licence, server reachability, name, phone, card number,
        /// member type, and then the optional card write. The first failing check stops the save
        /// before anything is posted. The free-version and no-server branches also disable the save
        /// button for the rest of the form's life.
        /// </summary>
        private void SaveMenberInfo()
        {
            if (ParamInfo.LOGIN_GUBUM == 0)
            {
                lbMsg.Text = "当前版本是免费版，无法使用此功能！";
                btnSave.Enabled = false;
                lbMsg.Visible = true;
            }
            else
            {
                if (ParamInfo.PING_YN != "1")
                {
                    lbMsg.Text = "因服务器无法连接，无法使用此功能！";
                    this.btnSave.Enabled = false;
                    lbMsg.Visible = true;
                }
                else
                { 

                try
                {
                    #region 参数整理检查
                    //输入参数整理
                    if (this.txtName0.Text.Trim() == "")
                    {
                        ShowMsg("请输入中文会员名称！");
                        this.txtName0.Focus();
                        return;
                    }
                    else
                    {
                        // The second name is optional; a blank one takes the first name's value.
                        if (this.txtName1.Text.Trim() == "")
                        {
                            this.txtName1.Text = this.txtName0.Text;
                        }
                    }

                    if (this.txtphone.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员手机号码！");
                        this.txtphone.Focus();
                        return;
                    }
                    if (this.txtCardID.Text.Trim() == "")
                    {
                        ShowMsg("请输入会员卡号！");
                        this.txtCardID.Focus();
                        return;
                    }

                    // An empty type list would make SelectedValue null and the ToString call below
                    // would fail, so the save stops here instead.
                    if (this.cmbMenberType.Items.Count == 0)
                    {
                        ShowMsg("请设定会员类型信息！");
                        this.cmbMenberType.Select();
                        return;
                    }

                    // When WRITECARDID is "2", the card is written before the server is contacted.
                    // A non-empty error string aborts the save with nothing posted.
                    if (ParamInfo.WRITECARDID == "2")
                    {
                        //写卡
                        M1Card m1Card = new M1Card();
                        string strErr = m1Card.Write(this.txtCardID.Text + "§0§0");
                        if (strErr != "")
                        {
                            ShowMsg("写入会员卡发生错误，请核实会员卡设备操作正确！");
                            return;
                        }
                    }

                    #endregion

                    LoadingHelper.ShowLoadingScreen();

                    //设定POST参数的变量
                    NameValueCollection para = new NameValueCollection();
                    // The fields are joined with '≌' in the order the service reads them. The card
                    // number and phone are upper-cased. This layout is not the same as the one
                    // GetMenberInfo parses, so the two must be changed separately.
                    string sData = ParamInfo.VPN_ID + "≌";
                    sData = sData + this.txtMenberID.Text + "≌";
                    sData = sData + this.txtName0.Text + "≌";
                    sData = sData + this.txtName1.Text + "≌";
                    sData = sData + this.txtCardID.Text.ToUpper() + "≌";
                    sData = sData + this.cmbMenberType.SelectedValue.ToString() + "≌";
                    sData=sData+"000000" + "≌";
                    sData = sData + this.cmbSex.SelectedValue.ToString() + "≌";
                    sData = sData + this.dtpBirthday.Value.ToString("yyyy-MM-dd") + "≌";
                    sData = sData + this.txtphone.Text.ToUpper() + "≌";
                    sData = sData + this.cmbIsUse.SelectedValue.ToString() + "≌";
                    // An unticked checkbox sends "00000000", the same no-end-date value
                    // GetMenberInfo checks for.
                    if (chkEndDate.Checked)
                    {
                        sData += this.dtpEndDate.Value.ToString("yyyyMMdd");
                    }
                    else
                    {
                        sData += "00000000";
                    }
                    para.Add("var_data", sData);
                    string sTemp;
                    //连接服务器
                    try
                    {
                        sTemp = LoadingYun(para, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SaveMenberInfo/0");
                        // Only a reply of exactly "OK", after trimming, counts as success and
                        // closes the form. Any other reply text is shown as it stands.
                        if (sTemp.Trim() == "OK")
                        {
                            LoadingHelper.CloseForm();
                            ShowMsg("会员信息保存成功！");
                            this.Close();
                        }
                        else
                        {
                            LoadingHelper.CloseForm();
                            MessageBox.Show(sTemp);
                        }

                    }
                    catch (Exception)
                    {
                        LoadingHelper.CloseForm();
                        MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ParamInfo.SEVICE_TEL);
                    }

                }
                catch
                {
                    LoadingHelper.CloseForm();
                    throw;
                }
                LoadingHelper.CloseForm();
                }
            }
        }

        /// <summary>
        /// Shared by the button and the two Enter handlers. Any exception that SaveMenberInfo
        /// rethrows is shown here as a system error.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveMenberInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Keeps the hidden second-name box equal to the visible name on every edit, including when
        /// GetMenberInfo loads a record.
        /// </summary>
        private void txtName0_TextChanged(object sender, EventArgs e)
        {
            this.txtName1.Text = this.txtName0.Text;
        }

        private void txtphone_TextChanged(object sender, EventArgs e)
        {
            // The copy happens only after Load has finished (strFlg is 1) and only when
            // WRITECARDID is "0". Then the phone number doubles as the card number, for example
            // when a new member is typed in.
            if (this.strFlg == 0 || ParamInfo.WRITECARDID!="0")
            {
                return;
            }
            else
                this.txtCardID.Text = txtphone.Text;
        }
        #endregion

    }
}
