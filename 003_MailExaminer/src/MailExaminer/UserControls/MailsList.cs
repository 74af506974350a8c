/*
 * Shows mail rows in a grid beside a preview tab control and loads the clicked mail on a
 * BackgroundWorker so the preview can show it. It also keeps a header check box, the per-row
 * select-all cells and the BusinessLogic selection lists in step. BusinessLogic pushes rows,
 * bindings and refreshes through the events wired in the constructors. Right-clicks build a
 * ContextMenuClass whose items lead to the export, delete, send-for-review, comments and
 * add-to-evidence handlers. Static MessageClass state decides which actions may run: the
 * navigation context, MailPreviewInProgress, ExportFlag, and the scanning and add-to-evidence
 * flags. Grid work that arrives off the UI thread goes through Invoke or BeginInvoke with the
 * private delegates declared at the end. Exporting the selected rows groups them by folder and
 * runs the export on backgroundWorker_ExportMail behind a modal progress dialog.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TORTEZA;
using TORTEZA.SysMessagingItems;
using System.Threading;
using System.IO;
using Microsoft.Win32;

using Logger;
using MailExaminer.Classes;
using MailExaminer.Forms;

using SYSLocalLibrary;
using GalneVan.Widgets.SysMessagingPreviewList;
using GalneVan.Widgets.SysMessagingPreviewList.TabControls;
using System.Data;
using GalneVan.Tools.SysDataGridView;
using PrinoVex.Gadgets;

#endregion Using Directives

namespace MailExaminer.UserControls
{
    public partial class MailsList : UserControl
    {
        #region Declarations
        
        //Declare Events
        internal event RemoveEvidence RemoveEvidenceEvent;
        /// <summary>
        /// Raised by contextMenu_GetImageEvent to fetch icons for the context menu.
        /// dataGridView_MailItems_MouseClick also calls SetContextMenuImage only when a host has
        /// subscribed here, so without a subscriber the menu has no images.
        /// </summary>
        internal event GetImageDelegate GetImageEvent;
        /// <summary>
        /// Raised only by the "Add selected items to evidence list" entry of the add-to-evidence
        /// drop-down. Nothing happens when no handler is attached.
        /// </summary>
        internal event AddSelectedItemsToEvidenceListDelegate AddSelectedItemsToEvidenceListEvent;
        /// <summary>
        /// Raised only by the "Add current item to evidence list" entry. The subscriber decides
        /// which row counts as current.
        /// </summary>
        internal event AddCurrentItemToEvidenceListDelegate AddCurrentItemToEvidenceListEvent;
        /// <summary>
        /// Passed as the class name to every m_objLogFile.LogError call in this control. The
        /// constructors also use it as the method name.
        /// </summary>
        private const string CLASS_NAME = "MailsList";
        /// <summary>
        /// Width in pixels of the select-all column. Every constructor sets it to 28, and
        /// OnBindingComplete and AdjustControls apply it. addCheckBox places the 18-pixel header
        /// box 8 pixels in, and 8 + 18 = 26 keeps the box inside the 28-pixel column.
        /// </summary>
        private int SelectAllColumnWidth;
        /// <summary>
        /// Raised in the finally block of f_deleteMenuItem_DropDownItemClicked after a delete
        /// attempt, whether or not the delete succeeded.
        /// </summary>
        internal event EnableAddToEvidenceListDelegate EnableAddToEvidenceListEvent;
        /// <summary>
        /// Raised with false before a delete from the context menu and with true in its finally
        /// block. The first argument is always null here.
        /// </summary>
        internal event EnableDisableEvidenceTreeView eDisableEvidenceTreeView;
        /// <summary>
        /// Raised with false before a delete and with true afterwards, so the host's add-file and
        /// export buttons stay off while rows are being removed.
        /// </summary>
        internal event EnableDisableAddFileNExportButton eDisableToolStripButtons;
        /// <summary>
        /// Invoked by f_exportCheckedMenuItem_Click for "Export selected items" unless
        /// MessageClass.ExportFlag is already set. The subscriber performs the export of the
        /// checked rows.
        /// </summary>
        internal event ExportCheckedItems e_ExportCheckedItems;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// DoWork runs BusinessLogic.ExportSingleEvidenceItem with the ExportArguments built in
        /// f_exportMenuItem_Click. That method starts the worker just before it shows the modal
        /// progress dialog.
        /// </summary>
        private BackgroundWorker backgroundWorker_ExportMail;
        /// <summary>
        /// Column cells are addressed by the MessageClass.constants.MailsDTCols names. In virtual
        /// mode the row data comes from m_dtCacheSource rather than from the grid's own rows, and
        /// several methods branch on that.
        /// </summary>
        public SysDataGridView dataGridView_MailItems;
        private SysMailPreviewTabControl m_sysMailPreviewTabControl;
        private GalneVan.Tools.NonFlickerSplitContainer nonFlickerSplitContainer1;

        /// <summary>
        /// EML file of the mail last loaded for preview. The next preview run deletes this file
        /// before it loads another mail. It is set to null when a mail could not be loaded.
        /// </summary>
        private string m_PreviouslySelectedMailsEmlFilePath;
        /// <summary>
        /// Source file path of the mail being previewed. Each preview run clears it at the start
        /// and sets it again only for a non-select-all click whose row has an ID value.
        /// </summary>
        string m_objMailSourceFilePath;
        /// <summary>
        /// Comments of the previewed row, read in DoWork and handed to the preview control through
        /// MailPreviewTabControl_OnGetComments. It is null after a select-all click and after
        /// ClearData.
        /// </summary>
        private string m_SelectedMailComments;
        private string m_strObjMailSelectedFilePath;

        bool m_bControlAddedToGrid;
        /// <summary>
        /// True while ckBox_CheckedChanged is writing select-all values row by row.
        /// dataGridView_MailItems_DataBindingComplete skips OnDataBindingComplete while it is set,
        /// so those writes do not re-lay out the columns.
        /// </summary>
        private bool m_bChecked;
        /// <summary>
        /// Normally true. UncheckOnlyCkBox clears it only around its setter, so unchecking the
        /// header then clears every row's select-all cell without calling AddMailIdToSelectedList
        /// or AddOrDeleteSelectedItemFromEvidenceDict.
        /// </summary>
        private bool m_blUnchkFlg;
        /// <summary>
        /// Normally true. CheckOnlyCkBox clears it only around its setter, so checking the header
        /// then ticks the rows without adding them to the BusinessLogic lists.
        /// </summary>
        private bool m_blChkFlg;
        /// <summary>
        /// Set by CheckTopCkBox and UnCheckTopCkBox for the length of their setter.
        /// ckBox_CheckedChanged then only records the header state and returns, leaving the rows as
        /// they are.
        /// </summary>
        private bool m_blChkTopCkBox;
        /// <summary>
        /// Normally true. While it is false, checking the header in the mails context skips
        /// BusinessLogic.CheckTreeNode. Unchecking in that context still calls UncheckTreeNode.
        /// </summary>
        private bool m_blUnChkTreeNode;
        /// <summary>
        /// Created signalled. backgroundWorker_ExportMail_DoWork resets it before the export
        /// starts, and m_objBusinessLogic_eForwardExportComplete sets it again.
        /// </summary>
        private ManualResetEvent m_objManresetEvt;

        /// <summary>
        /// Mail loaded by the last preview run. RunWorkerCompleted hands it to the preview control,
        /// and ClearData clears it. A select-all click leaves it unchanged.
        /// </summary>
        Mail m_objMail;

        private Font m_font;
        private BusinessLogic m_objBusinessLogic;
        /// <summary>
        /// Rebuilt on each right-click that yields a menu. f_exportMenuItem_DropDownItemClicked
        /// closes it and sets it to null before it runs an export.
        /// </summary>
        private ContextMenuClass contextMenu;

        Attachment m_SelectedAttachment;
        Mail m_SelectedAttachmentMailObj;

        internal WebBrowser m_webBrowserControl;

        /// <summary>
        /// Used by DisableDataGridAction to re-enter itself on the UI thread.
        /// </summary>
        internal delegate void dSetContexForPreviwing();
        /// <summary>
        /// Used by UnableDataGridAction to re-enter itself on the UI thread. The grid passes
        /// through the object array rather than as a real ref argument.
        /// </summary>
        internal delegate void dEnableItemsDataGrid(ref SysDataGridView p_objSysDataGrid);
        internal delegate void dDisableItemsDataGrid(ref SysDataGridView p_objSysDataGrid);
       
        Font m_objCommonFont;

        BackgroundWorker m_objBgWorkerFilePreviewThread;
        /// <summary>
        /// A new worker is created for every accepted cell click. RunWorkerCompleted sets this
        /// field back to null.
        /// </summary>
        BackgroundWorker m_objBgWorkerFileListOnSysGrid;
        /// <summary>
        /// Header check box, created in code by each constructor rather than by
        /// InitializeComponent. addCheckBox places it over the select-all header cell, and its
        /// CheckedChanged drives ckBox_CheckedChanged.
        /// </summary>
        public CheckBox ckBox;

        /// <summary>
        /// Passed on to ExportOptions and ExportProgress. The two-parameter constructor never
        /// assigns it, so it stays null there.
        /// </summary>
        ClassResourceManager m_objLocalLibrary;

        /// <summary>
        /// A static field, so every instance of this control shares the same logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        
        /// <summary>
        /// Method to do resource cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created components. The field controls, ckBox and the
            // workers are not disposed here.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion


        #region Delegate Methods
        /// <summary>
        /// Raised by both delete paths with the row's complete mail ID and MailTabName, but only
        /// when that ID is non-empty.
        /// </summary>
        internal delegate void RemoveEvidence(string completeMailID, string tabName);
        internal delegate Image GetImageDelegate(ContextMenuClass.RequiredImage objImageRequired);
        internal delegate void AddSelectedItemsToEvidenceListDelegate();
        internal delegate void AddCurrentItemToEvidenceListDelegate();
        internal delegate void EnableAddToEvidenceListDelegate();
        /// <summary>
        /// Signature of eDisableEvidenceTreeView. The bool is false to disable the tree view and
        /// true to enable it.
        /// </summary>
        internal delegate void EnableDisableEvidenceTreeView(TreeView p_objTreeVIew, bool p_bIsEnable);
        /// <summary>
        /// Signature of eDisableToolStripButtons. It uses the same false/true convention as the
        /// tree-view delegate.
        /// </summary>
        internal delegate void EnableDisableAddFileNExportButton(bool p_bIsEnable);
        internal delegate void ExportCheckedItems();
        internal delegate bool IsEvidenceView();
        #endregion

        #region Export Item

        /// <summary>
        /// Method : Enable Datagrid action - Affected by View Selection Selection type Management
        /// </summary>
        /// <param name="p_objSysDataGrid"></param>
        public void UnableDataGridAction(ref SysDataGridView p_objSysDataGrid)
        {
            // Called from RunWorkerCompleted and from the early return in the preview DoWork. The
            // second call runs on a worker thread, so the grid is enabled through a blocking
            // Invoke there.
            if (this.InvokeRequired)
            {
                Invoke(new dEnableItemsDataGrid(UnableDataGridAction), new object[] { p_objSysDataGrid });
            }
            else
            {
                p_objSysDataGrid.Enabled = true;
            }
        }
        #endregion

        #region Export Item

        /// <summary>
        /// Method : Disable DataGridAction  - Apaected by View Selection Selection type Management
        /// </summary>
        public void DisableDataGridAction()
        {
           
            // Called first in m_objBgWorkerFileListOnSysGrid_DoWork on a worker thread. Invoke
            // blocks until the grid is disabled, so no further clicks reach the grid while the
            // mail loads.
            try
            {
                    if (this.InvokeRequired)
                    {
                        Invoke(new dSetContexForPreviwing(DisableDataGridAction));
                    }
                    else
                    {

                        dataGridView_MailItems.Enabled = false;
                    }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableDataGridAction", ex);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor With 2 parameters
        /// </summary>
        public MailsList( BusinessLogic p_objBusibessLogic, Font f_objFont )
        {
            // Every constructor starts the three gating flags at true, so by default every header
            // check and uncheck updates the BusinessLogic lists and the tree node. m_blChkTopCkBox
            // keeps its default of false.
            SelectAllColumnWidth = 28;
            m_blUnchkFlg = true;
            m_blChkFlg = true;
            m_blUnChkTreeNode = true;

            try
            {
                // The grid and preview-control fields are used only after this call. Any exception
                // from here on is logged, and the control is left partly wired.
                InitializeComponent();

                // The header box exists from construction, but it enters the grid only when
                // OnBindingComplete finds no CheckBox among the grid's child controls.
                ckBox = new CheckBox();
                ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged);
                
                m_objBusinessLogic = p_objBusibessLogic;

                m_font = f_objFont;
                m_objCommonFont = f_objFont;

                // Starts signalled, so waiting on it does not block until an export resets it.
                m_objManresetEvt = new ManualResetEvent(true);

                //Register events with BLL
                m_objBusinessLogic.UpdateGridView += new BusinessLogic.UpdateDataGridView(m_objBusibessLogic_UpdateGridView);
                // These handlers let BusinessLogic fill the bound DataTable from its own threads
                // (AddRowsToDataTableEvent), fix image cells after adds (RowAddedInDataTable) and
                // re-bind the grid (BindDataGridViewEvent).
                m_objBusinessLogic.AddRowsToDataTableEvent += new BusinessLogic.AddRowsToDataTableDelegate(m_objBusinessLogic_AddRowsToDataTableEvent);
                m_objBusinessLogic.RowAddedInDataTable += new BusinessLogic.DataTableRowAdded(m_objBusinessLogic_RowAddedInDataTable);

              
                
                m_objBusinessLogic.BindDataGridViewEvent += new BusinessLogic.BindDataGridView(m_objBusinessLogic_BindDataGridViewEvent);


                dataGridView_MailItems.GridColor = Color.FromArgb(190, 218, 255);
                // CellMouseClick drives the right-click context menu in
                // dataGridView_MailItems_MouseClick.
                dataGridView_MailItems.CellMouseClick += new DataGridViewCellMouseEventHandler(dataGridView_MailItems_MouseClick);

                // Connects the preview control's item, comment and progress requests to this list.
                // The preview control must exist first, which is why this call comes last.
                RegisterEvents_MailPreviewTabControl();
            }
            catch (Exception ex)
            {
                // The constructor name stands in as the method name, so a failure in any
                // constructor is logged the same way.
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// Constructor With 3 parameters
        /// </summary>
        /// <param name="p_objBusibessLogic"></param>
        /// <param name="f_objFont"></param>
        /// <param name="p_objLocalLibrary"></param>
        public MailsList( BusinessLogic p_objBusibessLogic, Font f_objFont, ClassResourceManager p_objLocalLibrary )
        {
            // Same as the two-parameter constructor, except that it also stores the resource
            // manager used by the export dialogs.
            SelectAllColumnWidth = 28;
            m_blUnchkFlg = true;
            m_blChkFlg = true;
            m_blUnChkTreeNode = true;

            try
            {
                // Stored before InitializeComponent, so the resource manager is set before any
                // designer code runs.
                m_objLocalLibrary = p_objLocalLibrary;

                InitializeComponent();

                ckBox = new CheckBox();
                ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged);
                m_objBusinessLogic = p_objBusibessLogic;

                m_font = f_objFont;
                m_objCommonFont = f_objFont;

                m_objManresetEvt = new ManualResetEvent(true);

                //Register events with BLL
                m_objBusinessLogic.UpdateGridView += new BusinessLogic.UpdateDataGridView(m_objBusibessLogic_UpdateGridView);
                m_objBusinessLogic.AddRowsToDataTableEvent += new BusinessLogic.AddRowsToDataTableDelegate(m_objBusinessLogic_AddRowsToDataTableEvent);
                m_objBusinessLogic.RowAddedInDataTable += new BusinessLogic.DataTableRowAdded(m_objBusinessLogic_RowAddedInDataTable);
                m_objBusinessLogic.BindDataGridViewEvent += new BusinessLogic.BindDataGridView(m_objBusinessLogic_BindDataGridViewEvent);

                dataGridView_MailItems.GridColor = Color.FromArgb(190, 218, 255);
                dataGridView_MailItems.CellMouseClick += new DataGridViewCellMouseEventHandler(dataGridView_MailItems_MouseClick);

                RegisterEvents_MailPreviewTabControl();

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// Constructor With 4 Parameters
        /// </summary>
        /// <param name="p_objBusibessLogic"></param>
        /// <param name="f_objFont"></param>
        /// <param name="RegisterBindDataGridViewEvent"></param>
        /// <param name="p_objLocalLibrary"></param>
        public MailsList( BusinessLogic p_objBusibessLogic, Font f_objFont, bool RegisterBindDataGridViewEvent, ClassResourceManager p_objLocalLibrary )
        {
       
            // Unlike the other constructors, this one never subscribes UpdateGridView or
            // AddRowsToDataTableEvent. It subscribes BindDataGridViewEvent only when asked to.
            SelectAllColumnWidth = 28;
            m_blUnchkFlg = true;
            m_blChkFlg = true;
            m_blUnChkTreeNode = true;
            try
            {
                m_objLocalLibrary = p_objLocalLibrary;
                InitializeComponent();
                

                ckBox = new CheckBox();
                ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged);
                m_objBusinessLogic = p_objBusibessLogic;

                m_font = f_objFont;
                m_objCommonFont = f_objFont;
                m_objManresetEvt = new ManualResetEvent(true);
                // RowAddedInDataTable is the only BusinessLogic event this constructor always
                // subscribes.
                m_objBusinessLogic.RowAddedInDataTable += new BusinessLogic.DataTableRowAdded(m_objBusinessLogic_RowAddedInDataTable);
                
                // When false, binding goes through BindDataTableToDataGridView called directly by
                // the owner rather than through the BusinessLogic event.
                if (RegisterBindDataGridViewEvent)
                {
                    m_objBusinessLogic.BindDataGridViewEvent += new BusinessLogic.BindDataGridView(m_objBusinessLogic_BindDataGridViewEvent);
                }
                dataGridView_MailItems.GridColor = Color.FromArgb(190, 218, 255);
                dataGridView_MailItems.CellMouseClick += new DataGridViewCellMouseEventHandler(dataGridView_MailItems_MouseClick);
                 RegisterEvents_MailPreviewTabControl();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// set properties of different UIs and sets context to that of evidence list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MailsList_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs once the control loads. It sets up the preview tabs, applies the selected
                // language to the preview control, and then has BusinessLogic apply the common
                // font to this control's child controls.
                m_sysMailPreviewTabControl.ShowAllMailTabsWithoutComment();
                initLocalizationStrings();
                m_objBusinessLogic.SetFont(m_objCommonFont, this.Controls);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "MailsList_Load", ex);
            }
        }


        /// <summary>
        /// Handler for preview control to get the mail
        /// </summary>
        /// <param name="p_itemID"></param>
        /// <returns></returns>
        private object MailPreviewTabControl_OnRequestItem(object p_itemID)
        {
            // The preview control passes an item ID and gets back the object
            // BusinessLogic.GetSearchItem returns. Any exception is swallowed and null is
            // returned. Setting p_itemID to null affects only the local copy.
            object objRetMailObj = null;

            try
            {
                objRetMailObj = m_objBusinessLogic.GetSearchItem(p_itemID);
            }
            catch (Exception)
            {

            }
            finally
            {

                p_itemID = null;
            }

            return objRetMailObj;
        }

        private void MailPreviewTabControl_OnShowProcessing(string p_itemType)
        {
            // Shows the status-strip progress while the preview control is busy.
            // MailPreviewTabControl_OnHideProcessing hides it again.
            m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
        }

        private void MailPreviewTabControl_OnHideProcessing(string p_itemType)
        {
            m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
        }

        private void MailPreviewTabControl_OnSubmitComments(string p_strComment)
        {
            try
            {
                // Writes to the first selected row. With no row selected the indexer throws, the
                // error is logged, and nothing is stored or announced.
                dataGridView_MailItems.SelectedRows[0].Cells[MessageClass.constants.MailsDTCols.COMMENTS].Value = p_strComment;
                string strUniqueMailID = Convert.ToString(dataGridView_MailItems.SelectedRows[0].Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value);

                // The comment is also stored in the evidence table under the "mails" item kind,
                // keyed by the row's complete mail ID.
                m_objBusinessLogic.addcommentsInEvidenceDataTable("mails", strUniqueMailID, p_strComment);

                // The alert runs only after both the grid cell and the evidence table have been
                // updated.
                Util.ShowAlert(MessageClass.str_CompanyName,
                          MessageClass.str_ProductName,
                          MessageClass.constants.UTIL_MSG_COMMENTS_ADDED_SUCCESSFULLY, Choice.OK,
                          IconType.ERROR);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "MailPreviewTabControl_OnSubmitComments", ex);
            }
        }

        private string MailPreviewTabControl_OnGetComments()
        {
            // Returns whatever the last preview run read from the row's COMMENTS cell. It is null
            // if the last click was on the select-all column or if ClearData ran since.
            return m_SelectedMailComments;
        }

        /// <summary>
        /// Method : Check if Picture box and Checkbox exists in grid
        /// </summary>
        /// <param name="p_bPicBox"></param>
        /// <param name="p_bChkBox"></param>
        internal void CheckGridColumnForPBoxNChkBox(out bool p_bPicBox, out bool p_bChkBox)
        {
            // Both flags start false, so a failure while scanning the controls reports "not
            // present". OnBindingComplete then adds the missing overlay.
            p_bPicBox = false;
            p_bChkBox = false;

            try
            {
                System.Windows.Forms.Control.ControlCollection objDGControls = this.dataGridView_MailItems.Controls;

                if (objDGControls != null && objDGControls.Count > 0)
                {
                    foreach (System.Windows.Forms.Control objControl in objDGControls)
                    {
                        try
                        {
                            // Compares the full runtime type name without regard to case. Only
                            // exact PictureBox and CheckBox instances count; derived control types
                            // do not.
                            if (objControl.GetType().ToString().ToLower() == "System.Windows.Forms.PictureBox".ToLower())
                            {
                                p_bPicBox = true;
                            }
                            else if (objControl.GetType().ToString().ToLower() == "System.Windows.Forms.CheckBox".ToLower())
                            {
                                p_bChkBox = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "CheckGridColumnForPBoxNChkBox()", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckGridColumnForPBoxNChkBox()", ex);
            }

        }

        private void dataGridView_MailItems_MouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Right-clicks are ignored while a preview is loading, so no menu can act on a row
                // whose mail is still being fetched.
                if (MessageClass.MailPreviewInProgress)
                {
                    return;
                }
                // Only a right button on a non-empty grid builds a menu. Left-clicks go to
                // dataGridView_MailItems_CellClick.
                if (dataGridView_MailItems.Rows.Count > 0 && e.Button == MouseButtons.Right)
                {
                    // Cleared on every right-click, so the send-for-review export mode does not
                    // carry over into a menu opened later.
                    MessageClass.m_bIsExportViaSendForReview = false;
                    // A right-click on a different row first runs a synthetic cell click on column
                    // 2, row e.RowIndex. That loads the row's preview the same way a left-click
                    // would, while the menu appears.
                    if (e.RowIndex != MessageClass.LastMailListDGVRowIndexSelected)
                    {
                        DataGridViewCellEventArgs dataGridViewCellEventArgs = new DataGridViewCellEventArgs(2, e.RowIndex);
                        dataGridView_MailItems_CellClick("rightClick", dataGridViewCellEventArgs);
                    }
                    DataGridViewRow objDataGridViewRow = null;
                    objDataGridViewRow = dataGridView_MailItems.Rows[e.RowIndex];

                    // Keeps a multi-row selection when the clicked row is part of it. For example,
                    // with rows 2, 3 and 4 selected, right-clicking row 3 keeps all three, while
                    // right-clicking row 7 leaves only row 7 selected.
                    if (!(dataGridView_MailItems.SelectedRows.Count > 1 && dataGridView_MailItems.SelectedRows.Contains(dataGridView_MailItems.Rows[e.RowIndex])))
                    {
                        dataGridView_MailItems.ClearSelection();
                    }
                    
                    dataGridView_MailItems.Rows[e.RowIndex].Selected = true;
                    // Recorded so the next right-click on the same row skips the synthetic preview
                    // click above.
                    MessageClass.LastMailListDGVRowIndexSelected = e.RowIndex;

                    // This is the evidence-list context. Its menus wire delete, export,
                    // send-for-review and comments; the other context wires export and
                    // add-to-evidence.
                    if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                    {
                        // While an add-to-evidence or delete run is active, no evidence-list menu
                        // is built.
                        if (MessageClass.IsAddToEvidenceisGoingOn)
                        {
                            return;
                        }
                        bool bIsImportant = Convert.ToBoolean(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.IMPORTANCE].Value);
                        string strReviewStatus = Convert.ToString(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.REVIEW_STATUS].Value);
                        // The two evidence-list branches differ, when not scanning, only in the
                        // first constructor flag and in the third SetContextMenuImage flag. While
                        // scanning, all five constructor flags are false.
                        if (strReviewStatus == MessageClass.ReviewStatus.ReviewClose)
                        {
                            // Cleared first so a menu from an earlier right-click is not reused
                            // for this row.
                            contextMenu = null;
                            if (!MessageClass.IsScanningGoingOn)
                            {
                                contextMenu = new ContextMenuClass(false, true, false, true, false);
                            }
                            else
                            {
                                contextMenu = new ContextMenuClass(false, false, false, false, false);
                            }
                            contextMenu.f_deleteMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_deleteMenuItem_DropDownItemClicked);
                            contextMenu.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                            contextMenu.f_sendForReview.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_forwardMenuItem_DropDownItemClicked);
                            contextMenu.f_addComments.Click += new EventHandler(f_addComments_Click);
                            contextMenu.GetImageEvent += new ContextMenuClass.GetImageDelegate(contextMenu_GetImageEvent);
                            // Images are requested only when a host handles GetImageEvent.
                            // contextMenu_GetImageEvent forwards each request to it.
                            if (GetImageEvent != null)
                            {
                                contextMenu.SetContextMenuImage(true, true, true, true, false);
                            }
                        }
                        else
                        {
                            if (!MessageClass.IsScanningGoingOn)
                            {
                                contextMenu = new ContextMenuClass(true, true, false, true, false);
                            }
                            else
                            {
                                contextMenu = new ContextMenuClass(false, false, false, false, false);
                            }
                            contextMenu.f_deleteMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_deleteMenuItem_DropDownItemClicked);
                            contextMenu.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                            contextMenu.f_sendForReview.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_forwardMenuItem_DropDownItemClicked);
                            contextMenu.f_addComments.Click += new EventHandler(f_addComments_Click);
                            contextMenu.GetImageEvent += new ContextMenuClass.GetImageDelegate(contextMenu_GetImageEvent);
                            if (GetImageEvent != null)
                            {
                                contextMenu.SetContextMenuImage(true, true, false, true, false);
                            }
                        }
                    }
                    else
                    {
                        // Outside the evidence list, export and add-to-evidence are wired when
                        // idle, and only add-to-evidence while scanning. While add-to-evidence is
                        // running, no new menu is built.
                        if (!MessageClass.IsAddToEvidenceisGoingOn)
                        {
                            if (!MessageClass.IsScanningGoingOn)
                            {
                                contextMenu = new ContextMenuClass(false, true, true, false, false);
                                contextMenu.f_exportMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_exportMenuItem_DropDownItemClicked);
                                contextMenu.f_addToEvidenceMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_addToEvidenceMenuItem_DropDownItemClicked);
                                contextMenu.GetImageEvent += new ContextMenuClass.GetImageDelegate(contextMenu_GetImageEvent);
                                if (GetImageEvent != null)
                                {
                                    contextMenu.SetContextMenuImage(false, true, false, false, true);
                                }
                            }
                            else
                            {
                                contextMenu = new ContextMenuClass(false, false, true, false, false);
                                contextMenu.f_addToEvidenceMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(f_addToEvidenceMenuItem_DropDownItemClicked);
                                contextMenu.GetImageEvent += new ContextMenuClass.GetImageDelegate(contextMenu_GetImageEvent);
                                if (GetImageEvent != null)
                                {
                                    contextMenu.SetContextMenuImage(false, false, false, false, true);
                                }
                            }
                        }
                    }
                    if (contextMenu != null)
                    {
                        // The menu opens at the mouse position and takes focus, so keyboard
                        // navigation works in it at once.
                        contextMenu.m_objContextMenu.Show(Cursor.Position);
                        contextMenu.m_objContextMenu.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_MailItems_MouseClick", ex);
            }
        }

        private Image contextMenu_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            // Returns null when no host handles GetImageEvent or the host throws. The menu then
            // gets no image for that item.
            Image objImage = null;
            try
            {
                if (GetImageEvent != null)
                {
                    objImage = GetImageEvent(objImageRequired);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "contextMenu_GetImageEvent", ex);
            }
            return objImage;
        }


        /// <summary>
        /// Method : Calls the Checked Changed event of checkbox
        /// </summary>
        internal void CallCkBoxCheckedChangedEvent()
        {
            try
            {
                // Re-runs the header handler with null arguments, which reapplies the current
                // ckBox.Checked to every row. The handler ignores sender and e, and any exception
                // here is dropped silently.
                ckBox_CheckedChanged(null, null);
            }
            catch (Exception)
            { }

        }

        private void f_addToEvidenceMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Dispatch is by the exact display text of the clicked entry. Any other text does
                // nothing.
                switch (e.ClickedItem.Text)
                {
                    case "Add selected items to evidence list":
                        if (AddSelectedItemsToEvidenceListEvent != null)
                        {
                            AddSelectedItemsToEvidenceListEvent();
                        }
                        break;

                    case "Add current item to evidence list":
                        if (AddCurrentItemToEvidenceListEvent != null)
                        {
                            AddCurrentItemToEvidenceListEvent();
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_addToEvidenceMenuItem_DropDownItemClicked", ex);
            }
        }

        private void f_deleteMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Setting this flag makes dataGridView_MailItems_MouseClick return before building
                // an evidence-list menu while the delete runs.
                MessageClass.IsAddToEvidenceisGoingOn = true;
                if (eDisableEvidenceTreeView != null)
                {
                    eDisableEvidenceTreeView(null, false);//false : disables the tree view
                }
                if (eDisableToolStripButtons != null)
                {
                    eDisableToolStripButtons(false);//false : disables the toolstripButtons
                }
                // "Delete current item" removes the first selected row after a confirmation.
                // "Delete selected items" removes every row whose select-all cell is ticked.
                switch (e.ClickedItem.Text)
                {
                    case "Delete current item":
                        f_deleteMenuItem_Click(null, null);
                        break;

                    case "Delete selected items":
                        deleteSelectedItems();
                        break;


                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_deleteMenuItem_DropDownItemClicked", ex);
            }
            finally 
            {
                // The finally block re-enables the tree view and the buttons, and raises
                // EnableAddToEvidenceListEvent, even when the delete threw.
                if (eDisableEvidenceTreeView != null)
                    eDisableEvidenceTreeView(null, true);//true : enable the tree view
                if (EnableAddToEvidenceListEvent != null)
                    EnableAddToEvidenceListEvent();
                if (eDisableToolStripButtons != null)
                    eDisableToolStripButtons(true);//true : enables the toolstripButtons
            }

        }

        private void deleteSelectedItems()
        {
            try
            {
                // Gated on BusinessLogic's evidence dictionary rather than on the grid ticks. With
                // that dictionary empty, the user gets an alert and no row is touched.
                if (m_objBusinessLogic.m_dicExpEvidenceMails.Count == 0)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_DELETE, Choice.OK, IconType.ERROR);
                    return;
                }

                // Nothing is removed unless the user answers Yes.
                DialogResult res = Util.ShowAlert(MessageClass.str_CompanyName,
                                 MessageClass.str_ProductName,
                                 MessageClass.constants.UTIL_MSG_DELETE_SELECTED_ITEMS, Choice.YESNO,
                                 IconType.WARNING);
                if (DialogResult.No == res)
                {
                    return;
                }

                // After RemoveAt(i), the next row moves into index i, so i-- checks it next.
                // Example: with rows 1 and 2 of 0..3 ticked, row 1 is removed, i goes back to 1,
                // the old row 2 now at index 1 is removed, and the loop ends after the old row 3.
                for (int i = 0; i < dataGridView_MailItems.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(dataGridView_MailItems[MessageClass.constants.MailsDTCols.SELECT_ALL,i].Value) == true)
                    {
                        string completeMailId = Convert.ToString(dataGridView_MailItems[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID, i].Value);
                        // An empty complete mail ID skips only the RemoveEvidence event. The
                        // dictionary entry and the grid row are still removed.
                        if (!string.IsNullOrEmpty(completeMailId))
                        {
                            if (RemoveEvidenceEvent != null)
                            {
                                RemoveEvidenceEvent(completeMailId, MessageClass.constants.EvidenceListConstants.MailTabName);
                            }
                        }
                        m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict(dataGridView_MailItems[MessageClass.constants.MailsDTCols.ID, i].Value, false);
                        dataGridView_MailItems.Rows.RemoveAt(i);
                        i--;
                    }
                }
                // After a delete, the first remaining row is selected and previewed. An empty grid
                // clears the table, the mail and the preview instead.
                if (dataGridView_MailItems.Rows.Count > 0)
                {
                    dataGridView_MailItems.Rows[0].Selected = true;
                    CallDataGridViewCellClickFor1stRow();
                }
                else
                {
                    ClearAllControlsData();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "deleteSelectedItems", ex);
            }
        }

        private void f_exportMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // The menu is closed and released before either export path opens its dialogs.
                contextMenu.m_objContextMenu.Close();
                contextMenu = null;

                switch (e.ClickedItem.Text)
                {
                    // "Export current item" exports the grid's selected rows through a dialog.
                    // "Export selected items" hands the work to e_ExportCheckedItems.
                    case "Export current item":
                        f_exportMenuItem_Click(null, null);
                        break;

                    case "Export selected items":
               
                        f_exportCheckedMenuItem_Click(null, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_DropDownItemClicked", ex);
            }
        }

        #region Comments

        private void f_addComments_Click(object sender, EventArgs e)
        {
            // Switches the preview control to its comments view through the SysPreviewTabControl
            // base type.
            try
            {
                ((SysPreviewTabControl)m_sysMailPreviewTabControl).SelectCommentsView();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_addComments_Click", ex);
            }
        }

        /// <summary>
        /// Method to add comments tab once the mail preview is selected
        /// </summary>
        internal void AddCommentsTab()
        {
            // Makes the comments view available on the preview control through the
            // SysPreviewTabControl base type.
            try
            {
                ((SysPreviewTabControl)m_sysMailPreviewTabControl).ShowCommentsView = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddCommentsTab", ex);
            }
        }
        #endregion

        #region ~ Data Table Events ~
        private void m_objBusinessLogic_BindDataGridViewEvent(DataTable f_DT)
        {
            String strFuncName = "m_objBusinessLogic_BindDataGridViewEvent";
            try
            {
                // OnDataBindingComplete is called explicitly after binding. Unlike the grid's
                // DataBindingComplete event, it is not skipped while m_bChecked is set.
                BindDataTableToDataGridView(f_DT);
                OnDataBindingComplete();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        private void m_objBusinessLogic_RowAddedInDataTable(int rowIndex, int TotalRowsAdded)
        {
            try
            {
                // BusinessLogic reports added table rows here. The call is forwarded to the
                // RowsAdded handler so image cells for null images are fixed.
                CallDataGridViewRowAddedEvent(rowIndex, TotalRowsAdded);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_RowAddedInDataTable", ex);
            }
        }

        /// <summary>
        /// Method to add rows to data Table
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="AttachmentCount"></param>
        /// <param name="Tag"></param>
        /// <param name="Checked"></param>
        /// <param name="Subject"></param>
        /// <param name="SenderEmailAddress"></param>
        /// <param name="To"></param>
        /// <param name="SentOn"></param>
        /// <param name="ReceivedDateTime"></param>
        /// <param name="Size"></param>
        /// <param name="CompleteMailID"></param>
        private bool m_objBusinessLogic_AddRowsToDataTableEvent(DataTable dataTable, int AttachmentCount, object Tag,
                                                              bool Checked, string Subject, string SenderEmailAddress, string To, string SentOn,
                                                              string ReceivedDateTime, string Size, string CompleteMailID)
        {
            try
            {
                // BusinessLogic may call this from a worker thread. Invoke runs AddRowsToDTExec on
                // the grid's thread and waits for its bool result. Any exception makes the call
                // return false.
                if (dataGridView_MailItems.InvokeRequired)
                {
                    object result = dataGridView_MailItems.Invoke(new AddRowsToDTDelegate(AddRowsToDTExec), new object[] { dataTable, AttachmentCount, Tag, Checked, Subject, SenderEmailAddress, To, SentOn, ReceivedDateTime, Size, CompleteMailID });
                    return (bool)result;
                }
                return AddRowsToDTExec(dataTable, AttachmentCount, Tag, Checked, Subject, SenderEmailAddress, To, SentOn, ReceivedDateTime, Size, CompleteMailID);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_AddRowsToDataTableEvent", ex);
                return false;
            }

        }

        /// <summary>
        /// Must match AddRowsToDTExec exactly, because Invoke passes the eleven arguments
        /// positionally.
        /// </summary>
        private delegate bool AddRowsToDTDelegate(DataTable dataTable, int AttachmentCount, object Tag,
                                                              bool Checked, string Subject, string SenderEmailAddress, string To, string SentOn,
                                                              string ReceivedDateTime, string Size, string CompleteMailID);


        private bool AddRowsToDTExec(DataTable dataTable, int AttachmentCount, object Tag,
                                                             bool Checked, string Subject, string SenderEmailAddress, string To, string SentOn,
                                                             string ReceivedDateTime, string Size, string CompleteMailID)
        {
            bool bRet = false;
            try
            {
                // Serialises row additions on this control. The bool result is true only when
                // Rows.Add returned normally.
                lock (this)
                {
                    // A mail with no attachments gets a null attachment image.
                    // dataGridView_MailItems_RowsAdded sets the image column's NullValue to null
                    // so such cells draw blank. The three trailing values fill the review-status,
                    // importance (false) and comments positions, in the layout
                    // AddRecordFromDataRowToGrid uses.
                    if (AttachmentCount == 0)
                    {

                        dataTable.Rows.Add(Tag, Checked,
                                           MailExaminer.Classes.MessageClass.MailImageBytes,
                                           null, Subject, SenderEmailAddress, To, SentOn, ReceivedDateTime, Size, CompleteMailID,
                                           null, false, null);

                        bRet = true;
                    }
                    else
                    {
                        dataTable.Rows.Add(Tag, Checked, MailExaminer.Classes.MessageClass.MailImageBytes,
                                           MailExaminer.Classes.MessageClass.AttachmentImageBytes,
                                           Subject, SenderEmailAddress, To, SentOn, ReceivedDateTime, Size, CompleteMailID,
                                           null, false, null);

                        bRet = true;

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddRowsToDTExec", ex);
            }

            return bRet;
        }

        internal void m_objBusibessLogic_UpdateGridView()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Unlike the other marshalled methods, this one uses BeginInvoke, so a worker
                    // thread raising UpdateGridView does not wait for the repaint.
                    this.BeginInvoke(new UpdateDataGridView(m_objBusibessLogic_UpdateGridView));
                }
                else
                {
                    // UpdateSysGridView runs first so Refresh paints the updated state. DoEvents
                    // then lets the repaint happen at once.
                    dataGridView_MailItems.UpdateSysGridView();
                    dataGridView_MailItems.Refresh();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusibessLogic_UpdateGridView", ex);
            }
        }
        #endregion


        internal void UpdateGridWithReviewedFile()
        {
            try
            {
                // Pulls comments, importance and review status for each grid row from the
                // deserialised review file's evidence table, matched by complete mail ID.
                string completeMailId = string.Empty;
                DataRow[] reviewRow = null;
                foreach (DataGridViewRow row in dataGridView_MailItems.Rows)
                {
                    completeMailId = Convert.ToString(row.Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value);
                    // Single quotes are doubled for the DataTable filter. For example, an ID of
                    // ab'c becomes the filter COMPLETE_MAIL_ID='ab''c'.
                    reviewRow = MessageClass.DeserializedReviewFileValues.EvidenceDT.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + completeMailId.Replace("'", "''") + "'");
                    // Only the first matching evidence row is used. Grid rows with no match keep
                    // their values.
                    if (reviewRow != null && reviewRow.Length > 0)
                    {
                        row.Cells[MessageClass.constants.MailsDTCols.COMMENTS].Value = Convert.ToString(reviewRow[0][MessageClass.constants.MailsDTCols.COMMENTS]);
                        row.Cells[MessageClass.constants.MailsDTCols.IMPORTANCE].Value = Convert.ToBoolean(reviewRow[0][MessageClass.constants.MailsDTCols.IMPORTANCE]);
                        row.Cells[MessageClass.constants.MailsDTCols.REVIEW_STATUS].Value = Convert.ToString(reviewRow[0][MessageClass.constants.MailsDTCols.REVIEW_STATUS]);
                        // strikeout text if unimportant
                        if (!Convert.ToBoolean(reviewRow[0][MessageClass.constants.MailsDTCols.IMPORTANCE]))
                        {
                            // Only unimportant rows are restyled here. Rows marked important keep
                            // whatever style they already had.
                            row.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                            row.DefaultCellStyle.Font = new Font(this.Font, FontStyle.Strikeout);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateGridWithReviewedFile", ex);
            }
        }

        #region ~ Mail Preview Events ~
         /// <summary>
         /// Passes MessageClass.str_SelectedLanguage to the preview control. MailsList_Load calls
         /// it, and it is public so it can be called again later.
         /// </summary>
         public void initLocalizationStrings()
        {
            try
            {
                ((SysPreviewTabControl)m_sysMailPreviewTabControl).OnLanguageChanged(MessageClass.str_SelectedLanguage);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "initLocalizationStrings", ex);
            }
        }

        /// <summary>
        /// Method called to adjust controls on Data grid view binding complete
        /// </summary>
        public void OnDataBindingComplete()
        {
            try
            {
                // The grid itself is passed as the argument, so OnBindingComplete works on the
                // same grid through its parameter.
                if (this.InvokeRequired)
                {
                    this.Invoke(new OnDataBindingCompleted(OnBindingComplete),
                                dataGridView_MailItems);
                    return;
                }
                OnBindingComplete(dataGridView_MailItems);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_MailItems_DataBindingComplete", ex);
            }
        }

        private void OnBindingComplete(System.Windows.Forms.DataGridView dataGridView_MailItems)
        {
            DataGridViewCellStyle cellStyle = null;
            try
            {
                // Does nothing when the grid has no columns yet, for example before any binding.
                if (dataGridView_MailItems != null && dataGridView_MailItems.Columns.Count > 0)
                {
                    // Fill sizes the columns to the grid width. The fixed widths set below then
                    // apply to the narrow icon and check columns.
                    dataGridView_MailItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ID] != null)
                    {
                        // Columns that hold IDs or flags (ID, COMPLETE_MAIL_ID, MAIL, IMPORTANCE)
                        // are hidden. Their values are still read from the cells by the click,
                        // delete and export code.
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ID].Visible = false;
                    }

                    cellStyle = new DataGridViewCellStyle();
                    cellStyle.ForeColor = System.Drawing.Color.Transparent;

                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL].HeaderText = "";
                        // The header text is blank because ckBox is drawn over this header cell.
                        // Resizing is turned off so the box stays inside it.
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL].Width = SelectAllColumnWidth;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL].Resizable = DataGridViewTriState.False;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL].Width = SelectAllColumnWidth;
                        
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Visible = false;

                    }

                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT].Resizable = DataGridViewTriState.False;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT].HeaderText = "";
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT].Width = 20;
                    }

                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].Resizable = DataGridViewTriState.False;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].HeaderText = "";
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].Width = 20;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].Visible = false;
                        
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.IMPORTANCE] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.IMPORTANCE].Visible = false;
                    }

                    // Comments, importance and review status are shown only in the evidence list.
                    // These three lookups have no null check, unlike the others.
                    if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.COMMENTS].Visible = false;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.IMPORTANCE].Visible = false;
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.REVIEW_STATUS].Visible = false;
                    }
                    // Visible column headers take their display names from MailsGridColDispNames.
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SUBJECT] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SUBJECT].HeaderText = MessageClass.constants.MailsGridColDispNames.SUBJECT;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.FROM] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.FROM].HeaderText = MessageClass.constants.MailsGridColDispNames.FROM;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.TO] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.TO].HeaderText = MessageClass.constants.MailsGridColDispNames.TO;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SIZE] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SIZE].HeaderText = MessageClass.constants.MailsGridColDispNames.SIZE;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.RECEIVED] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.RECEIVED].HeaderText = MessageClass.constants.MailsGridColDispNames.RECEIVED;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SENT] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SENT].HeaderText = MessageClass.constants.MailsGridColDispNames.SENT;
                    }
                    if (dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.REVIEW_STATUS] != null)
                    {
                        dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.REVIEW_STATUS].HeaderText = MessageClass.constants.MailsGridColDispNames.REVIEW_STATUS;
                    }

                    bool bPicBox = false;

                    bool bChkBox = false;

                    // Overlay controls are looked for first, so binding again does not stack a
                    // second check box or header image on the grid.
                    CheckGridColumnForPBoxNChkBox(out bPicBox, out bChkBox);

                    // Adds ckBox to the grid only when no CheckBox is already among the grid's
                    // child controls.
                    if (!bChkBox)
                    {
                        addCheckBox();
                    }

                    // Index 2 and index 3 are the MAIL and ATTACHMENT positions in the row layout
                    // used by AddRowsToDTExec. A single PictureBox anywhere on the grid stops both
                    // header images from being added.
                    if (!bPicBox && dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].Visible)
                    {
                        m_objBusinessLogic.AddImageToDataGridViewColumnHeader(this.dataGridView_MailItems, 2, Properties.Resources.email);
                    }

                    if (!bPicBox)
                    {
                        m_objBusinessLogic.AddImageToDataGridViewColumnHeader(this.dataGridView_MailItems, 3, Properties.Resources.Attachment);
                    }

                    // Update and Refresh make the new widths, headers and overlays paint at once.
                    dataGridView_MailItems.Update();
                    dataGridView_MailItems.Refresh();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "OnBindingComplete", ex);
            }
        }

        /// <summary>
        /// Method : Clear Controls Paced On DataGridView
        /// </summary>
        internal void ClearControlsPacedOnDataGridView()
        {
            // Removes the header check box and picture boxes from the grid, so the next
            // OnBindingComplete sees them missing and adds them again.
            System.Windows.Forms.Control.ControlCollection objDGControls = null;
            try
            {
                objDGControls = this.dataGridView_MailItems.Controls;

                if (objDGControls != null && objDGControls.Count > 0)
                {
                    foreach (System.Windows.Forms.Control objControl in objDGControls)
                    {
                        try
                        {
                            if (objControl.GetType().ToString().ToLower() == "System.Windows.Forms.PictureBox".ToLower())
                            {
                                dataGridView_MailItems.Controls.Remove(objControl);
                            }
                            else if (objControl.GetType().ToString().ToLower() == "System.Windows.Forms.CheckBox".ToLower())
                            {
                                dataGridView_MailItems.Controls.Remove(objControl);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "ClearControlsPacedOnDataGridView", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearControlsPacedOnDataGridView", ex);
            }
        }

        /// <summary>
        /// Method : Add Checkbox on SysDatagirdview
        /// </summary>
        private void addCheckBox()
        {
            try
            {
                Rectangle r;
                // Row -1 is the column header row, and column 1 is the select-all position in the
                // row layout. With the offsets below, the box's top-left corner sits 8 pixels
                // right of and 2 pixels below the header cell's corner.
                r = dataGridView_MailItems.GetCellDisplayRectangle(1,-1, true);
                ckBox.Size = new Size(18, 18);
                ckBox.BackColor = Color.Transparent;
                ckBox.Location = r.Location;
                ckBox.Location = new Point(r.Location.X + 8, r.Location.Y + 2);

                // As a child of the grid, the box is found again by CheckGridColumnForPBoxNChkBox
                // and removed by ClearControlsPacedOnDataGridView.
                dataGridView_MailItems.Controls.Add(ckBox);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "addCheckBox" , ex);
            }
        }

        /// <summary>
        /// Method : Clear DataGridView Rows
        /// </summary>
      
        internal void ClearDataGridViewRows()
        {
            try
            {
                // For a bound grid, this clears the DataTable behind it; its columns stay. A
                // DataSource of another type fails the cast and is logged.
                Object obj = dataGridView_MailItems.DataSource;
                if (obj != null)
                {
                    DataTable objDataTable = (DataTable)obj;
                    objDataTable.Rows.Clear();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearDataGridViewRows", ex);
            }
        }

        /// <summary>
        /// Method : Clear Rows
        /// </summary>

        internal void ClearGridViewRows()
        {
            try
            {
                // This is for an unbound grid whose rows were added directly. Rows.Clear is called
                // only when the grid has rows.
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearRowsOfDataGrid(ClearGridViewRows));
                }
                else if (dataGridView_MailItems.Rows.Count > 0)
                {
                    dataGridView_MailItems.Rows.Clear();

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearGridViewRows", ex);
            }
        }

        /// <summary>
        /// Method : Uncheck Top Ck Box Without Unchecking TreeNode
        /// </summary>

        internal void UncheckTopCkBoxWithoutUncheckingTreeNode()
        {
            try
            {
                // The flag is false only while the setter runs, because ckBox_CheckedChanged is
                // raised synchronously inside it. It is restored to true right after.
                m_blUnChkTreeNode = false;
                ckBox.Checked = false;
                m_blUnChkTreeNode = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UncheckTopCkBoxWithoutUncheckingTreeNode", ex);
            }
        }

        /// <summary>
        /// For Checking and Unchecking the Check Boxes. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            string strSelectedMailUniqueFolderId = string.Empty;
            try
            {
                // Records the header state separately for the mails, attachments and evidence-list
                // navigation panels. The comparison ignores case.
                if (MessageClass.m_strCurrentContext != null)
                {
                    if (MessageClass.m_strCurrentContext.ToLower() == "exNavigationPanel_Mails".ToLower())
                    {
                        MessageClass.MailNavigationBarTopCheckBoxChecked = ckBox.Checked;
                    }
                    if (MessageClass.m_strCurrentContext.ToLower() == "exNavigationPanel_Attachments".ToLower())
                    {
                        MessageClass.AttachmentNavigationBarTopCheckBoxChecked = ckBox.Checked;
                    }
                    if (MessageClass.m_strCurrentContext.ToLower() == "exNavigationPanel_EvidenceList".ToLower())
                    {
                        MessageClass.EvidenceNavigationBarTopCheckBoxChecked = ckBox.Checked;
                    }
                }

                // The header box stays disabled while all rows are updated. It is re-enabled at
                // the end, or in the catch block unless a scan is running.
                DisableHeaderCheckBox();
                // only header checkbox will be enabled or disabled .....refrain from checking whole grid
                if (m_blChkTopCkBox)
                {
                    EnableHeaderCheckBox();
                    return;
                }

                // When the grid keeps a cache table (virtual mode), the select-all values are
                // written into that table. Otherwise they go into the grid cells below.
                if (dataGridView_MailItems.m_dtCacheSource != null)
                {
                    for (int nCnt = 0; nCnt < dataGridView_MailItems.m_dtCacheSource.Rows.Count; nCnt++)
                    {
                        // Set on each pass so DataBindingComplete, raised by writing the cache
                        // rows, does not re-run column layout.
                        m_bChecked = true;

                        if (ckBox.Checked)
                        {
                            dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.SELECT_ALL] = ckBox.Checked;

                            // The evidence list keeps a select-all value in its own table and,
                            // when m_blChkFlg allows, in the evidence dictionary. Other contexts
                            // use AddMailIdToSelectedList only.
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]), true);
                                if (m_blChkFlg)
                                {
                                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.ID], true);
                                    
                                }
                            }
                            else
                            {
                                if (m_blChkFlg)
                                {
                                    m_objBusinessLogic.AddMailIdToSelectedList((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.ID], true);
                                }
                            }

                        }
                        else
                        {
                            dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.SELECT_ALL] = ckBox.Checked;

                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]), false);
                                if (m_blUnchkFlg)
                                {
                                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.ID], false);
                                }
                            }
                            else
                            {
                                if (m_blUnchkFlg)
                                {
                                    m_objBusinessLogic.AddMailIdToSelectedList((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[nCnt][MessageClass.constants.MailsDTCols.ID], false);
                                }

                            }
                        }
                    }

                    if (dataGridView_MailItems.m_dtCacheSource.Rows.Count > 0)
                    {
                        // The folder ID comes from the first row's ID cell, taken through
                        // NodeDetails.Tag cast to MailID. A Tag of another type throws, and the
                        // catch logs it.
                        strSelectedMailUniqueFolderId = ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.ID]).Tag)).m_objFolderID.GetUniqueFolderID();
                    }

                }
                else
                {
                    // Without a cache table, the grid's own rows are updated cell by cell with the
                    // same rules as the cache path.
                    for (int nCnt = 0; nCnt < dataGridView_MailItems.RowCount; nCnt++)
                    {
                        m_bChecked = true;

                        if (ckBox.Checked)
                        {
                            dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.SELECT_ALL].Value = ckBox.Checked;

                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value), true);
                                if (m_blChkFlg)
                                {
                                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict((BusinessLogic.NodeDetails)dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.ID].Value, true);
                                }
                            }
                            else
                            {
                                if (m_blChkFlg)
                                {
                                    m_objBusinessLogic.AddMailIdToSelectedList((BusinessLogic.NodeDetails)dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.ID].Value, true);
                                }
                            }
                        }
                        else
                        {
                            dataGridView_MailItems[MessageClass.constants.MailsDTCols.SELECT_ALL, nCnt].Value = ckBox.Checked;

                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value), false);
                                if (m_blUnchkFlg)
                                {
                                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict((BusinessLogic.NodeDetails)dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.ID].Value, false);
                                }
                            }
                            else
                            {
                                if (m_blUnchkFlg)
                                {
                                    m_objBusinessLogic.AddMailIdToSelectedList((BusinessLogic.NodeDetails)dataGridView_MailItems.Rows[nCnt].Cells[MessageClass.constants.MailsDTCols.ID].Value, false);
                                }
                            }

                        }
                    }

                    if (dataGridView_MailItems.RowCount > 0)
                    {
                        strSelectedMailUniqueFolderId = ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)dataGridView_MailItems[MessageClass.constants.MailsDTCols.ID, 0].Value).Tag)).m_objFolderID.GetUniqueFolderID();
                    }
                }
               

                // Only the mails context mirrors the header state onto the folder's tree node.
                // Checking can be suppressed through m_blUnChkTreeNode, while unchecking always
                // calls UncheckTreeNode.
                if (MessageClass.m_strCurrentContext == "exNavigationPanel_Mails")
                {
                    if (!ckBox.Checked)
                    {
                        m_objBusinessLogic.UncheckTreeNode("exNavigationPanel_Mails", strSelectedMailUniqueFolderId);
                    }
                    else
                    {
                        if (m_blUnChkTreeNode)
                        {
                            m_objBusinessLogic.CheckTreeNode("exNavigationPanel_Mails", strSelectedMailUniqueFolderId);
                        }
                    }
                }
                dataGridView_MailItems.Refresh();
                
                // Cleared before EndEdit, so any binding completion after this point lays out the
                // columns again.
                m_bChecked = false;

                dataGridView_MailItems.EndEdit();
                EnableHeaderCheckBox();

            }
            catch (Exception ex)
            {
                // On failure, the header box is re-enabled unless a scan is running, so it does
                // not stay disabled by the DisableHeaderCheckBox call above.
                if (!MessageClass.IsScanningGoingOn)
                {
                    ckBox.Enabled = true;
                }
                m_objLogFile.LogError(CLASS_NAME, "ckBox_CheckedChanged", ex);
            }
        }
        #endregion

        internal void CallDataGridViewCellClickFor1stRow()
        {
            try
            {
                // Column 2 is not the select-all column, so the synthetic click loads row 0 into
                // the preview. The string sender also gets past the right-button check in
                // CellClick, which applies only when the grid is the sender.
                DataGridViewCellEventArgs e = new DataGridViewCellEventArgs(2, 0);//to call View
                dataGridView_MailItems_CellClick("manualCall", e);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CallDataGridViewCellClickFor1stRow", ex);
            }
        }

        /// <summary>
        /// Cell click: the clicked cell goes to m_objBgWorkerFileListOnSysGrid, which ticks the row
        /// (select-all column) or loads the mail for the preview; no new click starts before it is done.
        /// </summary>
        private void dataGridView_MailItems_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The grid raises CellClick for a right click too; that click is the menu's
                // (dataGridView_MailItems_MouseClick), which loads a newly clicked row itself.
                if (sender == dataGridView_MailItems && Control.MouseButtons == MouseButtons.Right)
                {
                    return;
                }
                // A click that arrives while a preview is loading is dropped, not queued.
                if (MessageClass.MailPreviewInProgress)
                {
                    return;
                }
                // Set before the worker starts. It is cleared in RunWorkerCompleted on both its
                // normal and failing paths, or in the catch below if starting the worker fails.
                MessageClass.MailPreviewInProgress = true;
                // A fresh worker is created for each click. The cell arguments go in as the
                // worker's Argument.
                m_objBgWorkerFileListOnSysGrid = new BackgroundWorker();
                m_objBgWorkerFileListOnSysGrid.DoWork += new DoWorkEventHandler(m_objBgWorkerFileListOnSysGrid_DoWork);
                m_objBgWorkerFileListOnSysGrid.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_objBgWorkerFileListOnSysGrid_RunWorkerCompleted);
                m_objBgWorkerFileListOnSysGrid.RunWorkerAsync(e);
            }
            catch (Exception ex)
            {
                MessageClass.MailPreviewInProgress = false;
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_MailItems_CellClick", ex);
            }
        }

        /// <summary>
        /// Hands the preview tab control's requests (item, comments, progress) to this list.
        /// </summary>
        private void RegisterEvents_MailPreviewTabControl()
        {
            m_sysMailPreviewTabControl.OnRequestItem += new SysPreviewTabControl.RequestItem(MailPreviewTabControl_OnRequestItem);
            m_sysMailPreviewTabControl.OnSubmitComments += new SysPreviewTabControl.SubmitComments(MailPreviewTabControl_OnSubmitComments);
            m_sysMailPreviewTabControl.OnGetComments += new SysPreviewTabControl.GetComments(MailPreviewTabControl_OnGetComments);
            m_sysMailPreviewTabControl.ShowProcessing += new SysPreviewTabControl.ProcessingTask(MailPreviewTabControl_OnShowProcessing);
            m_sysMailPreviewTabControl.HideProcessing += new SysPreviewTabControl.ProcessingTask(MailPreviewTabControl_OnHideProcessing);
        }

        #region BackGround Threads
        void m_objBgWorkerFileListOnSysGrid_DoWork(object sender, DoWorkEventArgs p_e)
        {
            object a_objMail = null;
            TORTEZA.MessagingHelper.MailManipulator a_objMailManipulator = null;
            string a_strObjName = sender.ToString();

            try
            {
                // Order matters: the grid is disabled and the progress shown, then the previous
                // mail's EML file and the preview files are deleted, and only then is the new row
                // read.
                DisableDataGridAction();
                m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();

                //Below method used to clear the Email location of email file in Temp Folder
                m_objBusinessLogic.DeleteFile(m_PreviouslySelectedMailsEmlFilePath);

                //Below method used to clear the previewed files
                m_objBusinessLogic.DeletePreviewFiles();

                DataGridViewCellEventArgs e = (DataGridViewCellEventArgs)p_e.Argument;
                
                // Cleared for every click, so a select-all click leaves no stale comments for the
                // preview control.
                m_objMailSourceFilePath = null;
                m_SelectedMailComments = null;

                // In non-virtual mode the row's data comes from the grid cells; in virtual mode it
                // comes from m_dtCacheSource.
                if (!dataGridView_MailItems.VirtualMode)
                {
                    DataGridViewRow objDataGridViewRow = dataGridView_MailItems.Rows[e.RowIndex];
                    DataGridViewCheckBoxCell objDataGridViewCheckbox = null;
                    string strColumnName = dataGridView_MailItems.Columns[e.ColumnIndex].Name;
                    // A click in the select-all column toggles that row's selection (the column is
                    // read-only, so this is the only toggle). A click in any other column loads the
                    // mail for preview.
                    if (strColumnName.ToLower() == MessageClass.constants.MailsDTCols.SELECT_ALL.ToLower() && e.RowIndex != -1)
                    {
                        objDataGridViewCheckbox = (DataGridViewCheckBoxCell)dataGridView_MailItems[e.ColumnIndex, e.RowIndex];
                        // In this branch VirtualMode is false, so the test reads "cell empty or
                        // unticked". Example: a null or false cell becomes true and the mail is
                        // added to the selection; a true cell becomes false and is removed.
                        if (objDataGridViewCheckbox.Value == null || (bool)(objDataGridViewCheckbox.Value) == dataGridView_MailItems.VirtualMode)
                        {
                            objDataGridViewCheckbox.Value = true;
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {

                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value), true);
                                m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value, true);
                            }
                            else
                            {
                                m_objBusinessLogic.AddMailIdToSelectedList(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value, true);
                            }


                            object objCell = objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value;
                            // The type names are checked before the casts. When every mail of the
                            // folder and file is now selected, the header is ticked through
                            // CheckTopCkBox, which leaves the other rows alone.
                            if (objCell != null && (objCell.GetType().ToString().ToLower() == MessageClass.NodeDetialsNameSpace.ToLower()) &&
                                (((BusinessLogic.NodeDetails)objCell).Tag.GetType().ToString().ToLower() == MessageClass.MailIDObjectNamespace.ToLower()))
                            {
                                if (m_objBusinessLogic.AllMailGridItemsSelected(((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value).Tag)).m_objFolderID,((BusinessLogic.NodeDetails)objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value).FilePath))
                                {
                                    CheckTopCkBox();
                                }
                            }
                        }
                        else
                        {
                            objDataGridViewCheckbox.Value = false;
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForMailsInEvidenceDT(Convert.ToString(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value), false);
                                // When a row is unticked in the evidence list, it is removed from
                                // the evidence dictionary only if it is marked important.
                                if (Convert.ToBoolean(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.IMPORTANCE].Value))
                                {
                                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value, false);
                                }
                            }
                            else
                            {
                                m_objBusinessLogic.AddMailIdToSelectedList(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value, false);

                            }

                            // Unticking any row unchecks a checked header box, again only through
                            // the flag that keeps the other rows as they are.
                            if (ckBox.Checked)
                            {
                                UnCheckTopCkBox();
                            }
                        }

                        // Commits the programmatic change if the current cell is still in edit, so
                        // the grid and its data agree.
                        if (dataGridView_MailItems.IsCurrentCellDirty)
                        {
                            dataGridView_MailItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        }
                    }
                    else
                    {
                        // A click in any other column records the row and loads its mail for
                        // preview.
                        MessageClass.LastMailListDGVRowIndexSelected = e.RowIndex;
                        object objMailData = objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.ID].Value;

                        TORTEZA.SysMessagingItems.MailID a_objMailID = null;
                        string a_strSelectedMailSource = null;

                        // A row with no ID value leaves both the source path and the MailID null
                        // before GetMail is called.
                        if (objMailData != null)
                        {
                            BusinessLogic.NodeDetails objNodData = (BusinessLogic.NodeDetails)objMailData;
                            m_objMailSourceFilePath = objNodData.FilePath;
                            a_strSelectedMailSource = objNodData.FilePath;
                            a_objMailID = (TORTEZA.SysMessagingItems.MailID)objNodData.Tag;

                        }

                        m_SelectedMailComments = Convert.ToString(objDataGridViewRow.Cells[MessageClass.constants.MailsDTCols.COMMENTS].Value);

                        bool bIsCompactMbox = false;

                        // The out flag from GetMail is not read here.
                        a_objMail = m_objBusinessLogic.GetMail(a_strSelectedMailSource, a_objMailID, out bIsCompactMbox);

                        if (a_objMail != null)
                        {
                            m_objMail = null;
                            m_objMail = (TORTEZA.SysMessagingItems.Mail)a_objMail;
                            if (!File.Exists(m_objMail.m_strEMLFilePath))// If EML file is deleted,recreate it
                            {
                                // The EML is rebuilt in the application destination folder under
                                // the old file's base name. For example, a path ending in abc.eml
                                // becomes str_AppDestinationPath\abc.eml.
                                a_objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();
                                a_objMailManipulator.convertEmailItemToEml(ref m_objMail, MessageClass.str_AppDestinationPath + "\\" + Path.GetFileNameWithoutExtension(m_objMail.m_strEMLFilePath) + ".eml", MessageClass.str_AppDestinationPath);
                            }

                            // Remembered so the next preview run deletes this file first.
                            m_PreviouslySelectedMailsEmlFilePath = m_objMail.m_strEMLFilePath;
                        }
                        else
                        {
                            // With no mail, the preview is later given null, and no EML file is
                            // queued for deletion.
                            m_objMail = null;
                            m_PreviouslySelectedMailsEmlFilePath = null;
                        }

                        Application.DoEvents();

                      
                    }
                }
                // added on 29-10-09 for new virtual mode
                else
                {
                    // The cache row is taken at the grid's row index, so cache row order must
                    // match the grid's row order.
                    DataRow dt = dataGridView_MailItems.m_dtCacheSource.Rows[e.RowIndex];
                    DataGridViewCheckBoxCell objDataGridViewCheckbox = null;
                    string strColumnName = dataGridView_MailItems.Columns[e.ColumnIndex].Name;
                    if (strColumnName.ToLower() == MessageClass.constants.MailsDTCols.SELECT_ALL.ToLower() && e.RowIndex != -1)
                    {
                        // In the evidence list, unimportant rows cannot be ticked. The grid is
                        // re-enabled and the progress hidden here, and RunWorkerCompleted still
                        // clears MailPreviewInProgress afterwards.
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList" && !Convert.ToBoolean(dt[MessageClass.constants.MailsDTCols.IMPORTANCE]))
                        {
                            m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                            UnableDataGridAction(ref dataGridView_MailItems);
                            Application.DoEvents();
                            return;
                        }

                        // Toggles like the non-virtual branch, but always through
                        // AddMailIdToSelectedList, and it also ticks or unticks the folder's mails
                        // tree node.
                        objDataGridViewCheckbox = (DataGridViewCheckBoxCell)dataGridView_MailItems[e.ColumnIndex, e.RowIndex];
                        if (objDataGridViewCheckbox.Value == null || (bool)(objDataGridViewCheckbox.Value) == dataGridView_MailItems.VirtualMode)
                        {
                            objDataGridViewCheckbox.Value = true;
                            m_objBusinessLogic.AddMailIdToSelectedList(dt[MessageClass.constants.MailsDTCols.ID], true);

                            object objCell = dt[MessageClass.constants.MailsDTCols.ID];
                            if (objCell != null && (objCell.GetType().ToString().ToLower() == MessageClass.NodeDetialsNameSpace.ToLower()) &&
                                (((BusinessLogic.NodeDetails)objCell).Tag.GetType().ToString().ToLower() == MessageClass.MailIDObjectNamespace.ToLower()))
                            {
                                if (m_objBusinessLogic.AllMailGridItemsSelected(((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)dt[MessageClass.constants.MailsDTCols.ID]).Tag)).m_objFolderID, ((BusinessLogic.NodeDetails)dt[MessageClass.constants.MailsDTCols.ID]).FilePath))
                                {
                                    CheckTopCkBox();
                                    // The tree-node folder ID is taken from the first cache row.
                                    m_objBusinessLogic.CheckTreeNode("exNavigationPanel_Mails", ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.ID]).Tag)).m_objFolderID.GetUniqueFolderID());
                                }
                            }
                        }
                        else
                        {
                            objDataGridViewCheckbox.Value = false;
                            m_objBusinessLogic.AddMailIdToSelectedList(dt[MessageClass.constants.MailsDTCols.ID], false);

                            if (ckBox.Checked)
                            {
                                UnCheckTopCkBox();
                                m_objBusinessLogic.UncheckTreeNode("exNavigationPanel_Mails", ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)dataGridView_MailItems.m_dtCacheSource.Rows[0][MessageClass.constants.MailsDTCols.ID]).Tag)).m_objFolderID.GetUniqueFolderID());

                            }
                        }
                        if (dataGridView_MailItems.IsCurrentCellDirty)
                        {
                            dataGridView_MailItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        }
                    }
                    else
                    {
                        // Same preview load as the non-virtual branch, but the ID and comments
                        // come from the cache row.
                        MessageClass.LastMailListDGVRowIndexSelected = e.RowIndex;
                        object objMailData = dt[MessageClass.constants.MailsDTCols.ID];

                        TORTEZA.SysMessagingItems.MailID a_objMailID = null;
                        string a_strSelectedMailSource = null;

                        if (objMailData != null)
                        {
                            BusinessLogic.NodeDetails objNodData = (BusinessLogic.NodeDetails)objMailData;
                            m_objMailSourceFilePath = objNodData.FilePath;
                            a_strSelectedMailSource = objNodData.FilePath;
                            a_objMailID = (TORTEZA.SysMessagingItems.MailID)objNodData.Tag;

                        }

                        m_SelectedMailComments = Convert.ToString(dt[MessageClass.constants.MailsDTCols.COMMENTS]);

                        
                        bool bIsCompactMbox = false;
                        a_objMail = m_objBusinessLogic.GetMail(a_strSelectedMailSource, a_objMailID, out bIsCompactMbox);

                        if (a_objMail != null)
                        {
                            m_objMail = null;
                            m_objMail = (TORTEZA.SysMessagingItems.Mail)a_objMail;
                            if (!File.Exists(m_objMail.m_strEMLFilePath))// If EML file is deleted,recreate it
                            {
                                a_objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();
                                a_objMailManipulator.convertEmailItemToEml(ref m_objMail, MessageClass.str_AppDestinationPath + "\\" + Path.GetFileNameWithoutExtension(m_objMail.m_strEMLFilePath) + ".eml", MessageClass.str_AppDestinationPath);
                            }

                            m_PreviouslySelectedMailsEmlFilePath = m_objMail.m_strEMLFilePath;
                        }
                        else
                        {
                            m_objMail = null;
                            m_PreviouslySelectedMailsEmlFilePath = null;
                        }

                        Application.DoEvents();

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBgWorkerFileListOnSysGrid_DoWork", ex);
            }
            finally
            {
                // Clears only the local references; m_objMail keeps the loaded mail for
                // RunWorkerCompleted.
                a_objMail = null;
                a_objMailManipulator = null;
            }

        }

        void m_objBgWorkerFileListOnSysGrid_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the worker was started from the UI thread, BackgroundWorker raises this there.
            // After a select-all click, m_objMail still holds the earlier mail, so that mail is
            // set on the preview again.
            try
            {
                ((SysPreviewTabControl)m_sysMailPreviewTabControl).SetObjectToView(m_objMail);

                Cursor.Current = Cursors.Default;

                // The worker reference is dropped; the next click creates a new one.
                m_objBgWorkerFileListOnSysGrid = null;

                UnableDataGridAction(ref dataGridView_MailItems);

                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();

                // Cleared last, after the grid is enabled again, so the next click or right-click
                // is accepted only once the preview has been set.
                MessageClass.MailPreviewInProgress = false;

                Application.DoEvents();

            }
            catch (Exception ex)
            {
                // A failure re-enables the grid and hides the progress, just as the success path
                // does.
                UnableDataGridAction(ref dataGridView_MailItems);

                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();

                // a preview that failed is done too: the next click may start another
                MessageClass.MailPreviewInProgress = false;

                m_objLogFile.LogError(CLASS_NAME, "m_objBgWorkerFileListOnSysGrid_RunWorkerCompleted", ex);
            }
        }
        #endregion
        
        #region Clear Preveiw Controls and Data - Usage Export Actvity

        /// <summary>
        /// Method : Clear All Controls Data
        /// </summary>
        internal void ClearAllControlsData()
        {
            try
            {
                // Marshals to the UI thread and then clears the table rows, the stored mail and
                // comments, and the preview.
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearDataOfAllControls(ClearAllControlsData));
                }
                else
                {
                    ClearData();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearAllControlsData", ex);
            }
        }

        /// <summary>
        /// Method : Clear Current PreviewTab Control
        /// </summary>      
        internal void ClearCurrentPreviewTabControl()
        {
            try
            {
                // Clears only the preview; the grid data and m_objMail stay.
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearDataOfAllControls(ClearCurrentPreviewTabControl));
                }
                else
                {
                    ((SysPreviewTabControl)m_sysMailPreviewTabControl).SetObjectToView(null);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearCurrentPreviewTabControl", ex);
            }
        }
        #endregion
        
        /// <summary>
        /// Method : Add Column To SysDatagird Table
        /// </summary>
        /// <param name="p_dt"></param>
        internal void AddDataTableColumnsToDataGridView(DataTable p_dt)
        {
            try
            {
                // Rebuilds the grid's columns from the table schema for use without binding.
                // Existing rows are cleared before columns, since columns cannot be removed while
                // rows still use them.
                if (this.InvokeRequired)
                {
                    this.Invoke(new AddColumnsToGrid(AddDataTableColumnsToDataGridView), new object[] { p_dt });
                }
                else
                {
                    //Clear
                    if (dataGridView_MailItems.Rows.Count > 0)
                    {
                        dataGridView_MailItems.Rows.Clear();
                    }
                    if (dataGridView_MailItems.Columns.Count > 0)
                    {
                        dataGridView_MailItems.Columns.Clear();
                    }

                    if (p_dt != null && p_dt.Columns != null && p_dt.Columns.Count > 0)
                    {
                        foreach (DataColumn objDataCol in p_dt.Columns)
                        {
                            // bool columns become check box columns 10 pixels wide, byte[] columns
                            // become image columns, and every other type becomes a text box
                            // column. Names and headers both take the DataColumn name.
                            if (objDataCol.DataType == typeof(bool))
                            {
                                DataGridViewCheckBoxColumn objDGVChkBoxCol = new DataGridViewCheckBoxColumn();
                                objDGVChkBoxCol.Name = objDataCol.ColumnName;
                                objDGVChkBoxCol.HeaderText = objDataCol.ColumnName;
                                objDGVChkBoxCol.Width = 10;
                                // The select-all column is read-only, so it changes only through
                                // the click handling in the preview worker and the header box.
                                objDGVChkBoxCol.ReadOnly = objDataCol.ColumnName.ToLower() == MessageClass.constants.MailsDTCols.SELECT_ALL.ToLower();
                                this.dataGridView_MailItems.Columns.Add(objDGVChkBoxCol);
                            }
                            else
                                if (objDataCol.DataType == typeof(Byte[]))
                                {
                                    DataGridViewImageColumn objDGVImageCol = new DataGridViewImageColumn();
                                    objDGVImageCol.Name = objDataCol.ColumnName;
                                    objDGVImageCol.HeaderText = objDataCol.ColumnName;
                                    this.dataGridView_MailItems.Columns.Add(objDGVImageCol);
                                }
                                else
                                {
                                    DataGridViewColumn objDGVCol = new DataGridViewTextBoxColumn();
                                    objDGVCol.Name = objDataCol.ColumnName;
                                    objDGVCol.HeaderText = objDataCol.ColumnName;
                                    this.dataGridView_MailItems.Columns.Add(objDGVCol);

                                }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddDataTableColumnsToDataGridView", ex);
            }
        }

        /// <summary>
        /// Method :  Clear Data
        /// </summary>
        private void ClearData()
        {
            try
            {
                // Also clears the rows of the bound DataTable, when there is one, before dropping
                // the stored mail and comments and blanking the preview.
                Object obj = dataGridView_MailItems.DataSource;
                if (obj != null)
                {
                    DataTable objDataTable = (DataTable)obj;
                    objDataTable.Rows.Clear();
                }
                m_SelectedMailComments = null;
                m_objMail = null;
                ((SysPreviewTabControl)m_sysMailPreviewTabControl).SetObjectToView(null);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearData", ex);
            }
        }

        /// <summary>
        /// Method : Bind DataTable To DataGridView
        /// </summary>
        /// <param name="dataTableToBind"></param>
        internal void BindDataTableToDataGridView(DataTable dataTableToBind)
        {
            try
            {
                // BusinessLogic does the binding. Column layout follows in OnBindingComplete,
                // either from the binding event or from m_objBusinessLogic_BindDataGridViewEvent.
                m_objBusinessLogic.BindDataTableToDataGridView(dataGridView_MailItems, dataTableToBind);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "BindDataTableToDataGridView", ex);
            }
        }

        /// <summary>
        /// Method : Disable Header CheckBox
        /// </summary>
        internal void DisableHeaderCheckBox()
        {
            try
            {
                // Blocks until the box is disabled when called from another thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableControl(DisableHeaderCheckBox));
                }
                else
                {
                    ckBox.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableHeaderCheckBox", ex);
            }
        }

        /// <summary>
        /// Method : Enable CheckBox
        /// </summary>
        internal void EnableHeaderCheckBox()
        {
            try
            {
                // While a scan is running, the header box stays disabled even when asked to
                // enable.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableControl(EnableHeaderCheckBox));
                }
                else if (!MessageClass.IsScanningGoingOn)
                {
                    ckBox.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableHeaderCheckBox", ex);
            }
        }

        /// <summary>
        /// Method : Get SelectedAttachment Data
        /// </summary>
        /// <param name="SelectedAttachmentTag"></param>
        /// <returns></returns>
        private byte[] objMailControl_EventGetSelectedAttachmentData(Object SelectedAttachmentTag)
        {
            byte[] returnByte = null;
            try
            {
                // A null tag or an embedded attachment returns null. A null tag is logged through
                // the catch, while an embedded attachment returns without logging. Otherwise the
                // attachment's bytes come from AsArray.
                if (SelectedAttachmentTag == null)
                {
                    throw new Exception("Attachment tag is null.");
                }

                Attachment objAttachment = (Attachment)SelectedAttachmentTag;
                if (objAttachment == null)
                {
                    throw new Exception("Attahcment object is null.");
                }
                if (objAttachment != null)
                {
                    if (!objAttachment.IsEmbeded)
                    {
                        returnByte = objAttachment.AsArray;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "objMailControl_GetSelectedAttachmentData", ex);
            }
            return returnByte;
        }

        /// <summary>
        /// Select tab
        /// </summary>
        /// <param name="index">Index of tab to select</param>
        internal void SelectTab(int index)
        {
           
        }

        /// <summary>
        /// Clear controls placed on tab page
        /// </summary>
        /// <param name="index">Index of tab for which the controls to be cleared</param>
        internal void ClearControlPlacedOnTabPage(int index)
        {
           
        }

        /// <summary>
        /// Method : Checked Items export
        /// </summary>
        internal void f_exportCheckedMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Skipped while another export holds MessageClass.ExportFlag.
                if (MessageClass.ExportFlag)
                {
                    return;
                }
                e_ExportCheckedItems();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_forwardMenuItem_DropDownItemClicked", ex);
            }
        }

        /// <summary>
        /// Method : Send the selected item for review
        /// </summary>
        private void f_forwardMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // BusinessLogic receives the clicked entry's text together with the evidence-list
                // row of the selected grid row, which may be null.
                string strClickedItem = e.ClickedItem.Text;
                m_objBusinessLogic.SendForReview(strClickedItem, getSelectedRowFrmGrid());
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_forwardMenuItem_DropDownItemClicked", ex);
            }
        }

        /// <summary>
        /// Method : Get the evidence list row of the currently selected grid row
        /// </summary>
        /// <returns></returns>
        internal DataRow getSelectedRowFrmGrid()
        {
            DataRow objSelectedRow = null;
            // Returns null when nothing is selected, when the ID cell holds DBNull, or when the
            // evidence table has no row with that complete mail ID.
            if (dataGridView_MailItems.SelectedRows.Count > 0)
            {
                DataGridViewRow objGridRow = dataGridView_MailItems.SelectedRows[0];
                object objCompleteMailId = objGridRow.Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value;
                if ((object)DBNull.Value != objCompleteMailId)
                {
                    string strCompleteMailId = (string)objCompleteMailId;
                    DataTable objEvidenceDT = m_objBusinessLogic.GetEvidenceListDataTable();
                    // Quotes are doubled for the Select filter, the same way as in
                    // UpdateGridWithReviewedFile. A null ID searches for an empty string.
                    DataRow[] objRows = objEvidenceDT.Select(MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID + "='" + (strCompleteMailId ?? string.Empty).Replace("'", "''") + "'");
                    if (objRows.Length > 0)
                    {
                        objSelectedRow = objRows[0];
                    }
                }
            }
            return objSelectedRow;
        }

        /// <summary>
        /// Method : Export the currently selected items
        /// </summary>
        internal void f_exportMenuItem_Click(object sender, EventArgs e)
        {
            string strSelectedExportType = string.Empty;
            string strExt = string.Empty;
            TORTEZA.MailExaminerCommon.ExportArguments objEA = null;
            ExportOptions objExportOptions = null;
            ArrayList objTypes = null;
            ArrayList objNamingConventions = null;
            try
            {
                // ExportFlag works as a lock against a second export. It is reset on cancel, when
                // no writer DLL is found, and on an exception.
                if (MessageClass.ExportFlag)
                {
                    return;
                }
                MessageClass.ExportFlag = true;
                // The export report table starts empty for each run.
                m_objBusinessLogic.m_objExportReportDt.Rows.Clear();

                objTypes = m_objBusinessLogic.GetDestinationTypes();
                objNamingConventions = m_objBusinessLogic.GetNamingConventions();

                // The options dialog is filled with the destination types and naming conventions
                // before it is shown modally. Cancelling it ends the export before any state is
                // built.
                objExportOptions = new ExportOptions(m_objBusinessLogic, m_font, m_objLocalLibrary);
                objExportOptions.FillListViewWithSupportedDestinationTypes(objTypes);
                objExportOptions.FillNamingConventions(objNamingConventions);
                objExportOptions.ShowDialog();
                if (objExportOptions.m_blCanceled)
                {
                    MessageClass.ExportFlag = false;
                    return;
                }

                strSelectedExportType = objExportOptions.m_strSelectedExportType;
                MessageClass.str_SelectedDestFileType = strSelectedExportType;
                strExt = m_objBusinessLogic.GetSelectedExportTypeExtension(strSelectedExportType);

                string strCategory;
                bool bIsMultiFileSupported;
                string strWriterCategory = null;

                // Looks up the writer DLL, its category and multi-file support for the chosen type
                // in the writer XML file.
                string strDllName = m_objBusinessLogic.GetDllNameAndCategoryForWriterFromXmlFile(MessageClass.str_SelectedDestFileType, out strCategory, out strWriterCategory, out bIsMultiFileSupported);

                string strWriterDllPath = null;
                if (!string.IsNullOrEmpty(strDllName))
                {
                    // The lookup may return a name without its extension. For example, Writer
                    // becomes Writer.dll under str_DynamicDllsPath.
                    if (!strDllName.ToLower().EndsWith(".dll"))
                    {
                        strDllName += ".dll";
                    }
                    strWriterDllPath = MessageClass.str_DynamicDllsPath + "\\" + strDllName;

                    // For EML, no writer instance is created.
                    if (strSelectedExportType != "EML")
                    {
                        object[] writerParams = { new TORTEZA.Writer.SysWriterCommon.CreateWriterParams() };

                        m_objBusinessLogic.CreateInstance(objExportOptions.m_strSelectedExportType, strWriterDllPath, MessageClass.str_WriterXmlFilePath, strWriterCategory, writerParams);
                    }
                }
                else
                {
                    // Without a DLL name, the export stops with an alert and ExportFlag is
                    // released.
                    m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_Click", "Unable to retrieve dllName");
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_OPENING_FILE, Choice.OK, IconType.ERROR);
                    MessageClass.ExportFlag = false;
                    return;
                }

                // The dictionary is rebuilt for every export. Example: three selected rows, two
                // from folder A and one from folder B, give two entries, with A's MailIdList
                // holding two IDs.
                m_objBusinessLogic.m_dicExpSingleMail.Clear();

                MailExaminerManager.Classes.Message.ExportValue objExportValue = null;
                BusinessLogic.NodeDetails objNodeDetails;
                string strFolderID;
                foreach (DataGridViewRow objRow in dataGridView_MailItems.SelectedRows)
                {
                    try
                    {
                        // A row whose ID cell is not a NodeDetails with a MailID tag is logged and
                        // skipped. The other rows are still grouped.
                        objNodeDetails = (BusinessLogic.NodeDetails)objRow.Cells[MessageClass.constants.MailsDTCols.ID].Value;
                        strFolderID = ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)objNodeDetails.Tag)).m_objFolderID.GetUniqueFolderID();

                        if (m_objBusinessLogic.m_dicExpSingleMail.ContainsKey(strFolderID))
                        {
                            objExportValue = m_objBusinessLogic.m_dicExpSingleMail[strFolderID];
                            objExportValue.MailIdList.Add((TORTEZA.SysMessagingItems.MailID)objNodeDetails.Tag);
                        }
                        else
                        {
                            objExportValue = new MailExaminerManager.Classes.Message.ExportValue();
                            objExportValue.FilePath = objNodeDetails.FilePath;
                            objExportValue.FolderID = ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)objNodeDetails.Tag)).m_objFolderID;
                            objExportValue.MailIdList = new ArrayList();
                            objExportValue.ExportType = TORTEZA.MailExaminerCommon.exportType.NONE;
                            objExportValue.MailIdList.Add((TORTEZA.SysMessagingItems.MailID)objNodeDetails.Tag);
                            m_objBusinessLogic.m_dicExpSingleMail.Add(strFolderID, objExportValue);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_Click", ex);
                    }
                }

                // The options chosen in the dialog and the temporary storage path travel to the
                // export worker in this object.
                objEA = new TORTEZA.MailExaminerCommon.ExportArguments();
                objEA.ExportType = strSelectedExportType;
                objEA.Destination = objExportOptions.m_strDestPath;
                objEA.Extension = strExt;
                objEA.MergeExportedFiles = objExportOptions.MergeExportedFiles;
                objEA.NamingConvention = objExportOptions.m_strNamingConvention;
                objEA.MaintainFolderHierarchy = objExportOptions.MaintainFolderHirarchy;
                objEA.CreatePrinoVexFolder = objExportOptions.CreatePrinoVexFolder;
                objEA.TempStoragePath = MessageClass.str_AppDestinationPath;
                objEA.ExportItem = "mails";

                // The progress dialog is created before the worker starts, so status callbacks
                // through SetExportStatus find it.
                m_objBusinessLogic.m_objExpPrg = new ExportProgress(m_objLocalLibrary, m_objCommonFont, m_objBusinessLogic);

                // The worker starts first, because ShowDialog below blocks this thread until the
                // dialog closes.
                backgroundWorker_ExportMail.RunWorkerAsync(objEA);

                m_objBusinessLogic.m_objExpPrg.label_Destination.Text = "Destination : " + objEA.Destination;
                // The dialog's stop request goes to m_objExpPrg_eStopExport, which stops the
                // export and closes the dialog.
                m_objBusinessLogic.m_objExpPrg.eStopExport += new ExportProgress.StopExport(m_objExpPrg_eStopExport);
                m_objBusinessLogic.m_objExpPrg.ShowDialog();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_Click", ex);
                MessageClass.ExportFlag = false;
            }
        }

        /// <summary>
        /// This function is to raise ExportStatus event when async reply comes in asyncforward process
        /// </summary>
        private void m_objBusinessLogic_eExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpInfo)
        {
            try
            {
                // Invoke marshals the status to the UI thread and waits there. The progress dialog
                // is updated only if it exists.
                this.Invoke(new ExportStatus(SetExportStatus), new object[] { p_objWriterExpInfo });
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eExportStatus", ex);
            }
        }

        private delegate void ExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpInfo);

        private void SetExportStatus(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpInfo)
        {
            try
            {
                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    m_objBusinessLogic.m_objExpPrg.SetExpStatus(p_objWriterExpInfo);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetExportStatus", ex);
            }
        }

        /// <summary>
        /// This function is to raise ExportComplete event when async reply comes in asyncforward process
        /// </summary>
        private void m_objBusinessLogic_eForwardExportComplete(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpInfo)
        {
            try
            {
                // Signals the event that backgroundWorker_ExportMail_DoWork reset when the export
                // began.
                this.m_objManresetEvt.Set();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eForwardExportComplete", ex);
            }
        }

        private delegate void ExportComplete(TORTEZA.MailExaminerCommon.WriterExportInfo p_objWriterExpInfo);

        private void m_objExpPrg_eStopExport()
        {
            try
            {
                // BusinessLogic stops the export first; then the progress dialog is closed and
                // disposed if it still exists.
                m_objBusinessLogic.StopExport();

                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    m_objBusinessLogic.m_objExpPrg.Close();
                    m_objBusinessLogic.m_objExpPrg.Dispose();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objExpPrg_eStopExport", ex);
            }
        }

        #region Mails List Context Menu Events
        
        private void f_deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Works on the first selected row only, and only after the user answers Yes.
                DialogResult res = Util.ShowAlert(MessageClass.str_CompanyName,
                                                  MessageClass.str_ProductName,
                                                  MessageClass.constants.UTIL_MSG_DELETE_CURRENT_ITEM, Choice.YESNO,
                                                  IconType.WARNING);
                if (DialogResult.No == res)
                {
                    return;
                }
                DataGridViewSelectedRowCollection objDataGridViewSelectedRowCollection = dataGridView_MailItems.SelectedRows;
                if (objDataGridViewSelectedRowCollection != null && objDataGridViewSelectedRowCollection.Count > 0)
                {
                    DataGridViewRow objDataGridViewSelectedRow = objDataGridViewSelectedRowCollection[0];
                    string completeMailId = Convert.ToString(objDataGridViewSelectedRow.Cells[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID].Value);
                    if (!string.IsNullOrEmpty(completeMailId))
                    {
                        if (RemoveEvidenceEvent != null)
                        {
                            RemoveEvidenceEvent(completeMailId, MessageClass.constants.EvidenceListConstants.MailTabName);
                        }
                    }
                    // The evidence dictionary entry and the grid row are removed even when the
                    // complete mail ID is empty. Only the RemoveEvidence event depends on that ID.
                    m_objBusinessLogic.AddOrDeleteSelectedItemFromEvidenceDict(objDataGridViewSelectedRow.Cells[MessageClass.constants.MailsDTCols.ID].Value, false);
                    // After removal, the first row is selected and previewed, or everything is
                    // cleared when the grid is now empty.
                    dataGridView_MailItems.Rows.Remove(objDataGridViewSelectedRow);
                    if (dataGridView_MailItems.Rows.Count > 0)
                    {
                        dataGridView_MailItems.Rows[0].Selected = true;
                        CallDataGridViewCellClickFor1stRow();
                    }
                    else
                    {
                        ClearAllControlsData();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_deleteMenuItem_Click", ex);
            }
        }

        private byte[] objMailControl_GetSelectedAttachmentData(Object MailTag, string SelectedAttachmentName)
        {
            byte[] returnByte = null;
            try
            {
                // Resolves the attachment by name from the mail in NodeDetails.Tag, then loads it
                // from the node's file path. A null tag or attachment is logged and null is
                // returned, and embedded attachments also give null.
                if (MailTag == null)
                {
                    throw new Exception("Mail tag is null.");
                }
                BusinessLogic.NodeDetails nodeDetails = (BusinessLogic.NodeDetails)MailTag;
                object objMailTag = nodeDetails.Tag;
                if (objMailTag != null)
                {
                    Mail objmail = (Mail)objMailTag;
                    TORTEZA.SysMessagingItems.AttachmentID AttachmentId = m_objBusinessLogic.GetAttachmentID(objmail, SelectedAttachmentName);
                    object obj = m_objBusinessLogic.GetAttachment(nodeDetails.FilePath, AttachmentId);
                    if (obj == null)
                    {
                        throw new Exception("attachment object is null.");
                    }
                    Attachment objAttachment = (Attachment)obj;
                    if (!objAttachment.IsEmbeded)
                    {
                        returnByte = objAttachment.AsArray;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "objMailControl_GetSelectedAttachmentData", ex);
            }
            return returnByte;
        }
        #endregion

        /// <summary>
        /// Method : Add Columns To DataGridView
        /// </summary>
        /// <param name="ColumnName"></param>
        /// <param name="HeaderText"></param>
        /// <param name="colType"></param>
        /// <param name="Visible"></param>
        internal void AddColumnsToDataGridView( string ColumnName, string HeaderText, ColumnType colType, bool Visible )
        {
            try
            {
                // Adds one unbound column of the chosen kind to this control's grid. A ColumnType
                // outside the three listed adds nothing.
                if ( colType == ColumnType.TextBox )
                {
                    DataGridViewColumn objDCol = new DataGridViewTextBoxColumn();
                    objDCol.Name = ColumnName;
                    objDCol.HeaderText = HeaderText;
                    objDCol.Visible = Visible;
                    dataGridView_MailItems.Columns.Add( objDCol );
                    dataGridView_MailItems.Update();
                }
                else if ( colType == ColumnType.Checkbox )
                {
                    DataGridViewCheckBoxColumn objDGVChkBoxCol = new DataGridViewCheckBoxColumn();
                    objDGVChkBoxCol.Name = ColumnName;
                    objDGVChkBoxCol.HeaderText = HeaderText;
                    objDGVChkBoxCol.Visible = Visible;
                    objDGVChkBoxCol.Width = 10;
                    // Same rule as AddDataTableColumnsToDataGridView: only the select-all check
                    // column is read-only.
                    objDGVChkBoxCol.ReadOnly = ColumnName.ToLower() == MessageClass.constants.MailsDTCols.SELECT_ALL.ToLower();
                    dataGridView_MailItems.Columns.Add( objDGVChkBoxCol );
                    dataGridView_MailItems.Update();
                }
                else if ( colType == ColumnType.Image )
                {
                    DataGridViewImageColumn objDGVImageCol = new DataGridViewImageColumn();
                    objDGVImageCol.Name = ColumnName;
                    objDGVImageCol.HeaderText = HeaderText;
                    objDGVImageCol.Visible = Visible;
                    dataGridView_MailItems.Columns.Add( objDGVImageCol );
                    dataGridView_MailItems.Update();


                }
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "AddColumnsToDataGridView" , ex );
            }

        }

        /// <summary>
        /// Method : Add Columns To DataGridView
        /// </summary>
        /// <param name="p_dataGridView"></param>
        /// <param name="ColumnName"></param>
        /// <param name="HeaderText"></param>
        /// <param name="colType"></param>
        /// <param name="Visible"></param>
        internal void AddColumnsToDataGridView( SysDataGridView p_dataGridView, string ColumnName, string HeaderText, ColumnType colType, bool Visible )
        {
            try
            {
                // Same as the overload above, but it adds the column to the grid passed in.
                if ( colType == ColumnType.TextBox )
                {
                    DataGridViewColumn objDCol = new DataGridViewTextBoxColumn();
                    objDCol.Name = ColumnName;
                    objDCol.HeaderText = HeaderText;
                    objDCol.Visible = Visible;
                    p_dataGridView.Columns.Add( objDCol );
                    p_dataGridView.Update();
                }
                else if ( colType == ColumnType.Checkbox )
                {
                    DataGridViewCheckBoxColumn objDGVChkBoxCol = new DataGridViewCheckBoxColumn();
                    objDGVChkBoxCol.Name = ColumnName;
                    objDGVChkBoxCol.HeaderText = HeaderText;
                    objDGVChkBoxCol.Visible = Visible;
                    objDGVChkBoxCol.Width = 10;
                    objDGVChkBoxCol.ReadOnly = ColumnName.ToLower() == MessageClass.constants.MailsDTCols.SELECT_ALL.ToLower();
                    p_dataGridView.Columns.Add( objDGVChkBoxCol );
                    p_dataGridView.Update();
                }
                else if ( colType == ColumnType.Image )
                {
                    DataGridViewImageColumn objDGVImageCol = new DataGridViewImageColumn();
                    objDGVImageCol.Name = ColumnName;
                    objDGVImageCol.HeaderText = HeaderText;
                    objDGVImageCol.Visible = Visible;
                    p_dataGridView.Columns.Add( objDGVImageCol );
                    p_dataGridView.Update();


                }
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "AddColumnsToDataGridView" , ex );
            }

        }

        /// <summary>
        /// Method : Getting the GridViewColumns Count
        /// </summary>
        /// <returns></returns>
        internal int GetDataGridViewColumnsCount()
        {
            int iColCount = 0;
            try
            {
                // Returns 0 if reading the count fails.
                iColCount = this.dataGridView_MailItems.Columns.Count;
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "GetDataGridViewColumnsCount" , ex );
            }
            return iColCount;
        }

        /// <summary>
        /// Method : Clear DataGridView Rows, used in mailslist(mailtab) and AttachmentList(AttachmentTab)
        /// </summary>
        /// <returns></returns>
        internal bool ClearDataGridViewRowss()
        {
            bool bFlag = false;
            try
            {
                // Marshals to the UI thread; the rows are cleared by cleardataGridView_MailItems.
                if ( this.InvokeRequired )
                {
                    this.Invoke( new ClearDataGridViewRow_delegate( ClearDataGridViewRowss ) );
                }
                else
                {
                    bFlag = cleardataGridView_MailItems();
                }
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "cleardataGridView_MailItems" , ex );
            }
            return bFlag;
        }

        /// <summary>
        /// Method : Delegate for Clear DataGridView Rows
        /// </summary>
        /// <returns></returns>
        private delegate bool ClearDataGridViewRow_delegate();

        /// <summary>
        /// Method : Clear DataGridView Rows
        /// </summary>
        /// <returns></returns>
        internal bool cleardataGridView_MailItems()
        {
            bool bFlag = false;
            try
            {
                // Both the normal and the failing path return true; a failure shows only in the
                // log.
                this.dataGridView_MailItems.Rows.Clear();
                bFlag = true;
            }
            catch ( Exception ex )
            {
                bFlag = true;
                m_objLogFile.LogError( CLASS_NAME, "cleardataGridView_MailItems" , ex );
            }
            return bFlag;
        }

        /// <summary>
        /// Method : To StrikeOut the unimporatant Rows, in Evidence list- used in mailslist(mailtab) and AttachmentList(AttachmentTab)
        /// </summary>
        internal void StrikeOutUnImportantRows()
        {
            try
            {
                // Rows whose IMPORTANCE cell is false, null or DBNull get red, struck-out text.
                // Other rows keep their current style.
                foreach ( DataGridViewRow row in this.dataGridView_MailItems.Rows )
                {
                    if ( !Convert.ToBoolean( row.Cells[MessageClass.constants.MailsDTCols.IMPORTANCE].Value ) )
                    {
                        row.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                        row.DefaultCellStyle.Font = new Font( this.Font, FontStyle.Strikeout );
                    }
                }
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "StrikeOutUnImportantRows" , ex );
            }
        }

        /// <summary>
        /// Method : To Add Record From DataRow To Grid, used in mailslist(mailtab) and AttachmentList(AttachmentTab)
        /// </summary>
        /// <param name="row"></param>
        /// <param name="NewRow"></param>
        /// <returns></returns>
        internal bool AddRecordFromDataRowToGrid( DataRow row, DataRow NewRow )
        {
            bool bFlag = false;
            try
            {
                // A null row throws on purpose. The catch logs it and the method returns false.
                if ( row == null )
                {
                    throw new Exception( "row object is null." );
                }
                // A non-null, non-DBNull attachment value decides which branch runs. It also
                // decides where the select-all value comes from.
                object objAttachment = (object)row[MessageClass.constants.MailsDTCols.ATTACHMENT ];
                byte[] imagebyte = null;
                if ( objAttachment != null && objAttachment != System.DBNull.Value )
                {
                    imagebyte = ( byte[] )objAttachment;
                }
                object objID = row[MessageClass.constants.MailsDTCols.ID];

                bool iMarkSummaryStatus = false;
                // The select-all value for attachment rows is true only when the folder's entry in
                // the evidence dictionary already lists this row's MailID.
                string childKey = ((TORTEZA.SysMessagingItems.GenericItemID)((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)row[MessageClass.constants.MailsDTCols.ID]).Tag)).m_objFolderID.GetUniqueFolderID();
                if (m_objBusinessLogic.m_dicExpEvidenceMails.ContainsKey(childKey) && m_objBusinessLogic.m_dicExpEvidenceMails[childKey].MailIdList.Contains(((TORTEZA.SysMessagingItems.MailID)((BusinessLogic.NodeDetails)row[MessageClass.constants.MailsDTCols.ID]).Tag)))
                {

                    iMarkSummaryStatus = true;

                }

                if ( imagebyte != null )
                {
                    this.dataGridView_MailItems.Rows.Add( objID,
                                                         iMarkSummaryStatus,
                                                         MailExaminer.Properties.Resources.email,
                                                         MailExaminer.Properties.Resources.Attachment,
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.SUBJECT]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.FROM]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.TO]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.SENT]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.RECEIVED]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.SIZE]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID]),
                                                         Convert.ToString(row[MessageClass.constants.MailsDTCols.REVIEW_STATUS]),
                                                         Convert.ToBoolean(row[MessageClass.constants.MailsDTCols.IMPORTANCE]),
                                                Convert.ToString(row[MessageClass.constants.MailsDTCols.COMMENTS]));

                    bFlag = true;
                }
                else
                {
                    
                    // Rows without an attachment take the select-all value straight from the
                    // source row. A DBNull there makes the cast throw, and the method returns
                    // false.
                    this.dataGridView_MailItems.Rows.Add( objID,
                                                         (bool)row[MessageClass.constants.MailsDTCols.SELECT_ALL],
                                                         MailExaminer.Properties.Resources.email,
                                                         null,
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.SUBJECT] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.FROM] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.TO] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.SENT] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.RECEIVED] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.SIZE] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.COMPLETE_MAIL_ID] ),
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.REVIEW_STATUS] ),
                                                         Convert.ToBoolean( row[MessageClass.constants.MailsDTCols.IMPORTANCE]) ,
                                                         Convert.ToString( row[MessageClass.constants.MailsDTCols.COMMENTS]));
                    bFlag = true;
                }
            }
            catch ( Exception ex )
            {
                m_objLogFile.LogError( CLASS_NAME, "AddRecordFromDataRowToGrid" , ex );
            }
            return bFlag;
        }

        /// <summary>
        /// Method : Refresh the gridview, used in mailslist(mailtab) and AttachmentList(AttachmentTab)
        /// </summary>
        internal void RefreshGridView()
        {
            String strFuncName = "RefreshGridView";
            try
            {

                // Blocks until the grid is repainted when called from another thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new RefreshDataGridView(RefreshGridView));
                }
                else
                {
                    this.dataGridView_MailItems.Refresh();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        /// <summary>
        /// Method : To Adjust the control after sorting, used in mailslist(mailtab) and AttachmentList(AttachmentTab)
        /// </summary>
        internal void AdjustControls()
        {
            try
            {
                 // Restores the fixed widths: 28 for select-all, 20 each for the mail and
                 // attachment icons. Exceptions, such as a missing column before binding, are
                 // swallowed.
                 this.dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.SELECT_ALL].Width = SelectAllColumnWidth;

                 this.dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL].Width = 20;
                 this.dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT].Width = 20;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method : To check the CkBox, which raises CheckBox_CheckedChanged
        /// </summary>
        internal void CheckAllDataGridViewRows()
        {
            try
            {
                // The CheckedChanged event, and with it ckBox_CheckedChanged, fires only if the
                // box was unchecked. Calling this on an already checked box changes no rows.
                ckBox.Checked = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckAllDataGridViewRows", ex);
            }
        }

        /// <summary>
        /// Method : To check the CkBox, raising CheckBox_CheckedChanged with flag
        /// </summary>
        internal void CheckOnlyCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delChkOnlyCkBox(CheckOnlyCkBox));
                }
                // With m_blChkFlg false, the handler ticks every row but leaves the BusinessLogic
                // selection lists as they were.
                m_blChkFlg = false;
                ckBox.Checked = true;
                m_blChkFlg = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckAllDataGridViewRows", ex);
            }
        }

        private delegate void delChkOnlyCkBox();

        /// <summary>
        /// Method : To Call the check of CkBox
        /// </summary>
        internal void CheckCKBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delCheckCkBox(CheckCKBox));
                }
                // After the box is checked, m_blChkTopCkBox is forced to false, so the next header
                // change updates the rows again.
                ckBox.Checked = true;
                m_blChkTopCkBox = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckCKBox", ex);
            }
        }

        private delegate void delCheckCkBox();

        /// <summary>
        /// Method : To Call the uncheck of CkBox
        /// </summary>
        internal void UnCheckCKBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delUnCheckCkBox(UnCheckCKBox));
                }
                // Unchecking runs the full handler, which clears every row and, in the mails
                // context, unchecks the folder's tree node.
                ckBox.Checked = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckCKBox", ex);
            }
        }

        private delegate void delUnCheckCkBox();

        /// <summary>
        /// Method : To Call the check of CkBox
        /// </summary>
        internal void CheckTopCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delCheckTopCkBox(CheckTopCkBox));
                }
                // With m_blChkTopCkBox true, the handler records the new state and returns without
                // touching the rows. The flag is then restored.
                m_blChkTopCkBox = true;
                ckBox.Checked = true;
                m_blChkTopCkBox = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckTopCkBox", ex);
            }
        }

        private delegate void delCheckTopCkBox();

        /// <summary>
        /// Method : To Call the uncheck of CkBox
        /// </summary>
        internal void UnCheckTopCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delUnCheckTopCkBox(UnCheckTopCkBox));
                }
                // Same flag technique as CheckTopCkBox, so only the header and the recorded state
                // change.
                m_blChkTopCkBox = true;
                ckBox.Checked = false;
                m_blChkTopCkBox = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckTopCkBox", ex);
            }
        }

        private delegate void delUnCheckTopCkBox();

        /// <summary>
        /// Method : To Call the uncheck of CkBox with flag
        /// </summary>
        internal void UncheckOnlyCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delUnChkOnlyCkBox(UncheckOnlyCkBox));
                }
                // With m_blUnchkFlg false, every row is unticked without removing it from the
                // BusinessLogic lists.
                m_blUnchkFlg = false;
                ckBox.Checked = false;
                m_blUnchkFlg = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckAllDataGridViewRows", ex);
            }
        }

        private delegate void delUnChkOnlyCkBox();

        /// <summary>
        /// Method : To Call the uncheck of CkBox
        /// </summary>
        internal void UnCheckAllDataGridViewRows()
        {
            try
            {
                // As with checking, this has an effect only if the box was checked.
                ckBox.Checked = false;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckAllDataGridViewRows", ex);
            }
        }

        /// <summary>
        /// Method : Clears the null image of the image columns on rows added
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_MailItems_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                // Marshals to the UI thread and sets NullValue to null on the image columns. Cells
                // without an image then draw blank instead of the default missing-image icon.
                if (this.InvokeRequired)
                {
                    this.Invoke(new DataGridViewRowAdded(dataGridView_MailItems_RowsAdded), new object[] { sender, e });
                }
                else
                {
                    if ((DataGridViewImageColumn)dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT] != null)
                    {
                        ((DataGridViewImageColumn)dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.ATTACHMENT]).DefaultCellStyle.NullValue = null;
                    }
                    if ((DataGridViewImageColumn)dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL] != null)
                    {
                        ((DataGridViewImageColumn)dataGridView_MailItems.Columns[MessageClass.constants.MailsDTCols.MAIL]).DefaultCellStyle.NullValue = null;
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Method : Used in above method
        /// </summary>
        /// <param name="RowIndex"></param>
        /// <param name="NumberOfRowsAdded"></param>
        internal void CallDataGridViewRowAddedEvent(int RowIndex, int NumberOfRowsAdded)
        {
            try
            {
                // Builds event arguments from BusinessLogic's row index and count and runs the
                // RowsAdded handler directly.
                DataGridViewRowsAddedEventArgs e = new DataGridViewRowsAddedEventArgs(RowIndex, NumberOfRowsAdded);
                dataGridView_MailItems_RowsAdded(dataGridView_MailItems, e);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CallDataGridViewRowAddedEvent", ex);
            }
        }

        /// <summary>
        /// Method : Get the SelectedRows
        /// </summary>
        /// <returns></returns>
        internal ArrayList GetSelectedRows()
        {
            // A row counts only if its select-all cell, turned into a string, equals "true"
            // without regard to case. Null and DBNull become empty strings and are skipped.
            ArrayList objSelectedRows = new ArrayList();
            try
            {
                foreach (DataGridViewRow row in this.dataGridView_MailItems.Rows)
                {
                    try
                    {
                        if (Convert.ToString(row.Cells[MessageClass.constants.MailsDTCols.SELECT_ALL].Value).ToLower() == "true")//hs check box
                        {
                                objSelectedRows.Add(row);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "GetSelectedRows", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSelectedRows", ex);
            }
            return objSelectedRows;
        }

        /// <summary>
        /// Method : Get the CurrentlySelectedRow
        /// </summary>
        /// <returns></returns>
        internal ArrayList GetCurrentlySelectedRow()
        {
            // Returns an empty list or a list with just the first entry of SelectedRows.
            ArrayList objSelectedRows = new ArrayList();
            try
            {
                DataGridViewSelectedRowCollection objSelectedRowsCollection = dataGridView_MailItems.SelectedRows;
                if (objSelectedRowsCollection != null && objSelectedRowsCollection.Count > 0)
                {
                    objSelectedRows.Add(objSelectedRowsCollection[0]);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCurrentlySelectedRow", ex);
            }
            return objSelectedRows;
        }

        private void MailsList_Resize(object sender, EventArgs e)
        {
            // Each resize restores the fixed widths of the select-all and icon columns.
            AdjustControls();
        }

        /// <summary>
        /// start the Export Item.....
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_ExportMail_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Reset before the export runs; m_objBusinessLogic_eForwardExportComplete sets it
                // again.
                m_objManresetEvt.Reset();
                TORTEZA.MailExaminerCommon.ExportArguments objEA = (TORTEZA.MailExaminerCommon.ExportArguments)e.Argument;
                m_objBusinessLogic.ExportSingleEvidenceItem(objEA);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "backgroundWorker_ExportMail_DoWork", ex);
            }
        }

        /// <summary>
        ///  Event of Data Binding of Grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_MailItems_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Skipped while ckBox_CheckedChanged is writing rows, so writing the select-all values
            // does not redo column layout and overlays.
            if (!m_bChecked)
            {
                OnDataBindingComplete();
            }
       }

        /// <summary>
        /// Event of Data Error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_MailItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Event of Rows Removed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_MailItems_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Marshals to the UI thread. In non-virtual mode, an empty grid unchecks the header
            // and then disables it. The disable must come second, because the uncheck's handler
            // ends by enabling the box.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DataGridViewRowRemoved(dataGridView_MailItems_RowsRemoved), new object[] { sender, e });
                }
                else if (!dataGridView_MailItems.VirtualMode)
                {
                    if (dataGridView_MailItems.Rows.Count == 0)
                    {
                        ckBox.Checked = false;
                        DisableHeaderCheckBox();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_MailItems_RowsRemoved", ex);
            }
        }

        private void dataGridView_MailItems_CellMouseEnter_1(object sender, DataGridViewCellEventArgs e)
        {
            String strFuncName = "dataGridView_MailItems_CellMouseEnter_1";
            try
            {
                // Gives the grid keyboard focus whenever the pointer enters any of its cells.
                this.dataGridView_MailItems.Focus();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strFuncName, ex);
            }
        }

        /// <summary>
        /// Delegate Function to Add Columns To DataGridView
        /// </summary>
        /// <param name="p_dt"></param>
        private delegate void AddColumnsToGrid(DataTable p_dt);

        private delegate void BindDT(SysDataGridView gridView, DataTable p_DT);

        /// <summary>
        /// Delegate Function for Clearing DataOfAllControls
        /// </summary>
        private delegate void ClearDataOfAllControls();

        /// <summary>
        /// Delegate Function for Clearing Rows of DataGrid
        /// </summary>
        private delegate void ClearRowsOfDataGrid();

        private delegate void ClearRows();

        /// <summary>
        /// Delegate Function for Clearing PreviewTabControl
        /// </summary>
        /// <param name="index"></param>
        private delegate void ClearControlsPlacedOnTabPage(int index);

        /// <summary>
        /// Delegate Function for Data Binding Completed
        /// </summary>
        /// <param name="p_DataGridView"></param>
        private delegate void OnDataBindingCompleted(System.Windows.Forms.DataGridView p_DataGridView);
        
        /// <summary>
        /// Delegate Function for Refreshing Datagrid
        /// </summary>
        private delegate void RefreshDataGridView();

        private delegate void SelectedTabChanged(object sender, EventArgs e);

        /// <summary>
        /// Delegate function for UpdateAttachmentCategoryCount
        /// </summary>
        /// <param name="p_objTreeNode"></param>
        /// <param name="p_NewText"></param>
        private delegate void UpdateAttachmentCategoryCount(TreeNode p_objTreeNode, string p_NewText);

        /// <summary>
        /// Delegate function for Update Data GridView
        /// </summary>
        private delegate void UpdateDataGridView();

        /// <summary>
        /// Delegate function for  IS FolderInProcessingMode
        /// </summary>
        internal delegate bool IsFolderInProcessingModeDelegate(string UniqueFolderID);

        /// <summary>
        /// Delegate function for Rows Added of DataGridView
        /// </summary>
        private delegate void DataGridViewRowAdded(object sender, DataGridViewRowsAddedEventArgs e);

        /// <summary>
        /// Delegate function for Rows Removed of DataGridView
        /// </summary>
        private delegate void DataGridViewRowRemoved(object sender, DataGridViewRowsRemovedEventArgs e);

        /// <summary>
        /// Delegate function for enabling or disabling a control
        /// </summary>
        private delegate void EnableOrDisableControl();

        /// <summary>
        /// Types of columns that can be added to the grid
        /// </summary>
        internal enum ColumnType
        {
            /// <summary>
            /// The values are checked by both AddColumnsToDataGridView overloads to pick the kind
            /// of column to add.
            /// </summary>
            TextBox = 0,
            Checkbox = 1,
            Image = 2,
        }

        #endregion

        
    }
}
