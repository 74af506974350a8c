/*
 * Hosts one of three evidence previews (a mail grid, an attachment grid and a contact list) and
 * swaps which one sits in its Controls through selectPreviewControl. Events raised by the child
 * mail and attachment lists (export, remove, image lookup, tree view and toolbar enabling) are
 * relayed outward through this control's own events, so the host form decides what happens.
 * LoadTabsWithEvidenceList fills the mail and attachment grids from an evidence table filtered by
 * reader ID. Contact evidence is copied into the contact view's table on a BackgroundWorker, with
 * m_LockDt guarding that table, and the grid is refreshed when the worker completes. Deleting
 * contacts removes rows from both the view table and the business-logic evidence table, then
 * raises DecrementEvidenceNodeCountEvent with the reader ID taken from the prefix of
 * UniqueContactID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using SYSLocalLibrary;
using Logger;
using TORTEZA.Writer.SysWriterCommon;
using static MailExaminerManager.Classes.Message;
using MailExaminer.Classes;
using MailExaminer.Forms;
using TORTEZA.MailExaminerCommon;
using PrinoVex.Gadgets;
using TORTEZA.SysMessagingItems;
using GalneVan.Widgets.SysMessagingPreviewList.Contacts;
using System.Runtime.InteropServices;

namespace MailExaminer.UserControls
{
    public partial class EvidenceList : UserControl
    {
        #region Delegates
        /// <summary>
        /// Asked by the attachment list through m_objMailsList_IsEvidenceViewEvent; when the host
        /// has no handler, that relay answers false.
        /// </summary>
        internal delegate bool IsEvidenceView();

        /// <summary>
        /// Raised after an evidence row is removed, with the reader the row belonged to and the
        /// Name of the list it came from. In the mail and attachment path ReaderID is empty when no
        /// matching evidence row was found.
        /// </summary>
        internal delegate void DecrementEvidenceNodeCount(string ReaderID,string P_tabName);

        /// <summary>
        /// Raised when the mail list, the attachment list or the contact export menu asks for the
        /// checked items to be exported; the host carries out that export.
        /// </summary>
        internal delegate void ExportCheckedItems();

        /// <summary>
        /// Lets the host supply the icons that the child lists request; the relays return null when
        /// nothing is subscribed or the handler throws.
        /// </summary>
        internal delegate Image GetImageDelegate(MailExaminer.Classes.ContextMenuClass.RequiredImage objImageRequired);

        /// <summary>
        /// Forwarded from either child list so the host can switch its add-to-evidence command on.
        /// </summary>
        internal delegate void EnableAddToEvidenceDel();
        
        /// <summary>
        /// Lets the host enable or disable its evidence tree. This class passes a null tree view,
        /// with false before contacts load and true after they finish.
        /// </summary>
        internal delegate void EnableDisableEvidenceTreeView(TreeView p_objTreeVIew,bool p_bIsEnable);
        
        /// <summary>
        /// Forwarded from either child list with the enable flag unchanged.
        /// </summary>
        internal delegate void EnableDisableAddFileNExportButton(bool p_bIsEnable);
        #endregion


        #region Events


        /// <summary>
        /// Host answer relayed to the attachment list; see m_objMailsList_IsEvidenceViewEvent.
        /// </summary>
        internal event IsEvidenceView IsEvidenceViewEvent;

        /// <summary>
        /// Raised by the mail/attachment removal handler and by both contact delete paths.
        /// </summary>
        internal event DecrementEvidenceNodeCount DecrementEvidenceNodeCountEvent;

        /// <summary>
        /// Raised by both export relays.
        /// </summary>
        internal event ExportCheckedItems e_ExportCheckedItems;

        /// <summary>
        /// Queried by the two image relays on behalf of the mail and attachment lists.
        /// </summary>
        internal event GetImageDelegate GetImageEvent;

        /// <summary>
        /// Raised by both add-to-evidence relays, each of which checks for a subscriber first.
        /// </summary>
        internal event EnableAddToEvidenceDel eEnableAddToEvidence;

        /// <summary>
        /// Raised by the tree view relays, by disableEvidenceTreeView and by the contact worker's
        /// completion handler.
        /// </summary>
        internal event EnableDisableEvidenceTreeView eDisableEvidenceTreeView;

        /// <summary>
        /// Raised by both toolbar relays.
        /// </summary>
        internal event EnableDisableAddFileNExportButton eDisableToolStripButtons;

        #endregion

        /// <summary>
        /// Used as the class tag in every log entry written by this control.
        /// </summary>
        public const string CLASS_NAME = "EvidenceList";

        /// <summary>
        /// Assigned only by the three-argument constructor, then passed to the child lists and to
        /// the export dialogs.
        /// </summary>
        private SYSLocalLibrary.ClassResourceManager m_objLocalResourceMGR;

        /// <summary>
        /// Shared by every instance and created once in the static constructor, so the catch blocks
        /// can log even when the instance constructor failed part way.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile;

        //This Variable is used for inter Class Accessibility between MailsList And AttachmentsList 
        public MailsList m_objMailsList;

        /// <summary>
        /// Docked to fill this control when it is the shown preview; it shares the mail list's
        /// remove and is-evidence-view handlers.
        /// </summary>
        public AttachmentsList m_objAttachmentList;

        /// <summary>
        /// Created only by the three-argument constructor. With the two-argument constructor it
        /// stays null, which is why ClearData, initLocalizationStrings and the first constructor
        /// test it before use.
        /// </summary>
        public ContactList m_objContactList;

        /// <summary>
        /// The view inside m_objContactList. Its ContactDataTable is the table actually displayed,
        /// kept apart from the business-logic contacts evidence table, and changes to its CheckBox
        /// column and comments are copied across to that second table.
        /// </summary>
        public ContactListView m_objContactListView;

        /// <summary>
        /// Supplies the evidence tables, export plumbing and images used throughout this control.
        /// </summary>
        MailExaminer.Classes.BusinessLogic m_objBusinessLogic;

        /// <summary>
        /// Holds the context menu most recently built by getContextMenuClassObj; every right-click
        /// on the contact view replaces it.
        /// </summary>
        MailExaminer.Classes.ContextMenuClass m_objContextMenuClassObj;

        /// <summary>
        /// Name of the control currently shown, or empty when the no-preview image is shown. The
        /// export menu compares it with m_objContactList.Name to choose the checked-items path.
        /// </summary>
        string m_selectedPreviewListText = string.Empty;

        /// <summary>
        /// Serialises access to the contact view's ContactDataTable between the worker thread that
        /// adds rows and the UI-thread code that adds columns and refreshes the grid.
        /// </summary>
        private object m_LockDt = new object();

        /// <summary>
        /// Replaced by a new BackgroundWorker on every contact load, each with its own completion
        /// handler attached.
        /// </summary>
        private System.ComponentModel.BackgroundWorker WorkerAddContactEvidence;

        /// <summary>
        /// Font passed to the child lists and export dialogs, and applied to this control's
        /// children on Load.
        /// </summary>
        private System.Drawing.Font m_objCommonFont = null;

        /// <summary>
        /// Designer container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Builds only the mail and attachment lists and wires their events. The contact list, its
        /// view and the context menu stay null with this constructor, so the contact menu and
        /// contact handlers are available only through the three-argument constructor. Exceptions
        /// are logged and the control can be left partly built.
        /// </summary>
        public EvidenceList(MailExaminer.Classes.BusinessLogic p_objBusinessLogic, System.Drawing.Font f_objFont)
        {
            try
            {
                InitializeComponent();
                initLocalizationStrings();
                m_objBusinessLogic = p_objBusinessLogic;
                m_objCommonFont = f_objFont;
                // Turning VirtualMode off makes the grid store its own rows, which the row-by-row
                // adds in LoadTabsWithEvidenceList rely on.
                m_objMailsList = new MailsList(m_objBusinessLogic, m_objCommonFont, false, m_objLocalResourceMGR);
                m_objMailsList.dataGridView_MailItems.VirtualMode = false;
                // Each child event is relayed through a handler in this class that forwards to
                // this control's own event of the same role, so the host only subscribes here.
                m_objMailsList.e_ExportCheckedItems += new MailsList.ExportCheckedItems(m_objMailsList_e_ExportCheckedItems);
                m_objMailsList.RemoveEvidenceEvent += new MailsList.RemoveEvidence(m_objMailsList_RemoveEvidenceEvent);
                m_objMailsList.GetImageEvent += new MailsList.GetImageDelegate(m_objMailsList_GetImageEvent);
                m_objMailsList.EnableAddToEvidenceListEvent += new MailsList.EnableAddToEvidenceListDelegate(m_objMailsList_EnableAddToEvidenceListEvent);
                m_objMailsList.eDisableEvidenceTreeView += new MailsList.EnableDisableEvidenceTreeView(m_objMailsList_eDisableEvidenceTreeView);
                m_objMailsList.eDisableToolStripButtons += m_objMailsList_eDisableToolStripButtons;

                m_objAttachmentList = new AttachmentsList(m_objBusinessLogic, m_objCommonFont, m_objLocalResourceMGR);
                m_objAttachmentList.Dock = DockStyle.Fill;
                m_objAttachmentList.dataGridView_AttachmentsItems.VirtualMode = false;
                m_objAttachmentList.e_ExportCheckedItems += new AttachmentsList.ExportCheckedItems(m_objAttachmentList_e_ExportCheckedItems);
                // The attachment list's question is answered by the handler named for the mail
                // list; the two lists share these relays.
                m_objAttachmentList.IsEvidenceViewEvent += new AttachmentsList.IsEvidenceView(m_objMailsList_IsEvidenceViewEvent);

                // Both lists share one removal handler, which uses the tab name to choose the mail
                // or the attachment rows.
                m_objAttachmentList.RemoveEvidenceEvent += new AttachmentsList.RemoveEvidence(m_objMailsList_RemoveEvidenceEvent);
                m_objAttachmentList.GetImageEvent += new AttachmentsList.GetImageDelegate(m_objAttachmentList_GetImageEvent);
                m_objAttachmentList.EnableAddToEvidenceListEvent += new AttachmentsList.EnableAddToEvidenceListDelegate(m_objAttachmentList_EnableAddToEvidenceListEvent);
                m_objAttachmentList.eDisableEvidenceTreeView += new AttachmentsList.EnableDisableEvidenceTreeView(m_objAttachmentList_eDisableEvidenceTreeView);
                m_objAttachmentList.eDisableToolStripButtons += m_objAttachmentList_eDisableToolStripButtons;

                // Tab names are stored statically so that the removal handler and other code can
                // tell the lists apart by the tab name strings that arrive with events.
                MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.MailTabName = m_objMailsList.Name;
                MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AttachmentTabName = m_objAttachmentList.Name;
                if (m_objContactList != null)
                {
                    MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.ContactsTabName = m_objContactList.Name;
                }
                // Default shows the stretched no-preview image and no list.
                selectTabPage(evidenceTab.Default);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }


        /// <summary>
        /// Full constructor: registers a library, builds the context menu, all three lists and
        /// their event wiring, then selects the default empty view. Any exception is swallowed, and
        /// the control can be left partly built.
        /// </summary>
        public EvidenceList(MailExaminer.Classes.BusinessLogic p_objBusinessLogic, System.Drawing.Font f_objFont,ClassResourceManager p_objLocalResourceMGR)
        {
            try
            {
                #region New code Final

                // The trailing backslashes are trimmed so that exactly one separator joins folder
                // and file, for example a folder "C:\Dlls\" and file "x.dll" give "C:\Dlls\x.dll".
                p_objBusinessLogic.Registar_Dlls(
                    MailExaminer.Classes.MessageClass.str_DynamicDllsPath.TrimEnd(new char[] { '\\' }) + "\\" +
                    MailExaminer.Classes.MessageClass.str_DSOFramerDllName);
                // Set before InitializeComponent and before the child lists are built so that they
                // receive this resource manager.
                m_objLocalResourceMGR = p_objLocalResourceMGR;
                InitializeComponent();

                m_objBusinessLogic = p_objBusinessLogic;
                m_objCommonFont = f_objFont;

                // The starting menu shows delete, export, send for review and add comments, but
                // not add to evidence.
                m_objContextMenuClassObj = getContextMenuClassObj(true, true, false, true, true);
                m_objContextMenuClassObj.f_deleteMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_deleteMenuItem_DropDownItemClicked);
                m_objContextMenuClassObj.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                m_objContextMenuClassObj.f_addComments.Click += new EventHandler(f_addComments_Click);
                
                m_objContextMenuClassObj.f_sendForReview.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_sendForReview_DropDownItemClicked);

                // Mail and attachment lists are wired exactly as in the two-argument constructor.
                m_objMailsList = new MailsList(m_objBusinessLogic, m_objCommonFont, false, m_objLocalResourceMGR);
                m_objMailsList.dataGridView_MailItems.VirtualMode = false;
                m_objMailsList.e_ExportCheckedItems += new MailsList.ExportCheckedItems(m_objMailsList_e_ExportCheckedItems);
                m_objMailsList.RemoveEvidenceEvent += new MailsList.RemoveEvidence(m_objMailsList_RemoveEvidenceEvent);
                m_objMailsList.GetImageEvent += new MailsList.GetImageDelegate(m_objMailsList_GetImageEvent);
                m_objMailsList.EnableAddToEvidenceListEvent += new MailsList.EnableAddToEvidenceListDelegate(m_objMailsList_EnableAddToEvidenceListEvent);
                m_objMailsList.eDisableEvidenceTreeView += new MailsList.EnableDisableEvidenceTreeView(m_objMailsList_eDisableEvidenceTreeView);
                m_objMailsList.eDisableToolStripButtons += m_objMailsList_eDisableToolStripButtons;

                m_objAttachmentList = new AttachmentsList(m_objBusinessLogic, m_objCommonFont, m_objLocalResourceMGR);
                m_objAttachmentList.dataGridView_AttachmentsItems.VirtualMode = false;
                m_objAttachmentList.Dock = DockStyle.Fill;
                m_objAttachmentList.e_ExportCheckedItems += new AttachmentsList.ExportCheckedItems(m_objAttachmentList_e_ExportCheckedItems);
                m_objAttachmentList.IsEvidenceViewEvent += new AttachmentsList.IsEvidenceView(m_objMailsList_IsEvidenceViewEvent);
                m_objAttachmentList.RemoveEvidenceEvent += new AttachmentsList.RemoveEvidence(m_objMailsList_RemoveEvidenceEvent);
                m_objAttachmentList.GetImageEvent += new AttachmentsList.GetImageDelegate(m_objAttachmentList_GetImageEvent);
                m_objAttachmentList.EnableAddToEvidenceListEvent += new AttachmentsList.EnableAddToEvidenceListDelegate(m_objAttachmentList_EnableAddToEvidenceListEvent);
                m_objAttachmentList.eDisableEvidenceTreeView += new AttachmentsList.EnableDisableEvidenceTreeView(m_objAttachmentList_eDisableEvidenceTreeView);
                m_objAttachmentList.eDisableToolStripButtons += m_objAttachmentList_eDisableToolStripButtons;

                // Docked to fill so that it covers this control when selectPreviewControl adds it.
                m_objContactList = new ContactList(m_objBusinessLogic, true);
                m_objContactList.Dock = DockStyle.Fill;

                m_objContactListView = m_objContactList.m_objContactListView;
                // Every right-click on the contact view rebuilds the menu, so item visibility
                // follows the current scanning state.
                m_objContactListView.e_OnMouseRightCLick += new ContactListView.OnMouseRightCLick(m_objContactListView_e_OnMouseRightCLick);
                // Edited comments are copied into the business-logic contacts table by
                // m_objContactList_eOnAddComments.
                m_objContactList.eOnAddComments += new ContactList.GetAddedComments(m_objContactList_eOnAddComments);
                // Mirrors CheckBox changes in the displayed contacts table into the business-logic
                // contacts table; see ContactDataTable_ColumnChanged.
                m_objContactList.m_objContactListView.ContactDataTable.ColumnChanged += new System.Data.DataColumnChangeEventHandler(this.ContactDataTable_ColumnChanged);

                MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.MailTabName = m_objMailsList.Name;
                MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AttachmentTabName = m_objAttachmentList.Name;
                MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.ContactsTabName = m_objContactList.Name;
                // Called only once m_objContactList exists, because initLocalizationStrings
                // changes only the contact list's language.
                initLocalizationStrings();
                selectTabPage(evidenceTab.Default);

                #endregion
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the context menu each time the contact view is right-clicked. While a scan is
        /// running every item is hidden. Otherwise delete, export and send for review are shown,
        /// but add to evidence and add comments are not.
        /// </summary>
        void m_objContactListView_e_OnMouseRightCLick()
        {
            string strFName = "m_objContactListView_e_OnMouseRightCLick";
            try
            {
                if (MessageClass.IsScanningGoingOn)
                {
                    m_objContextMenuClassObj = getContextMenuClassObj(false, false, false, false, false);
                }
                else
                {
                    m_objContextMenuClassObj = getContextMenuClassObj(true, true, false, true, false);
                }
                // The view shows whatever menu is assigned here, so the assignment has to follow
                // the rebuild.
                m_objContactListView.Context_RightClick_Menu = m_objContextMenuClassObj.m_objContextMenu;
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// If the status of a contact is changed,change it's status in the original contact datatable retrieved
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ContactDataTable_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            // The displayed table is a copy, so without this step a checkbox ticked in the grid
            // would not reach the business-logic table. Only the first row with the same
            // UniqueContactID is updated, rows whose ID is DBNull are skipped, and e.ProposedValue
            // carries the value just set.
            string strFName = "ContactDataTable_ColumnChanged";
            try
            {
                object objUID = e.Row["UniqueContactID"];
                if (System.DBNull.Value != objUID && e.Column.ColumnName == "CheckBox")
                {
                    string strCID = (string)objUID;
                    System.Data.DataTable dt = m_objBusinessLogic.getContactsEvidenceDTbl();
                    // For example, ticking the row whose ID is "R1_7" selects UniqueContactID=
                    // 'R1_7' in the business-logic table and copies the new tick into the first
                    // match.
                    System.Data.DataRow[] dr = dt.Select("UniqueContactID= '" + strCID + "'");
                    if (dr.Length > 0)
                    {
                        dr[0]["CheckBox"] = e.ProposedValue;
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Switches the contact list to its comments view; the comment text itself arrives later
        /// through eOnAddComments.
        /// </summary>
        void f_addComments_Click(object sender, EventArgs e)
        {
            string strFName = "f_addComments_Click";
            try
            {
                m_objContactList.SelectCommentsView();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Builds a fresh ContextMenuClass from the five flags, connects its image lookup, sets the
        /// item images, and subscribes this class's handlers only for items whose flag is true. The
        /// add-to-evidence item gets no handler here. If construction throws, the error is logged
        /// and null is returned.
        /// </summary>
        private MailExaminer.Classes.ContextMenuClass getContextMenuClassObj(bool showDeleteMenu, bool showExportMenu,
            bool showAddToEvidenceMenu, bool sendForReview, bool showAddComments)
        {
            string strFName = "getContextMenuClassObj";
            MailExaminer.Classes.ContextMenuClass objMenuClass = null;
            try
            {
                objMenuClass = new MailExaminer.Classes.ContextMenuClass(showDeleteMenu, showExportMenu,
                   showAddToEvidenceMenu, sendForReview, showAddComments);
                objMenuClass.GetImageEvent += new MailExaminer.Classes.ContextMenuClass.GetImageDelegate(f_objMenuClass_GetImageEvent);
                // SetContextMenuImage takes the same flags in its own order: delete, export, add
                // comments, send for review, then add to evidence.
                objMenuClass.SetContextMenuImage(showDeleteMenu, showExportMenu, showAddComments, sendForReview, showAddToEvidenceMenu);

                if (showDeleteMenu)
                {
                    objMenuClass.f_deleteMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(
                        f_deleteMenuItem_DropDownItemClicked);
                }

                if (showExportMenu)
                {
                    objMenuClass.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler
                        (f_exportMenuItem_DropDownItemClicked);
                }
                if (sendForReview)
                {
                    objMenuClass.f_sendForReview.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_sendForReview_DropDownItemClicked);
                }
                if (showAddComments)
                {
                    objMenuClass.f_addComments.Click += new EventHandler(f_addComments_Click);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
            return objMenuClass;
        }

        /// <summary>
        /// Images come from the business logic; null is returned when no business logic object is
        /// set.
        /// </summary>
        private Image f_objMenuClass_GetImageEvent(MailExaminer.Classes.ContextMenuClass.RequiredImage objImageRequired)
        {
            Image objRetImage = null;
            if (m_objBusinessLogic != null)
            {
                objRetImage = m_objBusinessLogic.f_objMenuClass_GetImageEvent(objImageRequired);
            }
            return objRetImage;
        }

        /// <summary>
        /// Branches on the clicked item's display text, so these strings must match the menu labels
        /// exactly, and any other text does nothing.
        /// </summary>
        private void f_deleteMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strfName = "f_deleteMenuItem_DropDownItemClicked";
            int iDelCnt = 0;
            try
            {
                switch (e.ClickedItem.Text)
                {
                    // Only the single-item delete asks for confirmation; answering No leaves
                    // everything untouched.
                    case "Delete current item":
                        if (DialogResult.No == Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_DELETE_CURRENT_ITEM,
                            Choice.YesNo, IconType.Information))
                            return;

                        iDelCnt = delCurrContactEvidence();
                        break;

                    // The bulk delete runs without a prompt, and a count of 0, meaning nothing was
                    // removed from the business-logic table, shows the empty-evidence alert.
                    case "Delete selected items":
                        iDelCnt = delSelectedContactsEvidence();
                        if (0 == iDelCnt)
                        {
                            Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_EMPTY_EVIDENCE_LIST,
                                       Choice.Default, IconType.Stop);
                        }
                        break;
                }
            }
            catch (Exception objExp)
            {
                m_objLogFile.LogError(CLASS_NAME, strfName, objExp);
            }
        }

        /// <summary>
        /// Exports contacts. "Export selected items" on the contacts tab goes to the checked-items
        /// relay. Every other item, and "Export selected items" while another list is shown,
        /// exports the single selected contact: a destination type is chosen in a modal dialog, a
        /// writer is loaded when needed, one ExportValue is queued, and a modal progress dialog is
        /// shown.
        /// </summary>
        private void f_exportMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strDestinationFileType = string.Empty;
            string strDestinationFileExtension = string.Empty;
            ExportArguments ObjExpArg = null;
            ExportOptions objExpOption = null;
            System.Collections.ArrayList arrDestinationTypes = null;
            System.Collections.ArrayList namingConvention = null;

            System.Data.DataRow dr = null;
            ContactID objContactID = null;

            try
            {
                // ExportFlag blocks a second export while one is in progress. It is set at 362 and
                // cleared on cancel, on a missing writer, with no selection, on an exception, and
                // by the stop handler.
                if (MessageClass.ExportFlag)
                    return;
                if ("Export selected items" == e.ClickedItem.Text && m_selectedPreviewListText == m_objContactList.Name)
                {
                    m_objMailsList_e_ExportCheckedItems();
                }
                else
                {                 
                    MessageClass.ExportFlag = true;
                    // Clears the rows of the export report table before this export begins.
                    m_objBusinessLogic.m_objExportReportDt.Rows.Clear();

                    arrDestinationTypes = m_objBusinessLogic.GetDestinationTypes();
                    namingConvention = m_objBusinessLogic.GetNamingConventions();
                    objExpOption = new ExportOptions(m_objBusinessLogic, m_objCommonFont, m_objLocalResourceMGR);
                    objExpOption.FillListViewWithSupportedDestinationTypes(arrDestinationTypes);
                    objExpOption.FillNamingConventions(namingConvention);
                    // Modal: the user's choices are read from the dialog's fields only after it
                    // closes.
                    objExpOption.ShowDialog();
                    if (objExpOption.m_blCanceled == true)
                    {
                        MessageClass.ExportFlag = false;
                        return;
                    }
                    strDestinationFileType = objExpOption.m_strSelectedExportType;
                    // Kept in a static field because the writer lookup on the next lines reads the
                    // type from there.
                    MessageClass.str_SelectedDestFileType = strDestinationFileType;

                    //now retrieve dll name for store manager for this destFile type and instantiate :
                    strDestinationFileExtension = m_objBusinessLogic.GetSelectedExportTypeExtension(strDestinationFileType);

                    bool blIsNative;
                    string strCategory, strDefaultFolderName;
                    strCategory = null;
                    string strWriterDllPath =
                        m_objBusinessLogic.GetDllNameAndCategoryForWriterFromXmlFile(MessageClass.str_SelectedDestFileType,
                        out strDefaultFolderName, out strCategory, out blIsNative);
                    if (!string.IsNullOrEmpty(strWriterDllPath))
                    {
                        // The suffix test ignores case, so "Writer" becomes "Writer.dll" while
                        // "Writer.DLL" is left as it is.
                        if (!strWriterDllPath.ToLower().EndsWith(".dll"))
                        {
                            strWriterDllPath = strWriterDllPath + ".dll";
                        }

                        strWriterDllPath = MessageClass.str_DynamicDllsPath + "\\" + strWriterDllPath;
                        // EML exports create no writer instance. Every other type creates one from
                        // the writer library, passing a single CreateWriterParams in the argument
                        // array.
                        if (strDestinationFileType != DestinationType.EML.ToString())
                        {
                            object[] objArray = new object[1];
                            CreateWriterParams createWriter = new CreateWriterParams();
                            objArray[0] = createWriter;
                            m_objBusinessLogic.CreateInstance(objExpOption.m_strSelectedExportType, strWriterDllPath,
                                MessageClass.str_WriterXmlFilePath, strCategory, objArray);
                        }

                    }
                    else
                    {
                        // An empty writer name ends the export with an alert, and the flag is
                        // cleared so that a later export can start.
                        m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_DropDownItemClicked",
                            "Unable to retrieve dllName");
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_OPENING_FILE,
                            Choice.Default, IconType.Stop);
                        MessageClass.ExportFlag = false;
                        return;
                    }



                    // Fixed to Contact, so the switch below always takes its one case.
                    exportType exptype = exportType.Contact;

                    // Cleared so that the queue holds only the contact being exported now.
                    m_objBusinessLogic.m_dicExpSingleMail.Clear();
                    MailExaminerManager.Classes.Message.ExportValue ObjExpVal = null;

                    ObjExpArg = new ExportArguments();
                    ObjExpArg.ExportType = objExpOption.m_strSelectedExportType;
                    ObjExpArg.Destination = objExpOption.m_strDestPath;
                    ObjExpArg.Extension = strDestinationFileExtension;
                    ObjExpArg.MergeExportedFiles = objExpOption.MergeExportedFiles;
                    ObjExpArg.NamingConvention = objExpOption.m_strNamingConvention;
                    ObjExpArg.MaintainFolderHierarchy = objExpOption.MaintainFolderHirarchy;
                    ObjExpArg.CreatePrinoVexFolder = objExpOption.CreatePrinoVexFolder;
                    ObjExpArg.TempStoragePath = MessageClass.str_AppDestinationPath;
                    ObjExpArg.exportItemType = exptype;
                    // The progress dialog is created before the export call and shown modally
                    // after it.
                    m_objBusinessLogic.m_objExpPrg = new ExportProgress(m_objLocalResourceMGR, m_objCommonFont,m_objBusinessLogic);


                    switch (exptype)
                    {
                        case exportType.Contact:
                            ObjExpArg.ExportItem = "contact";
                            // With no selected row the export is dropped silently, clearing the
                            // flag.
                            dr = m_objContactListView.Get_Current_Selected_Row();
                            if (null == dr)
                            {
                                MessageClass.ExportFlag = false;
                                return;
                            }
                            // Queue entries are keyed by folder ID, and contacts from the same
                            // folder share one ExportValue. For example, a second contact in
                            // folder "F1" would be added to F1's MailIdList. Because the
                            // dictionary was cleared at 420, this path always creates a new entry
                            // holding one contact.
                            objContactID = (ContactID)dr["ContactID"];
                            if (m_objBusinessLogic.m_dicExpSingleMail.ContainsKey(objContactID.m_objFolderID.m_strFolderID))
                            {
                                ObjExpVal = m_objBusinessLogic.
                                    m_dicExpSingleMail[objContactID.m_objFolderID.m_strFolderID];
                                ObjExpVal.MailIdList.Add(objContactID);
                            }
                            else
                            {
                                ObjExpVal = new MailExaminerManager.Classes.Message.ExportValue();
                                ObjExpVal.FolderID = objContactID.m_objFolderID;
                                ObjExpVal.MailIdList = new System.Collections.ArrayList();
                                ObjExpVal.ExportType = exportType.Contact;
                                ObjExpVal.MailIdList.Add(objContactID);
                                m_objBusinessLogic.m_dicExpSingleMail.Add(objContactID.
                                    m_objFolderID.m_strFolderID, ObjExpVal);
                            }
                            break;
                    }
                    m_objBusinessLogic.ExportSinglegenericItem(ObjExpArg);

                    m_objBusinessLogic.m_objExpPrg.label_Destination.Text = "Destination : " + ObjExpArg.Destination;
                    // The stop handler is attached before ShowDialog, because the modal call does
                    // not return while the dialog is open.
                    m_objBusinessLogic.m_objExpPrg.eStopExport += new ExportProgress.StopExport(m_objExpPrg_eStopExport);
                    m_objBusinessLogic.m_objExpPrg.ShowDialog();

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_DropDownItemClicked", ex);
                MessageClass.ExportFlag = false;
            }
            finally
            {
                // These only drop local references; the objects already handed to the business
                // logic are not affected.
                strDestinationFileType = null;
                strDestinationFileExtension = null;
                ObjExpArg = null;
                objExpOption = null;
                arrDestinationTypes = null;
                namingConvention = null;
                dr = null;
                objContactID = null;
            }
        }

        /// <summary>
        /// Stops the export, closes and disposes the progress dialog if one exists, and clears
        /// ExportFlag so that the next export can start.
        /// </summary>
        void m_objExpPrg_eStopExport()
        {
            try
            {
                m_objBusinessLogic.StopExport();
                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    m_objBusinessLogic.m_objExpPrg.Close();
                    m_objBusinessLogic.m_objExpPrg.Dispose();
                }
                MessageClass.ExportFlag = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objExpPrg_eStopExport", ex);
            }
        }

        /// <summary>
        /// Branches on display text. "Via mail" passes the selected contact row, which is null when
        /// the view table has no rows. "Via shared location" passes no row.
        /// </summary>
        private void f_sendForReview_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string strFName = "f_sendForReview_DropDownItemClicked";
            try
            {
                switch (e.ClickedItem.Text)
                {
                    case "Via mail":
                        DataRow objEvidenceRow = null;
                        objEvidenceRow = getCurrentSelectedRow();
                        m_objBusinessLogic.SendForReview(e.ClickedItem.Text, objEvidenceRow);
                        break;
                    case "Via shared location":
                        m_objBusinessLogic.SendForReview(e.ClickedItem.Text, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Copies the comment from the edited row into the first business-logic contact row with
        /// the same UniqueContactID. The row is passed by ref but is not reassigned. A DBNull
        /// comment or ID makes a cast throw, which is logged and leaves the tables unchanged.
        /// </summary>
        void m_objContactList_eOnAddComments(ref DataRow row)
        {
            string strFName = "m_objContactList_eOnAddComments";
            try
            {
                string strComments = (string)row[MailExaminer.Classes.MessageClass.constants.ContactEvidenceCols.COMMENTS];
                string strUniqueContactID = (string)row["UniqueContactID"];
                System.Data.DataTable dtblContacts = m_objBusinessLogic.getContactsEvidenceDTbl();
                System.Data.DataRow[] drArr = dtblContacts.Select("UniqueContactID='" + strUniqueContactID + "'");
                if (drArr.Length > 0)
                {
                    drArr[0][MessageClass.constants.ContactEvidenceCols.COMMENTS] = strComments;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Relays the attachment list's toolbar request to the host unchanged, doing nothing when
        /// nobody subscribes.
        /// </summary>
        void m_objAttachmentList_eDisableToolStripButtons(bool p_bIsEnable)
        {
            string strFName = "m_objAttachmentList_eDisableToolStripButtons";
            try
            {
                if (eDisableToolStripButtons != null)
                {
                    eDisableToolStripButtons(p_bIsEnable);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Same relay for the mail list.
        /// </summary>
        void m_objMailsList_eDisableToolStripButtons(bool p_bIsEnable)
        {
            string strFName = "m_objMailsList_eDisableToolStripButtons";
            try
            {
                if (eDisableToolStripButtons != null)
                {
                    eDisableToolStripButtons(p_bIsEnable);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Relays the attachment list's tree view request, passing its tree view and flag through.
        /// </summary>
        void m_objAttachmentList_eDisableEvidenceTreeView(TreeView p_objTreeVIew, bool p_bIsEnable)
        {
            string strFName = "m_objAttachmentList_eDisableEvidenceTreeView";
            try
            {
                if (eDisableEvidenceTreeView != null)
                {
                    eDisableEvidenceTreeView(p_objTreeVIew, p_bIsEnable);
                }

            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Same relay for the mail list.
        /// </summary>
        void m_objMailsList_eDisableEvidenceTreeView(TreeView p_objTreeVIew, bool p_bIsEnable)
        {
            string strFName = "m_objMailsList_eDisableEvidenceTreeView";
            try
            {
                if (eDisableEvidenceTreeView != null)
                {
                    eDisableEvidenceTreeView(p_objTreeVIew, p_bIsEnable);
                }

            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }



        /// <summary>
        /// Relays from the attachment list to the host; nothing happens without a subscriber.
        /// </summary>
        void m_objAttachmentList_EnableAddToEvidenceListEvent()
        {
            if (eEnableAddToEvidence != null)
            {
                eEnableAddToEvidence();
            }
        }

        /// <summary>
        /// Same relay for the mail list.
        /// </summary>
        void m_objMailsList_EnableAddToEvidenceListEvent()
        {
            if (eEnableAddToEvidence != null)
            {
                eEnableAddToEvidence();
            }
        }

        /// <summary>
        /// Returns the host's image, or null when no handler is attached or the handler throws.
        /// </summary>
        private Image m_objMailsList_GetImageEvent(MailExaminer.Classes.ContextMenuClass.RequiredImage objImageRequired)
        {
            Image objImage = null;
            try
            {
                if (GetImageEvent != null)
                {
                    objImage = GetImageEvent(objImageRequired);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_GetImageEvent", ex);
            }
            return objImage;
        }

        /// <summary>
        /// Same lookup on behalf of the attachment list.
        /// </summary>
        private Image m_objAttachmentList_GetImageEvent(MailExaminer.Classes.ContextMenuClass.RequiredImage objImageRequired)
        {
            Image objImage = null;
            try
            {
                if (GetImageEvent != null)
                {
                    objImage = GetImageEvent(objImageRequired);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objAttachmentList_GetImageEvent", ex);
            }
            return objImage;
        }

        /// <summary>
        /// Clears only the preview panes of the two grids; their rows are kept.
        /// </summary>
        internal void ClearDataPreviewTabsForMailsAndAttach()
        {
            try
            {
                m_objMailsList.ClearCurrentPreviewTabControl();
                m_objAttachmentList.ClearCurrentPreviewTabControl();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearDataPreviewTabsForMailsAndAttach", ex);
            }
        }

        /// <summary>
        /// Empties both grids, the control placed on the mail list's first tab page, and the
        /// contact list when it exists. The shown control stays in place; only the recorded name in
        /// m_selectedPreviewListText is cleared.
        /// </summary>
        internal void ClearData()
        {
            try
            {
                m_objMailsList.ClearGridViewRows();
                m_objMailsList.ClearControlPlacedOnTabPage(0);
                m_objMailsList.ClearAllControlsData();
                m_objAttachmentList.ClearGridViewRows();
                m_objAttachmentList.ClearAllControlsData();
                m_selectedPreviewListText = string.Empty;
                if (m_objContactList != null)
                {
                    m_objContactList.ClearData();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearData", ex);
            }
        }

        /// <summary>
        /// When the current context is the evidence list panel, the checked contact rows are queued
        /// in m_dicExpSingleMail grouped by folder ID, as in the export menu. The dictionary is not
        /// cleared first, so these contacts are appended to whatever it already holds. The host
        /// event is then raised in either context.
        /// </summary>
        void m_objAttachmentList_e_ExportCheckedItems()
        {
            string strFName = "m_objAttachmentList_e_ExportCheckedItems";
            try
            {
                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                {
                    // Null when there is no contact view or no CheckBox column, and empty when
                    // nothing is checked; both skip the queuing.
                    DataRow[] drs = getSelectedRows();
                    if (drs != null && drs.Length > 0)
                    {
                        ContactID objContactID = null;
                        MailExaminerManager.Classes.Message.ExportValue ObjExpVal;
                        foreach (DataRow dr in drs)
                        {
                            objContactID = (ContactID)dr["ContactID"];
                            if (m_objBusinessLogic.m_dicExpSingleMail.ContainsKey(objContactID.m_objFolderID.m_strFolderID))
                            {
                                ObjExpVal = m_objBusinessLogic.m_dicExpSingleMail[objContactID.
                                    m_objFolderID.m_strFolderID];
                                ObjExpVal.MailIdList.Add(objContactID);
                            }
                            else
                            {
                                ObjExpVal = new MailExaminerManager.Classes.Message.ExportValue();
                                ObjExpVal.FolderID = objContactID.m_objFolderID;
                                ObjExpVal.MailIdList = new System.Collections.ArrayList();
                                ObjExpVal.ExportType = exportType.Contact;
                                ObjExpVal.MailIdList.Add(objContactID);
                                m_objBusinessLogic.m_dicExpSingleMail.Add(objContactID.m_objFolderID.m_strFolderID, ObjExpVal);
                            }


                        }
                    }
                }
                e_ExportCheckedItems();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// The mail list's request goes straight to the host. The export menu also calls this relay
        /// for contacts after their rows have been checked.
        /// </summary>
        void m_objMailsList_e_ExportCheckedItems()
        {
            string strFName = "m_objMailsList_e_ExportCheckedItems";
            try
            {
                e_ExportCheckedItems();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFName, ex);
            }
        }

        /// <summary>
        /// Acts on the mail list only; the attachment and contact lists are not touched.
        /// </summary>
        internal void CheckCkBox()
        {
            try
            {
                m_objMailsList.CheckCKBox();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckCkBox", ex);
            }
        }

        /// <summary>
        /// Acts on the mail list only.
        /// </summary>
        internal void UncheckCkBox()
        {
            try
            {
                m_objMailsList.UnCheckCKBox();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UncheckCkBox", ex);
            }
        }

        /// <summary>
        /// Shared by both lists. A tab name equal, ignoring case, to the mail tab name searches
        /// mail rows by complete mail ID; any other name searches attachment rows by complete
        /// attachment ID. Only the first match is deleted. The host event is raised even when
        /// nothing matched, and in that case the reader ID is empty.
        /// </summary>
        void m_objMailsList_RemoveEvidenceEvent(string completeMailID, string p_tabName)
        {
            try
            {
                string ReaderID = string.Empty;
                DataRow[] drEvidence = null;
                System.Data.DataTable dtEvidence = m_objBusinessLogic.GetEvidenceListDataTable();
                if (p_tabName.ToUpper() == MessageClass.constants.EvidenceListConstants.MailTabName.ToUpper())
                {
                    drEvidence = dtEvidence.Select(
                    "EvidenceType='mails' and " + MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "= '"
                    + completeMailID + "'");
                }
                else
                {
                    drEvidence = dtEvidence.Select(
                   "EvidenceType='attachment' and " + MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "= '"
                   + completeMailID + "'");
                }
                if ((drEvidence != null) && (drEvidence.Length > 0))
                {
                    // The reader ID is read before Delete, because the current values of a deleted
                    // DataRow can no longer be read.
                    ReaderID = Convert.ToString(drEvidence[0][MessageClass.constants.MailsDTCols.READER_ID]);
                    // DataRow.Delete removes a newly added row at once and marks any other row as
                    // deleted until its changes are accepted.
                    drEvidence[0].Delete();
                }

                if (null != DecrementEvidenceNodeCountEvent)
                {
                    DecrementEvidenceNodeCountEvent(ReaderID, p_tabName);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_RemoveEvidenceEvent", ex);
            }
        }

        /// <summary>
        /// Passes the host's answer to the attachment list. With no handler, or when the handler
        /// throws, the answer is false.
        /// </summary>
        bool m_objMailsList_IsEvidenceViewEvent()
        {
            bool blRetVal = false;
            try
            {
                if (IsEvidenceViewEvent != null)
                {
                    blRetVal = IsEvidenceViewEvent();
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_IsEvidenceViewEvent", ex);
            }
            return blRetVal;
        }

        /// <summary>
        /// On first display, applies the common font to the child controls, docks both grids to
        /// fill, and refreshes their localized strings. Before this the mail list is not docked,
        /// but the two-argument constructor already docks the attachment list.
        /// </summary>
        void EvidenceList_Load(object sender, EventArgs e)
        {
            try
            {
                initLocalizationStrings();
                m_objBusinessLogic.SetFont(m_objCommonFont, this.Controls);

                m_objMailsList.Dock = DockStyle.Fill;
               
                m_objMailsList.initLocalizationStrings();
                m_objAttachmentList.Dock = DockStyle.Fill;
                m_objAttachmentList.initLocalizationStrings();

            }
            catch (Exception exp)
            {
                m_objLogFile.LogError(CLASS_NAME, "EvidenceList_Load", exp);
            }
        }


        /// <summary>
        /// Only the contact list is relocalized here. The grids are relocalized on Load.
        /// </summary>
        public void initLocalizationStrings()
        {
            if (m_objContactList != null)
            {
                m_objContactList.ChangeLanguage(MailExaminer.Classes.MessageClass.str_SelectedLanguage);
            }
        }

        /// <summary>
        /// Refreshes the review state shown in both grids; contacts are not covered.
        /// </summary>
        internal void UpdateGridsWithReviewedFile()
        {
            try
            {
                m_objMailsList.UpdateGridWithReviewedFile();
                m_objAttachmentList.UpdateGridWithReviewedFile();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateGridsWithReviewedFile", ex);
            }
        }

        /// <summary>
        /// Unlike selectTabPage(evidenceTab.Default), which shows nothing, this shows the mail
        /// list.
        /// </summary>
        internal void SelectDefaultTab()
        {
            try
            {
                selectPreviewControl(m_objMailsList);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SelectTab", ex);
            }
        }

        /// <summary>
        /// The All value has no case, so selecting it leaves the display unchanged.
        /// </summary>
        internal void selectTabPage(evidenceTab p_tab)
        {
            try
            {
                switch (p_tab)
                {
                    case evidenceTab.Mails:
                        selectPreviewControl(m_objMailsList);
                        break;
                    case evidenceTab.Attachment:
                        selectPreviewControl(m_objAttachmentList);
                        break;
                    case evidenceTab.Contacts:
                        // With the two-argument constructor m_objContactList is null, so this
                        // falls through to the no-preview image.
                        selectPreviewControl(m_objContactList);
                        break;
                    case evidenceTab.Default:
                        selectPreviewControl(null);
                        break;
                }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "selectTabPage", ex);
            }
        }

        /// <summary>
        /// Removes whichever list is shown and displays the no-preview image.
        /// </summary>
        internal void ClearControls()
        {
            try
            {
                selectPreviewControl(null);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearControls", ex);
            }
        }

        /// <summary>
        /// Shows at most one list at a time. Controls.Clear removes the current child without
        /// disposing it, so the same list objects can be added again later. The shown name is
        /// recorded both here and in the static SelEvidenceTabPgName. A null argument shows the
        /// stretched no-preview image and clears both names.
        /// </summary>
        private void selectPreviewControl(Control p_previewControl)
        {
            try
            {
                this.Controls.Clear();
                if (null != p_previewControl)
                {
                    // The background image is removed so that it does not show around the docked
                    // list.
                    this.BackgroundImage = null;
                    this.Controls.Add(p_previewControl);
                    MessageClass.SelEvidenceTabPgName = p_previewControl.Name;
                    m_selectedPreviewListText = p_previewControl.Name;
                }
                else
                {
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    this.BackgroundImage = MailExaminer.Properties.Resources.no_preview_available;


                    m_selectedPreviewListText = string.Empty;
                    MessageClass.SelEvidenceTabPgName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "selectPreviewControl", ex);
            }
        }

        /// <summary>
        /// Passes a null tree view with false; the host decides which tree to disable.
        /// </summary>
        private void disableEvidenceTreeView()
        {
            if (eDisableEvidenceTreeView != null)
            {
                eDisableEvidenceTreeView(null, false);
            }
        }

        /// <summary>
        /// Adds the contact evidences of all readers to the contacts tab, on a worker thread.
        /// </summary>
        internal void LoadAllReadersContactEvidences(System.Data.DataTable p_dtContacts)
        {
            // The whole table is copied, with rows already present in the view skipped by their
            // UniqueContactID.
            StartContactEvidenceWorker(new DoWorkEventHandler(WorkerAddAllContactEvidence_DoWork), p_dtContacts);
        }

        /// <summary>
        /// Adds the contact evidences of one reader to the contacts tab, on a worker thread.
        /// </summary>
        internal void LoadReaderContactEvidences(System.Data.DataTable p_dtContacts, string p_strReaderID)
        {
            // The table and the reader ID travel together in one argument object, because
            // RunWorkerAsync takes a single argument.
            StartContactEvidenceWorker(new DoWorkEventHandler(WorkerAddSpecificReaderEvidence_DoWork),
                new MessageClass.ReaderContactEvidenceArgument(p_dtContacts, p_strReaderID));
        }

        /// <summary>
        /// Disables the host tree, adds the reviewer columns on the calling thread, then starts a
        /// new worker with the given DoWork. Columns must exist before the worker copies rows into
        /// them. Each call creates a separate worker, so concurrent loads serialise only through
        /// m_LockDt, and the tree is re-enabled by whichever completion runs.
        /// </summary>
        private void StartContactEvidenceWorker(DoWorkEventHandler p_objDoWork, object p_objArgument)
        {
            try
            {
                disableEvidenceTreeView();
                AddReviewerColumns();
                WorkerAddContactEvidence = new BackgroundWorker();
                WorkerAddContactEvidence.DoWork += p_objDoWork;
                WorkerAddContactEvidence.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerAddContactEvidence_RunWorkerCompleted);
                WorkerAddContactEvidence.RunWorkerAsync(p_objArgument);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "StartContactEvidenceWorker", ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread; exceptions are logged here, so RunWorkerCompleted still
        /// refreshes the grid and re-enables the tree.
        /// </summary>
        void WorkerAddAllContactEvidence_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                System.Data.DataTable objContacts = (System.Data.DataTable)e.Argument;
                addEvidenceTableToListView(objContacts);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "WorkerAddAllContactEvidence_DoWork", ex);
            }
        }

        /// <summary>
        /// Keeps only the contacts whose UniqueContactID starts with the reader ID. For example,
        /// reader "R2" keeps "R2_15". ToTable copies the filtered rows into a new table, which is
        /// then merged into the view.
        /// </summary>
        void WorkerAddSpecificReaderEvidence_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MessageClass.ReaderContactEvidenceArgument obj = null;
                obj = (MessageClass.ReaderContactEvidenceArgument)e.Argument;
                System.Data.DataTable objContacts = obj.DataTableEvidence;
                string strReaderColumnName = "UniqueContactID";
                System.Data.DataView dv = objContacts.DefaultView;
                dv.RowFilter = strReaderColumnName + " like '" + obj.ReaderID + "%'";
                System.Data.DataTable objReaderContacts = dv.ToTable();
                addEvidenceTableToListView(objReaderContacts);
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "WorkerAddSpecificReaderEvidence_DoWork", ex);
            }
        }

        /// <summary>
        /// Refreshes the view under the lock, so it never reads the table while a worker is writing
        /// to it. It then re-enables the host tree and raises the selected contact so that its
        /// preview is shown.
        /// </summary>
        private void WorkerAddContactEvidence_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                lock (m_LockDt)
                {
                    m_objContactListView.UpdateGrid();
                }

                if (eDisableEvidenceTreeView != null)
                {
                    eDisableEvidenceTreeView(null, true);
                }

                m_objContactListView.RaiseSelectedContact();
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "WorkerAddContactEvidence_RunWorkerCompleted", ex);
            }
        }

        /// <summary>
        /// Adds a comments text column, a review status text column and an importance checkbox
        /// column to both the view table and the grid, each only when missing, so repeated loads
        /// add nothing twice. Runs under the lock because a worker may still be writing rows.
        /// </summary>
        private void AddReviewerColumns()
        {
            try
            {
                lock (m_LockDt)
                {
                    if (m_objContactListView.ContactDataTable != null)
                    {
                        if (!m_objContactListView.ContactDataTable.Columns.Contains(MessageClass.constants.ContactEvidenceCols.COMMENTS))
                        {
                            m_objContactListView.ContactDataTable.Columns.Add(MessageClass.constants.ContactEvidenceCols.COMMENTS, typeof(string));
                            m_objContactListView.AddExtraColumn(MessageClass.constants.ContactEvidenceCols.COMMENTS, MessageClass.constants.ContactEvidenceCols.COMMENTS, false, GalneVan.Widgets.SysMessagingPreviewList.ColumnType.Default);       
                        }

                        if (!m_objContactListView.ContactDataTable.Columns.Contains(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS))
                        {
                            m_objContactListView.ContactDataTable.Columns.Add(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS, typeof(string));
                            m_objContactListView.AddExtraColumn(MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS, MessageClass.constants.ContactEvidenceCols.REVIEW_STATUS, false, GalneVan.Widgets.SysMessagingPreviewList.ColumnType.Default);
                        }
                        if (!m_objContactListView.ContactDataTable.Columns.Contains(MessageClass.constants.ContactEvidenceCols.IMPORTANCE))
                        {
                            m_objContactListView.ContactDataTable.Columns.Add(MessageClass.constants.ContactEvidenceCols.IMPORTANCE, typeof(bool));
                            m_objContactListView.AddExtraColumn(MessageClass.constants.ContactEvidenceCols.IMPORTANCE, MessageClass.constants.ContactEvidenceCols.IMPORTANCE, false, GalneVan.Widgets.SysMessagingPreviewList.ColumnType.Checkbox);
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddReviewerColumns", ex);
            }
        }

        /// <summary>
        /// Appends every source row whose UniqueContactID is not yet in the view table, copying
        /// values column by column by name. Every source column therefore has to exist in the view
        /// table; otherwise an exception ends the copy, and rows added before it are kept. A row
        /// whose ID is DBNull makes the string cast throw in the same way.
        /// </summary>
        private void addEvidenceTableToListView(System.Data.DataTable p_dtblContacts)
        {
            try
            {
                lock (m_LockDt)
                {
                    for (int rec = 0; rec < p_dtblContacts.Rows.Count; rec++)
                    {
                        System.Data.DataRow dr = p_dtblContacts.Rows[rec];
                        string strKey = "UniqueContactID";
                        string UContactID = (string)dr[strKey];
                        System.Data.DataRow[] drDuplicates = null;
                        drDuplicates = m_objContactListView.ContactDataTable.Select(strKey + "='" + UContactID + "'");
                        if (0 >= drDuplicates.Length)
                        {
                            System.Data.DataRow drNew = m_objContactListView.ContactDataTable.NewRow();
                            foreach (System.Data.DataColumn col in p_dtblContacts.Columns)
                            {
                                drNew[col.ColumnName] = dr[col.ColumnName];
                            }
                            m_objContactListView.ContactDataTable.Rows.Add(drNew);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "addEvidenceTableToListView", ex);
            }
        }

        /// <summary>
        /// Returns the view's current row only when the view table has rows, and null otherwise or
        /// on error.
        /// </summary>
        internal System.Data.DataRow getCurrentSelectedRow()
        {
            System.Data.DataRow dr = null;
            try
            {
                if (null != m_objContactListView && null != m_objContactListView.ContactDataTable
                    && m_objContactListView.ContactDataTable.Rows.Count > 0)
                {
                    dr = m_objContactListView.Get_Current_Selected_Row();
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getCurrentSelectedRow", ex);
            }
            return dr;
        }

        /// <summary>
        /// Deletes the contact under the cursor. Its row is removed from the view table, the header
        /// checkbox is updated, and the row is removed from the business-logic table. The returned
        /// count reflects only the business-logic removal, so it is 0 or 1. On success the preview
        /// is cleared if it shows this contact, and the host is told to decrement that reader's
        /// node count.
        /// </summary>
        internal int delCurrContactEvidence()
        {
            int iDelCnt = 0;
            try
            {
                System.Data.DataTable Dt = m_objBusinessLogic.getContactsEvidenceDTbl();
                System.Data.DataRow dr = m_objContactListView.Get_Current_Selected_Row();
                if (null != dr && dr.ItemArray.Length > 0)
                {
                    string strKey = "UniqueContactID";
                    string strData = (string)dr[strKey];

                    delContactEvidence(iDelCnt, m_objContactListView.ContactDataTable, strData);
                    // Runs between the two removals, after the view row is gone, so the header
                    // checkbox reflects the shortened table.
                    m_objContactListView.CheckUncheckOnlyTopCkBox();
                    iDelCnt = delContactEvidence(iDelCnt, Dt, strData);
                    if (0 < iDelCnt)
                    {
                        string strReaderID = getRIDFrmUID(strData);
                        clearPreview(strData);
                        if (null != DecrementEvidenceNodeCountEvent)
                        {
                            DecrementEvidenceNodeCountEvent(strReaderID, m_objContactList.Name);
                        }
                    }
                    m_objContactListView.UpdateGrid();
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "delCurrContactEvidence", ex);
            }
            return iDelCnt;
        }

        /// <summary>
        /// Clears the preview tabs only when the deleted contact is the one currently previewed;
        /// CompareTo returns 0 for equal strings.
        /// </summary>
        private void clearPreview(string UniqueContID)
        {
            if (m_objContactList.m_strCurrentContactUID.CompareTo(UniqueContID) == 0)
            {
                m_objContactList.ClearPreviewTabs();
            }
        }

        /// <summary>
        /// Returns the text before the first underscore, for example "R3_0042" gives "R3". An empty
        /// ID, or one with no underscore, gives an empty string.
        /// </summary>
        private string getRIDFrmUID(string UniqueID)
        {
            string strRID = string.Empty;
            try
            {
                System.Char splitter = '_';
                if (!string.IsNullOrEmpty(UniqueID) && -1 != UniqueID.IndexOf(splitter))
                {
                    strRID = UniqueID.Split(splitter)[0];
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRIDFrmUID", ex);
            }
            return strRID;
        }

        /// <summary>
        /// Deletes every checked contact. Nothing happens unless at least one row is checked and
        /// the business-logic table has rows. Each row is removed from the view table at once and
        /// then from the business-logic table. The count accumulates across the loop, so three
        /// checked contacts that are all found return 3.
        /// </summary>
        internal int delSelectedContactsEvidence()
        {
            int iDelCnt = 0;
            try
            {
                System.Data.DataTable dtEvidence = m_objBusinessLogic.getContactsEvidenceDTbl();
                System.Data.DataRow[] drArr = getSelectedRows();
                if ((null != drArr && drArr.Length > 0) && (null != dtEvidence && 0 < dtEvidence.Rows.Count))
                {
                    for (int rec = 0; rec < drArr.Length; rec++)
                    {
                        // Rows are taken from the array returned by Select, which stays valid
                        // while rows are removed from the table.
                        System.Data.DataRow dr = drArr[rec];
                        string strKey = "UniqueContactID";
                        string strData = (string)dr[strKey];

                        // When this is the last row in the view, the grid is refreshed around a
                        // header checkbox update before the row is removed.
                        if (m_objContactListView.ContactDataTable.Rows.Count == 1)
                        {
                            m_objContactListView.UpdateGrid();
                            m_objContactListView.CheckUncheckOnlyTopCkBox();
                            m_objContactListView.UpdateGrid();
                        }
                        m_objContactListView.ContactDataTable.Rows.Remove(dr);

                        iDelCnt = delContactEvidence(iDelCnt, dtEvidence, strData);

                        
                        if (0 < iDelCnt)
                        {
                            string strReaderID = getRIDFrmUID(strData);
                            clearPreview(strData);
                            if (null != DecrementEvidenceNodeCountEvent)
                            {
                                DecrementEvidenceNodeCountEvent(strReaderID, m_objContactList.Name);
                            }
                        }
                    }
                    // The header checkbox and the grid are updated once more after the loop,
                    // reflecting the final table.
                    m_objContactListView.CheckUncheckOnlyTopCkBox();
                    m_objContactListView.UpdateGrid();
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "delSelectedContactsEvidence", ex);
            }
            return iDelCnt;
        }

        /// <summary>
        /// GetSelectedContactDT(true) is called before the CheckBox filter is applied. The result
        /// is null when there is no view, no table or no CheckBox column, and an empty array when
        /// nothing is checked.
        /// </summary>
        internal System.Data.DataRow[] getSelectedRows()
        {
            System.Data.DataRow[] retDRows = null;
            try
            {
                string strCkBox = "CheckBox";
                if (null != m_objContactListView && null != m_objContactListView.ContactDataTable
                    && m_objContactListView.ContactDataTable.Columns.Contains(strCkBox))
                {
                    m_objContactListView.GetSelectedContactDT(true);
                    retDRows = m_objContactListView.ContactDataTable.Select(strCkBox + "= true");


                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "getSelectedRows", ex);
            }
            return retDRows;
        }

        /// <summary>
        /// Removes the first row whose UniqueContactID matches and returns delCnt plus one, for
        /// example 2 in gives 3 out. With a null table, no key column or no match, delCnt comes
        /// back unchanged. Rows.Remove takes the row out at once, unlike DataRow.Delete.
        /// </summary>
        private int delContactEvidence(int delCnt, System.Data.DataTable originalEvidenceDt, string UniqueContID)
        {
            System.Data.DataRow[] dr = null;
            string strKey = "UniqueContactID";
            try
            {
                if (null != originalEvidenceDt && originalEvidenceDt.Columns.Contains(strKey))
                {
                    dr = originalEvidenceDt.Select(strKey + " ='" + UniqueContID + "'");
                    if (null != dr && 0 < dr.Length)
                    {
                        originalEvidenceDt.Rows.Remove(dr[0]);
                        delCnt++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "delContactEvidence", ex);
            }
            return delCnt;
        }

        /// <summary>
        /// Fills the mail grid, then the attachment grid, from the evidence table. Rows come either
        /// from the All node or from one reader. Columns are created on first use, new rows are
        /// appended from startIndex, and the header checkbox and first-row preview are then set. A
        /// failure in the mail section is logged and the attachment section still runs.
        /// </summary>
        internal void LoadTabsWithEvidenceList(System.Data.DataTable dt_EvidenceLists, string p_readerID, int startIndex,
            bool ClearGidBeforeAddingEvidence, evidenceTab SelectedEvidenceType)
        {
            int evidenceMailsCount = 0,
                evidenceAttachCount = 0,
                dgRowCount = 0;
            string strEvidenceReaderID;
            bool blIsNodeAllSelected = false;
            try
            {
                DataRow[] drEvidence = null;
                // Caught by the outer catch at the end of the method and logged there, so the
                // caller sees no exception.
                if (dt_EvidenceLists == null)
                {
                    throw new Exception("Evidence dataTable is null.");
                }
                #region Load Mails Tab with the dataTable rows
                try
                {
                    // The All-node tag path selects every mail row. Any other value is matched as
                    // a reader ID.
                    if (p_readerID.ToUpper() == MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath.ToUpper())
                    {
                        drEvidence = dt_EvidenceLists.Select(
                        "EvidenceType='mails'");
                    }
                    else
                    {
                        drEvidence = dt_EvidenceLists.Select(
                        "EvidenceType='mails' and " + MessageClass.constants.MailsDTCols.READER_ID + "= '" + p_readerID + "'");
                    }

                    // Columns are created only when the grid has none, so their order here is the
                    // display order. ID, complete mail ID, importance and comments pass false as
                    // the last argument.
                    if (m_objMailsList.GetDataGridViewColumnsCount() == 0)
                    {
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.ID,
                            MessageClass.constants.MailsDTCols.ID, MailsList.ColumnType.TextBox, false);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.SELECT_ALL, "",
                                MailsList.ColumnType.Checkbox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.MAIL, "",
                            MailsList.ColumnType.Image, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.ATTACHMENT, "",
                            MailsList.ColumnType.Image, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.SUBJECT, MessageClass.constants.MailsGridColDispNames.SUBJECT,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.FROM, MessageClass.constants.MailsGridColDispNames.FROM,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.TO, MessageClass.constants.MailsGridColDispNames.TO,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.SENT, MessageClass.constants.MailsGridColDispNames.SENT,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.RECEIVED, MessageClass.constants.MailsGridColDispNames.RECEIVED,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.SIZE, MessageClass.constants.MailsGridColDispNames.SIZE,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID, MessageClass.constants.MailsGridColDispNames.MAIL_ID,
                            MailsList.ColumnType.TextBox, false);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.REVIEW_STATUS, MessageClass.constants.MailsGridColDispNames.REVIEW_STATUS,
                            MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.IMPORTANCE, MessageClass.constants.MailsGridColDispNames.IMPORTANCE,
                            MailsList.ColumnType.Checkbox, false);
                        m_objMailsList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.COMMENTS, MessageClass.constants.MailsGridColDispNames.COMMENTS,
                            MailsList.ColumnType.TextBox, false);
                        m_objMailsList.OnDataBindingComplete();
                    }


                    // Leading '$' characters are stripped so that a prefixed reader ID can still
                    // be compared with AllNodeName.
                    strEvidenceReaderID = p_readerID.TrimStart('$');
                    // Mails are loaded for a single reader only when Mails is the selected
                    // evidence type, and always for the All node.
                    if ((p_readerID.ToLower() != MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower()
                            && SelectedEvidenceType.ToString().ToLower() == "mails")
                                || strEvidenceReaderID.ToLower() == MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower()) //First Condition is checking whether reader is other than all "Mails" selected
                    {
                        // For the All node, rows already in the grid are kept and only the rest
                        // are appended. For example, 40 grid rows and 55 selected rows give
                        // startIndex 40, and 15 rows are added. When the counts are equal nothing
                        // is reloaded, and only the header checkbox state is set below.
                        if (strEvidenceReaderID.ToLower() == MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower())
                        {
                            //If Previously Mails were already loaded then it won't load Mails again
                            if (m_objMailsList.dataGridView_MailItems.Rows.Count != drEvidence.Length)
                            {
                                startIndex = m_objMailsList.dataGridView_MailItems.Rows.Count;
                                ClearGidBeforeAddingEvidence = false;
                            }
                            else
                            {
                                blIsNodeAllSelected = true;
                            }
                        }
                        if (!blIsNodeAllSelected)
                        {
                            if (ClearGidBeforeAddingEvidence)
                            {
                                m_objMailsList.ClearDataGridViewRowss();
                                m_objMailsList.ClearCurrentPreviewTabControl();
                            }
                            // A new, unattached row of the evidence table is passed along with
                            // each source row. evidenceMailsCount counts only the rows added in
                            // this call whose SELECT_ALL is true.
                            for (int rec = startIndex; rec < drEvidence.Length; rec++)
                            {
                                try
                                {
                                    if (drEvidence[rec] != null)
                                    {
                                        m_objMailsList.AddRecordFromDataRowToGrid(drEvidence[rec],
                                            dt_EvidenceLists.NewRow());
                                        bool blAll = (bool)drEvidence[rec][MessageClass.constants.MailsDTCols.SELECT_ALL];
                                        if (true == blAll)
                                        {
                                            evidenceMailsCount++;
                                        }
                                    }
                                    // Post-increment compares the old value, so the grid refreshes
                                    // on every 52nd row. The counter is not reset before the
                                    // attachment loop, which continues from the value left here.
                                    if ((dgRowCount++) > 50)
                                    {
                                        dgRowCount = 0;
                                        m_objMailsList.RefreshGridView();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", ex);
                                }
                            }
                            m_objMailsList.RefreshGridView();
                            if (drEvidence.Length > 0)
                            {
                                m_objMailsList.EnableHeaderCheckBox();
                                // The header checkbox is ticked when every evidence row counted as
                                // selected. It is also ticked further down when the IDs queued in
                                // m_dicExpEvidenceMails equal the grid row count, for example
                                // entries of 3 and 2 IDs against 5 rows.
                                if (evidenceMailsCount == drEvidence.Length)
                                {
                                    m_objMailsList.CheckTopCkBox();
                                }
                                else
                                {
                                    m_objMailsList.UnCheckTopCkBox();
                                }
                                // Selects the first row so that its preview is shown.
                                m_objMailsList.CallDataGridViewCellClickFor1stRow();
                                int iNoOfExpItems = 0;
                                foreach (MailExaminerManager.Classes.Message.ExportValue item in m_objBusinessLogic.m_dicExpEvidenceMails.Values)
                                {
                                    iNoOfExpItems = iNoOfExpItems + item.MailIdList.Count;
                                }
                                if (iNoOfExpItems == m_objMailsList.dataGridView_MailItems.Rows.Count)
                                {
                                    m_objMailsList.CheckTopCkBox();
                                }
                                
                            }
                            else
                            {
                                // An empty result leaves the header checkbox unticked and disabled
                                // and clears the mail list's preview controls.
                                m_objMailsList.UnCheckTopCkBox();
                                m_objMailsList.DisableHeaderCheckBox();
                                m_objMailsList.ClearAllControlsData();
                            }
                            
                            // Applied after every load path that adds rows, so that newly added
                            // rows are styled too.
                            m_objMailsList.StrikeOutUnImportantRows();

                        }
                        else
                        {
                            // Nothing was reloaded, so only the header checkbox is enabled or
                            // disabled according to the rows already present.
                            if (m_objMailsList.dataGridView_MailItems.Rows.Count > 0)
                            {
                                m_objMailsList.EnableHeaderCheckBox();
                            }
                            else
                            {
                                m_objMailsList.UnCheckTopCkBox();
                                m_objMailsList.DisableHeaderCheckBox();

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This inner catch keeps a mail failure from skipping the attachment section.
                    m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", "mails", ex);
                }
                #endregion

                #region Load Attachment Tab with the dataTable rows

                // Reset so that the mail section's All-node result does not carry over into the
                // attachment section.
                blIsNodeAllSelected = false;
                if (p_readerID.ToUpper() == MessageClass.constants.EvidenceListConstants.AllNodeTagFilePath.ToUpper())
                {
                    drEvidence = dt_EvidenceLists.Select(
                    "EvidenceType='attachment'");
                }
                else
                {
                    drEvidence = dt_EvidenceLists.Select(
                    "EvidenceType='attachment' and " + MessageClass.constants.MailsDTCols.READER_ID + "= '" + p_readerID + "'");
                }


                // Created once, in display order. Extension, the ID columns, reader ID,
                // importance, comments and embedded attachment pass false as the last argument.
                if (m_objAttachmentList.GetDataGridViewColumnsCount() == 0)
                {
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.SELECT_ALL, "",
                            AttachmentsList.ColumnType.Checkbox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON, "",
                        AttachmentsList.ColumnType.Image, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME, MessageClass.constants.AttachmentsGridColDispNames.ATTACHMENT_NAME,
                        AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT, MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT,
                         AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME, MessageClass.constants.AttachmentsGridColDispNames.SOURCE_FILE_NAME,
                        AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE, MessageClass.constants.AttachmentsGridColDispNames.ATTACHMENT_SIZE,
                         AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.EXTENSION, MessageClass.constants.AttachmentsDTCols.EXTENSION,
                         AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.DATE_TIME, MessageClass.constants.AttachmentsGridColDispNames.DATE_TIME,
                         AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT,
                         AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID, MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID,
                         AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID,
                         AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.MailsDTCols.READER_ID, MessageClass.constants.MailsDTCols.READER_ID,
                         AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS, MessageClass.constants.AttachmentsGridColDispNames.REVIEW_STATUS,
                         AttachmentsList.ColumnType.TextBox, true);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.IMPORTANCE, MessageClass.constants.AttachmentsGridColDispNames.IMPORTANCE,
                         AttachmentsList.ColumnType.Checkbox, false);
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.COMMENTS, MessageClass.constants.AttachmentsGridColDispNames.COMMENTS,
                         AttachmentsList.ColumnType.TextBox, false);   
                    m_objAttachmentList.AddColumnsToDataGridView(MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT, MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT,
                        AttachmentsList.ColumnType.TextBox, false);
                    m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();
                }

                strEvidenceReaderID = p_readerID.TrimStart('$');
                // Unlike the mail condition, this compares the '$'-stripped ID in both parts. A
                // single reader is loaded only when Attachment is the selected type, and the All
                // node is always loaded.
                if ((strEvidenceReaderID.ToLower() != MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower()
                         && SelectedEvidenceType.ToString().ToLower() == "attachment")
                             || strEvidenceReaderID.ToLower() == MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower())
                {
                    // Same append-or-skip rule as for mails, comparing grid rows against the
                    // selected attachment rows.
                    if (strEvidenceReaderID.ToLower() == MailExaminer.Classes.MessageClass.constants.EvidenceListConstants.AllNodeName.ToLower())
                    {
                        if (m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count != drEvidence.Length)
                        {
                            startIndex = m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count;
                            ClearGidBeforeAddingEvidence = false;
                        }
                        else
                        {
                            blIsNodeAllSelected = true;
                        }
                    }

                    if (!blIsNodeAllSelected)
                    {
                        if (ClearGidBeforeAddingEvidence)
                        {
                            m_objAttachmentList.cleardataGridView_AttachmentsItems();
                            m_objAttachmentList.ClearCurrentPreviewTabControl();
                        }

                        for (int rec = startIndex; rec < drEvidence.Length; rec++)
                        {
                            try
                            {
                                if (drEvidence[rec] != null)
                                {
                                    m_objAttachmentList.AddRecordFromDataRowToGrid(drEvidence[rec]);
                                    // Attachments are counted by the SELECT column, not by
                                    // SELECT_ALL as for mails.
                                    bool blSelect = (bool)drEvidence[rec][MailExaminer.Classes.MessageClass.constants.AttachmentsDTCols.SELECT];
                                    if (true == blSelect)
                                    {
                                        evidenceAttachCount++;
                                    }
                                }

                                if ((dgRowCount++) > 50)
                                {
                                    dgRowCount = 0;
                                    m_objAttachmentList.UpdateGridView();
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", ex);
                            }
                        }

                        m_objAttachmentList.UpdateGridView();
                        if (drEvidence.Length > 0)
                        {
                            m_objAttachmentList.EnableHeaderCheckBox();
                            if (evidenceAttachCount == drEvidence.Length)
                            {
                                m_objAttachmentList.CheckTopCkBox();
                            }                            
                            m_objAttachmentList.CallDataGridViewCellClickFor1stRow();
                            // The header checkbox is also ticked when the selected-attachment list
                            // in the business logic holds as many entries as the grid has rows.
                            if (this.m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == this.m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count)
                            {
                                m_objAttachmentList.CheckTopCkBox();
                            }
                        }
                        else
                        {
                            // With no attachment rows, the header checkbox is disabled and the
                            // grid rows are cleared.
                            m_objAttachmentList.DisableHeaderCheckBox();
                            m_objAttachmentList.ClearDataGridViewRows();
                        }

                        m_objAttachmentList.StrikeOutUnImportantRows();

                    }
                    else
                    {
                        if (m_objAttachmentList.dataGridView_AttachmentsItems.Rows.Count > 0)
                        {
                            m_objAttachmentList.EnableHeaderCheckBox();
                        }
                        else
                        {
                            m_objAttachmentList.DisableHeaderCheckBox();
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Catches the null-table exception and any failure in the attachment section.
                m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", ex);
            }
        }

        /// <summary>
        /// Designer pattern: disposes the component container when it exists, then lets the base
        /// class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs once before the type is first used, so the shared logger exists for every instance
        /// and for constructor failures.
        /// </summary>
        static EvidenceList()
        {
            m_objLogFile = new ExceptionLogger("");
        }

        /// <summary>
        /// The names are compared as text in LoadTabsWithEvidenceList ("mails", "attachment"), so
        /// renaming Mails or Attachment would change which grids load.
        /// </summary>
        internal enum evidenceTab
        {
            /// <summary>
            /// Shows the no-preview image instead of any list.
            /// </summary>
            Default,
            Mails,
            Contacts,
            Attachment,
            /// <summary>
            /// Not handled by selectTabPage, so selecting it leaves the current display unchanged.
            /// </summary>
            All,
            
        }
    }
}
