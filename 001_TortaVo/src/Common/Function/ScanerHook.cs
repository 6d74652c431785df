using System;
using System.Text;
using System.Windows.Forms;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 扫码枪监听。扫码枪像键盘一样输入：一串间隔极短的按键，以回车结束。
    /// Start 后在本程序的消息循环中（Application.AddMessageFilter）看每个字符消息，
    /// 捕捉到这样的一串按键就以其内容触发 ScanerEvent；按键照常送到有焦点的控件。
    /// </summary>
    public class ScanerHook : IMessageFilter
    {
        private const int WM_CHAR = 0x0102;

        // 两次按键相隔超过此毫秒数即是人手输入，从下一个字符重新计
        private const int MaxInterval = 50;

        public delegate void ScanerDelegate(ScanerCodes codes);

        public event ScanerDelegate ScanerEvent;

        private readonly StringBuilder code = new StringBuilder();
        private int lastTick;

        /// <summary>
        /// 一次扫描的结果
        /// </summary>
        public class ScanerCodes
        {
            public string Result { get; set; }
        }

        /// <summary>
        /// 开始监听（在界面线程调用）
        /// </summary>
        public void Start()
        {
            // The filter is removed first so that calling Start twice does not register it twice.
            Application.RemoveMessageFilter(this);
            code.Length = 0;
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_CHAR)
            {
                return false;
            }
            char c = (char)m.WParam.ToInt32();
            // Other control chars are ignored without touching lastTick, so they neither break a
            // burst nor extend one.
            if (c != '\r' && c < ' ')
            {
                return false;
            }
            int now = Environment.TickCount;
            // Int subtraction stays correct when TickCount wraps around. The first char of a scan
            // is never part of a burst, so it clears older text and starts the code.
            bool burst = now - lastTick <= MaxInterval;
            lastTick = now;
            if (c == '\r')
            {
                // 回车紧跟在一串快速按键之后才是一次扫描
                if (burst && code.Length > 0 && ScanerEvent != null)
                {
                    ScanerEvent(new ScanerCodes { Result = code.ToString() });
                }
                code.Length = 0;
                // Always false, so no message is consumed and keys still reach the focused
                // control.
                return false;
            }
            if (!burst)
            {
                code.Length = 0;
            }
            code.Append(c);
            return false;
        }
    }
}
