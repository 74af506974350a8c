namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Progress record for an export run. The counters are uint, so decrementing one at 0 wraps to
    /// 4294967295 unless the code runs checked.
    /// </summary>
    public class WriterExportInfo
    {
        /// <summary>
        /// Total Export Count. Used for Current Running Status.
        /// </summary>
        public uint TotalExportCnt;
        /// <summary>
        /// Failed Export Count. Used for Current Running Status.
        /// </summary>
        public uint FailedExpCnt;
        /// <summary>
        /// Success Export Count. Used for Current Running Status.
        /// </summary>
        public uint SuccessExpCnt;
        /// <summary>
        /// Current Export Status.
        /// </summary>
        public string Status;        
        /// <summary>
        /// Current Export Record's Subject.
        /// </summary>
        public string Subject;
        /// <summary>
        /// Current Export Record's ReaderID.
        /// </summary>
        public string ReaderID;
        /// <summary>
        /// Current Export Record's Source File Name.
        /// </summary>
        public string SourceFileName;
        /// <summary>
        /// Export Success/Fail Flag
        /// </summary>
        public bool ExportStatus;
    }
}
