using System;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using System.Configuration;
using System.Collections.Specialized;
using System.Drawing;

namespace TortaVo.IXVELIN.Menbers
{
    public partial class MemberInfoU : BaseForm
    {

        public MemberInfoU()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // In chain modes 1 and 2, sync needs PING_YN "1" or WEIXIN_TYPE "2" or "3". Any other
            // ISCHAIN value skips this check.
            if (ParamInfo.ISCHAIN == 1 || ParamInfo.ISCHAIN == 2)
            {
                if (ParamInfo.PING_YN == "1" || ParamInfo.WEIXIN_TYPE == "2" ||
                    ParamInfo.WEIXIN_TYPE == "3")
                {
                }
                else
                {
                    MessageBox.Show("因服务器无法连接，不能使用此功能！");
                    return;
                }
            }

            if (rdoDown.Checked == true)
            {

                if (txtId.Text == "")
                {
                    MessageBox.Show("请输入要下载的会员编号或卡号或手机号！");
                    return;
                }
                
                NameValueCollection widgetProperties = new NameValueCollection();
                // The request is VPN_ID and the typed key, joined by '≌'.
                widgetProperties.Add("var_data",ParamInfo.VPN_ID + "≌" + txtId.Text);
                
                try
                {
                    // The host comes from the MSW_IP app setting. If the key is missing, ToString
                    // throws inside the try and the message is shown.
                    string s = LoadingYun(widgetProperties, "http://www." + ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/Shops/Haocanyin/GetMemberInfo/0");
                    if (s.Trim() != "")
                    {
                        // The reply is positional: fields 0..20 must follow the column order of
                        // the INSERT list and the UPDATE indices below, with MenberID first.
                        string[] dd=s.Split('≌');
                        //判断是否已经存在该会员信息
                        if (SqlHelper.ExecuteScalar(CommandType.Text, "select count(*) from TBMenberInfo where MenberID='" + SqlText(dd[0]) + "'").ToString() == "0")
                        {
                            string str = "INSERT INTO TBMenberInfo (MenberID,MenberName0,MenberName1,CardID,MenberTypeID,PassWord,Sex,Birthday,phone,Point,Amount,IsUse,EndDate,States,InDate,InUser,IsPoint,IsDiscount,IsDeposit,YijiFenxiao,ErjiFenxiao)VALUES(";
                            // Writes one quoted value per received field, so the reply has to
                            // carry exactly as many fields as the column list names.
                            for (int i = 0; i < dd.Length; i++)
                            {
                                // Field 14 is InDate. It is parsed with the current culture and
                                // rewritten as "yyyy-MM-dd HH:mm:ss". A value that will not parse
                                // throws, and the catch below shows that message.
                                if (i == 14)
                                {
                                    str += "'" + Convert.ToDateTime(dd[i]).ToString("yyyy-MM-dd HH:mm:ss") + "',";
                                }
                                else
                                {
                                    str += "'" + SqlText(dd[i]) + "',";
                                }
                                
                            }
                            // Drops the trailing comma, e.g. "'a','b'," becomes "'a','b')".
                            str = str.Substring(0, str.Length - 1) + ")";
                            SqlHelper.ExecuteNonQuery(CommandType.Text, str);
                        }
                        else
                        {
                            // Keyed on dd[0]. Every field except InDate is stored as the text
                            // received.
                            string str = "update TBMenberInfo set MenberName0='" + SqlText(dd[1]) + "',MenberName1='" + SqlText(dd[2]) + "',CardID='" + SqlText(dd[3]) + "',MenberTypeID='" + SqlText(dd[4]) + "',PassWord='" + SqlText(dd[5]) + "',Sex='" + SqlText(dd[6]) + "',Birthday='" + SqlText(dd[7]) + "',phone='" + SqlText(dd[8]) + "',Point='" + SqlText(dd[9]) + "',Amount='" + SqlText(dd[10]) + "',IsUse='" + SqlText(dd[11]) +"',EndDate='" + SqlText(dd[12]) + "',States='" + SqlText(dd[13]) + "',InDate='" + Convert.ToDateTime(dd[14]).ToString("yyyy-MM-dd HH:mm:ss") + "',InUser='" + SqlText(dd[15]) + "',IsPoint='" + SqlText(dd[16]) + "',IsDiscount='" + SqlText(dd[17]) + "',IsDeposit='" + SqlText(dd[18]) + "',YijiFenxiao='" + SqlText(dd[19]) + "',ErjiFenxiao='" + SqlText(dd[20]) + "' where MenberID='" + SqlText(dd[0]) + "'";
                            SqlHelper.ExecuteNonQuery(CommandType.Text, str);
                        }
                    }
                    else
                    {
                        MessageBox.Show("输入的会员编号不正确！");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                MessageBox.Show("会员信息同步服务器成功！");
             }
            else
            {
                if (txtId.Text == "")
                {
                    MessageBox.Show("请输入要上传的会员编号或卡号或手机号！");
                    return;
                }
                // The input may match a member id, card id or phone. Only the first matching row
                // is uploaded.
                DataTable dtMenberInfo = SqlHelper.ExecuteTables(CommandType.Text, "select * from TBMenberInfo where MenberID='" + SqlText(txtId.Text) + "' or CardID='" + SqlText(txtId.Text) + "' or phone='" + SqlText(txtId.Text) + "'");
                if (dtMenberInfo.Rows.Count == 0)
                {
                    MessageBox.Show("输入的会员编号不正确！");
                    return;
                }

                

                // Same '≌' layout as the download reply, prefixed by VPN_ID. DB nulls become empty
                // strings, and dates use current-culture ToString.
                string varData = ParamInfo.VPN_ID + "≌";
                varData += dtMenberInfo.Rows[0]["MenberID"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["MenberName0"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["MenberName1"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["CardID"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["MenberTypeID"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["PassWord"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["Sex"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["Birthday"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["phone"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["Point"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["Amount"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["IsUse"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["EndDate"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["States"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["InDate"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["InUser"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["IsPoint"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["IsDiscount"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["IsDeposit"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["YijiFenxiao"].ToString() + "≌";
                varData += dtMenberInfo.Rows[0]["ErjiFenxiao"].ToString();

                NameValueCollection widgetProperties = new NameValueCollection();
                widgetProperties.Add("var_data", varData);
                try
                {
                    string s = LoadingYun(widgetProperties, "http://www." + ConfigurationSettings.AppSettings.Get("MSW_IP").ToString() + "/Shops/Haocanyin/UploadMemberInfo/0");
                    // Any non-empty reply is shown as the server's message, and the success prompt
                    // is skipped.
                    if (s.Trim() != "")
                    {
                        MessageBox.Show(s);
                        return;
                    }
               
                }
                catch (Exception ex)
                {
                    // Upload failures show only the service phone, not the exception text.
                    MessageBox.Show("服务器连接失败，请与开发商联系， 电话：" + ConfigurationSettings.AppSettings.Get("SEVICE_TEL").ToString());
                    return;
                }

                MessageBox.Show("会员信息同步服务器成功！");
            
            }
        }

       

    }
}
