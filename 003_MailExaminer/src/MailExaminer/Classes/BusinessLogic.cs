using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using PrinoVex;
using MailExaminer.Forms;
using TORTEZA.SysMVPCommon.BL;
using TORTEZA.SysMVPCommon.Net;
using TORTEZA.SysMVPCommon.Data;
using TORTEZA.SysMessagingItems;
using MailExaminer.Classes;
using TORTEZA.SysMVPCommon.General;
using MailExaminerManager.Classes.Message;
using TORTEZA.Logger;
using TORTEZA.SYSLocalLibrary;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Private Members
        private const string CLASS_NAME = "BusinessLogic";
        /// <summary>
        /// Compile-time constant, baked into any assembly that references it. Changing it means
        /// rebuilding those callers too.
        /// </summary>
        private const int EXPORT_COMPLETE_LIMIT = 3;
        private MailExaminer.Forms.SendForReviewProgress m_objUploadPrg;
        public static object lockHashTableContainingQueue;
        private Dictionary<string, System.Threading.Thread> m_hshEnqueueThreadsRunning;
        public static object lockDictionaryContainingDataTable;
        internal Forms.ExportProgress m_objExpPrg;
        public ListDictionary m_objSupportedPrevieFileExtention;
        public string m_strExportExcelPreviewPath;
        private Hashtable hshFolderCounter;
        /// <summary>
        /// Static, so the count is shared by every BusinessLogic instance in the process rather
        /// than kept per instance.
        /// </summary>
        private static int m_intDequeCompletedThreadCount;
        private Hashtable m_objQueueMap;
        private string m_strActiveScanReaderID;
        /// <summary>
        /// Static logger and stopwatch are shared across all instances. Replacing either affects
        /// every instance at once.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile;
        private Hashtable m_AttachmentTreeNodeNameAndTag;
        private Hashtable FolderHT;        
        private Thread objDequeueThread;
        /// <summary>
        /// Static, so all instances read and write the same TreeNode.
        /// </summary>
        internal static TreeNode m_treeNode;
        private static object m_lock;
        private ManualResetEvent m_eventContinueEnqeueOperations;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.TreeNode m_ParentNode;
        private MailExaminerManager.MailExaminerManager m_objManager;
        private AutoResetEvent m_EnqueueDequeueEvent;
        private Queue m_queueMailBoxIDs;        
        private ArrayList m_SupportedSourceTypes;
        private Dictionary<string, ArrayList> m_dictCategoryAndTheirExtensions;
        private Dictionary<string, TreeNode> m_dictExtensionsAndTheirTreeNodes;
        /// <summary>
        /// Two-level lookup: the outer key is a string used as the file path, and the inner
        /// dictionary maps a string key to that file's FolderItemsDataSource.
        /// </summary>
        private Dictionary<string, Dictionary<string, FolderItemsDataSource>> m_dictFilePathAndFolderDetails;
        private Dictionary<string, Folder> m_dictFolderIDAndFolderPath;
        private DataTable m_dtReadersAndIcon;
        private DataTable m_dtCategoryAndIcon;
        private DataTable m_dtEvidenceList;
        private DataTable m_dtMailsReviewList;
        private Queue m_AttachmentQueue;        
        private Font m_font;
        private bool m_QueueStarted;
        private bool m_AttachmentQueuingInitiated;
        private bool m_MailQueuingInitiated;
        private CpuUsageCs.CpuUsage m_objCpuUsage;
        internal bool m_blSendForReview;
        private Dictionary<string, System.Data.DataTable> m_FilePathAndAttachmentsList;
        public SYSLocalLibrary.ClassResourceManager m_objSYSLocal;
        public static Stopwatch m_objStopWatch;
        private int m_updateGridCounter;
        private object m_objPathAttachListLock;
        private int m_intExpCompleteEventCnt;
        /// <summary>
        /// These dictionaries are keyed by string and each holds a separate export selection, such
        /// as attachments, mails or contacts from the normal, evidence, single or search views. A
        /// duplicate key on Add throws ArgumentException, while an indexer assignment overwrites
        /// the earlier value.
        /// </summary>
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSelectedAttachmentItems;      
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSelectedEvidenceAttachmentList;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSingleEvidenceAttachmentList;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSearchAttachmentList;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpMails;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpEvidenceMails;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSingleMail;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSearchMails;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpContacts;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpEvidenceContacts;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSearchContacts;

        private uint m_uiCurrentReaderMailBoxCount;

        internal DataTable m_objExportReportDt;

        private static object LockTemp;
        private Dictionary<string, string> m_dictReaderToTabMap;
        private DataTable m_dTblContactEvidences;
        private bool ErrorWhileUploadingReviewFile;
        private bool ErrorWhileSendingMail;
        
        #endregion

        #region Delegates and Events

        /// <summary>
        /// Every event declared below is null until a handler is attached. Raising one without a
        /// null check throws NullReferenceException, for example during a scan started before the
        /// form has wired up its handlers.
        /// </summary>
        internal delegate void AddRowsToDataTableDelegate(DataTable dataTable);
        internal event AddRowsToDataTableDelegate AddRowsToDataTableEvent;
        public delegate void IndexingThreadRunning();
        public event IndexingThreadRunning eIndexingThreadRunning;
        public delegate void BindDataGridView(int mailID);
        public event BindDataGridView BindDataGridViewEvent;
        /// <summary>
        /// Handlers that update TreeNode or other controls must run on the UI thread. Raising these
        /// events from a scan or export worker thread needs the subscriber to marshal the call onto
        /// the UI thread.
        /// </summary>
        public delegate void UpdateEvidenceTreeView(System.Windows.Forms.TreeNode evidenceTreeNode, EvidenceSource oEvidenceSource);
        public event UpdateEvidenceTreeView updateEvidenceTreeViewEvent;
        public delegate void UpdateCategoryAttachmentCount(string strCategory,string strExtension);
        public event UpdateCategoryAttachmentCount updateAttachmentCount;
        public delegate void UpdateDataGridView(UpdateDataGridMessage message);
        public event UpdateDataGridView UpdateGridView;
        public delegate void SelectDataGridView1stRow();
        public event SelectDataGridView1stRow OnSelectDataGridView1stRow;
        public delegate void UpdateScanPercentage(ScanningPercentage objScanningPercentage);
        public event UpdateScanPercentage UpdatePercentage;
        public delegate void UpdateUIDequePercentage(string percent);
        public event UpdateUIDequePercentage eventUpdateUIDequePercentage;
        /// <summary>
        /// The inWorkerThread flag lets the raiser tell the handler whether it was invoked off the
        /// UI thread, so the handler can decide whether to marshal.
        /// </summary>
        public delegate void RaiseScanComplete(string readerMessageTag, bool inWorkerThread);
        public event RaiseScanComplete eventRaiseScanComplete;
        public delegate void UpdateFolderCountAfterAdvanceScan(Folder folder_obj);
        public event UpdateFolderCountAfterAdvanceScan UpdateFolderCountAfterAdvanceScanEvent;
        public delegate void UpdateExportPercentage();
        public event UpdateExportPercentage UpdateExpPercent;
        public delegate void FoundMailBoxAfterDeserialize(string strFilePath, int hshMailCount);
        public event FoundMailBoxAfterDeserialize MailboxFoundAfterDeserialize;
        public delegate void FoundMailBox(System.Windows.Forms.TreeNode readerTreeNode, MailBox objMailBox);
        public event FoundMailBox MailboxFound;
        public delegate void FoundFolder(int strParentID, Folder objFolder);
        public event FoundFolder FolderFound;
        public delegate void UpdateMailsCount(System.Collections.Hashtable folder_ht,System.String strMessage);
        public event UpdateMailsCount UpdateMailCount;
        public delegate void DataTableRowAdded(DataRow dr);
        public event DataTableRowAdded RowAddedInDataTable;
        internal delegate void UpdateTreeNode(TreeNode treeNode, int totalMails, int totalAttachments);
        internal event UpdateTreeNode UpdateNode;
        internal delegate void GetSelectedTreeNodeTag(string strTag);
        internal event GetSelectedTreeNodeTag GetSelectedTag;
        internal delegate void ExportComplete(string strPath);
        internal event ExportComplete eExportComplete;
        internal delegate void ExportStatus(Forms.ExportProgress objFrm,string strMessage,string strFailedItemReport, string sTitle);
        internal event ExportStatus eExportStatus;
        internal delegate void UpdateAttachmentsCountForDeSerializedFile(System.Windows.Forms.TreeNode readerTreeNode, MailBox objMailBox);
        internal event UpdateAttachmentsCountForDeSerializedFile UpdateAttachmentsCountInTreeViewForDeSerializedFile;
        internal delegate void UpdateMailsCountForDeserializedFile(string treenodeText, int mailCount);
        internal event UpdateMailsCountForDeserializedFile UpdateMailsCountInTreeViewForDeSerializedFile; 
        internal delegate void FolderItemsCompletedDelegate(string strFilePath);
        internal event FolderItemsCompletedDelegate eFolderItemsCompleted;
        internal delegate void UncheckTreeViewNode();
        internal event UncheckTreeViewNode eUncheckTreeViewNode;
        internal delegate void CheckTreeViewNode(System.Windows.Forms.TreeNode treeNode);
        internal event CheckTreeViewNode eCheckTreeViewNode;
        internal delegate void ExportDriveFullInfo(string folderPath);
        internal event ExportDriveFullInfo eDriveFullInfo;
        internal delegate void FolderScanningCompleted(string sFolderPath);
        internal event FolderScanningCompleted FolderScanningCompletedEvent;
        internal delegate void EnableHeaderCheckBoxDelegate();
        internal event EnableHeaderCheckBoxDelegate EnableHeaderCheckBoxEvent;
        internal delegate void dEnableLoadingToolStrip();
        internal event dEnableLoadingToolStrip EnableLoadingToolStrip;
        internal delegate void dDisableLoadingToolStrip();
        internal event dDisableLoadingToolStrip DisableLoadingToolStrip;
        internal delegate void InitialiseSearchUserControlAfterDeserialization(string sourcePath);
        internal event InitialiseSearchUserControlAfterDeserialization eInitialiseSearchUserControlAfterDeserialization;
        internal delegate void oneSourceFileDeserialized();
        internal event oneSourceFileDeserialized SingleFileDeserialized;
        internal delegate void AllFilesDeserializedDelegate();
        internal event AllFilesDeserializedDelegate AllFilesDeserializedEvent;
        internal delegate void CheckLoadingEnabled();
        internal event CheckLoadingEnabled eCheckLoading;
        /// <summary>
        /// This delegate returns a value. If several handlers subscribe to GetImageEvent, invoking
        /// it returns only the last handler's Image. With no subscribers the event field is null,
        /// so it must be checked before it is invoked.
        /// </summary>
        internal delegate Image GetImageDelegate(string fileName);
        internal event GetImageDelegate GetImageEvent;
        public delegate void StopSearchEngine();
        public event StopSearchEngine OnStopSearchEngine;
        #endregion

        #region Property

        /// <summary>
        /// Only the swap of the FolderHT reference is guarded here. Code that adds to or removes
        /// from the returned Hashtable runs outside this lock, so it needs its own synchronisation
        /// if another thread can touch the table at the same time.
        /// </summary>
        public Hashtable m_FolderHT
        {
            get
            {
                System.Collections.Hashtable h;

                // The getter copies the reference inside the lock and returns it after release.
                // The caller then holds whatever table was current at that moment, even if a
                // setter swaps in a new one right after.
                lock (this.objHashLock)
                {
                    h = this.FolderHT;
                }
                return h;
            }
            set
            {
                // Assigning under the same lock as the getter keeps a reader from seeing the field
                // mid-update alongside other state guarded by objHashLock.
                lock (this.objHashLock)
                {
                    this.FolderHT = value;
                }
            }
        }
        /// <summary>
        /// Initialised at declaration, so the lock object exists before any constructor body runs.
        /// The property can be used as soon as the instance is created, and the instance lock is
        /// never null.
        /// </summary>
        private object objHashLock = new object();

        #endregion

    }
}
