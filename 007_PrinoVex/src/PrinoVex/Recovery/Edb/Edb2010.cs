/*
 * Reads an EDB mail database and reports its mailboxes, folders and items to subscribers through
 * events. Scan either parses the system, mailbox and folder tables itself or hands an advance scan
 * to EdbHelper, then walks each mailbox or public-store folder tree, raising mailbox, folder and
 * progress events. Folder contents are read in one of two ways: readFolderMessages parses every
 * row of a folder directly, while after an advance scan getFolder looks up the message IDs in the
 * master mapping table and re-reads each item from its stored offset. Each item read adds a row to
 * the master mapping table and an offset entry keyed by message ID, and each attachment adds an
 * offset entry; the Get* methods rely on these entries to find items again, and
 * Serialize/DeSerialize save and restore them in one fixed order. Long loops check the shared
 * isStopEventRaised flag, which StopProcess sets and Reset clears.
 */
using System;
using System.IO;
using EdbEngine;
using System.Data;
using System.Collections;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using System.Collections.Generic;
using TORTEZA.ICSWriter;
using TORTEZA.SysReader2Helper;
using PrinoVex.Recovery.Edb;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using System.Runtime.Serialization.Formatters.Binary;
using TORTEZA.Reader;
using log4net;

namespace PrinoVex.Recovery.Edb
{
    [Serializable()]
    public partial class Edb2010 : IEDBEngine, IReader2, IReader
    {
        // key required to create the reader
        private const string c_strApiKey = "{API-KEY-PLACEHOLDER}";

        /// <summary>
        /// State shared with EdbHelper, EdbTable and the item readers: paths, page geometry, table
        /// maps, mailbox and folder collections, scan options and the stop flag. Serialize writes
        /// it last and DeSerialize replaces it with the stored object.
        /// </summary>
        private ApplicationVariables m_appVariables;
        /// <summary>
        /// Delegate fields behind the public events. The methods below invoke them directly, each
        /// after a null check, so nothing is raised while no handler is attached, and the list
        /// methods count an item only when a handler received it.
        /// </summary>
        private MailboxFound m_mailboxFound;
        private FolderFound m_folderFound;
        private MailFound m_mailFound;
        private AttachmentFound m_attachmentFound;
        private UpdatePercentage m_updatePercentage;
        /// <summary>
        /// These fields hold the handlers added through eFolderItemsCompletion and the
        /// eventCalendarFound, eventContactFound, eventTaskFound, eventNoteFound and
        /// eventJournalFound accessors near the end of the class.
        /// </summary>
        private FolderItemsCompletion aa;
        private CalendarFound ab;
        private ContactFound ac;
        private TaskFound ad;
        private NoteFound ae;
        private JournalFound af;
        /// <summary>
        /// Folder total counted by getTotalFolderCount before an advance-scan walk starts.
        /// readFoldersForAdvanceScan divides by it, so it has to be filled before the first folder
        /// is read.
        /// </summary>
        internal int m_totalFoldersInEDB;
        /// <summary>
        /// Number of folders finished during an advance scan. readFoldersForAdvanceScan raises it
        /// by one per folder and turns the ratio to m_totalFoldersInEDB into progress.
        /// </summary>
        internal int m_currentFolderCountInEDB;
        /// <summary>
        /// Maps a message ID to the EdbMessageOffset where the item was read. The process* methods
        /// write it, and getMessageFromOffset later uses the entry to reread the item, so every ID
        /// in the mapping table needs a matching entry here.
        /// </summary>
        internal Hashtable m_masterMessageOffsetHash;
        /// <summary>
        /// Rows of (MessageID, FolderID, MailboxID, EmlFilePath) built by initMasterDataTables.
        /// getFolder selects by FolderID and the read* methods select by MessageID, always under
        /// lock_masterMsgMappingTable.
        /// </summary>
        internal DataTable m_masterMessageMappingTable;
        /// <summary>
        /// Maps an attachment ID to either an AttachmentOffset or, for embedded messages, an
        /// EdbMessageOffset. GetAttachment switches on the runtime type of the value it finds.
        /// </summary>
        internal Hashtable m_masterAttachmentOffsetHash;
        /// <summary>
        /// Scratch table that checkEmbededAttachment recreates for each item. It maps an embedded
        /// attachment's ID to its message offset until the raise-attachment methods copy the entry
        /// into m_masterAttachmentOffsetHash.
        /// </summary>
        internal Hashtable m_embededAttachmentOffset;
        /// <summary>
        /// Source database path. Scan copies it into m_appVariables before reading.
        /// </summary>
        public string m_strEdbPath;
        private bool g_bVerifyUnicode;
        /// <summary>
        /// Lock object for m_masterMessageMappingTable. DataTable is not safe for concurrent
        /// writes, so every Select and Rows.Add on that table goes through this lock.
        /// </summary>
        internal object lock_masterMsgMappingTable;
        /// <summary>
        /// Helper that runs the advance scan. It is built from the m_appVariables instance in place
        /// when the constructor runs.
        /// </summary>
        internal EdbHelper m_objHelper;
        internal Guid m_GUID;
        internal string m_strFolderPath;
        internal string m_strSrcFile;
        /// <summary>
        /// Logger for the type, set once by the static constructor. The methods below write their
        /// errors through ObjectHolder.m_objLogFile.
        /// </summary>
        internal static ILog m_objLogFile;

        // Mailbox
        public event MailboxFound eGetMailbox
        {
            // The explicit accessors store handlers in the private field so that the class can
            // invoke the delegate itself. The other event accessors follow the same pattern.
            add { m_mailboxFound += value; }
            remove { m_mailboxFound -= value; }
        }

        // Folder
        public event FolderFound eGetFolder
        {
            add { m_folderFound += value; }
            remove { m_folderFound -= value; }
        }

        // Mail
        public event MailFound eGetMail
        {
            add { m_mailFound += value; }
            remove { m_mailFound -= value; }
        }

        // Attachment
        public event AttachmentFound eGetAttachment
        {
            add { m_attachmentFound += value; }
            remove { m_attachmentFound -= value; }
        }

        // Progress Bar
        public event UpdatePercentage eGetPercentage
        {
            add { m_updatePercentage += value; }
            remove { m_updatePercentage -= value; }
        }

        // folder completion event
        public event FolderItemsCompletion eFolderItemsCompletion
        {
            // Handlers receive a ClsFolderCompletion holding a folder ID and the number of items
            // processed in that folder. Both processFolderItems and readFoldersForAdvanceScan
            // raise it.
            add { aa += value; }
            remove { aa -= value; }
        }

        // verify unicode property
        public bool VerifyUnicode
        {
            // The value is only stored and returned here; each constructor starts it at true.
            set { g_bVerifyUnicode = value; }
            get { return g_bVerifyUnicode; }
        }

        // Reader GUID
        public Guid m_ReaderGuid
        {
            // The GUID is the first part of every mailbox, folder, item and attachment ID built in
            // this class and of each eml file name, so IDs from one reader instance never collide
            // with another's. Serialize writes it first.
            set { m_GUID = value; }
            get { return m_GUID; }
        }

        // destination folder path
        public string m_strDestFolderPath
        {
            set
            {
                // Scan returns false while this is empty. Eml and ics output is written under this
                // folder.
                m_strFolderPath = value;
            }
            get
            {
                return m_strFolderPath;
            }
        }

        // source file path
        public string m_strSrcFilePath
        {
            set
            {
                // DeSerialize-based construction sets this from the restored or overriding source
                // path.
                m_strSrcFile = value;
            }
            get
            {
                return m_strSrcFile;
            }
        }        

        /// <summary>
        /// Runs once per type before first use, so every instance shares one logger named "EDB
        /// Engine".
        /// </summary>
        static Edb2010()
        {
            m_objLogFile = LogManager.GetLogger("EDB Engine");
        }
        
        // constructor for MS2010 without page size to initialize member variables
        public Edb2010(string p_strkey)
        {
            // Containers are created before the key check. A null or empty key throws
            // ArgumentNullException and any other value that differs from c_strApiKey throws a
            // plain Exception, so construction only completes with the matching key. This overload
            // sets no paths, GUID or page size.
            m_appVariables = new ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            lock_masterMsgMappingTable = new Object();
            if (String.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!c_strApiKey.Equals(p_strkey))
            {
                throw new Exception();
            }
            // Loads log4net settings from the application's XML configuration each time an
            // instance is constructed.
            log4net.Config.XmlConfigurator.Configure();
            // The helper is handed the same ApplicationVariables instance the class keeps, so
            // settings written to m_appVariables afterwards are visible to it.
            m_objHelper = new EdbHelper(m_appVariables);
        }

        // constructor for 2010 with page size to initialize member variables 
        public Edb2010(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
        {
            // Same container setup and key check as the short constructor. After that it fills in
            // the paths, a new reader GUID and the page geometry.
            m_appVariables = new ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            lock_masterMsgMappingTable = new Object();
            if (String.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!c_strApiKey.Equals(p_strkey))
            {
                throw new Exception();
            }
            // new Guid for each case creation
            m_ReaderGuid = Guid.NewGuid();
            // Copied into the shared variables so that classes holding only m_appVariables see the
            // same GUID.
            m_appVariables.m_ReaderGuid = m_ReaderGuid;
            m_appVariables.m_strDestFolderPath = p_strDestFolderPath;            
            m_strDestFolderPath = p_strDestFolderPath;
            m_strEdbPath = p_strEdbPath;
            m_strSrcFilePath = p_strEdbPath;

            m_appVariables.m_strEdbPath = p_strEdbPath;
            // The stream file path is derived from the database path. For example,
            // D:\data\priv1.edb becomes D:\data\priv1.stm. Only an all-lowercase or all-uppercase
            // extension is swapped, and Replace changes every occurrence in the file name. Any
            // other case leaves the name unchanged.
            string m_strDbDir = Path.GetDirectoryName(p_strEdbPath);
            string m_strDbFileName = Path.GetFileName(p_strEdbPath);
            if (m_strDbFileName.Contains(".edb"))
            {
                m_strDbFileName = m_strDbFileName.Replace(".edb", ".stm");
            }
            else if (m_strDbFileName.Contains(".EDB"))
            {
                m_strDbFileName = m_strDbFileName.Replace(".EDB", ".STM");
            }
            // Directory and file name are joined with a literal backslash.
            m_appVariables.strStmPath = m_strDbDir + @"\" + m_strDbFileName;
            // The body size is the page size minus the fixed header size of 80. For a page size of
            // 8192 that gives 8112. The helper is created before the two sizes are set, but it
            // holds the same object, so it sees them.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;                        
            log4net.Config.XmlConfigurator.Configure();
        }

        // constructor for 2010 with MailExaminerCommon.DeSerialiseParams class  
        public Edb2010(DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
        {
            // Builds a reader from a saved state file. The page geometry is set first, then
            // DeSerialize replaces m_appVariables, and finally any non-empty destination or source
            // path in the parameters overrides the stored one.
            m_appVariables = new ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            lock_masterMsgMappingTable = new Object();
            if (String.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }
            if (!c_strApiKey.Equals(p_strkey))
            {
                throw new Exception();
            }
            // These values go into the ApplicationVariables object created above, which
            // DeSerialize later replaces with the stored one. m_objHelper keeps the instance that
            // existed when it was constructed.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();
            // The result is not checked. If the path is empty or missing, DeSerialize returns
            // false before touching any field, so the fresh containers remain. If reading fails
            // partway, the fields it has already cleared stay null.
            DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath);

            // An empty or null destination in the parameters keeps the path saved in the state
            // file. Either way the property is synced from m_appVariables next.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
            {
                m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
            }
            m_strDestFolderPath = m_appVariables.m_strDestFolderPath;

            // The source path follows the same rule: a non-empty parameter wins, otherwise the
            // saved path is used, and the public property mirrors the result.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
            {
                m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
            }
            m_strSrcFilePath = m_appVariables.m_strEdbPath;
        }

        // method supporting serialization
        public bool Serialize(string f_filePath)
        {
            // Writes the reader state as five consecutive BinaryFormatter records: GUID, mapping
            // table, message offsets, attachment offsets, then the application variables.
            // DeSerialize reads them back in exactly this order, so adding or reordering a record
            // means changing both methods. Any exception is logged and false returned.
            Stream objStream = null;
            try
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                // An empty path returns false before any file is created.
                if (String.IsNullOrEmpty(f_filePath)) { return (false); }

                // FileMode.Create truncates an existing file, so a failed write leaves a partial
                // state file in its place.
                objStream = File.Open(f_filePath, FileMode.Create);

                objBinaryFormatter.Serialize(objStream, m_ReaderGuid);
                objBinaryFormatter.Serialize(objStream, m_masterMessageMappingTable);
                objBinaryFormatter.Serialize(objStream, m_masterMessageOffsetHash);
                objBinaryFormatter.Serialize(objStream, m_masterAttachmentOffsetHash);
                // The field is cleared on the live object before writing, so this instance also
                // has no such objects afterwards. DeSerialize recreates a database connection only
                // for advance scans.
                m_appVariables.m_oleDbObjects = null;
                objBinaryFormatter.Serialize(objStream, m_appVariables);
                return (true);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return (false);
            }
            finally
            {
                // Runs on every path, including the early return for an empty path, where
                // objStream is still null.
                if(objStream != null)
                {
                    objStream.Close();
                }
            }
        }

