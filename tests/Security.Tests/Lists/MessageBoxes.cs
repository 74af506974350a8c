using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Security.Tests.Lists
{
    /// <summary>
    /// Answers the message boxes the program shows while a test runs (Mono's MessageBoxForm) and keeps their texts.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        internal readonly List<string> Texts = new List<string>();
        private readonly Timer m_objTimer = new Timer { Interval = 100 };

        internal MessageBoxes(DialogResult p_objAnswer)
        {
            m_objTimer.Tick += delegate
            {
                foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Texts.Add((string)objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm));
                    objForm.DialogResult = p_objAnswer;
                }
            };
            m_objTimer.Start();
        }

        public void Dispose()
        {
            m_objTimer.Dispose();
        }
    }
}
