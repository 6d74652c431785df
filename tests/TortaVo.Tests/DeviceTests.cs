using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.OBRILIO;
using Xunit;

namespace TortaVo.Tests
{
    public class DeviceTests : IDisposable
    {
        // The scale tests point CHENG_PORT at their own port; later tests get the shipped "none" back.
        public void Dispose()
        {
            ParamInfo.CHENG_PORT = "0";
        }

        /// <summary>
        /// Puts a key press in the application's message queue, as the keyboard (or a scanner that types like one)
        /// does under Mono's X11 driver; the message loop turns it into the character message.
        /// </summary>
        private static void PressKey(Control target, Keys key)
        {
            // XplatUI and Msg are looked up by name through reflection, with NonPublic in the
            // flags.
            Assembly winforms = typeof(Form).Assembly;
            Type msg = winforms.GetType("System.Windows.Forms.Msg");
            MethodInfo post = winforms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // 0x0100 is WM_KEYDOWN; the key code goes in wParam.
            post.Invoke(null, new object[] { target.Handle, Enum.ToObject(msg, 0x0100), (IntPtr)(int)key, IntPtr.Zero });
        }

        [Fact]
        public void ScannerBurstEndingInEnterRaisesTheCodeOnceAndSlowTypingDoesNot()
        {
            List<string> codes = new List<string>();
            ScanerHook listener = new ScanerHook();
            listener.ScanerEvent += new ScanerHook.ScanerDelegate(c => codes.Add(c.Result));
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                form.Controls.Add(box);
                form.Show();
                // The listener is started only after the form is shown and its box exists.
                listener.Start();

                foreach (char c in "6901234567892")
                {
                    // Keys.D0 to D9 are consecutive, so a digit maps to D0 plus its value.
                    PressKey(box, Keys.D0 + (c - '0'));
                }
                PressKey(box, Keys.Enter);
                // The posted keys are only handled once the message loop runs.
                Application.DoEvents();
                Assert.Equal(new[] { "6901234567892" }, codes);
                // The keys still reach the focused box.
                Assert.Equal("6901234567892", box.Text);

                foreach (Keys key in new[] { Keys.D1, Keys.D2, Keys.D3, Keys.Enter })
                {
                    // 150 ms between keys is too slow for a scan, so these keys raise no code.
                    Thread.Sleep(150);
                    PressKey(box, key);
                    Application.DoEvents();
                }
                Assert.Single(codes);

                // After Stop, even a fast burst raises nothing.
                listener.Stop();
                PressKey(box, Keys.D4);
                PressKey(box, Keys.D5);
                PressKey(box, Keys.Enter);
                Application.DoEvents();
                Assert.Single(codes);
            }
        }

        [Fact]
        public void CustomerDisplayShowsTheTotalAndTheChangeOnItsPort()
        {
            // The pseudo terminal "97" is the other end of COM97.
            using (PseudoTerminal display = new PseudoTerminal("97"))
            {
                CustomerDisplay disliay = new CustomerDisplay("COM97", 2400, StopBits.One.ToString(), 8);
                disliay.DispiayType = CustomerDispiayType.Total;
                disliay.DisplayData("125.5");
                Assert.Equal("\u001b@\u001bs2\u001bQA125.5\r", Encoding.ASCII.GetString(display.Received()));

                disliay.DispiayType = CustomerDispiayType.Change;
                disliay.DisplayData("74.5");
                // Each Received call returns only the bytes sent by the DisplayData call just
                // before it.
                Assert.Equal("\u001b@\u001bs4\u001bQA74.5\r", Encoding.ASCII.GetString(display.Received()));
            }
        }

        [Fact]
        public void WeighingLeavesTheScalesReadingInZhongLiang()
        {
            ParamInfo.CHENG_PORT = "98";
            // Cleared first, so the value checked below can only have come from this weighing.
            ParamInfo.ZHONG_LIANG = "";
            using (PseudoTerminal scale = new PseudoTerminal(ParamInfo.CHENG_PORT))
            using (ChengZhong form = new ChengZhong())
            {
                form.Show();
                // Two readings are sent; the later one has to win.
                scale.Send("ST,GS,+  0.500kg\r\nST,GS,+  1.234kg\r\n");
                Button ok = BackOfficeTests.Field<Button>(form, "btnOK");
                Label shown = BackOfficeTests.Field<Label>(form, "lbWeight");
                // The port is read asynchronously, so the loop polls for up to 100 x 50 ms = 5 s.
                for (int i = 0; i < 100 && shown.Text != "1.234"; i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                Assert.Equal("1.234", shown.Text);
                BackOfficeTests.Click(form, "btnOK_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("1.234", ParamInfo.ZHONG_LIANG);
            }
        }

        [Fact]
        public void WeighingWithoutAScaleCannotBeConfirmed()
        {
            // No pseudo terminal exists for port 99, so opening it fails.
            ParamInfo.CHENG_PORT = "99";
            using (ChengZhong form = new ChengZhong())
            {
                form.Show();
                Assert.Equal("电子秤连接失败！", BackOfficeTests.Field<Label>(form, "lbWeight").Text);
                Assert.False(BackOfficeTests.Field<Button>(form, "btnOK").Enabled);
            }
        }
    }
}
