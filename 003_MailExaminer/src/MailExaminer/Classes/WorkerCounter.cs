/*
 * Holds progress state shared by a set of workers: how many are active, whether enqueuing has
 * finished, and a manual-reset event, created unsignaled, that marks when all of them are done.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Net.Mail;

namespace MailExaminer.Classes
{
    internal class WorkerCounter
    {
        internal System.Threading.ManualResetEvent AllWorkerCompletedEvent;
        internal int ActiveWorkerCount;
        internal bool EnqueComplete;                
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal WorkerCounter()
        {
            this.ActiveWorkerCount = 0;
            this.AllWorkerCompletedEvent = new System.Threading.ManualResetEvent(false);
            this.EnqueComplete = false;
        }
    }

}
