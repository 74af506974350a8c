namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one EdbFolder reference; the constructor stores whatever it receives, including null.
    /// </summary>
    internal class ThreadParams
    {
        internal EdbFolder edbFolder = null;
        internal ThreadParams(EdbFolder edbFolder)
        {
            this.edbFolder = edbFolder;
        }
    }
}
