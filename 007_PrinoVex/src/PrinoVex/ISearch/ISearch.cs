using System;
using System.Collections;
using System.Collections.Generic;

namespace PrinoVex.ISearch
{
    /// <summary>
    /// The search engine a plug-in dll implements (loaded by SearchFactory.GetSearcher). The
    /// examiner indexes every scanned item through CreateIndex, Index and CloseIndex, and the
    /// Search panel queries it through Search with a filter dictionary.
    /// </summary>
    public abstract class ISearch
    {
        #region Delegates and events

        /// <summary>Raised once a file handed to Index has been indexed.</summary>
        public delegate void FileIndexed(string p_strFilePath);

        /// <summary>Raised when the engine wants the producers to stop queueing items.</summary>
        public delegate void PauseIndex();

        /// <summary>Raised when the producers may queue items again.</summary>
        public delegate void ResumeIndex();

        /// <summary>Raised when the index of a folder is closed.</summary>
        public delegate void IndexComplete(string f_ID, string f_FilePath);

        /// <summary>Asks the host for the attachment object of an attachment id.</summary>
        public delegate object GetIndexAttachmentData(object SelectedAttachmentTag);

        public abstract event FileIndexed eventFileIndexed;
        public abstract event PauseIndex eventPauseIndex;
        public abstract event ResumeIndex eventResumeIndex;
        public abstract event IndexComplete eventIndexComplete;
        public abstract event GetIndexAttachmentData EventGetIndexAttachmentData;

        #endregion

        #region Nested types

        /// <summary>The three parts of a query.</summary>
        public enum SearchFilterItem { GlobalFilter, DataFilter, FolderFilter }

        /// <summary>How a filter joins the filters before it.</summary>
        public enum Conjuntions { AND, OR, NOT }

        /// <summary>Text filters match words, date filters a range from Operand2 to Operand3.</summary>
        public enum SearchType { STRING, DATE }

        /// <summary>The kind of an indexed item (the examiner spells it both ways).</summary>
        public enum ItemType { MAIL, CONTACT, Mail = MAIL, Contact = CONTACT }

        /// <summary>One condition: field Operand1 holds Operand2 (for a date, lies from Operand2 to Operand3).</summary>
        [Serializable]
        public class Filter
        {
            public string Operand1;
            public string Operand2;
            public string Operand3;
            public SearchType Type;
            public Conjuntions Conjuntion;
            public int SeqNo;
        }

        /// <summary>One hit: the id the item was indexed with and the hash of its EML.</summary>
        [Serializable]
        public class Result
        {
            public object ItemID;
            public string EMLHashCode;
        }

        /// <summary>An attachment of an indexed item.</summary>
        [Serializable]
        public class AttachField
        {
            public object AttachID;
            public string AttachName;
            public string AttachExt;
        }

        #endregion

        private string m_strIndexPath;

        /// <summary>The folder that holds the indexes.</summary>
        public virtual string IndexPath
        {
            get { return m_strIndexPath; }
            set { m_strIndexPath = value; }
        }

        public abstract void CreateIndex(string p_strIndexPath, string p_strFolderID, string p_strFilePath, out WorkerCounter p_objWorkerCounter, string p_strID);

        public abstract void Index(string p_strFilePath, Hashtable p_Fields, Hashtable p_DateTimeFields, object p_objID, AttachField[] p_AttachFields, WorkerCounter p_objWorkerCounter, string p_strFolderID);

        public abstract void CloseIndex(WorkerCounter p_objWorkerCounter, string p_strFolderID, string p_strFilePath);

        public abstract Result[] Search(Dictionary<SearchFilterItem, Filter[]> p_Filter, string p_strIndexPath);

        public abstract void StopSearch();
    }
}
