/*
 * Hosts the review window: it loads one review file from the executable's folder into mail and
 * attachment grids, and lets the user save it, close it or set the mail server used when closing.
 * The constructor prepares the environment first: it registers the document-viewer control, reads
 * the saved flag and creates the storage folders. Only then does the Load handler deserialize the
 * review through a BusinessLogic instance, which the form and both grid controls share. Save and
 * Close Review both write the review back through that same object; Close Review also changes its
 * status and sends mail. Mail settings live in the executable's configuration file, which this
 * form reads at load and rewrites from the Mail Settings dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Logger;
using MailExaminer.Forms;
using MailExaminer.UserControls;
using MailExaminer.Classes;
using System.IO;
using PrinoVex.Gadgets;
using System.Collections.Specialized;
using System.Reflection;
using static MailExaminer.Classes.MessageClass;
using System.Diagnostics;
using System.Configuration;
using GalneVan.Tools;
using static MailExaminer.Classes.MessageClass.constants;
using GalneVan.Tools.SysForm;
namespace Reviewer
{
    /// <summary>
    /// The main review form; it builds on SysForm and keeps its layout in the designer code at the
    /// end, with the load, save, close-review and mail-settings behaviour in the handlers above it.
    /// </summary>
    public class FrmMain : SysForm
    {
        #region "variables"

            #region "constants"
                //constant for formname
                private const string CLASS_NAME = "FrmMain";
            #endregion

            #region "Members"
                /// <summary>
                /// class to write log in logfile
                /// </summary>
                public static ExceptionLogger m_objLogFile = new ExceptionLogger(CLASS_NAME);
                /// <summary>
                /// Outer one-column grid with four fixed-height rows: menu, toolbar, count labels
                /// and the tab control.
                /// </summary>
                private TableLayoutPanel tableLayoutPanel_Main;
                private Panel panel_toolStrip;
                private IContainer components;
                /// <summary>
                /// Holds the Save, Close Review and Exit buttons; its buttons are enabled and
                /// disabled together with the matching File menu items.
                /// </summary>
                private ToolStrip toolStrip;
                private ToolStripButton toolStripButton_Save;
                private ToolStripSeparator toolStripSeparator1;
                private ToolStripButton toolStripButton_CloseReview;
                private ToolStripSeparator toolStripSeparator2;
                /// <summary>
                /// Strip under the toolbar that shows the mail and attachment counts set at the end
                /// of loading.
                /// </summary>
                private Panel panel_ItemCount;
                private Label label_AttachmentCnt;
                private Label label_MailCnt;
                /// <summary>
                /// Hosts the two tab pages; the grid user controls are added to them at load time,
                /// not in the designer.
                /// </summary>
                private TabControl tabControl;
                private TabPage tabPage_Mail;
                private TabPage tabPage_Attachment;
                private ToolStripButton toolStripButton_Close;
                private Panel panelTopMenu;
                private MenuStrip menuStrip;
                /// <summary>
                /// Despite its name, this item is the File menu, and it holds Save, Close Review
                /// and Exit.
                /// </summary>
                private ToolStripMenuItem mailSettingsToolStripMenuItem;
                private ToolStripMenuItem saveToolStripMenuItem;
                private ToolStripMenuItem closeReviewToolStripMenuItem;
                private ToolStripMenuItem exitToolStripMenuItem;
                private ToolStripMenuItem optionsToolStripMenuItem;
                /// <summary>
                /// Opens the Mail Settings dialog from the Options menu.
                /// </summary>
                private ToolStripMenuItem mailSettingsToolStripMenuItem1;
                // userctrl mailslist object
                private MailsList m_objMailsList = null;
                // userctrl attachmentlist object
                private AttachmentsList m_objAttachmentList = null;
                //bl object for businesslogic functions
                private BusinessLogic m_objBusinessLogic = null;
        
            #endregion
        #endregion
        #region "Properties/Dataypemembers"
        /// <summary>
        /// Listdictionry to store supported extentions
        /// </summary>
        public ListDictionary m_objListDictionryExtention = null;
        #endregion
        #region "Constructor"

       /// <summary>
        /// constructor
        /// </summary>
        public FrmMain()
        {
            //FORM INITIALIZATION
            InitializeComponent();
            //Get dlls and register
            GetDllsAndRegisterFrmConfig();
            //Get ReviewSaved status
            GetReviewSavedStatus();
            //Create required folders
            CreateRequiredFolders();
            //initalising the BL object
            m_objBusinessLogic = new BusinessLogic();
            // the preview controls take the preview folder and the no-preview image, as in the examiner
            m_objBusinessLogic.Preview_SetProperties();
            
        }
        #endregion
        #region "Methods"
        #region "private methods"
        /// <summary>
        /// Form_Load
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Everything in this try runs in order, so an exception at any step skips the rest,
            // including the count labels and the closed-review lockout.
            try
            {
                // The grids' column texts come from the examiner's string table, as in its main window
                MailExaminer.Classes.MessageClass.LocaleManager = new SYSLocalLibrary.ClassResourceManager("MailExaminer.MailExaminer", typeof(MailExaminer.Classes.MessageClass).Assembly);
                //Adding supported extensions in dictionary
                MailExaminer.Classes.MessageClass.AddSupportedExtension(out m_objListDictionryExtention);                  
                //Initialise mailslist userctrl class
                m_objMailsList = new MailsList(m_objBusinessLogic, null);
                // The review's rows are added one by one, so the grid leaves virtual mode (as in the examiner's evidence list)
                m_objMailsList.dataGridView_MailItems.VirtualMode = false;
                // docking the user ctrl object
                m_objMailsList.Dock = DockStyle.Fill;
                // Zero margin lets the docked grid fill the tab page edge to edge.
                m_objMailsList.Margin = new Padding(0, 0, 0, 0);
                //adding mails userctrl to tabpage of mails
                tabPage_Mail.Controls.Add(m_objMailsList);

                //Initialise attachmentlist userctrl class
                m_objAttachmentList = new AttachmentsList(m_objBusinessLogic, null);
                // Rows are added one at a time here as well, so this grid also leaves virtual
                // mode.
                m_objAttachmentList.dataGridView_AttachmentsItems.VirtualMode = false;
                // docking the user ctrl object
                m_objAttachmentList.Dock = DockStyle.Fill;
                // Zero margin, as for the mail grid, so the control fills the attachments tab.
                m_objAttachmentList.Margin = new Padding(0, 0, 0, 0);
                //adding attachments userctrl to tabpage of attachments
                tabPage_Attachment.Controls.Add(m_objAttachmentList);

                //to get storage path
                DirectoryInfo objDirInfo = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                //getting ".rew" file to fill evidence list
                FileInfo[] objFileInfo = objDirInfo.GetFiles("*.rew");
                //getting review path
                MailExaminer.Classes.MessageClass.str_SourceReviewFilePath = objFileInfo[0].FullName;
                //Saving review filename
                MailExaminer.Classes.MessageClass.str_ReviewFileName = objFileInfo[0].Name;
                // DeSerializeEvidenceFile file starts from here

                //DeSerializing the evidence data into ds
                m_objBusinessLogic.DeSerializeEvidenceDT(MailExaminer.Classes.MessageClass.str_SourceReviewFilePath);

                //getting that dataset
                System.Data.DataTable dt_Evidences = m_objBusinessLogic.GetEvidenceListDataTable();

                #region "loading in tabs"
                //calling fn to load the data into tabs, passing args dtmails and dtattachments
                LoadTabsWithEvidenceList(dt_Evidences);
                #endregion

                //Setting count for mails and attachments
                label_MailCnt.Text = "Mail count # " + MailExaminer.Classes.MessageClass.str_MailCnt;
                // The counts come from the MessageClass fields and are not computed from the rows
                // loaded into the grids.
                label_AttachmentCnt.Text = "Attachment count # " + MailExaminer.Classes.MessageClass.str_AttachmentCnt;

                // Mail settings are loaded after the grids, so a failure further up this try
                // leaves MailSetting unset.
                GetMailSettingsFromConfigFile();
                //checkif review is closed
                if (m_objBusinessLogic.m_blReviewClose == true)
                {
                    //disabling the toolstrips
                    toolStripButton_Save.Enabled = false;
                    // The review-closed flag is read after DeSerializeEvidenceDT, so whatever that
                    // call leaves in it decides whether Save and Close Review are locked.
                    toolStripButton_CloseReview.Enabled = false;
                    // The menu items are disabled along with the toolbar buttons, because they
                    // call the same handlers.
                    saveToolStripMenuItem.Enabled = false;
                    // This is the same four-control lockout that Close Review applies after it
                    // succeeds.
                    closeReviewToolStripMenuItem.Enabled = false;
                }
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "FrmMain_Load", objException);
            }


            // This call sits outside the try, so it runs even when loading fails; it comes after
            // both user controls are added to their tab pages, so they are already in the control
            // tree it receives.
            RegisterControlEvents(this.Controls);
        }

        /// <summary>
        /// Create required folders in <code>ApplicationData</code>
        /// </summary>
        void CreateRequiredFolders()
        {
            //Combining Application data folder with BRASATRO folder
            string strStoragePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRASATRO");
            //combining Preview folder with the above path
            string strAppFilePreviewPath = Path.Combine(strStoragePath, "Preview");
            
            //If Directory not exist create new folder in "Storage path"
            if (!Directory.Exists(strStoragePath))
            {
                //storage path for temp folders
                Directory.CreateDirectory(strStoragePath);
            }
            //if directory not exist create new subfolder in Storage folder
            if (!Directory.Exists(strAppFilePreviewPath))
            {
                //Preview folder path 
                Directory.CreateDirectory(strAppFilePreviewPath);
            }
            //Set preview path for preview items
            MailExaminer.Classes.MessageClass.str_StoragePath = strStoragePath + @"\";            
            // The storage path gets a trailing backslash and the preview path does not, e.g.
            // "<AppData>\BRASATRO\" versus "<AppData>\BRASATRO\Preview"; code that joins file
            // names onto these paths depends on that difference.
            MailExaminer.Classes.MessageClass.str_AppFilePreviewPath = strAppFilePreviewPath;   
        }

        /// <summary>
        /// getting dlls and registering them for the application to use library functions
        /// </summary>
        void GetDllsAndRegisterFrmConfig()
        {
            // Runs from the constructor before any UI data is loaded; a registration failure is
            // only logged, and construction continues.
            try
            {
                // The control is expected next to the running assembly; the path is built by plain
                // concatenation onto the assembly's directory.
                RegisterDlls(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\dsoframer.ocx");                
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "GetDllsAndRegisterFrmConfig", objException);
            }
        }

        /// <summary>
        /// getting review is saved status for preview of messages
        /// </summary>
        void GetReviewSavedStatus()
        {
            // If the "Saved" key is missing, reading .Value on the null entry throws, and the
            // exception is logged; ReviewSaved then keeps its current value, because this method
            // only ever sets it to true.
            try
            {
                //opening configuration file
                System.Configuration.Configuration objConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // getting saved status
                string strReviewSaved = Convert.ToString(objConfiguration.AppSettings.Settings["Saved"].Value);
                //if review saved then set true 
                if (strReviewSaved.ToLower() == "true")
                {
                    //setting savedstatus as true to preview the messages/attachments
                    MailExaminer.Classes.MessageClass.ReviewSaved = true;
                }
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "GetReviewSavedStatus", objException);
            }
        }

        /// <summary>
        /// registers the DLLs
        /// </summary>
        /// <param name="filePath">sys file path to register</param>
        private static void RegisterDlls(string filePath)
        {
            // Runs regsvr32 with /s, which suppresses its dialogs, and WaitForExit blocks the
            // caller until registration ends. Only exceptions from starting or waiting reach the
            // catch, because regsvr32's exit code is not read.
            try
            {
                //register args which need to passed to regsvr32 dll
                string strArguments = "/s \""
                     + filePath + "\"";
                //process to register dlls
                System.Diagnostics.Process objProcess = new Process();
                //configuring
                objProcess.StartInfo.FileName = "regsvr32.exe";
                //passing dll and args to the "regsvr32.exe" process
                objProcess.StartInfo.Arguments = strArguments;
                //configuring the process to startup
                objProcess.StartInfo.UseShellExecute = false;
                //configuring the exe to create a window
                objProcess.StartInfo.CreateNoWindow = false;
                //configuring redirect for standard output
                objProcess.StartInfo.RedirectStandardOutput = true;
                //starting process
                objProcess.Start();
                //configuring the process to wait for exit
                objProcess.WaitForExit();

                //releasing the process resources
                objProcess.Close();
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "RegisterDlls", objException);
            }            
        }

        /// <summary>
        /// Getting Mail settings from Config file
        /// </summary>
        private void GetMailSettingsFromConfigFile()
        {
            // AppSettings returns null for a missing key instead of throwing, so absent entries
            // leave the matching MailSetting field null; BusinessLogic.MailSettingsEntered is
            // checked before a review can be closed.
            try
            {
                //getting smtp server
                MailExaminer.Classes.MessageClass.MailSetting.SMTPServer = ConfigurationSettings.AppSettings["SMTPServer"];
                //getting senders email address
                MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress = ConfigurationSettings.AppSettings["SendersEmailAddress"];
                //getting Password
                MailExaminer.Classes.MessageClass.MailSetting.Password = ConfigurationSettings.AppSettings["Password"];
                //getting Port
                MailExaminer.Classes.MessageClass.MailSetting.Port = ConfigurationSettings.AppSettings["Port"];
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "GetMailSettingsFromConfigFile", objException);
            }
        }

        /// <summary>
        /// Filling the mails , and Attachments listview with data from <code>dt_EvidenceLists</code>.
        /// </summary>
        /// <param name="dt_EvidenceLists">Filter objectinitialised DS</param>
        internal void LoadTabsWithEvidenceList(System.Data.DataTable dt_EvidenceLists)
        {
            //datarow[] object
            DataRow[] objDataRows = null;
            // A null table throws here and is caught by the outer catch, so neither grid is
            // filled.
            try
            {
                //Checking if dt is not null
                if (dt_EvidenceLists == null)
                {
                    //Throw exception if ds having dt is null
                    throw new Exception("Evidence dataTable is null.");
                }
                // The mail section has its own try, so a failure while building the mail grid is
                // logged with a "mails" tag and the attachment grid still loads.
                try
                {
                    //getting the mails from the dataset into datarow[]
                    objDataRows = dt_EvidenceLists.Select(MailExaminer.Classes.MessageClass.constants.EvidenceListDTCols.TYPE + "='mails'");
                    // Columns are created only while the grid has none, so a second call reuses
                    // the existing columns and only replaces the rows.
                    if (m_objMailsList.GetDataGridViewColumnsCount() == 0)
                    {
                        //binding mails
                        //------------------------------------
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.ID, MailsDTCols.ID, MailsList.ColumnType.TextBox, false);

                        //multiple DOCKING STARTS
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.SELECT_ALL, MessageClass.INDICATOR_BLANK, MailsList.ColumnType.Checkbox, true);         // 0
                        // The mail and attachment indicator columns are image columns with the
                        // blank indicator as their header text.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.MAIL, MessageClass.INDICATOR_BLANK, MailsList.ColumnType.Image, false);                   // 1
                        // This image column receives the same fourth argument, true, as the Select
                        // All column above it.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.ATTACHMENT, MessageClass.INDICATOR_BLANK, MailsList.ColumnType.Image, true);              // 2
                        //multiple DOCKING ENDS

                        //Visible columns START
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.SUBJECT, MailsGridColDispNames.SUBJECT, MailsList.ColumnType.TextBox, true);
                        // Sender, recipients, sent and received dates, and size follow the
                        // subject, in display order.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.FROM, MailsGridColDispNames.FROM, MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.TO, MailsGridColDispNames.TO, MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.SENT, MailsGridColDispNames.SENT, MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.RECEIVED, MailsGridColDispNames.RECEIVED, MailsList.ColumnType.TextBox, true);
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.SIZE, MailsGridColDispNames.SIZE, MailsList.ColumnType.TextBox, true);
                        // The full mail id is added with false for the last argument, like the ID
                        // column.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.COMPLETE_MAIL_ID, MailsGridColDispNames.MAIL_ID, MailsList.ColumnType.TextBox, false);

                        // The review status column takes its header from the mails display-name
                        // table but is passed false.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.REVIEW_STATUS, MailsGridColDispNames.REVIEW_STATUS, MailsList.ColumnType.TextBox, false);

                        // Importance is a checkbox column; StrikeOutUnImportantRows later styles
                        // rows from the grid contents once every row is added.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.IMPORTANCE, MailsGridColDispNames.IMPORTANCE, MailsList.ColumnType.Checkbox, true);

                        // Comments is the last mail column and is passed false.
                        m_objMailsList.AddColumnsToDataGridView(MailsDTCols.COMMENTS, MailsGridColDispNames.COMMENTS, MailsList.ColumnType.TextBox, false);
                        //Visible columns END

                        m_objMailsList.OnDataBindingComplete();
                    }
                    //Checkif dataGridView_Mails are  cleared
                    if (m_objMailsList.cleardataGridView_MailItems())
                    {
                        //counter
                        for (int int_Index = 0; int_Index < objDataRows.Length; int_Index++)
                        {
                            // Each row has its own try, so one bad row is logged and the remaining
                            // rows are still added.
                            try
                            {
                                //checking datarow[] is not null
                                if (objDataRows[int_Index] != null)
                                {
                                    //adding the records from dt to grid row per row with help of rowcount
                                    m_objMailsList.AddRecordFromDataRowToGrid(objDataRows[int_Index], dt_EvidenceLists.NewRow());
                                }
                            }
                            catch (Exception exp)
                            {
                                //Logging exception in logfile and displaying message to user
                                m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", exp);
                            }
                        }
                        //striking out the unimportant rows
                        m_objMailsList.StrikeOutUnImportantRows();
                        //Checking if dt is having data in rows
                        if (objDataRows.Length > 0)
                        {
                            //Calling mouse click event with args to dataGridView_Mails on 1 mail id cell on 0th row
                            m_objMailsList.CallDataGridViewCellClickFor1stRow();
                        }
                    }
                }
                catch (Exception exp)
                {
                    //Logging exception in logfile and displaying message to user
                    m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", "mails", exp);
                }


                //getting the attachment from dt into datarow[]
                objDataRows = dt_EvidenceLists.Select(MailExaminer.Classes.MessageClass.constants.EvidenceListDTCols.TYPE + "='attachment'");
                // The same one-time column setup is used for the attachment grid; rows matched
                // 'attachment' (singular) in the select above.
                if (m_objAttachmentList.GetDataGridViewColumnsCount() == 0)
                {
                    //binding Attachments

                    //multiple DOCKING STATRTS
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.SELECT_ALL, MessageClass.INDICATOR_BLANK, AttachmentsList.ColumnType.Checkbox, true);    // 0
                    // The attachment icon is an image column with a blank header, passed false.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.ATTACHMENT_ICON, MessageClass.INDICATOR_BLANK, AttachmentsList.ColumnType.Image, false);  // 1
                    //multiple DOCKING ENDS

                    //Visible columns START
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.ATTACHMENT_NAME, AttachmentsGridColDispNames.ATTACHMENT_NAME, AttachmentsList.ColumnType.TextBox, true);
                    // The mail subject column uses the data column constant as both its name and
                    // its header text.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.MAIL_SUBJECT, AttachmentsDTCols.MAIL_SUBJECT, AttachmentsList.ColumnType.TextBox, true);
                    // The source file name and the size take their headers from the attachments
                    // display-name table.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.SOURCE_FILE_NAME, AttachmentsGridColDispNames.SOURCE_FILE_NAME, AttachmentsList.ColumnType.TextBox, true);
                    // Attachment size is filled per row by AddRecordFromDataRowToGrid, as the
                    // later comment notes.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.ATTACHMENT_SIZE, AttachmentsGridColDispNames.ATTACHMENT_SIZE, AttachmentsList.ColumnType.TextBox, true);
                    // The extension column uses its constant as its header and is passed false.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.EXTENSION, AttachmentsDTCols.EXTENSION, AttachmentsList.ColumnType.TextBox, false);
                    // The date and time column is the last one passed true in this block.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.DATE_TIME, AttachmentsGridColDispNames.DATE_TIME, AttachmentsList.ColumnType.TextBox, true);

                    //HIDDEN COLUMNS START
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, AttachmentsList.ColumnType.TextBox, false);
                    // The full mail id is carried on each attachment row, next to the attachment's
                    // own full id.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.COMPLETE_MAIl_ID, AttachmentsDTCols.COMPLETE_MAIl_ID, AttachmentsList.ColumnType.TextBox, false);
                    // The full attachment id uses its data column name as its header text.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, AttachmentsList.ColumnType.TextBox, false);
                    // The reader id column in the attachment grid takes its name from the mails
                    // column constants.
                    m_objAttachmentList.AddColumnsToDataGridView(MailsDTCols.READER_ID, MailsDTCols.READER_ID, AttachmentsList.ColumnType.TextBox, false);
                    //HIDDEN COLUMNS END
                    
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.REVIEW_STATUS, AttachmentsGridColDispNames.REVIEW_STATUS, AttachmentsList.ColumnType.TextBox, false);

                    // Importance is a checkbox here too, matching the mail grid.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.IMPORTANCE, AttachmentsGridColDispNames.IMPORTANCE, AttachmentsList.ColumnType.Checkbox, true);

                    // Comments comes before the embedded-attachment column, which is the last
                    // column added.
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.COMMENTS, AttachmentsGridColDispNames.COMMENTS, AttachmentsList.ColumnType.TextBox, false);                      
                    // AddRecordFromDataRowToGrid fills the size and embedded columns as well
                    m_objAttachmentList.AddColumnsToDataGridView(AttachmentsDTCols.EMBEDED_ATTACHMENT, AttachmentsDTCols.EMBEDED_ATTACHMENT, AttachmentsList.ColumnType.TextBox, false);
                    //Visinle columns END

                    //Binding complete
                    m_objAttachmentList.dataGridView_Attachments_OnDataBindingComplete();                    
                }
                //Checkif listviewattachments are cleared 
                if (m_objAttachmentList.cleardataGridView_AttachmentsItems())
                {
                    //counter
                    for (int int_Index = 0; int_Index < objDataRows.Length; int_Index++)
                    {
                        // Per-row try, as in the mail loop: a failing row is logged and skipped.
                        try
                        {
                            //checking datarow[] is not null
                            if (objDataRows[int_Index] != null)
                            {
                                //adding the records from dt to grid row per row with help of rowcount
                                m_objAttachmentList.AddRecordFromDataRowToGrid(objDataRows[int_Index]);
                            }
                        }
                        catch (Exception exp)
                        {
                            //Logging exception in logfile and displaying message to user
                            m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", exp);
                        }
                    }
                    // Strike-out runs once, after all attachment rows are in the grid, and only
                    // when clearing succeeded.
                    m_objAttachmentList.StrikeOutUnImportantRows();
                }
            }
            catch (Exception exp)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", exp);
            }
        }
       
    /// <summary>
        /// toolstrip to save changes
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">eventargs</param>
        void toolStripButton_Save_Click(object sender, EventArgs e)
        {
            // Nothing in this handler checks whether the review is closed; after a close, the
            // disabled button and menu item keep it from being reached.
            try
            {

                    //Saving the data if new review is created
                    if (m_objBusinessLogic.SerializeReviewFile())
                    {
                        //Setting the "Saved status" as true in Reviewer.exe.config file
                        m_objBusinessLogic.SaveReviewSavedStatus();
                        // The success alert appears only when SerializeReviewFile returns true,
                        // after the Saved flag has been written to the config file.
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Changes saved successfully.", Choice.OK, IconType.Information);
                    }
                
                // This sets the same in-memory flag that GetReviewSavedStatus reads from the Saved
                // setting at startup, so the running session treats the review as saved without a
                // restart.
                MailExaminer.Classes.MessageClass.ReviewSaved = true;
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "LoadTabsWithEvidenceList", objException);                
            }
        }

        /// <summary>
        /// close review toolstrip click
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">eventargs</param>
        void toolStripButton_CloseReview_Click(object sender, EventArgs e)
        {
            // The mail-settings check comes before the confirmation prompt, so the user is not
            // asked to confirm a close that cannot send mail.
            try
            {
                //Checking if mail settings are entered
                if (m_objBusinessLogic.MailSettingsEntered() == false)
                {
                    //Throwing message if mail settings are not entered.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Please enter mail settings before proceeding to close the review.", Choice.OK, IconType.Information); ;
                    //return to calling function
                    return;
                }
                //message box to confirm the close
                if (DialogResult.Yes == Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Are you sure, you want to close the review ?", Choice.YesNo, IconType.Question))
                {
                    // The flag is set before the status change and serialization, so it is already
                    // true when SerializeReviewFile and SendMail run, and it stays true if either
                    // one fails.
                    m_objBusinessLogic.m_blReviewClose = true;
                    //changing status of evidence to closed
                    m_objBusinessLogic.ChangeReviewStatusinEvidenceDt();
                    //Serializing data file file to the path
                    if (!m_objBusinessLogic.SerializeReviewFile())
                    {
                        // A failed save ends the handler with the review flag already set, the
                        // controls still enabled, the Saved setting unchanged and no mail sent.
                        return;
                    }
                    //Sending mail function called here
                    if (!m_objBusinessLogic.SendMail())
                    {
                        // If sending fails, the review file has already been written with the
                        // closed status, but the controls stay enabled and no success alert is
                        // shown.
                        return;
                    }
                    //disabling the toolstrips
                    toolStripButton_Save.Enabled = false;
                    // The lockout happens only after both serialization and mail have succeeded.
                    toolStripButton_CloseReview.Enabled = false;
                    // The menu items mirror the toolbar buttons because they route to the same
                    // handlers.
                    saveToolStripMenuItem.Enabled = false;
                    // This is the same set of four controls that FrmMain_Load disables for a
                    // review loaded as closed.
                    closeReviewToolStripMenuItem.Enabled = false;
                    //Setting the "Saved status" as true in Reviewer.exe.config file
                    m_objBusinessLogic.SaveReviewSavedStatus();
                    // This message is shown once the preceding steps return without throwing and
                    // both SerializeReviewFile and SendMail report success.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Review closed successfully.", Choice.OK, IconType.Information);
                }
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "toolStripButton_CloseReview_Click", objException);              
            }
        }

        /// <summary>
        /// close form with confirmation
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        void toolStripButton_Close_Click(object sender, EventArgs e)
        {
            // Closing the form raises FormClosing, where the user must confirm; choosing No there
            // cancels this close.
            try
            {
                // Close raises FormClosing, whose handler asks the user to confirm before the form
                // shuts.
                this.Close();
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "toolStripButton_Close_Click", objException);
            }
        }

        /// <summary>
        /// The File &gt; Save menu item delegates to the toolbar handler, so both paths behave the
        /// same.
        /// </summary>
        void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu's sender is passed through; the toolbar handler does not use it.
            toolStripButton_Save_Click(sender, e);
        }

        /// <summary>
        /// File &gt; Close Review shares the full toolbar close sequence, including the
        /// mail-settings check.
        /// </summary>
        void closeReviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item forwards to the toolbar handler, so the checks and lockout are shared.
            toolStripButton_CloseReview_Click(sender, e);
        }

        /// <summary>
        /// File &gt; Exit goes through Close and therefore through the FormClosing confirmation.
        /// </summary>
        void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item forwards to the toolbar Exit handler.
            toolStripButton_Close_Click(sender, e);
        }

        /// <summary>
        /// This handler reloads the stored values, shows the dialog, validates the sender address
        /// and writes all four settings back into the executable's config file.
        /// </summary>
        void mailSettingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The config file is opened by executable path, the same file that
            // SaveReviewSavedStatus writes its Saved flag to, if it uses that file.
            try
            {
                //Opning config file to save mail settings
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                //getting SMTP server address from config file
                if (config.AppSettings.Settings["SMTPServer"] != null)
                {
                    // Each key is copied only when present; otherwise MailSetting keeps what
                    // GetMailSettingsFromConfigFile loaded at startup.
                    MailExaminer.Classes.MessageClass.MailSetting.SMTPServer = Convert.ToString(config.AppSettings.Settings["SMTPServer"].Value);
                }
                //getting SendersEmailAddress from config file
                if (config.AppSettings.Settings["SendersEmailAddress"] != null)
                {
                    // The sender address loaded here is what the dialog starts with.
                    MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress = Convert.ToString(config.AppSettings.Settings["SendersEmailAddress"].Value);
                }
                //getting Password from config file
                if (config.AppSettings.Settings["Password"] != null)
                {
                    // The settings section is kept encrypted; it is read back decrypted.
                    MailExaminer.Classes.MessageClass.MailSetting.Password = Convert.ToString(config.AppSettings.Settings["Password"].Value);
                }
                //getting Port from config file
                if (config.AppSettings.Settings["Port"] != null)
                {
                    // Port is kept as a string throughout; nothing here parses it.
                    MailExaminer.Classes.MessageClass.MailSetting.Port = Convert.ToString(config.AppSettings.Settings["Port"].Value);
                }
                //Showing MailSettings form
                MailSettings objMailSettings = new MailSettings(MailExaminer.Classes.MessageClass.MailSetting.SMTPServer, MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress, MailExaminer.Classes.MessageClass.MailSetting.Password, MailExaminer.Classes.MessageClass.MailSetting.Port);


                //Showing MailSettings form
                objMailSettings.ShowDialog();
                //If cancel clicked return to calling function.
                if (objMailSettings.m_blCancel)
                {
                    // On cancel, nothing is validated or written to the config file.
                    return;
                }
                //validating senders email address
                if (!m_objBusinessLogic.validateEmailSyntax(MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress))
                {
                    // The values validated and saved below are read from MessageClass.MailSetting
                    // after the dialog closes, not from the dialog object.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Sender's Email id is not valid.", Choice.OK, IconType.Information);
                    // All four settings are cleared together on a bad sender address, so
                    // MailSettingsEntered sees incomplete settings until valid ones are saved.
                    MailExaminer.Classes.MessageClass.MailSetting.SMTPServer = null;
                    // Clears the rejected address itself.
                    MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress = null;
                    // Clears the port along with the other settings.
                    MailExaminer.Classes.MessageClass.MailSetting.Port = null;
                    // Clears the password last; the config file is not touched on this path.
                    MailExaminer.Classes.MessageClass.MailSetting.Password = null;
                    // Returns before any config write, so the file keeps its previous values.
                    return;
                }
                //Check if SMTP server is null
                if (config.AppSettings.Settings["SMTPServer"] == null)
                {
                    //adding smtp server 
                    config.AppSettings.Settings.Add("SMTPServer", MailExaminer.Classes.MessageClass.MailSetting.SMTPServer);
                }
                else
                {
                    //Updating smtp server value
                    config.AppSettings.Settings["SMTPServer"].Value = MailExaminer.Classes.MessageClass.MailSetting.SMTPServer;
                }
                //Check if SendersEmailAddress is null
                if (config.AppSettings.Settings["SendersEmailAddress"] == null)
                {
                    //adding SendersEmailAddress 
                    config.AppSettings.Settings.Add("SendersEmailAddress", MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress);
                }
                else
                {
                    //Updating SendersEmailAddress value
                    config.AppSettings.Settings["SendersEmailAddress"].Value = MailExaminer.Classes.MessageClass.MailSetting.SenderEmailAddress;
                }
                //Check if Password is null
                if (config.AppSettings.Settings["Password"] == null)
                {
                    //adding Password 
                    config.AppSettings.Settings.Add("Password", MailExaminer.Classes.MessageClass.MailSetting.Password);
                }
                else
                {
                    //Updating Password
                    config.AppSettings.Settings["Password"].Value = MailExaminer.Classes.MessageClass.MailSetting.Password;
                }
                //Check if Port is null
                if (config.AppSettings.Settings["Port"] == null)
                {
                    //adding Port 
                    config.AppSettings.Settings.Add("Port", MailExaminer.Classes.MessageClass.MailSetting.Port);
                }
                else
                {
                    //Updating Port
                    config.AppSettings.Settings["Port"].Value = MailExaminer.Classes.MessageClass.MailSetting.Port;
                }
                //Keep the application settings, including the mail password, encrypted in the configuration file.
                if (!config.AppSettings.SectionInformation.IsProtected)
                {
                    // ProtectSection with the DPAPI provider encrypts appSettings only the first
                    // time through; later saves keep the section protected, so the file can be
                    // read back only where Windows can decrypt that data.
                    config.AppSettings.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                }
                //Saving ConfigFile
                config.Save(ConfigurationSaveMode.Modified);      
                //displaying message.
                Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Mail settings added successfully.", Choice.OK, IconType.Information);                
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "mailSettingsToolStripMenuItem1_Click", objException);
            }
        }

        #region UI Changes
        /// <summary>
        /// While true, CreateParams adds WS_EX_COMPOSITED; FrmMain_Shown turns it off once the form
        /// is first displayed.
        /// </summary>
        bool enableFormLevelDoubleBuffering = true;
        /// <summary>
        /// -1 marks that the base extended style has not been captured yet.
        /// </summary>
        int originalExStyle = -1;

        /// <summary>
        /// Supplies the window styles Windows uses when the handle is created or its styles are
        /// re-applied.
        /// </summary>
        protected override CreateParams CreateParams
        {
            // Each read builds a fresh CreateParams from the base, then adjusts only ExStyle.
            get
            {
                // The base style is captured once, on the first read, and restored when double
                // buffering is turned off.
                if (originalExStyle == -1)
                {
                    // This read of the base style happens before any composited bit is added to a
                    // returned copy.
                    originalExStyle = base.CreateParams.ExStyle;
                }
                // A new instance is taken so that the returned copy can be changed.
                CreateParams cp = base.CreateParams;
                // The branch is chosen from the current flag on every read, so a later style
                // refresh follows the flag's new value.
                if (enableFormLevelDoubleBuffering)
                {
                    // WS_EX_COMPOSITED makes Windows paint the form and all its child controls
                    // double-buffered, which cuts flicker while the many docked controls first
                    // draw.
                    cp.ExStyle |= 0x02000000; // Turn on WS_EX_COMPOSITED
                }
                else
                {
                    // Restores the style captured on first read, dropping the composited bit.
                    cp.ExStyle = originalExStyle;
                }
                // Windows applies these values when the handle is created or its styles are
                // refreshed.
                return cp;
            }
        }

        /// <summary>
        /// Clearing the flag only affects later reads of CreateParams; the window keeps
        /// WS_EX_COMPOSITED until its styles are re-read.
        /// </summary>
        private void TurnOffFormLevelDoubleBuffering()
        {
            // From now on, CreateParams returns the original extended style.
            enableFormLevelDoubleBuffering = false;
            // MaximizeBox is assigned after the flag is cleared, so if this assignment re-applies
            // the window styles, it picks up the original extended style.
            this.MaximizeBox = true;
        }

        /// <summary>
        /// Shown fires once, after the first display, which is the point where composited painting
        /// is dropped.
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            // Composited painting is kept only for the initial paint.
            TurnOffFormLevelDoubleBuffering();
        }
        #endregion

        /// <summary>
        /// Every close path, including Exit and the title bar, passes through this confirmation.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If showing the alert throws, e.Cancel stays at its incoming value and the exception
            // is logged.
            try
            {

                // Yes lets the close proceed; any other answer cancels it.
                if (DialogResult.Yes == Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Are you sure you want to close the application ?", Choice.YesNo, IconType.Question))
                {
                    // Setting false explicitly overrides any cancel set earlier.
                    e.Cancel = false;
                }
                else
                {
                    // The form stays open and the user returns to the review.
                    e.Cancel = true;
                }
            }
            catch (Exception objException)
            {
                //Logging exception in logfile and displaying message to user
                m_objLogFile.LogError(CLASS_NAME, "FrmMain_FormClosing", objException);
            }
        }
        #endregion
    
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; the grid controls are
            // children of the tab pages and are disposed with them by the base class.
            if (disposing && (components != null))
            {
                // Releases the components the designer registered in the container.
                components.Dispose();
            }
            // The base call disposes the form and its child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_toolStrip = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_CloseReview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Close = new System.Windows.Forms.ToolStripButton();
            this.panel_ItemCount = new System.Windows.Forms.Panel();
            this.label_AttachmentCnt = new System.Windows.Forms.Label();
            this.label_MailCnt = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage_Mail = new System.Windows.Forms.TabPage();
            this.tabPage_Attachment = new System.Windows.Forms.TabPage();
            this.panelTopMenu = new System.Windows.Forms.Panel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mailSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeReviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mailSettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_toolStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.panel_ItemCount.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.panelTopMenu.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.tabControl, 0, 3);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_toolStrip, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_ItemCount, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.panelTopMenu, 0, 0);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 4;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 481F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(784, 562);
            this.tableLayoutPanel_Main.TabIndex = 0;
            // 
            // panel_toolStrip
            // 
            this.panel_toolStrip.Controls.Add(this.toolStrip);
            this.panel_toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_toolStrip.Location = new System.Drawing.Point(1, 25);
            this.panel_toolStrip.Margin = new System.Windows.Forms.Padding(0);
            this.panel_toolStrip.Name = "panel_toolStrip";
            this.panel_toolStrip.Size = new System.Drawing.Size(782, 28);
            this.panel_toolStrip.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Save,
            this.toolStripSeparator1,
            this.toolStripButton_CloseReview,
            this.toolStripSeparator2,
            this.toolStripButton_Close});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(782, 28);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButton_Save
            // 
            this.toolStripButton_Save.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Save.Image")));
            this.toolStripButton_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Save.Name = "toolStripButton_Save";
            this.toolStripButton_Save.Size = new System.Drawing.Size(51, 25);
            this.toolStripButton_Save.Text = "Save";
            this.toolStripButton_Save.Click += new System.EventHandler(this.toolStripButton_Save_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripButton_CloseReview
            // 
            this.toolStripButton_CloseReview.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_CloseReview.Image")));
            this.toolStripButton_CloseReview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_CloseReview.Name = "toolStripButton_CloseReview";
            this.toolStripButton_CloseReview.Size = new System.Drawing.Size(96, 25);
            this.toolStripButton_CloseReview.Text = "Close Review";
            this.toolStripButton_CloseReview.Click += new System.EventHandler(this.toolStripButton_CloseReview_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripButton_Close
            // 
            this.toolStripButton_Close.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Close.Image")));
            this.toolStripButton_Close.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Close.Name = "toolStripButton_Close";
            this.toolStripButton_Close.Size = new System.Drawing.Size(45, 25);
            this.toolStripButton_Close.Text = "Exit";
            this.toolStripButton_Close.Click += new System.EventHandler(this.toolStripButton_Close_Click);
            // 
            // panel_ItemCount
            // 
            this.panel_ItemCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.panel_ItemCount.Controls.Add(this.label_AttachmentCnt);
            this.panel_ItemCount.Controls.Add(this.label_MailCnt);
            this.panel_ItemCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_ItemCount.Location = new System.Drawing.Point(1, 54);
            this.panel_ItemCount.Margin = new System.Windows.Forms.Padding(0);
            this.panel_ItemCount.Name = "panel_ItemCount";
            this.panel_ItemCount.Size = new System.Drawing.Size(782, 25);
            this.panel_ItemCount.TabIndex = 1;
            // 
            // label_AttachmentCnt
            // 
            this.label_AttachmentCnt.AutoSize = true;
            this.label_AttachmentCnt.Location = new System.Drawing.Point(357, 4);
            this.label_AttachmentCnt.Name = "label_AttachmentCnt";
            this.label_AttachmentCnt.Size = new System.Drawing.Size(110, 15);
            this.label_AttachmentCnt.TabIndex = 1;
            this.label_AttachmentCnt.Text = "Attachment count :";
            // 
            // label_MailCnt
            // 
            this.label_MailCnt.AutoSize = true;
            this.label_MailCnt.Location = new System.Drawing.Point(12, 4);
            this.label_MailCnt.Name = "label_MailCnt";
            this.label_MailCnt.Size = new System.Drawing.Size(70, 15);
            this.label_MailCnt.TabIndex = 0;
            this.label_MailCnt.Text = "Mail count :";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage_Mail);
            this.tabControl.Controls.Add(this.tabPage_Attachment);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(1, 80);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(0, 0);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(782, 481);
            this.tabControl.TabIndex = 0;
            // 
            // tabPage_Mail
            // 
            this.tabPage_Mail.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Mail.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_Mail.Name = "tabPage_Mail";
            this.tabPage_Mail.Size = new System.Drawing.Size(774, 453);
            this.tabPage_Mail.TabIndex = 0;
            this.tabPage_Mail.Text = "Mails";
            this.tabPage_Mail.UseVisualStyleBackColor = true;
            // 
            // tabPage_Attachment
            // 
            this.tabPage_Attachment.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Attachment.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_Attachment.Name = "tabPage_Attachment";
            this.tabPage_Attachment.Size = new System.Drawing.Size(774, 453);
            this.tabPage_Attachment.TabIndex = 1;
            this.tabPage_Attachment.Text = "Attachments";
            this.tabPage_Attachment.UseVisualStyleBackColor = true;
            // 
            // panelTopMenu
            // 
            this.panelTopMenu.Controls.Add(this.menuStrip);
            this.panelTopMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopMenu.Location = new System.Drawing.Point(1, 1);
            this.panelTopMenu.Margin = new System.Windows.Forms.Padding(0);
            this.panelTopMenu.Name = "panelTopMenu";
            this.panelTopMenu.Size = new System.Drawing.Size(782, 23);
            this.panelTopMenu.TabIndex = 3;
            // 
            // menuStrip
            // 
            this.menuStrip.AutoSize = false;
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mailSettingsToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(782, 23);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // mailSettingsToolStripMenuItem
            // 
            this.mailSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.closeReviewToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.mailSettingsToolStripMenuItem.Name = "mailSettingsToolStripMenuItem";
            this.mailSettingsToolStripMenuItem.Size = new System.Drawing.Size(37, 19);
            this.mailSettingsToolStripMenuItem.Text = "File";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // closeReviewToolStripMenuItem
            // 
            this.closeReviewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeReviewToolStripMenuItem.Image")));
            this.closeReviewToolStripMenuItem.Name = "closeReviewToolStripMenuItem";
            this.closeReviewToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.closeReviewToolStripMenuItem.Text = "Close Review";
            this.closeReviewToolStripMenuItem.Click += new System.EventHandler(this.closeReviewToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mailSettingsToolStripMenuItem1});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 19);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // mailSettingsToolStripMenuItem1
            // 
            this.mailSettingsToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("mailSettingsToolStripMenuItem1.Image")));
            this.mailSettingsToolStripMenuItem1.Name = "mailSettingsToolStripMenuItem1";
            this.mailSettingsToolStripMenuItem1.Size = new System.Drawing.Size(142, 22);
            this.mailSettingsToolStripMenuItem1.Text = "Mail Settings";
            this.mailSettingsToolStripMenuItem1.Click += new System.EventHandler(this.mailSettingsToolStripMenuItem1_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = CLASS_NAME;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrinoVex MailXaminer Reviewer";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_toolStrip.ResumeLayout(false);
            this.panel_toolStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panel_ItemCount.ResumeLayout(false);
            this.panel_ItemCount.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.panelTopMenu.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