        // method supporting deserialization
        public bool DeSerialize(string f_filePath)
        {
            // Restores the state written by Serialize, returning false for an empty or missing
            // path or on any read error. The stop flag is cleared so a restored reader starts
            // unstopped.
            Stream objStream = null;
            try
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                // The binder built from EdbReaderFactory.StateTypes decides which types the
                // formatter may bind while reading this file.
                objBinaryFormatter.Binder = new AllowedTypesBinder(EdbReaderFactory.StateTypes);
                if (String.IsNullOrEmpty(f_filePath))
                {
                    return (false);
                }
                if (!File.Exists(f_filePath))
                {
                    return (false);
                }
                // The fields are cleared only after the file is known to exist, so a missing file
                // leaves the current state untouched.
                m_appVariables = null;
                m_masterMessageMappingTable = null;
                m_masterMessageOffsetHash = null;
                m_masterAttachmentOffsetHash = null;
                objStream = File.Open(f_filePath, FileMode.Open);

                // Each cast must match the record written at the same position by Serialize. A
                // mismatch throws InvalidCastException, which the catch turns into false.
                m_ReaderGuid = (Guid)objBinaryFormatter.Deserialize(objStream);
                m_masterMessageMappingTable = (DataTable)objBinaryFormatter.Deserialize(objStream);
                m_masterMessageOffsetHash = (Hashtable)objBinaryFormatter.Deserialize(objStream);
                m_masterAttachmentOffsetHash = (Hashtable)objBinaryFormatter.Deserialize(objStream);
                m_appVariables = (ApplicationVariables)objBinaryFormatter.Deserialize(objStream);
                // reset stop event to false
                raiseStopEvent(false); 
                // DB path is checked before processing items in advance scan
                if (m_appVariables.m_bIsAdvanceScan && m_appVariables.m_hshLeafPages.Count > 0 && File.Exists(m_appVariables.DBPath))
                {
                    // Reconnects the leaf-page store only when the restored state came from an
                    // advance scan that recorded leaf pages and its DBPath file still exists.
                    LeafNodeDictionaryCollection<Oyster.Math.IntX, int>.createDBConnetion(m_appVariables);
                }
                return (true);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return (false);
            }
            finally
            {

                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }

