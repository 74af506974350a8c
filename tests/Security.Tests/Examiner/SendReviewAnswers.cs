using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailExaminer.Classes;
using MailExaminer.Forms;

namespace Security.Tests.Examiner
{
    /// <summary>
    /// Answers a send for review as a user would: fills the send-review form and presses its buttons
    /// in turn (OK, or Cancel), answers the message boxes that follow (keeping their texts), and runs
    /// what the review's workers post back meanwhile (their completed handlers).
    /// </summary>
    internal sealed class SendReviewAnswers : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        internal readonly List<string> Texts = new List<string>();
        internal string To = "reviewer@example.com", Subject = "Please review", Message = "Case evidence", Location;
        internal readonly Queue<string> Buttons = new Queue<string>(new[] { "button_OK" });
        /// <summary>Set once the form was shown; tells whether it asked for the shared location.</summary>
        internal bool? LocationShown;
        private readonly Timer m_objTimer = new Timer { Interval = 100 };
        private readonly HashSet<Form> m_setAnswered = new HashSet<Form>();
        private bool m_blBusy;

        internal SendReviewAnswers()
        {
            UiPump.Install();
            // the messages' texts, as the examiner's start sets them
            MessageClass.LocaleManager = new SYSLocalLibrary.ClassResourceManager("MailExaminer.MailExaminer", typeof(MessageClass).Assembly);
            m_objTimer.Tick += delegate
            {
                List<Form> lstForms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                bool blBox = false;
                foreach (Form objBox in lstForms.Where(f => f.GetType().Name == "MessageBoxForm"))
                {
                    blBox = true;
                    if (m_setAnswered.Add(objBox))
                    {
                        Texts.Add((string)objBox.GetType().GetField("msgbox_text", Members).GetValue(objBox));
                        objBox.DialogResult = DialogResult.OK;
                    }
                }
                if (blBox || m_blBusy || lstForms.Count == 0)
                {
                    return;
                }
                m_blBusy = true;
                // run from the window's message loop, not from the tick, so that the message boxes
                // it opens get their own ticks
                lstForms[0].BeginInvoke(new Action(() =>
                {
                    try
                    {
                        SendReview objForm = lstForms.OfType<SendReview>().FirstOrDefault();
                        if (objForm != null && Buttons.Count > 0)
                        {
                            if (LocationShown == null)
                            {
                                LocationShown = Field(objForm, "groupBox_SharedLocation").Visible;
                                Field(objForm, "textBox_To").Text = To;
                                Field(objForm, "textBox_Subject").Text = Subject;
                                Field(objForm, "textBox_Message").Text = Message;
                                Field(objForm, "textBox_Location").Text = Location;
                            }
                            ((Button)Field(objForm, Buttons.Dequeue())).PerformClick();
                        }
                        // one round of the window thread's posted work
                        bool blOnce = false;
                        UiPump.Until(() => { bool blDone = blOnce; blOnce = true; return blDone; }, 5);
                    }
                    finally
                    {
                        m_blBusy = false;
                    }
                }));
            };
            m_objTimer.Start();
        }

        private static Control Field(SendReview p_objForm, string p_strName)
        {
            return (Control)typeof(SendReview).GetField(p_strName, Members).GetValue(p_objForm);
        }

        public void Dispose()
        {
            m_objTimer.Dispose();
        }
    }
}
