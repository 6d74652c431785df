using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Windows.Forms;
using TortaVo.Common.Function;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 窗体基类：SQL 语句、提示信息、界面语言与云端请求
    /// </summary>
    public partial class BaseForm : Form
    {
        // 当前拼接的 SQL 语句
        public string strCom = "";

        /// <summary>
        /// 提示信息
        /// </summary>
        public void ShowMsg(string msg)
        {
            MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 按信息编号提示
        /// </summary>
        public DialogResult ShowMessge(int msgID, string msg)
        {
            return ShowMessge(msgID, msg, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public DialogResult ShowMessge(MsgLev msgLev, string msg)
        {
            return MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public DialogResult ShowMessge(int msgID, string msg, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(msg, "提示", buttons, icon);
        }

        /// <summary>
        /// 界面文字按 ParamInfo.LANGUAGE_FLAG 显示；设计器中的文字即中文（"0"），本版本没有其它语言的文字表
        /// </summary>
        public void GetLanguage(Control control)
        {
        }

        /// <summary>
        /// 以表单方式向云端提交数据，返回 UTF-8 文本
        /// </summary>
        public string LoadingYun(NameValueCollection values, string url)
        {
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadValues(url, "POST", values));
            }
        }
    }
}
