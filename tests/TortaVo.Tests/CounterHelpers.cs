using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.OBRILIO;

namespace TortaVo.Tests
{
    /// <summary>
    /// Answers the modal forms (ShowDialog) a test's program raises: each open, visible form of a registered type is
    /// handed once to its action, which fills it and clicks or sets DialogResult. Seen lists them in order.
    /// </summary>
    sealed class Modals : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly List<KeyValuePair<Type, Action<Form>>> actions = new List<KeyValuePair<Type, Action<Form>>>();
        private readonly List<Form> done = new List<Form>();
        public readonly List<Form> Seen = new List<Form>();

        public Modals()
        {
            timer.Interval = 20;
            timer.Tick += delegate
            {
                List<Form> open = new List<Form>();
                foreach (Form form in Application.OpenForms)
                {
                    open.Add(form);
                }
                foreach (Form form in open)
                {
                    foreach (KeyValuePair<Type, Action<Form>> a in actions)
                    {
                        if (a.Key == form.GetType() && form.Visible && !done.Contains(form))
                        {
                            done.Add(form);
                            Seen.Add(form);
                            a.Value(form);
                        }
                    }
                }
            };
            timer.Start();
        }

        public Modals On<T>(Action<T> action) where T : Form
        {
            actions.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => action((T)f)));
            return this;
        }

        /// <summary>Closes the form with the given result.</summary>
        public Modals Answer<T>(DialogResult result) where T : Form
        {
            return On<T>(f => f.DialogResult = result);
        }

        public int Count<T>()
        {
            return Seen.FindAll(f => f is T).Count;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// The counter window (MainC) as Program runs it, on a database built from Record.sql: Login answered as the
    /// administrator, then the window's own handlers called as its controls would.
    /// </summary>
    static class Counter
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Staff login as the user, with the password, then OK.</summary>
        public static void LogIn(Login form, string user, string password)
        {
            BackOfficeTests.Set(form, "txtUserID", user);
            BackOfficeTests.Set(form, "txtPassWord", password);
            BackOfficeTests.Click(form, "btnOK_Click");
        }

        /// <summary>
        /// A fresh database and the shipped settings, but no LAN terminal server (ISUSEPOS "0"), then MainC shown and
        /// the administrator logged in (or login answers each Login). online false is a start without network
        /// (PING_YN "0").
        /// </summary>
        public static MainC Start(Modals modals, bool online = false, Action<Login> login = null)
        {
            ParamInfo.ISUSEPOS = "0";
            ParamInfo.KEXIAN = "0";
            ParamInfo.QIANXIANG = "0";
            ParamInfo.WRITECARDID = "0";
            ParamInfo.CHENG_PORT = "0";
            ParamInfo.LOGIN_GUBUM = 0;
            ParamInfo.REG_YN = 0;
            modals.On<Login>(login ?? (f => LogIn(f, "0001", "")));
            MainC form = new MainC();
            if (!online)
            {
                ParamInfo.PING_YN = "0";
            }
            form.Show();
            // Online, the cloud's reply to the login finishes the start (succeedLogin names the user).
            Pump(() => form.Visible && Field<Label>(form, "lbUser2").Text != "");
            return form;
        }

        /// <summary>Runs the message loop until the condition holds (at most 10 s).</summary>
        public static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Leaves without MainC's closing handlers, which ask and then kill the process.</summary>
        public static void Stop(MainC form)
        {
            Field<ScanerHook>(form, "listener").Stop();
            DRAMEVAN_Library.Net.TCPClient cloud = Field<DRAMEVAN_Library.Net.TCPClient>(form, "tcpClient");
            if (cloud != null && cloud.IsConnected)
            {
                cloud.Disconnect();
            }
            Application.DoEvents();
            form.Dispose();
        }

        public static T Field<T>(MainC form, string name)
        {
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        public static object Call(MainC form, string method, params object[] args)
        {
            try
            {
                return form.GetType().GetMethod(method, Any).Invoke(form, args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A key as the window's ProcessCmdKey gets it.</summary>
        public static void Key(MainC form, Keys key)
        {
            Message msg = new Message();
            Call(form, "ProcessCmdKey", msg, key);
        }

        /// <summary>A code typed into txtID, then Enter.</summary>
        public static void Code(MainC form, string code)
        {
            Field<TextBox>(form, "txtID").Text = code;
            Call(form, "txtID_KeyUp", form, new KeyEventArgs(Keys.Enter));
        }

        public static DataTable Cart(MainC form)
        {
            return Field<DataTable>(form, "dtConsum");
        }

        public static string Due(MainC form)
        {
            return Field<Control>(form, "txtPriceY").Text;
        }

        /// <summary>A dish on sale (TBMenuList), as the menu forms save it.</summary>
        public static void Menu(string id, string name, decimal price, int classID = 5, int isStock = 0, decimal stock = 0, int isDiscount = 0, decimal mprice = 0)
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO TBMenuList (MenuID,MenuName0,MenuName1,QueryID,ClassID,UnitID,SPrice,CPrice,MPrice,Rate,IsSale,IsStop,UseYn,IsStock,Stock,PlaceID,IsCompo,IsDiscount,IsSeason) VALUES (@MenuID,@Name,@Name,'',@ClassID,1,@SPrice,1,@MPrice,0,1,0,0,@IsStock,@Stock,'01',0,@IsDiscount,0)",
                new GPParameter("@MenuID", id), new GPParameter("@Name", name), new GPParameter("@ClassID", classID), new GPParameter("@SPrice", price),
                new GPParameter("@MPrice", mprice), new GPParameter("@IsStock", isStock), new GPParameter("@Stock", stock), new GPParameter("@IsDiscount", isDiscount));
        }
    }
}
