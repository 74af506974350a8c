/*
 * Holds the shared state of one part of a partial class: constants, lock objects, work queues,
 * lookup tables, counters and the events it raises to the forms. Most events store their handlers
 * in a private delegate field through explicit add and remove accessors, while a few are
 * field-like events. The folder table is reached through a property that reads and replaces the
 * reference under an instance lock. The static members here are shared by every instance, so code
 * that locks on them is coordinated across all instances.
 */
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
using TORTEZA.SysMessagingItems;
using MailExaminer.Classes;
using static MailExaminerManager.Classes.Message;

namespace MailExaminer.Classes
{
    public partial class BusinessLogic
    {
        #region Private Members
        private const string CLASS_NAME = "BusinessLogic";
        private const int EXPORT_COMPLETE_LIMIT = 3;
        private MailExaminer.Forms.SendForReviewProgress m_objUploadPrg;
        /// <summary>
        /// Static, so every instance locks on this same object; any code that locks on it waits on
        /// all other holders, whichever instance they belong to.
        /// </summary>
        public static object lockHashTableContainingQueue = new object();
        public static object lockDictionaryContainingDataTable = new object();
        internal Forms.ExportProgress m_objExpPrg;
        public ListDictionary m_objSupportedPrevieFileExtention;
        private Hashtable hshFolderCounter;
        private static int m_intDequeCompletedThreadCount;
        /// <summary>
        /// Built once for the type from CLASS_NAME, which is a constant and so is already set when
        /// this static initializer runs.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger(CLASS_NAME);
        private Hashtable m_AttachmentTreeNodeNameAndTag;
        private Hashtable FolderHT;        
        private Thread objDequeueThread;
        internal static TreeNode m_treeNode;
        /// <summary>
        /// Private and static, so unlike objHashLock it guards state across every instance rather
        /// than one.
        /// </summary>
        private static object m_lock = new object();
        /// <summary>
        /// A ManualResetEvent stays signaled after Set until Reset is called, so it releases every
        /// waiting thread at once.
        /// </summary>
        private ManualResetEvent m_eventContinueEnqeueOperations;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.TreeNode m_ParentNode;
        /// <summary>
        /// An AutoResetEvent releases one waiting thread per Set and then returns to unsignaled on
        /// its own.
        /// </summary>
        private AutoResetEvent m_EnqueueDequeueEvent;
        /// <summary>
        /// A non-generic Queue holds object items and is not synchronized on its own, so threads
        /// that share it must coordinate their access.
        /// </summary>
        private Queue m_queueMailBoxIDs;        
        private ArrayList m_SupportedSourceTypes;
        private Dictionary<string, ArrayList> m_dictCategoryAndTheirExtensions;
        private Dictionary<string, TreeNode> m_dictExtensionsAndTheirTreeNodes;
        /// <summary>
        /// Two-level lookup: the outer string key selects an inner dictionary that maps a second
        /// string key to a FolderItemsDataSource.
        /// </summary>
        private Dictionary<string, Dictionary<string, FolderItemsDataSource>> m_dictFilePathAndFolderDetails;
        private Dictionary<string, Folder> m_dictFolderIDAndFolderPath;
        private DataTable m_dtReadersAndIcon;
        private Queue m_AttachmentQueue;        
        private bool m_AttachmentQueuingInitiated;
        private bool m_MailQueuingInitiated;
        internal bool m_blSendForReview;
        public SYSLocalLibrary.ClassResourceManager m_objSYSLocal;
        /// <summary>
        /// One Stopwatch shared by all instances, so starting or resetting it from any instance
        /// affects every reader of its elapsed time.
        /// </summary>
        public static Stopwatch m_objStopWatch = new Stopwatch();
        private int m_updateGridCounter;
        private object m_objPathAttachListLock;
        private int m_intExpCompleteEventCnt;
        /// <summary>
        /// This and the next three dictionaries have the same shape, a string key mapped to an
        /// ExportValue, and each is kept as a separate table.
        /// </summary>
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_arrLstSingleEvidenceAttachmentList;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpContacts;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpEvidenceContacts;
        internal Dictionary<string, MailExaminerManager.Classes.Message.ExportValue> m_dicExpSearchContacts;

        /// <summary>
        /// Unsigned, so it cannot go below zero; in an unchecked context an increment past
        /// 4294967295 wraps to 0.
        /// </summary>
        private uint m_uiCurrentReaderMailBoxCount;


        private static object LockTemp = new object();
        private Dictionary<string, string> m_dictReaderToTabMap;
        private DataTable m_dTblContactEvidences;
        private bool ErrorWhileUploadingReviewFile;
        private bool ErrorWhileSendingMail;
        
        #endregion

        #region Delegates and Events

