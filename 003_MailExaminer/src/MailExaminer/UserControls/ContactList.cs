/*
 * Hosts a contact browser in the top panel of a horizontal split container and a preview tab
 * control in the bottom panel, and wires events between them and a shared BusinessLogic object.
 * The first constructor builds a SysContactControl; the second can build a ContactListView for the
 * evidence list instead, and the view that is not built stays null. A fetch request from either
 * view goes to a BackgroundWorker that loads the contact through BusinessLogic and hands it to the
 * preview tabs or to the detail view. Comments typed in the preview are stored in the selected
 * evidence row and passed on through eOnAddComments. The contact tables can be saved to and
 * reloaded from files named after the current case.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using MailExaminer.Classes;
using Logger;
using GalneVan.Widgets.SysMessagingPreviewList;
using GalneVan.Widgets.SysMessagingPreviewList.Contacts;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;



using GalneVan.Widgets.SysMessagingPreviewList.TabControls;
using System.ComponentModel;

namespace MailExaminer.UserControls
{
    public partial class ContactList : UserControl
    {
        /// <summary>
        /// Class name written with every error this control logs.
        /// </summary>
        private string CLASS_NAME;
        private Logger.ExceptionLogger m_objLogFile;
        private BusinessLogic m_objBusinessLogic;
        private SysContactControl m_SysContactControlObj;
        /// <summary>
        /// Set only by the second constructor when its flag is true and null otherwise; comment
        /// submission and retrieval do nothing while it is null.
        /// </summary>
        internal ContactListView m_objContactListView;
        /// <summary>
        /// Static, so it is shared by every ContactList instance; it holds the last view chosen
        /// through OnSwitchView.
        /// </summary>
        private static CurrentContactControl m_objCurrentView;
        /// <summary>
        /// Holds the unique ID of the contact most recently fetched by the list worker while the
        /// evidence list context is active; it starts empty.
        /// </summary>
        internal string m_strCurrentContactUID;

        /// <summary>
        /// The row is passed by reference, so a handler may change or replace it.
        /// </summary>
        internal delegate void GetAddedComments(ref DataRow row);

        /// <summary>
        /// Raised after a comment has been written into the selected evidence row.
        /// </summary>
        internal event GetAddedComments eOnAddComments;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only during an explicit Dispose, not
            // from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Constructors...

        public ContactList(BusinessLogic p_objBusimessLogic)
        {
            CLASS_NAME = "ContactList Class";
            m_objLogFile = new ExceptionLogger(string.Empty);
            m_strCurrentContactUID = string.Empty;

            InitializeComponent();

            this.m_objBusinessLogic = p_objBusimessLogic;
            // The field is null in a new instance, so this block runs on every call of this
            // constructor.
            if (m_SysContactControlObj == null)
            {
                m_SysContactControlObj = new SysContactControl();
                m_SysContactControlObj.Dock = System.Windows.Forms.DockStyle.Fill;
                // Panel1 is the top part of the horizontal split, 70 pixels high by default;
                // Panel2 holds the preview tabs.
                ObjectSpliterContainer.Panel1.Controls.Add(m_SysContactControlObj);
                this.m_SysContactControlObj.OnFetchingListContact += new SysContactControl.FetchContactListObject(m_SysContactControlObj_OnFetchingListContact);
                m_SysContactControlObj.OnFetchingBusinessContact += new SysContactControl.FetchContactBusinessObject(m_SysContactControlObj_OnFetchingBusinessContact);
                this.m_SysContactControlObj.OnSwitchView += new SysContactControl.OnSwitchingView(m_SysContactControlObj_OnSwitchView);
                // Contacts delivered through this BusinessLogic event are added to the contact
                // control as they arrive.
                this.m_objBusinessLogic.eOnGettingContact += new BusinessLogic.OnGettingContact(m_objBusinessLogic_eOnGettingContact);
                this.m_SysContactControlObj.e_OnMouseRightCLick += new SysContactControl.OnMouseRightCLick(m_SysContactControlObj_e_OnMouseRightCLick);
            }

            // Init runs after the child controls exist, so that ChangeLanguage can reach them.
            Init();
        }

        /// <summary>
        /// Constructor of the evidence list's contacts tab: with p_blIsEvidenceList the contacts
        /// are shown in a ContactListView (filled by the evidence list) instead of the contact control.
        /// </summary>
        public ContactList(BusinessLogic p_objBusimessLogic, bool p_blIsEvidenceList)
        {
            CLASS_NAME = "ContactList Class";
            m_objLogFile = new ExceptionLogger(string.Empty);
            m_strCurrentContactUID = string.Empty;

            InitializeComponent();

            this.m_objBusinessLogic = p_objBusimessLogic;
            // With a false flag neither view is built; members that call m_SysContactControlObj
            // without a null check, such as GetSelectedRow, must not be used on an instance made
            // by this constructor.
            if (p_blIsEvidenceList)
            {
                m_objContactListView = new ContactListView();
                m_objContactListView.Dock = System.Windows.Forms.DockStyle.Fill;
                ObjectSpliterContainer.Panel1.Controls.Add(m_objContactListView);
                // The evidence view reuses the list fetch handler, so its selections are also
                // served by bgWorkerListClick.
                m_objContactListView.OnFetchingContact += new ContactListView.FetchContactObject(m_SysContactControlObj_OnFetchingListContact);
            }

            Init();
        }

        /// <summary>
        /// Sets the texts of the contact views in the selected language.
        /// </summary>
        internal void Init()
        {
            ChangeLanguage(MessageClass.str_SelectedLanguage);
        }

        /// <summary>
        /// Builds a fresh context menu on each right click; only the second flag passed to
        /// GetContextMenuStrip differs, false while a scan is running and true otherwise.
        /// </summary>
        private void m_SysContactControlObj_e_OnMouseRightCLick()
        {
            string METHOD_NAME = "btnAddFile_Click";
            try
            {
                if (MessageClass.IsScanningGoingOn)
                {
                    m_SysContactControlObj.SetContextMenuObject(m_objBusinessLogic.GetContextMenuStrip(false, false, true, false, false));
                }
                else
                {
                    m_SysContactControlObj.SetContextMenuObject(m_objBusinessLogic.GetContextMenuStrip(false, true, true, false, false)); 
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
        }

        internal void SelectCommentsView()
        {
            if (SysPreviewTabContact != null)
            {
                SysPreviewTabContact.SelectCommentsView();
            }
        }

        /// <summary>
        /// Once the control is loaded, all contact tabs of the preview are made visible.
        /// </summary>
        private void ContactList_Load(object sender, EventArgs e)
        {
            string METHOD_NAME = "ContactList_Load";
            try
            {
                SysPreviewTabContact.ShowAllContactTabs();              
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }


        #endregion

        #region Events...

        /// <summary>
        /// Starts the list worker with the requested object; a request that arrives while the
        /// worker is busy is dropped, not queued. It always returns null because the result reaches
        /// the preview from the worker.
        /// </summary>
        private object m_SysContactControlObj_OnFetchingListContact(object p_obj)
        {
            string METHOD_NAME = "m_SysContactControlObj_OnFetchingListContact";
            try
            {
                if (!bgWorkerListClick.IsBusy)
                {
                    this.bgWorkerListClick.RunWorkerAsync(p_obj);
                }   
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            return null;
        }

        /// <summary>
        /// Same pattern as the list fetch, using the second worker, whose result is shown as a
        /// detailed contact.
        /// </summary>
        private object m_SysContactControlObj_OnFetchingBusinessContact(object p_obj)
        {
            string METHOD_NAME = "m_SysContactControlObj_OnFetchingBusinessContact";
            try
            {
                if (!this.bgWorkerMoreClick.IsBusy)
                {
                    this.bgWorkerMoreClick.RunWorkerAsync(p_obj);
                }   
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            return null;
            
        }

        /// <summary>
        /// The list view collapses the preview panel and the detail view expands it; any other
        /// value leaves the panel as it is. A bad cast throws and is logged through MessageClass's
        /// logger.
        /// </summary>
        private void m_SysContactControlObj_OnSwitchView(object p_obj)
        {
            string METHOD_NAME = "m_SysContactControlObj_OnSwitchView";
            try
            {
                m_objCurrentView = (CurrentContactControl)p_obj;
                switch (m_objCurrentView)
                {
                    case CurrentContactControl.ShowListView:
                        ObjectSpliterContainer.Panel2Collapsed = true;
                        break;
                    case CurrentContactControl.ShowDetailView:
                        ObjectSpliterContainer.Panel2Collapsed = false;
                        break;
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }

        private delegate void UpdateContactUI(object p_objContact);
        /// <summary>
        /// The event can be raised off the UI thread; the method then calls itself through Invoke,
        /// which blocks until the UI thread has run the else branch. Contacts are added with a null
        /// folder ID.
        /// </summary>
        private void m_objBusinessLogic_eOnGettingContact(object p_objContact)
        {
            string METHOD_NAME = "m_objBusinessLogic_eOnGettingContact";
            ContactItem objContact = null;

            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateContactUI(m_objBusinessLogic_eOnGettingContact), new object[] { p_objContact });
                }
                else
                {
                    objContact = (ContactItem)p_objContact;
                    this.m_SysContactControlObj.AddContact(objContact, (FolderID)null);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }

        /// <summary>
        /// Called by the preview tabs to load item data: a ContactID goes to GetContact, an
        /// AttachmentID to GetSearchItem, and any other type, or a failure, returns null. Clearing
        /// p_itemID in finally only affects the local parameter.
        /// </summary>
        private object sysContactPreviewTabControl1_OnRequestItem(object p_itemID)
        {
            object objRetVal = null;
            try
            {
                if (p_itemID is ContactID)
                {
                    objRetVal = this.m_objBusinessLogic.GetContact(p_itemID);
                }
                else if(p_itemID is AttachmentID)
                {
                    objRetVal = this.m_objBusinessLogic.GetSearchItem(p_itemID);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "MailPreviewTabControl_OnRequestItem", exp);
            }
            finally
            {
                p_itemID = null;
            }

            return objRetVal;
        }

        /// <summary>
        /// Works only in evidence list mode. The comment is written into the row's COMMENTS column
        /// before the event is raised, so handlers see the new value. A null row makes the indexer
        /// throw, which is logged, and no event is raised.
        /// </summary>
        private void sysContactPreviewTabControl1_OnSubmitComments(string p_strComment)
        {
            string METHOD_NAME = "sysContactPreviewTabControl1_OnSubmitComments";
            DataRow row = null;
            try
            {
                if (m_objContactListView != null)
                {
                    row = m_objContactListView.Get_Current_Selected_Row();
                    row[MessageClass.constants.ContactEvidenceCols.COMMENTS] = p_strComment;

                    if (eOnAddComments != null)
                    {
                        eOnAddComments(ref row);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }

        }
        
        /// <summary>
        /// Returns an empty string when there is no evidence view or on failure; Convert.ToString
        /// also turns a DBNull cell into an empty string.
        /// </summary>
        private string sysContactPreviewTabControl1_OnGetComments()
        {
            string METHOD_NAME = "sysContactPreviewTabControl1_OnGetComments";
            string strComments = string.Empty;
            DataRow row = null;

            try
            {
                if (m_objContactListView != null)
                {
                    row = m_objContactListView.Get_Current_Selected_Row();
                    strComments = Convert.ToString(row[MessageClass.constants.ContactEvidenceCols.COMMENTS]);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }

            return strComments;
        }

        #endregion

        #region Methods...

        /// <summary>
        /// Updates whichever views exist, then the preview tabs, which InitializeComponent always
        /// creates and so are not null-checked.
        /// </summary>
        internal void ChangeLanguage(string p_strCurrentLang)
        {
            string METHOD_NAME = "ChangeLanguage";
            try
            {
                if (this.m_SysContactControlObj != null)
                {
                    m_SysContactControlObj.ChangeLanguage(p_strCurrentLang);
                }
                if (this.m_objContactListView != null)
                {
                    m_objContactListView.ChangeLanguage(p_strCurrentLang);
                }

                this.SysPreviewTabContact.OnLanguageChanged(p_strCurrentLang);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }


        /// <summary>
        /// Pass-through to the contact control; it needs an instance built by the first
        /// constructor.
        /// </summary>
        internal ArrayList GetSelectedContactInArrayList(bool p_isCurrentFolder)
        {
            return this.m_SysContactControlObj.GetSelectedContactInArrayList(p_isCurrentFolder);
        }

        internal DataTable GetSelectedContactInDataTable(bool p_isCurrentFolder)
        {
            return this.m_SysContactControlObj.GetSelectedContactInDataTable(p_isCurrentFolder);
        }

        internal DataRow GetSelectedRow()
        {
            return this.m_SysContactControlObj.GetSelectedRow();
        }

        internal void SetContactOfSelectedFolder(String StrUniqueFoldID)
        {
            this.m_SysContactControlObj.SetContactOfSelectedFolder(StrUniqueFoldID);
        }


        /// <summary>
        /// The path is the destination folder, then "\_", the case ID and "_", followed by the
        /// table file name; for case 7 the prefix ends in "\_7_". Each constructor builds only one
        /// of the two views, so only one of the two blocks runs for an instance. FileMode.Create
        /// overwrites an existing file, and the finally block closes the stream even when writing
        /// fails.
        /// </summary>
        internal void Serialize_Contact()
        {
            string METHOD_NAME = "Serialize_Contact";
            FileStream _objFileStream = null;
            BinaryFormatter _objBinaryFormater = null;
            string _strPath = string.Empty;

            _strPath = MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + @"_";
            try
            {
                if (m_SysContactControlObj != null)
                {
                    _strPath = _strPath + MessageClass.str_Serialized_AllContactDataTable;
                    _objFileStream = new FileStream(_strPath, FileMode.Create, FileAccess.Write);
                    _objBinaryFormater = new BinaryFormatter();

                    m_SysContactControlObj.SerializeDT(ref _objFileStream, ref _objBinaryFormater);
                }
                if (m_objContactListView != null)
                {
                    if (_objFileStream != null)
                    {
                        _objFileStream.Close();
                    }
                    _strPath = _strPath + MessageClass.str_Serialized_SelectedContactDataTable;
                    _objFileStream = new FileStream(_strPath, FileMode.Create, FileAccess.Write);
                    _objBinaryFormater = new BinaryFormatter();

                    m_objContactListView.SerializeDT(ref _objFileStream, ref _objBinaryFormater);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            finally
            {
                if (_objFileStream != null)
                {
                    _objFileStream.Close();
                    _objFileStream = null;
                }

                _objBinaryFormater = null;
            }
        }

        /// <summary>
        /// Reads the files written by Serialize_Contact, so the same case ID must be current.
        /// FileMode.Open throws when the file is missing; the error is logged and the view keeps
        /// its current data.
        /// </summary>
        internal void DeSerialize_Contact()
        {
            string METHOD_NAME = "DeSerialize_Contact";
            FileStream _objFileStream = null;
            BinaryFormatter _objBinaryFormater = null;
            string _strPath = string.Empty;

            _strPath = MessageClass.str_AppDestinationPath + @"\_" + MessageClass.i_CurrentCaseID + @"_";
            try
            {
                if (m_SysContactControlObj != null)
                {
                    _strPath = _strPath + MessageClass.str_Serialized_AllContactDataTable;
                    _objFileStream = new FileStream(_strPath, FileMode.Open, FileAccess.Read);
                    _objBinaryFormater = new BinaryFormatter();

                    m_SysContactControlObj.DeSerializeDT(ref _objFileStream, ref _objBinaryFormater);
                }
                if (m_objContactListView != null)
                {
                    if (_objFileStream != null)
                    {
                        _objFileStream.Close();
                    }
                    _strPath = _strPath + MessageClass.str_Serialized_SelectedContactDataTable;
                    _objFileStream = new FileStream(_strPath, FileMode.Open, FileAccess.Read);
                    _objBinaryFormater = new BinaryFormatter();

                    m_objContactListView.DeSerializeDT(ref _objFileStream, ref _objBinaryFormater);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            finally
            {
                if (_objFileStream != null)
                {
                    _objFileStream.Close();
                    _objFileStream = null;
                }

                _objBinaryFormater = null;
            }
        }

        /// <summary>
        /// Asks the contact control whether its table already holds the folder ID. The result is
        /// false on failure, including when the contact control was never built.
        /// </summary>
        internal bool IsFolderScanned(string p_strUniqueFolderID)
        {
            string METHOD_NAME = "showContactTab";
            bool bRetValue = false;
            try
            {
                bRetValue = m_SysContactControlObj.IsFolderIDExistsInDT(p_strUniqueFolderID);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }

            return bRetValue;
        }

        #endregion

        #region Worker Threading...
        /// <summary>
        /// Runs on a worker thread. A null argument clears the preview and skips the fetch.
        /// Otherwise the progress indicator is shown and the contact loaded; the evidence list
        /// context also records the contact's unique ID, which assumes the argument is a ContactID.
        /// In any other context the contact is fetched but not shown.
        /// </summary>
        private void bgWorkerListClick_DoWork(object sender, DoWorkEventArgs e)
        {
            ContactItem objItem = null;
            string METHOD_NAME = "bgWorkerListClick_DoWork";
            try
            {
                if (e.Argument == null)
                {
                    SysPreviewTabContact.SetObjectToView(objItem);
                    return;
                }

                m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
                objItem = m_objBusinessLogic.GetContact(e.Argument);

                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                {
                    m_strCurrentContactUID = ((ContactID)e.Argument).GetUniqueID();

                    if (SysPreviewTabContact != null)
                    {
                        SysPreviewTabContact.SetObjectToView(objItem);
                    }
                }
                else if ((MessageClass.m_strCurrentContext == "exNavigationPanel_Contacts")&&SysPreviewTabContact!=null)
                {
                    SysPreviewTabContact.SetObjectToView(objItem);

                }                
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }

        /// <summary>
        /// Hides the status strip progress indicator when a worker has finished.
        /// </summary>
        private void bgWorkerTabChange_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string METHOD_NAME = "bgWorkerTabChange_RunWorkerCompleted";
            try
            {
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }


        /// <summary>
        /// Runs on a worker thread: the contact is fetched and the progress hidden before the
        /// detailed contact is shown.
        /// </summary>
        private void bgWorkerMoreClick_DoWork(object sender, DoWorkEventArgs e)
        {
            string METHOD_NAME = "bgWorkerMoreClick_DoWork";
            ContactItem objItem = null;

            try
            {
                m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
                objItem = m_objBusinessLogic.GetContact(e.Argument); 

                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                m_SysContactControlObj.ShowDetailContact(objItem);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }

        /// <summary>
        /// Hides the progress again once the worker ends, which also covers a DoWork that failed
        /// before its own hide call.
        /// </summary>
        private void bgWorkerMoreClick_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string METHOD_NAME = "bgWorkerMoreClick_RunWorkerCompleted";
            try
            {
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
        }

        #endregion

        /// <summary>
        /// The preview tab raises this and the handler below around its own loading; both drive the
        /// same status strip indicator as the workers.
        /// </summary>
        private void sysContactPreviewTabControl1_OnHideProcessing(string p_itemType)
        {
            m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
        }

        private void sysContactPreviewTabControl1_OnShowProcessing(string p_itemType)
        {
            m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
        }

        /// <summary>
        /// Passes an empty folder ID to whichever views exist, then empties the preview tabs.
        /// </summary>
        internal void ClearData()
        {
            if (m_SysContactControlObj != null)
            {
                m_SysContactControlObj.SetContactOfSelectedFolder("");
            }
            if(m_objContactListView != null)
            {
                m_objContactListView.SetContactOfSelectedFolder("");
            }
            ClearPreviewTabs();
        }

        /// <summary>
        /// Passes null to the preview, as the list worker does for a null request.
        /// </summary>
        internal void ClearPreviewTabs()
        {
            if (SysPreviewTabContact != null)
            {
                this.SysPreviewTabContact.SetObjectToView(null);
            }
        }
    }
}
