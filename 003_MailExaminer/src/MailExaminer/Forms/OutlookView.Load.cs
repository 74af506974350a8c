/*
 * Sets up the main form when it loads and holds the handlers the form attaches to its mails list.
 * The load handler reads release-build and indexing flags from the application configuration and
 * sizes the window to the screen. It restores a saved font and language from files in the
 * application destination folder and checks the license. It then builds the mails list over an
 * empty mails table, loads icon and category mappings from XML files beside the executable, and
 * enables the case menus if saved cases exist. Mails list events call back into form methods for
 * export, evidence-list adds and images. A timer handler reads CPU usage on a worker thread and
 * marshals the result to the UI thread. CreateAppDirectory sets the shared destination path that
 * the load handler uses to find the saved font and language files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Timers;

using MailExaminer.UserControls;
using MailExaminer.Forms;
using System.Data.OleDb;
using Logger;
using MailExaminer.Classes;
using System.Configuration;
using System.Security.Policy;
using PrinoVexLicenseGenerater;
using Microsoft.Win32;
using SysLicensGeneration;
using constants = MailExaminer.Classes.MessageClass.constants;
namespace MailExaminer.Forms
{
    public partial class OutlookView : GalneVan.Tools.SysForm.SysForm
    {
        /// <summary>
        /// Every step runs inside one try block, so an exception at any step is logged and all
        /// later steps are skipped. The DLL registration at the end is skipped too, and the form is
        /// shown only partly set up.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]          
        private void OutlookView_Load(object sender, EventArgs e)
        {
            try
            {
                // Writes the product name and version through the error log with empty class and
                // method names, so the log records which build is running.
                m_objLogFile.LogError("", "", MessageClass.str_ProductName + " " + MessageClass.str_ProductVersion);
                lblSelectedFileName.Text = "";

                lblTotalFilesCount.Font = new Font(lblTotalFilesCount.Font, FontStyle.Bold);
                lblSelectedFile.Font = new Font(lblTotalFilesCount.Font, FontStyle.Bold);

                //***This is added for showing license on app load.
                if (ConfigurationManager.AppSettings[MailExaminer.Classes.MessageClass.constants.ConfigAttributes.RELEASE_BUILD] != null)
                {
                    // This runs before CheckLicenseStatusAndPromptUserAccordingly, which passes
                    // ReleaseBuild to the activation dialog. If the key is missing, the field
                    // keeps its earlier value. If the value does not parse, for example "yes",
                    // TryParse sets it to false.
                    bool.TryParse(ConfigurationManager.AppSettings[MailExaminer.Classes.MessageClass.constants.ConfigAttributes.RELEASE_BUILD], out ReleaseBuild);
                }

                //Maximise the appliction window on laod
                this.Size = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size;
                // Uses the primary screen's working area, so the window fills the screen minus the
                // taskbar. It sets size and location directly instead of changing the window
                // state.
                this.Location = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Location;


                this.Text = MessageClass.str_ProductName + " " + MessageClass.str_ProductVersion;

                // Trimming the trailing backslash and adding one gives the same result whether or
                // not the stored path ends in a separator. For example, "C:\Data\" and "C:\Data"
                // both become "C:\Data\<font file>". This runs before the mails list is created,
                // so MailsList receives the restored m_font.
                ApplyPreviouslySavedFont(MessageClass.str_AppDestinationPathWithoutCase.TrimEnd('\\') + "\\" + MessageClass.str_Serialized_FontFileName);
                // The language file path is built the same way as the font path. A missing file
                // leaves the current language unchanged.
                ApplyPreviouslySavedLanguage(MessageClass.str_AppDestinationPathWithoutCase.TrimEnd('\\') + "\\" + MessageClass.str_Serialized_LanguageFileName);
                // Runs before the rest of the UI is built. If the user cancels an activation
                // dialog, the process is killed and no further setup takes place.
                CheckLicenseStatusAndPromptUserAccordingly();

                //set indexing in process property
                if (ConfigurationManager.AppSettings[MailExaminer.Classes.MessageClass.constants.ConfigAttributes.INDEXING_IN_PROCESS] != null)
                {
                    // Same parsing rule as ReleaseBuild: a value that cannot be parsed becomes
                    // false.
                    bool.TryParse(ConfigurationManager.AppSettings[MailExaminer.Classes.MessageClass.constants.ConfigAttributes.INDEXING_IN_PROCESS], out IndexingInProcess);
                    // The business logic manager is told the flag only when the key exists.
                    // Otherwise the manager keeps whatever setting it already has.
                    m_objBusinessLogic.SetIndexingInProcessPropertyOfManager(IndexingInProcess);
                }

                //Initially navigate to mails panel
                exNavigationBar.SelectedPanel = exNavigationPanel_Mails;
                // The context string matches the panel's name.
                // m_objMailsList_EnableAddToEvidenceListEvent compares this string with
                // "exNavigationPanel_EvidenceList", and the add-to-evidence handlers pass it on to
                // AddToEvidenceList.
                MessageClass.m_strCurrentContext = "exNavigationPanel_Mails";

                //Set colors of tool strip bars
                toolStrip1.BackColor = Color.FromArgb(228, 237, 254);
                ImportReviewtoolStripMenuItem.Image = Properties.Resources.import_review;
                recentCasesToolStripMenuItem1.Image = Properties.Resources.recent_case;
                // The loading label's text colour is set to the same colour as the tool strip
                // background.
                toolStripProgressLoading.ForeColor = toolStrip1.BackColor;

                menuStrip1.BackColor = Color.FromArgb(191, 219, 255);

                // Gives the left (folder) panel a starting width of 260 pixels. The mails list
                // then fills the right panel.
                splitContainer1.SplitterDistance = 260;

                //Initialize Mails List
                m_objMailsList = new MailExaminer.UserControls.MailsList(m_objBusinessLogic, m_font, m_objSYSLocal);
                // Handlers are attached before the grid is bound, so every event the list raises
                // from here on reaches the form.
                registerMailListEvents();
                m_objMailsList.Dock = DockStyle.Fill;
                splitContainer1.Panel2.Controls.Add(m_objMailsList);

                // The current dt_Mails is passed in, and the returned table replaces the field.
                // That result is what gets bound to the grid at the next step.
                dt_Mails = m_objBusinessLogic.GetBlankMailsDataTable(dt_Mails);

                //Add and bind grid columns 
                AddColumnsToMailListDataGridView();
                // Columns are added before binding so the grid already has its configured columns
                // when the empty table is attached.
                m_objMailsList.BindDataTableToDataGridView(dt_Mails);

                //Apply settings on DataGrid columns
                m_objMailsList.OnDataBindingComplete();

                // The header checkbox is disabled because the bound table has no rows yet.
                m_objMailsList.DisableHeaderCheckBox();


                //Load FileExtensions And Their Category
                m_objBusinessLogic.LoadFileExtensionsAndTheirCategory();

                // This width is set again after the mail settings are loaded. The later value, the
                // width of pnlProgressBar, is the one that remains.
                toolStripProgressBar_Scan.Width = splitContainer1.Panel1.Width;

                // The three mapping files are read from the XML folder next to the running
                // assembly. A missing file raises an exception and stops the rest of the load.
                m_objBusinessLogic.LoadAttachmentCategoryAndIcon(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\XML\\AttachmentCategoryIconMapping.xml");
                m_objBusinessLogic.LoadSupportedSourceTypesAndIcon(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\XML\\ReadersAndTheirIcons.xml");
                m_objBusinessLogic.LoadSupportedDestinationTypesAndIcon(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\XML\\WritersAndTheirIcons.xml");
                // imageListTreeView is passed by ref, so the call may replace the instance. The
                // binding and the copy that follow use whatever the field holds afterwards.
                m_objBusinessLogic.AddCategoryImagesToImageList(ref imageListTreeView);

                m_objBusinessLogic.BindImageListToAttachmentsTreeView(treeView_Attachments, imageListTreeView);
                m_objBusinessLogic.CopyImageList(imageListTreeView);

                GetMailSettingsFromConfigFile();
                toolStripProgressBar_Scan.Width = pnlProgressBar.Width;

                // The Open Case and Recent Cases menu items are enabled only when saved cases
                // already exist in the database, and disabled otherwise.
                bool status = m_objBusinessLogic.IsThereAnySavedCaseInDB();

                //if there are any records in saved_cases then enable 'Open Case' and 'Recent File Open' options

                if (status == true)
                {
                    openCaseToolStripMenuItem.Enabled = true;
                    recentCasesToolStripMenuItem1.Enabled = true;
                }
                else
                {
                    openCaseToolStripMenuItem.Enabled = false;
                    recentCasesToolStripMenuItem1.Enabled = false;
                }

                //Set tool strip fonts
                lblTotalFilesCount.Font = new Font(lblTotalFilesCount.Font, FontStyle.Bold);
                // Status-strip labels are made bold and coloured MidnightBlue. Each new Font is
                // built from the label's current font, so the size and family from the restored
                // font are kept.
                lblTotalFilesCount.ForeColor = Color.MidnightBlue;

                lblSelectedFile.Font = new Font(lblSelectedFile.Font, FontStyle.Bold);
                lblSelectedFile.ForeColor = Color.MidnightBlue;

                toolStripProgressLoading.Font = new Font(toolStripProgressLoading.Font, FontStyle.Bold);

                lblIndexingPercentage.Font = new Font(lblIndexingPercentage.Font, FontStyle.Bold);
                lblIndexingPercentage.ForeColor = Color.MidnightBlue;

                toolStripStatus_Scan.Font = new Font(toolStripStatus_Scan.Font, FontStyle.Bold);
                toolStripStatus_Scan.ForeColor = Color.MidnightBlue;



                #region Regsiter dlls


                // The DLL path is built with the same trim-and-append rule as the settings files.
                // This is the last step, so it does not run if any earlier step threw.
                m_objBusinessLogic.Registar_Dlls(MessageClass.str_DynamicDllsPath.TrimEnd('\\') + "\\" + MessageClass.str_kryptDllName);

                #endregion


            }
            catch (Exception objException)
            {
                // The exception is logged and not rethrown, so the form still opens.
                m_objLogFile.LogError(CLASS_NAME, "OutlookView_Load", objException);
            }

        }

        #region MailsList Events

        /// <summary>
        /// Registers the handlers of the Mails List events.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void registerMailListEvents()
        {
            // Attaches five handlers. Each one forwards a MailsList event to the matching method
            // in this form.
            m_objMailsList.e_ExportCheckedItems += new MailsList.ExportCheckedItems(m_objMailsList_e_ExportCheckedItems);
            m_objMailsList.AddSelectedItemsToEvidenceListEvent += new MailsList.AddSelectedItemsToEvidenceListDelegate(m_objMailsList_AddSelectedItemsToEvidenceListEvent);
            m_objMailsList.AddCurrentItemToEvidenceListEvent += new MailsList.AddCurrentItemToEvidenceListDelegate(m_objMailsList_AddCurrentItemToEvidenceListEvent);
            m_objMailsList.GetImageEvent += new MailsList.GetImageDelegate(m_objMailsList_GetImageEvent);
            m_objMailsList.EnableAddToEvidenceListEvent += new MailsList.EnableAddToEvidenceListDelegate(m_objMailsList_EnableAddToEvidenceListEvent);
        }

        /// <summary>
        /// Checks whether the folder with the given unique ID is still being processed.
        /// (Cascaded from Mails List)
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private bool m_objMailsList_IsFolderInProcessingModeEvent(string UniqueFolderID)
        {
            // Returns true only when the node is found, its tag shows processing, and its count is
            // not yet shown. An empty ID, a missing node, or a node whose count is already shown
            // all give false.
            bool showProcessing = false;

            try
            {
                if (!string.IsNullOrEmpty(UniqueFolderID))
                {
                    // Looks up the folder node in trvFolder by its unique ID.
                    TreeNode nodeToBeChanged = m_objBusinessLogic.FindTreeNodeByPath(trvFolder, UniqueFolderID, true);

                    if (nodeToBeChanged != null)
                    {
                        // The node's tag must hold a BusinessLogic.NodeDetails. Any other type
                        // throws InvalidCastException, which is caught and logged, and the method
                        // returns false.
                        BusinessLogic.NodeDetails obj = (BusinessLogic.NodeDetails)(nodeToBeChanged.Tag);
                        if (obj.isProcessingShown == true)
                        {
                            if (obj.isCountShown == true)
                            {
                                showProcessing = false;//already processed
                            }
                            else
                            {
                                showProcessing = true;//under process
                            }
                        }
                    }
                    else
                    {
                        // A missing node is logged with its ID, and the method reports
                        // not-processing.
                        m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_IsFolderInProcessingModeEvent", "Unable to find treeNode UniqueFolderID:'" + UniqueFolderID + "'");
                    }
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_IsFolderInProcessingModeEvent", objException);
            }

            return showProcessing;
        }


        /// <summary>
        /// Ocuurs when User clicks on "Add To Evidence List" Button.
        /// (Cascaded from Mails List)
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void m_objMailsList_EnableAddToEvidenceListEvent()
        {
            // The in-progress flag is cleared on every call. The add-to-evidence controls are
            // re-enabled only when the evidence list panel is not the current context.
            MessageClass.IsAddToEvidenceisGoingOn = false;
            if (MessageClass.m_strCurrentContext != "exNavigationPanel_EvidenceList")
            {
                EnableAddToEvidence();
            }
        }

        /// <summary>
        /// Ocuurs when User wants an Image from EvidenceList.
        /// (Cascaded from Mails List)
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private Image m_objMailsList_GetImageEvent(ContextMenuClass.RequiredImage objImageRequired)
        {
            // Stays null if GetImage throws, so callers must handle a null image.
            Image objTemp = null;

            try
            {
                objTemp = GetImage(objImageRequired);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_GetImageEvent", objException);
            }

            return objTemp;
        }

        /// <summary>
        /// Occurs when user adds a file to the Evidence List by clicking on the 'Add to Evidence List' button of the Item View.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        /// <remarks>
        /// None
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void m_objMailsList_AddCurrentItemToEvidenceListEvent()
        {
            try
            {
                //Call this function to add file to evidence list.
                AddToEvidenceList(false, MessageClass.m_strCurrentContext);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "m_objMailsList_AddCurrentItemToEvidenceListEvent", objException);
            }

        }

        /// <summary>
        /// Occurs when user add a/ many file to the Evidence List by selecting them from the MailsList 
        /// and clicking on the 'Add to Evidence List' button of the context menu.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        /// <remarks>
        /// None
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void m_objMailsList_AddSelectedItemsToEvidenceListEvent()
        {
            //Call this function to add file to evidence list.
            AddToEvidenceList(true, MessageClass.m_strCurrentContext);        
        }

        #endregion

        #region Details After Every Five Second

        /// <summary>
        /// When ever the time get elapsed for the object UsageTimer, this method updates the CPU usage on the tool strip
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]         
        private void objUsageTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each Elapsed event starts a new thread that reads CPU usage, so the timer's thread
            // is not held up by the reading.
            try
            {
                //Starting a seperate thread to update the cpu usage
                System.Threading.Thread objCpuThread;
                objCpuThread = new System.Threading.Thread(UpdateCpuUsagePercentage);
                objCpuThread.Start();
            }
            catch (Exception objexception)
            {
                m_objLogFile.LogError(CLASS_NAME, "objUsageTimer_Elapsed", objexception);
            }

        }

        ///<summary>
        /// Loads the percentage of CPU usage for the current instance.
        ///</summary> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void UpdateCpuUsagePercentage()
        {
            try
            {
                string CpuUsage;
                // The usage arrives as text. TryParse turns it into a whole number, so "12.5", an
                // empty string or null all become 0 and the label shows "0 %".
                m_objBusinessLogic.GetCurrentUsage(out CpuUsage);
                int CpuUsgae = 0;
                Int32.TryParse(CpuUsage, out CpuUsgae);
                SetCurrentCpuUsage(CpuUsgae.ToString());
            }
            catch (Exception objexception)
            {
                m_objLogFile.LogError(CLASS_NAME, "UpdateCpuUsage", objexception);
            }
        }

        /// <summary>
        /// Use to set current CPU usage on the MenuStrip.(Nq-184)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void SetCurrentCpuUsage(string CpuUsage)
        {
            try
            {
                // On the worker thread InvokeRequired is true, and Invoke calls this same method
                // on the UI thread, where it is false and the label is set. Invoke blocks the
                // worker thread until the UI thread has run the update.
                if (this.InvokeRequired)
                {
                    this.Invoke(new RefreshCpuPercentageDelegate(SetCurrentCpuUsage), new object[] { CpuUsage });
                }
                else
                {
                    // For example, a usage of 37 shows as "37 %".
                    lblMonitor.Text = CpuUsage + " %";
                }

            }
            catch (Exception objexception)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetCurrentCpuUsage", objexception);
            }
        }
        #endregion Details After Every Five Second


        #region License Information And Logic

        /// <summary>
        /// Reads the license status and shows an alert for each non-valid status. For DemoExpired,
        /// Expired, Invalid and Error it opens the activation dialog, and if the user cancels, the
        /// running process is found by name and killed. Any other dialog result lets the load
        /// continue. Only Demo and Valid set IsDemoVersion; the other cases leave it as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]                 
        private void CheckLicenseStatusAndPromptUserAccordingly()
        {
            try
            {


                // The executing assembly's simple name is used as the process name, so the kill
                // calls target this application's own process.
                string strprocessName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                SysActivation objActivation = null;

                LicenseStatus status = SysLicenseUtil.GetLicenseStatus();

                int remainingdays = SysLicenseUtil.GetRemainingDays();
                DateTime ActivationDate = SysLicenseUtil.GetActivationDate();

                switch (status)
                {
                    case LicenseStatus.Demo:

                        // The remaining days are put straight into the text. For example, 7 gives
                        // "Demo version will expire in 7 days."
                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Demo version will expire in " + remainingdays + " days."
               , PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Alert);

                        MessageClass.IsDemoVersion = true;
                        break;

                    case LicenseStatus.DemoExpired:

                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Demo version has expired."
                             , PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Alert);

                        // The activation dialog receives the localisation object and the
                        // ReleaseBuild flag read from configuration.
                        objActivation = new SysActivation(m_objSYSLocal, ReleaseBuild);


                        if (objActivation.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            PrinoVex.Gadgets.Util.FindAndKillProcess(strprocessName);
                        }
                        break;

                    case LicenseStatus.Valid:
                        // The activation button and menu item are disabled only when the license
                        // is valid.
                        toolStripButtonActivate.Enabled = false;//disable after activation
                        activateProductToolStripMenuItem1.Enabled = false;
                        MessageClass.IsDemoVersion = false;
                        break;

                    case LicenseStatus.Expired:

                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Full version license has expired."
                       , PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Alert);

                        objActivation = new SysActivation(m_objSYSLocal, ReleaseBuild);


                        if (objActivation.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            PrinoVex.Gadgets.Util.FindAndKillProcess(strprocessName);
                        }
                        break;
                    case LicenseStatus.Invalid:


                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Invalid license."
               , PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Alert);

                        objActivation = new SysActivation(m_objSYSLocal, ReleaseBuild);


                        if (objActivation.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            PrinoVex.Gadgets.Util.FindAndKillProcess(strprocessName);
                        }
                        break;

                    case LicenseStatus.Error:

                        PrinoVex.Gadgets.Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Unable to update license."
                              , PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.Alert);

                        // Unlike the other activation cases, this one passes true as the second
                        // argument instead of ReleaseBuild.
                        objActivation = new SysActivation(m_objSYSLocal, true);

                       
                        if (objActivation.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            PrinoVex.Gadgets.Util.FindAndKillProcess(strprocessName);
                        }
                        break;
                } 

            }
            catch (Exception objexception)
            {
                // Any failure while checking the license is logged, and the load continues with
                // IsDemoVersion unchanged.
                m_objLogFile.LogError(CLASS_NAME, "CheckLicenseStatusAndPromptUserAccordingly", objexception);
            }
        }
       
        #endregion

        #region User Settings

        /// <summary>
        /// A missing file changes nothing and logs nothing. If the file exists but deserialises to
        /// null, the thrown exception is caught by this method's own handler and only logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        internal void ApplyPreviouslySavedFont(string FilePath)
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    Font objTemp = m_objBusinessLogic.DeserializeFont(FilePath);

                    if (objTemp != null)
                    {
                        // The font is stored in three places: the form field that is later passed
                        // to MailsList, the form's controls, and the shared MessageClass copy that
                        // other code reads.
                        m_font = objTemp;
                        m_objBusinessLogic.SetFont(m_font, this.Controls);
                        MessageClass.m_font = m_font;
                    }
                    else
                    {
                        throw new Exception("Font object is null after deserialization.");
                    }
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "ApplyPreviouslySavedFont", objException);
            }
        }

        /// <summary>
        /// Same pattern as the font: a missing file is ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        internal void ApplyPreviouslySavedLanguage(string FilePath)
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    string LanguageCode = m_objBusinessLogic.DeserializeLanguage(FilePath);

                    // A null or empty language code is treated as a failed read. It is logged and
                    // the current language stays in place.
                    if (!String.IsNullOrEmpty(LanguageCode))
                    {
                        ApplyLanguage(LanguageCode);
                    }
                    else
                    {
                        throw new Exception("Language object is null after deserialization.");
                    }
                }

            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "ApplyPreviouslySavedLanguage", objException);
            }
        }

        #endregion User Settings

        #region DataGrid Columns

        /// <summary>
        /// Adds columns to DataGridView in Mails List.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        /// <remarks>
        /// None
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        internal void AddColumnsToMailListDataGridView()
        {
            try
            {
                // Nothing happens if the mails list has not been created yet.
                if (m_objMailsList != null)
                {
                    // Existing rows are cleared before columns are added. Each call passes the
                    // data column name, the header text, the cell type and a flag. The flag is
                    // true for 8 of the 14 columns (SELECT_ALL, ATTACHMENT, SUBJECT, FROM, TO,
                    // SENT, RECEIVED and SIZE). The ID and full-mail-ID columns use their data
                    // column name as their header.
                    m_objMailsList.ClearGridViewRows();

                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.ID, constants.MailsDTCols.ID, MailsList.ColumnType.TextBox, false);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.SELECT_ALL, "", MailsList.ColumnType.Checkbox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.MAIL, "", MailsList.ColumnType.Image, false);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.ATTACHMENT, "", MailsList.ColumnType.Image, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.SUBJECT, constants.MailsGridColDispNames.SUBJECT, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.FROM, constants.MailsGridColDispNames.FROM, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.TO, constants.MailsGridColDispNames.TO, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.SENT, constants.MailsGridColDispNames.SENT, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.RECEIVED, constants.MailsGridColDispNames.RECEIVED, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.SIZE, constants.MailsGridColDispNames.SIZE, MailsList.ColumnType.TextBox, true);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.COMPLETE_MAIL_ID, constants.MailsDTCols.COMPLETE_MAIL_ID, MailsList.ColumnType.TextBox, false);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.REVIEW_STATUS, constants.MailsGridColDispNames.REVIEW_STATUS, MailsList.ColumnType.TextBox, false);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.IMPORTANCE, constants.MailsGridColDispNames.IMPORTANCE, MailsList.ColumnType.Checkbox, false);
                    m_objMailsList.AddColumnsToDataGridView(constants.MailsDTCols.COMMENTS, constants.MailsGridColDispNames.COMMENTS, MailsList.ColumnType.TextBox, false);
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddColumnsToMailListDataGridView", objException);
            }
        }

        /// <summary>
        /// Adds columns to DataGridView in Attachments List.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        /// <remarks>
        /// None.
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        internal void AddColumnsToAttachmentListDataGrid()
        {
            try
            {
                // There is no null check here, so if the attachments list has not been created,
                // the resulting exception is caught and logged. Of the 15 columns added, 7 get a
                // true flag (select, icon, name, mail subject, date, source file and size). The
                // rest, including the ID and embedded-attachment columns, get false.
                m_objAttachmentList.cleardataGridView_AttachmentsItems();
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.SELECT_ALL, "", AttachmentsList.ColumnType.Checkbox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.ATTACHMENT_ICON, "", AttachmentsList.ColumnType.Image, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.ATTACHMENT_NAME, constants.AttachmentsGridColDispNames.ATTACHMENT_NAME, AttachmentsList.ColumnType.TextBox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.MAIL_SUBJECT, constants.AttachmentsGridColDispNames.MAIL_SUBJECT, AttachmentsList.ColumnType.TextBox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.EXTENSION, constants.AttachmentsDTCols.EXTENSION, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.DATE_TIME, constants.AttachmentsGridColDispNames.DATE_TIME, AttachmentsList.ColumnType.TextBox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.SOURCE_FILE_NAME, constants.AttachmentsGridColDispNames.SOURCE_FILE_NAME, AttachmentsList.ColumnType.TextBox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.ATTACHMENT_SIZE, constants.AttachmentsGridColDispNames.ATTACHMENT_SIZE, AttachmentsList.ColumnType.TextBox, true);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, constants.AttachmentsDTCols.ATTACHMENT_ID_CLASS_OBJECT, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.COMPLETE_MAIl_ID, constants.AttachmentsDTCols.COMPLETE_MAIl_ID, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, constants.AttachmentsDTCols.COMPLETE_ATTACHMENT_ID, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.REVIEW_STATUS, constants.AttachmentsGridColDispNames.REVIEW_STATUS, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.IMPORTANCE, constants.AttachmentsGridColDispNames.IMPORTANCE, AttachmentsList.ColumnType.Checkbox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.COMMENTS, constants.AttachmentsGridColDispNames.COMMENTS, AttachmentsList.ColumnType.TextBox, false);
                m_objAttachmentList.AddColumnsToDataGridView(constants.AttachmentsDTCols.EMBEDED_ATTACHMENT, constants.AttachmentsDTCols.EMBEDED_ATTACHMENT, AttachmentsList.ColumnType.TextBox, false);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddColumnsToAttachmentListDataGrid", objException);
            }
        }

        #region Export Checked Mails


        /// <summary>
        /// Occurs when the user wants to export the checked items from the mails list DataGrid
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        /// <remarks>
        /// None
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        private void m_objMailsList_e_ExportCheckedItems()
        {
            // Reuses the toolbar Export click handler with a null sender and null event arguments,
            // so that handler must work without either.
            toolStripBtn_Export_Click(null, null);
        }

        #endregion

        #endregion DataGrid Columns

        #region CreateNoPreViewAvailable

        /// <summary>
        /// Writes the NoPreviewAvailable.gif image into the Images folder of the application path.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        public bool CreateNoPreViewAvailable()
        {
            try
            {
                // The image bytes held in MessageClass are written to disk unchanged.
                byte[] tempbyte = MessageClass.NoPreviewAvailableBytes;

                // The Images folder next to the executable is created if it does not exist.
                if (!System.IO.Directory.Exists(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Images"))
                {
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Images");
                }

                // FileMode.Create replaces any existing file, so the image is rewritten on every
                // call. The method returns true after writing and false if any step throws.
                FileStream strm = new FileStream(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif", FileMode.Create);
                strm.Write(tempbyte, 0, tempbyte.Length);
                strm.Close();
                return true;
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateNoPreViewAvailable", objException);
                return false;
            }
        }

        #endregion CreateNoPreViewAvailable

        #region CreateAppDirectory

        /// <summary>
        /// Created an application destination diretory.
        /// </summary>
        /// <exception cref="">
        /// None
        /// </exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]           
        public bool CreateAppDirectory()
        {
            try
            {
                // Builds a vendor folder under the current user's roaming application data
                // directory and creates it if it is missing.
                string temp = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "BRASATRO");

                if (!System.IO.Directory.Exists(temp))
                {
                    System.IO.Directory.CreateDirectory(temp);
                }

                // The product folder sits one level under the vendor folder in the roaming
                // application data directory. For example, <AppData>\BRASATRO\MailXaminer.
                temp = temp.TrimEnd('\\') + "\\MailXaminer";
                // Both branches set the same four shared path fields and return true. Only the
                // branch for a folder that already existed calls RefreshAppConfigFile. If an
                // exception occurs, false is returned, and the fields may be left unset.
                if (!System.IO.Directory.Exists(temp))
                {
                    System.IO.Directory.CreateDirectory(temp);

                    MessageClass.str_AppDestinationPath = temp;

                    // The database and log database paths are the destination folder joined to
                    // their file names with a backslash. str_AppDestinationPathWithoutCase is the
                    // value the load handler uses to locate the saved font and language files.
                    MessageClass.str_DataBasePath = MessageClass.str_AppDestinationPath + "\\" + MessageClass.str_DataBaseName;
                    MessageClass.str_LogDBPath = MessageClass.str_AppDestinationPath + "\\" + MessageClass.str_LogDBName;
                    MessageClass.str_AppDestinationPathWithoutCase = MessageClass.str_AppDestinationPath;
                    return true;
                }
                else
                {
                    MessageClass.str_AppDestinationPath = temp;

                    MessageClass.str_DataBasePath = MessageClass.str_AppDestinationPath + "\\" + MessageClass.str_DataBaseName;
                    MessageClass.str_LogDBPath = MessageClass.str_AppDestinationPath + "\\" + MessageClass.str_LogDBName;
                    MessageClass.str_AppDestinationPathWithoutCase = MessageClass.str_AppDestinationPath;

                    // Runs only when the folder was already there, passing the destination folder
                    // path.
                    RefreshAppConfigFile(temp);
                    return true;
                }
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateAppDirectory", objException);
                return false;
            }
        }

        #endregion

    }//end_class OutlookView
}//emd_namespace MailExaminer.Forms
