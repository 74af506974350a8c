/*
 * Shows the export settings dialog: an output format list, a naming-convention drop-down, a
 * destination folder and three option check boxes. The two Fill methods load the format list and
 * the naming conventions. The OK handler checks that a format and a destination are chosen, copies
 * the choices into the public fields and closes the form. Cancel only sets m_blCanceled and
 * closes. The check box handlers keep the merge box usable only while hierarchy or top folder is
 * ticked. Browse also writes the chosen path into the shared MessageClass.str_ExportDestPath.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Logger;
using SYSLocalLibrary;
using MailExaminerManager;

using MailExaminer;
using MailExaminer.Classes;

using GalneVan.Tools.SysForm;
using Gadgets = PrinoVex.Gadgets;

namespace MailExaminer.Forms
{
    public partial class ExportOptions : SysForm
    {
        #region Member Variables
        /// <summary>
        /// Used as the class name in every log entry, and as the method name in both constructors'
        /// log entries.
        /// </summary>
        public const string CLASS_NAME = "ExportOptions";

        public delegate void ExportDriveFullInfo();

        /// <summary>
        /// Static, so every instance of this form writes to the same logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");

        /// <summary>
        /// Only the Cancel button sets this to true. Closing the form any other way, including OK,
        /// leaves it false.
        /// </summary>
        public bool m_blCanceled = false;

        /// <summary>
        /// Set only by the Browse handler. It can differ from the text box when the dialog returns
        /// an empty path.
        /// </summary>
        public string m_strDestPath = string.Empty;
        public string m_strSelectedExportType = string.Empty;
        public string m_strNamingConvention = string.Empty;

        /// <summary>
        /// These three flags follow the check boxes through their CheckedChanged handlers. They are
        /// not read back from the controls when OK is pressed.
        /// </summary>
        public bool MergeExportedFiles = false;
        public bool MaintainFolderHirarchy = false;
        public bool CreatePrinoVexFolder = false;

        public ClassResourceManager m_objLocalLibrary;
        BusinessLogic m_objBusinessLogic;
        Font f_objCommonFont;
        #endregion

        /// <summary>
        /// Any exception in here is logged and swallowed, so the form can come back half set up.
        /// For example, a null business logic fails at SetFont and the bold fonts are never
        /// applied.
        /// </summary>
        public ExportOptions(BusinessLogic objBusinessLogic, Font f_objFont)
        {
            try
            {
                InitializeComponent();

                // Storing the common font so that it can be set to all controls added dynamically
                f_objCommonFont = f_objFont;

                RegisterControlEvents(this.Controls);

                m_objBusinessLogic = objBusinessLogic;    // Initialising business logic
                // This constructor never assigns m_objLocalLibrary, so this check is false here
                // and the designer texts stay.
                if (m_objLocalLibrary != null)
                    initLocalizationStrings();      // Localising the UI strings
                // Setting the font to all controls
                m_objBusinessLogic.SetFont(f_objCommonFont, this.Controls);
                // Applied after SetFont because SetFont would otherwise overwrite these three
                // controls with the regular common font.
                Font l_objBoldStyle = new Font(f_objCommonFont, FontStyle.Bold);
                label_Header.Font = l_objBoldStyle;
                button_OK.Font = l_objBoldStyle;
                button_Cancel.Font = l_objBoldStyle;
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, p_objException);
            }
        }
        /// <summary>
        /// Same setup as the other constructor, but here the localisation strings are always
        /// loaded. A null p_objLocalMgr therefore fails inside initLocalizationStrings and is
        /// logged by the catch.
        /// </summary>
        public ExportOptions(BusinessLogic objBusinessLogic, Font f_objFont, ClassResourceManager p_objLocalMgr)
        {
            try
            {
                // The localisation manager must be set before initLocalizationStrings runs. The
                // two-argument constructor never sets it, so there the localisation is skipped
                // and the designer texts are kept.
                m_objLocalLibrary = p_objLocalMgr;

                InitializeComponent();

                // Storing the common font so that it can be set to all controls added dynamically
                f_objCommonFont = f_objFont;

                RegisterControlEvents(this.Controls);

                m_objBusinessLogic = objBusinessLogic;    // Initialising business logic
                initLocalizationStrings();      // Localising the UI strings
                // Setting the font to all controls
                m_objBusinessLogic.SetFont(f_objCommonFont, this.Controls);
                Font l_objBoldStyle = new Font(f_objCommonFont, FontStyle.Bold);
                label_Header.Font = l_objBoldStyle;
                button_OK.Font = l_objBoldStyle;
                button_Cancel.Font = l_objBoldStyle;
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, p_objException);
            }
        }
        /// <summary>
        /// Every lookup uses the language in MessageClass.str_SelectedLanguage. SubjectInfo,
        /// lblMessage and the list column header are not covered here and keep their fixed texts.
        /// </summary>
        private void initLocalizationStrings()
        {
            this.label_Header.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_CAPTION_FORMHEADER", MessageClass.str_SelectedLanguage);
            this.groupBox_ExportTypes.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_GROUPBOX_EXPORTTYPE", MessageClass.str_SelectedLanguage);
            this.groupBox_Destination.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_GROUPBOX_DESTINATION", MessageClass.str_SelectedLanguage);
            this.groupBox_NamingConvention.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_GROUPBOX_NAMINGCONVENTION", MessageClass.str_SelectedLanguage);
            this.checkBox_MaintainFolderHierarchy.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_CHECKBOX_FOLDERHIERARCHY", MessageClass.str_SelectedLanguage);
            this.checkBox_CreatePrinoVex.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_CHECKBOX_TOPFOLDER", MessageClass.str_SelectedLanguage);
            this.checkBox_MergeFiles.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_CHECKBOX_MERGEFILES", MessageClass.str_SelectedLanguage);
            this.label_CreateTopFolder.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_LABEL_TOPFOLDER", MessageClass.str_SelectedLanguage);
            this.label_MaintainHierarchy.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_LABEL_MAINTAINHIERARCHY", MessageClass.str_SelectedLanguage);
            this.label_MergeDesc.Text = m_objLocalLibrary.GetString("EXPORTOPTIONS_LABEL_MERGE", MessageClass.str_SelectedLanguage);

            this.button_OK.Text = m_objLocalLibrary.GetString("COMMON_ACTION_OK", MessageClass.str_SelectedLanguage);
            this.button_Cancel.Text = m_objLocalLibrary.GetString("COMMON_ACTION_CANCEL", MessageClass.str_SelectedLanguage);
        }

        #region Methods

        /// <summary>
        /// Each list item's Name and Text are set to the writer's Name.
        /// listView_ExportOptions_SelectedIndexChanged depends on that Name to decide when to show
        /// the EML/MSG note.
        /// </summary>
        public void FillListViewWithSupportedDestinationTypes(ArrayList p_objDestTypes)
        {
            try
            {
                ImageList objLVImgList = m_objBusinessLogic.GetCategoryIconsImageList();

                listView_ExportOptions.View = View.Details;
                listView_ExportOptions.SmallImageList = objLVImgList;
                // Makes the single column as wide as the list, so names are not cut off in Details
                // view.
                listView_ExportOptions.Columns[0].Width = listView_ExportOptions.Width;

                if (p_objDestTypes != null && p_objDestTypes.Count > 0)
                {
                    for (int i = 0; i < p_objDestTypes.Count; i++)
                    {
                        // This try is per entry, so one bad entry is logged and the loop goes on.
                        // For example, an entry that is not WriterDetails fails the cast here.
                        try
                        {
                            if (p_objDestTypes[i] != null)
                            {
                                MailExaminerManager.MailExaminerManager.WriterDetails objWriterDetails = (MailExaminerManager.MailExaminerManager.WriterDetails)p_objDestTypes[i];
                                // Entries with an empty or null Name are skipped, so the list can
                                // end up with fewer items than p_objDestTypes.Count.
                                if (objWriterDetails != null && !string.IsNullOrEmpty(objWriterDetails.Name))
                                {
                                    ListViewItem item = new ListViewItem();

                                    item.Text = objWriterDetails.Name;
                                    item.Name = objWriterDetails.Name;
                                    item.ImageIndex = m_objBusinessLogic.GetCategoryIconImageIndex(objWriterDetails.Name);

                                    listView_ExportOptions.Items.Add(item);
                                }
                            }
                        }
                        catch (Exception p_objEx)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "FillListViewWithSupporteDestinationTypes", "for", p_objEx);
                        }
                    }
                    // To prevent the initial highlight moving from one item to second
                    listView_ExportOptions.Select();
                    listView_ExportOptions.HideSelection = false;
                    // Always preselects the third item. If fewer than three items were added, this
                    // index throws and the outer catch logs it, leaving nothing selected.
                    listView_ExportOptions.Items[2].Selected = true;
                }
                else
                    throw new Exception("Supported destination types arraylist is either null or count is 0.");
            }
            catch (Exception p_objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "FillListViewWithSupporteDestinationTypes", p_objEx);
            }
        }
        /// <summary>
        /// A null list fails in the foreach, and an empty list fails at index 0. Any item that is
        /// not a string fails the cast. Each of these is logged and leaves the combo box partly
        /// filled or empty.
        /// </summary>
        public void FillNamingConventions(ArrayList p_arrLstNamingConventions)
        {

            try
            {
                foreach (string strNamingConvention in p_arrLstNamingConventions)
                {
                    comboBox_NamingConvention.Items.Add(strNamingConvention);

                }
                // The combo box is a DropDownList, so setting Text selects the matching item. This
                // makes the first convention the default.
                comboBox_NamingConvention.Text = (string)p_arrLstNamingConventions[0];
            }
            catch (Exception p_objEx)
            {
                m_objLogFile.LogError(CLASS_NAME, "FillNamingConventions", p_objEx);
            }
        }
        #endregion

        #region Event Handlers

        #region App Events
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                m_blCanceled = true;
                Close();
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_Cancel_Click", p_objException);
            }
        }

        /// <summary>
        /// On any failed check it shows a warning and returns without closing, so the user can fix
        /// the choice. The output fields are written only once all checks pass.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            string strSelectedExportType = string.Empty;
            try
            {
                if (listView_ExportOptions.SelectedItems.Count > 0)
                {
                    strSelectedExportType = Convert.ToString(listView_ExportOptions.SelectedItems[0].Text);
                    if (string.IsNullOrEmpty(strSelectedExportType))
                    {
                        Gadgets.Util.ShowAlert(
                           MessageClass.str_CompanyName,
                           MessageClass.str_ProductName,
                           MessageClass.constants.UTIL_MSG_SELECT_EXPORT_TYPE,
                           Gadgets.Choice.OK,
                           Gadgets.IconType.WARNING
                           );
                       
                       return;
                    }
                }
                else
                {
                    Gadgets.Util.ShowAlert(
                           MessageClass.str_CompanyName,
                           MessageClass.str_ProductName,
                           MessageClass.constants.UTIL_MSG_SELECT_EXPORT_TYPE,
                           Gadgets.Choice.OK,
                           Gadgets.IconType.WARNING
                           );
                    
                    return;
                }
                // Trim makes a path of only spaces count as empty. The box is read-only, so it is
                // normally filled only by Browse.
                if (string.IsNullOrEmpty(textBox_Dest.Text.Trim()))
                {      
                    Gadgets.Util.ShowAlert(
                           MessageClass.str_CompanyName,
                           MessageClass.str_ProductName,
                           MessageClass.constants.UTIL_MSG_SELECT_DESTINATION,
                           Gadgets.Choice.OK,
                           Gadgets.IconType.WARNING
                           );
                    
                    return;
                }
                strSelectedExportType = strSelectedExportType.Trim();

                m_strSelectedExportType = strSelectedExportType;
                // The convention is taken from the combo box text at OK time. No handler tracks
                // its changes.
                m_strNamingConvention = comboBox_NamingConvention.Text;
                this.Close();
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_OK_Click", p_objException);
            }
        }
        private void button_Browse_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog objFolderBrowser = new FolderBrowserDialog();

                // A cancelled browse returns here, so any earlier destination stays in place.
                if (objFolderBrowser.ShowDialog() == DialogResult.Cancel)
                    return;

                m_strDestPath = objFolderBrowser.SelectedPath;
                // The path is stored before the empty check. An empty selection therefore clears
                // m_strDestPath and the shared static, while the text box keeps its old value.
                MessageClass.str_ExportDestPath = m_strDestPath;
                if (string.IsNullOrEmpty(m_strDestPath))
                    return;

                textBox_Dest.Text = m_strDestPath;

                // Setting the focus to listview ctrl
                listView_ExportOptions.Focus();
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "button_Browse_Click", p_objException);
            }
        }

        #endregion App Events

        #region Form Events
        /// <summary>
        /// Sorts the items by text, ascending. Because Sorting stays Ascending, items added later
        /// are also placed in sorted order.
        /// </summary>
        private void ExportOptions_Load(object sender, EventArgs e)
        {
            try
            {
                listView_ExportOptions.Sorting = SortOrder.Ascending;
                listView_ExportOptions.Sort();
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportOptions_Load", p_objException);
            }
        }
        /// <summary>
        /// Also runs when the other two handlers uncheck this box in code, which resets
        /// MergeExportedFiles to false.
        /// </summary>
        private void checkBox_MergeFiles_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBox_MergeFiles.Checked)
                {
                    MergeExportedFiles = true;
                }
                else
                {
                    MergeExportedFiles = false;
                }
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "checkBox_MergeFiles_CheckedChanged", p_objException);
            }
        }
        /// <summary>
        /// Merge stays enabled while either hierarchy or top folder is ticked. For example, with
        /// both ticked and merge on, unticking hierarchy leaves merge as it is. Unticking top
        /// folder after that clears merge, disables it and sets MergeExportedFiles to false.
        /// </summary>
        private void checkBox_MaintainFolderHierarchy_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBox_MaintainFolderHierarchy.Checked)
                {
                    checkBox_MergeFiles.Enabled = true;
                    MaintainFolderHirarchy = true;
                }
                else
                {
                    if (checkBox_CreatePrinoVex.Checked == false)
                    {
                        checkBox_MergeFiles.Checked = false;
                        checkBox_MergeFiles.Enabled = false;
                    }
                    MaintainFolderHirarchy = false;
                }
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "checkBox_MaintainFolderHierarchy_CheckedChanged", p_objException);
            }
        }

        /// <summary>
        /// Mirrors the hierarchy handler: merge is cleared and disabled only when neither option is
        /// ticked.
        /// </summary>
        private void checkBox_CreatePrinoVex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBox_CreatePrinoVex.Checked)
                {
                    checkBox_MergeFiles.Enabled = true;
                    CreatePrinoVexFolder = true;
                }
                else
                {
                    if (checkBox_MaintainFolderHierarchy.Checked == false)
                    {
                        checkBox_MergeFiles.Checked = false;
                        checkBox_MergeFiles.Enabled = false;
                    }
                    CreatePrinoVexFolder = false;
                }
            }
            catch (Exception p_objException)
            {
                m_objLogFile.LogError(CLASS_NAME, "checkBox_CreatePrinoVex_CheckedChanged", p_objException);
            }
        }

        private void comboBox_NamingConvention_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocks every key, so arrow keys and type-ahead cannot change the convention. It can
            // only be changed with the mouse.
            e.SuppressKeyPress = true;
        }
        #endregion

        #region Control events
        /// <summary>
        /// The note is hidden first on every change, so it shows only while the focused item is EML
        /// or MSG. The check uses FocusedItem, not the selection, and compares in upper case, so
        /// "msg" also matches.
        /// </summary>
        private void listView_ExportOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblMessage.Visible = false;
            // A null sender casts to null and is caught by the check below. A sender that is not a
            // ListView throws here, and this handler has no catch.
            ListView list = (ListView)sender;
            if (list != null)
            {
                if (list.FocusedItem != null)
                {
                    switch (list.FocusedItem.Name.ToUpper())
                    {
                        case "EML":
                        case "MSG":
                            lblMessage.Visible = true;
                            lblMessage.Text = "Support for all mail type file(s).";
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion
        #endregion

    }
}
