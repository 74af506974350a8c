/*
 * Shows attachment rows in a grid above a preview tab control, and drives row selection, deletion,
 * export and send-for-review from the grid's right-click menu. A cell click either toggles the
 * row's select-column checkbox, keeping the business logic's selected-attachment lists and a
 * header checkbox in step, or loads the row's attachment into the preview. Shared state lives in
 * static MessageClass flags (current navigation context, export, scanning and evidence-operation
 * flags) and in the BusinessLogic instance given to the constructor, which holds the item lists
 * and does the export, mail and upload work. Long tasks run on BackgroundWorkers while a modal
 * progress form is shown, and their completion handlers close that form and report the outcome.
 * Methods that may be called from worker threads re-enter themselves on the UI thread through
 * Invoke before touching controls.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Logger;
using SYSLocalLibrary;
using PrinoVex.Gadgets;
using MailExaminer.Classes;
using static MailExaminerManager.Classes.Message;
#endregion

namespace MailExaminer.UserControls
{
    public partial class AttachmentsList : UserControl
    {
         #region Delegates

        /// <summary>
        /// Lets AddDataTableColumnsToDataGridView call itself again on the UI thread through
        /// Invoke, carrying the source DataTable as the single argument.
        /// </summary>
        private delegate void AddColumnsToGrid(DataTable p_dt);

        /// <summary>
        /// Signature of the event raised when the user picks the add-current-item entry in the
        /// add-to-evidence drop-down; the host performs the actual add.
        /// </summary>
        internal delegate void AddCurrentItemToEvidenceListDelegate();

        /// <summary>
        /// Signature of the event raised when the user picks the add-selected-items entry in the
        /// add-to-evidence drop-down; the host performs the actual add.
        /// </summary>
        internal delegate void AddSelectedItemsToEvidenceListDelegate();

        /// <summary>
        /// Used by ClearAllControlsData and ClearCurrentPreviewTabControl to re-run themselves on
        /// the UI thread when called from another thread.
        /// </summary>
        private delegate void ClearData();

        /// <summary>
        /// Used by ClearGridViewRows to re-run itself on the UI thread before it clears the grid's
        /// rows.
        /// </summary>
        private delegate void ClearRowsOfDataGrid();

        /// <summary>
        /// Chooses which DataGridView column class AddColumnsToDataGridView creates: a text box
        /// column, a checkbox column or an image column.
        /// </summary>
        internal enum ColumnType
        {
            TextBox,
            Checkbox,
            Image
        };

        /// <summary>
        /// Matches the RowsRemoved handler's own signature so the handler can pass its sender and
        /// event arguments unchanged when it re-invokes itself on the UI thread.
        /// </summary>
        private delegate void DataGridViewRowRemoved(
            object sender, DataGridViewRowsRemovedEventArgs e);

        /// <summary>
        /// Signature of the event raised in the finally block of the delete drop-down handler,
        /// after the evidence deletion has finished or failed.
        /// </summary>
        internal delegate void EnableAddToEvidenceListDelegate();

        /// <summary>
        /// Signature of the toolbar toggle event; this control raises it with false before an
        /// evidence deletion starts and with true once the deletion ends.
        /// </summary>
        internal delegate void EnableDisableAddFileNExportButton(bool p_bIsEnable);

        /// <summary>
        /// Signature of the tree toggle event; this control always passes a null tree together with
        /// the enable flag, leaving the choice of tree to the handler.
        /// </summary>
        internal delegate void EnableDisableEvidenceTreeView(
            TreeView p_objTreeVIew, bool p_bIsEnable);

        /// <summary>
        /// Used by DisableHeaderCheckBox and EnableHeaderCheckBox to re-run themselves on the UI
        /// thread before they change the header checkbox.
        /// </summary>
        private delegate void EnableOrDisableControl();

        /// <summary>
        /// Used by EnableOrDisableGrid to re-run itself on the UI thread with the requested enabled
        /// state as its argument.
        /// </summary>
        private delegate void EnableOrDisableGridDelegate(bool Enable);

        /// <summary>
        /// Signature of the event raised by f_exportCheckedMenuItem_Click; the host that handles it
        /// exports the checked rows.
        /// </summary>
        internal delegate void ExportCheckedItems();

        private delegate void ExportComplete(WriterExportInfo p_objWriterExpInfo);

        /// <summary>
        /// Lets m_objBusinessLogic_eExportStatus marshal SetExportStatus onto the UI thread with
        /// the writer's progress information.
        /// </summary>
        private delegate void ExportStatus(WriterExportInfo p_objWriterExpInfo);

        /// <summary>
        /// Signature by which the host supplies an image for a context menu entry;
        /// contextMenu_GetImageEvent forwards every menu request through it.
        /// </summary>
        internal delegate Image GetImageDelegate(
            ContextMenuClass.RequiredImage objImageRequired);

         internal delegate bool IsEvidenceView();

        /// <summary>
        /// Signature of the event raised for each attachment deleted from the evidence list,
        /// carrying its complete attachment id and the attachment tab name.
        /// </summary>
        internal delegate void RemoveEvidence(string completeMailID, string tabName);

        /// <summary>
        /// Signature matching a tab-change handler, taking the usual sender and event arguments.
        /// </summary>
        private delegate void SelectedTabChanged(object sender, EventArgs e);

        /// <summary>
        /// Lets UpdateGridView and dataGridView_Attachments_OnDataBindingComplete re-run themselves
        /// on the UI thread.
        /// </summary>
        private delegate void UpdateDataGridView();

        /// <summary>
        /// Lets CheckTopCkBox re-enter itself on the UI thread when the header checkbox belongs to
        /// another thread.
        /// </summary>
        private delegate void delCheckTopCkBox();

        /// <summary>
        /// Lets CheckOnlyCkBox re-enter itself on the UI thread when the header checkbox belongs to
        /// another thread.
        /// </summary>
        private delegate void delChkOnlyCkBox();

        /// <summary>
        /// Lets UnCheckTopCkBox re-enter itself on the UI thread when the header checkbox belongs
        /// to another thread.
        /// </summary>
        private delegate void delUnCheckTopCkBox();

        /// <summary>
        /// Lets UncheckOnlyCkBox re-enter itself on the UI thread when the header checkbox belongs
        /// to another thread.
        /// </summary>
        private delegate void delUnChkOnlyCkBox();

        #endregion

        
        #region Events

        internal event IsEvidenceView IsEvidenceViewEvent;

        #endregion

        #region Data Members

        /// <summary>
        /// Passed as the class name to every LogError call in this control, so log entries can be
        /// traced back here.
        /// </summary>
        private const string CLASS_NAME = "AttachmentsList";
        /// <summary>
        /// Static, so every instance of this control writes to the same logger; most catch blocks
        /// in this class report through it with the class name and the failing method's name.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger(String.Empty);
        /// <summary>
        /// Width in pixels applied to the select column after binding and again on every resize;
        /// the 18-pixel header checkbox is drawn 8 pixels in, so it ends at 26 and fits inside this
        /// width.
        /// </summary>
        private int SelectAllColumnWidth = 28;
        /// <summary>
        /// Supplied by the constructor; every handler calls into it without a null check, so it
        /// must be set before any grid event fires.
        /// </summary>
        private MailExaminer.Classes.BusinessLogic m_objBusinessLogic = null;
        /// <summary>
        /// Comments of the row last shown in the preview, captured by ShowPreviewInNewControl and
        /// handed back to the preview control when it asks for the current comments.
        /// </summary>
        private string SelectedMailComments = string.Empty;
         /// <summary>
         /// File path of the source that holds the previewed attachment, taken from the row's
         /// NodeDetails when the preview is loaded.
         /// </summary>
         private string MailSelectedFilePath = string.Empty;
        /// <summary>
        /// Passed to the business logic's DeleteFile at the start of each cell click, before the
        /// newly clicked row is processed.
        /// </summary>
        private string m_PreviouslySelectedMailsEmlFilePath = string.Empty;
        /// <summary>
        /// True while ckBox_CheckedChanged walks the rows; the DataBindingComplete handler skips
        /// its column setup while it is set, so writes made during that walk do not rerun the
        /// header layout.
        /// </summary>
        private bool m_bChecked = false;
        /// <summary>
        /// Header checkbox that ticks or unticks every row; created once in the constructor and
        /// placed over the select column's header by addCheckBox.
        /// </summary>
        private CheckBox ckBox;
        /// <summary>
        /// Set by the shared-location worker when sending the review mail fails or the work throws;
        /// read by its completion handler on the UI thread.
        /// </summary>
        private bool ErrorWhileSendingMail = false;
        /// <summary>
        /// Modal progress form shown while a send-for-review worker runs; each completion path
        /// closes it, disposes it and sets it back to null.
        /// </summary>
        private MailExaminer.Forms.SendForReviewProgress m_objUploadPrg = null;
        /// <summary>
        /// Set by the shared-location worker when the review file upload fails; the completion
        /// handler checks it before the mail error flag, so an upload failure is reported on its
        /// own.
        /// </summary>
        private bool ErrorWhileUploadingReviewFile = false;
        /// <summary>
        /// Font given to the constructor; applied to all child controls on load and passed to the
        /// export progress form.
        /// </summary>
        private Font f_objCommonFont = null;
        // Event for the remove the item from the evidence list...
        internal event RemoveEvidence RemoveEvidenceEvent;
        // Event for the disable the buttons while the procesing which is going on at the add to evidence list level
        internal event EnableDisableAddFileNExportButton eDisableToolStripButtons;
        // Event for the enable add to evidence list...
        internal event EnableAddToEvidenceListDelegate EnableAddToEvidenceListEvent;
        /// <summary>
        /// Created signaled; eForwardExportComplete calls Set on it so a thread waiting on it can
        /// continue.
        /// </summary>
        ManualResetEvent m_objManresetEvt = new ManualResetEvent(true);
        // Event for the export check item ...
        internal event ExportCheckedItems e_ExportCheckedItems;
        /// <summary>
        /// Context menu built afresh on every right-click in the grid; set to null before a new one
        /// is built and after an export choice closes it.
        /// </summary>
        ContextMenuClass contextMenu = null;
        // Event for the add selected items to evidence items
        internal event AddSelectedItemsToEvidenceListDelegate AddSelectedItemsToEvidenceListEvent;
        //Event for adding current item to evidence list
        internal event AddCurrentItemToEvidenceListDelegate AddCurrentItemToEvidenceListEvent;
        internal event GetImageDelegate GetImageEvent;
        /// <summary>
        /// Arguments of the most recent cell click, stored at the start of the click handler.
        /// </summary>
        internal DataGridViewCellEventArgs m_objCellEvent;
        //Event for the disable the tree..
        internal event EnableDisableEvidenceTreeView eDisableEvidenceTreeView;

        // Object for the cell click event
        internal object m_objCellClick;
        /// <summary>
        /// Set false and then true around the programmatic tick in CheckOnlyCkBox.
        /// </summary>
        private bool m_blChkFlg = false;
        /// <summary>
        /// While false, the untick path of ckBox_CheckedChanged leaves rows alone outside the
        /// evidence list; UncheckOnlyCkBox clears it around its untick so the header can be cleared
        /// without clearing every row.
        /// </summary>
        private bool m_blUnchkFlg = true;
        /// <summary>
        /// While true, ckBox_CheckedChanged returns right after recording the header state, so
        /// CheckTopCkBox and UnCheckTopCkBox can change the header checkbox without touching any
        /// row.
        /// </summary>
        private bool m_blChkTopCkBox = false;

        /// <summary>
        /// Resource manager passed to the export progress form; it stays null when the control is
        /// built with the two-argument constructor.
        /// </summary>
        private ClassResourceManager m_objLocalLibrary = null;
        #endregion


        #region Events

        /// <summary>
        /// Hides the status strip progress after the preview control finishes processing; any
        /// exception is swallowed so a status strip failure does not interrupt the preview.
        /// </summary>
        private void m_objSysPreviewTab_OnHideProcessing(string p_itemType)
        {
            try
            {
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Shows the status strip progress; DoEvents lets the strip repaint at once, because the
        /// preview work that follows runs on the same UI thread and would otherwise hold back the
        /// paint.
        /// </summary>
        private void m_objSysPreviewTab_OnShowProcessing(string p_itemType)
        {
            m_objBusinessLogic.ShowToolStripProgressOnStatucStrip();
            Application.DoEvents();
        }

        /// <summary>
        /// Forwards a comment submitted in the preview control to the handler that writes it into
        /// the selected grid row and the evidence table.
        /// </summary>
        private void m_objSysPreviewTab_OnSubmitComments(string p_strComment)
        {
            AttchmentsPreviewTabControl_OnSubmitComments(p_strComment);
        }

        /// <summary>
        /// Returns the comments captured when the current row was loaded into the preview, so the
        /// preview's comments view starts with the stored text.
        /// </summary>
        private string m_objSysPreviewTab_OnGetComments()
        {
            return SelectedMailComments;
        }

        /// <summary>
        /// Passes the currently selected language to the preview control so its tab texts follow
        /// the application language; the Load handler calls it once.
        /// </summary>
        public void initLocalizationStrings()
        {
            this.m_sysAttachmentPreviewTabControl.OnLanguageChanged(MessageClass.str_SelectedLanguage);
        }

        #endregion
        
        #region Functions

        /// <summary>
        /// Resolves an item id requested by the preview control through the business logic's
        /// GetSearchItem; if that call throws, the exception is swallowed and null is returned.
        /// Clearing p_itemID in the finally block only affects this method's local copy of the
        /// reference.
        /// </summary>
        private object m_AttachmentPreviewTabControl_OnRequestItem(object p_itemID)
        {
            object lobobject = null;

            try
            {
                // Get object from the merged table
                lobobject = m_objBusinessLogic.GetSearchItem(p_itemID);
            }
            catch (Exception ex)
            { }
            finally
            {
                // just do memory clean up.
                p_itemID = null;
            }

            // return the item
            return lobobject;
        }

        /// <summary>
        /// Constructor order: the DLL registration runs before InitializeComponent, then the
        /// mouse-click handler, the header checkbox and the stored references are set up. If any
        /// step throws, the steps after it inside the try are skipped and the error is logged; the
        /// grid line colour is set outside the try.
        /// </summary>
        public AttachmentsList(MailExaminer.Classes.BusinessLogic p_objBusinessLogic, Font f_objFont)
        {
            try
            {
                // TrimEnd removes any trailing backslashes from the folder before one is added
                // back, so a folder given as "C:\libs\" or "C:\libs" both yield "C:\libs\"
                // followed by the DLL name.
                p_objBusinessLogic.Registar_Dlls(MessageClass.str_DynamicDllsPath.TrimEnd('\\') + "\\" +
                                                 MessageClass.str_DSOFramerDllName);
                InitializeComponent();
                // CellMouseClick is attached here rather than in the designer; it is the only path
                // that builds and shows the right-click context menu.
                this.dataGridView_AttachmentsItems.CellMouseClick +=
                    new DataGridViewCellMouseEventHandler(dataGridView_AttachmentsItems_CellMouseClick);
                // The header checkbox is created once per control and reused across rebinds;
                // addCheckBox only positions it and adds it to the grid's controls.
                this.ckBox = new CheckBox();
                m_objBusinessLogic = p_objBusinessLogic;
                f_objCommonFont = f_objFont;

            }

            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, err);
            }
            // Sets the light blue colour of the grid lines between cells.
            this.dataGridView_AttachmentsItems.GridColor = Color.FromArgb(190, 218, 255);
        }

        /// <summary>
        /// Constructor with the resource manager that the export progress form uses.
        /// </summary>
        public AttachmentsList(MailExaminer.Classes.BusinessLogic p_objBusinessLogic, Font f_objFont, ClassResourceManager p_objLocalLibrary)
            : this(p_objBusinessLogic, f_objFont)
        {
            // Runs after the two-argument constructor, so the grid and business logic are already
            // in place; the resource manager is only needed later by the export progress form.
            m_objLocalLibrary = p_objLocalLibrary;
        }

        /// <summary>
        /// Reports through p_bChkBox whether the grid already hosts a child CheckBox, so the
        /// binding-complete handler adds the header checkbox only once. The flag starts false and
        /// stays false for an empty control collection or when an exception is logged.
        /// </summary>
        internal void CheckGridColumnForPBoxNChkBox(out bool p_bChkBox)
        {
            p_bChkBox = false;
            try
            {

                Control.ControlCollection lobcontrolcollec = dataGridView_AttachmentsItems.Controls;
                if (lobcontrolcollec != null)
                {
                    if (lobcontrolcollec.Count > 0)
                    {
                        foreach (Control lobcontrol in lobcontrolcollec)
                        {
                            try
                            {

                                // Compares the lower-cased full type name, which matches only
                                // controls whose exact type is CheckBox; a control of a derived
                                // type does not count.
                                if (lobcontrol.GetType().ToString().ToLower() == "System.Windows.Forms.CheckBox".ToLower())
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
            }
            catch (Exception ex)
            {

                m_objLogFile.LogError(CLASS_NAME, "CheckGridColumnForPBoxNChkBox()", ex);
            }
        }
        /// <summary>
        /// On cell moue click show the custom drop down menu..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_AttachmentsItems_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Acts only on a right-click over a grid with rows. The clicked row is previewed and
            // selected, then a context menu suited to the current navigation context and the
            // running operations is built, wired and shown at the cursor.
            try
            {
                // Check if row count is greater than 0 and the mouse button is right click then show the drop down context menu..
                if (dataGridView_AttachmentsItems.Rows.Count > 0)
                {

                    // check for the mouse right click..
                    if (e.Button == MouseButtons.Right)
                    {
                        // A right-click starts a fresh menu interaction, so the send-for-review
                        // marker is reset; only the send-for-review drop-down handler sets it true
                        // again.
                        MessageClass.m_bIsExportViaSendForReview = false;
                        // Create the object for the DataGridViewCell event...
                        DataGridViewCellEventArgs lobjdatagridtext = null;
                        // Column index 2 holds the attachment name in the row layout used by
                        // AddRecordFromDataRowToGrid, not the select column at index 0, so the
                        // forwarded click previews the row rather than toggling its checkbox. A
                        // right-click on the header row gives RowIndex -1, which throws on the row
                        // lookup and is logged by the catch.
                        lobjdatagridtext = new
                                               System.Windows.Forms.DataGridViewCellEventArgs(
                                               2, e.RowIndex);

                        dataGridView_AttachmentsItems_CellClick(sender, lobjdatagridtext);
                        // Check for the current context and selective enable the option 
                        // for the add to evidence and remove fromevidence..

                        var datagridrow = dataGridView_AttachmentsItems.Rows[e.RowIndex];

                        // Keeps an existing multi-row selection when the right-clicked row is part
                        // of it, otherwise selects only the clicked row. Example: rows 1 and 3 are
                        // selected; a right-click on row 3 keeps both, while a right-click on row
                        // 5 leaves only row 5 selected.
                        if (dataGridView_AttachmentsItems.SelectedRows.Count <= 1 ||
                          !dataGridView_AttachmentsItems.SelectedRows.Contains(dataGridView_AttachmentsItems.Rows[e.RowIndex]))
                        {
                            dataGridView_AttachmentsItems.ClearSelection();
                        }
                        dataGridView_AttachmentsItems.Rows[e.RowIndex].Selected = true;


                        // Drops the previous menu so that, when a guard below skips building one,
                        // the null check before showing it keeps any old menu from appearing.
                        contextMenu = null;

                        // check for the current context of the evidence and show the remove from evidence
                        // list and export context menu..

                        // Context menu for the evidence list ...
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                        {

                            // While an add-to-evidence or deletion operation is running, no menu
                            // is shown in the evidence list and the method returns early.
                            if (MessageClass.IsAddToEvidenceisGoingOn)
                            {

                                return;
                            }
                            // read the importance of the current row
                            var blimportance = Convert.ToBoolean(datagridrow.Cells[MessageClass.constants.AttachmentsDTCols.IMPORTANCE].Value);
                            // The review status chooses the first constructor flag: a closed
                            // review builds the menu with the first flag false, any other status
                            // with it true. While scanning is running, every flag is false in both
                            // cases. The handlers and image flags wired afterwards are the same
                            // for both statuses.
                            var reviewstatus = Convert.ToString(datagridrow.Cells[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS].Value);


                            // IS review close..
                            if (reviewstatus == MessageClass.ReviewStatus.ReviewClose)
                            {

                                // Check for the file is in scanning or not...
                                if (!MessageClass.IsScanningGoingOn)
                                {
                                    // Create the object for the context menu with all tools
                                    contextMenu = new ContextMenuClass(false, true, false, true, false);
                                } // show empty context menu
                                else
                                {
                                    // Create the object for the context menu with all tools
                                    contextMenu = new ContextMenuClass(false, false, false, false, false);
                                }

                                // get the drop down selection for the delete menu
                                contextMenu.f_deleteMenuItem.DropDownItemClicked += f_deleteMenuItem_DropDownItemClicked;

                                // get the drop down selection for the export menu
                                contextMenu.f_exportMenuItem.DropDownItemClicked += f_exportMenuItem_DropDownItemClicked;

                                // add the comments option selction event...
                                contextMenu.f_addComments.Click += f_addComments_Click;

                                // add send for review 
                                contextMenu.f_sendForReview.DropDownItemClicked += f_sendForReview_DropDownItemClicked;

                                // get event for the context menu us=seed for the item images...
                                contextMenu.GetImageEvent += contextMenu_GetImageEvent;
                                // set the context menu images ...
                                if (GetImageEvent != null)
                                {
                                    // Images are requested only when the host has attached a
                                    // GetImageEvent handler, because the menu obtains them through
                                    // contextMenu_GetImageEvent, which forwards to that handler.
                                    contextMenu.SetContextMenuImage(true, true, false, true, false);
                                }
                            }
                            else
                            {

                                // Check for the file is in scanning or not...
                                if (!MessageClass.IsScanningGoingOn)
                                {
                                    // Create the object for the context menu with all tools
                                    contextMenu = new ContextMenuClass(true, true, false, true, false);

                                } // show empty context menu
                                else
                                {
                                    // Create the object for the context menu with all tools
                                    contextMenu = new ContextMenuClass(false, false, false, false, false);
                                }

                                // get the drop down selection for the delete menu
                                contextMenu.f_deleteMenuItem.DropDownItemClicked += f_deleteMenuItem_DropDownItemClicked;

                                // get the drop down selection for the export menu
                                contextMenu.f_exportMenuItem.DropDownItemClicked += f_exportMenuItem_DropDownItemClicked;

                                // add the comments option selction event...
                                contextMenu.f_addComments.Click += f_addComments_Click;

                                // add send for review 
                                contextMenu.f_sendForReview.DropDownItemClicked += f_sendForReview_DropDownItemClicked;

                                // get event for the context menu us=seed for the item images...
                                contextMenu.GetImageEvent += contextMenu_GetImageEvent;
                                // set the context menu images ...
                                if (GetImageEvent != null)
                                {
                                    contextMenu.SetContextMenuImage(true, true, false, true, false);
                                }


                            }

                        }
                            // Add context menu
                        else
                        {
                            // Outside the evidence list the menu is offered only while no
                            // add-to-evidence operation is running; otherwise contextMenu stays
                            // null and nothing is shown.
                            if (!MessageClass.IsAddToEvidenceisGoingOn)
                            {
                                // Create the object for the context menu with all tools
                                if (!MessageClass.IsScanningGoingOn)
                                {
                                    // When no scan is running, both the export and add-to-evidence
                                    // drop-downs are wired. During a scan only the add-to-evidence
                                    // drop-down is wired and the menu is built with just the third
                                    // flag set.
                                    contextMenu = new ContextMenuClass(false, true, true, false, false);
                                    // get the export drop down event and drop down selected items..
                                    contextMenu.f_exportMenuItem.DropDownItemClicked += f_exportMenuItem_DropDownItemClicked;

                                    // Get the add to evidence drop down item.
                                    contextMenu.f_addToEvidenceMenuItem.DropDownItemClicked +=
                                        f_addToEvidenceMenuItem_DropDownItemClicked;



                                    contextMenu.GetImageEvent += contextMenu_GetImageEvent;
                                    if (GetImageEvent != null)
                                    {
                                        contextMenu.SetContextMenuImage(false, true, false, false, true);
                                    }

                                } // Show context meny with the empty items
                                else
                                {
                                    // Scanning-time variant of the menu: only the third
                                    // constructor flag is set and only the add-to-evidence
                                    // drop-down gets a handler.
                                    contextMenu = new ContextMenuClass(false, false, true, false, false);

                                    // Get the add to evidence drop down item.
                                    contextMenu.f_addToEvidenceMenuItem.DropDownItemClicked +=
                                        f_addToEvidenceMenuItem_DropDownItemClicked;

                                    contextMenu.GetImageEvent += contextMenu_GetImageEvent;
                                    if (GetImageEvent != null)
                                    {
                                        contextMenu.SetContextMenuImage(false, false, false, false, true);
                                    }
                                }

                            }

                        }

                        // contextMenu is still null when a guard skipped construction; otherwise
                        // the menu opens at the cursor's screen position and takes focus.
                        if (contextMenu != null)
                        {
                            contextMenu.m_objContextMenu.Show(Control.MousePosition);
                            contextMenu.m_objContextMenu.Focus();
                        }

                    }

                }
            }
            catch (Exception err)
            {
                // Re-enables the grid because the forwarded cell click disables it at its start
                // and may have thrown before enabling it again.
                dataGridView_AttachmentsItems.Enabled = true;
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_AttachmentsItems_CellMouseClick", err);
            }


        }

        /// <summary>
        /// Get the cell contect menu image while showing on the cell click of the data grid
        /// </summary>
        /// <param name="objImageRequired"></param>
        /// <returns></returns>
        private Image contextMenu_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            // Forwards the menu's image request to the host's handler; returns null when no
            // handler is attached or when the handler throws.
            Image objImage = null;

            try
            {
                if (GetImageEvent != null)
                {
                    objImage = GetImageEvent(objImageRequired);
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "contextMenu_GetImageEvent", err);
            }
            return objImage;
        }

        /// <summary>
        /// Get the drop down item cliecked..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_addToEvidenceMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Chooses the action by the clicked item's displayed text, which must match one of the
            // two literals exactly; any other text does nothing. Each choice only raises the
            // matching event for the host to handle.
            try
            {
                if (e.ClickedItem.Text != null)
                {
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

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_addToEvidenceMenuItem_DropDownItemClicked", err);
            }
        }


        /// <summary>
        /// Get the drop down item cliecked..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_deleteMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Marks an evidence operation as running, which makes the evidence-list context
                // menu return without showing while the deletion is in progress.
                MessageClass.IsAddToEvidenceisGoingOn = true;
                // while removing the evidence items which is in progress...disble the reader and tree..
                if (eDisableEvidenceTreeView != null)
                {
                    // Disables the evidence tree before any row is removed; the null argument
                    // leaves the choice of tree to the handler.
                    eDisableEvidenceTreeView(null, false);
                }
                // Disable the buttons...
                if (eDisableToolStripButtons != null)
                {
                    eDisableToolStripButtons(false);
                }

                // Dispatches on the clicked item's text; both delete paths ask the user for
                // confirmation before anything is removed.
                if (e.ClickedItem.Text != null)
                {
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

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_deleteMenuItem_DropDownItemClicked", err);
            }

            finally // Enable the reader and tree after the processing of the remove evidence..
            {
                // Enable the reader and tree again..
                if (eDisableEvidenceTreeView != null)
                {
                    // Re-enabling in the finally block restores the tree and toolbar after every
                    // outcome, including a confirmation answered No or an exception during
                    // deletion.
                    eDisableEvidenceTreeView(null, true);
                }
                // Indicates that the add to evidence complete...
                if (EnableAddToEvidenceListEvent != null)
                {
                    EnableAddToEvidenceListEvent();
                }
                // Enable the buttons...
                if (eDisableToolStripButtons != null)
                {
                    eDisableToolStripButtons(true);
                }


            }

        }

        private void deleteSelectedItems()
        {
            // Deletes every row whose select cell is ticked, after a guard on the selected
            // evidence list and a Yes/No confirmation. For each such row it raises
            // RemoveEvidenceEvent, drops the row's unique id from the selected list and removes
            // the row, then either previews the new first row or clears the preview when the grid
            // is empty.
            try
            {

                // If there is no item in the seected areaya list...
                if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == 0)
                {
                    // Show the alert..
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_SELECT_ITEMS_TO_DELETE, Choice.OK, IconType.Information);
                    // Nothing is selected in the evidence attachment list, so the user is told to
                    // select items and no confirmation is asked.
                    return;

                }

                // Get the user confirmation before deleting the selected items from
                // the evidence list..
                var dialog = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_DELETE_SELECTED_ITEMS, Choice.YesNo, IconType.Question);

                // If the answer is no return from here...
                if (dialog == DialogResult.No)
                {
                    // Answering No leaves the grid and the selected list untouched.
                    return;
                }

                // iterate throught the row and find the row with the , Select checkbox is checked..
                // if so then remove then from the grid and also remove then from the evidence item
                for (int liCtr = 0; liCtr < dataGridView_AttachmentsItems.Rows.Count; liCtr++)
                {

                    // Check if the seect column value od the current row is selected as true..
                    if (Convert.ToBoolean(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, liCtr].Value))
                    {
                        // Get the complete id of the record..
                        var lstrcompleteid = Convert.ToString(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, liCtr].Value);

                        // Rows without a complete attachment id raise no removal event, but they
                        // are still removed from the selected list and the grid below.
                        if (!String.IsNullOrEmpty(lstrcompleteid))
                        {
                            // Raise the evnet for the removing the email from the navigation panel
                            // while removing from the evidence list...
                            if (RemoveEvidenceEvent != null)
                            {
                                RemoveEvidenceEvent(lstrcompleteid, MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                            }
                        }

                        // Remove from the list
                        var attachmentIDclassobject = ((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems[
                            MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, liCtr].Value).Tag as AttachmentID;

                        // The selected-list key is the unique id of the AttachmentID stored in the
                        // row's NodeDetails tag; the ContainsKey check means ids missing from the
                        // list are simply skipped.
                        var uniqueid = attachmentIDclassobject.GetUniqueID();


                        if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.ContainsKey(uniqueid))
                        {
                            m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Remove(uniqueid);
                        }

                        // Remove from the datagrid...
                        dataGridView_AttachmentsItems.Rows.RemoveAt(liCtr);
                        // RemoveAt shifts the following rows up by one, so the index is stepped
                        // back to look at the same position again. Example: ticked rows A and B at
                        // indexes 0 and 1; removing A moves B to 0, the counter goes to -1 and the
                        // loop increment brings it back to 0, so B is also removed.
                        liCtr--;
                    }


                }

                // Select the first row after the deletion is over
                if (dataGridView_AttachmentsItems.Rows.Count > 0)
                {
                    // Select the first row
                    dataGridView_AttachmentsItems.Rows[0].Selected = true;
                    // Perform the cell click of the first row..
                    CallDataGridViewCellClickFor1stRow();
                }
                else
                {
                    // With no rows left, the bound table is emptied and the preview is cleared so
                    // it does not keep showing a deleted attachment.
                    ClearAllControlsData();
                  
                }

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "deleteSelectedItems", err);
            }

        }

        /// <summary>
        /// get the menu items drop down clicked event...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_exportMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Closes the menu and drops it before the export starts, because the export shows a
            // modal progress dialog that would otherwise open with the menu still up. The choice
            // is then made by the clicked item's text.
            try
            {
                contextMenu.m_objContextMenu.Close();
                contextMenu = null;
                if (e.ClickedItem.Text != null)
                {
                    switch (e.ClickedItem.Text)
                    {
                        case "Export current item":
                            f_exportMenuItem_Click(null, null);
                            break;
                        case "Export selected items":
                            f_exportCheckedMenuItem_Click(null, null);
                            break;
                    }
                }

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_DropDownItemClicked", err);
            }
        }

        /// <summary>
        /// f_addComments_Click event performed on context menu....
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_addComments_Click(object sender, EventArgs e)
        {
            // Switches the preview control to its comments view so the user can type a comment for
            // the current attachment.
            try
            {
                // Perform the click of the add comment 
                m_sysAttachmentPreviewTabControl.SelectCommentsView();
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_addComments_Click", err);
            }
        }

        /// <summary>
        /// Export the checked item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void f_exportCheckedMenuItem_Click(object sender, EventArgs e)
        {
            // Returns at once while an export is already running; otherwise raises
            // e_ExportCheckedItems, and the host that handles it exports the ticked rows.
            try
            {
                if (MessageClass.ExportFlag)
                {
                    return;
                }
                if (e_ExportCheckedItems != null)
                {
                    // Raise the event the export the checked items
                    e_ExportCheckedItems();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportCheckedMenuItem_Click", err);
            }
        }


        /// <summary>
        /// Perform the operation when the drop down item for the mail items is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_sendForReview_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Needs mail settings first; without them the user is told to enter them and nothing
            // is sent. The send-for-review marker is set before dispatching and is reset in the
            // finally blocks of the two completion handlers.
            try
            {
                if (!m_objBusinessLogic.MailSettingsEntered())
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_MAIL_ENTER_SETTING, Choice.OK, IconType.Information);
                    return;
                }

                MessageClass.m_bIsExportViaSendForReview = true;
                // get the user select shared location or mail to send the review
                // file
                var liSenderOption = e.ClickedItem.Text;

                // The clicked item's text picks the delivery route; any other text sends nothing,
                // though the marker stays set.
                switch (liSenderOption)
                {
                    case "Via mail":
                        SendForReviewViaMail();
                        break;
                    case "Via shared location":
                        SendForReviewViaSharedLocation();
                        break;

                }


            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_forwardMenuItem_DropDownItemClicked", err);
            }
        }



        /// <summary>
        /// Exports the selected attachment to the destination folder and mails it to the reviewer.
        /// </summary>
        private void SendForReviewViaMail()
        {
            // Returns when ShowSendReview(false) returns false. Otherwise it exports only the
            // first selected row: the single-item list is cleared and refilled with that row's
            // unique id, so nothing else is exported. The worker starts before ShowDialog, and
            // because its completion event arrives through the UI message loop that the modal
            // dialog keeps running, the completion handler can close the dialog.
            if (!m_objBusinessLogic.ShowSendReview(false))
            {
                return;
            }
            DataGridViewRow lobjRow = dataGridView_AttachmentsItems.SelectedRows[0];
            var lobjTag = (MailExaminer.Classes.BusinessLogic.NodeDetails)lobjRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value;
            var lobjAttach = new MailExaminerManager.Classes.Message.ExportValue();
            lobjAttach.Subject = Convert.ToString(lobjRow.Cells[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT].Value);
            m_objBusinessLogic.m_arrLstSingleEvidenceAttachmentList.Clear();
            m_objBusinessLogic.m_arrLstSingleEvidenceAttachmentList.Add((lobjTag.Tag as AttachmentID).GetUniqueID(), lobjAttach);

            var lobjInfo = new MessageClass.SendForReviewViaMailInfo();
            lobjInfo.To = MessageClass.str_SendForReviewReviewerEmail;
            lobjInfo.Subject = MessageClass.str_SendForReviewSubject;
            lobjInfo.Mail_Message = MessageClass.str_SendForReviewMessage;
            // The attachment name is carried in the worker argument so the completion handler can
            // locate the exported file under that name in the destination folder.
            lobjInfo.FileName = Convert.ToString(lobjRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME].Value);

            var lobjWorker = new BackgroundWorker();
            lobjWorker.DoWork += new DoWorkEventHandler(f_objBackGrnWrkSndReviewViaMail_DoWork);
            lobjWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objBackGrnWrkSndReviewViaMail_RunWorkerCompleted);
            m_objUploadPrg = new MailExaminer.Forms.SendForReviewProgress();
            lobjWorker.RunWorkerAsync(lobjInfo);
            m_objUploadPrg.ShowDialog();
        }

        /// <summary>
        /// Writes the review file, uploads it to the shared location and mails the reviewer.
        /// </summary>
        private void SendForReviewViaSharedLocation()
        {
            // Returns when ShowSendReview(true) returns false. The shared location is looked up
            // only when it is still empty, then the serialize, upload and mail steps run on a
            // worker while the progress dialog blocks this method.
            if (!m_objBusinessLogic.ShowSendReview(true))
            {
                return;
            }
            if (String.IsNullOrEmpty(MessageClass.str_SendForReviewSharedLocation))
            {
                MessageClass.str_SendForReviewSharedLocation = m_objBusinessLogic.GetReviewFileSharedLocationPath();
            }
            var lobjWorker = new BackgroundWorker();
            lobjWorker.DoWork += new DoWorkEventHandler(f_objBackGrndWorker_DoWork_SendForReview);
            lobjWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_objBackGrndWorker_RunWorkerCompleted_SendForReview);
            m_objUploadPrg = new MailExaminer.Forms.SendForReviewProgress();
            lobjWorker.RunWorkerAsync();
            m_objUploadPrg.ShowDialog();
        }

        /// <summary>
        /// Will mark all the rows which is not important in red
        /// </summary>
        internal void StrikeOutUnImportantRows()
        {
            // Marks each row whose importance value converts to false with red text and a
            // strikeout font; Convert.ToBoolean turns a null cell into false, so such rows are
            // struck out too. Rows that are important keep their current style.
            try
            {
                foreach (DataGridViewRow dr in dataGridView_AttachmentsItems.Rows)
                {
                    if (!Convert.ToBoolean(dr.Cells[MessageClass.constants.AttachmentsDTCols.IMPORTANCE].Value))
                    {
                        dr.DefaultCellStyle.ForeColor = Color.Red;
                        dr.DefaultCellStyle.Font = new Font(this.Font, FontStyle.Strikeout);
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "StrikeOutUnImportantRows", err);
            }
        }

        internal void UpdateGridWithReviewedFile()
        {
            // For each grid row, looks up the deserialized review file's evidence table by
            // complete attachment id and copies comments, importance and review status from the
            // first match. Rows without a match are left unchanged; this method only adds the red
            // strikeout style and never removes it.
            try
            {
                var lstrCompleteId = String.Empty;
                DataRow[] reviwedDt = null;

                foreach (DataGridViewRow dr in dataGridView_AttachmentsItems.Rows)
                {
                    lstrCompleteId = Convert.ToString(dr.Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value);
                    // Doubling each single quote keeps the DataTable filter valid when the id
                    // contains quotes. Example: the id O'Neil becomes the literal 'O''Neil' in the
                    // filter.
                    reviwedDt = MessageClass.DeserializedReviewFileValues.EvidenceDT.Select(MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID + "='" + lstrCompleteId.Replace("'", "''") + "'");

                    if (reviwedDt != null && reviwedDt.Length > 0)
                    {
                        dr.Cells[MessageClass.constants.AttachmentsDTCols.COMMENTS].Value = Convert.ToString(reviwedDt[0][MessageClass.constants.AttachmentsDTCols.COMMENTS]);
                        dr.Cells[MessageClass.constants.AttachmentsDTCols.IMPORTANCE].Value = Convert.ToBoolean(reviwedDt[0][MessageClass.constants.AttachmentsDTCols.IMPORTANCE]);
                        dr.Cells[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS].Value = Convert.ToString(reviwedDt[0][MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS]);

                        // If the value is false - not impotant then
                        // mark them with red and strikr out
                        if (!Convert.ToBoolean(reviwedDt[0][MessageClass.constants.AttachmentsDTCols.IMPORTANCE]))
                        {
                            dr.DefaultCellStyle.ForeColor = Color.Red;
                            dr.DefaultCellStyle.Font = new Font(this.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateGridWithReviewedFile", err);
            }
        }

        /// <summary>
        /// Send for review do work ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_objBackGrndWorker_DoWork_SendForReview(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and only calls the business logic and sets flags, leaving
            // every message to the completion handler. The order matters: the evidence table is
            // serialized before the upload, and the mail is sent only after a successful upload,
            // since it refers to the uploaded file.
            try
            {

                // set flag to yes that there is a file which we exported for the review...
                m_objBusinessLogic.m_blSendForReview = true;
                // Serialize the file...
                m_objBusinessLogic.SerializeEvidenceDataTable();

                // Now copy the file to the shared location..
                // if failed then show error message to the user..
                if (!m_objBusinessLogic.UploadFilesForReview())
                {
                    // On an upload failure the worker stops before mailing; the completion handler
                    // checks this flag first and reports the upload error.
                    ErrorWhileUploadingReviewFile = true;
                    return;
                }
                else
                {
                    ErrorWhileUploadingReviewFile = false;
                }
                // Perform the mail sending ...
                // if fails show error message...
                // if not then show a message as successfully sent mail ..
                if (!m_objBusinessLogic.SendMailReviewViaSharedLocation())
                {
                    // A false return from the mail send, or any exception caught below, sets this
                    // flag so the completion handler reports a mail error.
                    ErrorWhileSendingMail = true;
                }
                else
                {
                    ErrorWhileSendingMail = false;
                }

            }
            catch (Exception err)
            {
                ErrorWhileSendingMail = true;
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrndWorker_DoWork_SendForReview", err);

            }

        }

        /// <summary>
        /// On complete of the send for review work
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_objBackGrndWorker_RunWorkerCompleted_SendForReview(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes and disposes the progress dialog first so the alerts that follow are not
            // hidden behind it. The upload error is reported before the mail error, and the
            // success alert appears only when neither flag is set. The finally block clears the
            // send-for-review marker on every path.
            try
            {
                // Close the upload progress form
                if (m_objUploadPrg != null)
                {
                    m_objUploadPrg.Close();
                    m_objUploadPrg.Dispose();
                    m_objUploadPrg = null;
                }
                // Show error message for the file upload..
                if (ErrorWhileUploadingReviewFile)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_UPLOAD_FILE, Choice.OK, IconType.Information);
                    return;
                }
                // Show error message for the error while sending the mail
                if (ErrorWhileSendingMail)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_SENDING_MAIL, Choice.OK, IconType.Information);
                    return;
                }

                // Finally indicate the user that mail has been sent successfully...
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY, Choice.OK, IconType.Information);


            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrndWorker_RunWorkerCompleted_SendForReview", err);
            }
            finally
            {
                MessageClass.m_bIsExportViaSendForReview = false;
            }
        }

        /// <summary>
        /// Remove the invalide char from the file name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string RemoveInvalidCharsFromFileName(string filename)
        {
            // Replaces each character that the platform forbids in file names with an underscore,
            // then cuts the result to 250 characters. Example: "plan:v2?.pdf" becomes
            // "plan_v2_.pdf". A null name throws, and the caller's catch logs it.
            var sanitisedNameBuilder = filename;

            // remove any invalid characters from any file or folder path
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                sanitisedNameBuilder = sanitisedNameBuilder.Replace(invalidChar, '_');
            }

            // Limit filename to 250 chars...
            if(sanitisedNameBuilder.Length > 250)
            {
                sanitisedNameBuilder = sanitisedNameBuilder.Substring(0, 250);
            }

            return sanitisedNameBuilder;
        }

        /// <summary>
        /// Do work to preform before sending mail with attachment
        /// the review file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_objBackGrnWrkSndReviewViaMail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // e.Result holds the mail details passed in as the worker argument. The exported file
            // is expected in the destination folder under the sanitized attachment name. A file
            // larger than 20 MB is refused, a present file is mailed, and a missing file is
            // reported as an export error; the progress dialog is closed before each alert.
            try
            {
                // get the export argument tag which would be use for the sending mail and attahcing
                // the mail with the mail subject.
                var lobjsendformailargs = (MessageClass.SendForReviewViaMailInfo)e.Result;
                // get the file size of the file which has been exported for the send for review
                // and then check if it is more than 20 MB then dont allow user to send the mail...
                long llfilesize = 0;
                var lstrzipfilename = RemoveInvalidCharsFromFileName(lobjsendformailargs.FileName);


                if (File.Exists(MessageClass.str_AppDestinationPathWithoutCase + "\\" + lstrzipfilename))
                {
                    // The size limit is 1024 × 1024 × 20 = 20,971,520 bytes. Example: a
                    // 25,000,000-byte export is refused and deleted; a 20,000,000-byte one is
                    // mailed.
                    llfilesize = new FileInfo(MessageClass.str_AppDestinationPathWithoutCase + "\\" + lstrzipfilename).Length;
                    // Show message that you can not attache calculate the size and if it is more than 20 mb
                    // created dont allow to send ...
                    if (llfilesize > (1024 * 1024 * 20))
                    {
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        // Show message if the file size is more than 20 MB...
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ATTACHMENT_SIZE_EXCEEDS, Choice.OK, IconType.Information);
                        File.Delete(MessageClass.str_AppDestinationPathWithoutCase + "\\" + lstrzipfilename);
                        return;
                    }
                    // Else start sending the mail along with the attached file
                    // if the mail is sent sucessfully then show a message mail sent sucessfully....
                    // else a sned fail message ...
                    if (m_objBusinessLogic.SendMailReviewViaMail(MessageClass.str_AppDestinationPathWithoutCase + "\\" + lstrzipfilename, lobjsendformailargs.To, lobjsendformailargs.Subject, lobjsendformailargs.Mail_Message))
                    {
                        // A successful send closes the progress dialog before confirming, so the
                        // confirmation is not hidden behind the modal dialog.
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_MAIL_SENT_SUCCESSFULLY, Choice.OK, IconType.Information);
                    }
                    else  // Show the error..
                    {
                        m_objUploadPrg.Close();
                        m_objUploadPrg.Dispose();
                        m_objUploadPrg = null;
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_SENDING_MAIL, Choice.OK, IconType.Information);
                    }
                }
                else
                {
                    // The exported file was not found under the expected name, so the user is told
                    // the export for the review failed and no mail is sent.
                    m_objUploadPrg.Close();
                    m_objUploadPrg.Dispose();
                    m_objUploadPrg = null;
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ERROR_EXPOTING_FILE_WHILE_SENDFORREVIEW_VIAMAIL, Choice.OK, IconType.Information);
                }
                // The review file is deleted after every path, whether the send succeeded, failed
                // or the file was missing; the early return for an oversized file deletes it
                // before returning.
                File.Delete(MessageClass.str_AppDestinationPathWithoutCase + "\\" + lstrzipfilename);

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrnWrkSndReviewViaMail_RunWorkerCompleted", err);
            }
            finally
            {
                // Clears the send-for-review marker on every path, including an exception thrown
                // while mailing or deleting the file.
                MessageClass.m_bIsExportViaSendForReview = false;
            }

        }
        /// <summary>
        ///  Preforam the export for the single item and prepare the argument just to export first before
        ///  sending the mail with the attachment...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_objBackGrnWrkSndReviewViaMail_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exports the single attachment queued in the single-item list to the application
            // destination folder. e.Result is assigned before the export, so the completion
            // handler still receives the mail details when the export throws and the exception is
            // logged here.
            try
            {
                // Get the destination...
                ExportArguments lobjExpArg = null;


                var lstrdest = MessageClass.str_AppDestinationPathWithoutCase;
                // Create the argument to export..
                lobjExpArg = new ExportArguments();
                lobjExpArg.ExportType = String.Empty;
                lobjExpArg.Destination = lstrdest;
                lobjExpArg.Extension = String.Empty;
                lobjExpArg.ExportItem = MessageClass.ExportItem.Attachments;

                // Crete the returnable object...
                e.Result = e.Argument;

                m_objBusinessLogic.ExportSingleEvidenceItem(lobjExpArg);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_objBackGrnWrkSndReviewViaMail_DoWork", err);
            }
        }


        /// <summary>
        /// hide the export form ...
        /// </summary>
        /// <param name="p_objWriterExpInfo"></param>
        private void m_objBusinessLogic_eForwardExportComplete(WriterExportInfo p_objWriterExpInfo)
        {
            // Sets m_objManresetEvt so that any thread blocked waiting on that event can continue
            // now that the export has finished.
            try
            {
                // Indicate the blocked thread to perform the mail access now or
                // task..
                m_objManresetEvt.Set();
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eForwardExportComplete", err);
            }
        }


        /// <summary>
        /// Export visible item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void f_exportMenuItem_Click(object sender, EventArgs e)
        {
            // ExportFlag prevents a second export while one is running; it is set here and cleared
            // here only when folder selection is cancelled or an exception escapes. The export
            // report rows are cleared so only this run's results are recorded.
            try
            {
                if (MessageClass.ExportFlag == true)
                {
                    return;
                }

                MessageClass.ExportFlag = true;
                var lstrpath = String.Empty;
                ExportArguments objArgs = null;
                // Just clear them off..
                m_objBusinessLogic.m_objExportReportDt.Rows.Clear();

                // Get the folder path to export the current email
                lstrpath = m_objBusinessLogic.ShowFolderBrowseDialog();
                // An empty path means the folder dialog was cancelled, so the flag is cleared and
                // nothing is exported.
                if (String.IsNullOrEmpty(lstrpath))
                {
                    MessageClass.ExportFlag = false;
                    return;
                }

                // Create top prinovex folder...
                lstrpath = m_objBusinessLogic.CreatePrinovexTopFolder(lstrpath);

                // Fills the single-item list with every selected row; ContainsKey skips rows that
                // map to the same unique id. Each row has its own try so one bad row is logged and
                // the rest are still queued.
                m_objBusinessLogic.m_arrLstSingleEvidenceAttachmentList.Clear();
                foreach (DataGridViewRow dr in dataGridView_AttachmentsItems.SelectedRows)
                {
                    try
                    {
                        var lobjCurrentTagObject = (MailExaminer.Classes.BusinessLogic.NodeDetails)dr.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value;

                        var lobjAttach = new MailExaminerManager.Classes.Message.ExportValue();
                        lobjAttach.Subject = Convert.ToString(dr.Cells[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT].Value);

                        // Get the unique id and add to a list
                        var lstrUniqueId = (lobjCurrentTagObject.Tag as AttachmentID).GetUniqueID();
                        if (!m_objBusinessLogic.m_arrLstSingleEvidenceAttachmentList.ContainsKey(lstrUniqueId))
                        {
                            // Add to the list which will be exported entirely..
                            m_objBusinessLogic.m_arrLstSingleEvidenceAttachmentList.Add(lstrUniqueId, lobjAttach);
                        }
                    }
                    catch (Exception err)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_Click", err);
                    }
                }

                // Start the progress form..
                // make a call to the backgroung worker and make a call to the export progress..
                
                objArgs = new ExportArguments();
                objArgs.ExportType = String.Empty;
                objArgs.Destination = lstrpath;
                objArgs.Extension = String.Empty;
                objArgs.ExportItem = "attachment";
                
                
                // The progress form is created before the worker starts so status updates have a
                // target. The stop handler is attached before ShowDialog, which blocks this method
                // until the dialog closes.
                m_objBusinessLogic.m_objExpPrg = new MailExaminer.Forms.ExportProgress(m_objLocalLibrary, f_objCommonFont, m_objBusinessLogic);
                backgroundWorker_EportAttachments.RunWorkerAsync(objArgs);

                var lstrdest = objArgs.Destination;
                // Use the pending form for the export progress as the label text to be shown is different
                m_objBusinessLogic.m_objExpPrg.label_Destination.Text = "to " + lstrdest;
                m_objBusinessLogic.m_objExpPrg.eStopExport += m_objExpPrg_eStopExport;
                m_objBusinessLogic.m_objExpPrg.ShowDialog();


            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_exportMenuItem_Click", err);
                MessageClass.ExportFlag = false;
            }
        }

        /// <summary>
        /// Export status event
        /// </summary>
        /// <param name="p_objWriterExpInfo"></param>
        private void m_objBusinessLogic_eExportStatus(WriterExportInfo p_objWriterExpInfo)
        {
            try
            {
                // Invoke is synchronous, so the writer's thread waits until the progress form has
                // shown the new status.
                this.Invoke(new ExportStatus(SetExportStatus), new object[] { p_objWriterExpInfo });
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBusinessLogic_eExportStatus", err);
            }
        }

        /// <summary>
        /// Set the export status for the progress form..
        /// </summary>
        /// <param name="p_objWriterExpInfo"></param>
        private void SetExportStatus(WriterExportInfo p_objWriterExpInfo)
        {
            try
            {
                // The progress form may already be gone after the user stopped the export, so
                // status updates are dropped when it is null.
                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    // Update the status of the export progress....
                    m_objBusinessLogic.m_objExpPrg.SetExpStatus(p_objWriterExpInfo);
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetExportStatus", err);
            }
        }

        /// <summary>
        /// stop the singel or multiple export
        /// </summary>
        private void m_objExpPrg_eStopExport()
        {
            // Asks the business logic to stop the export and then closes and disposes the progress
            // form if one exists.
            try
            {
                // Stop the single or multiple export...
                m_objBusinessLogic.StopExport();
                if (m_objBusinessLogic.m_objExpPrg != null)
                {
                    m_objBusinessLogic.m_objExpPrg.Close();
                    m_objBusinessLogic.m_objExpPrg.Dispose();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objExpPrg_eStopExport", err);
            }
        }

        /// <summary>
        /// Delete current item from the datagrid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_deleteMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes the first selected row after a Yes/No confirmation. It raises the removal
            // event when the row has a complete id, removes the row's unique id from the selected
            // list and removes the row, then previews the new first row or clears the view when
            // none remain.
            try
            {
                // Get the user confirmation before deleting the current item from
                // the gride and evidence list.

                var dialog = Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_DELETE_CURRENT_ITEM, Choice.YesNo, IconType.Question);
                if (dialog == DialogResult.No)
                {
                    return;
                }

                // With no selected rows nothing is deleted, although the confirmation has already
                // been answered.
                var lDataGridViewSelectedRows = dataGridView_AttachmentsItems.SelectedRows;
                // Remove the selected item...
                if (lDataGridViewSelectedRows != null && lDataGridViewSelectedRows.Count > 0)
                {

                    var row = lDataGridViewSelectedRows[0];

                    // Get the complete id of the record..
                    var lstrcompleteid = Convert.ToString(row.Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value);

                    if (!String.IsNullOrEmpty(lstrcompleteid))
                    {
                        // Raise the evnet for the removing the email from the navigation panel
                        // while removing from the evidence list...
                        if (RemoveEvidenceEvent != null)
                        {
                            RemoveEvidenceEvent(lstrcompleteid, MessageClass.constants.EvidenceListConstants.AttachmentTabName);
                        }
                    }

                    var attachmentIDclassobject = ((MailExaminer.Classes.BusinessLogic.NodeDetails)row.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value).Tag as AttachmentID;

                    // Unlike the bulk delete, the removal here is not guarded by ContainsKey.
                    var uniqueid = attachmentIDclassobject.GetUniqueID();
                    m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Remove(uniqueid);
                    // Remove the row from the data grid
                    dataGridView_AttachmentsItems.Rows.Remove(row);
                    // Select the first row after the deletion is over


                    if (dataGridView_AttachmentsItems.Rows.Count > 0)
                    {
                        // Select the first row
                        dataGridView_AttachmentsItems.Rows[0].Selected = true;
                        // Perform the cell click of the first row..
                        CallDataGridViewCellClickFor1stRow();
                    }
                    else
                    {
                        // With the last row removed, the bound table is emptied and the preview is
                        // cleared.
                        ClearAllControlsData();
                        
                    }
                }

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "f_deleteMenuItem_Click", err);
            }
        }

        /// <summary>
        /// Places the header checkbox over the header cell of column 0: GetCellDisplayRectangle
        /// with row -1 returns the header cell. Example: a header at (0,0) puts the 18×18 box at
        /// (8,2), so with the 28-pixel select column it ends at x=26. The CheckedChanged handler is
        /// attached whenever the box is added, which the binding-complete handler allows only while
        /// no CheckBox is among the grid's controls.
        /// </summary>
        private void addCheckBox()
        {
            try
            {
                Rectangle hederCellRect = dataGridView_AttachmentsItems.GetCellDisplayRectangle(0, -1, true);
                ckBox.Size = new Size(18, 18);
                ckBox.BackColor = Color.Transparent;
                ckBox.Location = hederCellRect.Location;
                ckBox.Location = new Point(hederCellRect.Location.X + 8, hederCellRect.Location.Y + 2);
                ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged);
                dataGridView_AttachmentsItems.Controls.Add(ckBox);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "addCheckBox", err);
            }
        }

        /// <summary>
        /// First records the header state in the static flag for the current navigation context,
        /// then disables the box while the change is pushed to the rows, either through the cached
        /// source table or through the grid rows. In the evidence list rows are flagged in the
        /// evidence table; elsewhere they are added to or removed from the selected attachment list
        /// and flagged in the attachment table.
        /// </summary>
        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The context name is lower-cased on both sides here, so these three comparisons
                // ignore case, unlike the exact comparisons used later in this method.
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

                // Disabling the box during the loop blocks further clicks until every row has been
                // updated; each exit path enables it again.
                ckBox.Enabled = false;

                // CheckTopCkBox and UnCheckTopCkBox set this flag to change only the header, so
                // the method returns before any row is touched.
                if (m_blChkTopCkBox)
                {
                    ckBox.Enabled = true;
                    return;
                }

                // When the grid has a cache source table, its rows are walked by index, and the
                // same index addresses the grid row for cell writes.
                if (dataGridView_AttachmentsItems.m_dtCacheSource != null)
                {
                    for (int i = 0; i < dataGridView_AttachmentsItems.m_dtCacheSource.Rows.Count; i++)
                    {
                        // Set inside the loop so binding events raised by these writes skip the
                        // header layout code; it is cleared once after the loop.
                        m_bChecked = true;
                        if (ckBox.Checked)
                        {
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]), true);
                                dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, i].Value = ckBox.Checked; 
                            }
                            else
                            {
                                dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.MailsDTCols.SELECT_ALL] = ckBox.Checked;
                                m_objBusinessLogic.AddAttachmentIdToSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT], Convert.ToString(dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT]));
                                m_objBusinessLogic.SetSelectAllColValueInAttachmentDT(Convert.ToString(dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]), ckBox.Checked);
                            }
                        }
                        else
                        {
                            // Outside the evidence list an untick clears rows only while
                            // m_blUnchkFlg is true, which UncheckOnlyCkBox turns off to untick the
                            // header alone.
                            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
                            {
                                if (m_blUnchkFlg)
                                {
                                    dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.MailsDTCols.SELECT_ALL] = ckBox.Checked;
                                    // Remove from the selected list..
                                    m_objBusinessLogic.RemoveAttachmentIdFromSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT]);
                                    m_objBusinessLogic.SetSelectAllColValueInAttachmentDT(Convert.ToString(dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]), ckBox.Checked);
                                }
                            }
                            else
                            {
                                // In the evidence list an untick always clears the evidence-table
                                // flag and the grid cell, whatever m_blUnchkFlg holds.
                                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                                {
                                    m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(dataGridView_AttachmentsItems.m_dtCacheSource.Rows[i][MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]), false);
                                }
                                dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, i].Value = ckBox.Checked;

                            }
                        }
                    }
                }
                else
                {
                    // Without a cache source table the grid's own rows are walked and updated
                    // through their cells.
                    for (int i = 0; i < dataGridView_AttachmentsItems.RowCount; i++)
                    {
                        m_bChecked = true;
                        if (ckBox.Checked)
                        {
                            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
                            {
                                dataGridView_AttachmentsItems[MessageClass.constants.MailsDTCols.SELECT_ALL, i].Value = ckBox.Checked;
                                m_objBusinessLogic.AddAttachmentIdToSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, i].Value, Convert.ToString(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT, i].Value));
                            }
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, i].Value), true);
                                dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, i].Value = ckBox.Checked;
                                // Add to the list
                                m_objBusinessLogic.AddAttachmentIdToSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, i].Value, Convert.ToString(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT, i].Value));
                            }
                        }
                        else
                        {
                            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
                            {
                                if (m_blUnchkFlg)
                                {
                                    dataGridView_AttachmentsItems[MessageClass.constants.MailsDTCols.SELECT_ALL, i].Value = ckBox.Checked;
                                    // Remvoe from the list
                                    m_objBusinessLogic.RemoveAttachmentIdFromSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, i].Value);
                                }
                            }
                            else
                            {
                                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                                {
                                    m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, i].Value), false);
                                }
                                dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.SELECT_ALL, i].Value = ckBox.Checked;
                                // Remvoe from the list
                                m_objBusinessLogic.RemoveAttachmentIdFromSelectedList((MailExaminer.Classes.BusinessLogic.NodeDetails)dataGridView_AttachmentsItems[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, i].Value);

                            }
                        }
                    }
                }

                // Refreshes the grid so ticks set in code are drawn, then clears the walk marker,
                // enables the box again and ends any pending cell edit.
                dataGridView_AttachmentsItems.Refresh();
                m_bChecked = false;
                ckBox.Enabled = true;
                dataGridView_AttachmentsItems.EndEdit();
            }
            catch (Exception err)
            {
                // Enables the box again on failure so it does not stay disabled after an error in
                // the loop.
                ckBox.Enabled = true;
                m_objLogFile.LogError(CLASS_NAME, "ckBox_CheckedChanged", err);
            }
        }

        /// <summary>
        /// Ticking the header runs ckBox_CheckedChanged, which selects every row; if the box is
        /// already ticked no change event occurs and rows are left as they are.
        /// </summary>
        internal void CheckAllDataGridViewRows()
        {
            try
            {

                ckBox.Checked = true;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckAllDataGridViewRows", err);
            }
        }

        /// <summary>
        /// Ticks the header without selecting rows: m_blChkTopCkBox is true while Checked changes,
        /// so the change handler returns right after recording the header state.
        /// </summary>
        internal void CheckTopCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delCheckTopCkBox(CheckTopCkBox));
                }
                m_blChkTopCkBox = true;
                ckBox.Checked = true;
                m_blChkTopCkBox = false;

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckTopCkBox", err);
            }
        }

        /// <summary>
        /// Ticks the header with m_blChkFlg held false around the change. The change handler's tick
        /// path has no guard, so every row is selected as well; the cell click calls this when the
        /// last remaining row has just been ticked.
        /// </summary>
        internal void CheckOnlyCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delChkOnlyCkBox(CheckOnlyCkBox));
                }
                m_blChkFlg = false;
                ckBox.Checked = true;
                m_blChkFlg = true;

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckOnlyCkBox", err);
            }
        }

        /// <summary>
        /// Unticks the header with m_blUnchkFlg false, so outside the evidence list the change
        /// handler leaves every row ticked; inside the evidence list the rows are still unticked
        /// because that path ignores the flag.
        /// </summary>
        internal void UncheckOnlyCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delUnChkOnlyCkBox(UncheckOnlyCkBox));
                }
                m_blUnchkFlg = false;
                ckBox.Checked = false;
                m_blUnchkFlg = true;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckAllDataGridViewRows", err);
            }
        }


        /// <summary>
        /// Unticking the header runs the change handler, which clears the rows while m_blUnchkFlg
        /// is true; nothing happens if the box is already unticked.
        /// </summary>
        internal void UnCheckAllDataGridViewRows()
        {
            try
            {

                ckBox.Checked = false;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "UnCheckAllDataGridViewRows", err);
            }
        }

        /// <summary>
        /// Add the preview to the panel 
        /// </summary>
        private void ShowPreviewInNewControl(object sender, DataGridViewCellEventArgs e)
        {
            // Loads the clicked attachment into the preview. In a non-virtual grid the first
            // selected row supplies the comments and NodeDetails; in virtual mode the cache row at
            // the clicked index does. The attachment is fetched from the source file through
            // GetAttachment, and its item type chooses the set of preview tabs. When no attachment
            // could be loaded, reading its id throws and the catch logs it, leaving the preview as
            // it was.
            Attachment lobjAttachment = null;
            AttachmentID lobjAttachmentId = null;
            object lobj = null;
            object lobjTag = null;
            object lobjMail = null;
            MailExaminer.Classes.BusinessLogic.NodeDetails lobjNodeDetails = null;

            try
            {
                if (!(dataGridView_AttachmentsItems.VirtualMode))
                {
                    // If the collection is null then return from here..
                    var SelectedAttachments = dataGridView_AttachmentsItems.SelectedRows;
                    if (SelectedAttachments == null || SelectedAttachments.Count == 0)
                    {
                        return;
                    }
                    SelectedMailComments = Convert.ToString(SelectedAttachments[0].Cells[MessageClass.constants.AttachmentsDTCols.COMMENTS].Value);
                    lobjMail = SelectedAttachments[0].Cells[AttachmentDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value;
                }
                else
                {
                    // If the collection is null then return from here..
                    var dr = dataGridView_AttachmentsItems.m_dtCacheSource.Rows[e.RowIndex];
                    // Returns when the cache row at the clicked index is null.
                    if (dr == null)
                    {
                        return;
                    }
                    SelectedMailComments = Convert.ToString(dr[MessageClass.constants.AttachmentsDTCols.COMMENTS]);
                    lobjMail = dr[AttachmentDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                }


                if (lobjMail != null)
                {
                    lobjNodeDetails = (MailExaminer.Classes.BusinessLogic.NodeDetails)lobjMail;
                    lobjTag = lobjNodeDetails.Tag;
                    MailSelectedFilePath = lobjNodeDetails.FilePath;
                    if (lobjTag != null)
                    {
                        lobjAttachmentId = (AttachmentID)lobjTag;
                        lobj = m_objBusinessLogic.GetAttachment(lobjNodeDetails.FilePath, lobjAttachmentId);
                        if (lobj != null)
                        {
                            lobjAttachment = (Attachment)lobj;
                            // Trailing NUL characters are removed from the attachment file name.
                            // Example: "report.pdf\0\0" becomes "report.pdf".
                            if (lobjAttachment.FileName.EndsWith("\0"))
                            {
                                lobjAttachment.FileName = lobjAttachment.FileName.TrimEnd('\0');
                            }
                            // The id is replaced with the one on the loaded attachment object.
                            lobjAttachmentId = lobjAttachment.Attachment_ID;
                        }
                    }
                    else
                    {
                        m_objLogFile.LogError(CLASS_NAME, "m_objBackGroundWorkerForPreview_DoWork", "Selected attachmets tag is null.");
                    }
                }

                // Contacts get the contact tab set and documents the mail tab set; for mail items
                // the tabs shown before are kept.
                switch (lobjAttachment.Attachment_ID.m_objItemType)
                {
                    case IPMClassType.Contact:
                        m_sysAttachmentPreviewTabControl.ShowAllContactTabs();
                        break;
                    case IPMClassType.Document:
                        m_sysAttachmentPreviewTabControl.ShowAllMailTabs();
                        break;
                    case IPMClassType.Mail:
                        break;
                }

                // In the evidence list the comments view is turned on so the reviewer can read and
                // edit the attachment's comments.
                if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                {
                    m_sysAttachmentPreviewTabControl.ShowCommentsView = true;
                }

                m_sysAttachmentPreviewTabControl.SetObjectToView(lobjAttachment);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objBackGroundWorkerForPreview_DoWork", err);
            }
            finally
            {
                lobjTag = null;
                lobj = null;
                lobjAttachment = null;
                lobjNodeDetails = null;
            }

        }

        /// <summary>
        /// Disables the header checkbox, re-entering through Invoke when called from a worker
        /// thread so the control is only changed on the UI thread.
        /// </summary>
        internal void DisableHeaderCheckBox()
        {
            try
            {
                // Enabling and Disabling the Checkboxes in 2 places
                // While Scanning
                // While removing the evidence attachments from evidence list and
                //      ...its corresponding mail from the Mail tab
                if(this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableControl(DisableHeaderCheckBox));
                }
                else
                {
                    ckBox.Enabled = false;
                }

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "DisableHeaderCheckBox", err);
            }
        }

        /// <summary>
        /// Enables the header checkbox, re-entering through Invoke when called from a worker thread
        /// so the control is only changed on the UI thread.
        /// </summary>
        internal void EnableHeaderCheckBox()
        {
            try
            {
                // Enabling and Disabling the Checkboxes in 2 places
                // While Scanning
                // While removing the evidence attachments from evidence list and
                //      ...its corresponding mail from the Mail tab
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableControl(EnableHeaderCheckBox));
                }
                else
                {
                    ckBox.Enabled = true;
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "EnableHeaderCheckBox", err);
            }
        }

        /// <summary>
        /// Returns the raw bytes of the given attachment, or null when it is embedded. A null tag
        /// throws an exception that is logged here, so the caller also receives null in that case.
        /// </summary>
        private byte[] objMailControl_EventGetSelectedAttachmentData(object SelectedAttachmentTag)
        {
            byte[] attachmentBytes = null;
            try
            {
                if (SelectedAttachmentTag == null)
                {
                    throw new Exception("Attachment tag is null.");
                }
                Attachment lobjSelectedAttachment = (Attachment)SelectedAttachmentTag;
                if (lobjSelectedAttachment == null)
                {
                    throw new Exception("Attahcment object is null.");
                }
                if (lobjSelectedAttachment != null)
                {
                    if (!lobjSelectedAttachment.IsEmbeded)
                    {
                        attachmentBytes = lobjSelectedAttachment.AsArray;
                    }
                    else
                    {
                        return attachmentBytes;
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "objMailControl_EventGetSelectedAttachmentData", err);
            }
            return attachmentBytes;
        }

        /// <summary>
        /// Empties the bound DataTable so a data-bound grid shows no rows; a DataSource of any
        /// other type fails the cast and the error is logged. A null DataSource leaves everything
        /// unchanged.
        /// </summary>
        internal void ClearDataGridViewRows()
        {
            try
            {
                var dataSource = dataGridView_AttachmentsItems.DataSource;
                if (dataSource != null)
                {
                    DataTable lobjDataTable = (DataTable)dataSource;
                    lobjDataTable.Rows.Clear();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearDataGridViewRows", err);
            }
        }

        /// <summary>
        /// Clears the grid's own rows on the UI thread, re-entering through Invoke when needed; an
        /// empty grid is left as it is.
        /// </summary>
        internal void ClearGridViewRows()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearRowsOfDataGrid(ClearGridViewRows));
                }
                else if (dataGridView_AttachmentsItems.Rows.Count > 0)
                {
                    dataGridView_AttachmentsItems.Rows.Clear();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearGridViewRows", err);
            }
        }

        /// <summary>
        /// Finds the attachment named SelectedAttachmentName inside the mail held in the tag's
        /// NodeDetails, loads it from the tag's file path and returns its bytes. A null tag or a
        /// missing attachment throws, which is logged, and null is returned; a null inner tag also
        /// yields null.
        /// </summary>
        private byte[] objMailControl_GetSelectedAttachmentData(object MailTag, string SelectedAttachmentName)
        {
            byte[] attachmentBytes = null;

            try
            {
                if (MailTag == null)
                {
                    throw new Exception("Mail tag is null.");
                }
                MailExaminer.Classes.BusinessLogic.NodeDetails lobName = (MailExaminer.Classes.BusinessLogic.NodeDetails)MailTag;
                object TagObj = lobName.Tag;
                if (TagObj != null)
                {
                    Mail lobjSelectedMail = (Mail)TagObj;
                    AttachmentID lobjSelectedAttachmentID = m_objBusinessLogic.GetAttachmentID(lobjSelectedMail, SelectedAttachmentName);
                    object obj = m_objBusinessLogic.GetAttachment(lobName.FilePath, lobjSelectedAttachmentID);
                    if (obj == null)
                    {
                        throw new Exception("attachment object is null.");
                    }
                    Attachment lobjSelectedAttachment = (Attachment)obj;
                    attachmentBytes = lobjSelectedAttachment.AsArray;
                }

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "objMailControl_GetSelectedAttachmentData", err);
            }
            return attachmentBytes;
        }

        /// <summary>
        /// Cell click event handler
        /// </summary>
        public void dataGridView_AttachmentsItems_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Records the click, disables the grid while the click is processed and deletes the
            // previous message file. A click in the select column toggles that row's selection and
            // the matching list entries; a click in any other column loads the row into the
            // preview. The two regions differ only in the row source: the grid's rows when it is
            // not in virtual mode, the cached DataTable otherwise.
            try
            {
                m_objCellClick = null;
                m_objCellEvent = null;
                m_objCellClick = sender;
                m_objCellEvent = e;


                // Enable or disable the grid while the rendering...
                EnableOrDisableGrid(false);
                // Runs before the new row is handled, so the file from the earlier selection is
                // removed whichever branch follows.
                m_objBusinessLogic.DeleteFile(m_PreviouslySelectedMailsEmlFilePath);


                #region For Reader
            
                // A non-virtual grid holds its values in its own rows, so the row and its cells
                // are read from the grid.
                if (!dataGridView_AttachmentsItems.VirtualMode)
                {

                    DataGridViewRow lobjdrCurrentRow = dataGridView_AttachmentsItems.Rows[e.RowIndex];

                    DataGridViewCheckBoxCell objChkBoxCell = null;
                    string lstrcolumnName = dataGridView_AttachmentsItems.Columns[e.ColumnIndex].Name;

                    // If the import is false then the 
                    // the select all checked will not be allowed
                    // and show the preview...
                    if (lstrcolumnName.ToLower() == "selectall")
                    {
                        // While clicking on the image of the review status..
                        // for the non important mail dont enable ckick the angle icon ..
                        // in case of the non important items..
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                        {
                            // In the evidence list a row marked not important cannot be ticked.
                            // The grid is enabled and the progress hidden before returning,
                            // because the normal enable at the end of the method is skipped on
                            // this path.
                            if (!Convert.ToBoolean(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.IMPORTANCE].Value))
                            {
                                dataGridView_AttachmentsItems.Enabled = true;
                                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                                return;
                            }
                        }

                        objChkBoxCell = (DataGridViewCheckBoxCell)dataGridView_AttachmentsItems[e.ColumnIndex, e.RowIndex];

                        // In this non-virtual branch VirtualMode is false, so a null or unticked
                        // cell becomes ticked and a ticked cell becomes unticked.
                        if (objChkBoxCell.Value == null || (bool)objChkBoxCell.Value == dataGridView_AttachmentsItems.VirtualMode)
                        {
                            objChkBoxCell.Value = true;
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value), true);
                            }
                            // The row's NodeDetails and mail subject are added to the business
                            // logic's selected list, which the export and delete paths read.
                            m_objBusinessLogic.AddAttachmentIdToSelectedList(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value, Convert.ToString(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT].Value));
                            // If the last remaining item is checked then the
                            // check the top chech box...
                            if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == dataGridView_AttachmentsItems.Rows.Count)
                            {
                                // Once the selected evidence list holds as many entries as the
                                // grid has rows, the header is ticked. Example: five rows with
                                // four ticked; ticking the fifth makes the count 5 and ticks the
                                // header.
                                CheckOnlyCkBox();
                            }
                        }
                        else
                        {
                            objChkBoxCell.Value = false;
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                            {
                                m_objBusinessLogic.SetSelectAllColValueForAttachmentInEvidenceDT(Convert.ToString(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value), false);
                            }
                            if (ckBox.Checked)
                            {
                                // Clears the header only, because UnCheckTopCkBox makes the change
                                // handler return before it can untick the other rows.
                                UnCheckTopCkBox();
                            }
                            m_objBusinessLogic.RemoveAttachmentIdFromSelectedList(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value);
                        }

                        // Bug fix for the unable to check box after one time with import true and
                        // check all as well..
                        if (dataGridView_AttachmentsItems.IsCurrentCellDirty)
                        {
                            // Commits the value written in code while the current cell is still in
                            // edit, so the next click reads the committed value rather than a
                            // stale edited one.
                            dataGridView_AttachmentsItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        }
                        dataGridView_AttachmentsItems.Refresh();
                    }
                    else
                    {
                        // A click in any other column shows the row's attachment in the preview.
                        ShowPreviewInNewControl(sender, e);
                    }

                }
                    #endregion
                #region For DataTable
                else
                {

                    // In virtual mode the values live in the cached DataTable, which is indexed by
                    // the grid's row index.
                    DataRow drCurrentRow = dataGridView_AttachmentsItems.m_dtCacheSource.Rows[e.RowIndex];

                    DataGridViewCheckBoxCell objChkBoxCell = null;
                    string lstrcolumnName = dataGridView_AttachmentsItems.Columns[e.ColumnIndex].Name;

                    // If the import is false then the 
                    // the select all checked will not be allowed
                    // and show the preview...
                    if (lstrcolumnName.ToLower() == "selectall")
                    {
                        // While clicking on the image of the review status..
                        // for the non important mail dont enable ckick the angle icon ..
                        // in case of the non important items..
                        if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList")
                        {
                            if (!Convert.ToBoolean(drCurrentRow[MessageClass.constants.AttachmentsDTCols.IMPORTANCE]))
                            {
                                dataGridView_AttachmentsItems.Enabled = true;
                                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                                return;
                            }
                        }

                        objChkBoxCell = (DataGridViewCheckBoxCell)dataGridView_AttachmentsItems[e.ColumnIndex, e.RowIndex];

                        if (objChkBoxCell.Value == null || (bool)objChkBoxCell.Value == dataGridView_AttachmentsItems.VirtualMode)
                        {
                            objChkBoxCell.Value = true;
                            // The selection is stored in the business logic's list and flagged in
                            // the attachment table, looked up by the complete attachment id read
                            // from the grid cell.
                            m_objBusinessLogic.AddAttachmentIdToSelectedList(drCurrentRow[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT], Convert.ToString(drCurrentRow[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT]));
                            m_objBusinessLogic.SetSelectAllColValueInAttachmentDT(Convert.ToString(dataGridView_AttachmentsItems.Rows[e.RowIndex].Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value), true);
                            // The header is ticked when, in the evidence list, the evidence
                            // selection count equals the row count, or, in any context, when the
                            // attachment selection count does; both checks may call
                            // CheckOnlyCkBox.
                            if (MessageClass.m_strCurrentContext == "exNavigationPanel_EvidenceList" && m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == dataGridView_AttachmentsItems.Rows.Count)
                            {
                                CheckOnlyCkBox();
                            }
                            if (m_objBusinessLogic.m_arrLstSelectedAttachmentItems.Count == dataGridView_AttachmentsItems.Rows.Count)
                            {
                                CheckOnlyCkBox();
                            }
                        }
                        else
                        {
                            objChkBoxCell.Value = false;
                            m_objBusinessLogic.SetSelectAllColValueInAttachmentDT(Convert.ToString(dataGridView_AttachmentsItems.Rows[e.RowIndex].Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value), false);
                            if (ckBox.Checked)
                            {
                                // Here the header is cleared through UncheckOnlyCkBox, which
                                // outside the evidence list leaves the other ticked rows in place.
                                UncheckOnlyCkBox();
                            }
                            m_objBusinessLogic.RemoveAttachmentIdFromSelectedList(drCurrentRow[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT]);
                        }

                        // Bug fix for the unable to check box after one time with import true and
                        // check all as well..
                        if (dataGridView_AttachmentsItems.IsCurrentCellDirty)
                        {
                            dataGridView_AttachmentsItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        }
                        dataGridView_AttachmentsItems.Refresh();
                    }
                    else
                    {
                        ShowPreviewInNewControl(sender, e);
                    }
                }
                    #endregion

                // Re-enables the grid after normal processing; the early-return paths enable it
                // themselves, and the catch block does so after an exception.
                EnableOrDisableGrid(true);
             
            }
            catch (Exception err)
            {
                dataGridView_AttachmentsItems.Enabled = true;
                m_objBusinessLogic.HideToolStripProgressOnStatucStrip();
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_AttachmentsItems_CellClick", err);
            }
            finally
            {
                // Runs on every exit from the click handler, including the early returns and
                // exceptions.
                MessageClass.obj_isCopyDone = true;
            }
            
        }

        /// <summary>
        /// Sets the grid's enabled state on the UI thread, re-entering through Invoke when needed;
        /// any exception is swallowed.
        /// </summary>
        private void EnableOrDisableGrid(bool Enabled)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EnableOrDisableGridDelegate(EnableOrDisableGrid), new object[] { Enabled });
                }
                else
                {
                    this.dataGridView_AttachmentsItems.Enabled = Enabled;
                }
            }
            catch (Exception ex)
            {}
        }

        /// <summary>
        /// Unticks the header without touching rows: m_blChkTopCkBox is true while Checked changes,
        /// so the change handler returns after recording the header state.
        /// </summary>
        internal void UnCheckTopCkBox()
        {
            try
            {
                if (ckBox.InvokeRequired)
                {
                    this.Invoke(new delUnCheckTopCkBox(UnCheckTopCkBox));
                }
                m_blChkTopCkBox = true;
                ckBox.Checked = false;
                m_blChkTopCkBox = false;

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckTopCkBox", err);
            }
        }

        /// <summary>
        /// Reads the clicked cell from the worker argument and, for a select-column cell, toggles
        /// it like the non-virtual click handler does. A null or false value becomes true and the
        /// row is added to the selected list; a true value becomes false and the row is removed.
        /// Clicks in other columns do nothing here.
        /// </summary>
        private void m_objFilePreviewBGWorker_DoWork(object sender, DoWorkEventArgs p_e)
        {
            try
            {
                // Lets show the selected item checked..
                // Find the cell click or row which has selected..
                var objCurrentCellARgument = (DataGridViewCellEventArgs)p_e.Argument;
                var lobjdrCurrentRow = dataGridView_AttachmentsItems.Rows[objCurrentCellARgument.RowIndex];

                DataGridViewCheckBoxCell objChkBoxCell = null;
                string lstrcolumnName = dataGridView_AttachmentsItems.Columns[objCurrentCellARgument.ColumnIndex].Name;

                // If the import is false then the 
                // the select all checked will not be allowed
                // and show the preview...
                if (lstrcolumnName.ToLower() == "selectall")
                {
                    objChkBoxCell = (DataGridViewCheckBoxCell)dataGridView_AttachmentsItems[objCurrentCellARgument.ColumnIndex, objCurrentCellARgument.RowIndex];

                    // Example: a cell holding null or false is ticked; a cell holding true is
                    // unticked and, if the header is ticked, the header is cleared without
                    // clearing the other rows.
                    if (objChkBoxCell.Value == null || !((bool)objChkBoxCell.Value))
                    {
                        objChkBoxCell.Value = true;
                        m_objBusinessLogic.AddAttachmentIdToSelectedList(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value, Convert.ToString(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT].Value));
                        // If the last remaining item is checked then the
                        // check the top chech box...
                        if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.Count == dataGridView_AttachmentsItems.Rows.Count)
                        {
                            CheckOnlyCkBox();
                        }
                    }
                    else
                    {
                        objChkBoxCell.Value = false;
                        if(ckBox.Checked)
                        {
                            UncheckOnlyCkBox();
                        }
                        m_objBusinessLogic.RemoveAttachmentIdFromSelectedList(lobjdrCurrentRow.Cells[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Value);
                    }

                    // Bug fix for the unable to check box after one time with import true and
                    // check all as well..
                    if (dataGridView_AttachmentsItems.IsCurrentCellDirty)
                    {
                        dataGridView_AttachmentsItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                    dataGridView_AttachmentsItems.Refresh();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_AttachmentsItems_CellClick", err);
            }
            finally
            {
                MessageClass.obj_isCopyDone = true;
            }
        }
        /// <summary>
        /// Get the select add the checked roww for
        /// the data grid...
        /// </summary>
        /// <returns></returns>
        internal ArrayList GetSelectedRows()
        {
            // We will create an array list to add the selected rows..
            ArrayList arrlistSelectedRows = new ArrayList();
            // Collects the rows whose select cell converts to the string "true" in any letter
            // case. Example: a cell holding true gives "True" and is collected, while a null cell
            // gives "" and is not. Each row has its own try, so one bad row is logged and the rest
            // are still checked.
            try
            {
                foreach (DataGridViewRow drGridRow in dataGridView_AttachmentsItems.Rows)
                {
                    try
                    {
                        if (Convert.ToString(drGridRow.Cells[MessageClass.constants.AttachmentsDTCols.SELECT_ALL].Value).ToLower() == Boolean.TrueString.ToLower())
                        {
                            arrlistSelectedRows.Add(drGridRow);
                        }
                    }
                    catch (Exception err)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "GetSelectedRows", err);
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetSelectedRows", err);
            }

            return arrlistSelectedRows;

        }


        internal ArrayList GetCurrentlySelectedRow()
        {
            // We will create an array list to add the selected rows..
            ArrayList arrlistSelectedRows = new ArrayList(); DataGridViewSelectedRowCollection drSelectedGridRows = null;
            // Returns a list holding at most one row: the first entry of the grid's selected rows,
            // or an empty list when nothing is selected.
            try
            {
                drSelectedGridRows = dataGridView_AttachmentsItems.SelectedRows;
                if (drSelectedGridRows != null)
                {

                    // Add the first index which will be the item the
                    // determide the current selected reow among the rows..

                    if (drSelectedGridRows.Count > 0)
                    {
                        arrlistSelectedRows.Add(drSelectedGridRows[0]);
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCurrentlySelectedRow", err);
            }
            finally
            {
                drSelectedGridRows = null;
            }
            return arrlistSelectedRows;
        }

        /// <summary>
        /// Bind data table to the datagrid view object.
        /// </summary>
        /// <param name="dataTableToBind"></param>
        internal void BindDataTableToDataGridView(DataTable dataTableToBind)
        {
            // Leaves the binding to the business logic, which receives this control's grid and the
            // table to bind.
            try
            {
                m_objBusinessLogic.BindDataTableToDataGridView(dataGridView_AttachmentsItems, dataTableToBind);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "BindDataTableToDataGridView", err);
            }
        }

        /// <summary>
        /// adding datatable columns to the datagrid view (just add the columns, dont add any rows)
        /// </summary>
        /// <param name="p_dt"></param>
        internal void AddDataTableColumnsToDataGridView(DataTable p_dt)
        {
            // Rebuilds the grid's columns from the table's schema without adding any rows,
            // re-entering on the UI thread when needed. Rows are cleared before columns. Boolean
            // columns become checkbox columns, byte array columns become image columns and all
            // others become text columns, each named and headed after the table column. Example:
            // Select (bool), Icon (byte[]), Name (string) gives a checkbox, an image and a text
            // column.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new AddColumnsToGrid(AddDataTableColumnsToDataGridView), new object[] { p_dt });
                }
                else
                {
                    if (dataGridView_AttachmentsItems.Rows.Count > 0)
                    {
                        dataGridView_AttachmentsItems.Rows.Clear();
                    }
                    if (dataGridView_AttachmentsItems.Columns.Count > 0)
                    {
                        dataGridView_AttachmentsItems.Columns.Clear();
                    }
                    if (p_dt != null && p_dt.Columns != null && p_dt.Columns.Count > 0)
                    {
                        foreach (DataColumn dc in p_dt.Columns)
                        {
                            if (dc.DataType == typeof(System.Boolean))
                            {
                                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();



                                column.Name = dc.ColumnName;
                                column.HeaderText = dc.ColumnName;
                                column.Width = 10;
                                // The select column is read-only so a user's click does not toggle
                                // it by itself; the cell click handler sets its value in code and
                                // keeps the selected lists in step.
                                column.ReadOnly = dc.ColumnName.ToLower() == MessageClass.constants.AttachmentsDTCols.SELECT_ALL.ToLower();

                                dataGridView_AttachmentsItems.Columns.Add(column);
                            }
                            else if (dc.DataType == typeof(System.Byte[]))
                            {
                                DataGridViewImageColumn col = new DataGridViewImageColumn();
                                col.Name = dc.ColumnName;
                                col.HeaderText = dc.ColumnName;

                                dataGridView_AttachmentsItems.Columns.Add(col);
                            }
                            else
                            {
                                DataGridViewColumn lCurrentColumn = new DataGridViewTextBoxColumn();
                                lCurrentColumn.Name = dc.ColumnName;
                                lCurrentColumn.HeaderText = dc.ColumnName;

                                dataGridView_AttachmentsItems.Columns.Add(lCurrentColumn);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddDataTableColumnsToDataGridView", err);
            }
        }

        /// <summary>
        /// Delegate which gets called whenver the databinding of the grid is completed.
        /// </summary>
        internal void dataGridView_Attachments_OnDataBindingComplete()
        {
            // Shapes the grid after binding, re-entering on the UI thread when needed. Internal
            // id, extension, reader and embedded columns are hidden, headers come from the
            // display-name constants, and the select and icon columns get fixed widths. Outside
            // the evidence list the comments, importance and review status columns are hidden as
            // well. Finally the header checkbox is added if the grid does not host one yet.
            try
            {
                // Use Delegate to change UI objects if you are using non ui thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateDataGridView(dataGridView_Attachments_OnDataBindingComplete));
                }
                else
                {
                    //Hide Attachment_ID_Class Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT].Visible = false;

                    //Set Attachment_Name Column Name
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.ATTACHMENT_NAME;

                    //Hide Complete_Mail_ID Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID].Visible = false;

                    //Set Header for Select Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SELECT_ALL] != null)
                    {
                        // The select column header is left blank because the header checkbox is
                        // drawn over it.
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SELECT_ALL].HeaderText = "";
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SELECT_ALL].Resizable = DataGridViewTriState.False;
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SELECT_ALL].Width = SelectAllColumnWidth;
                    }
                    //Set Subject Column Name
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.MAIL_SUBJECT;

                    //Hide Attachment_Extension
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.EXTENSION] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.EXTENSION].Visible = false;

                    //Set Header for Attachment Icon Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON] != null)
                    {
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON].HeaderText = "";
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON].Resizable = DataGridViewTriState.False;
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON].Width = 18;
                    }

                    //Set Header for File Name (source) Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.SOURCE_FILE_NAME;

                    //Set Header for Size Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.ATTACHMENT_SIZE;

                    //Set Header for Date/Time Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.DATE_TIME] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.DATE_TIME].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.DATE_TIME;

                    //Set Header for `Review Status Column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS].HeaderText = MessageClass.constants.AttachmentsGridColDispNames.REVIEW_STATUS;

                    // Hide reader id column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.MailsDTCols.READER_ID] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.MailsDTCols.READER_ID].Visible = false;

                    // Hide complete_attachment_id  column
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Visible = false;

                    // Hide the embeded attachment
                    if (dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT] != null)
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT].Visible = false;
                    // These three columns are looked up without null checks, so outside the
                    // evidence list the bound table must contain them; otherwise the exception is
                    // logged and the remaining setup below is skipped.
                    if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
                    {
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.COMMENTS].Visible = false;
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.IMPORTANCE].Visible = false;
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS].Visible = false;
                    }

                    // Adds the header checkbox only when the grid does not already host a
                    // CheckBox, so rebinding does not stack a second one on the header.
                    bool lbChkBox; CheckGridColumnForPBoxNChkBox(out lbChkBox);
                    if (!lbChkBox)
                    {
                        addCheckBox();
                    }
                    // Removes the borders between column headers.
                    dataGridView_AttachmentsItems.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_Attachments_OnDataBindingComplete", err);
            }
        }

        /// <summary>
        /// method to call the cell click event for the 1st row....
        /// </summary>
        internal void CallDataGridViewCellClickFor1stRow()
        {
            try
            {
                // Sends a click on column 2 of row 0, which is not the select column, so the first
                // row is previewed rather than ticked; callers check that at least one row exists.
                DataGridViewCellEventArgs dgte = new DataGridViewCellEventArgs(2,0);
                dataGridView_AttachmentsItems_CellClick(dataGridView_AttachmentsItems, dgte);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "CallDataGridViewCellClickFor1stRow", err);
            }
        }


        /// <summary>
        /// Update the content of the data grid view
        /// </summary>
        internal void UpdateGridView()
        {
            try
            {
                // Repaints the grid on the UI thread and lets pending messages run so the repaint
                // appears before the caller continues.
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateDataGridView(UpdateGridView));
                }
                else
                {
                    dataGridView_AttachmentsItems.Refresh();
                    Application.DoEvents();
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateGridView", err);
            }
        }


        /// <summary>
        /// Add columns to the datagrid view, before performing the data binding 
        /// which will take care of the columns fromthe datatable..
        /// </summary>
        /// <param name="ColumnName">column name of the grid view</param>
        /// <param name="HeaderText">Header of the grid view</param>
        /// <param name="colType">Type af the column..</param>
        /// <param name="Visible">Visible true or false</param>
        internal void AddColumnsToDataGridView(string ColumnName, string HeaderText, ColumnType colType, bool Visible)
        {
            // Appends one column of the requested kind with the given name, header and visibility;
            // Update repaints after each addition. A checkbox column is read-only when its name
            // matches the select column in any letter case, for the same reason as in
            // AddDataTableColumnsToDataGridView.
            try
            {
                // based on the coloumn type, crete the column for the data grid view...
                if (colType == ColumnType.TextBox)
                {
                    DataGridViewColumn col = new DataGridViewTextBoxColumn();
                    col.Name = ColumnName;
                    col.HeaderText = HeaderText;
                    col.Visible = Visible;
                    dataGridView_AttachmentsItems.Columns.Add(col);
                    dataGridView_AttachmentsItems.Update();
                }
                else if (colType == ColumnType.Checkbox)
                {
                    DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                    col.Name = ColumnName;
                    col.HeaderText = HeaderText;
                    col.Visible = Visible;
                    col.ReadOnly = ColumnName.ToLower() == MessageClass.constants.AttachmentsDTCols.SELECT_ALL.ToLower();
                    dataGridView_AttachmentsItems.Columns.Add(col);
                    dataGridView_AttachmentsItems.Update();
                }
                else if (colType == ColumnType.Image)
                {
                    DataGridViewImageColumn col = new DataGridViewImageColumn();
                    col.Name = ColumnName;
                    col.HeaderText = HeaderText;
                    col.Visible = Visible;
                    dataGridView_AttachmentsItems.Columns.Add(col);
                    dataGridView_AttachmentsItems.Update();
                }


            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddColumnsToDataGridView", err);
            }
        }

        /// <summary>
        /// remove all the rows of the data from datagridview
        /// </summary>
        /// <returns></returns>
        internal bool cleardataGridView_AttachmentsItems()
        {
            // Returns true once the rows have been cleared and false when clearing threw, with the
            // error logged.
            bool blRetVal = false;
            try
            {
                dataGridView_AttachmentsItems.Rows.Clear();
                blRetVal = true;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "cleardataGridView_AttachmentsItems", err);
            }

            return blRetVal;
        }

        /// <summary>
        /// Copies one DataTable row into the grid as a new row and returns true, or returns false
        /// after logging when the row is null or a value cannot be read or cast. The icon bytes,
        /// when present, are turned into an Image; a row whose complete attachment id is already a
        /// key in the selected evidence list is shown ticked.
        /// </summary>
        internal bool AddRecordFromDataRowToGrid(DataRow row)
        {
            var blRetVal = false;
            try
            {
                if (row == null)
                {
                    throw new Exception("row object is null.");
                }
                // The select value is cast directly, so a DBNull value throws and the row is
                // skipped with false returned.
                bool lbSelect = (bool)row[MessageClass.constants.AttachmentsDTCols.SELECT];
                Image attachment_icon = null;
                object lobjAttach_Icon = null;
                lobjAttach_Icon = row[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON];
                if (lobjAttach_Icon != null && lobjAttach_Icon != System.DBNull.Value)
                {
                    // The MemoryStream is not disposed here, since an Image created from a stream
                    // needs that stream to stay open for as long as the Image is used.
                    attachment_icon = Image.FromStream(new MemoryStream((byte[])lobjAttach_Icon));
                }
                string lname = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_NAME]);
                string lsubject = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.MAIL_SUBJECT]);
                string lsource_file_name = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.SOURCE_FILE_NAME]);
                string lsize = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_SIZE]);
                string lExtension = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.EXTENSION]);
                string lDateTime = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.DATE_TIME]);
                object AttachmentIDObj = row[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT];
                string lCompleteID = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.COMPLETE_MAIl_ID]);
                string lReaderID = Convert.ToString(row[MessageClass.constants.MailsDTCols.READER_ID]);
                string lCompleteAttmntID = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID]);
                var blImportance = Convert.ToBoolean(row[MessageClass.constants.AttachmentsDTCols.IMPORTANCE]);
                var lstrcomments = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.COMMENTS]);
                var lstrreviewstatus = Convert.ToString(row[MessageClass.constants.AttachmentsDTCols.REVIEW_STATUS]);
                var lblemebeded = Convert.ToBoolean(row[MessageClass.constants.AttachmentsDTCols.EMBEDED_ATTACHMENT]);
                // Just make a check here if the particual mail is in the SelectedMailAttachmentList.
                // In this case just show it as checked and mark the mail as checked..
                // Incase we are initializing the attachment list for the first time..
                if (m_objBusinessLogic.m_arrLstSelectedEvidenceAttachmentList.ContainsKey(lCompleteAttmntID))
                {
                    // Marks the row ticked so a previously selected attachment stays selected when
                    // the list is reloaded.
                    lbSelect = true;
                }

                // Values are positional and must follow the grid's column order: select at 0, icon
                // at 1, name at 2 and so on through 16 values. That is why the code elsewhere uses
                // column 2 to click a row without toggling its checkbox.
                dataGridView_AttachmentsItems.Rows.Add(new object[] { lbSelect, attachment_icon, lname, lsubject, lsource_file_name, lsize, lExtension, lDateTime, AttachmentIDObj, lCompleteID, lCompleteAttmntID, lReaderID, lstrreviewstatus, blImportance, lstrcomments, lblemebeded });
                blRetVal = true;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddRecordFromDataRowToGrid", err);
            }
            return blRetVal;
        }

        /// <summary>
        /// Resize event handler.
        /// </summary>
        private void AttachmentsList_Resize(object sender, EventArgs e)
        {
            // Resizing restores the fixed widths of the select and icon columns; the Contains
            // checks skip columns that do not exist yet, such as before the first binding.
            try
            {
                if (dataGridView_AttachmentsItems != null)
                {
                    //Set Header for Select Column
                    if (dataGridView_AttachmentsItems.Columns.Contains(MessageClass.constants.AttachmentsDTCols.SELECT_ALL))
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.SELECT_ALL].Width = SelectAllColumnWidth;

                    //Set Header for Attachment Icon Column
                    if (dataGridView_AttachmentsItems.Columns.Contains(MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON))
                        dataGridView_AttachmentsItems.Columns[MessageClass.constants.AttachmentsDTCols.ATTACHMENT_ICON].Width = 18;
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AttachmentsList_Resize", err);
            }
        }

        /// <summary>
        /// Returns the grid's column count, or 0 when reading it throws.
        /// </summary>
        internal int GetDataGridViewColumnsCount()
        {
            int lCount = 0;
            try
            {
                lCount = dataGridView_AttachmentsItems.Columns.Count;
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetDataGridViewColumnsCount", err);
            }
            return lCount;
        }

        /// <summary>
        /// Runs the export with the arguments prepared by f_exportMenuItem_Click; any exception is
        /// logged on the worker thread.
        /// </summary>
        private void backgroundWorker_EportAttachments_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ExportArguments objArgs = (ExportArguments)e.Argument;
                m_objBusinessLogic.ExportSingleEvidenceItem(objArgs);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "backgroundWorker_EportAttachments_DoWork", err);
            }
        }

        /// <summary>
        /// The mail tab set is shown by default, the language strings are applied and the shared
        /// font is set on all child controls once the control loads.
        /// </summary>
        private void AttachmentsList_Load(object sender, EventArgs e)
        {
            try
            {
                this.m_sysAttachmentPreviewTabControl.ShowAllMailTabs();
                this.initLocalizationStrings();
                m_objBusinessLogic.SetFont(f_objCommonFont, Controls);
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AttachmentsList_Load", err);
            }
        }

        /// <summary>
        /// Writes the comment into the first selected row, stores it in the evidence table under
        /// the "attachments" key with that row's complete id and confirms to the user. With no
        /// selected row, SelectedRows[0] throws, the error is logged and no confirmation appears.
        /// </summary>
        private void AttchmentsPreviewTabControl_OnSubmitComments(string p_strComment)
        {
            try
            {
                DataGridViewRow drCurrentSelectedRow;
                drCurrentSelectedRow = dataGridView_AttachmentsItems.SelectedRows[0];
                // Update the comments ....
                drCurrentSelectedRow.Cells[MessageClass.constants.AttachmentsDTCols.COMMENTS].Value = p_strComment;
                string lstrEvidenceListComplAttUniqueID;
                lstrEvidenceListComplAttUniqueID = Convert.ToString(dataGridView_AttachmentsItems.SelectedRows[0].Cells[MessageClass.constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID].Value);
                m_objBusinessLogic.addcommentsInEvidenceDataTable("attachments", lstrEvidenceListComplAttUniqueID, p_strComment);
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_COMMENTS_ADDED_SUCCESSFULLY, Choice.OK, IconType.Information);

            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "AttchmentsPreviewTabControl_OnSubmitComments", err);
            }
        }

        private void dataGridView_AttachmentsItems_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Binding events raised while the header checkbox walks the rows are ignored, so the
            // column setup runs only for real rebinds.
            if (!m_bChecked)
                dataGridView_Attachments_OnDataBindingComplete();
        }

        private void dataGridView_AttachmentsItems_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Re-enters on the UI thread with the original arguments when needed. In a non-virtual
            // grid, removing the last row unticks and disables the header checkbox, since there is
            // nothing left for it to select.
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DataGridViewRowRemoved(dataGridView_AttachmentsItems_RowsRemoved), new object[] { sender, e });
                }
                else if (!dataGridView_AttachmentsItems.VirtualMode)
                {

                    if (dataGridView_AttachmentsItems.Rows.Count == 0)
                    {
                        ckBox.Checked = false;
                        DisableHeaderCheckBox();
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_AttachmentsItems_RowsRemoved", err);
            }
        }

        internal void ClearAllControlsData()
        {
            // Empties the bound table and clears the preview, re-entering on the UI thread when
            // needed; used when the last row has been deleted.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearData(ClearAllControlsData));
                }
                else
                {
                    ClearDataGridViewRows();
                    this.m_sysAttachmentPreviewTabControl.SetObjectToView(null);
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearAllControlsData", err);
            }
        }

        internal void ClearCurrentPreviewTabControl()
        {
            // Clears only the preview, leaving the grid rows, and re-enters on the UI thread when
            // needed.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ClearData(ClearCurrentPreviewTabControl));
                }
                else
                {
                    this.m_sysAttachmentPreviewTabControl.SetObjectToView(null);
                }
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "ClearCurrentPreviewTabControl", err);
            }
        }

        private void dataGridView_AttachmentsItems_MouseEnter(object sender, EventArgs e)
        {
            // Gives the grid focus as soon as the pointer enters it, so keyboard and mouse wheel
            // input go to the grid without a click first.
            try
            {
                dataGridView_AttachmentsItems.Focus();
            }
            catch (Exception err)
            {
                m_objLogFile.LogError(CLASS_NAME, "dataGridView_AttachmentsItems_MouseEnter", err);
            }
        }

        #endregion
    }
}
