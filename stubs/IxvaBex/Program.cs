using System;
using System.Windows.Forms;

namespace IxvaBexStandIn
{
    /// <summary>
    /// Stand-in for the till program IxvaBex.exe, which is not in this repository. The main window (MainC, Main, MainT)
    /// kills any running IxvaBex and starts IxvaBex.exe beside DRAMEVAN.exe with the edition (ParamInfo.LOGIN_GUBUM) as its
    /// only argument when ISUSEPOS is "1". This program starts and shows that argument until it is closed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string edition = args.Length > 0 ? args[0] : "";
            Console.WriteLine("IxvaBex: edition " + edition);
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "IxvaBex";
            form.ClientSize = new System.Drawing.Size(300, 80);
            form.StartPosition = FormStartPosition.CenterScreen;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Text = "IxvaBex（替代程序）  版本参数：" + edition;
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
