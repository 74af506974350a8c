/*
 * Reads a mailbox database file and hands its mailboxes, folders, items and attachments to a
 * caller through events and ID-based Get calls. A normal or advance Scan fills the shared
 * application variables with table, mailbox and folder data. It then walks every folder tree
 * depth-first, raising folder events; an advance scan also reads each folder's messages during
 * that walk. Each recovered item adds a row to a master mapping table and an offset entry under
 * its ID, which later Get calls use to reload it. Serialize saves this state, the deserializing
 * constructor restores it, and a shared stop flag polled throughout lets a caller end work early.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using log4net;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using System.Runtime.Serialization.Formatters.Binary;
using TORTEZA.Reader.Reader2;
using Oyster.Math;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Implements the reader interfaces over one database file. Serialize and DeSerialize write and
    /// read only chosen fields: the reader GUID, the mapping table, both offset tables and the
    /// application variables. Other fields, such as the event handlers and the folder counters, are
    /// not saved.
    /// </summary>
    [Serializable]
    public class Edb2007 : EdbEngine.IEDBEngine, IReader2, IReader
    {
        #region Declarations

        /// <summary>
        /// Shared state for the whole reader: paths, page sizes, table maps, mailbox and folder
        /// collections, scan options and the stop flag. The same instance is handed to EdbHelper,
        /// EdbTable and the item workers, so every part reads one set of values. DeSerialize
        /// replaces the instance as a whole.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;

        bool g_bVerifyUnicode = true;

        public bool VerifyUnicode
        {
            get { return g_bVerifyUnicode; }
            set { g_bVerifyUnicode = value; }
        }

        #region Events

        /// <summary>
        /// Results reach the caller only through these events, and every raise is guarded by a null
        /// check. With no handler attached, the matching item is still read but not delivered, and
        /// the list methods do not count it.
        /// </summary>
        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event AttachmentFound eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;

        #endregion
        #region Member Variables

        /// <summary>
        /// Created in each constructor around m_appVariables. Scan uses it to run an advance scan
        /// and hooks its updateScanStatus event to pass progress on.
        /// </summary>
        internal EdbHelper m_objHelper = null;
        /// <summary>
        /// Identity of this reader instance. Its string form is the first part of every mailbox,
        /// folder, item and attachment ID built here and of each EML file name, so IDs from one
        /// reader stay apart from another's. DeSerialize restores it, so IDs handed out before
        /// saving still match.
        /// </summary>
        internal Guid m_GUID;

        public Guid m_ReaderGuid
        {
            get { return this.m_GUID; }
            set { this.m_GUID = value; }
        }

        /// <summary>
        /// Destination folder for EML and ICS output. Scan refuses to run while it is empty, and
        /// readMail and processMail build EML paths under it.
        /// </summary>
        internal string m_strFolderPath = "";

        public string m_strDestFolderPath
        {
            get { return this.m_strFolderPath; }
            set { this.m_strFolderPath = value; }
        }

        /// <summary>
        /// Path of the source database as reported to the caller. It is kept beside m_strEdbPath,
        /// which is the value Scan copies into m_appVariables.
        /// </summary>
        internal string m_strSrcFile = "";

        public string m_strSrcFilePath
        {
            get { return this.m_strSrcFile; }
            set { this.m_strSrcFile = value; }
        }

        /// <summary>
        /// Progress counters for an advance scan. getTotalFolderCount and the counting addSubNodes
        /// overloads build the total; readFoldersForAdvanceScan raises the current count after each
        /// folder and turns the pair into a percentage.
        /// </summary>
        internal int m_totalFoldersInEDB = 0;
        internal int m_currentFolderCountInEDB = 0;

        /// <summary>
        /// Shared by all instances and set once by the static constructor.
        /// </summary>
        internal static ILog m_objLogFile;
        private System.IO.FileStream m_fileStream;

        #endregion

        #region Member Variables For Serialise/deserialise

        /// <summary>
        /// Maps an item's message ID to the EdbMessageOffset that its process method stored during
        /// scanning. The read methods take the ID from a mapping-table row and look the offset up
        /// here to load the item again.
        /// </summary>
        internal System.Collections.Hashtable m_masterMessageOffsetHash = new System.Collections.Hashtable();
        /// <summary>
        /// One row per recovered item, with the columns MessageID, FolderID, MailboxID and
        /// EmlFilePath in that order, as created by initMasterDataTables. The read methods index
        /// ItemArray by position, so the column order must not change. A fresh table replaces it at
        /// the start of every folder walk that is not a deserialize call.
        /// </summary>
        internal System.Data.DataTable m_masterMessageMappingTable = new DataTable();
        /// <summary>
        /// Maps attachment IDs to where each attachment can be reread. The value is an
        /// AttachmentOffset for a plain attachment or an EdbMessageOffset for an embedded message,
        /// and GetAttachment tells the two apart by the stored object's type name. The first entry
        /// stored for an ID is kept; later ones are ignored.
        /// </summary>
        internal System.Collections.Hashtable m_masterAttachmentOffsetHash = new System.Collections.Hashtable();
        /// <summary>
        /// Scratch table filled by processEmbededAttachment with the message offsets of the
        /// embedded messages in the item last checked. The raise-attachment methods copy entries
        /// from it into m_masterAttachmentOffsetHash. checkEmbededAttachment replaces it on every
        /// call, so it only ever describes one item.
        /// </summary>
        internal System.Collections.Hashtable m_embededAttachmentOffset = null;


        /// <summary>
        /// Path of the database file. Scan copies it into m_appVariables before reading.
        /// </summary>
        public string m_strEdbPath = "";
        /// <summary>
        /// Guards Select and Rows.Add on m_masterMessageMappingTable. A DataTable does not support
        /// a write running alongside other access.
        /// </summary>
        internal object lock_masterMsgMappingTable = new object();
        #endregion

        #endregion

        #region Constructors
        static Edb2007()
        {
            // Obtains the named log4net logger once for the type, before any instance exists.
            m_objLogFile = LogManager.GetLogger("EDB Engine");
        }

        /// <summary>
        /// Edb2007 DLL
        /// </summary>
        /// <param name="p_strkey"></param>
        public Edb2007(string p_strkey)
        {
            // Builds a reader with empty state and no paths or page sizes. The offset tables and
            // mapping table are created again here, replacing the instances made by the field
            // initializers.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();

            // The key must be non-empty and equal to one fixed literal. Any other value ends
            // construction with an exception before logging is configured or the helper is
            // created.
            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            // string.Equals(string) compares ordinally and with case, so a copy of the literal in
            // different letter case is rejected.
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }
            // Loads the log4net settings from the application configuration before the helper
            // starts logging.
            log4net.Config.XmlConfigurator.Configure();
            m_objHelper = new EdbHelper(m_appVariables);
        }
        /// <summary>
        /// Edb2007 DLL
        /// </summary>
        /// <param name="p_strEdbPath"></param>
        /// <param name="p_strDestFolderPath"></param>
        /// <param name="p_edbPageSize"></param>
        /// <param name="p_strkey"></param>
        public Edb2007(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
        {
            // Prepares a reader for a fresh scan of the file at p_strEdbPath, with output going to
            // p_strDestFolderPath and pages of p_edbPageSize bytes. The key check matches the
            // other constructors.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();

            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }

            // A new GUID is made for each instance and copied into m_appVariables, so the table
            // readers build IDs with the same value as this class.
            m_ReaderGuid = Guid.NewGuid();
            m_appVariables.m_ReaderGuid = m_ReaderGuid;
            // Both the shared variables and the properties of this class hold the paths, because
            // Scan and the read methods read them from different places.
            m_appVariables.m_strDestFolderPath = p_strDestFolderPath;

            m_strDestFolderPath = p_strDestFolderPath;
            m_strEdbPath = p_strEdbPath;
            m_strSrcFilePath = p_strEdbPath;
            m_appVariables.m_strEdbPath = p_strEdbPath;

            // The streaming file is expected beside the database with the same base name.
            string directoryPath = System.IO.Path.GetDirectoryName(p_strEdbPath);
            string fileName = System.IO.Path.GetFileName(p_strEdbPath);

            //.EDB is replaced by .STM
            if (fileName.Contains(".edb"))
                fileName = fileName.Replace(".edb", ".stm");
            else
                if (fileName.Contains(".EDB"))
                fileName = fileName.Replace(".EDB", ".STM");

            // The STM path joins the directory and the new name with one backslash. For example,
            // D:\Data\priv1.edb gives D:\Data\priv1.stm, and D:\Data\PRIV1.EDB gives
            // D:\Data\PRIV1.STM; the lower-case form is tried first.
            m_appVariables.strStmPath = directoryPath + "\\" + fileName;

            // Every page is treated as a 40-byte header followed by a body. With a page size of
            // 8192, the body size is 8192 - 40 = 8152.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 40;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;

            log4net.Config.XmlConfigurator.Configure();
        }
        /// <summary>
        /// Edb2007 DLL
        /// </summary>
        /// <param name="p_objDeSerialiseParams"></param>
        /// <param name="p_edbPageSize"></param>
        /// <param name="p_strkey"></param>
        public Edb2007(DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
        {
            // Rebuilds a reader from a file written by Serialize, then lets the caller override
            // the destination and source paths. The page settings applied first are overwritten,
            // because DeSerialize replaces m_appVariables as a whole and the stored values take
            // over.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_masterMessageOffsetHash = new Hashtable();
            m_masterMessageMappingTable = new DataTable();
            m_masterAttachmentOffsetHash = new Hashtable();


            if (string.IsNullOrEmpty(p_strkey))
            {
                throw new ArgumentNullException(p_strkey);
            }

            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
            {
                throw new Exception();
            }

            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 40;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();

            // The result of DeSerialize is not checked here. A missing file returns false before
            // anything is cleared, which keeps the fresh state built above. A failure before the
            // application variables are read leaves m_appVariables null, and the next access then
            // throws out of the constructor.
            DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath);

            // An empty override keeps the path stored in the file. Either way, the public path
            // property is refreshed from m_appVariables.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
            {
                m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
            }
            m_strDestFolderPath = m_appVariables.m_strDestFolderPath;


            // The same rule applies to the source path. m_strEdbPath itself is not set by this
            // constructor.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
            {
                m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
            }
            m_strSrcFilePath = m_appVariables.m_strEdbPath;
        }

        #endregion

        #region Serialise/deserialise
        /// <summary>
        /// To  Serialise
        /// </summary>
        /// <param name="f_filePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Serialize(string f_filePath)
        {
            // Writes five objects in a fixed order: reader GUID, mapping table, message offset
            // table, attachment offset table and application variables. DeSerialize reads them
            // back in the same order, so the two methods must change together. Returns false for
            // an empty path or on any error, which is logged; the stream is closed in every case.
            Stream orclStreamWriter = null;
            try
            {
                BinaryFormatter oFormatter = new BinaryFormatter();

                if (string.IsNullOrEmpty(f_filePath))
                {
                    return false;
                }

                // FileMode.Create replaces any file already at the path.
                orclStreamWriter = File.Open(f_filePath, FileMode.Create);

                //Serialise guid
                oFormatter.Serialize(orclStreamWriter, m_ReaderGuid);

                //Serialise datatable
                oFormatter.Serialize(orclStreamWriter, m_masterMessageMappingTable);

                //Serialise master message offset hashtable
                oFormatter.Serialize(orclStreamWriter, m_masterMessageOffsetHash);

                //Serialise master attchment hashtable
                oFormatter.Serialize(orclStreamWriter, m_masterAttachmentOffsetHash);

                //Serialise application variables
                m_appVariables.m_oleDbObjects = null;
                // Because m_oleDbObjects was cleared just above, the OLE DB objects are left out
                // of the stream. The field stays null on this live instance afterwards, and
                // DeSerialize reopens the leaf-page connection when it needs one.
                oFormatter.Serialize(orclStreamWriter, m_appVariables);

                return true;
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return false;
            }
            finally
            {
                if (orclStreamWriter != null)
                {
                    orclStreamWriter.Close();
                }
            }
        }

        /// <summary>
        /// To DeSerialise
        /// </summary>
        /// <param name="f_filePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeSerialize(string f_filePath)
        {
            // Restores the state written by Serialize. Returns false for an empty or missing path
            // without touching the current state, and false after logging on any read error.
            Stream orclStreamReader = null;
            try
            {
                BinaryFormatter oFormatter = new BinaryFormatter();
                // The binder limits the types the formatter may create to
                // EdbReaderFactory.StateTypes. A stream that names any other type fails, is
                // logged, and gives false.
                oFormatter.Binder = new AllowedTypesBinder(EdbReaderFactory.StateTypes);

                if (string.IsNullOrEmpty(f_filePath))
                {
                    return false;
                }

                if (!File.Exists(f_filePath))
                {
                    return false;
                }

                // From here on, the old state is dropped before reading. If reading fails
                // part-way, the fields not yet read stay null and the method returns false.
                m_appVariables = null;
                m_masterMessageMappingTable = null;
                m_masterMessageOffsetHash = null;
                m_masterAttachmentOffsetHash = null;

                orclStreamReader = File.Open(f_filePath, FileMode.Open);
                //DeSerialise guid
                m_ReaderGuid =(Guid) oFormatter.Deserialize(orclStreamReader);

                //DeSerialise datatable
                m_masterMessageMappingTable =(System.Data.DataTable) oFormatter.Deserialize(orclStreamReader);

                //DeSerialise master message offset hashtable
                m_masterMessageOffsetHash = (System.Collections.Hashtable)oFormatter.Deserialize(orclStreamReader);

                //DeSerialise master attchment hashtable
                m_masterAttachmentOffsetHash =(System.Collections.Hashtable) oFormatter.Deserialize(orclStreamReader);

                //DeSerialise application variables
                m_appVariables = (EdbEngine.ApplicationVariables)oFormatter.Deserialize(orclStreamReader);

                // A stop flag saved as true would make every loop end at once, so it is cleared
                // after loading.
                raiseStopEvent(false);

                // Only an advance scan that recorded leaf pages, and whose side database file
                // still exists, gets its connection reopened. In every other case the restored
                // state is used without one.
                if ((m_appVariables.m_bIsAdvanceScan && m_appVariables.m_hshLeafPages.Count > 0) && (File.Exists(m_appVariables.DBPath)))
                {
                    LeafNodeDictionaryCollection<Oyster.Math.IntX, int>.createDBConnetion(m_appVariables);
                }
                return true;
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return false;
            }
            finally
            {
                if (orclStreamReader != null)
                {
                    orclStreamReader.Close();
                }
            }
        }

        #endregion

        #region Get Mailbox/s

        /// <summary>
        /// To Get All Mailboxes from EDB
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetAllMailBoxes()
        {
            // Raises eGetMailbox for each mailbox found by the last scan and returns how many were
            // raised. In a public folder scan there is at most one store, taken from slot 0 of
            // hshEDBPublicFolder and flagged as a public store; otherwise each hshMailbox entry
            // gives one mailbox. With no handler attached, nothing is raised and 0 is returned. An
            // error stops the loop and returns the count so far.
            uint uiMailboxCnt = 0;
            try
            {
                if (m_appVariables.isPublicFolderScan)
                {
                    EDBPublicFolder objPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];

                    //check again
                    if (objPublicFolder != null && this.eGetMailbox != null)
                    {
                        Mailbox publicStore = new Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), objPublicFolder.strPublicFolderId), objPublicFolder.Name);
                        publicStore.m_isPublicStore = true;
                        this.eGetMailbox(publicStore);
                        uiMailboxCnt++;
                    }
                }
                else
                {
                    foreach (string strMailboxKey in m_appVariables.hshMailbox.Keys)
                    {
                        EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[strMailboxKey];
                        if (this.eGetMailbox != null)
                        {

                            Mailbox TORTEZAMailbox = new Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), objMailbox.strMailBoxId), objMailbox.strMailBoxName);
                            this.eGetMailbox(TORTEZAMailbox);
                            uiMailboxCnt++;
                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            return uiMailboxCnt;
        }

        #endregion

        #region Get Folder/s
        /// <summary>
        /// To Get All Folders Of A Mailbox
        /// </summary>
        /// <param name="p_objMailBoxId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            // Walks the folders of one mailbox again and raises eGetFolder for each one, using the
            // deserialize form of readMailboxFolders. That form keeps the mapping table, raises no
            // mailbox event, and reads only the mailbox named by p_objMailBoxId; in a public
            // folder scan the ID is not used. The return value stays 0, so folders reach the
            // caller through events only.
            uint retValue = 0;
            try
            {
                //read mailbox facility for specific mailbox is not maintained
                readMailboxFolders(m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());

            }
            return retValue;
        }

        #endregion

        #region Get Attachment/s

        /// <summary>
        /// To Get Attachment
        /// </summary>
        /// <param name="p_attachmentID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Attachment GetAttachment(AttachmentID p_attachmentID)
        {
            // Rereads one attachment from the offset stored under its ID during scanning. Returns
            // null for a null ID, an ID never stored, a raised stop flag, or any read failure.
            Attachment retValue = null;
            object m_objOffsetAttachment;

            try
            {
                if (p_attachmentID != null)
                {
                    m_objOffsetAttachment = (object)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                    if (m_objOffsetAttachment != null)
                    {
                        // The stored object's type name decides how it is read. An
                        // AttachmentOffset names its own attachment ID and table. An
                        // EdbMessageOffset marks an embedded message, which is read by the
                        // requested attachment ID; a table name of "Msg" is passed on as the
                        // literal "1-23", and any other table name is passed as stored.
                        switch (m_objOffsetAttachment.GetType().Name.ToUpper())
                        {
                            case "ATTACHMENTOFFSET":
                                EdbEngine.AttachmentOffset objAttachOffset = (EdbEngine.AttachmentOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                if (objAttachOffset != null)
                                {
                                    // A raised stop flag returns null before any reading. An
                                    // unsuccessful read also leaves null.
                                    if (m_appVariables.isStopEventRaised)
                                        return retValue;
                                    else
                                        //if attachment reading is successful
                                        if (EdbAttachment.GetAttachment(objAttachOffset.m_attachmentId, false, objAttachOffset.m_TableName, out retValue, m_appVariables))
                                        {
                                        }
                                        else
                                        {
                                            //if not, return null
                                            retValue = null;
                                        }
                                }
                                break;
                            case "EDBMESSAGEOFFSET":
                                EdbEngine.EdbMessageOffset objEmbedAttachOffset = (EdbEngine.EdbMessageOffset)m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                                if (objEmbedAttachOffset.m_TableName == "Msg")
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, "1-23", out retValue, m_appVariables);
                                }
                                else
                                {
                                    EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, objEmbedAttachOffset.m_TableName, out retValue, m_appVariables);
                                }
                                break;

                        }
                        // If no branch produced an attachment, retValue is null here and the
                        // dereference throws. The catch logs it and null is returned.
                        retValue.Attachment_ID = p_attachmentID;

                        // An embedded message arrives wrapped in an EmailItemWorker. It is swapped
                        // for the worker's mail, and checkEmbededAttachment then does the same for
                        // any messages nested inside that mail.
                        if (retValue.IsEmbeded)
                        {
                            retValue.EmbeddedMessage = ((EmailItemWorker)retValue.EmbeddedMessage).m_objMail;

                            TORTEZA.SysMessagingItems.Mail objMsg = (TORTEZA.SysMessagingItems.Mail)retValue.EmbeddedMessage;
                            checkEmbededAttachment(objMsg);
                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// To Get Attachments
        /// </summary>
        /// <param name="p_objAttachmentIds"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            // Fetches each ID through GetAttachment and raises eGetAttachment for every non-null
            // result, returning how many were raised. With no handler attached, nothing is read
            // and 0 is returned. Null IDs are skipped, a failure on one ID is logged and the loop
            // moves on, and a raised stop flag ends the loop.
            try
            {
                uint uiTotalAttachmentCount = 0;
                if (this.eGetAttachment != null)
                {
                    if (p_objAttachmentIds != null && p_objAttachmentIds.Length > 0)
                    {
                        foreach (AttachmentID objAttID in p_objAttachmentIds)
                        {
                            if (m_appVariables.isStopEventRaised)
                                break;
                            if (objAttID != null)
                            {
                                try
                                {
                                    Attachment oAttachment = null;
                                    // GetAttachment already catches its own errors and returns
                                    // null, so the inner catch mostly sees exceptions thrown by
                                    // the caller's handler.
                                    oAttachment = GetAttachment(objAttID);
                                    if (oAttachment != null)
                                    {
                                        this.eGetAttachment(oAttachment);
                                        uiTotalAttachmentCount++;
                                    }
                                    oAttachment = null;
                                }
                                catch (Exception v_edbEx)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                                }
                            }
                        }
                    }
                }
                return uiTotalAttachmentCount;
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return 0;
            }
        }        
        #endregion

        #region Get Journal,Note,Task,Appointment,Contact,Email and There List

        /// <summary>
        /// To Escape A Value Used In A DataTable Filter
        /// </summary>
        /// <param name="p_value"></param>
        /// <returns></returns>
        private static string escapeFilterValue(string p_value)
        {
            // Doubles each single quote so the value stays one literal inside a quoted DataTable
            // filter. For example, ab'cd becomes ab''cd, giving the filter MessageID = 'ab''cd'.
            // Null passes through as null.
            return p_value == null ? null : p_value.Replace("'", "''");
        }

        /// <summary>
        /// Reloads one journal item by its message ID. The first mapping-table row for the ID
        /// supplies the stored offset and the mailbox and folder the item belongs to.
        /// getMessageFromOffset loads the message, and the journal is then taken from
        /// EdbJounal.m_hshJournalMap under the same ID. Returns null for a null ID, a raised stop
        /// flag, an ID with no row, or any failure, including a missing map entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private JournalItem readJournal(JournalID p_objJournalId, GetParams p_oGetParams)
        {
            JournalItem retValue = null;
            EdbJounal objJournal = null;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;

            try
            {
                if (p_objJournalId != null)
                {
                    strEDBMessageId = p_objJournalId.strJournalID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    //look for whether this message exists in master hashtable
                    lock (lock_masterMsgMappingTable)
                    {
                        // The filter is built from the escaped ID. Select runs under the table
                        // lock because the process methods may be adding rows at the same time.
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        // Row positions follow initMasterDataTables: [0] MessageID keys the offset
                        // table, while [2] MailboxID and [1] FolderID feed findFolder in that
                        // order.
                        object[] foundRow = foundMessages[0].ItemArray;

                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        //convert this message into a object
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }

                        objJournal = (EdbJounal)EdbJounal.m_hshJournalMap[strEDBMessageId];
                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());
                        //added for attachments of journal scanning
                        checkEmbededAttachment(objJournal.m_oJournal);
                        // Attachments are announced, and their offsets registered, only when the
                        // folder was found. The item is still returned when the folder was not
                        // found, just without a folder path.
                        if (objJournal.m_oJournal != null && objEdbFolder != null)
                        {
                            raiseAttachmentEventObj(objJournal.m_oJournal, p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objJournal.m_attachOffsetList, IPMClassType.ipmActivity);
                        }
                        retValue = objJournal.m_oJournal;
                        retValue.Journal_ID = p_objJournalId;
                        if (objEdbFolder != null)
                        {
                            retValue.FolderPath = objEdbFolder.FolderPath;
                        }
                        // The entry is removed once it has been handed back, so the static map
                        // does not keep the item. A later request for the same ID goes through its
                        // offset again.
                        EdbJounal.m_hshJournalMap.Remove(strEDBMessageId);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objJournal = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
            }
            return retValue;
        }

        /// <summary>
        /// Same lookup as readJournal, but for notes; the entry is read from EdbNote.f_hshNoteMap
        /// under the message-map lock. Returns null when the ID is null, the stop flag is raised,
        /// no row matches, or anything fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoteItem readNote(NoteID p_objNoteId, GetParams p_oGetParams)
        {
            NoteItem retValue = null;
            EdbNote objNote = null;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;

            try
            {
                if (p_objNoteId != null)
                {
                    strEDBMessageId = p_objNoteId.strNoteID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    //look for whether this message exists in master hashtable
                    lock (lock_masterMsgMappingTable)
                    {
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        object[] foundRow = foundMessages[0].ItemArray;
                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        //convert this message into a object
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            objNote = (EdbNote)EdbNote.f_hshNoteMap[strEDBMessageId];
                        }
                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());
                        //added for attachments of note scanning
                        checkEmbededAttachment(objNote.m_oNoteItem);
                        if (objNote.m_oNoteItem != null && objEdbFolder != null)
                        {
                            raiseAttachmentEventObj(objNote.m_oNoteItem, p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objNote.m_attachOffsetList, IPMClassType.ipmNote);
                        }
                        retValue = objNote.m_oNoteItem;
                        retValue.Note_ID = p_objNoteId;
                        if (objEdbFolder != null)
                        {
                            retValue.FolderPath = objEdbFolder.FolderPath;
                        }
                        EdbNote.f_hshNoteMap.Remove(strEDBMessageId);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objNote = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
            }
            return retValue;
        }

        /// <summary>
        /// Reloads a task the same way readJournal does, then runs the caller's filter before any
        /// attachment event is raised or the item is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TaskItem readTask(TaskID p_objTaskId, GetParams p_oGetParams)
        {
            TaskItem retValue = null;
            EdbTask objTask = null;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;

            try
            {
                if (p_objTaskId != null)
                {
                    strEDBMessageId = p_objTaskId.strTaskID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    lock (lock_masterMsgMappingTable)
                    {
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        object[] foundRow = foundMessages[0].ItemArray;
                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            objTask = (EdbTask)EdbTask.m_hshTaskMap[strEDBMessageId];
                        }
                        //Filter
                        SysReader2CommanMethods oCommanMethod = null;
                        try
                        {

                            // The filter runs only when GetParams carries an object filter flagged
                            // bIsEmailFilter. applyFilter sets bIsFilter to true for a task that
                            // passes, and a false result makes the method return null at once,
                            // with no attachment event. If applyFilter throws, the error is logged
                            // and the task is kept as if unfiltered.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool bIsFilter = false;
                                oCommanMethod = new SysReader2CommanMethods();
                                oCommanMethod.applyFilter(ref bIsFilter, p_oGetParams, (object)objTask.m_oTaskItem, MailItemType.MAILITEM);

                                if (!(bIsFilter))
                                {
                                    return null;
                                }
                            }
                        }
                        catch (Exception v_ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.StackTrace.ToString());
                        }
                        finally
                        {
                            oCommanMethod = null;
                        }


                        // Mailbox and folder come from columns [2] and [1] of the mapping row, the
                        // same as in the other read methods.
                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());

                        //added for attachments of task scanning
                        checkEmbededAttachment(objTask.m_oTaskItem);

                        if (objTask.m_oTaskItem != null && objEdbFolder != null)
                        {
                            raiseAttachmentEventObj(objTask.m_oTaskItem, p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objTask.m_attachOffsetList, IPMClassType.ipmTask);
                        }
                        retValue = objTask.m_oTaskItem;
                        retValue.Task_ID = p_objTaskId;
                        if (objEdbFolder != null)
                        {
                            retValue.FolderPath = objEdbFolder.FolderPath;
                        }
                        EdbTask.m_hshTaskMap.Remove(strEDBMessageId);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objTask = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
            }
            return retValue;
        }

        /// <summary>
        /// Reloads an appointment the same way readTask does, filtered as APPOINTMENTITEM. In file
        /// mode it also writes an ICS file for the appointment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TORTEZA.SysMessagingItems.AppointmentItem readCalendar(TORTEZA.SysMessagingItems.AppointmentID p_objCalendarId, GetParams p_oGetParams)
        {
            TORTEZA.SysMessagingItems.AppointmentItem retValue = null;
            EdbCalendar objCalendar = null;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;

            try
            {
                if (p_objCalendarId != null)
                {
                    strEDBMessageId = p_objCalendarId.strCalendarID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    lock (lock_masterMsgMappingTable)
                    {
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        object[] foundRow = foundMessages[0].ItemArray;
                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            objCalendar = (EdbCalendar)EdbCalendar.m_hshCalendarMap[strEDBMessageId];
                        }
                        //Filter
                        SysReader2CommanMethods oCommanMethod = null;

                        try
                        {
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool bIsFilter = false;
                                oCommanMethod = new SysReader2CommanMethods();
                                // The appointment is passed to the filter as an object. A false
                                // result returns null before the ICS file or attachment events.
                                oCommanMethod.applyFilter(ref bIsFilter, p_oGetParams, (object)objCalendar.m_oCalendar, MailItemType.APPOINTMENTITEM);

                                if (!(bIsFilter))
                                {
                                    return null;
                                }
                            }
                        }
                        catch (Exception v_ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.StackTrace.ToString());
                        }
                        finally
                        {
                            oCommanMethod = null;
                        }


                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());
                        //added for attachments of calendar scanning
                        checkEmbededAttachment(objCalendar.m_oCalendar);
                        TORTEZA.SysMessagingItems.AppointmentItem objAppointmentItem = objCalendar.m_oCalendar;
                        if (objAppointmentItem != null)
                        {
                            // Here the attachment event runs whenever the appointment exists; it
                            // reads objEdbFolder.strFolderID directly.
                            raiseAttachmentEventObj(objAppointmentItem, p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objCalendar.m_attachOffsetList, IPMClassType.ipmAppointment);
                        }
                        retValue = objAppointmentItem;
                        retValue.Appointment_ID = p_objCalendarId;
                        if (objEdbFolder != null)
                        {
                            retValue.FolderPath = objEdbFolder.FolderPath;
                        }

                        // ICS output is written only when the caller passed GetParams in
                        // Mode.FILE; with null GetParams no file is made. CreateIcsFile takes the
                        // item by ref, so retValue holds whatever that call leaves there.
                        if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(Mode.FILE))
                        {
                            //make ICS files   
                            oCommanMethod = new SysReader2CommanMethods();
                            oCommanMethod.CreateIcsFile(ref retValue, this.m_strDestFolderPath);
                            oCommanMethod = null;
                        }

                        EdbCalendar.m_hshCalendarMap.Remove(strEDBMessageId);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objCalendar = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
            }
            return retValue;
        }

        /// <summary>
        /// Reloads a contact the same way readJournal does. No filter is applied, and the folder
        /// path goes into the contact's FoldePath property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContactItem readContact(TORTEZA.SysMessagingItems.ContactID p_objContactId, GetParams p_oGetParams)
        {
            ContactItem retValue = null;
            EdbContact objContact = null;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;

            try
            {
                if (p_objContactId != null)
                {
                    strEDBMessageId = p_objContactId.strContactID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    lock (lock_masterMsgMappingTable)
                    {
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        object[] foundRow = foundMessages[0].ItemArray;
                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            objContact = (EdbContact)EdbContact.m_hshContactMap[strEDBMessageId];
                        }
                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());
                        //added for attachments
                        checkEmbededAttachment(objContact.m_oContact);
                        if (objContact.m_oContact != null)
                        {
                            raiseAttachmentEventObj(objContact.m_oContact, p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objContact.m_attachOffsetList, IPMClassType.ipmContact);
                        }
                        retValue = objContact.m_oContact;
                        retValue.Contact_ID = p_objContactId;
                        if (objEdbFolder != null)
                        {
                            retValue.FoldePath = objEdbFolder.FolderPath;
                        }
                        EdbContact.m_hshContactMap.Remove(strEDBMessageId);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objContact = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
            }
            return retValue;
        }

        /// <summary>
        /// Reloads one mail by its message ID, fills it from the folder's view table, applies the
        /// caller's filter, announces its attachments and writes its EML file when needed. Returns
        /// null for a null ID, a raised stop flag at any of its checks, an ID with no mapping row,
        /// a filtered-out mail, or any failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mail readMail(MailID p_objMailId, GetParams p_oGetParams)
        {
            TORTEZA.SysMessagingItems.Mail retValue = null;
            EmailItemWorker objEML = null;
            string emlFilePath = string.Empty;
            string strEDBMessageId = string.Empty;
            DataRow[] foundMessages = null;
            EdbEngine.EdbMessageOffset objEDBMsgOffset = null;
            EdbFolder objEdbFolder = null;
            MailManipulator objEMLFile = null;
            try
            {
                if (p_objMailId != null)
                {
                    objEMLFile = new MailManipulator();
                    strEDBMessageId = p_objMailId.m_strMailID;

                    if (m_appVariables.isStopEventRaised)
                        return retValue;

                    lock (lock_masterMsgMappingTable)
                    {
                        foundMessages = m_masterMessageMappingTable.Select("MessageID = '" + escapeFilterValue(strEDBMessageId) + "'");
                    }
                    if (foundMessages != null && foundMessages.Length > 0)
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The ID is first marked in m_hshMessageMap with
                            // RECOVER_AS_EDB_MESSAGE_OBJ. After getMessageFromOffset, the same key
                            // is read back as an EmailItemWorker. If the load leaves the marker in
                            // place, the cast throws, the catch logs it, and null is returned.
                            m_appVariables.m_hshMessageMap[strEDBMessageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        object[] foundRow = foundMessages[0].ItemArray;
                        objEDBMsgOffset = (EdbEngine.EdbMessageOffset)m_masterMessageOffsetHash[foundRow[0]];
                        if (objEDBMsgOffset != null)
                        {
                            getMessageFromOffset(objEDBMsgOffset);
                        }
                        //look into hashtable and find true value
                        //convert this message into a object

                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            objEML = (EmailItemWorker)m_appVariables.m_hshMessageMap[strEDBMessageId];
                        }

                        // The load can take time, so the stop flag is checked again before the
                        // folder lookup and the output steps.
                        if (m_appVariables.isStopEventRaised)
                            return retValue;
                        objEdbFolder = findFolder(foundRow[2].ToString(), foundRow[1].ToString());

                        //Feed properties from view table
                        if (objEdbFolder.m_dtabItems != null && objEdbFolder.m_dtabItems.Rows.Count > 0)
                        {
                            foundMessages = null;
                            foundMessages = objEdbFolder.m_dtabItems.Select("Id = '" + escapeFilterValue(strEDBMessageId) + "'");
                            if (foundMessages != null && foundMessages.Length > 0)
                            {
                                objEML.SetPropertiesFromViewTable(foundMessages[0]);
                            }
                        }

                        //Filter
                        SysReader2CommanMethods oCommanMethod = null;
                        try
                        {
                            // The mail is filtered as MAIL under the same rules as readTask: a
                            // false result returns null before any attachment event or EML file,
                            // and an error inside applyFilter keeps the mail.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool bIsFilter = false;
                                oCommanMethod = new SysReader2CommanMethods();
                                oCommanMethod.applyFilter(ref bIsFilter, p_oGetParams, (object)objEML.m_objMail,MailItemType.MAIL);

                                if (!(bIsFilter))
                                {
                                    return null;
                                }
                            }
                        }
                        catch (Exception v_ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_ex.StackTrace.ToString());
                        }
                        finally
                        {
                            oCommanMethod = null;
                        }

                        // The file name is the reader GUID and the message ID joined by an
                        // underscore. For example, destination D:\Out and ID 7A give
                        // D:\Out\<guid>_7A.eml. This path is set on the returned mail even when no
                        // file is written.
                        emlFilePath = m_strDestFolderPath + @"\" + m_ReaderGuid + "_" + strEDBMessageId + ".eml";

                        if (m_appVariables.isStopEventRaised)
                            return retValue;

                        // Embedded messages are unwrapped first, so their offsets are in
                        // m_embededAttachmentOffset when raiseAttachmentEvent copies them into the
                        // master table.
                        checkEmbededAttachment(objEML.m_objMail);
                        if (objEML.m_attachOffsetList != null)
                        {
                            raiseAttachmentEvent(objEML.m_objMail, p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, objEdbFolder.strFolderID, strEDBMessageId, objEML.m_attachOffsetList);
                        }

                        // An existing file is never rewritten. A missing one is created when
                        // GetParams is null, as it is from GetMail(MailID), or when GetParams asks
                        // for Mode.FILE; any other mode leaves the file absent.
                        if (!System.IO.File.Exists(emlFilePath))
                        {
                            bool cond = false;
                            if (p_oGetParams == null)
                            {
                                cond = true;
                            }
                            if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.FILE))
                            {
                                cond = true;
                            }
                            if (cond)
                            {
                                objEMLFile.convertEmailItemToEml(ref objEML.m_objMail, emlFilePath, this.m_strDestFolderPath);
                            }
                        }
                        retValue = objEML.m_objMail;
                        retValue.m_objMailID = p_objMailId;
                        retValue.m_strEMLFilePath = emlFilePath;
                        retValue.m_strFolderPath = objEdbFolder.FolderPath;
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The worker is dropped from the shared map once its mail is taken,
                            // under the same lock used to read it.
                            m_appVariables.m_hshMessageMap.Remove(strEDBMessageId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objEML = null;
                emlFilePath = null;
                strEDBMessageId = null;
                foundMessages = null;
                objEDBMsgOffset = null;
                objEdbFolder = null;
                objEMLFile = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Get Mail
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mail GetMail(MailID p_objMailId)
        {
            // Reads with no GetParams, so no filter runs and a missing EML file is always written.
            Mail retValue = null;

            retValue = readMail(p_objMailId, null);
            return retValue;
        }

        /// <summary>
        /// To Get Mails
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetMailList(MailID[] p_objMailId)
        {
            // Fetches each ID through GetMail and raises eGetMail for each non-null mail,
            // returning how many were raised. A null or empty array returns 0. Null IDs are
            // skipped, and a failure on one ID is logged without ending the loop.
            try
            {
                uint recoveredValue = 0;
                Mail oMail = null;
                if (p_objMailId != null && p_objMailId.Length > 0)
                {
                    foreach (MailID msgId in p_objMailId)
                    {
                        try
                        {
                            if (msgId != null)
                            {
                                oMail = this.GetMail(msgId);
                                // The stop flag is checked after each fetch, so a mail read while
                                // stop was raised is not delivered.
                                if (m_appVariables.isStopEventRaised)
                                    break;
                                if (eGetMail != null && oMail != null)
                                {
                                    this.eGetMail(oMail);
                                    recoveredValue++;
                                }
                            }
                        }
                        catch (Exception v_edbEx)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                        }
                    }
                }
                return recoveredValue;
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return 0;
            }
        }

        /// <summary>
        /// To Get Folder Items (Mail/Calendar/Contact/Note/Task/Journal) 
        /// </summary>
        /// <param name="p_objFolderIds"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processFolderItems(FolderID p_objFolderIds, GetParams p_oGetparams)
        {
            // Finds the folder named by the ID, reads its items through getFolder, then raises
            // eFolderItemsCompletion with the count. The completion event is raised even when the
            // ID is null or the folder is not found, with a count of 0. A forced garbage
            // collection follows each folder. An exception before the event returns 0 and skips
            // it.
            EdbFolder objEdbFolder = null;
            uint msgCnt = 0;
            ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
            try
            {
                if (p_objFolderIds != null)
                {
                    objEdbFolder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID, p_objFolderIds.m_strFolderID);
                    if (objEdbFolder != null)
                    {
                        // getFolder takes an object argument, so the folder is wrapped in
                        // ThreadParams and unwrapped there.
                        ThreadParams objThreadParams = new ThreadParams(objEdbFolder);
                        msgCnt = getFolder((object)objThreadParams, p_oGetparams);
                    }
                }
                objFolderCompletion.m_objFolderID = p_objFolderIds;
                objFolderCompletion.m_uiFolderItemsCnt = msgCnt;

                //raise an event user
                if (this.eFolderItemsCompletion != null)
                {
                    eFolderItemsCompletion(objFolderCompletion);
                }
                GC.Collect();
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return 0;
            }
            return msgCnt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            // Reads one folder's items with no GetParams, so no filter runs.
            uint msgCnt = 0;
            try
            {
                msgCnt = processFolderItems(p_objFolderIds, null);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                return 0;
            }
            return msgCnt;
        }

        /// <summary>
        /// To Find Folder
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EdbFolder findFolder(string p_mailboxID, string p_folderID)
        {
            // Looks a folder up by mailbox and folder ID in the collections built by the last
            // scan. In a public folder scan the mailbox ID is not used: only the first entry of
            // hshEDBPublicFolder is searched, and the loop ends after it. Returns null when the
            // folder is not there; an unknown mailbox ID makes the lookup throw, which is logged,
            // and null is returned then too.
            EdbFolder retValue = null;

            try
            {
                if (m_appVariables.isPublicFolderScan)
                {
                    foreach (DictionaryEntry objEntry in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder objMailbox = (EDBPublicFolder)objEntry.Value;
                        retValue = (EdbFolder)objMailbox.PublicFolders[p_folderID];
                        break;

                    }
                }
                else
                {
                    EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    retValue = (EdbFolder)objMailbox.MailBoxFolders[p_folderID];
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }

            return retValue;
        }

        #endregion

        #region Processing Folder Items
        /// <summary>
        /// To Process Task Folder Items
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgTask(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Turns the mapping rows of one folder into TaskIDs, each built from the reader GUID,
            // mailbox, folder and the row's MessageID, then hands them all to GetTaskList. The
            // array is sized to the row count up front. If the stop flag is raised while the IDs
            // are being built or just after, 0 is returned and nothing is read.
            uint retValue = 0;
            TaskID[] objJournalIds = null;
            object[] rowEntry = null;
            int iJournalCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objJournalIds = new TaskID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objJournalIds[iJournalCnt++] = new TaskID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                retValue = GetTaskList(p_oGetParams, objJournalIds);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objJournalIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Journal Item
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgJournal(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Builds JournalIDs from the folder's mapping rows the same way processMsgTask does,
            // and returns the number that GetJournalList delivers.
            uint retValue = 0;
            JournalID[] objJournalIds = null;
            object[] rowEntry = null;
            int iJournalCnt = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objJournalIds = new JournalID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objJournalIds[iJournalCnt++] = new JournalID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                retValue = GetJournalList(p_oGetParams, objJournalIds);

            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objJournalIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Stickynote
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgStickyNote(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Builds NoteIDs from the folder's mapping rows the same way processMsgTask does, and
            // returns the number that GetNoteList delivers.
            uint retValue = 0;
            NoteID[] objNoteIds = null;
            object[] rowEntry = null;
            int iNoteCnt = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objNoteIds = new NoteID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objNoteIds[iNoteCnt++] = new NoteID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                retValue = GetNoteList(p_oGetParams, objNoteIds);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objNoteIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Calendar Item
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgCalendar(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Builds AppointmentIDs from the folder's mapping rows the same way processMsgTask
            // does, and returns the number that GetCalendarList delivers.
            uint retValue = 0;
            TORTEZA.SysMessagingItems.AppointmentID[] objCalIds = null;
            object[] rowEntry = null;
            int iCalCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objCalIds = new TORTEZA.SysMessagingItems.AppointmentID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objCalIds[iCalCnt++] = new TORTEZA.SysMessagingItems.AppointmentID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                retValue = GetCalendarList(p_oGetParams, objCalIds);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objCalIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Contact Item
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgContact(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Builds ContactIDs from the folder's mapping rows the same way processMsgTask does,
            // and returns the number that GetContactList delivers.
            uint retValue = 0;
            TORTEZA.SysMessagingItems.ContactID[] objConIds = null;
            object[] rowEntry = null;
            int iConCnt = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objConIds = new TORTEZA.SysMessagingItems.ContactID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objConIds[iConCnt++] = new TORTEZA.SysMessagingItems.ContactID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                retValue = GetContactList(p_oGetParams, objConIds);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objConIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Mail Item
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint processMsgMail(DataRow[] p_messagesFound, string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Builds MailIDs from the folder's mapping rows the same way processMsgTask does, then
            // chooses the list method by GetParams.
            uint retValue = 0;
            MailID[] objEmailMsgIds = null;
            object[] rowEntry = null;
            int iMailCnt = 0;

            try
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                objEmailMsgIds = new MailID[p_messagesFound.Length];
                foreach (DataRow drowMsg in p_messagesFound)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    rowEntry = null;
                    rowEntry = drowMsg.ItemArray;
                    objEmailMsgIds[iMailCnt++] = new MailID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, rowEntry[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                {
                    return retValue;
                }
                // With GetParams, GetMailList(GetParams, MailID[]) reads through the filtering
                // GetMail. Without them, GetMailList(MailID[]) reads with no filter and logs
                // failures one item at a time.
                if (p_oGetParams != null)
                {
                    retValue = GetMailList(p_oGetParams, objEmailMsgIds);
                }
                else
                {
                    retValue = GetMailList(objEmailMsgIds);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmailMsgIds = null;
                rowEntry = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Get Folder
        /// </summary>
        /// <param name="p_oGetParams"></param>
        /// <param name="p_threadData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint getFolder(object p_threadData, GetParams p_oGetParams)
        {
            // Reads the items of one folder and returns how many were delivered. The folder's
            // container class chooses the item kind, and each kind runs only when the scan options
            // enabled it in m_oScanObject. An empty class is read as mail, and any class not
            // listed gives 0.
            ThreadParams objThreadData = (ThreadParams)p_threadData;
            EdbFolder objEdbFolder = objThreadData.edbFolder;
            uint uiFolderItemCnt = 0;
            try
            {
                if (objEdbFolder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                        return uiFolderItemCnt;
                    // When the folder has a view table, the item IDs come from the mapping rows
                    // recorded for this folder during scanning, and each item is reloaded by ID.
                    // Otherwise the folder's messages are read directly by readFolderMessages,
                    // whose process methods also add the mapping rows.
                    if (objEdbFolder.m_dtabItems != null)
                    {
                        DataRow[] messagesFound = null;
                        lock (lock_masterMsgMappingTable)
                        {
                            messagesFound = m_masterMessageMappingTable.Select("FolderID = '" + escapeFilterValue(objEdbFolder.strFolderID) + "'");
                        }
                        if (messagesFound != null && messagesFound.Length > 0)
                        {
                            if (!string.IsNullOrEmpty(objEdbFolder.strContainerClass))
                            {
                                #region ScanType

                                switch (objEdbFolder.strContainerClass)
                                {
                                    case "IPF.Note":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                        {
                                            uiFolderItemCnt = processMsgMail(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Appointment":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar)
                                        {
                                            uiFolderItemCnt = processMsgCalendar(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Contact":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact)
                                        {
                                            uiFolderItemCnt = processMsgContact(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.StickyNote":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote)
                                        {
                                            uiFolderItemCnt = processMsgStickyNote(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Journal":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal)
                                        {
                                            uiFolderItemCnt = processMsgJournal(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    case "IPF.Task":
                                        if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask)
                                        {
                                            uiFolderItemCnt = processMsgTask(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                #endregion

                            }
                            else
                            {
                                if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                {
                                    uiFolderItemCnt = processMsgMail(messagesFound, objEdbFolder.strMailboxId, objEdbFolder.strFolderID, p_oGetParams);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Here Mode.FILE turns EML generation on in the shared variables, and it
                        // stays on for later reads by this reader.
                        if (p_oGetParams != null)
                        {
                            if (p_oGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.FILE))
                            {
                                m_appVariables.m_generateEmlFile = true;
                            }
                        }
                        ThreadParams objFolderThreadData = new ThreadParams(objEdbFolder);
                        uiFolderItemCnt = readFolderMessages(objFolderThreadData);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            return uiFolderItemCnt;
        }

        /// <summary>
        /// To Get Message From Offset
        /// </summary>
        /// <param name="p_edbMsgOffset"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset)
        {
            // Loads a message through the table it was found in. The offset's table name gives an
            // index in m_hshTabNameMap, and that index gives the EdbTable in m_hshEDBTable. A
            // table name missing from the map makes the unboxing to int throw; the error is logged
            // and nothing is loaded.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                int tabIndex = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable objTable = (EdbTable)m_appVariables.m_hshEDBTable[tabIndex];
                if (objTable != null)
                {
                    objTable.getMessageFromOffset(p_edbMsgOffset);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        #endregion

        #region Helper methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetReaderSubType()
        {
            return "2003";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        /// <summary>
        /// To Initialize Data Tables
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initMasterDataTables()
        {
            // Replaces the mapping table with an empty one of four string columns. Callers read
            // rows by position: [0] MessageID, [1] FolderID, [2] MailboxID. processMail fills the
            // fourth column, EmlFilePath, while the other process methods add three values and
            // leave it empty.
            try
            {
                m_masterMessageMappingTable = new DataTable();
                m_masterMessageMappingTable.Columns.Add("MessageID", typeof(System.String));
                m_masterMessageMappingTable.Columns.Add("FolderID", typeof(System.String));
                m_masterMessageMappingTable.Columns.Add("MailboxID", typeof(System.String));
                m_masterMessageMappingTable.Columns.Add("EmlFilePath", typeof(System.String));
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }
         
        #endregion

        #region Scanning / Advance Scanning

        /// <summary>
        /// To Scan EDB
        /// </summary>
        /// <param name="p_objScanParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Scan(ScanParams p_objScanParams)
        {
            // Runs a scan of the database and returns whether it finished. The destination folder
            // must be set, or false is returned before anything is read. The scan options, thread
            // count and file mode are copied into m_appVariables first, because the table readers
            // and process methods read them from there.
            bool blnScanStatus = false;
            SysReader2CommanMethods oCommonMethods = null;
            scanObject objScanObject = null;
            try
            {
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                {
                    return false;
                }
                m_appVariables.m_strEdbPath = m_strEdbPath;
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;
                oCommonMethods = new SysReader2CommanMethods();
                objScanObject = new scanObject();

                // GetScanObject turns the caller's list of wanted item kinds into one scanObject,
                // whose flags later decide which folder kinds are read.
                oCommonMethods.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref objScanObject);
                m_appVariables.m_oScanObject = objScanObject;
                oCommonMethods = null;

                // File mode turns on EML generation for every mail processed in this scan, and ICS
                // output for appointments.
                if (p_objScanParams.m_objMode == Mode.FILE)
                {
                    m_appVariables.m_generateEmlFile = true;
                }

                // An advance scan lets the helper rebuild the data and report progress, then walks
                // every folder and reads its messages during the walk. If the helper fails, false
                // is returned with no walk.
                if (p_objScanParams.m_objScanType == ScanType.ADVANCE)
                {
                    m_appVariables.m_bIsAdvanceScan = true;
                    m_objHelper.updateScanStatus += EdbEngine_UpdateScanStatus;
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        blnScanStatus = true;
                        readMailboxFolders(m_appVariables.isPublicFolderScan, true, false, null);
                        if (this.eGetPercentage != null) this.eGetPercentage(100);

                        GC.Collect();
                    }
                    else
                    {
                        blnScanStatus = false;
                    }
                }
                else  //--if not advance scan then normal scan
                {
                    // A normal scan first reads the MSysObjects table from root page 4 and reports
                    // 40 percent. The checks below then look up table names in m_hshTabNameMap.
                    EdbTable objTable = new EdbTable(m_appVariables);
                    objTable.m_strTableName = "MSysObjects";
                    objTable.m_i32RootPgNo = 4;
                    objTable.ReadTable(true);
                    if (this.eGetPercentage != null)
                        this.eGetPercentage(40);
                    // A database without a table named Mailbox is handled as a public folder
                    // store: one EDBPublicFolder goes into slot 0 of hshEDBPublicFolder and no
                    // Mailbox table is read.
                    if (!m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                    {
                        m_appVariables.isPublicFolderScan = true;
                    }
                    else
                    {
                        m_appVariables.isPublicFolderScan = false;
                    }
                    if (m_appVariables.isPublicFolderScan)
                    {
                        EDBPublicFolder objPublicFolder = new EDBPublicFolder(m_appVariables);
                        m_appVariables.hshEDBPublicFolder[0] = objPublicFolder;
                    }
                    if (!m_appVariables.isPublicFolderScan)
                    {
                        // For a private store, the Mailbox table is read to fill hshMailbox. If
                        // its index is not in m_hshEDBTable, the read is skipped and the scan goes
                        // on with whatever hshMailbox holds. An empty result is logged but not
                        // treated as a failure.
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        {
                            int tabIndex = (int)m_appVariables.m_hshTabNameMap["Mailbox"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(tabIndex))
                            {
                                EdbTable objMailBoxTable = (EdbTable)m_appVariables.m_hshEDBTable[tabIndex];
                                objMailBoxTable.ReadTable(true);
                            }
                        }
                        else
                        {
                            throw new EdbException(3758096435, "Could find Mailbox repository");
                        }
                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailboxes " + m_appVariables.hshMailbox.Count.ToString());
                        }
                    }
                    if (this.eGetPercentage != null)
                        this.eGetPercentage(60);
                    // Both kinds of store need a Folders table. Without one the scan throws, the
                    // error is logged, and false is returned. After it is read, the folder walk
                    // runs without reading messages and progress ends at 100.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                    {
                        int tabIndex = (int)m_appVariables.m_hshTabNameMap["Folders"];
                        if (m_appVariables.m_hshEDBTable.ContainsKey(tabIndex))
                        {
                            EdbTable objFolderTable = (EdbTable)m_appVariables.m_hshEDBTable[tabIndex];
                            objFolderTable.ReadTable(true);
                        }
                    }
                    else
                    {
                        throw new EdbException(3758096485, "Could find Folder repository");
                    }
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);
                    if (this.eGetPercentage != null)
                        this.eGetPercentage(100);
                    blnScanStatus = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                blnScanStatus = false;
            }
            return blnScanStatus;
        }

        /// <summary>
        /// To Read Mailbox/s Folder/s 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void readMailboxFolders(Boolean p_isPublicStore, Boolean p_isAdvanceScan, Boolean p_isDeserializeCall, string p_mailboxKey)
        {
            // Walks the folder trees depth-first, raising eGetFolder for each folder reached and,
            // in an advance scan, reading each folder's messages as it is reached.
            // p_isDeserializeCall marks a repeat walk: the mapping table is kept, no mailbox
            // events are raised, and in a private store only the mailbox under p_mailboxKey is
            // walked. Errors are logged and end the walk.
            EDBPublicFolder objPublicFolder = null;
            TORTEZA.SysMessagingItems.Mailbox objMailbox = null;
            EdbFolder objFolder = null;
            EdbFolder objFolder1 = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (!p_isDeserializeCall)
                {
                    // A fresh walk starts from an empty mapping table, so rows from an earlier
                    // scan are dropped along with their lookups.
                    initMasterDataTables();
                }
                // The total folder count is needed before the walk so readFoldersForAdvanceScan
                // can turn the folders done into a percentage.
                if (p_isAdvanceScan)
                {
                    //to get total folder count in edb
                    getTotalFolderCount(p_isPublicStore);
                }
                if (p_isPublicStore)
                {
                    try
                    {
                        objPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (objPublicFolder != null)
                        {
                            if (m_appVariables.isStopEventRaised)
                                return;
                            if (!(p_isDeserializeCall))
                            {
                                if (eGetMailbox != null)
                                {
                                    objMailbox = new TORTEZA.SysMessagingItems.Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), objPublicFolder.strPublicFolderId), objPublicFolder.Name);
                                    objMailbox.m_isPublicStore = true;
                                    eGetMailbox(objMailbox);
                                }
                            }
                            // Both fixed root keys must be present. If either is missing, the walk
                            // logs it and returns before any folder event, and in an advance scan
                            // no messages are read.
                            if (!objPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!objPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("NON_IPM Folder not found.");
                                return;
                            }
                            objFolder = (EdbFolder)objPublicFolder.PublicFolders["0100000000000006"];
                            // Root paths start with two backslashes and the store name; for
                            // example, store Public and root folder Top give \\Public\Top. The
                            // subfolder walk appends to this path, and each root names the store
                            // ID as its parent folder ID.
                            objFolder.FolderPath = "\\\\" + objPublicFolder.Name + "\\" + objFolder.strFolderName;
                            raiseFolderEvent(objFolder, objPublicFolder.strPublicFolderId, objPublicFolder.Name, objPublicFolder.strPublicFolderId);
                            // --if advance scan,then read the messages of folders
                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(objFolder);
                            }
                            // All subfolders of the first root are walked before the second root
                            // is touched.
                            addSubNodesForPublicFolders(objFolder.FolderPath, ref objFolder.alistSubFolderIds, objFolder.strFolderID, ref objPublicFolder, p_isAdvanceScan);
                            objFolder1 = (EdbFolder)objPublicFolder.PublicFolders["0100000000000009"];
                            objFolder1.FolderPath = "\\\\" + objPublicFolder.Name + "\\" + objFolder1.strFolderName;
                            raiseFolderEvent(objFolder1, objPublicFolder.strPublicFolderId, objPublicFolder.Name, objPublicFolder.strPublicFolderId);
                            // --if advance scan,then read the messages of folders
                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(objFolder1);
                            }
                            addSubNodesForPublicFolders(objFolder1.FolderPath, ref objFolder1.alistSubFolderIds, objFolder1.strFolderID, ref objPublicFolder, p_isAdvanceScan);
                        }
                    }
                    catch (Exception v_edbEx)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                    }
                }
                else
                {
                    if (!p_isDeserializeCall)
                    {
                        // A fresh walk covers every mailbox in hshMailbox. A failure in one
                        // mailbox is caught inside readPrivateStoreMailbox, so the next mailbox is
                        // still walked.
                        foreach (string strMailboxKey in m_appVariables.hshMailbox.Keys)
                        {
                            readPrivateStoreMailbox(strMailboxKey, p_isAdvanceScan, p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        readPrivateStoreMailbox(p_mailboxKey, p_isAdvanceScan, p_isDeserializeCall);
                    }
                }
            }
            catch (Exception v_edbEx)
            {

                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objPublicFolder = null;
                objMailbox = null;
                objFolder = null;
                objFolder1 = null;
            }
        }

        /// <summary>
        /// Raises the mailbox event, unless this is a repeat walk, and walks one private mailbox
        /// from the first ID in its subfolder list, which serves as the root. Errors, including an
        /// unknown key, are logged and end only this mailbox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan, bool p_isDeserializeCall)
        {
            try
            {
                String strTempMailboxName;
                EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                if (m_appVariables.isStopEventRaised)
                    return;

                if (!p_isDeserializeCall)
                {
                    if (eGetMailbox != null)
                    {
                        TORTEZA.SysMessagingItems.Mailbox Mailbox = new TORTEZA.SysMessagingItems.Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), objMailbox.strMailBoxId), objMailbox.strMailBoxName);
                        eGetMailbox(Mailbox);
                    }
                }
                // The display name is tidied for the path. When the name holds a NUL anywhere, its
                // last character is dropped; then the text "Mailbox -" is removed and spaces are
                // trimmed, so "Mailbox - Sales\0" becomes "Sales".
                if (objMailbox.strMailBoxName.Contains("\0"))
                {
                    strTempMailboxName = objMailbox.strMailBoxName.Remove(objMailbox.strMailBoxName.Length - 1);
                }
                else
                {
                    strTempMailboxName = objMailbox.strMailBoxName;
                }
                strTempMailboxName = strTempMailboxName.Replace("Mailbox -", "");
                strTempMailboxName = strTempMailboxName.Trim();
                // Mailboxes whose tidied name contains "/o" are not walked, and neither are
                // mailboxes with no subfolders. Their folders get no events and, in an advance
                // scan, no messages are read.
                if (!strTempMailboxName.Contains("/o") && !strTempMailboxName.Contains("/ou") && objMailbox.alistSubFolderIds.Count != 0)
                {
                    EdbFolder objFolder = (EdbFolder)objMailbox.MailBoxFolders[objMailbox.alistSubFolderIds[0].ToString()];
                    if (objFolder != null)
                    {
                        objFolder.FolderPath = "\\\\" + strTempMailboxName + "\\" + objFolder.strFolderName;
                        // The folder event carries the untidied stored name, while the path uses
                        // the tidied one; the mailbox ID doubles as the root's parent ID.
                        raiseFolderEvent(objFolder, objMailbox.strMailBoxId, objMailbox.strMailBoxName, objMailbox.strMailBoxId);
                        // --if advance scan,then read the messages of folders
                        if (p_isAdvanceScan)
                        {
                            readFoldersForAdvanceScan(objFolder);
                        }
                        addSubNodes(objFolder.FolderPath, ref objFolder.alistSubFolderIds, strTempMailboxName, objFolder.strFolderID, ref objMailbox, p_isAdvanceScan);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// To Get Total Folder Count
        /// </summary>
        /// <param name="p_isPublicStore"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void getTotalFolderCount(Boolean p_isPublicStore)
        {
            // Counts the folders an advance scan will walk into m_totalFoldersInEDB: the two fixed
            // roots and their descendants in a public store, or each mailbox's root and its
            // descendants in a private one. This class only ever adds to the counter and never
            // resets it. Errors are swallowed, so the count can stop short without any log entry.
            try
            {
                if (p_isPublicStore)
                {
                    try
                    {
                        EDBPublicFolder objPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (objPublicFolder != null)
                        {
                            if (!objPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                return;
                            }
                            if (!objPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                return;
                            }
                            EdbFolder objFolder = (EdbFolder)objPublicFolder.PublicFolders["0100000000000006"];
                            EdbFolder objFolder1 = (EdbFolder)objPublicFolder.PublicFolders["0100000000000009"];
                            m_totalFoldersInEDB++;
                            m_totalFoldersInEDB++;
                            addSubNodesForPublicFolders(ref objFolder.alistSubFolderIds, ref objPublicFolder);
                            addSubNodesForPublicFolders(ref objFolder1.alistSubFolderIds, ref objPublicFolder);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    foreach (string strMailboxKey in m_appVariables.hshMailbox.Keys)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[strMailboxKey];
                        try
                        {
                            if (objMailbox.alistSubFolderIds.Count != 0)
                            {
                                EdbFolder objFolder = (EdbFolder)objMailbox.MailBoxFolders[objMailbox.alistSubFolderIds[0].ToString()];
                                if (objFolder != null)
                                {
                                    m_totalFoldersInEDB++;
                                    addSubNodes(ref objFolder.alistSubFolderIds, ref objMailbox);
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

        /// <summary>
        /// To Add SubNodes For PublicFolders
        /// </summary>
        /// <param name="p_alistSubNodeIds"></param>
        /// <param name="p_objMailbox"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addSubNodesForPublicFolders(ref System.Collections.ArrayList p_alistSubNodeIds, ref EDBPublicFolder p_objMailbox)
        {
            // Adds one for each listed subfolder found in the store's collection, then recurses
            // into that folder's own subfolders, depth-first. IDs not in the collection are
            // skipped along with everything below them. A failure on one subfolder is swallowed,
            // and the loop goes on with the next.
            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder objFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];
                        if (objFolder != null)
                        {
                            m_totalFoldersInEDB++;
                            if (objFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodesForPublicFolders(ref objFolder.alistSubFolderIds, ref p_objMailbox);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// to Add SubNodes
        /// </summary>
       /// <param name="p_alistSubNodeIds"></param>
       /// <param name="p_objMailbox"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addSubNodes(ref System.Collections.ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
        {
            // Counts a private mailbox's subfolders the same way. Here the try wraps the whole
            // loop, so a failure on one subfolder also leaves its later siblings out of the count.
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder objFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
                        if (objFolder != null)
                        {
                            m_totalFoldersInEDB++;
                            if (objFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(ref objFolder.alistSubFolderIds, ref p_objMailbox);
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
        /// To Add SubNodes For Public Folders
        /// </summary>
        /// <param name="p_currentFolderPath"></param>
        /// <param name="p_alistSubNodeIds"></param>
        /// <param name="p_parentFolderId"></param>
        /// <param name="p_objMailbox"></param>
        /// <param name="p_isAdvanceScan"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addSubNodesForPublicFolders(string p_currentFolderPath, ref System.Collections.ArrayList p_alistSubNodeIds, string p_parentFolderId, ref EDBPublicFolder p_objMailbox, bool p_isAdvanceScan)
        {
            // Walks the subfolders under one public folder in list order. Each found folder gets
            // its path (parent path, backslash, name), a folder event naming p_parentFolderId as
            // its parent, its messages read in an advance scan, and then its own subfolders,
            // before the next sibling starts. For example, parent \\Public\Top and child Projects
            // give \\Public\Top\Projects. A failure on one subfolder is logged and the next
            // sibling is still walked.
            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder objFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];
                        if (objFolder != null)
                        {
                            objFolder.FolderPath = p_currentFolderPath + "\\" + objFolder.strFolderName;
                            raiseFolderEvent(objFolder, p_objMailbox.strPublicFolderId, p_objMailbox.Name, p_parentFolderId);
                            // --if advance scan,then read the messages of folders
                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(objFolder);
                            }
                            if (objFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodesForPublicFolders(objFolder.FolderPath, ref objFolder.alistSubFolderIds, objFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }
                }
                catch (Exception v_edbEx)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                }
            }
        }

        /// <summary>
        /// To Add SubNodes
        /// </summary>
        /// <param name="p_currentFolderPath"></param>
        /// <param name="p_alistSubNodeIds"></param>
        /// <param name="mailBoxName"></param>
        /// <param name="p_parentFolderId"></param>
        /// <param name="p_objMailbox"></param>
        /// <param name="p_isAdvanceScan"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addSubNodes(string p_currentFolderPath, ref System.Collections.ArrayList p_alistSubNodeIds, string mailBoxName, string p_parentFolderId, ref EdbMailbox p_objMailbox, Boolean p_isAdvanceScan)
        {
            // Private-mailbox form of the same walk. The try wraps the whole loop, so a failure on
            // one subfolder is logged and its remaining siblings are not walked. mailBoxName is
            // only passed down unchanged; the events carry the mailbox's ID and stored name
            // instead.
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder objFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
                        if (objFolder != null)
                        {
                            objFolder.FolderPath = p_currentFolderPath + "\\" + objFolder.strFolderName;
                            raiseFolderEvent(objFolder, p_objMailbox.strMailBoxId, p_objMailbox.strMailBoxName, p_parentFolderId);
                            // --if advance scan,then read the messages of folders
                            if (p_isAdvanceScan)
                            {
                                readFoldersForAdvanceScan(objFolder);
                            }
                            if (objFolder.alistSubFolderIds.Count != 0)
                            {
                                addSubNodes(objFolder.FolderPath, ref objFolder.alistSubFolderIds, mailBoxName, objFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
                            }
                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// To Read Folder For Advance Scan
        /// </summary>
        /// <param name="p_edbFolder"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            // Reads one folder's messages during an advance scan, raises eFolderItemsCompletion
            // with the count, and moves progress from 50 toward 100 percent. The percentage is the
            // folders done over the total from getTotalFolderCount, scaled to 50 points.
            ThreadParams objThreadParams = null;
            uint msgCnt = 0;
            try
            {
                if (p_edbFolder != null)
                {
                    try
                    {
                        objThreadParams = new ThreadParams(p_edbFolder);
                        msgCnt = readFolderMessages(objThreadParams);
                        ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                        objFolderCompletion.m_objFolderID = new FolderID(m_ReaderGuid.ToString(), p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        objFolderCompletion.m_uiFolderItemsCnt = msgCnt;
                        //--raise an event user
                        if (this.eFolderItemsCompletion != null)
                        {
                            eFolderItemsCompletion(objFolderCompletion);
                        }
                        m_currentFolderCountInEDB++;
                        // Integer division rounds down: 3 of 12 folders gives 3 * 50 / 12 = 12, so
                        // 62 is reported.
                        int iPercent = ((m_currentFolderCountInEDB * 50) / m_totalFoldersInEDB);
                        if (this.eGetPercentage != null)
                        {
                            eGetPercentage(50 + iPercent);
                        }
                    }
                    catch (Exception v_edbEx)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objThreadParams = null;
            }
        }

        /// <summary>
        /// raise folder event
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_mailboxName"></param>
        /// <param name="p_parentFolderId"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseFolderEvent(EdbFolder p_edbFolder, string p_mailboxID, string p_mailboxName, string p_parentFolderId)
        {
            // Builds a Folder for the caller from an EdbFolder and raises eGetFolder. Nothing is
            // built when no handler is attached or the stop flag is raised.
            TORTEZA.SysMessagingItems.Folder Folder = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eGetFolder != null)
                {
                    Folder = new TORTEZA.SysMessagingItems.Folder(new TORTEZA.SysMessagingItems.FolderID(m_ReaderGuid.ToString(), p_mailboxID, p_edbFolder.strFolderID), p_mailboxName, p_parentFolderId, p_edbFolder.strFolderName);
                    Folder.m_folderPath = p_edbFolder.FolderPath;
                    // The container class sets the folder type on both the folder and its ID. A
                    // null, empty or unlisted class falls to the default case and gives
                    // FolderType.NONE.
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment": Folder.m_FolderType = FolderType.Calendar;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Calendar;
                            break;
                        case "IPF.Contact": Folder.m_FolderType = FolderType.Contact;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Contact;
                            break;
                        case "IPF.Journal": Folder.m_FolderType = FolderType.Journal;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Journal;
                            break;
                        case "IPF.StickyNote": Folder.m_FolderType = FolderType.Note;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Note;
                            break;
                        case "IPF.Task": Folder.m_FolderType = FolderType.Task;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Task;
                            break;
                        case "IPF.Note": Folder.m_FolderType = FolderType.Mail;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.Mail;
                            break;
                        default: Folder.m_FolderType = FolderType.NONE;
                            Folder.m_objFolderID.m_FolderType = (int)FolderType.NONE;
                            break;
                    }
                    this.eGetFolder(Folder);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                Folder = null;
            }
        }

        /// <summary>
        /// Passes a folder object straight to eGetFolder. Unlike raiseFolderEvent, it does not
        /// check the stop flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            try
            {
                if (this.eGetFolder != null)
                {
                    this.eGetFolder(p_obj);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace);
            }
        }

        /// <summary>
        /// Passes a mailbox object straight to eGetMailbox unless the stop flag is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eGetMailbox != null)
                {
                    eGetMailbox(p_obj);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace);
            }
        }

        /// <summary>
        /// Handler that Scan attaches to the helper's updateScanStatus during an advance scan. It
        /// forwards the percentage to eGetPercentage, and drops any exception thrown by the
        /// caller's handler so it cannot end the scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            try
            {
                if (this.eGetPercentage != null)
                {
                    this.eGetPercentage(p_intPer);
                }
            }
            catch (Exception)
            {
                // Skip
            }
        }
        #endregion

        #region ReadFolder_Messages_By_type

        /// <summary>
        /// Raise Event For Journal
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_JournalItem"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseJournalEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.JournalItem p_JournalItem, string p_folderPath)
        {
            // Stamps the journal with a full JournalID and its folder path, then raises
            // eventJournalFound. The item is left untouched when no handler is attached or the
            // stop flag is raised.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eventJournalFound != null)
                {

                    p_JournalItem.Journal_ID = new JournalID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;

                    if (eventJournalFound != null)
                    {
                        eventJournalFound(p_JournalItem);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise Event For Note
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_NoteItem"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseNoteEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.NoteItem p_NoteItem, string p_folderPath)
        {
            // Stamps the note with a full NoteID and its folder path, then raises eventNoteFound.
            // With no handler attached or the stop flag raised, the note is left untouched.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eventNoteFound != null)
                {
                    p_NoteItem.Note_ID = new NoteID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;
                    if (eventNoteFound != null)
                    {
                        eventNoteFound(p_NoteItem);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise Event For Task
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_TaskItem"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseTaskEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.TaskItem p_TaskItem, string p_folderPath)
        {
            // Stamps the task with a full TaskID and its folder path, then raises eventTaskFound.
            // With no handler attached or the stop flag raised, the task is left untouched.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eventTaskFound != null)
                {
                    p_TaskItem.Task_ID = new TaskID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;
                    if (eventTaskFound != null)
                    {
                        eventTaskFound(p_TaskItem);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise Event For Calendar
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_CalItem"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseCalendarEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.AppointmentItem p_CalItem, string p_folderPath)
        {
            // Stamps the appointment with a full AppointmentID and its folder path, then raises
            // eventCalendarFound. With no handler attached or the stop flag raised, the
            // appointment is left untouched.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eventCalendarFound != null)
                {
                    p_CalItem.Appointment_ID = new TORTEZA.SysMessagingItems.AppointmentID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;
                    if (eventCalendarFound != null)
                    {
                        eventCalendarFound(p_CalItem);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise Event For Contact
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_ContactItem"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseContactEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.ContactItem p_ContactItem, string p_folderPath)
        {
            // Stamps the contact with a full ContactID and its folder path in FoldePath, then
            // raises eventContactFound. With no handler attached or the stop flag raised, the
            // contact is left untouched.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eventContactFound != null)
                {
                    p_ContactItem.Contact_ID = new TORTEZA.SysMessagingItems.ContactID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_ContactItem.FoldePath = p_folderPath;
                    if (eventContactFound != null)
                    {
                        eventContactFound(p_ContactItem);
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise Event For Email
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_messageID"></param>
        /// <param name="p_emailItem"></param>
        /// <param name="p_emlFilePath"></param>
        /// <param name="p_folderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.Mail p_emailItem, string p_emlFilePath, string p_folderPath)
        {
            // Sets the MailID, EML path and folder path on the mail, then raises eGetMail. The EML
            // path is empty when no file was generated, and nothing is set when no handler is
            // attached or the stop flag is raised.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (this.eGetMail != null)
                {
                    p_emailItem.m_objMailID = new MailID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;
                    this.eGetMail(p_emailItem);
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// To Read Folder Messages
        /// </summary>
        /// <param name="p_threadDataObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint readFolderMessages(object p_threadDataObject)
        {
            // Reads every item row of a folder straight from the database and returns how many
            // were recovered. The first column of each row is the message ID, and rows with an
            // empty ID are skipped. The container class picks the process method as in getFolder,
            // each kind gated by its scan option, with an empty class read as mail. A failure on
            // one row is logged and the next row is read; a raised stop flag ends the loop.
            uint retValue = 0;
            ThreadParams objThreadParams = (ThreadParams)p_threadDataObject;
            EdbFolder objEdbFolder = objThreadParams.edbFolder;
            if (objEdbFolder != null)
            {
                if (m_appVariables.isStopEventRaised)
                    return retValue;
                System.Data.DataTable tabitems = objEdbFolder.GetFolderItems();
                Boolean v_isMailRecovered = false;
                if (tabitems != null && tabitems.Rows != null)
                {
                    foreach (System.Data.DataRow rowMsgId in tabitems.Rows)
                    {
                        v_isMailRecovered = false;
                        try
                        {
                            if (m_appVariables.isStopEventRaised)
                                break;

                            object[] itemArray = rowMsgId.ItemArray;
                            if (itemArray[0] != null && !string.IsNullOrEmpty(itemArray[0].ToString()))
                            {
                                if (!string.IsNullOrEmpty(objEdbFolder.strContainerClass))
                                {
                                    #region ScanType

                                    switch (objEdbFolder.strContainerClass)
                                    {
                                        case "IPF.Note":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                            {
                                                v_isMailRecovered = processMail(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        case "IPF.Appointment":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar)
                                            {
                                                v_isMailRecovered = processCalendar(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        case "IPF.Contact":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact)
                                            {
                                                v_isMailRecovered = processContact(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        case "IPF.StickyNote":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote)
                                            {
                                                v_isMailRecovered = processStickyNote(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        case "IPF.Journal":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal)
                                            {
                                                v_isMailRecovered = processJournal(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        case "IPF.Task":
                                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask)
                                            {
                                                v_isMailRecovered = processTask(objEdbFolder, itemArray);
                                                if (v_isMailRecovered) retValue++;
                                            }
                                            break;
                                        default: break;
                                    }
                                    #endregion
                                }
                                else
                                {
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                    {
                                        v_isMailRecovered = processMail(objEdbFolder, itemArray);
                                        if (v_isMailRecovered) retValue++;
                                    }
                                }
                            }
                            itemArray = null;
                        }
                        catch (Exception v_edbEx)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// To Process Journal
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one journal by message ID, announces its attachments, raises the journal
            // event, then records the item for reloading. The record is a mapping row with its
            // folder and mailbox, plus its offset under the message ID. Returns true only when all
            // of that ran; a stop flag raised after reading returns false with nothing recorded.
            bool retValue = false;
            EdbJounal objEmail = null;
            try
            {
                objEmail = new EdbJounal(m_appVariables);
                if (p_edbFolder.GetJournal(p_itemArray[0].ToString(), out objEmail))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEmail.m_oJournal, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList, IPMClassType.ipmActivity);
                    }

                    raiseJournalEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_oJournal, p_edbFolder.FolderPath);
                    // The row is added after the event, so a handler that asks for the same ID
                    // during the event finds no row yet.
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                    retValue = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmail = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Note
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one note by message ID and runs the same steps as processJournal: announce
            // attachments, raise the note event, then record its mapping row and offset.
            bool retValue = false;
            EdbNote objEmail = null;
            try
            {
                objEmail = new EdbNote(m_appVariables);
                if (p_edbFolder.GetNote(p_itemArray[0].ToString(), out objEmail))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEmail.m_oNoteItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList, IPMClassType.ipmNote);
                    }
                    raiseNoteEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_oNoteItem, p_edbFolder.FolderPath);
                    
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                    retValue = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmail = null;
            }
            return retValue;
        }

        /// <summary>
        /// Process Task
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one task by message ID and runs the same steps as processJournal: announce
            // attachments, raise the task event, then record its mapping row and offset.
            bool retValue = false;
            EdbTask objEmail = null;
            try
            {
                objEmail = new EdbTask(m_appVariables);
                if (p_edbFolder.GetTask(p_itemArray[0].ToString(), out objEmail))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEmail.m_oTaskItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList, IPMClassType.ipmTask);
                    }

                    raiseTaskEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_oTaskItem, p_edbFolder.FolderPath);
                    
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                    retValue = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmail = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Calendar
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one appointment by message ID and runs the same steps as processJournal. When
            // EML generation is on, the ICS file is written first, so the attachment and item
            // events see whatever CreateIcsFile leaves on the item.
            bool retValue = false;
            EdbCalendar objEmail = null;
            try
            {
                objEmail = new EdbCalendar(m_appVariables);
                if (p_edbFolder.GetCalendar(p_itemArray[0].ToString(), out objEmail))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (m_appVariables.m_generateEmlFile)
                    {
                        //make ICS files   
                        SysReader2CommanMethods oCommanMethod = new SysReader2CommanMethods();
                        oCommanMethod.CreateIcsFile(ref objEmail.m_oCalendar, this.m_strDestFolderPath);
                        oCommanMethod = null;
                    }
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEmail.m_oCalendar, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList, IPMClassType.ipmAppointment);
                    }
                    raiseCalendarEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_oCalendar, p_edbFolder.FolderPath);
                    
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                    retValue = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmail = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Contact
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one contact by message ID and runs the same steps as processJournal: announce
            // attachments, raise the contact event, then record its mapping row and offset.
            bool retValue = false;
            EdbContact objEmail = null;
            try
            {
                objEmail = new EdbContact(m_appVariables);
                if (p_edbFolder.GetContact(p_itemArray[0].ToString(), out objEmail))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEventObj(objEmail.m_oContact, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList, IPMClassType.ipmContact);
                    }
                    raiseContactEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_oContact, p_edbFolder.FolderPath);
                    
                    lock (lock_masterMsgMappingTable)
                    {
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                    retValue = true;
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            finally
            {
                objEmail = null;
            }
            return retValue;
        }

        /// <summary>
        /// To Process Mails
        /// </summary>
        /// <param name="p_edbFolder"></param>
        /// <param name="p_itemArray"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Reads one mail by message ID as an object, unwraps embedded messages, announces
            // attachments, writes the EML file when generation is on, raises the mail event, and
            // records the mail with its EML path. Exceptions are swallowed without logging and
            // give false.
            string emlFilePath = string.Empty;
            EmailItemWorker objEmail = new EmailItemWorker(m_appVariables);
            MailManipulator objEMLFile = new MailManipulator();
            bool retValue = false;
            try
            {
                if (p_edbFolder.GetMessageAsObject(p_itemArray[0].ToString(), true, out objEmail))
                {
                    // Without EML generation the path stays empty, and the mail event and mapping
                    // row both carry that empty path.
                    if (m_appVariables.m_generateEmlFile)
                    {
                        emlFilePath = m_strDestFolderPath + @"\" + m_ReaderGuid + "_" + p_itemArray[0].ToString() + ".eml";
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    // Embedded messages are unwrapped before the attachment event so their offsets
                    // can be copied into m_masterAttachmentOffsetHash.
                    checkEmbededAttachment(objEmail.m_objMail);
                    if (objEmail.m_attachOffsetList != null)
                    {
                        raiseAttachmentEvent(objEmail.m_objMail, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_attachOffsetList);
                    }
                    if (m_appVariables.m_generateEmlFile)
                    {
                        objEMLFile.convertEmailItemToEml(ref objEmail.m_objMail, emlFilePath, this.m_strDestFolderPath);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseEmailEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objEmail.m_objMail, emlFilePath, p_edbFolder.FolderPath);
                    
                    lock (lock_masterMsgMappingTable)
                    {
                        // Only mail rows fill the fourth column, EmlFilePath.
                        m_masterMessageMappingTable.Rows.Add(new object[] { p_itemArray[0].ToString(), p_edbFolder.strFolderID, p_edbFolder.strMailboxId, emlFilePath });
                    }
                    m_masterMessageOffsetHash[p_itemArray[0].ToString()] = objEmail.m_edbMessageOffset;
                }
                retValue = true;
            }
            catch (Exception)
            {
                retValue = false;
            }
            finally
            {
                emlFilePath = null;
                objEmail = null;
                objEMLFile = null;
            }
            return retValue;
        }

        /// <summary>
        /// raise attachment event--for missed messages type while scanning 
        /// </summary>
        /// <param name="p_GenericItem"></param>
        /// <param name="p_mailBoxId"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_mailId"></param>
        /// <param name="p_attachOffsetList"></param>
        /// <param name="p_objType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseAttachmentEventObj(TORTEZA.SysMessagingItems.GenericMessageItem p_GenericItem, string p_mailBoxId, string p_folderId, string p_mailId, System.Collections.ArrayList p_attachOffsetList, IPMClassType p_objType)
        {
            // Announces each attachment of a non-mail item and registers where every attachment
            // can be reread. Embedded attachments take their message offset from
            // m_embededAttachmentOffset, so checkEmbededAttachment must have run on the same item
            // first. Offsets from p_attachOffsetList are registered even when no handler is
            // attached, and for any ID the first stored offset wins.
            try
            {
                if (p_GenericItem.Attachments != null && eGetAttachment != null)
                {
                    foreach (TORTEZA.SysMessagingItems.Attachment objAttachment in p_GenericItem.Attachments)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        if (objAttachment.IsEmbeded)
                        {
                            TORTEZA.SysMessagingItems.Mail objMsg = (TORTEZA.SysMessagingItems.Mail)objAttachment.EmbeddedMessage;
                            if (!(m_masterAttachmentOffsetHash.ContainsKey(objAttachment.Attachment_ID.m_strAttachmentID)))
                            {
                                m_masterAttachmentOffsetHash[objAttachment.Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[objAttachment.Attachment_ID.m_strAttachmentID];
                            }
                        }
                        string strAttachmentId = objAttachment.Attachment_ID.m_strAttachmentID;

                        // The short attachment ID from the item is rebuilt into a full
                        // AttachmentID that carries the reader GUID, mailbox, folder, item ID and
                        // item type. GetAttachment later looks up m_masterAttachmentOffsetHash by
                        // m_strAttachmentID, and that table is keyed by the short ID.
                        objAttachment.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, strAttachmentId, p_objType);
                        // Embedded messages are reported with an .eml extension. Other attachments
                        // take their size from their byte array, and those without one keep the
                        // size they had.
                        if (objAttachment.IsEmbeded)
                        {
                            objAttachment.Extension = ".eml";
                        }
                        else if (objAttachment.AsArray != null)
                        {
                            objAttachment.FileSize = objAttachment.AsArray.Length;
                        }
                        if (eGetAttachment != null)
                        {
                            eGetAttachment(objAttachment);
                        }
                    }
                }
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset objAttachOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        if (!(m_masterAttachmentOffsetHash.ContainsKey(objAttachOffset.m_attachmentId)))
                        {
                            m_masterAttachmentOffsetHash[objAttachOffset.m_attachmentId] = objAttachOffset;
                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// To Process Embedded Attachment
        /// </summary>
        /// <param name="p_oGenericItem"></param>
        /// <param name="p_attachmentSize"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int processEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem, int p_attachmentSize)
        {
            // Walks an item's attachments recursively. Each embedded EmailItemWorker is replaced
            // by its mail, and the worker's message offset is stored under the attachment ID.
            // Returns the running size total: an embedded message adds its Size plus its own
            // attachments, and a plain attachment adds its byte length. For example, a 1000-byte
            // file beside an embedded message of Size 5000 that holds a 200-byte file gives 0 +
            // 1000 + 5000 + 200 = 6200.
            try
            {
                if (p_oGenericItem.Attachments != null)
                {
                    int iCount = p_oGenericItem.Attachments.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        TORTEZA.SysMessagingItems.Attachment objAttachement = (TORTEZA.SysMessagingItems.Attachment)p_oGenericItem.Attachments[i];
                        if (objAttachement != null)
                        {
                            if (objAttachement.IsEmbeded)
                            {
                                // This cast expects the worker, so each item must pass through
                                // only once. On a second pass EmbeddedMessage is already a mail,
                                // the cast throws, and the catch logs it, ending the walk with the
                                // total so far.
                                m_embededAttachmentOffset[objAttachement.Attachment_ID.m_strAttachmentID] = ((EmailItemWorker)objAttachement.EmbeddedMessage).m_edbMessageOffset;
                                objAttachement.EmbeddedMessage = ((EmailItemWorker)objAttachement.EmbeddedMessage).m_objMail;

                                TORTEZA.SysMessagingItems.Mail objMsg = (TORTEZA.SysMessagingItems.Mail)objAttachement.EmbeddedMessage;
                                p_attachmentSize += objMsg.Size;
                                p_attachmentSize = processEmbededAttachment(objMsg, p_attachmentSize);
                            }
                            else if (objAttachement.AsArray != null)
                            {
                                p_attachmentSize += objAttachement.AsArray.Length;
                            }

                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            return p_attachmentSize;
        }

        /// <summary>
        /// To Check Embeded Attachment
        /// </summary>
        /// <param name="p_oGenericMsgItem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int checkEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericMsgItem)
        {
            // Starts a fresh embedded-offset table for one item and runs the recursive unwrap from
            // a size of 0, returning the total.
            int retValue = 0;
            try
            {
                m_embededAttachmentOffset = new Hashtable();
                retValue = processEmbededAttachment(p_oGenericMsgItem, 0);
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// raise attachment event
        /// </summary>
        /// <param name="p_emailItem"></param>
        /// <param name="p_mailBoxId"></param>
        /// <param name="p_folderId"></param>
        /// <param name="p_mailId"></param>
        /// <param name="p_attachOffsetList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseAttachmentEvent(TORTEZA.SysMessagingItems.Mail p_emailItem, string p_mailBoxId, string p_folderId, string p_mailId, System.Collections.ArrayList p_attachOffsetList)
        {
            // Mail form of raiseAttachmentEventObj, with the same steps. The full AttachmentID
            // carries no item type, and the event is raised for each attachment because the
            // handler was checked before the loop.
            try
            {
                if (p_emailItem.Attachments != null && eGetAttachment != null)
                {
                    foreach (TORTEZA.SysMessagingItems.Attachment objAttachment in p_emailItem.Attachments)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        if (objAttachment.IsEmbeded)
                        {
                            TORTEZA.SysMessagingItems.Mail objMsg = (TORTEZA.SysMessagingItems.Mail)objAttachment.EmbeddedMessage;
                            if (!(m_masterAttachmentOffsetHash.ContainsKey(objAttachment.Attachment_ID.m_strAttachmentID)))
                            {
                                m_masterAttachmentOffsetHash[objAttachment.Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[objAttachment.Attachment_ID.m_strAttachmentID];
                            }
                        }
                        string strAttachmentId = objAttachment.Attachment_ID.m_strAttachmentID;
                        objAttachment.Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, strAttachmentId);
                        if (objAttachment.IsEmbeded)
                        {
                            objAttachment.Extension = ".eml";
                        }
                        else if (objAttachment.AsArray != null)
                        {
                            objAttachment.FileSize = objAttachment.AsArray.Length;
                        }
                        eGetAttachment(objAttachment);
                    }
                }
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset objAttachOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                            break;
                        if (!(m_masterAttachmentOffsetHash.ContainsKey(objAttachOffset.m_attachmentId)))
                        {
                            m_masterAttachmentOffsetHash[objAttachOffset.m_attachmentId] = objAttachOffset;
                        }
                    }
                }
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }
        #endregion


        #region STOP / RESET

        /// <summary>
        /// To Stop EDB
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean StopProcess()
        {
            // Sets the shared stop flag that every loop and read here polls, so calls in progress
            // return early at their next check. Always returns true.
            raiseStopEvent(true);
            return true;
        }

        /// <summary>
        /// To Reset EDB
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Clears the stop flag so the same reader can be used again. No other state is reset.
            raiseStopEvent(false);
        }

        /// <summary>
        /// To Raise Stop Event
        /// </summary>
        /// <param name="p_raiseEvent"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void raiseStopEvent(Boolean p_raiseEvent)
        {
            try
            {
                // The flag lives in m_appVariables, so the table readers and workers see the same
                // value.
                m_appVariables.isStopEventRaised = p_raiseEvent;
            }
            catch (Exception v_edbEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(v_edbEx.StackTrace.ToString());
            }
        }
        #endregion

        #region Get Journal/Note/Task/Calendar/Contact/Mail
        /// <summary>
        /// To Get Journal
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objJournalID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            // Public entry point for readJournal. Any exception gives null.
            JournalItem retValue = null;
            try
            {
                retValue = readJournal(p_objJournalID, p_objGetParams);
            }
            catch (Exception)
            {
               
            }
            return retValue;
        }

        /// <summary>
        /// To Get Note
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objNoteID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem retValue = null;
            try
            {
                // Public entry point for readNote. Any exception gives null.
                retValue = readNote(p_objNoteID, p_objGetParams);
            }
            catch (Exception)
            {
               
            }
            return retValue;
        }

        /// <summary>
        /// To Get Task
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objTaskID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            TaskItem retValue = null;
            try
            {
                // Public entry point for readTask, with the caller's filter. Any exception gives
                // null.
                retValue = readTask(p_objTaskID, p_objGetParams);
            }
            catch (Exception)
            {
              
            }
            return retValue;
        }

        /// <summary>
        /// To Get Contact
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContactItem GetContact(GetParams p_objGetParams, TORTEZA.SysMessagingItems.ContactID p_objContactID)
        {
            ContactItem retValue = null;
            try
            {
                // Public entry point for readContact. Any exception gives null.
                retValue = readContact(p_objContactID, p_objGetParams);
            }
            catch (Exception)
            {
                
            }
            return retValue;
        }

        /// <summary>
        /// To Get Calendar
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objCalendarID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TORTEZA.SysMessagingItems.AppointmentItem GetCalendar(GetParams p_objGetParams, TORTEZA.SysMessagingItems.AppointmentID p_objCalendarID)
        {
            TORTEZA.SysMessagingItems.AppointmentItem retValue = null;
            try
            {
                // Public entry point for readCalendar, with the caller's filter and output mode.
                // Any exception gives null.
                retValue = readCalendar(p_objCalendarID, p_objGetParams);
            }
            catch (Exception)
            {
                
            }
            return retValue;
        }

        /// <summary>
        /// To Get Mail
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail retValue = null;
            try
            {
                // Public entry point for readMail. GetParams decide the filter and whether a
                // missing EML file is written.
                retValue = readMail(p_objMailId, p_objGetParams);
            }
            catch (Exception)
            {
                
            }
            return retValue;
        }

        /// <summary>
        /// To Get Contact List
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactIDs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetContactList(GetParams p_objGetParams, TORTEZA.SysMessagingItems.ContactID[] p_objContactIDs)
        {
            // Reads each ID through readContact and raises eventContactFound for each result,
            // returning the count raised. A null array throws inside the try and gives 0. The try
            // covers the whole loop, so an exception from the caller's handler ends the loop and
            // the count so far is returned.
            uint retValue = 0;
            ContactItem objTemp = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.ContactID objContactID in p_objContactIDs)
                {
                    objTemp = readContact(objContactID, p_objGetParams);
                    if (objTemp!=null && eventContactFound!=null)
                    {
                        eventContactFound(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {
              
            }
            return retValue;
        }

        /// <summary>
        /// To Get Calendar List
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objCalendarIDs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetCalendarList(GetParams p_objGetParams, TORTEZA.SysMessagingItems.AppointmentID[] p_objCalendarIDs)
        {
            // Reads each ID through readCalendar and raises eventCalendarFound for each result,
            // returning the count raised. A null array gives 0, and an exception from the caller's
            // handler ends the loop with the count so far.
            uint retValue = 0;
            TORTEZA.SysMessagingItems.AppointmentItem objTemp = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.AppointmentID objAppointmentID in p_objCalendarIDs)
                {
                    objTemp = readCalendar(objAppointmentID, p_objGetParams);
                    if (objTemp!=null && eventCalendarFound!=null)
                    {
                        eventCalendarFound(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {
               
            }
            return retValue;
        }

        /// <summary>
        /// To Get Note List
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objNotesIDs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            // Reads each ID through readNote and raises eventNoteFound for each result, returning
            // the count raised. A null array gives 0, and an exception from the caller's handler
            // ends the loop with the count so far.
            uint retValue = 0;
            NoteItem objTemp = null;
            try
            {
                foreach (NoteID objNoteID in p_objNotesIDs)
                {
                    objTemp = readNote(objNoteID, p_objGetParams);
                    if (objTemp!=null && eventNoteFound!=null)
                    {
                        eventNoteFound(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {
               
            }
            return retValue;
        }

        /// <summary>
        /// To Get Task List
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objTaskIDs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            // Reads each ID through readTask and raises eventTaskFound for each result, returning
            // the count raised. A null array gives 0, and an exception from the caller's handler
            // ends the loop with the count so far.
            uint retValue = 0;
            TaskItem objTemp = null;
            try
            {
                foreach (TaskID objTaskID in p_objTaskIDs)
                {
                    objTemp = readTask(objTaskID, p_objGetParams);
                    if (objTemp!=null && eventTaskFound!=null)
                    {
                        eventTaskFound(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {

            }
            return retValue;
        }

        /// <summary>
        /// To Get Journal List
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objJournalIDs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            // Reads each ID through readJournal and raises eventJournalFound for each result,
            // returning the count raised. A null array gives 0, and an exception from the caller's
            // handler ends the loop with the count so far.
            uint retValue = 0;
            JournalItem objTemp = null;
            try
            {
                foreach (JournalID objJournalID in p_objJournalIDs)
                {
                    objTemp = readJournal(objJournalID, p_objGetParams);
                    if (objTemp!=null && eventJournalFound!=null)
                    {
                        eventJournalFound(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {
              
            }
            return retValue;
        }

        /// <summary>
        /// To Get Mail
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // Reads each ID through GetMail with the caller's GetParams and raises eGetMail for
            // each result, returning the count raised. A null array gives 0, and an exception from
            // the caller's handler ends the loop with the count so far.
            uint retValue = 0;
            Mail objTemp = null;
            try
            {
                foreach (MailID objMailID in p_objMailId)
                {
                    objTemp = GetMail(p_objGetParams, objMailID);                    
                    // The stop flag is checked after each fetch, so a mail read while stop was
                    // raised is not delivered.
                    if(m_appVariables.isStopEventRaised)
                        break;
                    if (objTemp != null && this.eGetMail != null)
                    {
                        this.eGetMail(objTemp);
                        retValue++;
                    }
                }
            }
            catch (Exception)
            {
               
            }
            return retValue;
        }

        /// <summary>
        /// To Get Folder Items
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objFolderIds"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // Reads one folder's items with the caller's GetParams, which carry the filter and
            // output mode down to each item read. processFolderItems catches its own errors, so no
            // try is needed here.
            uint retValue = 0;
            retValue = processFolderItems(p_objFolderIds, p_objGetParams);
            return retValue;
        }
        #endregion
    }
}
