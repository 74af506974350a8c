/*
 * Recovers mailboxes, folders, mail, appointments, contacts, notes, journals, tasks and
 * attachments from an EDB database and passes each one to subscribers through events. Scan reads
 * the store's system, mailbox or public-folder, and folder tables, then walks each folder tree
 * depth-first, raising folder events with built paths; in advance mode it also reads each folder's
 * items as it reaches them. Each item read is recorded in a master mapping table and in offset
 * hashtables, so later calls by id can reread a single item or attachment from the file. Serialize
 * and DeSerialize save and restore those records with the shared ApplicationVariables. A stop flag
 * in that shared state is checked between steps, so StopProcess can end long walks early.
 */
using log4net.Config;
using Oyster.Math;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysReader2Helper;
using TORTEZA.MessagingHelper;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    using EdbEngine;

    /// <summary>
    /// Marked serializable, but the state this class saves is written field by field in Serialize
    /// rather than by serializing the instance as a whole.
    /// </summary>
    [Serializable]
    public class Edb2003 : IEDBEngine, IReader2, IReader
    {
        #region Variables

        /// <summary>
        /// Shared state for the whole reader: paths, page geometry, table maps, mailboxes, public
        /// folders, scan options and the stop flag. The same instance is handed to EdbHelper, the
        /// table readers and the item readers, and DeSerialize replaces it with the stored one.
        /// </summary>
        ApplicationVariables m_appVariables;
        /// <summary>
        /// Number of folders the advance walk expects to visit, filled by getTotalFolderCount and
        /// used as the divisor for progress in readFoldersForAdvanceScan. Nothing here resets it,
        /// so repeated counts add up.
        /// </summary>
        internal int m_totalFoldersInEDB = 0;
        /// <summary>
        /// Folders already read in advance mode; the dividend of the same progress figure, raised
        /// by one after each folder.
        /// </summary>
        internal int m_currentFolderCountInEDB = 0;
        private bool g_bVerifyUnicode = true;

        #endregion

        #region Declarations

        #region Events

        /// <summary>
        /// Raised once per mailbox by GetAllMailBoxes, and during folder walks from
        /// readMailboxFolders and readPrivateStoreMailbox unless the walk is a deserialize call.
        /// </summary>
        public event MailboxFound eGetMailbox;
        /// <summary>
        /// Raised once per folder, in the pre-order of the walk, from raiseFolderEvent with the
        /// folder's path and type already set.
        /// </summary>
        public event FolderFound eGetFolder;
        /// <summary>
        /// Raised per mail, both while folders are read (raiseEmailEvent) and when lists of ids are
        /// reread (the GetMailList overloads).
        /// </summary>
        public event MailFound eGetMail;
        /// <summary>
        /// Raised per attachment with its rebuilt AttachmentID. It also gates the attachment loops
        /// in the raise methods, which are skipped entirely when nothing subscribes.
        /// </summary>
        public event AttachmentFound eGetAttachment;
        /// <summary>
        /// Progress from 0 to 100: fixed steps of 40, 60 and 100 in a normal scan, 50 plus a share
        /// of folders read in advance mode, and values forwarded from EdbHelper during the advance
        /// scan.
        /// </summary>
        public event UpdatePercentage eGetPercentage;
        /// <summary>
        /// Raised after each folder's items are processed, carrying the folder id and the number of
        /// items raised for it.
        /// </summary>
        public event FolderItemsCompletion eFolderItemsCompletion;

        #endregion

        #region Variable & Object Declaration

        /// <summary>
        /// Maps an item id string to the EdbMessageOffset recorded when that item was first read;
        /// the read methods look it up to reread the record from the file by id.
        /// </summary>
        internal Hashtable m_masterMessageOffsetHash = new Hashtable();
        /// <summary>
        /// One row per item read, with columns MessageID, FolderID, MailboxID and EmlFilePath in
        /// that order. Readers index rows by position, so the columns created in
        /// initMasterDataTables must match the arrays added by the process methods. All access goes
        /// through lock_masterMsgMappingTable.
        /// </summary>
        internal DataTable m_masterMessageMappingTable = new DataTable();
        /// <summary>
        /// Maps an attachment id to either an AttachmentOffset or, for embedded messages, an
        /// EdbMessageOffset; GetAttachment chooses its reread path from which type it finds. The
        /// first value stored for an id is kept.
        /// </summary>
        internal Hashtable m_masterAttachmentOffsetHash = new Hashtable();
        /// <summary>
        /// Scratch map from embedded attachment id to that message's offset. checkEmbededAttachment
        /// rebuilds it for each item and the raise methods read it right afterwards.
        /// </summary>
        internal Hashtable m_embededAttachmentOffset;

        #endregion
        /// <summary>
        /// Path of the EDB file; Scan copies it into the shared state before any table is read.
        /// </summary>
        public string m_strEdbPath = "";

        public bool VerifyUnicode { get { return g_bVerifyUnicode; } set { g_bVerifyUnicode = value; } }

        #region Variables
        internal System.Guid m_GUID;
        internal String m_strFolderPath;
        internal String m_strSrcFile;

        /// <summary>
        /// Guards each Select on and each Rows.Add to the master mapping table; a DataTable
        /// supports concurrent reads but not concurrent writes.
        /// </summary>
        internal object lock_masterMsgMappingTable = new object();
        /// <summary>
        /// Helper built over m_appVariables; it runs the advance scan and reports progress through
        /// its updateScanStatus event.
        /// </summary>
        internal EdbHelper m_objHelper;

        //implemented the logging component
        internal static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("EDB Engine");

        private System.IO.FileStream m_fileStream;
        #endregion


        #region Properties
        /// <summary>
        /// Reader identity. It prefixes every mailbox, folder, item and attachment id built here
        /// and every EML file name, and it is the first object written to the saved state.
        /// </summary>
        public System.Guid m_ReaderGuid
        {
            set { this.m_GUID = value; }
            get { return this.m_GUID; }
        }

        /// <summary>
        /// Output folder for EML and ICS files. Scan returns false without reading anything while
        /// it is null or empty.
        /// </summary>
        public string m_strDestFolderPath
        {
            set { this.m_strFolderPath = value; }
            get { return this.m_strFolderPath; }
        }

        /// <summary>
        /// Source path; the deserializing constructor sets it from the restored state or from a
        /// non-empty override.
        /// </summary>
        public string m_strSrcFilePath
        {
            set { this.m_strSrcFile = value; }
            get { return this.m_strSrcFile; }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Key-only constructor: builds empty shared state and the helper but sets no paths, page
        /// size or reader id, so Scan returns false until a destination path is set.
        /// </summary>
        public Edb2003(string p_strkey)
        {
            m_appVariables = new ApplicationVariables();
            // A null or empty key throws ArgumentNullException. Any other key must equal the
            // expected string exactly, by ordinal and case-sensitive comparison, or a plain
            // Exception is thrown before the logger or helper is set up.
            if (p_strkey == null || p_strkey.Length == 0)
            {
                throw new ArgumentNullException(p_strkey);
            }
            else
            {
                string t_strKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
                if (!t_strKey.Equals(p_strkey))
                {
                    throw new Exception();
                }
                else
                {
                    //load the log4net configuration file and initialize it to get logs
                    log4net.Config.XmlConfigurator.Configure();
                    m_objHelper = new EdbHelper(this.m_appVariables);
                }
            }
        }

        /// <summary>
        /// Main constructor: generates a reader GUID, copies the EDB and destination paths into
        /// both this instance and the shared state, derives the STM path and computes the page
        /// geometry from the given page size.
        /// </summary>
        public Edb2003(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
        {
            // The shared state is created before the key check, as in the other constructors, but
            // nothing else is set up if the key is rejected.
            this.m_appVariables = new ApplicationVariables();
            if (p_strkey == null || p_strkey.Length == 0)
            {
                throw new ArgumentNullException(p_strkey);
            }
            else
            {
                string t_strKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
                if (!t_strKey.Equals(p_strkey))
                {
                    throw new Exception();
                }
                else
                {
                    // A fresh GUID per instance keeps ids from two readers over the same file
                    // apart; it is also copied into the shared state for the components that use
                    // it.
                    this.m_ReaderGuid = Guid.NewGuid();
                    this.m_appVariables.m_ReaderGuid = this.m_ReaderGuid;
                    this.m_appVariables.m_strDestFolderPath = p_strDestFolderPath;
                    this.m_strDestFolderPath = p_strDestFolderPath;
                    this.m_strEdbPath = p_strEdbPath;
                    this.m_strSrcFilePath = p_strEdbPath;
                    this.m_appVariables.m_strEdbPath = p_strEdbPath;

                    String t_strDirectoryPath = System.IO.Path.GetDirectoryName(p_strEdbPath);
                    string l_strEdbFilename = System.IO.Path.GetFileName(p_strEdbPath);

                    // The companion STM file is taken to sit beside the EDB with the same base
                    // name: C:\data\priv1.edb gives C:\data\priv1.stm. Only the exact spellings
                    // .edb and .EDB are matched, so priv1.Edb is left unchanged and the STM path
                    // then equals the EDB path. Replace swaps every occurrence of the text,
                    // including one inside the base name.
                    if (l_strEdbFilename.Contains(".edb"))
                        l_strEdbFilename = l_strEdbFilename.Replace(".edb", ".stm");
                    else if (l_strEdbFilename.Contains(".EDB"))
                        l_strEdbFilename = l_strEdbFilename.Replace(".EDB", ".STM");

                    // The directory and the new file name are joined with a backslash, so this
                    // assumes Windows-style paths.
                    this.m_appVariables.strStmPath = t_strDirectoryPath + "\\" + l_strEdbFilename;
                    this.m_appVariables.m_intPageSize = p_edbPageSize;
                    // The helper gets the shared state before the header and body sizes are set
                    // just below, and reads them from that same object later.
                    this.m_objHelper = new EdbHelper(this.m_appVariables);

                    //According to documentation, EDB page header has 40 bytes at start of page
                    this.m_appVariables.m_intHeaderSize = 40;
                    // Body size is page size minus the 40-byte header: a 4096-byte page gives 4056
                    // bytes of body, and an 8192-byte page gives 8152.
                    this.m_appVariables.m_intPgBodySize = this.m_appVariables.m_intPageSize - this.m_appVariables.m_intHeaderSize;
                    //load the log4net configuration file and initialize it to get logs

                    log4net.Config.XmlConfigurator.Configure();
                }
            }
        }
        /// <summary>
        /// Resuming constructor: sets the page geometry, restores the saved state from the file
        /// named in the params, then lets a non-empty destination or source path in the params
        /// override the restored one.
        /// </summary>
        public Edb2003(DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
        {
            this.m_appVariables = new ApplicationVariables();
            if (p_strkey == null || p_strkey.Length == 0)
            {
                throw new ArgumentNullException(p_strkey);
            }
            else
            {
                string t_strKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
                if (!t_strKey.Equals(p_strkey))
                {
                    throw new Exception();
                }
                else
                {
                    // Page size, header and body size are set on the freshly built shared state,
                    // which DeSerialize below then replaces with the stored instance.
                    this.m_appVariables.m_intPageSize = p_edbPageSize;

                    this.m_objHelper = new EdbHelper(this.m_appVariables);

                    //According to documentation, EDB page header has 40 bytes at start of page
                    this.m_appVariables.m_intHeaderSize = 40;
                    this.m_appVariables.m_intPgBodySize = this.m_appVariables.m_intPageSize - this.m_appVariables.m_intHeaderSize;

                    //load the log4net configuration file and initialize it to get logs 
                    log4net.Config.XmlConfigurator.Configure();

                    // From this call on, m_appVariables is the instance read from the file, so
                    // paths, page settings and scan options come from the saved run.
                    DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath);
                    // An empty override keeps the restored destination; either way the property is
                    // then synced from the shared state.
                    if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
                        this.m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
                    this.m_strDestFolderPath = this.m_appVariables.m_strDestFolderPath;
                    // The source path follows the same rule: a non-empty override wins, otherwise
                    // the restored EDB path is kept, and the property is synced afterwards.
                    if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
                        this.m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
                    this.m_strSrcFilePath = this.m_appVariables.m_strEdbPath;


                }
            }
        }

        #endregion

        #region serialization and deserialization

        /// <summary>
        /// Writes the resumable state in a fixed order: reader GUID, mapping table, message offset
        /// hash, attachment offset hash, then the shared ApplicationVariables. DeSerialize reads in
        /// exactly this order, so the two methods must change together. Returns false for an empty
        /// path or on any error, which is logged.
        /// </summary>
        public Boolean Serialize(String f_filePath)
        {

            Stream objStream = null;

            try
            {
                BinaryFormatter objFormatter = new BinaryFormatter();

                if (string.IsNullOrEmpty(f_filePath))
                {
                    return false;
                }
                else
                {
                    // FileMode.Create truncates an existing file, so each save replaces the
                    // previous one.
                    objStream = File.Open(f_filePath, FileMode.Create);

                    objFormatter.Serialize(objStream, m_ReaderGuid);
                    objFormatter.Serialize(objStream, this.m_masterMessageMappingTable);
                    objFormatter.Serialize(objStream, this.m_masterMessageOffsetHash);
                    objFormatter.Serialize(objStream, this.m_masterAttachmentOffsetHash);

                    //serialize object of the structure
                    this.m_appVariables.m_oleDbObjects = null;
                    objFormatter.Serialize(objStream, this.m_appVariables);
                    return true;

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return false;
            }
            finally
            {

                // The stream is closed in every outcome; for the early false return on an empty
                // path it was never opened.
                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }


        /// <summary>
        /// Restores the state written by Serialize, reading the same five objects in the same
        /// order. The formatter's Binder is set from EdbReaderFactory.StateTypes, so every type
        /// name in the file is resolved through that binder. Returns false for an empty or missing
        /// path, or on any error, which is logged.
        /// </summary>
        public Boolean DeSerialize(String f_filePath)
        {

            Stream objStream = null;

            try
            {
                BinaryFormatter objFormatter = new BinaryFormatter();
                objFormatter.Binder = new AllowedTypesBinder(EdbReaderFactory.StateTypes);

                if (String.IsNullOrEmpty(f_filePath))
                {
                    return false;
                }
                else
                {
                    // A missing file returns false before any field is cleared, so the current
                    // state is kept.
                    if (!File.Exists(f_filePath))
                    {
                        return false;
                    }
                    else
                    {
                        // The four fields are cleared before reading, so if reading stops part-way
                        // the fields not yet reached stay null and false is returned.
                        this.m_appVariables = null;
                        this.m_masterMessageMappingTable = null;
                        this.m_masterMessageOffsetHash = null;
                        this.m_masterAttachmentOffsetHash = null;

                        objStream = File.Open(f_filePath, FileMode.Open);
                        // The reader GUID is restored first, so ids built after a resume match the
                        // ids built in the saved run.
                        m_ReaderGuid = (Guid)objFormatter.Deserialize(objStream);

                        this.m_masterMessageMappingTable = (DataTable)objFormatter.Deserialize(objStream);
                        this.m_masterMessageOffsetHash = (Hashtable)objFormatter.Deserialize(objStream);
                        this.m_masterAttachmentOffsetHash = (Hashtable)objFormatter.Deserialize(objStream);

                        //deserialize object of the structure
                        this.m_appVariables = (ApplicationVariables)objFormatter.Deserialize(objStream);

                        // The restored shared state can carry a raised stop flag from the run that
                        // was saved; clearing it lets the reread methods proceed.
                        raiseStopEvent(false);

                        // In advance mode with recorded leaf pages, the database connection behind
                        // the leaf-node collection is reopened, but only when its file at DBPath
                        // still exists.
                        if (this.m_appVariables.m_bIsAdvanceScan && this.m_appVariables.m_hshLeafPages.Count > 0 && File.Exists(this.m_appVariables.DBPath))
                        {
                            LeafNodeDictionaryCollection<Oyster.Math.IntX, int>.createDBConnetion(this.m_appVariables);
                        }
                        return true;

                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return false;
            }
            finally
            {

                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }
        #endregion

        #region other methods

        /// <summary>
        /// get the mail box details from the mailbox table of the edb file.
        /// </summary>
        /// <returns></returns>
        public uint GetAllMailBoxes()
        {
            // Reports mailboxes from the shared state without reading the file. In a public-folder
            // scan only the entry at key 0 is reported, as one mailbox flagged as a public store;
            // otherwise there is one mailbox per hshMailbox entry. The count rises only when a
            // handler is attached, so with no subscriber it is 0. On error the count so far is
            // returned.
            uint uiMailBoxCnt = 0;

            try
            {
                if (this.m_appVariables.isPublicFolderScan)
                {
                    EDBPublicFolder edbPublic = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                    if (edbPublic != null && eGetMailbox != null)
                    {
                        Mailbox mailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), edbPublic.strPublicFolderId), edbPublic.Name);
                        mailbox.m_isPublicStore = true;
                        eGetMailbox(mailbox);
                        uiMailBoxCnt = uiMailBoxCnt + 1;
                    }
                    return uiMailBoxCnt;
                }
                foreach (String strMailboxId in this.m_appVariables.hshMailbox.Keys)
                {
                    EdbMailbox mailboxEDB = (EdbMailbox)m_appVariables.hshMailbox[strMailboxId];
                    if (eGetMailbox != null)
                    {
                        Mailbox mailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), mailboxEDB.strMailBoxId), mailboxEDB.strMailBoxName);
                        eGetMailbox(mailbox);
                        uiMailBoxCnt += 1;
                    }
                }
                return uiMailBoxCnt;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return uiMailBoxCnt;
            }
        }


        /// <summary>
        /// Gets all the folder.
        /// </summary>
        /// <param name="p_objMailBoxId">The p_obj mail box id.</param>
        /// <returns></returns>
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            // Always returns 0; folders reach callers only through eGetFolder. The walk runs as a
            // deserialize call, so the restored mapping table is not reset and no mailbox event is
            // raised, and for a private store only the mailbox named in the id is walked.
            uint uiRetVal = 0;

            try
            {
                
                readMailboxFolders(m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        /// <summary>
        /// Gets the attachment.
        /// </summary>
        /// <param name="p_attachmentID">The p_attachment ID.</param>
        /// <returns></returns>
        public TORTEZA.SysMessagingItems.Attachment GetAttachment(AttachmentID p_attachmentID)
        {
            // Rebuilds one attachment from the file using the offset stored when its item was
            // read. The upper-cased runtime type name of the stored value selects the path: an
            // AttachmentOffset is reread by its own attachment id and table, an EdbMessageOffset
            // by the requested id as an embedded message.
            TORTEZA.SysMessagingItems.Attachment attachment = null;
            try
            {
                if (p_attachmentID != null)
                {
                    // An id missing from the master hash leaves the attachment null, and null is
                    // returned.
                    var tempAttachObj = m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                    if (tempAttachObj != null)
                    {
                        string strType = tempAttachObj.GetType().Name.ToUpper();
                        switch (strType)
                        {
                            case "ATTACHMENTOFFSET":
                                AttachmentOffset attachOffset = (AttachmentOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                if (attachOffset != null)
                                {
                                    // This stop check returns null before any reading; the
                                    // embedded-message branch below has no such check.
                                    if (m_appVariables.isStopEventRaised)
                                    {
                                        return attachment;
                                    }
                                    // A false result from the reread discards any partial
                                    // attachment it set.
                                    if (!EdbAttachment.GetAttachment(attachOffset.m_attachmentId, false, attachOffset.m_TableName, out attachment, m_appVariables))
                                    {
                                        attachment = null;
                                    }
                                }
                                break;
                            case "EDBMESSAGEOFFSET":
                                EdbMessageOffset edbemailItemOff = (EdbMessageOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                // Offsets from the table named Msg are reread against the table
                                // name 1-23; any other table name is passed through unchanged.
                                if (edbemailItemOff.m_TableName == "Msg")
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, "1-23", out attachment, m_appVariables);
                                }
                                else
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, edbemailItemOff.m_TableName, out attachment, m_appVariables);
                                }
                                break;
                        }
                        // The caller's full id replaces the one produced by the reread, so the
                        // returned attachment matches the id that was asked for.
                        attachment.Attachment_ID = p_attachmentID;
                        // An embedded message arrives wrapped in an EmailItemWorker. It is
                        // unwrapped to its Mail, and checkEmbededAttachment then unwraps and sizes
                        // the Mail's own embedded attachments and refreshes
                        // m_embededAttachmentOffset.
                        if (attachment.IsEmbeded)
                        {
                            attachment.EmbeddedMessage = ((EmailItemWorker)(attachment.EmbeddedMessage)).m_objMail;
                            Mail embedEmail = (Mail)attachment.EmbeddedMessage;
                            checkEmbededAttachment(embedEmail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return attachment;
        }

        /// <summary>
        /// Fetches each attachment by id through GetAttachment and raises it. With no
        /// eGetAttachment handler nothing is read and 0 is returned. Null ids are skipped, a
        /// failure on one id is logged and the loop goes on, and the stop flag ends the loop.
        /// Returns the number raised.
        /// </summary>
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            uint uiAttachmentCnt = 0;
            try
            {
                if (eGetAttachment != null)
                {
                    if (p_objAttachmentIds != null && p_objAttachmentIds.Length > 0)
                    {
                        TORTEZA.SysMessagingItems.Attachment attachment;
                        foreach (AttachmentID attachId in p_objAttachmentIds)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }

                            if (attachId != null)
                            {
                                try
                                {
                                    attachment = null;
                                    attachment = GetAttachment(attachId);
                                    if (attachment != null)
                                    {
                                        eGetAttachment(attachment);
                                        uiAttachmentCnt++;
                                    }
                                    attachment = null;
                                }
                                catch (Exception ex)
                                {
                                    ObjectHolder.m_objLogFile.Error(ex.Message);
                                    ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                                }
                            }
                        }
                    }
                }
                return uiAttachmentCnt;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Escapes a value used inside a quoted DataTable filter expression.
        /// </summary>
        private static string escapeFilterValue(string p_value)
        {
            // DataTable filter literals sit in single quotes, and a quote inside one is written as
            // two quotes: the id a'b becomes a''b, giving MessageID = 'a''b' instead of a literal
            // that ends early. Null is returned as null.
            return p_value == null ? p_value : p_value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the journal.
        /// </summary>
        /// <param name="p_objJournalId">The p_obj journal id.</param>
        /// <returns></returns>
        private JournalItem readJournal(JournalID p_objJournalId, GetParams p_oGetParams)
        {
            // Rereads one journal by id. The id is found in the mapping table, its stored offset
            // is reread through getMessageFromOffset, and the parsed item is then taken from the
            // static EdbJounal.m_hshJournalMap under the same id. Attachments are raised, the
            // caller's id and the folder path are stamped on, and the map entry is removed.
            // Returns null for a null id, a raised stop flag, an id not in the table, or an error.
            JournalItem p_JournalItem = null;
            EdbJounal edbjounalItem = null;
            String sMailId = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset emailItemOff = null;
            EdbFolder edbFolder = null;

            try
            {
                if (p_objJournalId != null)
                {
                    sMailId = p_objJournalId.strJournalID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return p_JournalItem;
                    }
                    lock (lock_masterMsgMappingTable)
                    {
                        // Select runs under the same lock that guards the Rows.Add calls in the
                        // process methods.
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(sMailId) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        // Only the first matching row is used. Its columns are read by position: 0
                        // is the message id, 1 the folder id, 2 the mailbox id.
                        object[] oDataRow = drMessageFound[0].ItemArray;

                        // The offset hash is keyed by the same id string that sits in column 0 of
                        // the row.
                        emailItemOff = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];

                        if (emailItemOff != null)
                        {
                            // Without a stored offset nothing is reread, and the item is then
                            // taken only if the map already holds it.
                            this.getMessageFromOffset(emailItemOff);
                        }

                        // The reread is expected to leave the item in this static map. If it did
                        // not, the next steps throw, the error is logged and null is returned.
                        edbjounalItem = (EdbJounal)EdbJounal.m_hshJournalMap[sMailId];

                        // findFolder takes the mailbox id from column 2 and the folder id from
                        // column 1.
                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());

                        // Embedded attachments must be unwrapped and their offsets collected
                        // before raiseAttachmentEventObj reads them.
                        checkEmbededAttachment(edbjounalItem.m_oJournal);

                        // Attachment events are raised only when both the item and its folder were
                        // found.
                        if (edbjounalItem.m_oJournal != null && edbFolder != null)
                        {
                            raiseAttachmentEventObj(edbjounalItem.m_oJournal, p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                        edbFolder.strFolderID, sMailId, edbjounalItem.m_attachOffsetList, IPMClassType.ipmjournal);
                        }
                        p_JournalItem = edbjounalItem.m_oJournal;

                        p_JournalItem.Journal_ID = p_objJournalId;

                        if (edbFolder != null)
                            p_JournalItem.FolderPath = edbFolder.FolderPath;
                        // Removing the entry keeps the static map from holding items that have
                        // already been returned.
                        EdbJounal.m_hshJournalMap.Remove(sMailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbjounalItem = null;
                sMailId = null;
                drMessageFound = null;
                emailItemOff = null;
                edbFolder = null;
            }
            return p_JournalItem;
        }

        /// <summary>
        /// Reads the note.
        /// </summary>
        /// <param name="p_objNoteId">The p_obj note id.</param>
        /// <returns></returns>
        private NoteItem readNote(NoteID p_objNoteId, GetParams p_oGetParams)
        {
            // Note counterpart of readJournal: mapping-table lookup, offset reread, then the item
            // from the static EdbNote.f_hshNoteMap, which here is read under the shared
            // message-map lock. Returns null on the same conditions as readJournal.
            NoteItem oNoteItem = null;
            EdbNote edbNoteItem = null;
            String sMailId = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset emailItemOff = null;
            EdbFolder edbFolder = null;

            try
            {
                if (p_objNoteId != null)
                {
                    sMailId = p_objNoteId.strNoteID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return oNoteItem;
                    }

                    lock (lock_masterMsgMappingTable)
                    {
                        // Same escaped exact-match lookup on MessageID as the other read methods,
                        // under the mapping-table lock.
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(sMailId) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        object[] oDataRow = drMessageFound[0].ItemArray;

                        emailItemOff = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];

                        if (emailItemOff != null)
                        {
                            this.getMessageFromOffset(emailItemOff);
                        }

                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // Reading the static note map under lock_hshMessageMap keeps it
                            // consistent with the readers that add entries while holding the same
                            // lock.
                            edbNoteItem = (EdbNote)EdbNote.f_hshNoteMap[sMailId];
                        }
                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());

                        // Unwrapping runs before the attachment event, which expects embedded
                        // messages as Mail and their offsets in m_embededAttachmentOffset.
                        checkEmbededAttachment(edbNoteItem.m_oNoteItem);

                        if (edbNoteItem.m_oNoteItem != null && edbFolder != null)
                        {
                            raiseAttachmentEventObj(edbNoteItem.m_oNoteItem, p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                edbFolder.strFolderID, sMailId, edbNoteItem.m_attachOffsetList, IPMClassType.ipmnote);
                        }
                        oNoteItem = edbNoteItem.m_oNoteItem;

                        oNoteItem.Note_ID = p_objNoteId;

                        if (edbFolder != null)
                            oNoteItem.FolderPath = edbFolder.FolderPath;
                        // The entry is removed after the item has been stamped, so a later call
                        // for the same id rereads it from the file.
                        EdbNote.f_hshNoteMap.Remove(sMailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbNoteItem = null;
                sMailId = null;
                drMessageFound = null;
                emailItemOff = null;
                edbFolder = null;
            }
            return oNoteItem;
        }

        /// <summary>
        /// Reads the Task.
        /// </summary>
        /// <param name="p_objTaskId">The p_obj Task id.</param>
        /// <returns></returns>
        private TaskItem readTask(TaskID p_objTaskId, GetParams p_oGetParams)
        {
            // Task counterpart of readNote, with one added step: when GetParams carries an email
            // filter, the task is tested against it before the folder lookup and attachment
            // events. A task that fails the filter returns null and its entry stays in
            // EdbTask.m_hshTaskMap.
            TaskItem p_TaskItem = null;
            EdbTask oTask = null;
            String sMailId = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset emailItemOff = null;
            EdbFolder edbFolder = null;
            try
            {
                if (p_objTaskId != null)
                {
                    sMailId = p_objTaskId.strTaskID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return p_TaskItem;
                    }
                    lock (lock_masterMsgMappingTable)
                    {
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(sMailId) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        object[] oDataRow = drMessageFound[0].ItemArray;
                        emailItemOff = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];
                        if (emailItemOff != null)
                        {
                            this.getMessageFromOffset(emailItemOff);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The task is taken from the static task map under the same lock used
                            // for the other item maps.
                            oTask = (EdbTask)EdbTask.m_hshTaskMap[sMailId];
                        }

                        SysReader2CommanMethods objReader2Additional = null;
                        try
                        {
                            // A filter error is logged and the task is kept, as though it had
                            // passed.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool blnIsFilterApply = false; ;
                                objReader2Additional = new SysReader2CommanMethods();
                                objReader2Additional.applyFilter(ref blnIsFilterApply, p_oGetParams, oTask.m_oTaskItem, MailItemType.EDB_SMTASK_ITEM_TYPE);
                                // applyFilter reports through the ref flag; false drops the item,
                                // and the finally block still runs before the return.
                                if (blnIsFilterApply == false)
                                    return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                            objReader2Additional = null;
                        }

                        // The folder lookup comes after filtering, so a filtered-out task costs no
                        // folder lookup and raises no events.
                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());

                        checkEmbededAttachment(oTask.m_oTaskItem);
                        if (oTask.m_oTaskItem != null && edbFolder != null)
                        {
                            raiseAttachmentEventObj(oTask.m_oTaskItem, p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                edbFolder.strFolderID, sMailId, oTask.m_attachOffsetList, IPMClassType.ipmtask);
                        }
                        p_TaskItem = oTask.m_oTaskItem;

                        p_TaskItem.Task_ID = p_objTaskId;

                        if (edbFolder != null)
                            p_TaskItem.FolderPath = edbFolder.FolderPath;
                        // Only tasks that pass the filter reach this removal.
                        EdbTask.m_hshTaskMap.Remove(sMailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                oTask = null;
                sMailId = null;
                drMessageFound = null;
                emailItemOff = null;
                edbFolder = null;
            }
            return p_TaskItem;
        }

        /// <summary>
        /// Reads the calendar.
        /// </summary>
        /// <param name="p_objCalendarId">The p_obj calendar id.</param>
        /// <returns></returns>
        private AppointmentItem readCalendar(AppointmentID p_objCalendarId,GetParams p_oGetParams)
        {
            // Appointment counterpart of readTask, with the same optional filter. In ExportAsEmail
            // mode an ICS file is also written for the appointment into the destination folder
            // before the map entry is removed.
            AppointmentItem p_CalItem = null;
            EdbCalendar edbCalItem = null;
            String sMailId = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset emailItemOff = null;
            EdbFolder edbFolder = null;

            try
            {
                if (p_objCalendarId != null)
                {
                    sMailId = p_objCalendarId.strCalendarID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return p_CalItem;
                    }
                    lock (lock_masterMsgMappingTable)
                    {
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(sMailId) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        object[] oDataRow = drMessageFound[0].ItemArray;

                        emailItemOff = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];

                        if (emailItemOff != null)
                        {
                            this.getMessageFromOffset(emailItemOff);
                        }

                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The appointment is taken from the static calendar map under the
                            // shared lock, as in the other read methods.
                            edbCalItem = (EdbCalendar)EdbCalendar.m_hshCalendarMap[sMailId];
                        }
                        SysReader2CommanMethods objReader2Additional = null;
                        try
                        {
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool blnIsFilterApply = false; ;
                                objReader2Additional = new SysReader2CommanMethods();
                                // The filter is applied to the appointment object held inside the
                                // map entry.
                                objReader2Additional.applyFilter(ref blnIsFilterApply, p_oGetParams, edbCalItem.m_oCalendar, MailItemType.EDB_SMCALENDAR_ITEM_TYPE);
                                if (blnIsFilterApply == false)
                                    return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                            objReader2Additional = null;
                        }

                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());

                        checkEmbededAttachment(edbCalItem.m_oCalendar);
                        if (edbCalItem.m_oCalendar != null)
                        {
                            raiseAttachmentEventObj(edbCalItem.m_oCalendar, p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                edbFolder.strFolderID, sMailId, edbCalItem.m_attachOffsetList, IPMClassType.ipmappointment);
                        }
                        p_CalItem = edbCalItem.m_oCalendar;

                        p_CalItem.Appointment_ID = p_objCalendarId;

                        if (edbFolder != null)
                            p_CalItem.FolderPath = edbFolder.FolderPath;

                        // CreateIcsFile takes the item by ref, so the item returned is whatever
                        // that call leaves in p_CalItem.
                        if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.ExportAsEmail))
                        {
                            objReader2Additional = new SysReader2CommanMethods();
                            objReader2Additional.CreateIcsFile(ref p_CalItem, m_strDestFolderPath);
                            objReader2Additional = null;
                        }
                        // Removal comes last, after any ICS output.
                        EdbCalendar.m_hshCalendarMap.Remove(sMailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbCalItem = null;
                sMailId = null;
                drMessageFound = null;
                emailItemOff = null;
                edbFolder = null;
            }
            return p_CalItem;
        }

        /// <summary>
        /// Reads the contact.
        /// </summary>
        /// <param name="p_objContactId">The p_obj contact id.</param>
        /// <returns></returns>
        private ContactItem readContact(ContactID p_objContactId, GetParams p_oGetParams)
        {
            // Contact counterpart of the read flow. It has no filter step, and it sets the folder
            // path through the FoldePath member rather than FolderPath.
            ContactItem p_contactItem = null;
            EdbContact edbContactItem = null;
            String sMailId = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset emailItemOff = null;
            EdbFolder edbFolder = null;
            try
            {
                if (p_objContactId != null)
                {
                    sMailId = p_objContactId.strContactID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return p_contactItem;
                    }
                    lock (lock_masterMsgMappingTable)
                    {
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(sMailId) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        object[] oDataRow = drMessageFound[0].ItemArray;
                        emailItemOff = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];
                        if (emailItemOff != null)
                        {
                            this.getMessageFromOffset(emailItemOff);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The contact is taken from the static contact map under the shared
                            // lock.
                            edbContactItem = (EdbContact)EdbContact.m_hshContactMap[sMailId];
                        }
                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());
                        checkEmbededAttachment(edbContactItem.m_oContact);
                        if (edbContactItem.m_oContact != null)
                        {
                            raiseAttachmentEventObj(edbContactItem.m_oContact, p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                edbFolder.strFolderID, sMailId, edbContactItem.m_attachOffsetList, IPMClassType.ipmcontact);
                        }
                        p_contactItem = edbContactItem.m_oContact;
                        p_contactItem.Contact_ID = p_objContactId;

                        if (edbFolder != null)
                            p_contactItem.FoldePath = edbFolder.FolderPath;
                        // The entry is removed after stamping, as in the other read methods.
                        EdbContact.m_hshContactMap.Remove(sMailId);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbContactItem = null;
                sMailId = null;
                drMessageFound = null;
                emailItemOff = null;
                edbFolder = null;
            }
            return p_contactItem;
        }
        /// <summary>
        /// Reads the mail.
        /// </summary>
        /// <param name="p_objMailId">The p_obj mail id.</param>
        /// <returns></returns>
        private Mail readMail(MailID p_objMailId, GetParams p_oGetParams)
        {
            // Rereads one mail by id and returns it with its id, EML path and folder path set. It
            // flags the id in the shared message map, rereads the stored offset, takes the
            // EmailItemWorker left under the id, refreshes properties from the folder's view row,
            // applies an optional filter, raises attachments and, where allowed, writes an EML
            // file before clearing the map entry. Returns null for a null id, a raised stop flag,
            // an unknown id, a filtered-out mail or an error.
            Mail mailItem = null;
            EmailItemWorker emailItem = null;
            String emlFilePath = string.Empty;
            String mailID = string.Empty;
            DataRow[] drMessageFound = null;
            EdbMessageOffset edbMailOffset = null;
            EdbFolder edbFolder = null;
            MailManipulator mailconvertLib = null;
            try
            {
                if (p_objMailId != null)
                {
                    mailconvertLib = new MailManipulator();
                    mailID = p_objMailId.m_strMailID;
                    if (m_appVariables.isStopEventRaised)
                    {
                        return mailItem;
                    }
                    lock (this.lock_masterMsgMappingTable)
                    {
                        drMessageFound = this.m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(mailID) + "'");
                    }
                    if (drMessageFound != null && drMessageFound.Length > 0)
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The map entry is set to the recover-as-object value before the
                            // reread and cast to an EmailItemWorker after it, so the reread is
                            // expected to replace this flag with the parsed message.
                            m_appVariables.m_hshMessageMap[mailID] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        object[] oDataRow = drMessageFound[0].ItemArray;

                        edbMailOffset = (EdbMessageOffset)this.m_masterMessageOffsetHash[oDataRow[0]];

                        if (edbMailOffset != null)
                        {
                            this.getMessageFromOffset(edbMailOffset);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            emailItem = (EmailItemWorker)m_appVariables.m_hshMessageMap[mailID];
                        }
                        // Stop is checked again between the costly steps: after the reread and
                        // again before the attachment work.
                        if (m_appVariables.isStopEventRaised)
                        {
                            return mailItem;
                        }
                        edbFolder = findFolder(oDataRow[2].ToString(), oDataRow[1].ToString());
                        // When the folder's item view table is loaded, the row whose Id matches
                        // supplies properties through SetPropertiesFromViewTable; otherwise the
                        // mail keeps the values from the reread.
                        if (edbFolder.m_dtabItems != null && edbFolder.m_dtabItems.Rows.Count > 0)
                        {
                            drMessageFound = null;
                            drMessageFound = edbFolder.m_dtabItems.Select("Id = '" + escapeFilterValue(mailID) + "'");
                            if (drMessageFound != null)
                            {
                                if (drMessageFound.Length > 0)
                                {
                                    emailItem.SetPropertiesFromViewTable(drMessageFound[0]);
                                }
                            }
                        }
                        SysReader2CommanMethods objReader2Additional = null;
                        try
                        {
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool blnIsFilterApply = false; ;
                                objReader2Additional = new SysReader2CommanMethods();
                                // The filter sees the mail after the view-table properties have
                                // been applied.
                                objReader2Additional.applyFilter(ref blnIsFilterApply, p_oGetParams, emailItem.m_objMail, MailItemType.EDB_SMMESSAGE_ITEM_TYPE);
                                if (blnIsFilterApply == false)
                                    return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                            objReader2Additional = null;
                        }
                        // The EML path is built whether or not a file is written, as the
                        // destination folder, a backslash, then reader GUID, underscore, mail id
                        // and .eml; for destination D:\out and mail id 42 this is D:\out\<reader
                        // guid>_42.eml.
                        emlFilePath = this.m_strDestFolderPath + "\\" + this.m_ReaderGuid + "_" + mailID + ".eml";
                        if (m_appVariables.isStopEventRaised)
                        {
                            return mailItem;
                        }
                        // Embedded attachments must be unwrapped and their offsets collected
                        // before raiseAttachmentEvent, which casts embedded messages to Mail and
                        // reads m_embededAttachmentOffset.
                        checkEmbededAttachment(emailItem.m_objMail);
                        //Raise attachment event
                        if (emailItem.m_attachOffsetList != null)
                        {
                            raiseAttachmentEvent(emailItem.m_objMail, p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                        edbFolder.strFolderID, mailID, emailItem.m_attachOffsetList);
                        }                        

                        //generate only eml file.
                        if (!File.Exists(emlFilePath))
                        {
                            // An existing file is reused. A new one is written only with no
                            // GetParams, as from GetMail(MailID), or in ExportAsEmail mode; other
                            // modes return the path without creating the file.
                            bool blnGenerateEml = false;
                            if (p_oGetParams == null)
                            {
                                blnGenerateEml = true;
                            }
                            if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.ExportAsEmail))
                            {
                                blnGenerateEml = true;
                            }
                            if (blnGenerateEml)
                            {
                                // convertEmailItemToEml takes the mail by ref, so the mail
                                // returned below is the one it leaves in the worker.
                                mailconvertLib.convertEmailItemToEml(ref emailItem.m_objMail, emlFilePath, m_strDestFolderPath);
                            }
                        }

                        // The returned mail carries the caller's id, the EML path built above and
                        // the folder path from the walk.
                        mailItem = emailItem.m_objMail;
                        mailItem.m_objMailID = p_objMailId;
                        mailItem.m_strEMLFilePath = emlFilePath;
                        mailItem.m_strFolderPath = edbFolder.FolderPath;

                        // Clearing the entry ends the per-id hand-off between this method and the
                        // reread.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap.Remove(mailID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                emailItem = null;
                emlFilePath = null;
                mailID = null;
                drMessageFound = null;
                edbMailOffset = null;
                edbFolder = null;
                mailconvertLib = null;
            }
            return mailItem;
        }

        /// <summary>
        /// Reads a mail by id with no GetParams, so no filter applies and an EML file is written
        /// when none exists.
        /// </summary>
        public TORTEZA.SysMessagingItems.Mail GetMail(MailID p_objMailId)
        {
            TORTEZA.SysMessagingItems.Mail l_objMail;
            l_objMail = readMail(p_objMailId, null);
            return l_objMail;
        }

        /// <summary>
        /// Get Attachments for Messages
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        public uint GetMailList(MailID[] p_objMailId)
        {
            // Reads each id with GetMail and raises eGetMail per mail. The stop check comes after
            // the read, so a mail read just as stop is raised is neither raised nor counted. Null
            // ids and per-id failures are skipped; the result counts only mails raised to a
            // subscriber.
            TORTEZA.SysMessagingItems.Mail emailItem;
            UInt32 lselected = System.Convert.ToUInt32(0);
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
                                emailItem = GetMail(objMailId);

                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                if (emailItem != null && eGetMail != null)
                                {
                                    eGetMail(emailItem);
                                    lselected = lselected + 1;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error(ex.Message);
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            return lselected;
        }


        /// <summary>
        /// Processes the folder items.
        /// </summary>
        /// <param name="p_objFolderIds">The p_obj folder ids.</param>
        /// <returns></returns>
        private uint processFolderItems(FolderID p_objFolderIds, GetParams p_oGetparams)
        {
            // Processes one folder's items by id and raises eFolderItemsCompletion, even for a
            // null id or an unknown folder, in which case the count is 0. A full garbage
            // collection follows each folder.
            EdbFolder oEdbFolder = null;
            UInt32 uiFolderCnt = 0;
            ClsFolderCompletion oFolderCompletion = new ClsFolderCompletion();
            try
            {
                if (p_objFolderIds != null)
                {
                    oEdbFolder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID, p_objFolderIds.m_strFolderID);
                    if (oEdbFolder != null)
                    {
                        // getFolder takes its folder through ThreadParams, the same wrapper
                        // readFolderMessages uses.
                        ThreadParams oThreadParam = new ThreadParams(oEdbFolder);
                        uiFolderCnt = this.getFolder(oThreadParam, p_oGetparams);
                    }
                }
                oFolderCompletion.m_objFolderID = p_objFolderIds;
                oFolderCompletion.m_uiFolderItemsCnt = uiFolderCnt;
                if (eFolderItemsCompletion != null)
                {
                    eFolderItemsCompletion(oFolderCompletion);
                }
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            return uiFolderCnt;
        }


        /// <summary>
        /// Gets the folder items.
        /// </summary>
        /// <param name="p_objFolderIds">The p_obj folder ids.</param>
        /// <returns></returns>
        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            // Folder item listing without GetParams; the items reach callers through the item
            // events, and the number raised is returned.
            UInt32 uiFolderCnt = 0;
            try
            {
                uiFolderCnt = processFolderItems(p_objFolderIds, null);
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            return uiFolderCnt;
        }

        /// <summary>
        /// Finds the folder.
        /// </summary>
        /// <param name="p_mailboxID">The p_mailbox ID.</param>
        /// <param name="p_folderID">The p_folder ID.</param>
        /// <returns></returns>
        private EdbFolder findFolder(string p_mailboxID, string p_folderID)
        {
            // Resolves a folder object from mailbox and folder ids. In a public-folder scan the
            // mailbox id is ignored and only the first entry of hshEDBPublicFolder is searched,
            // since the loop returns on its first pass; an empty set gives null without logging.
            // In a private store an unknown mailbox id throws, is logged and gives null.
            try
            {
                if (m_appVariables.isPublicFolderScan)
                {
                    foreach (DictionaryEntry entry in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder pFolder = (EDBPublicFolder)entry.Value;
                        EdbFolder edbFolderpublic = (EdbFolder)pFolder.PublicFolders[p_folderID];
                        return edbFolderpublic;
                    }
                }
                else
                {
                    EdbMailbox mailbox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    // A folder id missing from the mailbox's folder table gives null, not an
                    // exception.
                    EdbFolder edbFolder = (EdbFolder)mailbox.MailBoxFolders[p_folderID];
                    return edbFolder;

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return null;
        }

        private uint processMsgTask(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Turns mapping rows into TaskIDs for GetTaskList, taking each item id from column 0.
            // Rows map in order into an array of the same length. If stop is raised during or
            // after the loop, 0 is returned and nothing is read.
            uint uiMsg;
            TaskID[] taskIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                taskIds = new TaskID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    // Each id combines the reader GUID with the mailbox, folder and item ids, the
                    // same form readTask later receives.
                    taskIds[uiCnt++] = new TaskID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                uiMsg = GetTaskList(p_oGetParams, taskIds);

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                taskIds = null;
                oDataRow = null;
            }
            return uiMsg;
        }

        private uint processMsgJournal(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Journal counterpart of processMsgTask, handing JournalIDs to GetJournalList with the
            // same stop rules.
            uint uiMsg;
            JournalID[] journalIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                journalIds = new JournalID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    journalIds[uiCnt++] = new JournalID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                uiMsg = GetJournalList(p_oGetParams, journalIds);

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                journalIds = null;
                oDataRow = null;
            }
            return uiMsg;

        }

        private uint processMsgStickyNote(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Note counterpart, handing NoteIDs to GetNoteList.
            uint uiMsg;
            NoteID[] noteIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                noteIds = new NoteID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    noteIds[uiCnt++] = new NoteID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                uiMsg = GetNoteList(p_oGetParams, noteIds);

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                noteIds = null;
                oDataRow = null;
            }
            return uiMsg;

        }

        private uint processMsgCalendar(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Appointment counterpart, handing AppointmentIDs to GetCalendarList, which passes the
            // params on for filtering and ICS output.
            uint uiMsg;
            AppointmentID[] appointmentIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                appointmentIds = new AppointmentID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    appointmentIds[uiCnt++] = new AppointmentID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                uiMsg = GetCalendarList(p_oGetParams, appointmentIds);

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                appointmentIds = null;
                oDataRow = null;
            }
            return uiMsg;
        }

        private uint processMsgContact(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Contact counterpart, handing ContactIDs to GetContactList.
            uint uiMsg;
            ContactID[] contactIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                contactIds = new ContactID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    contactIds[uiCnt++] = new ContactID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                uiMsg = GetContactList(p_oGetParams, contactIds);

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                contactIds = null;
                oDataRow = null;
            }
            return uiMsg;
        }

        private uint processMsgMail(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Mail counterpart. With GetParams the filtered list reader is used; without them
            // GetMailList(MailID[]) is used, which writes EML files that do not exist yet.
            uint uiMsg;
            MailID[] messageIds = null;
            object[] oDataRow = null;
            uint uiCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                messageIds = new MailID[p_messagesFound.Length];

                foreach (DataRow foundRow in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    oDataRow = null;
                    oDataRow = foundRow.ItemArray;
                    messageIds[uiCnt++] = new MailID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, oDataRow[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return 0;
                }
                // The choice of overload decides the EML rule: null params always allow a new
                // file, while given params allow one only in ExportAsEmail mode.
                if (p_oGetParams != null)
                {
                    uiMsg = GetMailList(p_oGetParams, messageIds);
                }
                else
                {
                    uiMsg = GetMailList(messageIds);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
                messageIds = null;
                oDataRow = null;
            }
            return uiMsg;
        }

        /// <summary>
        /// Gets the folder.
        /// </summary>
        /// <param name="p_threadData">The p_thread data.</param>
        /// <returns></returns>
        private uint getFolder(object p_threadData, GetParams p_oGetParams)
        {
            // Produces a folder's items in one of two ways. If the folder's item table is loaded,
            // the folder was read before, so its items are replayed by id from the master mapping
            // table through the process and list methods. Otherwise the folder is read from the
            // file with readFolderMessages. Returns the number of items raised.
            ThreadParams threadData = (ThreadParams)p_threadData;
            EdbFolder edbFolder = threadData.edbFolder;
            UInt32 uiFolderCount = 0;

            try
            {
                if (edbFolder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return uiFolderCount;
                    }
                    if (edbFolder.m_dtabItems != null)
                    {
                        DataRow[] drMessageFound = null;
                        lock (this.lock_masterMsgMappingTable)
                        {
                            // Rows are selected by folder id alone.
                            drMessageFound = this.m_masterMessageMappingTable.Select("FolderID = '" + escapeFilterValue(edbFolder.strFolderID) + "'");
                        }
                        if (drMessageFound != null && drMessageFound.Length > 0)
                        {
                            // The container class picks the item kind, and each kind is read only
                            // when the scan object enables it. An unlisted class reads nothing,
                            // and a folder with no class is treated as mail.
                            if (!string.IsNullOrEmpty(edbFolder.strContainerClass))
                            {
                                switch (edbFolder.strContainerClass)
                                {
                                    case "IPF.Note":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                        {
                                            uiFolderCount = processMsgMail(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Appointment":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar)
                                        {
                                            uiFolderCount = processMsgCalendar(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Contact":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact)
                                        {
                                            uiFolderCount = processMsgContact(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.StickyNote":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote)
                                        {
                                            uiFolderCount = processMsgStickyNote(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Journal":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal)
                                        {
                                            uiFolderCount = processMsgJournal(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Task":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask)
                                        {
                                            uiFolderCount = processMsgTask(drMessageFound, edbFolder.strMailboxId,
                                                                                edbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;

                                }
                            }
                            else
                            {
                                if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                {
                                    uiFolderCount = processMsgMail(drMessageFound, edbFolder.strMailboxId,
                                                                        edbFolder.strFolderID, p_oGetParams);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In ExportAsEmail mode EML generation is switched on in the shared state
                        // before the first read, so processMail and processCalendar write files;
                        // it is not switched off again here.
                        if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.ExportAsEmail))
                        {
                            m_appVariables.m_generateEmlFile = true;
                        }
                        ThreadParams oThreadParam = new ThreadParams(edbFolder);
                        uiFolderCount = this.readFolderMessages(oThreadParam);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiFolderCount;
        }

        private void getMessageFromOffset(EdbMessageOffset p_edbMsgOffset)
        {
            // Rereads a record from its stored offset. The table name maps to an index through
            // m_hshTabNameMap, the index to an EdbTable through m_hshEDBTable, and that table does
            // the read. An unknown table name throws on unboxing, which is logged, and nothing is
            // read.
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                int intTabCntr = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable eTable = (EdbTable)m_appVariables.m_hshEDBTable[intTabCntr];

                if (eTable != null)
                {
                    eTable.getMessageFromOffset(p_edbMsgOffset);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Method to get Reader subtype EDB
        /// </summary>
        /// <returns></returns>
        public String GetReaderSubType()
        {
            // Fixed subtype string that identifies this reader's format.
            return "2003";
        }
        /// <summary>
        /// Method to Reader Guid
        /// </summary>
        /// <returns></returns>
        public System.Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }
        /// <summary>
        /// This internal method initializes the mapping dtaabases.
        /// </summary>
        private void initMasterDataTables()
        {
            // Replaces the mapping table with an empty one of four string columns. Rows are read
            // and written by position elsewhere, so adding or moving a column changes every
            // oDataRow index and every Rows.Add array.
            try
            {
                this.m_masterMessageMappingTable = new DataTable();
                this.m_masterMessageMappingTable.Columns.Add("MessageID", typeof(string));
                this.m_masterMessageMappingTable.Columns.Add("FolderID", typeof(string));
                this.m_masterMessageMappingTable.Columns.Add("MailboxID", typeof(string));
                this.m_masterMessageMappingTable.Columns.Add("EmlFilePath", typeof(string));
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// This method process the database and list all the folders and items present in the database.
        /// Call this method to start with.
        /// </summary>
        /// <param name="p_objScanParams">The p_obj scan params.</param>
        /// <returns>returns true if scanning was succesfull, false otherwise</returns>
        public bool Scan(ScanParams p_objScanParams)
        {
            // Reads the store structure and raises mailbox and folder events. Returns false
            // without reading when no destination folder is set. The scan object built from the
            // params decides which item kinds are read later, and ExportAsEmail turns on EML
            // output for the run.
            bool bRetVal = false;
            SysReader2CommanMethods objReader = null;
            scanObject tempScanObject = null;
            try
            {
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                {
                    return false;
                }

                this.m_appVariables.m_strEdbPath = m_strEdbPath;
                // The thread count from the params is stored in the shared state for the
                // components that read it.
                this.m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;

                objReader = new SysReader2CommanMethods();
                tempScanObject = new scanObject();
                // GetScanObject fills the scan object by ref from the params' list; its flags gate
                // each item kind in getFolder and readFolderMessages.
                objReader.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref tempScanObject);
                this.m_appVariables.m_oScanObject = tempScanObject;
                objReader = null;

                if (p_objScanParams.m_objMode == Mode.ExportAsEmail)
                {
                    m_appVariables.m_generateEmlFile = true;
                }

                if (p_objScanParams.m_objScanType == ScanType.ADVANCE)
                {
                    m_appVariables.m_bIsAdvanceScan = true;

                    // Helper progress is forwarded to eGetPercentage through
                    // EdbEngine_UpdateScanStatus; a handler is added on every advance call.
                    this.m_objHelper.updateScanStatus += new EdbHelper.ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);

                    // The folder tree is walked only when the helper's advance scan succeeds; that
                    // walk counts folders first, then reads each folder's items as it reaches it.
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        bRetVal = true;
                        readMailboxFolders(this.m_appVariables.isPublicFolderScan, true, false, null);
                        if (eGetPercentage != null)
                            this.eGetPercentage(100);

                        System.GC.Collect();
                    }
                    else
                        bRetVal = false;
                }
                else
                {
                    //read system objects and table location to assign root page values 
                    //to all tables. Since this information is on fixed place (Root pg no 4) 
                    //I can hard code it for reading.

                    EdbTable eTab = new EdbTable(this.m_appVariables);
                    // The lookups below rely on the table-name and table maps that this read is
                    // expected to fill.
                    eTab.m_strTableName = "MSysObjects";
                    eTab.m_i32RootPgNo = 4;
                    eTab.ReadTable(true);

                    // Normal-mode progress moves in fixed steps: 40 after the system table, 60
                    // after the mailbox step and 100 at the end.
                    if (this.eGetPercentage != null)
                        this.eGetPercentage(40);

                    // A store with no Mailbox table is handled as a public-folder store, with one
                    // EDBPublicFolder at key 0 that GetAllMailBoxes, findFolder and
                    // readMailboxFolders read.
                    if (!m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                    {
                        this.m_appVariables.isPublicFolderScan = true;
                    }
                    else
                    {
                        this.m_appVariables.isPublicFolderScan = false;
                    }
                    if (this.m_appVariables.isPublicFolderScan)
                    {
                        EDBPublicFolder eDBPublic = new EDBPublicFolder(this.m_appVariables);
                        this.m_appVariables.hshEDBPublicFolder[0] = eDBPublic;
                    }
                    if (!this.m_appVariables.isPublicFolderScan)
                    {
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        {
                            int intPos = (int)m_appVariables.m_hshTabNameMap["Mailbox"];

                            if (m_appVariables.m_hshEDBTable.ContainsKey(intPos))
                            {
                                EdbTable MailBoxeTab = (EdbTable)m_appVariables.m_hshEDBTable[intPos];
                                // Reading the Mailbox table populates hshMailbox, whose count is
                                // logged next; a name whose index has no EdbTable entry is skipped
                                // without a message.
                                MailBoxeTab.ReadTable(true);
                            }
                        }
                        else
                        {
                            throw (new EdbException(3758096435, "Could find Mailbox repository"));
                        }
                        if (this.m_appVariables.hshMailbox.Count == 0)
                        {
                            ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            ObjectHolder.m_objLogFile.Info("Mailboxes " + this.m_appVariables.hshMailbox.Count.ToString());
                        }
                    }

                    if (this.eGetPercentage != null)
                        this.eGetPercentage(60);

                    // Both store kinds need a Folders table; without it an EdbException ends the
                    // scan and Scan returns false.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                    {
                        int intPos = (int)m_appVariables.m_hshTabNameMap["Folders"];

                        if (m_appVariables.m_hshEDBTable.ContainsKey(intPos))
                        {
                            EdbTable FoldersTab = (EdbTable)this.m_appVariables.m_hshEDBTable[intPos];
                            // Reading the Folders table fills the folder tables that
                            // readMailboxFolders walks next.
                            FoldersTab.ReadTable(true);
                        }
                    }
                    else
                    {
                        throw (new EdbException(3758096485, "Could find Folder repository"));
                    }

                    // Normal mode walks the tree without reading items; items come later through
                    // GetFolderItems.
                    this.readMailboxFolders(this.m_appVariables.isPublicFolderScan, false, false, null);
                    if (this.eGetPercentage != null)
                        this.eGetPercentage(100);
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                bRetVal = false;
            }
            return bRetVal;
        }


        /// <summary>
        /// Reads the mailbox folders.
        /// </summary>
        public void readMailboxFolders(bool p_isPublicStore, bool p_isAdvanceScan, bool p_isDeserializeCall, string p_mailboxKey)
        {
            // Walks folder trees and raises mailbox and folder events. Except on deserialize calls
            // it first resets the master mapping table, dropping item rows from an earlier scan;
            // deserialize calls keep the restored rows and raise no mailbox event. In advance mode
            // folders are counted before the walk so progress can be computed.
            EDBPublicFolder edbPublic = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (!p_isDeserializeCall)
                {
                    initMasterDataTables();
                }
                if (p_isAdvanceScan)
                {
                    getTotalFolderCount(p_isPublicStore);
                }
                if (p_isPublicStore)
                {
                    try
                    {
                        edbPublic = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (edbPublic != null)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                return;
                            }

                            //check for stop event before making new mailbox object
                            if (!p_isDeserializeCall && eGetMailbox != null)
                            {
                                Mailbox mailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), edbPublic.strPublicFolderId), edbPublic.Name);
                                mailbox.m_isPublicStore = true;
                                eGetMailbox(mailbox);
                            }

                            // Both public root folders must be present under the two fixed keys,
                            // logged as IPM and NON_IPM; if either is missing nothing is walked.
                            if (!edbPublic.PublicFolders.Contains("0100000000000006"))
                            {
                                ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!edbPublic.PublicFolders.Contains("0100000000000009"))
                            {
                                ObjectHolder.m_objLogFile.Info("NON_IPM Folder not found.");
                                return;
                            }

                            EdbFolder ipmFolder = ((EdbFolder)edbPublic.PublicFolders["0100000000000006"]);
                            // A root path is two backslashes, the store name, a backslash and the
                            // folder name: a store named Store with root Top gives \\Store\Top,
                            // and each subfolder appends a backslash and its own name.
                            ipmFolder.FolderPath = "\\\\" + edbPublic.Name + "\\" + ipmFolder.strFolderName;

                            // The root is passed the store id as its parent folder id.
                            raiseFolderEvent(ipmFolder, edbPublic.strPublicFolderId, edbPublic.Name, edbPublic.strPublicFolderId);
                            if (p_isAdvanceScan)
                            {
                                // In advance mode the root's items are read before its subfolders,
                                // keeping the pre-order of the walk.
                                this.readFoldersForAdvanceScan(ipmFolder);
                            }
                            this.addSubNodesForPublicFolders(ipmFolder.FolderPath, ref ipmFolder.alistSubFolderIds,
                                                                ipmFolder.strFolderID, ref edbPublic, p_isAdvanceScan);

                            EdbFolder nonipmFolder = ((EdbFolder)edbPublic.PublicFolders["0100000000000009"]);
                            nonipmFolder.FolderPath = "\\\\" + edbPublic.Name + "\\" + nonipmFolder.strFolderName;
                            raiseFolderEvent(nonipmFolder, edbPublic.strPublicFolderId, edbPublic.Name, edbPublic.strPublicFolderId);
                            if (p_isAdvanceScan)
                            {
                                this.readFoldersForAdvanceScan(nonipmFolder);
                            }
                            this.addSubNodesForPublicFolders(nonipmFolder.FolderPath, ref nonipmFolder.alistSubFolderIds,
                                                                nonipmFolder.strFolderID, ref edbPublic, p_isAdvanceScan);
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }
                else
                {
                    if (!p_isDeserializeCall)
                    {
                        // A normal scan walks every mailbox; a deserialize call walks only the
                        // mailbox whose key was given.
                        foreach (String strMailBoxKey in this.m_appVariables.hshMailbox.Keys)
                        {
                            readPrivateStoreMailbox(strMailBoxKey, p_isAdvanceScan, p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        readPrivateStoreMailbox(p_mailboxKey, p_isAdvanceScan, p_isDeserializeCall);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbPublic = null;
            }
        }
        private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan, bool p_isDeserializeCall)
        {
            // Walks one private mailbox: raises its mailbox event, cleans its display name for use
            // in paths, and walks the folder tree from the first id in its subfolder list.
            try
            {
                String strMailBoxName;
                EdbMailbox mailbox = (EdbMailbox)this.m_appVariables.hshMailbox[key];

                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (!p_isDeserializeCall && eGetMailbox != null)
                {
                    Mailbox objMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), mailbox.strMailBoxId), mailbox.strMailBoxName);
                    eGetMailbox(objMailbox);
                }
                // When the name contains a NUL, only the last character is dropped. For "Mailbox -
                // User1" followed by a NUL this gives "Mailbox - User1"; removing the prefix gives
                // " User1" and Trim gives User1, so paths start with \\User1.
                if (mailbox.strMailBoxName.Contains("\0"))
                {
                    strMailBoxName = mailbox.strMailBoxName.Remove(mailbox.strMailBoxName.Length - 1);
                }
                else
                {
                    strMailBoxName = mailbox.strMailBoxName;
                }
                strMailBoxName = strMailBoxName.Replace("Mailbox -", "");
                strMailBoxName = strMailBoxName.Trim();

                // Names containing /o, which includes any containing /ou, are not walked, and
                // neither is a mailbox with no subfolder ids.
                if (!strMailBoxName.Contains("/o") && !strMailBoxName.Contains("/ou") && mailbox.alistSubFolderIds.Count != 0)
                {
                    // The first subfolder id is taken as the mailbox's root folder.
                    EdbFolder eFolder = (EdbFolder)mailbox.MailBoxFolders[mailbox.alistSubFolderIds[0].ToString()];

                    if (eFolder != null)
                    {
                        eFolder.FolderPath = "\\\\" + strMailBoxName + "\\" + eFolder.strFolderName;
                        // The event carries the raw mailbox name, while the path uses the cleaned
                        // one.
                        raiseFolderEvent(eFolder, mailbox.strMailBoxId, mailbox.strMailBoxName, mailbox.strMailBoxId);
                        if (p_isAdvanceScan)
                        {
                            this.readFoldersForAdvanceScan(eFolder);
                        }
                        this.addSubNodes(eFolder.FolderPath, ref eFolder.alistSubFolderIds, strMailBoxName,
                                            eFolder.strFolderID, ref mailbox, p_isAdvanceScan);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

        }

        public void getTotalFolderCount(bool p_isPublicStore)
        {
            // Counts the folders to visit into m_totalFoldersInEDB: the two public roots plus
            // their descendants, or one root per private mailbox that has subfolder ids plus its
            // descendants. Errors are ignored without logging.
            try
            {
                if (p_isPublicStore)
                {
                    try
                    {
                        EDBPublicFolder edbPublic = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (edbPublic != null)
                        {
                            if (!edbPublic.PublicFolders.Contains("0100000000000006"))
                            {
                                return;
                            }
                            if (!edbPublic.PublicFolders.Contains("0100000000000009"))
                            {
                                return;
                            }

                            EdbFolder ipmFolder = ((EdbFolder)edbPublic.PublicFolders["0100000000000006"]);
                            EdbFolder nonipmFolder = ((EdbFolder)edbPublic.PublicFolders["0100000000000009"]);

                            this.m_totalFoldersInEDB++;
                            this.m_totalFoldersInEDB++;

                            addSubNodesForPublicFolders(ref ipmFolder.alistSubFolderIds, ref edbPublic);
                            addSubNodesForPublicFolders(ref nonipmFolder.alistSubFolderIds, ref edbPublic);
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
                else
                {
                    foreach (String strMailBoxKey in this.m_appVariables.hshMailbox.Keys)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        EdbMailbox mailbox = (EdbMailbox)this.m_appVariables.hshMailbox[strMailBoxKey];

                        try
                        {
                            if (mailbox.alistSubFolderIds.Count != 0)
                            {
                                EdbFolder eFolder = (EdbFolder)mailbox.MailBoxFolders[mailbox.alistSubFolderIds[0].ToString()];

                                if (eFolder != null)
                                {
                                    this.m_totalFoldersInEDB++;
                                    addSubNodes(ref eFolder.alistSubFolderIds, ref mailbox);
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

        public void addSubNodesForPublicFolders(ref ArrayList p_alistSubNodeIds, ref EDBPublicFolder p_objMailbox)
        {
            // Counting-only recursion over public child ids: each id present in PublicFolders adds
            // one, and its own children are counted depth-first. A failure on one child is ignored
            // and the next child is tried.
            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder eFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];

                        if (eFolder != null)
                        {
                            this.m_totalFoldersInEDB++;
                            if (eFolder.alistSubFolderIds.Count != 0)
                            {
                                this.addSubNodesForPublicFolders(ref eFolder.alistSubFolderIds, ref p_objMailbox);
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        public void addSubNodes(ref ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
        {
            // Private-store counterpart. Here the try wraps the whole loop, so a failure ends the
            // counting of the remaining siblings at that level.
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder eFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];

                        if (eFolder != null)
                        {
                            this.m_totalFoldersInEDB++;
                            if (eFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(ref eFolder.alistSubFolderIds, ref p_objMailbox);
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raises folder events for public subfolders depth-first. Each child's path is the parent
        /// path plus a backslash and its name, its event names the parent folder id, in advance
        /// mode its items are read at once, and then its own children follow. A failure on one
        /// child is logged and the walk moves to the next child.
        /// </summary>
        public void addSubNodesForPublicFolders(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds,
                                                        string p_parentFolderId, ref EDBPublicFolder p_objMailbox,
                                                        bool p_isAdvanceScan)
        {
            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder eFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];

                        if (eFolder != null)
                        {
                            // \\Store\Top with a child named Projects gives \\Store\Top\Projects;
                            // that path then becomes the parent path of Projects' children.
                            eFolder.FolderPath = p_currentFolderPath + "\\" + eFolder.strFolderName;
                            raiseFolderEvent(eFolder, p_objMailbox.strPublicFolderId, p_objMailbox.Name, p_parentFolderId);
                            if (p_isAdvanceScan)
                            {
                                this.readFoldersForAdvanceScan(eFolder);
                            }
                            if (eFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodesForPublicFolders(eFolder.FolderPath, ref eFolder.alistSubFolderIds,
                                                                eFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    ObjectHolder.m_objLogFile.Error(ex.Message);
                    ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                }
            }
        }

        /// <summary>
        /// Private counterpart of the public walk. The try wraps the loop, so a failure is logged
        /// and ends the walk of the remaining siblings at that level; mailBoxName is passed down
        /// unchanged.
        /// </summary>
        public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds,
                                    string mailBoxName, string p_parentFolderId,
                                    ref EdbMailbox p_objMailbox, bool p_isAdvanceScan)
        {
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder eFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];

                        if (eFolder != null)
                        {
                            // Paths build the same way as in the public walk, from the cleaned
                            // mailbox root down.
                            eFolder.FolderPath = p_currentFolderPath + "\\" + eFolder.strFolderName;
                            raiseFolderEvent(eFolder, p_objMailbox.strMailBoxId, p_objMailbox.strMailBoxName, p_parentFolderId);
                            if (p_isAdvanceScan)
                            {
                                this.readFoldersForAdvanceScan(eFolder);
                            }
                            if (eFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(eFolder.FolderPath, ref eFolder.alistSubFolderIds,
                                                mailBoxName, eFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }


        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            // Reads one folder's items during the advance walk, raises completion for it and
            // advances progress.
            ThreadParams oThreadParam = null;
            UInt32 uiFolderCnt = 0;
            try
            {
                if (p_edbFolder != null)
                {
                    try
                    {
                        oThreadParam = new ThreadParams(p_edbFolder);

                        uiFolderCnt = this.readFolderMessages(oThreadParam);

                        ClsFolderCompletion oFolderCompletion = new ClsFolderCompletion();
                        oFolderCompletion.m_objFolderID = new FolderID(m_ReaderGuid.ToString(), p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        oFolderCompletion.m_uiFolderItemsCnt = uiFolderCnt;
                        if (eFolderItemsCompletion != null)
                        {
                            eFolderItemsCompletion(oFolderCompletion);
                        }

                        m_currentFolderCountInEDB++;
                        // Progress runs from 50 to 100 in advance mode: 50 plus current times 50
                        // over total, in integer arithmetic. With 20 folders, the fifth gives 5 *
                        // 50 / 20 = 12 and a report of 62, and the twentieth gives 100.
                        int intPer = (m_currentFolderCountInEDB) * (50) / m_totalFoldersInEDB;
                        if (this.eGetPercentage != null)
                            this.eGetPercentage(50 + intPer);
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                oThreadParam = null;
            }

        }

        /// <summary>
        /// Raises the folder event.
        /// </summary>
        /// <param name="p_edbFolder">The p_edb folder.</param>
        /// <param name="p_mailboxID">The p_mailbox ID.</param>
        /// <param name="p_mailboxName">Name of the p_mailbox.</param>
        /// <param name="p_parentFolderId">The p_parent folder id.</param>
        private void raiseFolderEvent(EdbFolder p_edbFolder, string p_mailboxID, string p_mailboxName, string p_parentFolderId)
        {
            // Builds the public Folder for one EdbFolder and raises it; nothing is built without a
            // subscriber or while stop is set.
            TORTEZA.SysMessagingItems.Folder objFolder = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }

                if (eGetFolder != null)
                {
                    objFolder = new TORTEZA.SysMessagingItems.Folder(new FolderID(m_ReaderGuid.ToString(), p_mailboxID, p_edbFolder.strFolderID),
                                                                    p_mailboxName,
                                                                    p_parentFolderId,
                                                                    p_edbFolder.strFolderName);
                    objFolder.m_folderPath = p_edbFolder.FolderPath;
                    // Container classes map to folder types on both the folder and its id; any
                    // other class, including a null one, becomes mixed.
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment":
                            objFolder.m_FolderType = FolderType.ipmappointment;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmappointment;
                            break;
                        case "IPF.Contact":
                            objFolder.m_FolderType = FolderType.ipmcontact;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmcontact;
                            break;
                        case "IPF.Journal":
                            objFolder.m_FolderType = FolderType.ipmjournal;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmjournal;
                            break;
                        case "IPF.StickyNote":
                            objFolder.m_FolderType = FolderType.ipmnote;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmnote;
                            break;
                        case "IPF.Task":
                            objFolder.m_FolderType = FolderType.ipmtask;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmtask;
                            break;
                        case "IPF.Note":
                            objFolder.m_FolderType = FolderType.ipmemail;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.ipmemail;
                            break;
                        default:
                            objFolder.m_FolderType = FolderType.mixed;
                            objFolder.m_objFolderID.m_FolderType = (int)FolderType.mixed;
                            break;
                    }
                    eGetFolder(objFolder);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objFolder = null;
            }
        }

        /// <summary>
        /// Forwards a folder object to eGetFolder subscribers; an exception thrown by a handler is
        /// logged.
        /// </summary>
        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            try
            {
                if (this.eGetFolder != null)
                {
                    this.eGetFolder(p_obj);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Forwards a mailbox object to eGetMailbox, suppressed while the stop flag is set.
        /// </summary>
        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (this.eGetMailbox != null)
                {
                    this.eGetMailbox(p_obj);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Target of EdbHelper.updateScanStatus. Exceptions thrown by progress handlers are
        /// ignored, so they do not propagate back into the helper.
        /// </summary>
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            try
            {
                if (this.eGetPercentage != null)
                    this.eGetPercentage(p_intPer);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Stamps a journal with its full id and folder path and raises it. With no handler
        /// attached the item is left unchanged.
        /// </summary>
        private void raiseJournalEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                       JournalItem p_JournalItem, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eventJournalFound != null)
                {
                    p_JournalItem.Journal_ID = new JournalID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;

                    if (eventJournalFound != null)
                        eventJournalFound(p_JournalItem);

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Note counterpart: stamps the full id and folder path, then raises eventNoteFound.
        /// </summary>
        private void raiseNoteEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                       NoteItem p_NoteItem, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eventNoteFound != null)
                {
                    p_NoteItem.Note_ID = new NoteID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;

                    if (eventNoteFound != null)
                        eventNoteFound(p_NoteItem);

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Task counterpart: stamps the full id and folder path, then raises eventTaskFound.
        /// </summary>
        private void raiseTaskEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                       TaskItem p_TaskItem, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eventTaskFound != null)
                {
                    p_TaskItem.Task_ID = new TaskID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;

                    if (eventTaskFound != null)
                        eventTaskFound(p_TaskItem);

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Appointment counterpart: stamps the full id and folder path, then raises
        /// eventCalendarFound.
        /// </summary>
        private void raiseCalendarEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                       AppointmentItem p_CalItem, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eventCalendarFound != null)
                {
                    p_CalItem.Appointment_ID = new AppointmentID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;

                    if (eventCalendarFound != null)
                        eventCalendarFound(p_CalItem);

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Contact counterpart; the folder path goes into FoldePath, as in readContact.
        /// </summary>
        private void raiseContactEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                       ContactItem p_ContactItem, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eventContactFound != null)
                {
                    p_ContactItem.Contact_ID = new ContactID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_ContactItem.FoldePath = p_folderPath;

                    if (eventContactFound != null)
                        eventContactFound(p_ContactItem);

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Mail counterpart that also sets the EML path, which is empty when no file was generated.
        /// </summary>
        private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                     Mail p_emailItem, string p_emlFilePath, string p_folderPath)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return;
                }
                if (eGetMail != null)
                {
                    p_emailItem.m_objMailID = new MailID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;
                    eGetMail(p_emailItem);
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

        }
        
        private uint readFolderMessages(object p_threadDataObject)
        {
            // Reads a folder's item list from the file with GetFolderItems and processes each row
            // by container class, counting items that report success. Rows whose first column is
            // null or empty are skipped, one row's failure is logged without stopping the rest,
            // and the stop flag ends the loop.
            uint m_counter = 0;
            ThreadParams threadData = (ThreadParams)p_threadDataObject;
            EdbFolder edbFolder = threadData.edbFolder;
            if (edbFolder != null)
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return m_counter;
                }
                DataTable dtblItems = edbFolder.GetFolderItems();

                if (dtblItems != null && dtblItems.Rows != null)
                {
                    foreach (DataRow datarow in dtblItems.Rows)
                    {
                        bool blnFlag = false;
                        try
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            // Column 0 of each row is the item id passed to the process methods.
                            object[] dataarr = datarow.ItemArray;
                            if (dataarr[0] != null && !string.IsNullOrEmpty(dataarr[0].ToString()))
                            {
                                if (!string.IsNullOrEmpty(edbFolder.strContainerClass))
                                {
                                    switch (edbFolder.strContainerClass)
                                    {
                                        case "IPF.Note":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                            {
                                                blnFlag = this.processMail(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;
                                        case "IPF.Appointment":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar)
                                            {
                                                blnFlag = this.processCalendar(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;
                                        case "IPF.Contact":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact)
                                            {
                                                blnFlag = this.processContact(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;
                                        case "IPF.StickyNote":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote)
                                            {
                                                blnFlag = this.processStickyNote(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;
                                        case "IPF.Journal":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal)
                                            {
                                                blnFlag = this.processJournal(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;
                                        case "IPF.Task":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask)
                                            {
                                                blnFlag = this.processTask(edbFolder, dataarr);
                                                if (blnFlag)
                                                {
                                                    m_counter++;
                                                }
                                            }

                                            break;

                                    }
                                }
                                else
                                {
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                    {
                                        blnFlag = this.processMail(edbFolder, dataarr);
                                        if (blnFlag)
                                        {
                                            m_counter++;
                                        }
                                    }

                                }
                            }

                            dataarr = null;
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error(ex.Message);
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                    }
                }
            }
            return m_counter;
        }


        private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one journal from the folder by id, raises its attachments and the item, then
            // records the id in the mapping table with no EML path and stores its offset. These
            // two records are what readJournal later uses to reread the item. Returns false on
            // stop, a failed read or an error.
            bool booRetVal = false;

            EdbJounal edbjounam = null;
            try
            {
                edbjounam = new EdbJounal(m_appVariables);
                if (p_edbFolder.GetJournal(p_itemArray[0].ToString(), out edbjounam))
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    if (edbjounam.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(edbjounam.m_oJournal, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbjounam.m_attachOffsetList, IPMClassType.ipmjournal);
                    }

                    raiseJournalEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbjounam.m_oJournal, p_edbFolder.FolderPath);
                    // Row values follow the column order MessageID, FolderID, MailboxID,
                    // EmlFilePath.
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, null });
                    }
                    // A repeated id overwrites the stored offset while the mapping table gains a
                    // second row; readers use the first row.
                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = edbjounam.m_edbMessageOffset;
                    booRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbjounam = null;
            }
            return booRetVal;

        }

        private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Note counterpart of processJournal: read by id, raise attachments and the note, then
            // record the row and offset for readNote.
            bool booRetVal = false;

            EdbNote edbnotenam = null;
            try
            {
                edbnotenam = new EdbNote(m_appVariables);
                if (p_edbFolder.GetNote(p_itemArray[0].ToString(), out edbnotenam))
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    if (edbnotenam.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(edbnotenam.m_oNoteItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbnotenam.m_attachOffsetList, IPMClassType.ipmnote);
                    }

                    raiseNoteEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbnotenam.m_oNoteItem, p_edbFolder.FolderPath);
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, null });
                    }

                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = edbnotenam.m_edbMessageOffset;
                    booRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbnotenam = null;
            }
            return booRetVal;

        }
        private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Task counterpart: read by id, raise attachments and the task, then record the row
            // and offset for readTask.
            bool booRetVal = false;

            EdbTask edbTask = null;
            try
            {
                edbTask = new EdbTask(m_appVariables);
                if (p_edbFolder.GetTask(p_itemArray[0].ToString(), out edbTask))
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    if (edbTask.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(edbTask.m_oTaskItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbTask.m_attachOffsetList, IPMClassType.ipmtask);
                    }

                    raiseTaskEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbTask.m_oTaskItem, p_edbFolder.FolderPath);
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, null });
                    }

                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = edbTask.m_edbMessageOffset;
                    booRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbTask = null;
            }
            return booRetVal;

        }   
        private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Appointment counterpart that also writes an ICS file when EML generation is on,
            // before any event is raised.
            bool booRetVal = false;

            EdbCalendar edbcalendar = null;
            try
            {
                edbcalendar = new EdbCalendar(m_appVariables);
                if (p_edbFolder.GetCalendar(p_itemArray[0].ToString(), out edbcalendar))
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    if (m_appVariables.m_generateEmlFile)
                    {
                        SysReader2CommanMethods objReader2Additional = new SysReader2CommanMethods();
                        // CreateIcsFile takes the appointment by ref, so the events below carry
                        // whatever object it leaves there.
                        objReader2Additional.CreateIcsFile(ref edbcalendar.m_oCalendar, m_strDestFolderPath);
                        objReader2Additional = null;
                    }

                    if (edbcalendar.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(edbcalendar.m_oCalendar, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbcalendar.m_attachOffsetList, IPMClassType.ipmappointment);
                    }

                    raiseCalendarEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbcalendar.m_oCalendar, p_edbFolder.FolderPath);
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, null });
                    }
                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = edbcalendar.m_edbMessageOffset;
                    booRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbcalendar = null;
            }
            return booRetVal;

        }
        private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Contact counterpart: read by id, raise attachments and the contact, then record the
            // row and offset for readContact.
            bool booRetVal = false;

            EdbContact edbcontact = null;
            try
            {
                edbcontact = new EdbContact(m_appVariables);
                if (p_edbFolder.GetContact(p_itemArray[0].ToString(), out edbcontact))
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }

                    if (edbcontact.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(edbcontact.m_oContact, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbcontact.m_attachOffsetList, IPMClassType.ipmcontact);
                    }

                    raiseContactEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), edbcontact.m_oContact, p_edbFolder.FolderPath);
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, null });
                    }
                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = edbcontact.m_edbMessageOffset;
                    booRetVal = true;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                edbcontact = null;
            }
            return booRetVal;

        }

        private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one mail from the folder, optionally writes it as EML, raises its attachments
            // and the mail, and records id, folder, mailbox and EML path plus the message offset
            // for later rereads by readMail.
            string _filePath = string.Empty;
            EmailItemWorker emailItem = new EmailItemWorker(m_appVariables);
            MailManipulator mailconvertLib = new MailManipulator();
            bool blnRetVal = false;
            try
            {
                if (p_edbFolder.GetMessageAsObject(p_itemArray[0].ToString(), true, out emailItem))
                {
                    if (m_appVariables.m_generateEmlFile)
                    {
                        // The EML path is set only when generating; otherwise it stays empty, and
                        // that empty path goes into the event and the mapping row.
                        _filePath = this.m_strDestFolderPath + "\\" + this.m_ReaderGuid + "_" + p_itemArray[0].ToString() + ".eml";
                    }

                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    // Unwrapping must come before raiseAttachmentEvent, which casts embedded
                    // messages to Mail and reads their offsets from m_embededAttachmentOffset.
                    checkEmbededAttachment(emailItem.m_objMail);
                    if (emailItem.m_attachOffsetList != null)
                    {
                        raiseAttachmentEvent(emailItem.m_objMail, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), emailItem.m_attachOffsetList);
                    }

                    if (m_appVariables.m_generateEmlFile)
                    {
                        // The file is written after the attachment events; convertEmailItemToEml
                        // takes the mail by ref.
                        mailconvertLib.convertEmailItemToEml(ref emailItem.m_objMail, _filePath, m_strDestFolderPath);
                    }

                    if (m_appVariables.isStopEventRaised)
                    {
                        return false;
                    }
                    raiseEmailEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), emailItem.m_objMail, _filePath, p_edbFolder.FolderPath);
                    lock (this.lock_masterMsgMappingTable)
                    {
                        this.m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, _filePath });
                    }
                    this.m_masterMessageOffsetHash[p_itemArray[0].ToString()] = emailItem.m_edbMessageOffset;
                }
                blnRetVal = true;
            }
            catch (Exception)
            {
                // Errors are not logged here; the caller only sees false.
                blnRetVal = false;
            }
            finally
            {
                _filePath = null;
                emailItem = null;
                mailconvertLib = null;
            }
            return blnRetVal;
        }

        private int processEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem, int p_attachmentSize)
        {
            // Walks an item's attachments recursively, adding up sizes and unwrapping embedded
            // messages. An embedded attachment records its message offset, has its EmailItemWorker
            // wrapper replaced by the Mail inside, adds that mail's Size and then its own
            // attachments; other attachments add their byte length. A mail with a 1000-byte file
            // and an embedded mail of Size 5000 holding a 200-byte file gives 6200. On error the
            // running total is returned.
            try
            {
                if (p_oGenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_oGenericItem.Attachments.Count; i++)
                    {
                        TORTEZA.SysMessagingItems.Attachment eAttach = (TORTEZA.SysMessagingItems.Attachment)p_oGenericItem.Attachments[i];

                        if (eAttach != null)
                        {
                            if (eAttach.IsEmbeded)
                            {

                                // The offset is stored under the attachment's original id, before
                                // any raise method replaces that id.
                                this.m_embededAttachmentOffset[eAttach.Attachment_ID.m_strAttachmentID] = ((EmailItemWorker)(eAttach.EmbeddedMessage)).m_edbMessageOffset;

                                eAttach.EmbeddedMessage = ((EmailItemWorker)(eAttach.EmbeddedMessage)).m_objMail;

                                TORTEZA.SysMessagingItems.Mail embedEmail = (TORTEZA.SysMessagingItems.Mail)eAttach.EmbeddedMessage;

                                // The embedded mail's own Size counts, and its nested attachments
                                // are added on top.
                                p_attachmentSize = p_attachmentSize + embedEmail.Size;
                                p_attachmentSize = this.processEmbededAttachment(embedEmail, p_attachmentSize);

                            }
                            else if (eAttach.AsArray != null)
                            {
                                p_attachmentSize = p_attachmentSize + eAttach.AsArray.Length;
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return p_attachmentSize;

        }

        private int checkEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericMsgItem)
        {
            // Starts a fresh embedded-offset map for one item and runs the recursive walk from
            // zero, returning the total size. The map is an instance field, so it holds only the
            // item checked last, and the matching raise call must follow before another item is
            // checked.
            int intTotalAttachment = 0;
            try
            {
                this.m_embededAttachmentOffset = new Hashtable();

                intTotalAttachment = this.processEmbededAttachment(p_oGenericMsgItem, 0);
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return intTotalAttachment;

        }

        /// <summary>
        /// This internal method raises attachment event.
        /// </summary>
        /// <param name="p_emailItem">The email item.</param>
        /// <param name="p_mailBoxId">The mail box id.</param>
        /// <param name="p_folderId">The folder id.</param>
        /// <param name="p_mailId">The mail id.</param>
        /// <param name="p_attachOffsetList">The attachment offset list.</param>
        private void raiseAttachmentEvent(TORTEZA.SysMessagingItems.Mail p_emailItem, string p_mailBoxId, string p_folderId, string p_mailId, ArrayList p_attachOffsetList)
        {
            // Gives each attachment of a mail its full AttachmentID (reader GUID, mailbox, folder,
            // mail id, original attachment id), sets display details and raises it, then registers
            // attachment offsets in the master hash so GetAttachment can reread them. Entries
            // already in the master hash are kept.
            try
            {

                //Initialize rcovery by attachment id 
                if (p_emailItem.Attachments != null)
                {
                    // Without an eGetAttachment subscriber this whole loop is skipped, so embedded
                    // message offsets are not registered, while the offset list below still is.
                    if (eGetAttachment != null)
                    {
                        foreach (TORTEZA.SysMessagingItems.Attachment eTemp in p_emailItem.Attachments)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }

                            if (eTemp.IsEmbeded)
                            {
                                TORTEZA.SysMessagingItems.Mail embedObj = (TORTEZA.SysMessagingItems.Mail)eTemp.EmbeddedMessage;

                                // The original attachment id keys both maps, so registration has
                                // to happen before Attachment_ID is replaced below.
                                if (!m_masterAttachmentOffsetHash.ContainsKey(eTemp.Attachment_ID.m_strAttachmentID))
                                {
                                    this.m_masterAttachmentOffsetHash[eTemp.Attachment_ID.m_strAttachmentID] =
                                                        this.m_embededAttachmentOffset[eTemp.Attachment_ID.m_strAttachmentID];
                                }

                            }
                            string temp = eTemp.Attachment_ID.m_strAttachmentID;
                            eTemp.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, temp);

                            // Embedded messages are presented as .eml attachments; other
                            // attachments get FileSize from their byte array when it is present.
                            if (eTemp.IsEmbeded)
                            {
                                eTemp.Extension = ".eml";
                            }
                            else
                            {
                                if (eTemp.AsArray != null)
                                    eTemp.FileSize = eTemp.AsArray.Length;
                            }
                            if (eGetAttachment != null)
                                eGetAttachment(eTemp);
                        }
                    }
                }

                // Offsets from the item's list are added first-wins by attachment id.
                if (p_attachOffsetList != null)
                {
                    foreach (AttachmentOffset edbAttachmentOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        if (!m_masterAttachmentOffsetHash.ContainsKey(edbAttachmentOffset.m_attachmentId))
                        {
                            this.m_masterAttachmentOffsetHash[edbAttachmentOffset.m_attachmentId] = edbAttachmentOffset;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// This internal method raises attachment event.
        /// </summary>
        /// <param name="p_GenericItem">The Generic item.</param>
        /// <param name="p_mailBoxId">The mail box id.</param>
        /// <param name="p_folderId">The folder id.</param>
        /// <param name="p_mailId">The mail id.</param>
        /// <param name="p_attachOffsetList">The attachment offset list.</param>
        private void raiseAttachmentEventObj(TORTEZA.SysMessagingItems.GenericMessageItem p_GenericItem, string p_mailBoxId,
                                                string p_folderId, string p_mailId, ArrayList p_attachOffsetList, IPMClassType p_objType)
        {
            // Same as raiseAttachmentEvent for non-mail items, except that the new AttachmentID
            // also carries the item class, such as journal or task.
            try
            {

                //Initialize rcovery by attachment id 
                if (p_GenericItem.Attachments != null)
                {
                    if (eGetAttachment != null)
                    {
                        foreach (TORTEZA.SysMessagingItems.Attachment eTemp in p_GenericItem.Attachments)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }

                            if (eTemp.IsEmbeded)
                            {
                                TORTEZA.SysMessagingItems.Mail embedObj = (TORTEZA.SysMessagingItems.Mail)eTemp.EmbeddedMessage;

                                if (!m_masterAttachmentOffsetHash.ContainsKey(eTemp.Attachment_ID.m_strAttachmentID))
                                {
                                    this.m_masterAttachmentOffsetHash[eTemp.Attachment_ID.m_strAttachmentID] =
                                                        this.m_embededAttachmentOffset[eTemp.Attachment_ID.m_strAttachmentID];
                                }

                            }
                            string temp = eTemp.Attachment_ID.m_strAttachmentID;
                            eTemp.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, temp, p_objType);

                            if (eTemp.IsEmbeded)
                            {
                                eTemp.Extension = ".eml";
                            }
                            else
                            {
                                if (eTemp.AsArray != null)
                                    eTemp.FileSize = eTemp.AsArray.Length;
                            }
                            if (eGetAttachment != null)
                                eGetAttachment(eTemp);
                        }
                    }
                }


                if (p_attachOffsetList != null)
                {
                    foreach (AttachmentOffset edbAttachmentOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        if (!m_masterAttachmentOffsetHash.ContainsKey(edbAttachmentOffset.m_attachmentId))
                        {
                            this.m_masterAttachmentOffsetHash[edbAttachmentOffset.m_attachmentId] = edbAttachmentOffset;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }



        /// <summary>
        /// This method gracefully stops all the running threads. and also saves the current context 
        /// explressing important variables used by algorithem.
        /// </summary>
        /// <returns>returns true if scanning was succesfull, false otherwise</returns>
        public Boolean StopProcess()
        {
            // Sets the shared stop flag and returns true at once. Running loops see it at their
            // next check and finish early, and most later reads return at once until Reset clears
            // it.
            this.raiseStopEvent(true);
            return true;
        }

        /// <summary>
        /// This method reset all the variables that need to be restored when the class is re-used.
        /// </summary>
        public void Reset()
        {
            // Clears the stop flag only; mapping tables, offsets and folder counters keep their
            // values.
            this.raiseStopEvent(false);
        }

        /// <summary>
        /// This internal method raises the stop event, so that all the threads running stop
        /// their execution.
        /// </summary>
        /// <param name="p_raiseEvent">if set to <c>true</c> [p_raise event].</param>
        internal void raiseStopEvent(Boolean p_raiseEvent)
        {
            try
            {
                // The flag lives in the shared state, so every component holding the same
                // ApplicationVariables sees it, and Serialize saves it with that state.
                this.m_appVariables.isStopEventRaised = p_raiseEvent;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        #endregion

        #region IReader2

        /// <summary>
        /// Item events for appointments, contacts, tasks, notes and journals, raised by the raise
        /// methods during folder reads and by the list methods for rereads by id.
        /// </summary>
        public event CalendarFound eventCalendarFound;

        public event ContactFound eventContactFound;

        public event TaskFound eventTaskFound;

        public event NoteFound eventNoteFound;

        public event JournalFound eventJournalFound;

        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            // Thin wrapper around readJournal that returns null on any error without logging here;
            // the note, task, contact, appointment and mail wrappers below work the same way.
            JournalItem p_objJournalRet = null;

            try
            {
                p_objJournalRet = readJournal(p_objJournalID, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return p_objJournalRet;

        }

        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem oNoteItem = null;
            try
            {
                oNoteItem = readNote(p_objNoteID, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return oNoteItem;

        }

        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            TaskItem p_TaskItem = null;
            try
            {
                p_TaskItem = readTask(p_objTaskID, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return p_TaskItem;
        }

        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem p_ContactItem = null;
            try
            {
                p_ContactItem = readContact(p_objContactID, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return p_ContactItem;
        }

        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            AppointmentItem p_CalItem = null;
            try
            {
                p_CalItem = readCalendar(p_objCalendarID, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return p_CalItem;
        }

        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail p_Mail = null;
            try
            {
                p_Mail = readMail(p_objMailId, p_objGetParams);

            }
            catch (Exception)
            {

            }
            return p_Mail;
        }

        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            // Rereads each id and raises eventContactFound; the count includes only items raised
            // to a subscriber. A null array throws in the foreach, is logged, and 0 is returned; a
            // null id goes to readContact, which returns null for it.
            UInt32 uiRetVal = 0;
            try
            {
                ContactItem oContact;

                foreach (ContactID objId in p_objContactIDs)
                {
                    oContact = readContact(objId, p_objGetParams);
                    if (oContact != null && eventContactFound != null)
                    {
                        eventContactFound(oContact);
                        uiRetVal++;
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            // Appointment list with the same pattern; readCalendar applies the params' filter and
            // ICS output for each id.
            UInt32 uiRetVal = 0;

            try
            {
                AppointmentItem oCalender;
                foreach (AppointmentID objId in p_objCalendarIDs)
                {
                    oCalender = readCalendar(objId, p_objGetParams);
                    if (oCalender != null && eventCalendarFound != null)
                    {
                        eventCalendarFound(oCalender);
                        uiRetVal++;
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            // Note list with the same pattern, raising eventNoteFound for each note found.
            UInt32 uiRetVal = 0;
            try
            {
                NoteItem oNote;

                foreach (NoteID objId in p_objNotesIDs)
                {
                    oNote = readNote(objId, p_objGetParams);
                    if (oNote != null && eventNoteFound != null)
                    {
                        eventNoteFound(oNote);
                        uiRetVal++;
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            // Task list with the same pattern; readTask applies the params' filter for each id.
            UInt32 uiRetVal = 0;
            try
            {
                TaskItem oTask;

                foreach (TaskID objId in p_objTaskIDs)
                {
                    oTask = readTask(objId, p_objGetParams);
                    if (oTask != null && eventTaskFound != null)
                    {
                        eventTaskFound(oTask);
                        uiRetVal++;
                    }

                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            // Journal list with the same pattern, raising eventJournalFound for each journal
            // found.
            UInt32 uiRetVal = 0;

            try
            {
                JournalItem oJournal;

                foreach (JournalID objId in p_objJournalIDs)
                {
                    oJournal = readJournal(objId, p_objGetParams);
                    if (oJournal != null && eventJournalFound != null)
                    {
                        eventJournalFound(oJournal);
                        uiRetVal++;
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return uiRetVal;
        }

        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // Mail list with GetParams, so filtering and the EML rule follow the params. The stop
            // check follows each read, and errors end the loop silently with the count so far
            // returned.
            UInt32 uiRetVal = 0;
            Mail emailItem;
            try
            {

                foreach (MailID objMailId in p_objMailId)
                {
                    emailItem = GetMail(p_objGetParams, objMailId);

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    if (emailItem != null && eGetMail != null)
                    {
                        eGetMail(emailItem);
                        uiRetVal++;
                    }
                }

            }
            catch (Exception)
            {
            }
            return uiRetVal;
        }

        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // processFolderItems catches its own errors, so no handler is needed here.
            UInt32 uiFolderCnt = 0;
            uiFolderCnt = processFolderItems(p_objFolderIds, p_objGetParams);
            return uiFolderCnt;
        }
        #endregion
    }
}
