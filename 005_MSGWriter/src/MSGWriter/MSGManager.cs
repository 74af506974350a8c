/*
 * Exports mail items to MSG files under a destination folder and reports each result through the
 * events inherited from MSGWriter. The constructor stores the destination path, creates a Methods
 * helper and a MailToMSGConverter, and forwards both helpers' drive-full notifications to
 * OnExportDriveFull. AddFolder rebuilds a backslash-separated folder path as nested directories
 * under the destination. AddItem and AddFolderItems pass each CreateParams to the private Add,
 * which checks the runtime type of the message item, saves mail through the converter and fills an
 * ItemInfo that is then raised as a success or failure event. Errors are logged rather than
 * thrown, except by the two members that throw NotSupportedException.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using System.Net.Mail;
namespace MSGWriter
{
    /// <summary>
    /// MSG writer is responsible for extracting mails and their attachment as MSG file.
    /// </summary>
    class MSGManager : MSGWriter
    {
        #region Variables
        
        /// <summary>
        /// Prefixes every log entry, giving messages of the form "MSGManager-&gt;AddFolder ::
        /// text".
        /// </summary>
        private const string CLASS_NAME = "MSGManager";
        Methods m_objMethods;
        MailToMSGConverter m_objMailToMSGConverter;
        /// <summary>
        /// Root directory under which AddFolder creates the mirrored folder tree.
        /// </summary>
        string m_DestinationFolderPath;
        /// <summary>
        /// It has  same value until specific service is started.
        /// </summary>
        System.Guid m_guid;   

        #endregion

        #region Default & Parameterised Constructors

        /// <summary>
        /// A constructor to initialize destination folder path.
        /// </summary>
        /// <param name="DestinationFolderPath">this variable contains the
        ///  reference of the destination folder path.</param>
        public MSGManager(string DestinationFolderPath)
        {
            // If any step in the try below throws, the exception is only logged, and every field
            // not yet assigned keeps the null set here.
            m_objMethods = null;
            m_objMailToMSGConverter = null;
            m_DestinationFolderPath = null;
            try
            {
                //Log all runtime errors to a file 
                log4net.Config.XmlConfigurator.Configure();
                m_DestinationFolderPath = DestinationFolderPath;
                m_objMethods = new Methods();
                // Both helpers raise their own drive-full event; each one is forwarded to this
                // writer's OnExportDriveFull through the handlers below.
                m_objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(m_objMethods_eDriveFullInfo);
                m_objMailToMSGConverter = new MailToMSGConverter();
                m_objMailToMSGConverter.eDriveFullInfo += new MailToMSGConverter.ExportDriveFullInfo(m_objMailToMSGConverter_eDriveFullInfo);
                // Created once per instance and handed back unchanged by GetWriterID on every
                // call.
                m_guid = System.Guid.NewGuid();

            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "MSGManager" + " :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Passes the drive full notification on to the listeners.
        /// </summary> 
        void m_objMethods_eDriveFullInfo()
        {
            // There is no try here, unlike the converter's handler, so an exception thrown by a
            // listener propagates back into the Methods code that raised the notification.
            RaiseOnExportDriveFull();
        }

        /// <summary>
        /// Passes the drive full notification on to the listeners.
        /// </summary> 
        void m_objMailToMSGConverter_eDriveFullInfo()
        {
            // An exception thrown by a listener is logged and stops here instead of reaching the
            // converter code that raised the notification.
            try
            {
                RaiseOnExportDriveFull();
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "m_objMailToMSGConverter_eDriveFullInfo" + " :: " + exc.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
            }
        }

        #endregion

        #region Operations & MSG Export Algorithm

        /// <summary>
        /// Returns the created flag from the most recent CreateFolder call only, not from every
        /// level. Example: destination "C:\Out\" and m_folderPath "\Inbox\Work\" trim to "C:\Out"
        /// and "Inbox\Work", split into "Inbox" and "Work", and CreateFolder is called for "Inbox"
        /// under "C:\Out", then for "Work" under the path that first call returned.
        /// </summary>
        public override bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string MethodName = "AddFolder";
            bool created = false;
            string[] Folders = null;
            string strNewPath = null;

            try
            {
                if (p_objFolder == null)
                {
                    MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + MessageClass.ErrMsg_FoderObject_Is_Null);
                    return created;
                }


                if (!string.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    //Remove leading and trailing separators
                    strNewPath = p_objFolder.m_folderPath.Trim('\\');
                    //Split folder using separator.
                    Folders = strNewPath.Split('\\');

                    // Trailing backslashes are removed from the root before it becomes the first
                    // parent path.
                    string NewTempFolderPath = m_DestinationFolderPath;
                    NewTempFolderPath = NewTempFolderPath.TrimEnd('\\');
                    for (int FolderCounter = 0; FolderCounter < Folders.Length; FolderCounter++)
                    {
                        try
                        {
                            // Each segment is cleaned of invalid file-name characters first; if a
                            // segment fails, it is logged and the next segment is created under
                            // the last parent that succeeded, because NewTempFolderPath is left
                            // unchanged.
                            string Validfoldername = m_objMethods.RemoveInvalidCharsFromFileName(Folders[FolderCounter]);
                            NewTempFolderPath = m_objMethods.CreateFolder(NewTempFolderPath, Validfoldername, out created);
                        }
                        catch (Exception exc)
                        {
                            MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + MessageClass.ErrMsg_FolderCreation_Failed);

                        }
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + MessageClass.ErrMsg_FolderPath_Is_Null);
                }
            }
            catch (Exception Exc)
            {
                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + Exc.Message);
            }
            finally
            {
                p_objFolder = null;
                Folders = null;
                strNewPath = null;
            }
            return created;
        }

        /// <summary>
        /// Only the CreateParams overload is supported; this one always throws.
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Add single message item
        /// created on Aug 17, 2010
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="p_objItem"></param>
        /// <returns></returns>
        public override bool AddItem(Folder p_objFolder, CreateParams p_Params)
        {
            // The value returned is itemCreated. Add runs here without the null check that
            // AddFolderItems makes, so a missing message item throws inside Add, is logged by the
            // catch below, and raises neither a success nor a failure event.
            bool created = false;
            ItemInfo itemInfo = new ItemInfo();
            bool itemCreated = false;

            try
            {
                //To add a single mail item
                Add(p_Params, ref itemCreated, ref created, ref itemInfo);
                if (itemCreated)
                {
                    RaiseOnExportSuccess(itemInfo);
                }
                else
                {
                    // ErrorMsg is set only on this failure path; a success event carries the
                    // fields Add filled in.
                    itemInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(itemInfo);
                }
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "AddItem" + " :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
            finally
            {
                p_objFolder = null;
                p_Params = null;
                itemInfo = null;
            }
            return itemCreated;
        }


        /// <summary>
        /// AddFolderItems
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="CreateParams"></param>
        /// <returns></returns>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.Writer.CreateParams[] p_Params)
        {
            // Stays true unless an item fails or the loop itself fails. An empty array returns
            // true; a null array is caught below and returns false.
            string MethodName = "AddFolderItems"; 
            bool bcreated = true;
            string savedFilePath = string.Empty;
            TORTEZA.Writer.ItemInfo itemInfo = null;
            bool itemCreated = false;

            try
            {
                #region Exporting mail as MSG

                for (int i = 0; i < p_Params.Length; i++)
                {
                    try
                    {
                        // A fresh ItemInfo for each entry keeps the fields of an earlier item out
                        // of this item's event.
                        itemInfo = new TORTEZA.Writer.ItemInfo();
                        itemCreated = false;
                        // Entries without a message item are only logged here and reported as
                        // failed below.
                        if (p_Params[i].objGenericMsgItem != null)
                        {
                            Add(p_Params[i], ref itemCreated, ref bcreated, ref itemInfo);
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + MessageClass.ErrMsg_GenericItemObj_Is_Null);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + e.Message);
                        MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
                    }
                    finally
                    {
                        // The finally block runs for every entry, even when Add throws or the item
                        // is null, so each entry raises exactly one success or failure event, and
                        // any single failure makes the whole call return false.
                        if (itemCreated)
                        {
                            RaiseOnExportSuccess(itemInfo);
                        }
                        else
                        {
                            bcreated = false;
                            itemInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(itemInfo);
                        }

                    }
                }

                #endregion
            }
            catch (Exception e)
            {
                bcreated = false;

                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + MethodName + " :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
            finally
            {
                p_objFolder = null;
                p_Params = null;
            }
            return bcreated;
        }


        /// <summary>
        /// Only the Mail type is exported, matched on its exact lowercased full type name, so
        /// subclasses of Mail fall into the default case. Here created is only ever set to false,
        /// never to true, so an earlier failure seen by the caller is kept. The info object is
        /// filled even when SaveMail fails, so failure events still carry the subject and paths.
        /// </summary>
        private void Add(CreateParams p_Params, ref bool itemCreated, ref bool created, ref ItemInfo f_InfoObj)
        {
            string savedFilePath = null;

            TORTEZA.SysMessagingItems.Mail mailItem = null;

            #region Mail Item To Export
            // Type.ToString gives the namespace-qualified name, and lowering its case lets it
            // match the all-lowercase case label.
            string CurrType = p_Params.objGenericMsgItem.GetType().ToString().ToLower();
            switch (CurrType)
            {
                case "torteza.sysmessagingitems.mail":
                    {
                        itemCreated = m_objMailToMSGConverter.SaveMail(p_Params, out savedFilePath);
                        if (!itemCreated)
                        {
                            created = false;
                        }
                        mailItem = (TORTEZA.SysMessagingItems.Mail)p_Params.objGenericMsgItem;

                        
                        #region Info Object

                        f_InfoObj.Subject = mailItem.Subject;
                        f_InfoObj.Type = ItemType.MESSAGE_TYPE_MAIL;
                        f_InfoObj.EmlPath = mailItem.m_strEMLFilePath;
                        f_InfoObj.SavedFilePath = savedFilePath;
                        // The reader ID is read through a chain of nested ID objects; a null
                        // anywhere in that chain throws, and the exception is handled by the
                        // calling method's catch.
                        f_InfoObj.ReaderID = mailItem.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        
                        #endregion
                        break;
                    }
                default:
                    {
                        // f_InfoObj is left as the caller created it, so the failure event carries
                        // empty fields.
                        itemCreated = false;
                        created = false;
                        MessageClass.ObjLogger.Error(CLASS_NAME + "->" + "Add" + " :: " + MessageClass.ErrMsg_Invalid_GenericItem);
                        break;
                    }
            }
            #endregion

            mailItem = null;
            
        }


        #endregion

        #region IWriter Members


        /// <summary>
        /// Hands back the Guid made in the constructor, which is the same for the whole life of
        /// this instance.
        /// </summary>
        public override Guid GetWriterID()
        {
            Guid guidID = m_guid;
            return guidID;
        }

        /// <summary>
        /// Not supported; every call throws.
        /// </summary>
        public override void Release()
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
