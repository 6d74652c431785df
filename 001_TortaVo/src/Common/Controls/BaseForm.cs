using System;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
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

        // Mono 的 Control.UpdateChildrenZOrder（按 Controls 次序排列子窗口的层次，0 在最上）；.NET 没有，为 null
        private static readonly MethodInfo updateChildrenZOrder = typeof(Control).GetMethod("UpdateChildrenZOrder", BindingFlags.Instance | BindingFlags.NonPublic);

        public BaseForm()
        {
            // The whole control tree of the form is hooked once, at construction.
            KeepZOrder(this);
        }

        /// <summary>
        /// 控件层次按 Controls 次序（设计器的次序）：Mono (X11) 下后来才映射的子窗口（起初隐藏后来显示的面板、
        /// 起初无文字的自动大小标签）留在 X 放它的位置，常被压在别的控件下面；
        /// 所以其中每个控件显示或改变大小时，按 Controls 次序重排它和同级控件的层次
        /// </summary>
        internal static void KeepZOrder(Control control)
        {
            // Controls added later, and their children, get the same handlers.
            control.ControlAdded += (sender, e) => KeepZOrder(e.Control);
            control.VisibleChanged += RestackSiblings;
            control.SizeChanged += RestackSiblings;
            // Recursion covers nested containers that already exist at construction time.
            foreach (Control child in control.Controls)
            {
                KeepZOrder(child);
            }
        }

        private static void RestackSiblings(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            // On .NET the method is null and nothing happens. Hidden controls and top-level
            // controls are skipped.
            if (updateChildrenZOrder != null && control.Visible && control.Parent != null)
            {
                // Restacks all children of the parent, not only the sender.
                updateChildrenZOrder.Invoke(control.Parent, null);
            }
        }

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
            // Always shows OK with the error icon, whatever msgLev is.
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
            // Network and HTTP errors surface as WebException, which is not caught here, so
            // callers have to handle it.
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadValues(url, "POST", values));
            }
        }
    }
}
