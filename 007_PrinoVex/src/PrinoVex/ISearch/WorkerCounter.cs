using System.Threading;

namespace PrinoVex.ISearch
{
    /// <summary>
    /// The handle CreateIndex gives out for one folder's index: Index and CloseIndex take it back.
    /// It counts the Index calls running on it, so CloseIndex waits for them.
    /// </summary>
    public class WorkerCounter
    {
        public ManualResetEvent AllWorkerCompletedEvent;
        public int ActiveWorkerCount;
        public bool EnqueComplete;

        public WorkerCounter()
        {
            this.ActiveWorkerCount = 0;
            this.AllWorkerCompletedEvent = new ManualResetEvent(true);
            this.EnqueComplete = false;
        }
    }
}