        //method to get all the mailboxes
        public uint GetAllMailBoxes()
        {
            // Counts only the mailboxes actually raised, so with no eGetMailbox handler it returns
            // 0 even when mailboxes exist.
            uint uiNumOfMailboxes = 0;
            try
            {
                // module is a Public Store then return the Public Folder as the MailBox
                if (m_appVariables.isPublicFolderScan)
                {
                    // A public store is reported as a single mailbox taken from entry 0, flagged
                    // with m_isPublicStore and named after the public folder.
                    EDBPublicFolder objPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                    if (objPublicFolder != null && m_mailboxFound != null)
                    {
                        Mailbox objMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), objPublicFolder.strPublicFolderId), objPublicFolder.Name);
                        objMailbox.m_isPublicStore = true;
                        m_mailboxFound((object)objMailbox);
                        uiNumOfMailboxes++;
                    }
                }
                else
                {
                    // Private store: one event per entry of hshMailbox, each with a MailboxID made
                    // of the reader GUID and the stored mailbox ID.
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        if (m_mailboxFound != null)
                        {
                            Mailbox objMailbox1 = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), objMailbox.strMailBoxId), objMailbox.strMailBoxName);
                            m_mailboxFound((object)objMailbox1);
                            uiNumOfMailboxes = uiNumOfMailboxes + 1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return uiNumOfMailboxes;
        }
        
        // methods for MS2010 to get all folders of a mailbox
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            // Folders reach the caller only through eGetFolder; this method returns the initial 0.
            // Passing true for the deserialize flag keeps the master mapping table, raises no
            // mailbox event and, on a private store, walks only the given mailbox.
            uint uiNumOfFolders = 0;
            try
            {
                // No advance read happens here, so the folders are reported with their paths but
                // their contents are not loaded.
                readMailboxFolders(m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return uiNumOfFolders;
        }

        // method to get attachment
        public Attachment GetAttachment(AttachmentID p_attachmentID)
        {
            // Resolves an attachment ID through m_masterAttachmentOffsetHash and reads it again
            // from the database. A null ID, an unknown ID, a stop request or any exception gives
            // null.
            Attachment objAttachment = null;
            object objAttachmentDetails;
            AttachmentOffset objAttachmentOffset;
            EdbMessageOffset objEdbMessageOffset;
            Mail objMail;
            try
            {
                if (p_attachmentID != null)
                {
                    objAttachmentDetails = m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                    if (objAttachmentDetails != null)
                    {
                        // The entry's runtime type chooses the path: an AttachmentOffset for a
                        // regular attachment, an EdbMessageOffset for an embedded message. Any
                        // other type falls through and leaves objAttachment null.
                        switch (objAttachmentDetails.GetType().Name.ToUpper())
                        {
                            case "ATTACHMENTOFFSET":
                                objAttachmentOffset = (AttachmentOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                if (objAttachmentOffset == null)
                                {
                                    objEdbMessageOffset = null;
                                    break;
                                }
                                // return if stop api got called.
                                if (m_appVariables.isStopEventRaised)
                                {
                                    return objAttachment;
                                }
                                // The attachment is read from the table named in the offset, using
                                // the offset's own attachment ID. A false result discards anything
                                // the call produced.
                                if (!EdbAttachment.GetAttachment(objAttachmentOffset.m_attachmentId, false, objAttachmentOffset.m_TableName, out objAttachment, m_appVariables))
                                {
                                    objAttachment = null;
                                }
                                break;
                            case "EDBMESSAGEOFFSET":
                                objEdbMessageOffset = (EdbMessageOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                // For an offset whose table is "Msg", a fixed table name is passed
                                // instead. For any other table the offset's table name is used,
                                // and the lookup key itself serves as the attachment ID.
                                if (objEdbMessageOffset.m_TableName == "Msg")
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, "1-23", out objAttachment, m_appVariables);
                                }
                                else
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, objEdbMessageOffset.m_TableName, out objAttachment, m_appVariables);
                                }
                                break;
                            default:
                                break;
                        }
                        // If the switch left objAttachment null, this line throws
                        // NullReferenceException; the outer catch logs it and null is returned.
                        objAttachment.Attachment_ID = p_attachmentID;
                        if (objAttachment.IsEmbeded)
                        {
                            // The embedded payload arrives as an EmailItemWorker and is replaced
                            // by its Mail. checkEmbededAttachment then records the offsets of any
                            // messages nested inside it.
                            objAttachment.EmbeddedMessage = ((EmailItemWorker)objAttachment.EmbeddedMessage).m_objMail;
                            objMail = (Mail)objAttachment.EmbeddedMessage;
                            checkEmbededAttachment(objMail);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return objAttachment;
        }

        // method to get the attachments along with their attachment href provided
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            // Fetches each attachment through GetAttachment and raises eGetAttachment for every
            // non-null result, returning how many were raised. With no handler, or a null or empty
            // array, it reads nothing and returns 0.
            uint uiTotalRecoverablesMails = 0;
            Attachment objAttachment = null;
            try
            {
                if (m_attachmentFound != null && p_objAttachmentIds != null && p_objAttachmentIds.Length > 0)
                {
                    foreach (AttachmentID objAttachmentId in p_objAttachmentIds)
                    {
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (objAttachmentId != null)
                        {
                            // The per-ID try lets one failing attachment be logged and skipped
                            // while the rest are still read.
                            try
                            {
                                objAttachment = null;
                                objAttachment = GetAttachment(objAttachmentId);
                                if (objAttachment != null)
                                {
                                    m_attachmentFound(objAttachment);
                                    uiTotalRecoverablesMails++;
                                }
                                objAttachment = null;
                            }
                            catch (Exception e)
                            {
                                ObjectHolder.m_objLogFile.Error(e.Message);
                                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return 0;
            }
            return uiTotalRecoverablesMails;
        }

        // method to read the desired journal type object at the offset specified
        private JournalItem readJournal(JournalID p_objJournalId, GetParams p_oGetParams)
        {
            // Finds the journal's row in the master mapping table, rereads the item at its
            // recorded offset and takes the parsed journal from EdbJounal.m_hshJournalMap. It then
            // registers the journal's attachments, stamps the ID and folder path, and removes the
            // map entry. A stop request, an unknown ID or any exception returns null.
            JournalItem oJournal = null;
            EdbJounal oEdbJournal = null;
            string strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                try
                {
                    //if messageid exist 
                    if (p_objJournalId != null)
                    {
                        strMessageID = p_objJournalId.strJournalID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oJournal;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            // Single quotes are doubled so that the DataTable filter expression
                            // stays valid. An ID a'b is searched as 'a''b'.
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            // ItemArray follows the column order from initMasterDataTables: [0]
                            // MessageID, [1] FolderID, [2] MailboxID.
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                // Reading at the offset is what puts the parsed journal into
                                // EdbJounal.m_hshJournalMap. Without this step the lookup below
                                // finds nothing, and dereferencing null throws into the catch,
                                // which returns null.
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }
                            oEdbJournal = (EdbJounal)EdbJounal.m_hshJournalMap[strMessageID];
                            {
                                // findFolder takes the mailbox ID first, then the folder ID, which
                                // is why the indices appear reversed.
                                objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                                // Must run before raiseAttachmentEventObj, because it rebuilds
                                // m_embededAttachmentOffset and turns embedded workers into Mail
                                // objects, both of which that method relies on.
                                checkEmbededAttachment(oEdbJournal.m_oJournal);
                                if (oEdbJournal.m_oJournal != null && objEdbFolder != null)
                                {
                                    raiseAttachmentEventObj(oEdbJournal.m_oJournal, p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEdbJournal.m_attachOffsetList, IPMClassType.JOURNAL);
                                }
                                //pass the mail item in object format
                                oJournal = oEdbJournal.m_oJournal;
                                oJournal.Journal_ID = p_objJournalId;
                                if (objEdbFolder != null)
                                {
                                    oJournal.FolderPath = objEdbFolder.FolderPath;
                                }
                                // Removing the entry keeps the static map from holding every item
                                // that has been fetched.
                                EdbJounal.m_hshJournalMap.Remove(strMessageID);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEdbJournal = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                }
            }
            return oJournal;
        }

        // method to read the desired note type object at the offset specified
        private NoteItem readNote(NoteID p_objNoteId, GetParams p_oGetParams)
        {
            // Same lookup-reread-collect flow as readJournal, for sticky notes held in
            // EdbNote.f_hshNoteMap. The parsed note is read under lock_hshMessageMap, which the
            // other readers also take for their own maps.
            NoteItem oNote = null;
            EdbNote oEdbNote = null;
            string strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                try
                {
                    //if messageid exist 
                    if (p_objNoteId != null)
                    {
                        strMessageID = p_objNoteId.strNoteID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oNote;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            // The message ID is escaped the same way as in the other readers, so
                            // IDs that contain quotes still match.
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                // The offset read fills EdbNote.f_hshNoteMap. If it adds nothing
                                // for this ID, the cast below gives null and the next dereference
                                // ends in the catch.
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // The lock covers only the read of the entry. The Remove at the
                                // end of the method runs outside it.
                                oEdbNote = (EdbNote)EdbNote.f_hshNoteMap[strMessageID];
                            }
                            {
                                // The folder supplies FolderPath. When it is not found, the
                                // attachment event is skipped and the note is returned without a
                                // path.
                                objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                                checkEmbededAttachment(oEdbNote.m_oNoteItem);
                                if (oEdbNote.m_oNoteItem != null && objEdbFolder != null)
                                {
                                    raiseAttachmentEventObj(oEdbNote.m_oNoteItem, p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEdbNote.m_attachOffsetList, IPMClassType.NOTE);
                                }
                                //pass the mail item in object format
                                oNote = oEdbNote.m_oNoteItem;
                                oNote.Note_ID = p_objNoteId;
                                if (objEdbFolder != null)
                                {
                                    oNote.FolderPath = objEdbFolder.FolderPath;
                                }
                                // The entry is dropped after use so that the next fetch of the
                                // same ID reads it again from the database.
                                EdbNote.f_hshNoteMap.Remove(strMessageID);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEdbNote = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                }
            }
            return oNote;
        }

        // method to read the task type object at the offset specified
        private TaskItem readTask(TaskID p_objTaskId, GetParams p_oGetParams)
        {
            // Like readJournal, for tasks from EdbTask.m_hshTaskMap. When the caller supplies an
            // email filter, it also applies that filter before any attachment or folder work.
            TaskItem oTask = null;
            EdbTask oEdbTask = null;
            string strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                try
                {
                    //if messageid exist 
                    if (p_objTaskId != null)
                    {
                        strMessageID = p_objTaskId.strTaskID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oTask;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // This map is filled by the getMessageFromOffset call just above.
                                oEdbTask = (EdbTask)EdbTask.m_hshTaskMap[strMessageID];
                            }
                            // applying filter
                            {
                                // The filter runs only when parameters carry an ObjectFilter with
                                // bIsEmailFilter set. applyFilter sets bValidateFilter through
                                // ref, and false makes the method return null. An exception inside
                                // the filter is logged and the task is kept.
                                if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bValidateFilter = false;
                                    SysReader2CommanMethods objReader2CommanFunctions = null;
                                    try
                                    {
                                        objReader2CommanFunctions = new SysReader2CommanMethods();
                                        objReader2CommanFunctions.applyFilter(ref bValidateFilter, p_oGetParams, (object)oEdbTask.m_oTaskItem, MailItemType.TASK);
                                        if (!bValidateFilter)
                                        {
                                            return null;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Error(e.Message + "[GetMail:ApplyFilter]");
                                        ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                    }
                                    finally
                                    {
                                        objReader2CommanFunctions = null;
                                    }
                                }
                            }

                            objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                            checkEmbededAttachment(oEdbTask.m_oTaskItem);
                            // Attachments are raised only when both the task and its folder were
                            // found. The ID and path are still stamped below when only the task
                            // exists.
                            if (oEdbTask.m_oTaskItem != null && objEdbFolder != null)
                            {
                                raiseAttachmentEventObj(oEdbTask.m_oTaskItem, p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEdbTask.m_attachOffsetList, IPMClassType.TASK);
                            }
                            //pass the mail item in object format
                            oTask = oEdbTask.m_oTaskItem;
                            oTask.Task_ID = p_objTaskId;
                            if (objEdbFolder != null)
                            {
                                oTask.FolderPath = objEdbFolder.FolderPath;
                            }
                            // The entry is removed only on the path that returns the task.
                            EdbTask.m_hshTaskMap.Remove(strMessageID);
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEdbTask = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                }
            }
            return oTask;
        }

        // method to read the calendar type object at the offset specified
        private AppointmentItem readCalendar(AppointmentID p_objCalendarId, GetParams p_oGetParams)
        {
            // Fetches a calendar item the same way as readTask, applying the same optional filter.
            // In EXPORT mode it also writes an ics file for the appointment into the destination
            // folder.
            AppointmentItem oCalendar = null;
            EdbCalendar oEdbCalendar = null;
            string strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                try
                {
                    //if messageid exist 
                    if (p_objCalendarId != null)
                    {
                        strMessageID = p_objCalendarId.strCalendarID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oCalendar;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // EdbCalendar.m_hshCalendarMap is the map that the offset read
                                // above fills for appointments.
                                oEdbCalendar = (EdbCalendar)EdbCalendar.m_hshCalendarMap[strMessageID];
                            }
                            // applying filter
                            {
                                if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bValidateFilter = false;
                                    SysReader2CommanMethods objReader2CommanFunctions = null;
                                    try
                                    {
                                        objReader2CommanFunctions = new SysReader2CommanMethods();
                                        // The filter receives the appointment itself, tagged as
                                        // MailItemType.CALENDAR.
                                        objReader2CommanFunctions.applyFilter(ref bValidateFilter, p_oGetParams, (object)oEdbCalendar.m_oCalendar, MailItemType.CALENDAR);
                                        if (!bValidateFilter)
                                        {
                                            return null;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Error(e.Message + "[GetMail:ApplyFilter]");
                                        ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                    }
                                    finally
                                    {
                                        objReader2CommanFunctions = null;
                                    }
                                }
                            }

                            // The folder is looked up before the attachment event, which passes
                            // the folder's ID.
                            objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                            checkEmbededAttachment(oEdbCalendar.m_oCalendar);
                            if (oEdbCalendar.m_oCalendar != null)
                            {
                                raiseAttachmentEventObj(oEdbCalendar.m_oCalendar, p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEdbCalendar.m_attachOffsetList, IPMClassType.CALENDAR);
                            }
                            //pass the mail item in object format
                            oCalendar = oEdbCalendar.m_oCalendar;
                            oCalendar.Appointment_ID = p_objCalendarId;
                            if (objEdbFolder != null)
                            {
                                oCalendar.FolderPath = objEdbFolder.FolderPath;
                            }
                            // An ics file is written only when parameters are given and their mode
                            // is EXPORT. CreateIcsFile takes the item by ref, so it may replace
                            // the object that is returned.
                            if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.EXPORT))
                            {
                                SysReader2CommanMethods objReader2CommanFunctions = new SysReader2CommanMethods();
                                objReader2CommanFunctions.CreateIcsFile(ref oCalendar, m_strDestFolderPath);
                                objReader2CommanFunctions = null;
                            }
                            // Removing the entry after use means a later fetch of the same ID
                            // rereads it from the database.
                            EdbCalendar.m_hshCalendarMap.Remove(strMessageID);
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEdbCalendar = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                }
            }
            return oCalendar;
        }

        // method to read the contact type object at the offset specified
        private ContactItem readContact(ContactID p_objContactId, GetParams p_oGetParams)
        {
            // Fetches a contact through the same lookup and offset reread, taking the parsed
            // contact from EdbContact.m_hshContactMap. No filter is applied to contacts.
            ContactItem oContact = null;
            EdbContact oEdbContact = null;
            string strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                try
                {
                    //if messageid exist 
                    if (p_objContactId != null)
                    {
                        strMessageID = p_objContactId.strContactID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oContact;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                oEdbContact = (EdbContact)EdbContact.m_hshContactMap[strMessageID];
                            }

                            // The mailbox column [2] and folder column [1] locate the EdbFolder
                            // that supplies the folder ID for attachment IDs and the path stamped
                            // below.
                            objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                            checkEmbededAttachment(oEdbContact.m_oContact);
                            if (oEdbContact.m_oContact != null)
                            {
                                // Attachment IDs for contacts carry IPMClassType.CONTACT, so
                                // GetAttachment callers can tell which kind of item owns them.
                                raiseAttachmentEventObj(oEdbContact.m_oContact, p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEdbContact.m_attachOffsetList, IPMClassType.CONTACT);
                            }
                            //pass the mail item in object format
                            oContact = oEdbContact.m_oContact;
                            oContact.Contact_ID = p_objContactId;
                            if (objEdbFolder != null)
                            {
                                // The contact type names its path property FoldePath; it is set
                                // only when the folder was found.
                                oContact.FoldePath = objEdbFolder.FolderPath;
                            }
                            EdbContact.m_hshContactMap.Remove(strMessageID);
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEdbContact = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                }
            }
            return oContact;
        }

        // method to read the email type object at the offset specified
        private Mail readMail(MailID p_objMailId, GetParams p_oGetParams)
        {
            // Fetches a mail by ID. It marks the ID in m_hshMessageMap, rereads the message at its
            // offset, collects the EmailItemWorker left under that ID and refreshes its properties
            // from the folder's view table. It then applies any filter, registers attachments and,
            // when asked, writes an eml file. It returns the Mail stamped with ID, eml path and
            // folder path, or null on stop, unknown ID, rejection by the filter, or exception.
            Mail oMail = null;
            EmailItemWorker oEmailItemWorker = null;
            String strFilePath = String.Empty;
            String strMessageID = String.Empty;
            {
                DataRow[] oDataRows = null;
                EdbMessageOffset objMsgOffset = null;
                EdbFolder objEdbFolder = null;
                MailManipulator objMailManipulator = null;
                try
                {
                    if (p_objMailId != null)
                    {
                        objMailManipulator = new MailManipulator();
                        strMessageID = p_objMailId.m_strMailID;
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return oMail;
                        }
                        //search for the messageid in the master message mapping table
                        lock (lock_masterMsgMappingTable)
                        {
                            oDataRows = m_masterMessageMappingTable.Select("MessageID = '" + strMessageID.Replace("'", "''") + "'");
                        }
                        //if message id exist
                        if (oDataRows != null && oDataRows.Length > 0)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // The marker asks the offset read to produce a message object for
                                // this ID. After the read the same key is cast to EmailItemWorker,
                                // so the read must replace the marker with a worker. Otherwise the
                                // cast throws and the catch returns null.
                                m_appVariables.m_hshMessageMap[strMessageID] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                            }
                            Object[] oObjects = oDataRows[0].ItemArray;
                            //get the offset location of the message obtained
                            objMsgOffset = (EdbMessageOffset)m_masterMessageOffsetHash[oObjects[0]];
                            if (objMsgOffset != null)
                            {
                                getMessageFromOffset(objMsgOffset); // method to read the mail header
                            }

                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                oEmailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[strMessageID];
                            }
                            if (m_appVariables.isStopEventRaised)
                            {
                                return oMail;
                            }
                            objEdbFolder = findFolder(oObjects[2].ToString(), oObjects[1].ToString());
                            // When the folder has a view table, the row whose Id equals the
                            // message ID overwrites properties on the worker through
                            // SetPropertiesFromViewTable. This runs before filtering, so the
                            // filter sees the refreshed values.
                            if (objEdbFolder.m_dtabItems != null && objEdbFolder.m_dtabItems.Rows.Count > 0)
                            {
                                oDataRows = null;
                                // identify & select the message properly 
                                oDataRows = objEdbFolder.m_dtabItems.Select(@"Id = '" + strMessageID.Replace("'", "''") + @"'");
                                if (oDataRows != null && oDataRows.Length > 0)
                                {
                                    oEmailItemWorker.SetPropertiesFromViewTable(oDataRows[0]);
                                }
                            }
                            {
                                if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bValidateFilter = false;
                                    SysReader2CommanMethods objReader2CommanFunctions = null;
                                    try
                                    {
                                        objReader2CommanFunctions = new SysReader2CommanMethods();
                                        // The filter sees the worker's Mail as MailItemType.MAIL.
                                        // A false result returns null before any file or
                                        // attachment work, and an exception inside the filter is
                                        // logged and the mail is kept.
                                        objReader2CommanFunctions.applyFilter(ref bValidateFilter, p_oGetParams, (object)oEmailItemWorker.m_objMail, MailItemType.MAIL);
                                        if (!bValidateFilter)
                                        {
                                            return null;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        ObjectHolder.m_objLogFile.Error(e.Message + "[GetMail:ApplyFilter]");
                                        ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                    }
                                    finally
                                    {
                                        objReader2CommanFunctions = null;
                                    }
                                }
                            }
                            // The path is always computed so it can be stamped on the result, in
                            // the form destination\GUID_messageID.eml. For example,
                            // C:\out\<guid>_42.eml.
                            strFilePath = m_strDestFolderPath + @"\" + m_ReaderGuid + "_" + strMessageID + @".eml";
                            if (m_appVariables.isStopEventRaised)
                            {
                                return oMail;
                            }
                            // This call fills m_embededAttachmentOffset and swaps embedded workers
                            // for Mail objects, which raiseAttachmentEvent needs. Calling them in
                            // the other order breaks the (Mail) cast and the offset lookup there.
                            checkEmbededAttachment(oEmailItemWorker.m_objMail);
                            if (oEmailItemWorker.m_attachOffsetList != null)
                            {
                                raiseAttachmentEvent(oEmailItemWorker.m_objMail, p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strMessageID, oEmailItemWorker.m_attachOffsetList);
                            }

                            // An existing eml file is reused rather than rewritten. A missing file
                            // is written when no parameters were given, as with GetMail(MailID),
                            // or when the mode is EXPORT.
                            if (!File.Exists(strFilePath))
                            {
                                bool bWriteEmlFile = false;
                                if (p_oGetParams == null)
                                {
                                    bWriteEmlFile = true;
                                }
                                if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.EXPORT))
                                {
                                    bWriteEmlFile = true;
                                }
                                if (bWriteEmlFile)
                                {
                                    objMailManipulator.convertEmailItemToEml(ref oEmailItemWorker.m_objMail, strFilePath, m_strDestFolderPath);
                                }
                            }

                            //pass the mail item in object format
                            oMail = oEmailItemWorker.m_objMail;
                            oMail.m_objMailID = p_objMailId;
                            oMail.m_strEMLFilePath = strFilePath;
                            // objEdbFolder is dereferenced here without a check, so a missing
                            // folder ends in the catch and null is returned.
                            oMail.m_strFolderPath = objEdbFolder.FolderPath;
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // The worker is removed from the shared map under its lock once
                                // its Mail has been handed out.
                                m_appVariables.m_hshMessageMap.Remove(strMessageID);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
                finally
                {
                    oEmailItemWorker = null;
                    strFilePath = null;
                    strMessageID = null;
                    oDataRows = null;
                    objMsgOffset = null;
                    objEdbFolder = null;
                    objMailManipulator = null;
                }
            }
            return oMail;
        }

        //method to get the detailed mailitem of the messageid passed in the mailid
        public Mail GetMail(MailID p_objMailId)
        {
            Mail oMail = null;
            // Passing null parameters means no filter and an eml file is written whenever none
            // exists yet.
            oMail = readMail(p_objMailId, null);
            return oMail;
        }

        // method to get the detailed message for all the messageids passed in mailids
        public uint GetMailList(MailID[] p_objMailId)
        {
            // Reads each ID with GetMail and raises eGetMail for each result, returning the number
            // raised. The stop flag is checked after each read, so a mail fetched just before a
            // stop is dropped. A failing ID is logged and the loop moves on.
            uint uiTotalRecoverablesMails = 0;
            Mail oMail = null;
            try
            {
                if (p_objMailId != null && p_objMailId.Length > 0)
                {
                    foreach (MailID objMailId in p_objMailId)
                    {
                        try
                        {
                            if (objMailId != null)
                            {
                                oMail = GetMail(objMailId);
                                // return if stop api got called.
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                if (oMail != null && m_mailFound != null)
                                {
                                    m_mailFound(oMail);
                                    uiTotalRecoverablesMails++;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ObjectHolder.m_objLogFile.Error(e.Message);
                            ObjectHolder.m_objLogFile.Error(e.StackTrace);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return 0;
            }
            return uiTotalRecoverablesMails;
        }

        // method to start processing a folder
        private uint processFolderItems(FolderID p_objFolderIds, GetParams p_oGetparams)
        {
            // Locates the folder, reads its items through getFolder, then raises the completion
            // event with the count. A null ID or unknown folder still raises completion with a
            // count of 0.
            EdbFolder oFoundFolder = null;
            uint uiTotalProcessed = 0;
            ClsFolderCompletion oFolderCompletion = new ClsFolderCompletion();
            try
            {
                if (p_objFolderIds != null)
                {
                    oFoundFolder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID, p_objFolderIds.m_strFolderID);
                    if (oFoundFolder != null)
                    {
                        // getFolder takes its folder wrapped in ThreadParams as an object, so the
                        // same signature serves both call styles.
                        ThreadParams oThreadParams = new ThreadParams(oFoundFolder);
                        uiTotalProcessed = getFolder((object)oThreadParams, p_oGetparams);
                    }
                }
                oFolderCompletion.m_objFolderID = p_objFolderIds;
                oFolderCompletion.m_uiFolderItemsCnt = uiTotalProcessed;
                if (aa != null)
                {
                    aa(oFolderCompletion);
                }
                // Forces a full collection after each folder to release the items read for it.
                GC.Collect();
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return 0;
            }
            return uiTotalProcessed;
        }

        // method to get folder items for a folder
        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            // Calls processFolderItems with null parameters, so mail is handled by
            // GetMailList(MailID[]) and no filter applies.
            uint uiTotalProcessed = 0;
            try
            {
                uiTotalProcessed = processFolderItems(p_objFolderIds, null);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                return 0;
            }
            return uiTotalProcessed;
        }

        // method to find a folder
        private EdbFolder findFolder(String p_mailboxID, String p_folderID)
        {
            // Finds a folder by mailbox and folder ID, returning null if either is unknown or
            // lookup throws.
            EdbFolder oFoundFolder = null;
            try
            {
                if (m_appVariables.isPublicFolderScan)
                {
                    // In a public store only the first public-folder entry is searched, and the
                    // mailbox ID is ignored.
                    foreach (DictionaryEntry de in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder oPublicFolder = (EDBPublicFolder)de.Value;
                        oFoundFolder = (EdbFolder)oPublicFolder.PublicFolders[p_folderID];
                        break;
                    }
                }
                else
                {
                    // An unknown mailbox ID gives a null mailbox, and reading MailBoxFolders from
                    // it throws; the catch logs this and returns null.
                    EdbMailbox oMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    oFoundFolder = (EdbFolder)oMailbox.MailBoxFolders[p_folderID];
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return oFoundFolder;
        }

        // method to process type message task
        private uint processMsgTask(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Turns mapping-table rows into TaskIDs, using the reader GUID, the mailbox, the
            // folder and column [0] as the message ID, then hands the array to GetTaskList. A stop
            // request before, during or after building the array returns 0.
            uint uiTotalProcessed = 0;
            TaskID[] objTaskIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                objTaskIds = new TaskID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    // iIndex fills the array in row order. Since a stop during the loop returns
                    // before the call below, a partly filled array is never passed on.
                    objTaskIds[iIndex++] = new TaskID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // GetTaskList raises eventTaskFound per task, and its count is the folder's
                // processed total.
                uiTotalProcessed = GetTaskList(p_oGetParams, objTaskIds);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objTaskIds = null;
            }
            return uiTotalProcessed;
        }

        // method to process type message journal
        private uint processMsgJournal(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Builds JournalIDs from the rows' message IDs the same way and passes them to
            // GetJournalList, which raises eventJournalFound per journal found.
            uint uiTotalProcessed = 0;
            JournalID[] objJournalIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                // The array length equals the number of rows selected for the folder, one ID per
                // row.
                objJournalIds = new JournalID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    objJournalIds[iIndex++] = new JournalID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // Parameters pass through unchanged; readJournal ignores them.
                uiTotalProcessed = GetJournalList(p_oGetParams, objJournalIds);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objJournalIds = null;
            }
            return uiTotalProcessed;
        }

        // method to process type message note
        private uint processMsgStickyNote(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Builds NoteIDs from the selected rows and passes them to GetNoteList; a stop request
            // at any of the three checks returns 0.
            uint uiTotalProcessed = 0;
            NoteID[] objNoteIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                objNoteIds = new NoteID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    objNoteIds[iIndex++] = new NoteID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // The returned count covers only notes for which a note handler was attached.
                uiTotalProcessed = GetNoteList(p_oGetParams, objNoteIds);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objNoteIds = null;
            }
            return uiTotalProcessed;
        }

        // method to process type message calendar
        private uint processMsgCalendar(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Builds AppointmentIDs from the rows and passes them to GetCalendarList, which
            // applies the filter and EXPORT ics output through readCalendar.
            uint uiTotalProcessed = 0;
            AppointmentID[] objAppointIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                objAppointIds = new AppointmentID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    objAppointIds[iIndex++] = new AppointmentID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // A null array element is skipped inside readCalendar.
                uiTotalProcessed = GetCalendarList(p_oGetParams, objAppointIds);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objAppointIds = null;
            }
            return uiTotalProcessed;
        }

        // method to process type message contact
        private uint processMsgContact(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Builds ContactIDs from the rows and passes them to GetContactList; contacts are not
            // filtered.
            uint uiTotalProcessed = 0;
            ContactID[] objContactIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                objContactIds = new ContactID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    objContactIds[iIndex++] = new ContactID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // GetContactList swallows its own exceptions, so a failure there shows up as a
                // smaller count, not a logged error.
                uiTotalProcessed = GetContactList(p_oGetParams, objContactIds);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objContactIds = null;
            }
            return uiTotalProcessed;
        }

        // method to process type message mail
        private uint processMsgMail(DataRow[] p_messagesFound, String p_sMailboxId, String p_sFolderId, GetParams p_oGetParams)
        {
            // Builds MailIDs from the rows and calls the matching GetMailList overload. Both
            // overloads raise eGetMail and count raised mails.
            uint uiTotalProcessed = 0;
            MailID[] objMailIds = null;
            int iIndex = 0;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                
                objMailIds = new MailID[p_messagesFound.Length];
                foreach (DataRow oRow in p_messagesFound)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    Object[] o = oRow.ItemArray;
                    objMailIds[iIndex++] = new MailID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, o[0].ToString());
                }
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }


                // With parameters, GetMailList(GetParams, MailID[]) applies filter and mode.
                // Without them, the single-argument overload uses null parameters, so eml files
                // are always written.
                if (p_oGetParams != null)
                {
                    uiTotalProcessed = GetMailList(p_oGetParams, objMailIds);
                }
                else
                {
                    uiTotalProcessed = GetMailList(objMailIds);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objMailIds = null;
            }
            return uiTotalProcessed;
        }

        // method to get folder related data
        private uint getFolder(Object p_threadData, GetParams p_oGetParams)
        {
            // Reads one folder's items. If an advance scan already loaded the folder (m_dtabItems
            // set), items are taken from the master mapping table and reread by ID. Otherwise the
            // folder is read directly through readFolderMessages. It returns the number processed,
            // or 0 on stop, null folder or exception.
            ThreadParams oThreadData = (ThreadParams)p_threadData;
            EdbFolder oFolder = oThreadData.edbFolder;
            uint uiTotalProcessed = 0;
            try
            {
                //if folder passed is not empty
                if (oFolder != null)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return uiTotalProcessed;
                    }
                    //if folder has messages (new process sequence advanced scan)
                    if (oFolder.m_dtabItems != null)
                    {
                        DataRow[] oMessagesFound = null;
                        //find the messages in the master table
                        lock (lock_masterMsgMappingTable)
                        {
                            // All rows recorded for this folder are selected, with quotes in the
                            // folder ID doubled for the filter expression.
                            oMessagesFound = m_masterMessageMappingTable.Select(
                              "FolderID" + @" = '" + oFolder.strFolderID.Replace("'", "''") + @"'");
                        }

                        //If messages are found
                        if (oMessagesFound != null && oMessagesFound.Length > 0)
                        {
                            // each message type is processed based on the folder container class
                            if (!string.IsNullOrEmpty(oFolder.strContainerClass))
                            {
                                // The container class picks the item type, and each type is
                                // processed only when its flag in m_oScanObject is set. Classes
                                // other than the six listed process nothing, so the count stays 0.
                                switch (oFolder.strContainerClass)
                                {
                                    case "IPF.Note":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail == true)
                                        {
                                            uiTotalProcessed = processMsgMail(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Appointment":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar == true)
                                        {
                                            uiTotalProcessed = processMsgCalendar(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Contact":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact == true)
                                        {
                                            uiTotalProcessed = processMsgContact(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.StickyNote":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote == true)
                                        {
                                            uiTotalProcessed = processMsgStickyNote(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Journal":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal == true)
                                        {
                                            uiTotalProcessed = processMsgJournal(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Task":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask == true)
                                        {
                                            uiTotalProcessed = processMsgTask(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                //Default to mail
                                if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail == true)
                                {
                                    // A folder without a container class is treated as a mail
                                    // folder.
                                    uiTotalProcessed = processMsgMail(oMessagesFound, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
                                }
                            }
                        }
                    }
                    //if folder does not contain messages (old process sequence normal scan)
                    else
                    {
                        if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.EXPORT))
                        {
                            // The flag is set on the shared variables and is not cleared here, so
                            // eml and ics generation stays on for later folders too.
                            m_appVariables.m_generateEmlFile = true;
                        }
                        ThreadParams oNewThreadData = new ThreadParams(oFolder);
                        // A fresh ThreadParams is built from the same folder for the direct read.
                        uiTotalProcessed = readFolderMessages(oNewThreadData);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return uiTotalProcessed;
        }

        // method to move the edb reader to the point where desired message exist
        private void getMessageFromOffset(EdbMessageOffset p_edbMsgOffset)
        {
            // Rereads one item at a recorded offset by resolving its table name to the EdbTable
            // held in m_appVariables. The read itself fills the per-type maps that the read*
            // methods consult next.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                // EdbTable is taken readily from hshEdbTable
                int tableCode = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable objEDbTable = (EdbTable)m_appVariables.m_hshEDBTable[tableCode];
                if (objEDbTable != null)
                {
                    // A name that maps to a code with no EdbTable leaves the item unread.
                    objEDbTable.getMessageFromOffset(p_edbMsgOffset);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }


        // methods to get the reader details
        public string GetReaderSubType()
        {
            return "2003";
        }

        // methods to get the reader details
        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        //method to initialize the master message mapping table
        private void initMasterDataTables()
        {
            try
            {
                // Column order matters. The read* methods index ItemArray by position, and the
                // process* methods add rows as arrays in this order. Rows added with three values
                // leave EmlFilePath as DBNull.
                m_masterMessageMappingTable = new DataTable();
                m_masterMessageMappingTable.Columns.Add("MessageID", typeof(String));
                m_masterMessageMappingTable.Columns.Add("FolderID", typeof(String));
                m_masterMessageMappingTable.Columns.Add("MailboxID", typeof(String));
                m_masterMessageMappingTable.Columns.Add("EmlFilePath", typeof(String));
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        //method to scan the edb file to obtain the edb database details
        public bool Scan(ScanParams p_objScanParams)
        {
            // Requires a destination folder. It records the thread count and the item types to
            // scan, then runs either an advance scan through EdbHelper or a table-by-table scan
            // here, and raises folders and progress along the way. It returns true on completion
            // and false on a missing destination, a failed advance scan or any exception.
            bool bRetValue = false;
            SysReader2CommanMethods objReader2CommanFunctions = null;
            scanObject oScanObj = null;            
            try
            {
                if (String.IsNullOrEmpty(m_strDestFolderPath))
                {
                    return false;
                }
                m_appVariables.m_strEdbPath = m_strEdbPath;
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;
                objReader2CommanFunctions = new SysReader2CommanMethods();
                oScanObj = new scanObject();
                // GetScanObject fills oScanObj through ref from the requested list. Its m_bMail to
                // m_bTask flags later decide which folder types are read.
                objReader2CommanFunctions.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref oScanObj);
                m_appVariables.m_oScanObject = oScanObj;
                objReader2CommanFunctions = null;
                // EML files are created in export mode
                if (p_objScanParams.m_objMode == Mode.EXPORT)
                {
                    m_appVariables.m_generateEmlFile = true;
                }
                
                EdbTable objEDbTable;
                // Advance scan: the helper reports its own progress through
                // EdbEngine_UpdateScanStatus. After it succeeds, readMailboxFolders reads every
                // folder and pushes progress from 50 toward 100.
                if (p_objScanParams.m_objScanType == ScanType.ADVANCE)
                {
                    m_appVariables.m_bIsAdvanceScan = true;
                    m_objHelper.updateScanStatus += new EdbHelper.ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);
                    // method to determine desired pages and load them into memory

                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        bRetValue = true;
                        // Passing true for advance makes readMailboxFolders count folders first
                        // and then read each folder's items as it is raised.
                        readMailboxFolders(m_appVariables.isPublicFolderScan, true, false, null);
                        if (m_updatePercentage != null)
                        {
                            m_updatePercentage(100);
                        }
                        GC.Collect();
                    }
                    else
                    {
                        bRetValue = false;
                    }
                }
                else
                {
                    // Normal scan: the system table is read from the fixed root page set here. The
                    // checks that follow rely on ReadTable having filled m_hshTabNameMap and
                    // m_hshEDBTable.
                    objEDbTable = new EdbTable(m_appVariables);
                    objEDbTable.m_strTableName = "MSysObjects";
                    objEDbTable.m_i32RootPgNo = 4;
                    objEDbTable.ReadTable(true);
                    if (m_updatePercentage != null)
                    {
                        // Progress is reported in fixed steps on this path: 40 after the system
                        // table, 60 after the mailbox table, 100 at the end.
                        m_updatePercentage(40);
                    }

                    // A database with no "Mailbox" table is treated as a public store.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                    {
                        m_appVariables.isPublicFolderScan = false;
                    }
                    else
                    {
                        m_appVariables.isPublicFolderScan = true;
                    }
                    //check if edb file is of public folder then publicfolder object is created
                    if (m_appVariables.isPublicFolderScan)
                    {
                        // The public store object is kept at key 0, which GetAllMailBoxes,
                        // findFolder and readMailboxFolders all read.
                        EDBPublicFolder objPublicFolder = new EDBPublicFolder(m_appVariables);
                        m_appVariables.hshEDBPublicFolder[0] = objPublicFolder;
                    }


                    if (!m_appVariables.isPublicFolderScan)
                    {
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        {
                            // Reading the mailbox table fills hshMailbox, which the count log
                            // below and the folder-table loop depend on.
                            int tableCode = (int)m_appVariables.m_hshTabNameMap["Mailbox"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(tableCode))
                            {
                                objEDbTable = (EdbTable)m_appVariables.m_hshEDBTable[tableCode];
                                objEDbTable.ReadTable(true);
                            }
                        }
                        else
                        {
                            // A private store without a mailbox table ends the scan through this
                            // coded EdbException, which the catch turns into false.
                            throw new EdbException(0xE0000033u, "Could find Mailbox repository");
                        }
                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            ObjectHolder.m_objLogFile.Info("Mailboxes " + m_appVariables.hshMailbox.Count.ToString());
                        }
                    }
                    if (m_updatePercentage != null) { m_updatePercentage(60); }
                    // For private store
                    if (m_appVariables.hshMailbox.Count != 0)
                    {
                        // Each mailbox has its own folder table named "Folders-" plus the ID
                        // returned by EdbMailbox.GetFormattedId. A mailbox whose table is missing
                        // is skipped without error.
                        foreach (string key in m_appVariables.hshMailbox.Keys)
                        {
                            EdbMailbox edbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                            string strMailboxId = EdbMailbox.GetFormattedId(edbMailbox.strMailBoxId);
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders-" + strMailboxId))
                            {
                                int tableCode = (int)m_appVariables.m_hshTabNameMap["Folders-" + strMailboxId];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(tableCode))
                                {
                                    objEDbTable = (EdbTable)m_appVariables.m_hshEDBTable[tableCode];
                                    objEDbTable.ReadTable(true);
                                }
                            }
                        }
                    }
                    // For public store
                    else
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            // A public store uses a single table named "Folders". Its absence
                            // throws a coded EdbException.
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                            {
                                int tableCode = (int)m_appVariables.m_hshTabNameMap["Folders"];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(tableCode))
                                {
                                    objEDbTable = (EdbTable)m_appVariables.m_hshEDBTable[tableCode];
                                    objEDbTable.ReadTable(true);
                                }
                            }
                            else
                            {
                                throw new EdbException(0xE0000065u, "Could find Folder repository");
                            }
                        }
                    }
                    // This is the non-advance walk, so folders are raised with their paths but
                    // their contents are not read until processFolderItems asks for them.
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);
                    if (m_updatePercentage != null)
                    {
                        m_updatePercentage(100);
                    }
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
                bRetValue = false;
            }
            return bRetValue;
        }
        
        //method to load the edb file to its desired location for reading and get to the root node from where desired folder can be found
        public void readMailboxFolders(Boolean p_isPublicStore, bool p_isAdvanceScan, bool p_isDeserializeCall, String p_mailboxKey)
        {
            // Raises the mailbox and folder tree for a public or private store. In advance mode it
            // first counts all folders, then reads each folder's items as it is raised. When the
            // deserialize flag is set it keeps the existing mapping table, raises no mailbox event
            // and limits a private store to the mailbox key passed in.
            EDBPublicFolder oPublicFolder = null;
            Mailbox oMailbox = null;
            EdbFolder oRootFolder = null;
            EdbFolder oPublicFolder2 = null;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (!p_isDeserializeCall)
                {
                    // A fresh mapping table is created for each new scan. Restored state skips
                    // this so the deserialized rows survive.
                    initMasterDataTables();
                }
                if (p_isAdvanceScan)
                {
                    // The count has to come before the walk, because readFoldersForAdvanceScan
                    // divides by m_totalFoldersInEDB.
                    getTotalFolderCount(p_isPublicStore);
                }
                //if public folder is to be loaded
                if (p_isPublicStore)
                {
                    try
                    {
                        oPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (oPublicFolder != null)
                        {
                            // return if stop api got called.
                            if (m_appVariables.isStopEventRaised)
                            {
                                return;
                            }

                            if (!p_isDeserializeCall)
                            {
                                if (m_mailboxFound != null)
                                {
                                    oMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), oPublicFolder.strPublicFolderId), oPublicFolder.Name);
                                    oMailbox.m_isPublicStore = true;
                                    m_mailboxFound(oMailbox);
                                }
                            }

                            // Both fixed folder IDs must be present in the public store. If either
                            // is missing, the walk logs which one and stops without raising any
                            // folder.
                            if (!oPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!oPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                ObjectHolder.m_objLogFile.Info("NON_IPM Folder not found.");
                                return;
                            }
                            {
                                oRootFolder = (EdbFolder)oPublicFolder.PublicFolders["0100000000000006"];
                                // Top-level paths take the form \\StoreName\FolderName. For
                                // example, a store named Public with a folder named Root gives
                                // \\Public\Root.
                                oRootFolder.FolderPath = @"\\" + oPublicFolder.Name + @"\" + oRootFolder.strFolderName;

                                // A top-level folder's parent ID is the store's own ID.
                                raiseFolderEvent(oRootFolder, oPublicFolder.strPublicFolderId, oPublicFolder.Name, oPublicFolder.strPublicFolderId);

                                if (p_isAdvanceScan)
                                {
                                    readFoldersForAdvanceScan(oRootFolder);
                                }
                                // Children are raised after their parent, so subscribers always
                                // receive a folder before anything beneath it.
                                addSubNodesForPublicFolders(oRootFolder.FolderPath, ref oRootFolder.alistSubFolderIds, oRootFolder.strFolderID, ref oPublicFolder, p_isAdvanceScan);
                            }
                            {
                                // The second top-level folder gets the same path, event and
                                // recursion treatment as the first.
                                oPublicFolder2 = (EdbFolder)oPublicFolder.PublicFolders["0100000000000009"];
                                oPublicFolder2.FolderPath = @"\\" + oPublicFolder.Name + @"\" + oPublicFolder2.strFolderName;

                                raiseFolderEvent(oPublicFolder2, oPublicFolder.strPublicFolderId, oPublicFolder.Name, oPublicFolder.strPublicFolderId);
                                if (p_isAdvanceScan)
                                {
                                    readFoldersForAdvanceScan(oPublicFolder2);
                                }
                                addSubNodesForPublicFolders(oPublicFolder2.FolderPath, ref oPublicFolder2.alistSubFolderIds, oPublicFolder2.strFolderID, ref oPublicFolder, p_isAdvanceScan);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ObjectHolder.m_objLogFile.Error(e.Message);
                        ObjectHolder.m_objLogFile.Error(e.StackTrace);
                    }
                }
                else
                {
                    if (!p_isDeserializeCall)
                    {
                        // A new scan walks every mailbox. Each is handled by
                        // readPrivateStoreMailbox, whose own try keeps one failing mailbox from
                        // stopping the others.
                        foreach (string key in m_appVariables.hshMailbox.Keys)
                        {
                            readPrivateStoreMailbox(key, p_isAdvanceScan, p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        // A restored reader walks only the mailbox requested, as GetAllFolders
                        // does.
                        readPrivateStoreMailbox(p_mailboxKey, p_isAdvanceScan, p_isDeserializeCall);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                oPublicFolder = null;
                oMailbox = null;
                oRootFolder = null;
                oPublicFolder2 = null;
            }
        }

        // method to read the folder tree structure in private store 
        private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan, bool p_isDeserializeCall)
        {
            // Raises one private mailbox and its folder tree. The root is the first ID in the
            // mailbox's alistSubFolderIds, and paths are built from a cleaned mailbox name.
            // Mailboxes with no folder IDs, or whose cleaned name contains "/o", raise no folders.
            try
            {
                String strMailboxName;
                EdbMailbox oEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (!p_isDeserializeCall)
                {
                    if (m_mailboxFound != null)
                    {
                        Mailbox oMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), oEdbMailbox.strMailBoxId), oEdbMailbox.strMailBoxName);
                        m_mailboxFound(oMailbox);
                    }
                }

                // A name containing a NUL loses only its last character. For example, "Mailbox -
                // Sales\0" becomes "Mailbox - Sales".
                if (oEdbMailbox.strMailBoxName.Contains("\0"))
                {
                    strMailboxName = oEdbMailbox.strMailBoxName.Remove(oEdbMailbox.strMailBoxName.Length - 1);
                }
                else
                {
                    strMailboxName = oEdbMailbox.strMailBoxName;
                }

                // The prefix "Mailbox -" is removed and the rest trimmed, so "Mailbox - Sales"
                // becomes "Sales", which then heads every folder path in this mailbox.
                strMailboxName = strMailboxName.Replace("Mailbox -", "");
                strMailboxName = strMailboxName.Trim();
                if (!strMailboxName.Contains(@"/o") && !strMailboxName.Contains(@"/ou"))
                {
                    if (oEdbMailbox.alistSubFolderIds.Count != 0)
                    {
                        // The mailbox's first sub-folder ID is used as its root folder.
                        EdbFolder oRootFolder = (EdbFolder)oEdbMailbox.MailBoxFolders[oEdbMailbox.alistSubFolderIds[0].ToString()];
                        if (oRootFolder != null)
                        {
                            // The root path takes the form \\Sales\RootName, and each descendant
                            // appends \Name in addSubNodes.
                            oRootFolder.FolderPath = @"\\" + strMailboxName + @"\" + oRootFolder.strFolderName;
                            // The event carries the uncleaned mailbox name, while the path uses
                            // the cleaned one.
                            raiseFolderEvent(oRootFolder, oEdbMailbox.strMailBoxId, oEdbMailbox.strMailBoxName, oEdbMailbox.strMailBoxId);
                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(oRootFolder);
                            }
                            //add sub nodes of the folders to it from the root folder of a particular mailbox
                            addSubNodes(oRootFolder.FolderPath, ref oRootFolder.alistSubFolderIds, strMailboxName, oRootFolder.strFolderID, ref oEdbMailbox, p_isAdvanceScan);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to get folder count
        public void getTotalFolderCount(Boolean p_isPublicStore)
        {
            // Fills m_totalFoldersInEDB for advance-scan progress by counting the same folders the
            // walk raises: both fixed public top-level folders and their descendants, or each
            // private mailbox's root and its descendants. Exceptions are swallowed, so a failed
            // count leaves a lower total.
            try
            {
                if (p_isPublicStore)
                {
                    try
                    {
                        EDBPublicFolder oPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (oPublicFolder != null)
                        {
                            if (!oPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                return;
                            }
                            if (!oPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                return;
                            }
                            EdbFolder oRootFolder = (EdbFolder)oPublicFolder.PublicFolders["0100000000000006"];
                            EdbFolder oPublicFolder2 = (EdbFolder)oPublicFolder.PublicFolders["0100000000000009"];
                            // One count for each fixed top-level folder. The recursive overloads
                            // below add one per descendant found.
                            m_totalFoldersInEDB++;
                            m_totalFoldersInEDB++;
                            addSubNodesForPublicFolders(ref oRootFolder.alistSubFolderIds, ref oPublicFolder);
                            addSubNodesForPublicFolders(ref oPublicFolder2.alistSubFolderIds, ref oPublicFolder);
                        }
                        // The public branch returns here. Missing fixed folders return earlier
                        // without counting anything.
                        return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                else
                {
                    // Each mailbox is counted inside its own try, so one broken mailbox does not
                    // stop the rest from being counted. The stop flag ends the loop early.
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        EdbMailbox oEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        try
                        {
                            if (oEdbMailbox.alistSubFolderIds.Count != 0)
                            {

                                // The same root choice as readPrivateStoreMailbox: the first
                                // sub-folder ID.
                                EdbFolder oRootFolder = (EdbFolder)oEdbMailbox.MailBoxFolders[oEdbMailbox.alistSubFolderIds[0].ToString()];
                                if (oRootFolder != null)
                                {
                                    m_totalFoldersInEDB++;
                                    addSubNodes(ref oRootFolder.alistSubFolderIds, ref oEdbMailbox);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // method to add a sub node of public folder
        public void addSubNodesForPublicFolders(ref ArrayList p_alistSubNodeIds, ref EDBPublicFolder p_objMailbox)
        {
            // Count-only recursion over a public folder's children: each child ID present in
            // PublicFolders adds one and then recurses into its own children. IDs not found are
            // skipped, and each child has its own try.
            for (int iterator = 0; iterator < p_alistSubNodeIds.Count; iterator++)
            {
                try
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    // The presence check uses the ID's string form, and the fetch uses the stored
                    // key object.
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[iterator].ToString()))
                    {
                        EdbFolder oEdbFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[iterator]];
                        if (oEdbFolder != null)
                        {
                            m_totalFoldersInEDB++;

                            if (oEdbFolder.alistSubFolderIds.Count != 0)
                            {

                                addSubNodesForPublicFolders(ref oEdbFolder.alistSubFolderIds, ref p_objMailbox);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // method to add a sub node of a mailbox
        public void addSubNodes(ref ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
        {
            // Count-only recursion for a private mailbox. The try wraps the whole loop, so an
            // exception stops counting the remaining siblings at that level.
            try
            {
                for (int iterator = 0; iterator < p_alistSubNodeIds.Count; iterator++)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[iterator].ToString()))
                    {
                        EdbFolder oEdbFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[iterator]];
                        if (oEdbFolder != null)
                        {
                            // One count per folder found. Its children are counted depth-first
                            // before the next sibling.
                            m_totalFoldersInEDB++;
                            if (oEdbFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(ref oEdbFolder.alistSubFolderIds, ref p_objMailbox);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // method to add a sub node of the public folder
        public void addSubNodesForPublicFolders(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string p_parentFolderId, ref EDBPublicFolder p_objMailbox, bool p_isAdvanceScan)
        {
            // Path-building recursion for a public store. Each child found gets its parent's path
            // plus \Name, a folder event naming the parent's ID, an optional advance read, and
            // then its own children. Every child has its own try, so one failure skips only that
            // child's subtree.
            for (int iterator = 0; iterator < p_alistSubNodeIds.Count; iterator++)
            {
                try
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[iterator].ToString()))
                    {
                        EdbFolder oEdbFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[iterator]];
                        if (oEdbFolder != null)
                        {
                            // For example, \\Public\Root plus a child named Archive gives
                            // \\Public\Root\Archive. The path is stored on the folder, and later
                            // item events reuse it.
                            oEdbFolder.FolderPath = p_currentFolderPath + @"\" + oEdbFolder.strFolderName;

                            raiseFolderEvent(oEdbFolder, p_objMailbox.strPublicFolderId, p_objMailbox.Name, p_parentFolderId);

                            if (p_isAdvanceScan)
                            {
                                // In advance mode the folder's items are read here, right after
                                // its event, which also advances the progress count.
                                readFoldersForAdvanceScan(oEdbFolder);
                            }

                            if (oEdbFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodesForPublicFolders(oEdbFolder.FolderPath, ref oEdbFolder.alistSubFolderIds, oEdbFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ObjectHolder.m_objLogFile.Error(e.Message);
                    ObjectHolder.m_objLogFile.Error(e.StackTrace);
                }
            }
        }

        // method to add a sub node of a mailbox
        public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, String mailBoxName, string p_parentFolderId, ref EdbMailbox p_objMailbox, bool p_isAdvanceScan)
        {
            // Private-store counterpart of the public path builder, with one difference: a single
            // try around the loop, so an exception ends the walk for the remaining siblings at
            // that level.
            try
            {
                for (int iterator = 0; iterator < p_alistSubNodeIds.Count; iterator++)
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[iterator].ToString()))
                    {
                        EdbFolder oEdbFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[iterator]];
                        if (oEdbFolder != null)
                        {
                            // The child's path extends its parent's. mailBoxName is passed down
                            // unchanged and is not used in the path.
                            oEdbFolder.FolderPath = p_currentFolderPath + @"\" + oEdbFolder.strFolderName;

                            // The parent's folder ID is passed so subscribers can rebuild the
                            // tree.
                            raiseFolderEvent(oEdbFolder, p_objMailbox.strMailBoxId, p_objMailbox.strMailBoxName, p_parentFolderId);

                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(oEdbFolder);
                            }

                            if (oEdbFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(oEdbFolder.FolderPath, ref oEdbFolder.alistSubFolderIds, mailBoxName, oEdbFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        //method to process the folder by reading the messages in it
        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            // Reads one folder's items during an advance scan, raises the completion event with
            // the item count and advances progress from 50 toward 100. Errors are logged and the
            // walk continues.
            ThreadParams edbThreadParams = null;
            uint uiMessageCount = 0;
            try
            {
                if (p_edbFolder != null)
                {
                    // call to read folder contents
                    try
                    {
                        edbThreadParams = new ThreadParams(p_edbFolder);
                        // readFolderMessages raises each item and records it in the master mapping
                        // table, which later lets getFolder serve this folder from the table.
                        uiMessageCount = readFolderMessages(edbThreadParams);
                        // raise event to notify editor about total messages per folder
                        ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                        // The completion event gets a new FolderID built from the folder's own
                        // mailbox and folder IDs.
                        objFolderCompletion.m_objFolderID = new FolderID(m_ReaderGuid.ToString(), p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        objFolderCompletion.m_uiFolderItemsCnt = uiMessageCount;
                        if (aa != null)
                        {
                            aa(objFolderCompletion);
                        }
                        m_currentFolderCountInEDB++;
                        // The second half of the progress bar is split across folders. With 12
                        // folders counted and 3 done, 3 × 50 / 12 = 12 in integer division, so 62
                        // is reported.
                        int iPer = (m_currentFolderCountInEDB * 50) / m_totalFoldersInEDB;
                        if (m_updatePercentage != null)
                        {
                            m_updatePercentage(50 + iPer);
                        }
                    }
                    catch (Exception e)
                    {
                        ObjectHolder.m_objLogFile.Error(e.Message);
                        ObjectHolder.m_objLogFile.Error(e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                edbThreadParams = null;
            }
        }

        // method to raise folder found event
        private void raiseFolderEvent(EdbFolder p_edbFolder, String p_mailboxID, String p_mailboxName, String p_parentFolderId)
        {
            // Raises eGetFolder for one folder, tagging it with a FolderType chosen from its
            // container class. Stop requests and a missing handler suppress it.
            Folder oFolder = null;
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (m_folderFound != null)
                {
                    // The FolderID combines the reader GUID, mailbox ID and folder ID, and it is
                    // what later calls such as GetFolderItems pass back.
                    oFolder = new Folder(new FolderID(m_ReaderGuid.ToString(), p_mailboxID, p_edbFolder.strFolderID), p_mailboxName, p_parentFolderId, p_edbFolder.strFolderName);
                    oFolder.m_folderPath = p_edbFolder.FolderPath;
                    // The type is written both to the folder and, as an int, to its ID. Any
                    // unlisted or null container class becomes GENERIC.
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment":
                            oFolder.m_FolderType = FolderType.CALENDAR;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.CALENDAR;
                            break;
                        case "IPF.Contact":
                            oFolder.m_FolderType = FolderType.CONTACT;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.CONTACT;
                            break;
                        case "IPF.Journal":
                            oFolder.m_FolderType = FolderType.JOURNAL;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.JOURNAL;
                            break;
                        case "IPF.StickyNote":
                            oFolder.m_FolderType = FolderType.NOTE;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.NOTE;
                            break;
                        case "IPF.Task":
                            oFolder.m_FolderType = FolderType.TASK;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.TASK;
                            break;
                        case "IPF.Note":
                            oFolder.m_FolderType = FolderType.MAIL;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.MAIL;
                            break;
                        default:
                            oFolder.m_FolderType = FolderType.GENERIC;
                            oFolder.m_objFolderID.m_FolderType = (int)FolderType.GENERIC;
                            break;
                    }
                    m_folderFound(oFolder);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                oFolder = null;
            }
        }

        // method to raise folder found event
        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            // Passes the object through to eGetFolder subscribers unchanged. Unlike
            // raiseFolderEvent, it does not check the stop flag.
            try
            {
                if (m_folderFound != null)
                {
                    m_folderFound(p_obj);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise mailbox found event
        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            // Passes the object through to eGetMailbox subscribers, but only while no stop has
            // been requested.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (m_mailboxFound != null)
                {
                    m_mailboxFound(p_obj);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // forwards the scan status to the progress event
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            // Handler attached to EdbHelper.updateScanStatus during an advance scan. It forwards
            // the helper's percentage to eGetPercentage and ignores any exception a subscriber
            // throws.
            try
            {
                if (m_updatePercentage != null)
                {
                    m_updatePercentage(p_intPer);
                }
            }
            catch (Exception)
            {
            }
        }

        // method to raise journal found event
        private void raiseJournalEvent(String p_mailboxID, String p_folderId, String p_messageID, JournalItem p_JournalItem, String p_folderPath)
        {
            // Stamps the journal with a JournalID and its folder path, then raises it. Nothing is
            // changed or raised after a stop or when no journal handler is attached.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (af != null)
                {
                    p_JournalItem.Journal_ID = new JournalID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;
                    if (af != null)
                    {
                        af(p_JournalItem);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise note found event
        private void raiseNoteEvent(String p_mailboxID, String p_folderId, String p_messageID, NoteItem p_NoteItem, String p_folderPath)
        {
            // Stamps the note with a NoteID and folder path before raising it. It does nothing on
            // stop or without a note handler.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (ae != null)
                {
                    p_NoteItem.Note_ID = new NoteID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;
                    if (ae != null)
                    {
                        ae(p_NoteItem);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise task found event
        private void raiseTaskEvent(String p_mailboxID, String p_folderId, String p_messageID, TaskItem p_TaskItem, String p_folderPath)
        {
            // Stamps the task with a TaskID and folder path before raising it. It does nothing on
            // stop or without a task handler.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (ad != null)
                {
                    p_TaskItem.Task_ID = new TaskID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;
                    if (ad != null)
                    {
                        ad(p_TaskItem);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise calendar found event
        private void raiseCalendarEvent(String p_mailboxID, String p_folderId, String p_messageID, AppointmentItem p_CalItem, String p_folderPath)
        {
            // Stamps the appointment with an AppointmentID and folder path before raising it. It
            // does nothing on stop or without a calendar handler.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (ab != null)
                {
                    p_CalItem.Appointment_ID = new AppointmentID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;
                    if (ab != null)
                    {
                        ab(p_CalItem);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise contact found event
        private void raiseContactEvent(String p_mailboxID, String p_folderId, String p_messageID, ContactItem p_ContactItem, String p_folderPath)
        {
            // Stamps the contact with a ContactID and FoldePath before raising it. It does nothing
            // on stop or without a contact handler.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                
                if (ac != null)
                {
                    p_ContactItem.Contact_ID = new ContactID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_ContactItem.FoldePath = p_folderPath;
                    if (ac != null)
                    {
                        ac(p_ContactItem);
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to raise email found event
        private void raiseEmailEvent(String p_mailboxID, String p_folderId, String p_messageID, Mail p_emailItem, String p_emlFilePath, String p_folderPath)
        {
            // Stamps the mail with its MailID, eml file path and folder path, then raises
            // eGetMail. The eml path is empty when eml generation is off.
            try
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (m_mailFound != null)
                {
                    p_emailItem.m_objMailID = new MailID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;
                    m_mailFound(p_emailItem);
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to read a mail message having diferent classes based on the class types
        private uint readFolderMessages(object p_threadDataObject)
        {
            // Reads every row of a folder's item table and hands each message ID (column 0) to the
            // processor for the folder's container class, counting the items processed. Item types
            // whose scan flag is off are skipped without counting, and one failing row is logged
            // without stopping the loop.
            uint uiTotalProcessed = 0;
            ThreadParams oThreadData = (ThreadParams)p_threadDataObject;
            EdbFolder oEdbFolder = oThreadData.edbFolder;
            if (oEdbFolder != null)
            {
                // return if stop api got called.
                if (m_appVariables.isStopEventRaised)
                {
                    return uiTotalProcessed;
                }
                // GetFolderItems returns the folder's rows. A null table or null Rows gives a
                // count of 0.
                DataTable oDfTabFolderItems = oEdbFolder.GetFolderItems();
                bool bResult;
                Object[] oItemArray;
                if (oDfTabFolderItems != null && oDfTabFolderItems.Rows != null)
                {
                    // loop to run through each message
                    foreach (DataRow row in oDfTabFolderItems.Rows)
                    {
                        bResult = false;
                        try
                        {
                            // return if stop api got called.
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }

                            oItemArray = row.ItemArray;

                            // Rows without a usable message ID in column 0 are skipped.
                            if (oItemArray[0] != null && !string.IsNullOrEmpty(oItemArray[0].ToString()))
                            {
                                if (!string.IsNullOrEmpty(oEdbFolder.strContainerClass))
                                {
                                    switch (oEdbFolder.strContainerClass)
                                    {
                                        case "IPF.Note":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail == true)
                                            {
                                                bResult = processMail(oEdbFolder, oItemArray);
                                                // A failed item skips the increment; the continue
                                                // moves straight to the next row.
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        case "IPF.Appointment":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar == true)
                                            {
                                                bResult = processCalendar(oEdbFolder, oItemArray);
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        case "IPF.Contact":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact == true)
                                            {
                                                bResult = processContact(oEdbFolder, oItemArray);
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        case "IPF.StickyNote":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote == true)
                                            {
                                                bResult = processStickyNote(oEdbFolder, oItemArray);
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        case "IPF.Journal":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal == true)
                                            {
                                                bResult = processJournal(oEdbFolder, oItemArray);
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        case "IPF.Task":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask == true)
                                            {
                                                bResult = processTask(oEdbFolder, oItemArray);
                                                if (!bResult) { continue; }
                                                uiTotalProcessed++;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    //Default to mail
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail == true)
                                    {
                                        // As in getFolder, a folder with no container class is
                                        // read as mail.
                                        bResult = processMail(oEdbFolder, oItemArray);
                                        if (bResult)
                                        {
                                            uiTotalProcessed++;
                                        }
                                    }
                                }
                            }
                            oItemArray = null;
                        }
                        catch (Exception e)
                        {
                            ObjectHolder.m_objLogFile.Error(e.Message);
                            ObjectHolder.m_objLogFile.Error(e.StackTrace);
                        }
                    }
                }
            }
            return uiTotalProcessed;
        }

        //method to process the message of journal object type
        private bool processJournal(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            // Reads one journal by message ID, registers its attachments, raises it and records
            // it. The mapping row and the offset entry written here are what readJournal later
            // uses to find it again. It returns false if the read fails, a stop arrives, or an
            // exception occurs.
            bool bRetValue = false;
            EdbJounal objEdbJournal = null;
            try
            {
                objEdbJournal = new EdbJounal(m_appVariables);
                // GetJournal overwrites objEdbJournal through out, so the object created just
                // above is replaced by whatever the folder returns.
                if (p_edbFolder.GetJournal(p_itemArray[0].ToString(), out objEdbJournal))
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    // Attachments are registered only when the item carries an offset list.
                    if (objEdbJournal.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEdbJournal.m_oJournal, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbJournal.m_attachOffsetList, IPMClassType.JOURNAL);
                    }
                    raiseJournalEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbJournal.m_oJournal, p_edbFolder.FolderPath);
                    lock (lock_masterMsgMappingTable)
                    {
                        // Three values fill MessageID, FolderID and MailboxID, leaving EmlFilePath
                        // as DBNull.
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                      p_edbFolder.strMailboxId });
                    }
                    // Keyed by message ID. A second read of the same ID overwrites the offset
                    // while the mapping table gains another row.
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEdbJournal.m_edbMessageOffset;
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objEdbJournal = null;
            }
            return bRetValue;
        }

        // method to process the message of note type
        private bool processStickyNote(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            bool bRetValue = false;
            EdbNote objEdbNote = null;
            try
            {
                // Same sequence as processJournal, for a sticky note read through the folder's
                // GetNote.
                objEdbNote = new EdbNote(m_appVariables);
                if (p_edbFolder.GetNote(p_itemArray[0].ToString(), out objEdbNote))
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    if (objEdbNote.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEdbNote.m_oNoteItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbNote.m_attachOffsetList, IPMClassType.NOTE);
                    }

                    // The note is raised only after its attachments have been registered, so
                    // handlers can already fetch them through GetAttachment.
                    raiseNoteEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbNote.m_oNoteItem, p_edbFolder.FolderPath);
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                      p_edbFolder.strMailboxId });
                    }
                    // This is the entry readNote passes to getMessageFromOffset.
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEdbNote.m_edbMessageOffset;
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objEdbNote = null;
            }
            return bRetValue;
        }

        // method to process the message of type task
        private bool processTask(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            bool bRetValue = false;
            EdbTask objEdbTask = null;
            try
            {
                // Same sequence for a task read through GetTask. The recorded row lets GetTask and
                // getFolder find it by ID later.
                objEdbTask = new EdbTask(m_appVariables);
                if (p_edbFolder.GetTask(p_itemArray[0].ToString(), out objEdbTask))
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    if (objEdbTask.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEdbTask.m_oTaskItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbTask.m_attachOffsetList, IPMClassType.TASK);
                    }
                    raiseTaskEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbTask.m_oTaskItem, p_edbFolder.FolderPath);
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                      p_edbFolder.strMailboxId });
                    }
                    // The offset stored here is what lets readTask reread this task later.
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEdbTask.m_edbMessageOffset;
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objEdbTask = null;
            }
            return bRetValue;
        }

        // method to process the messages of types calender
        private bool processCalendar(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            bool bRetValue = false;
            EdbCalendar objEdbCalendar = null;
            try
            {
                // Same sequence for an appointment, with one addition: when eml generation is on,
                // an ics file is written before the item is raised.
                objEdbCalendar = new EdbCalendar(m_appVariables);
                if (p_edbFolder.GetCalendar(p_itemArray[0].ToString(), out objEdbCalendar))
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    // to generate and save ICS file for export
                    if (m_appVariables.m_generateEmlFile)
                    {
                        SysReader2CommanMethods objReader2CommanFunctions = new SysReader2CommanMethods();
                        // CreateIcsFile takes the appointment by ref, so the raised and recorded
                        // item is whatever it leaves in m_oCalendar.
                        objReader2CommanFunctions.CreateIcsFile(ref objEdbCalendar.m_oCalendar, m_strDestFolderPath);
                        objReader2CommanFunctions = null;
                    }


                    if (objEdbCalendar.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEdbCalendar.m_oCalendar, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbCalendar.m_attachOffsetList, IPMClassType.CALENDAR);
                    }
                    raiseCalendarEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbCalendar.m_oCalendar, p_edbFolder.FolderPath);
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                      p_edbFolder.strMailboxId });
                    }
                    // This entry lets readCalendar reread the appointment later by message ID.
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEdbCalendar.m_edbMessageOffset;
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objEdbCalendar = null;
            }
            return bRetValue;
        }

        // method of process message of type contact
        private bool processContact(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            bool bRetValue = false;
            EdbContact objEdbContact = null;
            try
            {
                // Same sequence for a contact read through GetContact; contacts get no extra file
                // output.
                objEdbContact = new EdbContact(m_appVariables);
                if (p_edbFolder.GetContact(p_itemArray[0].ToString(), out objEdbContact))
                {
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    if (objEdbContact.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEdbContact.m_oContact, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbContact.m_attachOffsetList, IPMClassType.CONTACT);
                    }

                    raiseContactEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEdbContact.m_oContact, p_edbFolder.FolderPath);
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                      p_edbFolder.strMailboxId });
                    }
                    // Stored under the same message ID as the mapping row above, for readContact.
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEdbContact.m_edbMessageOffset;
                    bRetValue = true;
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            finally
            {
                objEdbContact = null;
            }
            return bRetValue;
        }

        // method to process the message of type mail
        private bool processMail(EdbFolder p_edbFolder, Object[] p_itemArray)
        {
            // Reads one mail by message ID. It resolves embedded attachments, registers and raises
            // the attachments, writes the eml file when generation is on, raises the mail and
            // records it in the mapping table with its eml path. Stop requests return false, and
            // any exception is swallowed and returns false.
            String strEmlFilePath = String.Empty;
            EmailItemWorker oEmailItemWorker = new EmailItemWorker(m_appVariables);
            MailManipulator oMailManipulator = new MailManipulator();
            bool bRetVal = false;
            try
            {
                //if the message was read successfully
                if (p_edbFolder.GetMessageAsObject(p_itemArray[0].ToString(), true, out oEmailItemWorker))
                {
                    //	this is required only for Export for other types it is calculated if required
                    if (m_appVariables.m_generateEmlFile)
                    {
                        // Without eml generation the path stays empty, and the empty string is
                        // what goes into the event and the EmlFilePath column.
                        strEmlFilePath = m_strDestFolderPath + @"\" + m_ReaderGuid + "_" + p_itemArray[0].ToString() + @".eml";
                    }
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    // Must come before raiseAttachmentEvent, which casts embedded payloads to Mail
                    // and reads the offsets this call records.
                    checkEmbededAttachment(oEmailItemWorker.m_objMail);


                    if (oEmailItemWorker.m_attachOffsetList != null)
                    {
                        raiseAttachmentEvent(oEmailItemWorker.m_objMail, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), oEmailItemWorker.m_attachOffsetList);
                    }
                    if (m_appVariables.m_generateEmlFile)
                    {
                        // convertEmailItemToEml takes the Mail by ref, so the raised item is
                        // whatever the conversion leaves there.
                        oMailManipulator.convertEmailItemToEml(ref oEmailItemWorker.m_objMail, strEmlFilePath, m_strDestFolderPath);
                    }
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    raiseEmailEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), oEmailItemWorker.m_objMail, strEmlFilePath, p_edbFolder.FolderPath);

                    //add the message details to the master mapping table
                    lock (lock_masterMsgMappingTable)
                    {
                        // Unlike the other item types, mail rows fill all four columns, including
                        // EmlFilePath.
                        m_masterMessageMappingTable.Rows.Add(new Object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID,
                    p_edbFolder.strMailboxId, strEmlFilePath });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = oEmailItemWorker.m_edbMessageOffset;
                }
                // The result is set after the if, so it does not depend on whether
                // GetMessageAsObject reported success.
                bRetVal = true;
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            finally
            {
                strEmlFilePath = null;
                oEmailItemWorker = null;
                oMailManipulator = null;
            }
            return bRetVal;
        }

        // method to raise attachement found event
        private void raiseAttachmentEventObj(GenericMessageItem p_GenericItem, string p_mailBoxId, string p_folderId, string p_mailId, ArrayList p_attachOffsetList, IPMClassType p_objType)
        {
            // Raises eGetAttachment for each attachment of a non-mail item, replacing each
            // attachment's ID with one that names its reader, mailbox, folder, owning item and
            // item type. It then adds the item's attachment offsets to
            // m_masterAttachmentOffsetHash. Entries already present are never overwritten, so the
            // first offset recorded for an ID wins.
            try
            {
                // Attachments are raised only while a handler is attached. The offset list below
                // is registered either way.
                if (p_GenericItem.Attachments != null && m_attachmentFound != null)
                {
                    foreach (Attachment objAttachment in p_GenericItem.Attachments)
                    {
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (objAttachment.IsEmbeded)
                        {
                            Mail objEmbeddedMessage = (Mail)objAttachment.EmbeddedMessage;
                            // An embedded attachment's offset comes from
                            // m_embededAttachmentOffset, which checkEmbededAttachment filled for
                            // this item. The lookup uses the attachment's original ID, before it
                            // is replaced below.
                            if (!m_masterAttachmentOffsetHash.ContainsKey(objAttachment.Attachment_ID.m_strAttachmentID))
                            {
                                m_masterAttachmentOffsetHash[objAttachment.Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[objAttachment.Attachment_ID.m_strAttachmentID];
                            }
                        }

                        // Attachment_ID is updated as per new design.
                        string myOldStringId = objAttachment.Attachment_ID.m_strAttachmentID;
                        // The original ID string is passed into the new AttachmentID along with
                        // the owner's IDs and the item type.
                        objAttachment.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, myOldStringId, p_objType);

                        // Embedded messages are given the ".eml" extension. Other attachments get
                        // FileSize from the length of their byte array, when one is present.
                        if (objAttachment.IsEmbeded)
                        {
                            objAttachment.Extension = ".eml";
                        }
                        else
                        {
                            if (objAttachment.AsArray != null)
                            {
                                objAttachment.FileSize = objAttachment.AsArray.Length;
                            }
                        }
                        if (m_attachmentFound != null)
                        {
                            m_attachmentFound(objAttachment);
                        }
                    }
                }
                if (p_attachOffsetList != null)
                {
                    foreach (AttachmentOffset objAttachmentOffset in p_attachOffsetList)
                    {
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        // Each AttachmentOffset is stored under its own attachment ID; that is the
                        // entry GetAttachment reads to reread the attachment.
                        if (!m_masterAttachmentOffsetHash.ContainsKey(objAttachmentOffset.m_attachmentId))
                        {
                            m_masterAttachmentOffsetHash[objAttachmentOffset.m_attachmentId] = objAttachmentOffset;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // validates attachment size for the GetPart call
        private int processEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem, int p_attachmentSize)
        {
            // Walks an item's attachments depth-first, adding up their sizes. Each embedded
            // EmailItemWorker is replaced by its Mail and its message offset is recorded under the
            // attachment ID. For example, a 2048-byte file plus an embedded mail of Size 5000
            // holding a 1000-byte file totals 2048 + 5000 + 1000 = 8048.
            Attachment attch;
            try
            {
                if (p_oGenericItem.Attachments != null)
                {
                    for (int iterator = 0; iterator < p_oGenericItem.Attachments.Count; iterator++)
                    {
                        attch = (Attachment)p_oGenericItem.Attachments[iterator];
                        if (attch != null)
                        {
                            if (attch.IsEmbeded)
                            {
                                // Embedded payloads must still be EmailItemWorker objects at this
                                // point. After the swap below they are Mail, so a second pass over
                                // the same item fails this cast and ends in the catch, returning
                                // the running total.
                                m_embededAttachmentOffset[attch.Attachment_ID.m_strAttachmentID] = ((EmailItemWorker)attch.EmbeddedMessage).m_edbMessageOffset;
                                attch.EmbeddedMessage = ((EmailItemWorker)attch.EmbeddedMessage).m_objMail;
                                TORTEZA.SysMessagingItems.Mail objMail = (TORTEZA.SysMessagingItems.Mail)attch.EmbeddedMessage;
                                p_attachmentSize += objMail.Size;
                                // The running total is passed into the recursion and comes back
                                // increased by the nested attachments.
                                p_attachmentSize = processEmbededAttachment(objMail, p_attachmentSize);
                            }
                            else
                            {
                                if (attch.AsArray != null)
                                {
                                    // Attachments without a byte array add nothing to the total.
                                    p_attachmentSize += attch.AsArray.Length;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return p_attachmentSize;
        }

        // checks the embedded attachments of the item
        private int checkEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericMsgItem)
        {
            // Resets m_embededAttachmentOffset, then resolves the item's embedded attachments,
            // returning their total size. Because of the reset, the table holds only the current
            // item's embedded offsets, so the raise-attachment call for an item must follow this
            // call for that same item.
            int iEmbeddedAttachmentSize = 0;
            try
            {
                m_embededAttachmentOffset = new Hashtable();
                iEmbeddedAttachmentSize = processEmbededAttachment(p_oGenericMsgItem, 0);
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return iEmbeddedAttachmentSize;
        }

        //method to raise the details of the attachments from the message
        private void raiseAttachmentEvent(Mail p_emailItem, string p_mailBoxId, string p_folderId, string p_mailId, ArrayList p_attachOffsetList)
        {
            // Mail counterpart of raiseAttachmentEventObj. It raises each attachment with a new
            // AttachmentID built from the reader, mailbox, folder, mail and original ID, without
            // an item type, and then registers the mail's attachment offsets.
            try
            {
                if (p_emailItem.Attachments != null && m_attachmentFound != null)
                {
                    foreach (Attachment objAttachment in p_emailItem.Attachments)
                    {

                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (objAttachment.IsEmbeded)
                        {
                            // The cast to Mail assumes checkEmbededAttachment has already swapped
                            // this payload.
                            Mail objEmbeddedMessage = (Mail)objAttachment.EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(objAttachment.Attachment_ID.m_strAttachmentID))
                            {
                                m_masterAttachmentOffsetHash[objAttachment.Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[objAttachment.Attachment_ID.m_strAttachmentID];
                            }
                        }
                        // Attachment Id is changed as per fixed design.
                        string myOldStringId = objAttachment.Attachment_ID.m_strAttachmentID;
                        // The composite ID replaces the original, which is kept inside it as the
                        // last argument.
                        objAttachment.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, myOldStringId);

                        if (objAttachment.IsEmbeded)
                        {
                            objAttachment.Extension = ".eml";
                        }
                        else
                        {
                            if (objAttachment.AsArray != null)
                            {
                                objAttachment.FileSize = objAttachment.AsArray.Length;
                            }
                        }
                        // The handler was checked once before the loop, so it is invoked here
                        // without a further check.
                        m_attachmentFound(objAttachment);
                    }
                }
                // Offsets are registered whether or not a handler is attached. IDs already present
                // keep their first entry.
                if (p_attachOffsetList != null)
                {
                    foreach (AttachmentOffset objAttachmentOffset in p_attachOffsetList)
                    {
                        // return if stop api got called.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (!m_masterAttachmentOffsetHash.ContainsKey(objAttachmentOffset.m_attachmentId))
                        {
                            m_masterAttachmentOffsetHash[objAttachmentOffset.m_attachmentId] = objAttachmentOffset;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // method to stop the open process
        public bool StopProcess()
        {
            // Sets the shared stop flag. Running loops notice it at their next check and return
            // what they have so far, and the flag stays set until Reset or DeSerialize clears it.
            raiseStopEvent(true);
            return true;
        }

        // method to reset the flag set when StopProcess was called
        public void Reset()
        {
            // Clears the stop flag so the next Scan or Get call runs normally.
            raiseStopEvent(false);
        }

        // method to raise stop event
        internal void raiseStopEvent(bool p_raiseEvent)
        {
            try
            {
                // The flag lives in m_appVariables, so every helper that shares that object sees
                // the change.
                m_appVariables.isStopEventRaised = p_raiseEvent;
            }
            catch (Exception e)
            {
                ObjectHolder.m_objLogFile.Error(e.Message);
                ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
        }

        // required events for the editor(reader2) and file format detector to give the details of types of messages to the editor
        public event CalendarFound eventCalendarFound
        {
            // The five item events below are raised both by the direct read path, through the
            // raise*Event methods, and by the Get*List methods.
            add { ab += value; }
            remove { ab -= value; }
        }

        public event ContactFound eventContactFound
        {
            add { ac += value; }
            remove { ac -= value; }
        }

        public event TaskFound eventTaskFound
        {
            add { ad += value; }
            remove { ad -= value; }
        }

        public event NoteFound eventNoteFound
        {
            add { ae += value; }
            remove { ae -= value; }
        }

        public event JournalFound eventJournalFound
        {
            add { af += value; }
            remove { af -= value; }
        }

        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            // readJournal already catches its own errors; this outer catch also swallows anything
            // left, returning null.
            JournalItem objJournalItem = null;
            try
            {
                objJournalItem = readJournal(p_objJournalID, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objJournalItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            // Returns the note or null. The parameters are passed through, though readNote does
            // not use them.
            NoteItem objNoteItem = null;
            try
            {
                objNoteItem = readNote(p_objNoteID, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objNoteItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            // Returns the task or null. A filter in the parameters can reject the task, which also
            // gives null.
            TaskItem objTaskItem = null;
            try
            {
                objTaskItem = readTask(p_objTaskID, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objTaskItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            // Returns the contact or null; contacts are not filtered.
            ContactItem objContactItem = null;
            try
            {
                objContactItem = readContact(p_objContactID, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objContactItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            // Returns the appointment or null. In EXPORT mode readCalendar also writes its ics
            // file.
            AppointmentItem objCalendarItem = null;
            try
            {
                objCalendarItem = readCalendar(p_objCalendarID, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objCalendarItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            // Returns the mail or null. With parameters, the filter applies, and the eml file is
            // written only in EXPORT mode.
            Mail objMailItem = null;
            try
            {
                objMailItem = readMail(p_objMailId, p_objGetParams);
            }
            catch (Exception)
            {
            }
            return objMailItem;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            // Reads each contact and raises eventContactFound, counting only those raised. A null
            // array throws inside the try and is swallowed, giving 0. Unlike the mail list, no
            // stop check is made between items, though readContact itself returns null once
            // stopped.
            uint oTotalRecoverable = 0;
            ContactItem objContactItem = null;
            try
            {
                foreach (ContactID objContactID in p_objContactIDs)
                {
                    objContactItem = readContact(objContactID, p_objGetParams);
                    if (objContactItem != null)
                    {
                        if (ac != null)
                        {
                            ac(objContactItem);
                            oTotalRecoverable++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return oTotalRecoverable;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            // Reads each appointment and raises eventCalendarFound for those found, so
            // filtered-out or missing appointments are not counted. Exceptions end the loop
            // silently and return the count so far.
            uint oTotalRecoverable = 0;
            AppointmentItem objCalendarItem = null;
            try
            {
                foreach (AppointmentID objCalendarID in p_objCalendarIDs)
                {
                    objCalendarItem = readCalendar(objCalendarID, p_objGetParams);
                    if (objCalendarItem != null)
                    {
                        if (ab != null)
                        {
                            ab(objCalendarItem);
                            oTotalRecoverable++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return oTotalRecoverable;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            // Reads each note and raises eventNoteFound. Nothing is counted while no note handler
            // is attached.
            uint oTotalRecoverable = 0;
            NoteItem objNoteItem = null;
            try
            {
                foreach (NoteID objNoteID in p_objNotesIDs)
                {
                    objNoteItem = readNote(objNoteID, p_objGetParams);
                    if (objNoteItem != null)
                    {
                        if (ae != null)
                        {
                            ae(objNoteItem);
                            oTotalRecoverable++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return oTotalRecoverable;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            // Reads each task, applying any filter, and raises eventTaskFound for each one kept,
            // returning how many were raised.
            uint oTotalRecoverable = 0;
            TaskItem objTaskItem = null;
            try
            {
                foreach (TaskID objTaskID in p_objTaskIDs)
                {
                    objTaskItem = readTask(objTaskID, p_objGetParams);
                    if (objTaskItem != null)
                    {
                        if (ad != null)
                        {
                            ad(objTaskItem);
                            oTotalRecoverable++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return oTotalRecoverable;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            // Reads each journal and raises eventJournalFound. Exceptions end the loop silently
            // and return the count so far.
            uint oTotalRecoverable = 0;
            JournalItem objJournalItem = null;
            try
            {
                foreach (JournalID objJournalID in p_objJournalIDs)
                {
                    objJournalItem = readJournal(objJournalID, p_objGetParams);
                    if (objJournalItem != null)
                    {
                        if (af != null)
                        {
                            af(objJournalItem);
                            oTotalRecoverable++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return oTotalRecoverable;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // Like GetMailList(MailID[]) but with parameters, so the filter and mode apply. The
            // stop flag is checked after each read, so a mail fetched just before a stop is not
            // raised.
            uint uiTotalRecoverablesMails = 0;
            Mail oMail = null;
            try
            {
                foreach (MailID objMailId in p_objMailId)
                {
                    oMail = GetMail(p_objGetParams, objMailId);
                    // return if stop api got called.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (oMail != null)
                    {
                        if (m_mailFound != null)
                        {
                            m_mailFound(oMail);
                            uiTotalRecoverablesMails++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return uiTotalRecoverablesMails;
        }

        // methods will be used by the editor(reader2) and recovery wizard to get the data from the edb file
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // Passes the parameters through, so filters and EXPORT-mode file output apply to every
            // item of the folder.
            uint uiTotalProcessed = 0;
            uiTotalProcessed = processFolderItems(p_objFolderIds, p_objGetParams);
            return uiTotalProcessed;
        }
    }
}
