namespace MailExaminer.Classes
{
    /// <summary>
    /// Counts the items enqueued and dequeued for one folder (kept in BusinessLogic's folder
    /// counter table, keyed by the folder ID).
    /// </summary>
    internal class FolderQueueParam
    {
        internal int intEnqeueCounter;
        internal int intDeqeueCounter;
    }
}
