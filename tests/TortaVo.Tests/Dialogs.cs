using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TortaVo.Tests
{
    /// <summary>
    /// Answers the message boxes a form raises while a test drives it, and records their texts.
    /// Under Mono a MessageBox is a modal form whose text sits in the private field msgbox_text.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly Timer timer = new Timer();
        private readonly Func<string, DialogResult> answer;

        public Dialogs(DialogResult answer = DialogResult.OK) : this(text => answer)
        {
        }

        public Dialogs(Func<string, DialogResult> answer)
        {
            this.answer = answer;
            timer.Interval = 20;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(EnumerateOpenForms()))
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null && form.Visible)
                    {
                        string msg = (string)text.GetValue(form);
                        Texts.Add(msg);
                        form.DialogResult = this.answer(msg);
                    }
                }
            };
            timer.Start();
        }

        private static IEnumerable<Form> EnumerateOpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        public string Last
        {
            get { return Texts.Count == 0 ? null : Texts[Texts.Count - 1]; }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
