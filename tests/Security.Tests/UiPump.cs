using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Security.Tests
{
    /// <summary>
    /// The message loop of the test's window thread: what the program's workers post back (BackgroundWorker
    /// completions) runs on this thread while a test waits, as it does under Application.Run. Mono's own
    /// WindowsFormsSynchronizationContext posts to the thread that first made one, which need not be the test's.
    /// </summary>
    internal sealed class UiPump : SynchronizationContext
    {
        private static readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> s_objPosted = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback p_objCallback, object p_objState)
        {
            s_objPosted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(p_objCallback, p_objState));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Makes this thread the window thread of the controls the test creates next.</summary>
        internal static void Install()
        {
            SetSynchronizationContext(new UiPump());
        }

        /// <summary>Pumps the window messages and the posted work until the probe holds or the time is up.</summary>
        internal static bool Until(Func<bool> p_objProbe, int p_intSeconds = 30)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(p_intSeconds);
            while (!p_objProbe() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                KeyValuePair<SendOrPostCallback, object> objPosted;
                while (s_objPosted.TryDequeue(out objPosted))
                {
                    objPosted.Key(objPosted.Value);
                }
                Thread.Sleep(50);
            }
            return p_objProbe();
        }
    }
}
