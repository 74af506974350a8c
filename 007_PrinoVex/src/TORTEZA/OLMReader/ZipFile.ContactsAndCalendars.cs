/*
 * Reads the contact and calendar XML sections of an OLM archive and turns them into folder
 * records, contact items and lookup tables for later reloading. CreateContacts and CreateCalendars
 * read a section's bytes by offset through readData and turn the section's directory into a folder
 * path. They then find or create that folder with FindFolder, which stores new folders in
 * m_objFolderList and raises eFolder for each one. Contacts are parsed by ProcessingSingleNode and
 * raised through eContact. When the section loads as one document, a table from each contact's
 * unique ID to its 1-based position is also stored in m_objFolderWiseList, and
 * CreateContactOnDemand later uses that position to rebuild a single contact. Each method catches
 * and logs its own exceptions instead of rethrowing, and most of them return early once
 * m_bStopProcess is set.
 */
namespace TORTEZA.OLMReader
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections;
    using System.Xml;
    using SysReader2Helper = TORTEZA.SysReader2Helper;
    using SysMessagingItems = TORTEZA.SysMessagingItems;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public partial class ZipFile
    {
        #region "Private Functions"
        /// <summary>
        /// Search and Find the FolderID based on Path    
        /// if not found, will create one in memory
        /// </summary>
        /// <param name="p_strFolderPath"></param>        
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SysMessagingItems.FolderID FindFolder(string p_strFolderPath, ref SysMessagingItems.FolderID p_objParentFolderID, SysMessagingItems.FolderType p_objFolderType)
        {
            // METHODNAME only prefixes log messages, and each message is tagged with the block
            // that failed.
            const string METHODNAME = "FolderFound";
            SysMessagingItems.FolderID objFolderId = null;
            bool bFoundFolder = false;
            SysMessagingItems.Folder objFolder = null; 
            try
            {
                // A null or empty path ends the recursion that builds parent folders: nothing is
                // searched or created and null is returned, which the creating code below treats
                // as "no parent".
                if (!string.IsNullOrEmpty(p_strFolderPath))
                {
                    //Hash table for storing folder list -- For Optimize the performance
                    //Here we utilizing the Dictionary collections Enumerators
                    try
                    {
                        //Get the enumerator
                        SysReader2Helper.PrinoVexDictEnum<string, SysMessagingItems.Folder> objEnum = this.m_objFolderList.GetEnumerator();
                        //Reset the selection
                        objEnum.Reset();
                        // Linear scan over every registered folder, so each call costs time in
                        // proportion to the folder count; the first folder whose stored path
                        // equals the built path wins.
                        while (objEnum.MoveNext())
                        {
                            // A failure on one entry is logged and the scan moves on to the next
                            // entry instead of giving up the whole lookup.
                            try
                            {                                
                                KeyValuePair<string, SysMessagingItems.Folder> objPair = (KeyValuePair<string, SysMessagingItems.Folder>)objEnum.Current;                                
                                //Get the Folder Path based in current Key
                                objFolder = this.m_objFolderList[objPair.Key];

                                // Paths arrive with "/" separators, but stored folder paths use
                                // "\", so the search path is converted first. With "contacts/sub"
                                // and mailbox name "M", the compared string is MAILBOX_PATH_SEP +
                                // "M\contacts\sub\". The comparison is exact and case-sensitive.
                                string strSearchPath = p_strFolderPath;
                                if (strSearchPath.Contains("/"))
                                {
                                    strSearchPath = strSearchPath.Replace("/", @"\");
                                }
                                //Form a Path from selected enumeration
                                string strFullMailPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + strSearchPath + @"\";
                                //Search the folder
                                if (objFolder.m_folderPath.Equals(strFullMailPath))
                                {
                                    //Set the folder founded status
                                    bFoundFolder = true;
                                    //Return the folder id    
                                    objFolderId = objFolder.m_objFolderID;
                                    //Breax from the loop
                                    break;
                                }
                            }
                            catch (Exception objException)
                            {
                                //Record the Exception
                                m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Inside While loop]", objException);
                            }
                        }
                    }
                    catch (Exception objException)
                    {
                        //Record the Exception
                        m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Outside while loop]", objException);
                    }
                   
                    //Check folder founded
                    if (!bFoundFolder)
                    {
                        // Not found: the folder is created, but only after its parent has been
                        // found or created by the recursive call below, so a deep path builds its
                        // missing ancestors top-down.
                        int lastIndex = -1;
                        string strParentPath = null;
                        
                        //Get the folder path
                        if (p_strFolderPath.Contains("/"))
                        {
                            //Get last index of sub folder
                            lastIndex = p_strFolderPath.LastIndexOf(@"/");
                        }
                        // Only a path containing "/" has a parent. "contacts/sub" gives parent
                        // "contacts", while "contacts" leaves strParentPath null, so the recursive
                        // call returns null and the new folder becomes top-level.
                        if (lastIndex != -1)
                        {
                            //Get the parent folder path
                            strParentPath = p_strFolderPath.Substring(0, lastIndex);
                        }

                        //Find or create the parent folder
                        SysMessagingItems.FolderID objParentFolderId = FindFolder(strParentPath, ref p_objParentFolderID, p_objFolderType);
                        // The caller's ref argument ends up holding the immediate parent's ID. The
                        // recursive call may first write the grandparent there, and this
                        // assignment replaces it. When the folder is found by the scan, the ref
                        // argument is left as it was.
                        p_objParentFolderID = objParentFolderId;
                        // Each created folder gets a fresh GUID as its ID; a folder found later by
                        // path keeps the ID it was given here.
                        String strGUID = System.Guid.NewGuid().ToString();

                        //create a folder in memory
                        objFolderId = new SysMessagingItems.FolderID(m_objMailbox.m_objMailboxID.m_strReaderID,
                                                                   m_objMailbox.m_objMailboxID.m_strMailboxID,
                                                                   strGUID, p_objFolderType);

                        //Set the folder name
                        lastIndex = -1;
                        //Folder Name
                        string strFolderName = null;
                        try
                        {
                            // The folder name is the last path segment: "contacts/sub" gives
                            // "sub", and a path without "/" is its own name.
                            lastIndex = p_strFolderPath.LastIndexOf(@"/");
                            if (lastIndex != -1)
                            {
                                strFolderName = p_strFolderPath.Substring(lastIndex + 1);
                            }
                            else
                            {
                                strFolderName = p_strFolderPath;
                            }
                        }
                        catch (Exception objException)
                        {
                            //Record the Exception
                            m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Folder name and path]", objException);
                        }

                        // A top-level folder takes the mailbox ID in the parent position, and a
                        // nested folder takes its parent's folder ID. The second argument is the
                        // archive file name without its extension.
                        if (objParentFolderId == null)
                        {
                            //Add to Folder Object
                            objFolder = new SysMessagingItems.Folder(objFolderId, Path.GetFileNameWithoutExtension(FileName),
                                                                     m_objMailbox.m_objMailboxID.m_strMailboxID,
                                                                     strFolderName);
                        }
                        else
                        {
                            //Add to Folder Object - With Parent Folder id
                            objFolder = new SysMessagingItems.Folder(objFolderId, Path.GetFileNameWithoutExtension(FileName),
                                                                     objParentFolderId.m_strFolderID,
                                                                     strFolderName);
                        }

                        //Temperoary path
                        string strFullMailPath = p_strFolderPath;

                        if (p_strFolderPath.Contains("/"))
                        {
                            p_strFolderPath = p_strFolderPath.Replace("/", @"\");
                        }
                        // The stored path uses the same format the scan above compares against, so
                        // later calls with this path find this folder instead of creating a second
                        // one.
                        objFolder.m_folderPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + p_strFolderPath + @"\";
                        // The list key joins reader ID, mailbox ID and the new GUID, so it differs
                        // for each created folder. If Add threw, the outer catch would log it and
                        // no event would be raised for the folder.
                        objFolder.m_FolderType = p_objFolderType;
                        //Unique Key for HASH table
                        String strKey = objFolderId.m_objMailboxId.m_strReaderID + objFolderId.m_objMailboxId.m_strMailboxID + objFolderId.m_strFolderID;
                        //Add the folder to the list
                        this.m_objFolderList.Add(strKey, objFolder);

                        // Subscribers learn of each folder as it is created. Parents are created
                        // inside the recursive call first, so a parent's event always comes before
                        // its child's.
                        if (this.eFolder!=null)
                        {
                            eFolder(objFolder);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                // After an exception the ID assigned so far is still returned; it is null if the
                // failure came before the folder ID was created.
                m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Main Method]", objException);
            }
            return objFolderId;
        }
        /// <summary>
        /// Read The Data Based on Given Offset
        /// </summary>
        /// <param name="p_objZipFileStream"></param>
        /// <param name="p_LStartOffset"></param>
        /// <param name="p_LEndOffset"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string readData(FileStream p_objZipFileStream, long p_LStartOffset, long p_LEndOffset)
        {
            const string METHODNAME = "readData";

            string strReadData = null;
            BinaryReader objBinReader = null;            
            byte[] arrData = null;

            // Moves the caller's stream to the start offset and decodes the bytes up to, but not
            // including, the end offset as UTF-8. For offsets 100 and 350 it reads 250 bytes. The
            // stream is left past the section, and the BinaryReader wrapping it is not disposed
            // here, so the caller's stream stays open.
            try
            {
                //Seek the current file stream
                p_objZipFileStream.Seek(p_LStartOffset, SeekOrigin.Begin);

                //Create a binary reader 
                objBinReader = new BinaryReader(p_objZipFileStream);
                //Create a byte array 
                arrData = new byte[p_LEndOffset - p_LStartOffset];

                //Get the byte 
                arrData = objBinReader.ReadBytes((int)(p_LEndOffset - p_LStartOffset));

                //Get the string from the byte 
                strReadData = Encoding.UTF8.GetString(arrData);
            }
            catch (Exception objException)
            {
                // A failed read or bad offset is logged and null is returned. Each caller here
                // treats null or empty text as nothing to process.
                m_objLogFile.LogError(CLASS_NAME, METHODNAME, objException);
            }
            return strReadData;
        }

        /// <summary>
        /// Function for processing individual contacts that fails while processing as a batch. 
        /// </summary>
        /// <param name="p_objZipFileStream"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreateContacts(FileStream p_objZipFileStream)
        {
            const string METHODNAME = "CreateContacts";
            Hashtable ht=null;
            string folder = null;
            string conProperties = null;
            string strtempPath = null;
            XmlDocument xmlDoc = null;
            SysMessagingItems.ContactID objContactId=null;
            SysMessagingItems.ContactItem objContact = null;
            SysMessagingItems.FolderID objParentFolderId=null;
            SysMessagingItems.FolderID objFolderId=null;
            ArrayList alContactNodes = null;
            int sn=0;
            try
            {
                // A cancelled run stops before any bytes are read.
                if (m_bStopProcess)
                    return;
                // Reads the whole contact section described by m_objContactXML from the stream the
                // caller already has open.
                conProperties = readData(p_objZipFileStream, m_objContactXML.StartOffset, m_objContactXML.EndOffset);
                
                if (string.IsNullOrEmpty(conProperties)) return;
                xmlDoc = new XmlDocument();
                ht = new Hashtable();
                // The folder comes from the section entry's directory. For
                // "Local/Contacts/Contacts.xml" the steps below yield "contacts".
                folder = Path.GetDirectoryName(m_objContactXML.FileName);

                // On Windows, Path.GetDirectoryName returns "\" separators. They are turned back
                // into "/", which FindFolder splits on.
                if (folder.Contains("\\"))
                {
                    folder = folder.Replace("\\", "/");
                }
                // "local/contacts" becomes " contacts" and then "contacts" after Trim.
                // Lower-casing happens only when this prefix or "accounts/" is present, so the
                // folder's case depends on the prefix.
                if (folder.ToLower().StartsWith("local/"))
                {
                    folder = folder.ToLower().Replace("local/", " ").Trim();
                }
                if (folder.ToLower().StartsWith("accounts/"))
                {
                    folder = folder.ToLower().Replace("accounts/", " ").Trim();
                }
                // Makes sure the folder is registered and announced before any of its contacts. A
                // section at the archive root has an empty directory, for which FindFolder returns
                // null.
                objFolderId = FindFolder(folder, ref objParentFolderId, SysMessagingItems.FolderType.Contacts);

                strtempPath = folder;
                if (strtempPath.Contains("/"))
                {
                    strtempPath = strtempPath.Replace("/", @"\");
                }
                // Builds the same "\"-separated form that FindFolder stores, and every contact
                // from this section gets it as its folder path.
                strtempPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + strtempPath + @"\";

                try
                {
                    // Every "]>" in the section text is rewritten to "]/>" before parsing,
                    // including any that appear inside element text.
                    conProperties = conProperties.Replace("]>", "]/>");
                    xmlDoc.LoadXml(conProperties);
                }
                catch (Exception objException)
                {
                    // When the whole section fails to parse, SplittingXMLContent divides the text
                    // into pieces that are parsed one by one. A malformed piece then loses only
                    // its own contacts.
                    m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Exception in loading the contact XML :]", objException);
                    SplittingXMLContent(conProperties, ref alContactNodes);
                    int count;
                    conProperties = null;
                    for (count = 0; count < alContactNodes.Count; count++)
                    {
                        try
                        {
                            // Each piece gets its own document; a piece that still fails to load
                            // is logged and skipped.
                            xmlDoc = new XmlDocument();
                            try
                            {
                                xmlDoc.LoadXml(alContactNodes[count].ToString());
                            }
                            catch (Exception objex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[load xml]", objex);
                                continue;
                            }
                            XmlNodeList contactNodes = xmlDoc.GetElementsByTagName("contact");

                            foreach (XmlNode objContactNode in contactNodes)
                            {
                                try
                                {
                                    // Breaking leaves only the current piece. The outer loop still
                                    // loads each remaining piece, and each of those loops stops at
                                    // its first contact.
                                    if (m_bStopProcess)
                                        break;
                                    // sn keeps counting across all pieces, starting at 1.
                                    sn = sn + 1;
                                    String strContactID;

                                    strContactID = System.Guid.NewGuid().ToString();

                                    // The contact ID joins reader, mailbox, folder and a new GUID,
                                    // so each contact gets a new ID on every run.
                                    objContactId = new SysMessagingItems.ContactID(m_objMailbox.m_objMailboxID.m_strReaderID,
                                                                                               m_objMailbox.m_objMailboxID.m_strMailboxID,
                                                                                               objFolderId.m_strFolderID,
                                                                                               strContactID);
                                    strContactID = null;

                                    objContact = new SysMessagingItems.ContactItem();
                                    objContact.m_objIPMClassType = SysMessagingItems.IPMClassType.Contact;
                                    objContact.Contact_ID = objContactId;

                                    // ProcessingSingleNode fills whatever fields the node has. The
                                    // folder path is set afterwards, so the node cannot overwrite
                                    // it.
                                    ProcessingSingleNode(objContactNode, ref objContact);

                                    objContact.FoldePath = strtempPath;


                                    String key1 = objContactId.GetUniqueID();


                                    // Hashtable.Add throws on a repeated key. Because the event
                                    // follows, a contact whose key collided would be logged and
                                    // not raised. In this mode the table is dropped on return.
                                    ht.Add(key1, sn);
                                    key1 = null;

                                    if (eContact != null)
                                    {
                                        eContact(objContact);
                                    }
                                }
                                catch (Exception e1)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Inside 2nd For loop]", e1);
                                }
                            }
                        }
                        catch (Exception ee)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[inside 2nd for loop]", ee);
                        }
                    }

                    // Returning here means contacts from a split section are raised, but no entry
                    // is added to m_objFolderWiseList, so CreateContactOnDemand has no position
                    // table for them.
                    return;
                }

                {
                    // In normal mode sn equals the contact's index in
                    // GetElementsByTagName("contact") plus one. The third contact element gets 3,
                    // and CreateContactOnDemand later reads it back as contactNodes[2].
                    sn = 0;
                    XmlNodeList contactNodess;
                    contactNodess = xmlDoc.GetElementsByTagName("contact");
                    // GetElementsByTagName returns contact elements at any depth, in document
                    // order, and that order is what makes the recorded positions valid.
                    foreach (XmlNode objContactNode in contactNodess)
                    {
                        try
                        {
                            String strContactID;
                            //Get the key 
                            sn = sn + 1;

                            strContactID = System.Guid.NewGuid().ToString();
                            objContactId = new SysMessagingItems.ContactID(m_objMailbox.m_objMailboxID.m_strReaderID,
                                                                                       m_objMailbox.m_objMailboxID.m_strMailboxID,
                                                                                       objFolderId.m_strFolderID,
                                                                                       strContactID);
                            strContactID = null;

                            objContact = new SysMessagingItems.ContactItem();

                            objContact.Contact_ID = objContactId;

                            //Default a IPM message to contact
                            objContact.m_objIPMClassType = SysMessagingItems.IPMClassType.Contact;
                            ProcessingSingleNode(objContactNode, ref objContact);
                            objContact.FoldePath = strtempPath;
                            String key1;
                            key1 = null;
                            key1 = objContactId.GetUniqueID();
                            // The table maps each contact's unique ID string to its position. This
                            // is the only link CreateContactOnDemand has from an ID back to an XML
                            // node.
                            ht.Add(key1, sn);
                            key1 = null;
                            
                            if (eContact != null)
                            {
                                eContact(objContact);
                            }
                        }
                        catch (Exception ex1)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[For loop normal mode]", ex1);
                        }
                    }
                    try
                    {
                        // The entry keeps the section's location, the folder ID and the
                        // ID-to-position table, which is what CreateContactOnDemand needs to
                        // reread a contact later.
                        ZipFileObjectEntry objZipEntry = new ZipFileObjectEntry(m_objContactXML, null, objFolderId, ht);
                        string filenamewithextension = m_objContactXML.FileName;
                        
                        // m_objFolderWiseList groups entries by folder ID. Within one folder,
                        // contact entries are keyed by the section's file name, so registering the
                        // same file twice for a folder throws and is logged below.
                        if (m_objFolderWiseList.ContainsKey(objFolderId.m_strFolderID))
                        {
                            m_objFolderWiseList[objFolderId.m_strFolderID].m_objListContact.Add(filenamewithextension, objZipEntry);
                        }
                        else
                        {
                            ObjectList objList = new ObjectList();
                            objList.m_objListContact.Add(filenamewithextension, objZipEntry);
                            this.m_objFolderWiseList.Add(objFolderId.m_strFolderID, objList);
                            objList = null;
                        }
                        objZipEntry = null;
                        filenamewithextension = null;
                    }
                    catch (Exception e1)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Adding contact]", e1);
                    }
                }
            }
            catch (Exception e) { m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Main method]", e);
            }
            finally
            {
                ht = null;
                objContactId = null;
                objContact = null;
                objParentFolderId = null;
                objFolderId = null;
                alContactNodes = null;
                conProperties = null;
                folder = null;
                strtempPath = null;
                xmlDoc = null;
                objContact = null;
            }
        }

        /// <summary>
        /// Rebuilds one contact into p_objContact. It reopens the archive, rereads the section
        /// recorded in p_objZipEntry, and picks the contact element whose 1-based position was
        /// stored under the contact's unique ID in the entry's table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateContactOnDemand(ZipFileObjectEntry p_objZipEntry, SysMessagingItems.ContactID p_objContactId, ref SysMessagingItems.ContactItem p_objContact)
        {
            const string METHODNAME = "CreateContactOnDemand";
            string conProperties = null;
            FileStream zipFile = null;
            XmlDocument doc = null;
            
            SysMessagingItems.ContactID objContactId = p_objContactId;
            string folder = null;
            try
            {
                if (m_bStopProcess)
                    return;
                // Opens its own read-only stream on the archive, separate from the stream used
                // during the scan. The finally block closes it on every path, including the early
                // returns.
                zipFile = new FileStream(this.FileName, FileMode.Open, FileAccess.Read);
                conProperties = readData(zipFile, p_objZipEntry.m_objZipOffsetEntry.StartOffset, p_objZipEntry.m_objZipOffsetEntry.EndOffset);
                
                if (string.IsNullOrEmpty(conProperties)) return;
                doc = new XmlDocument();
                // Derives the folder the same way CreateContacts does, so the rebuilt contact gets
                // the same folder path it had when first raised.
                folder = Path.GetDirectoryName(p_objZipEntry.m_objZipOffsetEntry.FileName);

                if (folder.Contains("\\"))
                {
                    folder = folder.Replace("\\", "/");
                }
                if (folder.ToLower().StartsWith("local/"))
                {
                    folder = folder.ToLower().Replace("local/", " ").Trim();
                }
                if (folder.ToLower().StartsWith("accounts/"))
                {
                    folder = folder.ToLower().Replace("accounts/", " ").Trim();
                }
                string strtempPath = folder;
                if (strtempPath.Contains("/"))
                {
                    strtempPath = strtempPath.Replace("/", @"\");
                }
                strtempPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + strtempPath + @"\";

                // The class type and folder path are set before parsing, so the item keeps them
                // even if the node lookup below fails.
                p_objContact.m_objIPMClassType = SysMessagingItems.IPMClassType.Contact;
                p_objContact.FoldePath = strtempPath;

                try
                {
                    // Applies the same "]>" rewrite as CreateContacts, so the text parses the same
                    // way it did during the scan.
                    conProperties = conProperties.Replace("]>", "]/>");
                    doc.LoadXml(conProperties);
                }
                catch (Exception e)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHODNAME + "Exception in loading the contact XML::::::::::::", e);
                    ArrayList alContactNodes = null;
                    // Fallback when the section no longer parses as a whole: the pieces are parsed
                    // separately and searched one by one.
                    SplittingXMLContent(conProperties, ref alContactNodes);
                    int count;
                    for (count = 0; count < alContactNodes.Count; count++)
                    {
                        try
                        {
                            if (m_bStopProcess)
                                break;
                            XmlDocument doc2 = new XmlDocument();
                            try
                            {
                                doc2.LoadXml(alContactNodes[count].ToString());
                            }
                            catch (Exception objex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHODNAME, objex);
                                continue;
                            }
                            
                            
                            XmlNodeList contactNodes = doc2.GetElementsByTagName("contact");
                            // Every piece that parses is indexed with the same stored position. A
                            // later piece can therefore overwrite fields set from an earlier one.
                            // Failures inside this block are swallowed without logging.
                            try
                            {
                                //Get the key 
                                String strContactID = p_objContactId.GetUniqueID();

                                int XMLCountNo = (int)p_objZipEntry.m_objIdList[strContactID];
                                strContactID = null;
                                // The stored position is 1-based: position 1 selects
                                // contactNodes[0].
                                XmlNode objContactNode = contactNodes[XMLCountNo - 1];
                                
                                p_objContact.Contact_ID = objContactId;

                                ProcessingSingleNode(objContactNode, ref p_objContact);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        catch (Exception arr)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[For Exceptional Cases in Reading contact]", arr);
                        }

                    }
                    return;
                }

                {
                    XmlNodeList contactNodes;
                    contactNodes = doc.GetElementsByTagName("contact");
                    try
                    {
                        String strContactID2;

                        //Get the key 
                        strContactID2 = p_objContactId.GetUniqueID();

                        // An ID missing from the table makes the Hashtable return null, and the
                        // int cast then throws; the catch below logs that.
                        int XMLCountNo1 = (int)p_objZipEntry.m_objIdList[strContactID2];
                        strContactID2 = null;
                        XmlNode objContactNode;
                        // An index past the end of the list gives null, and ProcessingSingleNode
                        // then logs its own failure and leaves the item unchanged.
                        objContactNode = contactNodes[XMLCountNo1 - 1];
                        
                        p_objContact.Contact_ID = objContactId;
                        
                        ProcessingSingleNode(objContactNode, ref p_objContact);

                        objContactNode = null;                            

                    }
                    catch (Exception p)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHODNAME, p);
                    }
                }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHODNAME + "[Main Method]", ex);
            }
            finally
            {
                if (zipFile != null)
                {
                    // Closing here releases the archive handle opened for this single lookup.
                    zipFile.Close();
                }
                zipFile = null;
                conProperties = null;
                objContactId = null;
                folder = null;
                doc = null;
            }
        }

        /// <summary>
        /// Process A contact node and add value to contact Item object
        /// </summary>
        /// <param name="p_objContactNode"></param>
        /// <param name="p_objContactItem"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessingSingleNode(XmlNode p_objContactNode, ref SysMessagingItems.ContactItem p_objContactItem)
        {
            const string METHODNAME = "ProcessingSingleNode";
            XmlElement contactNode;
            XmlNode categoryNodes;
            XmlNode imAddresses;
            string categoryList = "";
            string imAddressList="";
            try
            {
                if (m_bStopProcess)
                    return;
                // The node must be an element; any other node type throws here, and the exception
                // is logged below.
                contactNode = (XmlElement)p_objContactNode;

                // GetElementsByTagName searches all descendants and the first match wins. Indexing
                // an empty list returns null, so a missing tag leaves the item's existing value
                // untouched.
                if (contactNode.GetElementsByTagName("OPFContactCopyFirstName")[0] != null)
                {
                    p_objContactItem.FirstName = contactNode.GetElementsByTagName("OPFContactCopyFirstName")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyLastName")[0] != null)
                {
                    p_objContactItem.LastName = contactNode.GetElementsByTagName("OPFContactCopyLastName")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyMiddleName")[0] != null)
                {
                    p_objContactItem.MiddleName = contactNode.GetElementsByTagName("OPFContactCopyMiddleName")[0].InnerText;
                }

                //Email 1
                XmlNodeList defaultEmailNodes = p_objContactNode.Clone().SelectNodes("//OPFContactCopyDefaultEmailAddress//contactEmailAddress");

                // Clone makes a detached copy, so the absolute "//" path searches only this
                // contact's copy and not the whole loaded document. Only the first matching
                // address is used.
                if (defaultEmailNodes != null && defaultEmailNodes.Count > 0)
                {
                    // If the address attribute is missing, the indexer returns null and reading
                    // Value throws. That ends processing of this contact with only the fields set
                    // so far.
                    if ((defaultEmailNodes[0]).Attributes["OPFContactEmailAddressAddress"].Value != null)
                    {
                        //Add the Email to the contact
                        p_objContactItem.Email1Address = (defaultEmailNodes[0]).Attributes["OPFContactEmailAddressAddress"].Value;
                    }
                }

                // The first address of the first list goes to Email2Address, and the first address
                // of the second list goes to Email3Address.
                XmlNodeList emaillist1 = p_objContactNode.Clone().SelectNodes("//OPFContactCopyEmailAddressList1//contactEmailAddress");
                if (emaillist1 != null && emaillist1.Count > 0)
                {
                    if ((emaillist1[0]).Attributes["OPFContactEmailAddressAddress"].Value != null)
                    {
                        //Add the Email to the contact
                        p_objContactItem.Email2Address = (emaillist1[0]).Attributes["OPFContactEmailAddressAddress"].Value;
                    }
                }
                
                //Email 3
                XmlNodeList emaillist2 = p_objContactNode.Clone().SelectNodes("//OPFContactCopyEmailAddressList2//contactEmailAddress");
                if (emaillist2 != null && emaillist2.Count > 0)
                {
                    if ((emaillist2[0]).Attributes["OPFContactEmailAddressAddress"].Value != null)
                    {
                        //Add the Email to the contact
                        p_objContactItem.Email3Address = (emaillist2[0]).Attributes["OPFContactEmailAddressAddress"].Value;
                    }
                }

                //Anniversary
                if (contactNode.GetElementsByTagName("OPFContactCopyAnniversary")[0] != null)
                {
                    //Get the anniversary 
                    p_objContactItem.Anniversary = Convert.ToDateTime(readHeaderDateValues("OPFContactCopyAnniversary", contactNode));
                }
                // The remaining tags map directly to item fields by their InnerText; each field is
                // set only when its tag is present.
                if (contactNode.GetElementsByTagName("OPFContactCopyAssistantPhone")[0] != null)
                {
                    p_objContactItem.AssistantTelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyAssistantPhone")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBirthday")[0] != null)
                {
                    // The date text comes from readHeaderDateValues. A value Convert.ToDateTime
                    // cannot convert throws and skips every field after this one.
                    p_objContactItem.Birthday = Convert.ToDateTime(readHeaderDateValues("OPFContactCopyBirthday", contactNode));
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessCompany")[0] != null)
                {
                    // The business company text is stored in Companies.
                    p_objContactItem.Companies = contactNode.GetElementsByTagName("OPFContactCopyBusinessCompany")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessCountry")[0] != null)
                {
                    p_objContactItem.BusinessAddressCountry = contactNode.GetElementsByTagName("OPFContactCopyBusinessCountry")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessState")[0] != null)
                {
                    p_objContactItem.BusinessAddressState = contactNode.GetElementsByTagName("OPFContactCopyBusinessState")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessCity")[0] != null)
                {
                    p_objContactItem.BusinessAddressCity = contactNode.GetElementsByTagName("OPFContactCopyBusinessCity")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessDepartment")[0] != null)
                {
                    p_objContactItem.Department = contactNode.GetElementsByTagName("OPFContactCopyBusinessDepartment")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessFax")[0] != null)
                {
                    p_objContactItem.BusinessFaxNumber = contactNode.GetElementsByTagName("OPFContactCopyBusinessFax")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessHomePage")[0] != null)
                {
                    p_objContactItem.BusinessHomePage = contactNode.GetElementsByTagName("OPFContactCopyBusinessHomePage")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessPhone")[0] != null)
                {
                    p_objContactItem.BusinessTelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyBusinessPhone")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessPhone2")[0] != null)
                {
                    p_objContactItem.Business2TelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyBusinessPhone2")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessStreetAddress")[0] != null)
                {
                    p_objContactItem.BusinessAddressStreet = contactNode.GetElementsByTagName("OPFContactCopyBusinessStreetAddress")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessTitle")[0] != null)
                {
                    p_objContactItem.JobTitle = contactNode.GetElementsByTagName("OPFContactCopyBusinessTitle")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyBusinessZip")[0] != null)
                {
                    p_objContactItem.BusinessAddressPostalCode = contactNode.GetElementsByTagName("OPFContactCopyBusinessZip")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyCellPhone")[0] != null)
                {
                    p_objContactItem.MobileTelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyCellPhone")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomePhone")[0] != null)
                {
                    p_objContactItem.HomeTelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyHomePhone")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomePhone2")[0] != null)
                {
                    p_objContactItem.Home2TelephoneNumber = contactNode.GetElementsByTagName("OPFContactCopyHomePhone2")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeCountry")[0] != null)
                {
                    p_objContactItem.HomeAddressCountry = contactNode.GetElementsByTagName("OPFContactCopyHomeCountry")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeCity")[0] != null)
                {
                    p_objContactItem.HomeAddressCity = contactNode.GetElementsByTagName("OPFContactCopyHomeCity")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeFax")[0] != null)
                {
                    p_objContactItem.HomeFaxNumber = contactNode.GetElementsByTagName("OPFContactCopyHomeFax")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeState")[0] != null)
                {
                    p_objContactItem.HomeAddressState = contactNode.GetElementsByTagName("OPFContactCopyHomeState")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeStreetAddress")[0] != null)
                {
                    p_objContactItem.HomeAddressStreet = contactNode.GetElementsByTagName("OPFContactCopyHomeStreetAddress")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeWebPage")[0] != null)
                {
                    p_objContactItem.WebPage = contactNode.GetElementsByTagName("OPFContactCopyHomeWebPage")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyHomeZip")[0] != null)
                {
                    p_objContactItem.HomeAddressPostalCode = contactNode.GetElementsByTagName("OPFContactCopyHomeZip")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyInterests")[0] != null)
                {
                    // Interests go to Hobby, and the plain-text notes below go to Body.
                    p_objContactItem.Hobby = contactNode.GetElementsByTagName("OPFContactCopyInterests")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyNickName")[0] != null)
                {
                    p_objContactItem.NickName = contactNode.GetElementsByTagName("OPFContactCopyNickName")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyPager")[0] != null)
                {
                    p_objContactItem.PagerNumber = contactNode.GetElementsByTagName("OPFContactCopyPager")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyNotesPlain")[0] != null)
                {
                    p_objContactItem.Body = contactNode.GetElementsByTagName("OPFContactCopyNotesPlain")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopySpousesName")[0] != null)
                {
                    p_objContactItem.Spouse = contactNode.GetElementsByTagName("OPFContactCopySpousesName")[0].InnerText;
                }

                // This tag has no "Copy" in its name, unlike the others read here.
                if (contactNode.GetElementsByTagName("OPFContactMainPhone")[0] != null)
                {
                    p_objContactItem.PrimaryTelephoneNumber = contactNode.GetElementsByTagName("OPFContactMainPhone")[0].InnerText;
                }

                if (contactNode.GetElementsByTagName("OPFContactCopyChildren")[0] != null)
                {
                    p_objContactItem.Children = contactNode.GetElementsByTagName("OPFContactCopyChildren")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopySetNameSuffix")[0] != null)
                {
                    p_objContactItem.Suffix = contactNode.GetElementsByTagName("OPFContactCopySetNameSuffix")[0].InnerText;
                }
                if (contactNode.GetElementsByTagName("OPFContactCopyTitle")[0] != null)
                {
                    p_objContactItem.Title = contactNode.GetElementsByTagName("OPFContactCopyTitle")[0].InnerText;
                }                

                //Category
                categoryNodes = contactNode.Clone().SelectSingleNode("//OPFContactCopyCategoryList");
                // Each child that has a category name is appended with a trailing comma; children
                // without the attribute are skipped. Names "Work" and "Home" give "Work,Home,"
                // here.
                if (categoryNodes != null)
                {
                    //Loop to each categories
                    foreach (XmlNode objXmlNode in categoryNodes)
                    {
                        //Check Node is not Null
                        if (objXmlNode.Attributes["OPFCategoryCopyName"] != null)
                        {
                            //Formatting Category List separated by commas
                            categoryList = categoryList + objXmlNode.Attributes["OPFCategoryCopyName"].Value + ",";
                        }
                    }
                }
                // TrimEnd removes the final comma, so "Work,Home," becomes "Work,Home". An empty
                // list leaves Categories unchanged.
                if (!string.IsNullOrEmpty(categoryList))
                {
                    p_objContactItem.Categories = categoryList.TrimEnd(',');
                }

                //IM
                imAddresses = contactNode.Clone().SelectSingleNode("//OPFContactCopyIMAddressList");
                // IM addresses are joined the same way, using the same address attribute that
                // email entries carry.
                if (imAddresses != null)
                {
                    //Loop to each IM address
                    foreach (XmlNode objXmlNode in imAddresses)
                    {
                        //Check Node is not Null
                        if (objXmlNode.Attributes["OPFContactEmailAddressAddress"] != null)
                        {
                            //Formatting IM address List separated by commas
                            imAddressList = imAddressList + objXmlNode.Attributes["OPFContactEmailAddressAddress"].Value + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(imAddressList))
                {
                    p_objContactItem.IMAddress = imAddressList.TrimEnd(',');
                }
            }
            catch (Exception ex)
            {
                // An exception ends processing of this node, but fields set before it stay on the
                // item, and callers go on to use the partly filled item.
                m_objLogFile.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                contactNode = null;
                categoryNodes = null;
                categoryList = null;
                imAddresses = null;
                imAddressList = null;
            }
        }

        /// <summary>
        /// Function to read all data and create folder wise list
        /// </summary>
        /// <param name="zipFile"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateCalendars(FileStream zipFile)
        {
            string METHODNAME = "CreateCalendars";
            SysMessagingItems.FolderID objParentFolderId = null;
            Hashtable hs = null;
            ZipFileObjectEntry objZipEntry = null;
            string conproperties = null;
            string calenderFolderName = null;
            SysMessagingItems.FolderID objCalenderFolderId = null;
            try
            {
                if (m_bStopProcess)
                    return;

                // Reads the calendar section described by m_objCalendarXML from the caller's open
                // stream.
                conproperties = readData(zipFile, m_objCalendarXML.StartOffset, m_objCalendarXML.EndOffset);

                if (string.IsNullOrEmpty(conproperties))
                    return;
                // Applies the same "]>" rewrite used for contacts before the text is handed to
                // readCalendarProperties.
                conproperties = conproperties.Replace("]>", "]/>");
                calenderFolderName = System.IO.Path.GetDirectoryName(m_objCalendarXML.FileName);

                // Folder derivation matches CreateContacts: "\" becomes "/", and a "local/" or
                // "accounts/" prefix is replaced and trimmed.
                if (calenderFolderName.Contains("\\"))
                {
                    calenderFolderName = calenderFolderName.Replace("\\", "/");
                }
                if (calenderFolderName.ToLower().StartsWith("local/"))
                {
                    calenderFolderName = calenderFolderName.ToLower().Replace("local/", " ").Trim();
                }
                if (calenderFolderName.ToLower().StartsWith("accounts/"))
                {
                    calenderFolderName = calenderFolderName.ToLower().Replace("accounts/", " ").Trim();
                }
                // Registers the folder as a calendar folder before its items are read.
                objCalenderFolderId = FindFolder(calenderFolderName, ref objParentFolderId, SysMessagingItems.FolderType.Calendar);

                hs = new Hashtable();
                // readCalendarProperties fills hs by reference. The filled table is then stored in
                // the entry built on the next line.
                readCalendarProperties(conproperties, objCalenderFolderId, ref hs, calenderFolderName);
                objZipEntry = new ZipFileObjectEntry(m_objCalendarXML, null, objCalenderFolderId, hs);
                string filenamewithextension = m_objCalendarXML.FileName;
               
                // Calendar entries go into m_objListCalendar of the same per-folder ObjectList
                // that holds contact entries, keyed by the section's file name.
                if (m_objFolderWiseList.ContainsKey(objCalenderFolderId.m_strFolderID))
                {
                    m_objFolderWiseList[objCalenderFolderId.m_strFolderID].m_objListCalendar.Add(filenamewithextension, objZipEntry);
                }
                else
                {
                    ObjectList objList = new ObjectList();
                    objList.m_objListCalendar.Add(filenamewithextension, objZipEntry);
                    this.m_objFolderWiseList.Add(objCalenderFolderId.m_strFolderID, objList);
                    objList = null;
                }
                filenamewithextension = null;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the exception object.
                m_objLogFile.LogError(CLASS_NAME, METHODNAME, "Zipreader class -> CreateCalendars() : " + ex.Message);
            }
            finally
            {
                objParentFolderId = null;
                hs = null;
                objZipEntry = null;
                METHODNAME = null;
                conproperties = null;
                calenderFolderName = null;
                objCalenderFolderId = null;
            }
        }

        #endregion
    }
}