        /// <summary>
        /// An event with custom accessors cannot be raised by its own name, so handlers added here
        /// are combined into the private delegate field below, and raising the event goes through
        /// that field.
        /// </summary>
        internal event AddRowsToDataTableDelegate AddRowsToDataTableEvent { add { am += value; } remove { am -= value; } }
        private AddRowsToDataTableDelegate am;
        /// <summary>
        /// A field-like event, so the class can raise it by name; it is null while no handler is
        /// attached.
        /// </summary>
        public event IndexingThreadRunning eIndexingThreadRunning;
        public event BindDataGridView BindDataGridViewEvent { add { ao += value; } remove { ao -= value; } }
        private BindDataGridView ao;
        public event UpdateEvidenceTreeView updateEvidenceTreeViewEvent { add { ap += value; } remove { ap -= value; } }
        private UpdateEvidenceTreeView ap;
        public event UpdateCategoryAttachmentCount updateAttachmentCount { add { aq += value; } remove { aq -= value; } }
        private UpdateCategoryAttachmentCount aq;
        public event UpdateDataGridView UpdateGridView { add { ar += value; } remove { ar -= value; } }
        private UpdateDataGridView ar;
        public event SelectDataGridView1stRow OnSelectDataGridView1stRow { add { at += value; } remove { at -= value; } }
        private SelectDataGridView1stRow at;
        public event UpdateScanPercentage UpdatePercentage { add { au += value; } remove { au -= value; } }
        private UpdateScanPercentage au;
        public event UpdateUIDequePercentage eventUpdateUIDequePercentage { add { av += value; } remove { av -= value; } }
        private UpdateUIDequePercentage av;
        public event RaiseScanComplete eventRaiseScanComplete;
        public event UpdateFolderCountAfterAdvanceScan UpdateFolderCountAfterAdvanceScanEvent { add { ax += value; } remove { ax -= value; } }
        private UpdateFolderCountAfterAdvanceScan ax;
        public event UpdateExportPercentage UpdateExpPercent;
        public event FoundMailBoxAfterDeserialize MailboxFoundAfterDeserialize { add { az += value; } remove { az -= value; } }
        private FoundMailBoxAfterDeserialize az;
        public event FoundMailBox MailboxFound { add { ba += value; } remove { ba -= value; } }
        private FoundMailBox ba;
        public event FoundFolder FolderFound { add { bb += value; } remove { bb -= value; } }
        private FoundFolder bb;
        public event UpdateMailsCount UpdateMailCount;
        public event DataTableRowAdded RowAddedInDataTable { add { bd += value; } remove { bd -= value; } }
        private DataTableRowAdded bd;
        internal event UpdateTreeNode UpdateNode { add { be += value; } remove { be -= value; } }
        private UpdateTreeNode be;
        internal event GetSelectedTreeNodeTag GetSelectedTag;
        internal event ExportComplete eExportComplete;
        internal event ExportStatus eExportStatus;
        internal event UpdateAttachmentsCountForDeSerializedFile UpdateAttachmentsCountInTreeViewForDeSerializedFile;
        internal event UpdateMailsCountForDeserializedFile UpdateMailsCountInTreeViewForDeSerializedFile; 
        internal event FolderItemsCompletedDelegate eFolderItemsCompleted;
        internal event UncheckTreeViewNode eUncheckTreeViewNode;
        internal event CheckTreeViewNode eCheckTreeViewNode;
        internal event ExportDriveFullInfo eDriveFullInfo { add { bn += value; } remove { bn -= value; } }
        private ExportDriveFullInfo bn;
        internal event FolderScanningCompleted FolderScanningCompletedEvent { add { bo += value; } remove { bo -= value; } }
        private FolderScanningCompleted bo;
        internal event EnableHeaderCheckBoxDelegate EnableHeaderCheckBoxEvent { add { bp += value; } remove { bp -= value; } }
        private EnableHeaderCheckBoxDelegate bp;
        internal event dEnableLoadingToolStrip EnableLoadingToolStrip;
        internal event dDisableLoadingToolStrip DisableLoadingToolStrip;
        internal event InitialiseSearchUserControlAfterDeserialization eInitialiseSearchUserControlAfterDeserialization { add { bs += value; } remove { bs -= value; } }
        private InitialiseSearchUserControlAfterDeserialization bs;
        internal event oneSourceFileDeserialized SingleFileDeserialized { add { bt += value; } remove { bt -= value; } }
        private oneSourceFileDeserialized bt;
        internal event AllFilesDeserializedDelegate AllFilesDeserializedEvent { add { bu += value; } remove { bu -= value; } }
        private AllFilesDeserializedDelegate bu;
        internal event CheckLoadingEnabled eCheckLoading;
        internal event GetImageDelegate GetImageEvent { add { bw += value; } remove { bw -= value; } }
        private GetImageDelegate bw;
        public event StopSearchEngine OnStopSearchEngine;
        #endregion

        #region Property

        /// <summary>
        /// The lock covers only reading or replacing the Hashtable reference. Once a caller holds
        /// the returned table, changes to its contents are not guarded by objHashLock.
        /// </summary>
        public Hashtable m_FolderHT
        {
            get
            {
                System.Collections.Hashtable h;

                // Taking the same lock for get and set ensures that a reader sees the reference
                // either before or after a concurrent assignment, never in between.
                lock (this.objHashLock)
                {
                    h = this.FolderHT;
                }
                return h;
            }
            set
            {
                lock (this.objHashLock)
                {
                    this.FolderHT = value;
                }
            }
        }
        /// <summary>
        /// Created in a field initializer, which runs before any constructor body, so the property
        /// can be used during construction; it is per instance, so each instance guards only its
        /// own FolderHT.
        /// </summary>
        private object objHashLock = new object();

        #endregion

    }
}
