/*
 * A borderless WinForms dialog that collects the details of a case and either creates a new case
 * or updates the current one through the business-logic object passed in. The constructor used
 * decides the mode: the three-argument one leaves the Add button showing, and the four-argument
 * one hides Add and shows Save. Both buttons follow the same path. They validate the name and
 * email, build a one-row table with GetCaseDetails, and load every case with a positive CaseID to
 * check for a duplicate name. They then save or update, set a public result flag, copy the name
 * into shared MessageClass fields and close the form. Entering a text box highlights the panel
 * behind it and leaving clears it, while the phone and fax boxes filter keystrokes. The caller
 * reads CancelButtonClicked, caseAdded or CaseSaved once the form has closed.
 */
namespace MailExaminer.Forms
{
    #region USING DIRECTIVES

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Drawing;
    using SYSLocalLibrary;
    using MailExaminer.Classes;
    using PrinoVex.Gadgets;
    using System.Windows.Forms;
    using MailExaminer.Properties;
    using GalneVan.Tools.SysForm;
    using TORTEZA.MailExaminerCommon;

    #endregion USING DIRECTIVES

    /// <summary>
    /// Code Behind for New Case Form
    /// </summary>
    public class NewCase : SysForm
    {
        #region DEFINED CONSTANTS

        /// <summary>
        /// Constant holding the class name for identification
        /// </summary>
        public const string CLASS_NAME = "NewCase";

        #endregion DEFINED CONSTANTS

        #region PUBLIC CLASS INSTANCES

        /// <summary>
        /// Instance of local library
        /// </summary>
        public ClassResourceManager m_objLocalLibrary;
        /// <summary>
        /// Instance of log file
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");

        #endregion PUBLIC CLASS INSTANCES
        #region EVENTHANDLER

        /// <summary>
        /// Event raised to send case details on closure
        /// </summary>
        /// <param name="p_TabCaseDetails">Contains case details</param>
        public delegate void CaseDetailsEventHandler(DataTable p_TabCaseDetails);

        /// <summary>
        /// Instance for EventHandler
        /// </summary>
        private CaseDetailsEventHandler al;

        /// <summary>
        /// Event raised to send case details on closure
        /// </summary>
        public event CaseDetailsEventHandler sendCaseDetails
        {
            // Handlers are combined into the private multicast delegate field, so adding the same
            // handler twice makes it run twice per invocation.
            add
            {
                this.al += value;
            }
            // Removing takes off the last added instance of that handler; removing one that was
            // never added leaves the delegate unchanged.
            remove
            {
                this.al -= value;
            }
        }

        #endregion EVENTHANDLER
        #region PUBLIC CLASS INSTANCES

        /// <summary>
        /// Denotes if Cancel button is clicked or not
        /// </summary>
        public bool CancelButtonClicked = false;
        /// <summary>
        /// Instance of Business Logic class
        /// </summary>
        private BusinessLogic m_objBusinessLogic;
        /// <summary>
        /// CommonFont
        /// </summary>
        private Font f_objCommonFont;
        /// <summary>
        /// Denotes if the case was added
        /// </summary>
        public bool caseAdded;
        /// <summary>
        /// Denotes if the case was saved
        /// </summary>
        public bool CaseSaved;

        #endregion PUBLIC CLASS INSTANCES

        /// <summary>
        /// Initializes a new instance of the NewCase class
        /// </summary>
        /// <param name="p_objBusinessLogic">Instance of Business Logic class</param>
        /// <param name="f_objFont"> Returns the Font </param>
        /// <param name="p_objLocallibrary"> Local library obj</param>
        public NewCase(BusinessLogic p_objBusinessLogic, Font f_objFont, ClassResourceManager p_objLocallibrary)
        {
            // Any failure during setup is logged, not rethrown, so the caller still gets a form,
            // possibly with some controls left at their designer defaults.
            try
            {
                // The resource manager must be stored before initLocalizationStrings runs, because
                // that method reads every caption from it; with a null manager the first GetString
                // call throws and the catch logs it.
                this.m_objLocalLibrary = p_objLocallibrary;
                // Creates and lays out every control and wires their event handlers; each later
                // line in this constructor touches controls that exist only after this call.
                this.InitializeComponent();
                this.btnSave.Visible = false;
                this.initLocalizationStrings();
                // Passes the form's top-level control collection to the inherited registration
                // routine once the captions are already in place.
                this.RegisterControlEvents(this.Controls);
                this.m_objBusinessLogic = p_objBusinessLogic;
                this.f_objCommonFont = f_objFont;
                // Font propagation through the business-logic object is skipped when none was
                // supplied, but the bold copy below still uses the passed font.
                if (this.m_objBusinessLogic != null)
                {
                    this.m_objBusinessLogic.SetFont(this.f_objCommonFont, this.Controls);
                }

                // Builds one bold variant of the common font and shares it among the three buttons
                // and the header; a null common font makes this line fail and the catch logs it.
                Font objCustomFont = new Font(this.f_objCommonFont, FontStyle.Bold);
                this.btnAddCase.Font = objCustomFont;
                this.btnCancel.Font = objCustomFont;
                this.btnSave.Font = objCustomFont;
                this.lblHeader.Font = objCustomFont;
            }
            catch (Exception l_Ex)
            {
                // CLASS_NAME is passed as both the class and the method name, so constructor
                // failures are logged under the class name alone.
                NewCase.m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, l_Ex);
            }
        }

        /// <summary>
        /// Overloading initializes a new instance of the NewCase class
        /// </summary>
        /// <param name="p_objBusinessLogic">Instance of Business Logic class</param>
        /// <param name="FormTitle"> Title of the Form </param>
        /// <param name="f_objFont"> Returns the Font </param>
        /// <param name="p_objLocalLibrary">Local library object</param>
        public NewCase(BusinessLogic p_objBusinessLogic, string FormTitle, Font f_objFont, ClassResourceManager p_objLocalLibrary)
        {
            // Same setup as the add-mode constructor, except Add is hidden and Save is shown so
            // the form acts on the existing case.
            try
            {
                // Must precede initLocalizationStrings, which reads every caption from this
                // resource manager.
                this.m_objLocalLibrary = p_objLocalLibrary;
                this.InitializeComponent();
                this.lblHeader.Text = FormTitle;
                // btnAddCase and btnSave sit at the same footer position, so exactly one of them
                // is visible in each mode.
                this.btnAddCase.Visible = false;
                this.btnSave.Visible = true;
                // Runs after the header assignment above, so the header ends up showing the
                // localized caption returned here.
                this.initLocalizationStrings();
                this.RegisterControlEvents(this.Controls);
                this.m_objBusinessLogic = p_objBusinessLogic;
                this.f_objCommonFont = f_objFont;
                // Font propagation only happens when a business-logic object was supplied; a null
                // object here would also make either button handler throw on its first business
                // call.
                if (this.m_objBusinessLogic != null)
                {
                    this.m_objBusinessLogic.SetFont(this.f_objCommonFont, this.Controls);
                }

                Font objCustomFont = new Font(this.f_objCommonFont, FontStyle.Bold);
                this.btnAddCase.Font = objCustomFont;
                this.btnCancel.Font = objCustomFont;
                this.btnSave.Font = objCustomFont;
                this.lblHeader.Font = objCustomFont;
            }
            catch (Exception l_Ex)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, CLASS_NAME, l_Ex);
            }
        }

        /// <summary>
        /// Method to initialise the strings of this class
        /// </summary>
        private void initLocalizationStrings()
        {
            // Every lookup uses the shared selected-language value, so that language must be set
            // before the form is built; the returned text replaces the designer defaults such as
            // "Title :" or "Add".
            this.lblHeader.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_CAPTION_FORMHEADER", MessageClass.str_SelectedLanguage);
            this.lblCaseName.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_TITLE", MessageClass.str_SelectedLanguage);
            this.lblAgency.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_AGENCY", MessageClass.str_SelectedLanguage);
            this.lblCaseDescription.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_DESCRIPTION", MessageClass.str_SelectedLanguage);
            this.lblEmail.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_EMAIL", MessageClass.str_SelectedLanguage);
            this.lblFax.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_FAX", MessageClass.str_SelectedLanguage);
            this.lblInvestigator.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_INVESTIGATOR", MessageClass.str_SelectedLanguage);
            this.lblPhone.Text = this.m_objLocalLibrary.GetString("NEWCASEFORM_LABEL_PHONE", MessageClass.str_SelectedLanguage);
            this.btnSave.Text = this.m_objLocalLibrary.GetString("COMMON_ACTION_SAVECASE", MessageClass.str_SelectedLanguage);
            this.btnCancel.Text = this.m_objLocalLibrary.GetString("COMMON_ACTION_CANCEL", MessageClass.str_SelectedLanguage);
            this.btnAddCase.Text = this.m_objLocalLibrary.GetString("COMMON_ACTION_ADDCASE", MessageClass.str_SelectedLanguage);
        }

        /// <summary>
        /// EventHandler to handle click event of button Cancel
        /// Closes the form
        /// </summary>
        /// <param name="sender">Control that raised this event</param>
        /// <param name="e">Arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting the flag before closing lets the caller tell a cancel apart from a close
            // that follows a successful or failed save.
            CancelButtonClicked = true;
            Close();
        }

        /// <summary>
        /// EventHandler to handle click event of button Add
        /// Save the case details in database
        /// </summary>
        /// <param name="sender">Control that raised this event</param>
        /// <param name="e">Arguments</param>
        private void btnAddCase_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimming first means a name made only of spaces, for example "   ", counts as
                // empty and is rejected with the form left open.
                if (string.IsNullOrEmpty(txtCaseName.Text.Trim()))
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ENTER_CASENAME, Choice.OK, IconType.Info);
                    return;
                }
                else
                {
                    // The invalid-character check runs on the trimmed name, and focus goes back to
                    // the name box so the user can correct it at once.
                    if (m_objBusinessLogic.CheckIfInvalidCharsArePresent(txtCaseName.Text.Trim()))
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_INVALID_CHARS_IN_CASE_NAME, Choice.OK, IconType.Info);
                        txtCaseName.Focus();
                        return;
                    }
                }

                string l_strEmail;
                // Email is optional and is checked only when something other than whitespace was
                // typed.
                if (!string.IsNullOrEmpty(txtEmail.Text.Trim()))
                {
                    l_strEmail = txtEmail.Text.Trim();
                    if (!l_strEmail.Contains("@") || !l_strEmail.Contains("."))
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ENTER_EMAILID, Choice.OK, IconType.Info);
                        return;
                    }
                }

                // The row is built before the duplicate check and is discarded if that check stops
                // the add.
                DataTable l_TabCaseDetails = GetCaseDetails();

                // CaseID greater than zero selects every stored case with a positive id, so the
                // name is compared against all of them.
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter filter = m_objBusinessLogic.GetFilter("CaseID", TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Operator.GREATERTHAN, 0);
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter[] filterCol = { filter };

                DataSet l_CaseInfo = m_objBusinessLogic.GetRecordsFromDB(TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, filterCol);
                bool l_blnIfCaseExists = false;
                // When the query returns no data set, the duplicate check is skipped and the save
                // goes ahead.
                if (l_CaseInfo != null)
                {
                    // Only the first table of the returned data set is searched for the trimmed
                    // name.
                    l_blnIfCaseExists = m_objBusinessLogic.CheckIfCaseAlreadyExists(l_CaseInfo.Tables[0], txtCaseName.Text.Trim());
                }

                if (l_blnIfCaseExists == true)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName,
                                     MessageClass.str_ProductName,
                                     "Case '" + txtCaseName.Text.Trim() + "' " + MessageClass.constants.UTIL_MSG_CASE_ALREADY_EXISTS,
                                     Choice.OK, IconType.Info);
                    // The form stays open after a duplicate is reported, so the user can change
                    // the name and press Add again.
                    caseAdded = false;
                    return;
                }

                // The shared current case id is passed by reference, so Save can change it; a
                // return value above zero is treated as success, and zero or less as failure.
                int newCaseId = m_objBusinessLogic.Save(MessageClass.str_DataBasePath, TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, l_TabCaseDetails, ref MessageClass.i_CurrentCaseID);

                if (newCaseId > 0)
                {
                    this.caseAdded = true;
                    TORTEZA.MailExaminerCommon.LogInfo.getTableWithLogCols();
                    // The shared case name must be set before the log call, because the log
                    // message is built from it.
                    MessageClass.str_CaseName = txtCaseName.Text.Trim();
                    // The entry is logged against the current case id as it stands after Save has
                    // run, stamped with the current local time as text.
                    m_objBusinessLogic.AddLog(MessageClass.i_CurrentCaseID, "Case '" + MessageClass.str_CaseName + "' created successfully.", null, System.DateTime.Now.ToString());
                    MessageClass.str_CurrentCaseName = txtCaseName.Text.Trim();
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, "Case '" + txtCaseName.Text.Trim() + "' added successfully.", Choice.OK, IconType.Info);
                }
                else
                {
                    // On failure the message is the shared prefix followed by the trimmed name and
                    // a closing quote, and caseAdded keeps its earlier value.
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_UNABLE_ADD_CASE + txtCaseName.Text.Trim() + "'.", Choice.OK, IconType.Info);
                }

                // The form closes after either the success or the failure message; only a
                // validation error or a duplicate name keeps it open.
                this.Close();
            }
            catch (Exception l_Ex)
            {
                // An exception anywhere above is logged and the form stays open with caseAdded
                // unchanged.
                NewCase.m_objLogFile.LogError(CLASS_NAME, "btnAddCase_Click", l_Ex);
            }
        }

        /// <summary>
        /// Get details of case
        /// </summary>
        /// <returns>Returns case details in a datatable</returns>
        private DataTable GetCaseDetails()
        {
            // Stays null if building the row throws, so callers receive null in that case.
            DataTable CaseDetails = null;
            try
            {
                // The table schema comes from the shared case-table definition, so every column
                // name assigned below must exist in it, or the assignment throws and null is
                // returned.
                CaseDetails = TORTEZA.MailExaminerCommon.CaseTabInfo.getTableWithCaseCols();
                DataRow drNewCase = CaseDetails.NewRow();
                // Every text field is trimmed, so stored values carry no leading or trailing
                // spaces, and blank optional fields are stored as empty strings.
                drNewCase["CaseName"] = txtCaseName.Text.Trim();
                drNewCase["CaseDescription"] = txtCaseDescription.Text.Trim();
                drNewCase["CaseInvestigator"] = txtInvestigator.Text.Trim();
                drNewCase["Agency"] = txtAgency.Text.Trim();
                drNewCase["Phone"] = txtPhone.Text.Trim();
                drNewCase["Fax"] = txtFax.Text.Trim();
                drNewCase["Email"] = txtEmail.Text.Trim();
                // Creation and modification times come from two separate calls to DateTime.Now, so
                // they can differ by a few ticks.
                drNewCase["CaseCreationDate"] = System.DateTime.Now;
                drNewCase["LastModifiedDate"] = System.DateTime.Now;
                drNewCase["Email"] = txtEmail.Text.Trim();
                // A new or edited case always gets the open status, stored as text.
                drNewCase["CaseStatus"] = MessageClass.constants.Case.CASE_STATUS_OPEN.ToString();
                CaseDetails.Rows.Add(drNewCase);
            }
            catch (Exception l_Ex)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, "GetCaseDetails", l_Ex);
            }
            // The table holds exactly one row on success.
            return CaseDetails;
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">Arguments</param>
        private void NewCase_Load(object sender, EventArgs e)
        {
            try
            {
                // The window caption becomes the product name, while the header label keeps its
                // localized text.
                this.Text = MessageClass.str_ProductName;
                // Each bold font is derived from the control's current font, which may already be
                // the bold copy set in the constructor, so size and family are kept.
                this.lblHeader.Font = new Font(this.lblHeader.Font, FontStyle.Bold);
                this.lblCaseName.Font = new Font(this.lblCaseName.Font, FontStyle.Bold);
                this.lblCaseDescription.Font = new Font(this.lblCaseDescription.Font, FontStyle.Bold);
                this.lblEmail.Font = new Font(this.lblEmail.Font, FontStyle.Bold);
                this.lblFax.Font = new Font(this.lblFax.Font, FontStyle.Bold);
                this.lblPhone.Font = new Font(this.lblPhone.Font, FontStyle.Bold);
                this.lblInvestigator.Font = new Font(this.lblInvestigator.Font, FontStyle.Bold);
                this.lblAgency.Font = new Font(this.lblAgency.Font, FontStyle.Bold);
                this.btnSave.Font = new Font(this.btnSave.Font, FontStyle.Bold);
                this.btnCancel.Font = new Font(this.btnCancel.Font, FontStyle.Bold);
                this.btnAddCase.Font = new Font(this.btnAddCase.Font, FontStyle.Bold);
            }
            catch (Exception l_Ex)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, "NewCase_Load", l_Ex);
            }
        }

        /// <summary>
        /// Click event for Case name control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseName_Click(object sender, EventArgs e)
        {
            // A click highlights the panel as Enter does, so clicking into a box that already has
            // focus still shows the highlight.
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// Click event for Description control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseDescription_Click(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// Highlights the panel
        /// </summary>
        /// <param name="sender">The source of the event</param>
        private void HighlightPanel(object sender)
        {
            // The cast assumes the sender is a TextBox; every handler that calls this is wired to
            // a text box in InitializeComponent.
            TextBox l_sender = (TextBox)sender;

            // The switch matches on the control's Name, so these strings must equal the Name
            // values set in InitializeComponent; any other name changes nothing.
            switch (l_sender.Name)
            {
                case "txtCaseName":
                    // The highlight image is stretched to fill the panel behind the name box,
                    // which the text box sits in front of.
                    this.pnlTitle.BackgroundImage = Resources.BtnHighlight;
                    this.pnlTitle.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtCaseDescription":
                    this.pnlDescription.BackgroundImage = Resources.BtnHighlight;
                    this.pnlDescription.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtInvestigator":
                    this.pnlInvestigator.BackgroundImage = Resources.BtnHighlight;
                    this.pnlInvestigator.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtAgency":
                    this.pnlAgency.BackgroundImage = Resources.BtnHighlight;
                    this.pnlAgency.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtPhone":
                    this.pnlPhone.BackgroundImage = Resources.BtnHighlight;
                    this.pnlPhone.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtFax":
                    this.pnlFax.BackgroundImage = Resources.BtnHighlight;
                    this.pnlFax.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
                case "txtEmail":
                    this.pnlEmail.BackgroundImage = Resources.BtnHighlight;
                    this.pnlEmail.BackgroundImageLayout = ImageLayout.Stretch;
                    break;
            }
        }

        /// <summary>
        /// Unhighlights the panel
        /// </summary>
        /// <param name="sender">The source of the event</param>
        private void UnHighlightPanel(object sender)
        {
            // Mirrors HighlightPanel and uses the same control names, so both switches must be
            // changed together.
            TextBox l_sender = (TextBox)sender;

            switch (l_sender.Name)
            {
                case "txtCaseName":
                    // Clearing the image alone removes the highlight; the stretch layout set
                    // earlier has no effect without an image.
                    this.pnlTitle.BackgroundImage = null;
                    break;
                case "txtCaseDescription":
                    this.pnlDescription.BackgroundImage = null;
                    break;
                case "txtInvestigator":
                    this.pnlInvestigator.BackgroundImage = null;
                    break;
                case "txtAgency":
                    this.pnlAgency.BackgroundImage = null;
                    break;
                case "txtPhone":
                    this.pnlPhone.BackgroundImage = null;
                    break;
                case "txtFax":
                    this.pnlFax.BackgroundImage = null;
                    break;
                case "txtEmail":
                    this.pnlEmail.BackgroundImage = null;
                    break;
            }
        }

        /// <summary>
        /// Enter event for Case name control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseName_Enter(object sender, EventArgs e)
        {
            // Enter fires when the box gains focus by mouse or keyboard, so tabbing into a field
            // highlights it as well.
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// Enter event for Description control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseDescription_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// GotFocus event for investigator control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtInvestigator_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// GotFocus event for Agency control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtAgency_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// GotFocus event for Phone control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtPhone_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// GotFocus event for Fax control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtFax_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// GotFocus event for Email control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtEmail_Enter(object sender, EventArgs e)
        {
            this.HighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Case name control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseName_Leave(object sender, EventArgs e)
        {
            // Leave fires when focus moves to another control, which removes the highlight added
            // on Enter.
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Description control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtCaseDescription_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Investigator control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtInvestigator_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Agency control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtAgency_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Phone control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtPhone_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Fax control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtFax_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// LostFocus event for Email control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtEmail_Leave(object sender, EventArgs e)
        {
            this.UnHighlightPanel(sender);
        }

        /// <summary>
        /// Paint Event For NewCase Form
        /// </summary>
        /// <param name="sender">Object that raised this event</param>
        /// <param name="e">Paint Event Arguments</param>
        private void NewCase_Paint(object sender, PaintEventArgs e)
        {
            int i = 0;
            i++;
        }

        /// <summary>
        /// EventHandler to handle click event of button SaveEdit
        /// Save the case details in database
        /// </summary>
        /// <param name="sender">Control that raised this event</param>
        /// <param name="e">Arguments</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the same name and email validation as the Add button, with the same
                // whitespace and '@'/'.' rules.
                if (string.IsNullOrEmpty(txtCaseName.Text.Trim()))
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ENTER_CASENAME, Choice.OK, IconType.Info);
                    return;
                }
                else
                {
                    if (m_objBusinessLogic.CheckIfInvalidCharsArePresent(txtCaseName.Text.Trim()))
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_INVALID_CHARS_IN_CASE_NAME, Choice.OK, IconType.Info);
                        txtCaseName.Focus();
                        return;
                    }
                }

                string l_strEmail;
                if (!string.IsNullOrEmpty(txtEmail.Text.Trim()))
                {
                    l_strEmail = txtEmail.Text.Trim();
                    if (!l_strEmail.Contains("@") || !l_strEmail.Contains("."))
                    {
                        Util.ShowAlert(MessageClass.str_CompanyName, MessageClass.str_ProductName, MessageClass.constants.UTIL_MSG_ENTER_EMAILID, Choice.OK, IconType.Info);
                        return;
                    }
                }

                DataTable l_TabCaseDetails = GetCaseDetails();

                // Loads every case with a positive id, the same query the Add button uses.
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter filter = m_objBusinessLogic.GetFilter("CaseID", TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Operator.GREATERTHAN, 0);
                TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.Filter[] filterCol = { filter };

                DataSet l_CaseInfo = m_objBusinessLogic.GetRecordsFromDB(TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework.TableType.Case, filterCol);
                bool l_blnIfCaseExists = false;
                if (l_CaseInfo != null)
                {
                    // Clone copies only the schema, giving an empty table with the same columns to
                    // collect the other cases into.
                    DataTable l_OtherCases = l_CaseInfo.Tables[0].Clone();
                    // Excluding the current case id lets an unchanged name pass; for example, with
                    // current id 7 and stored ids 5, 7 and 9, only 5 and 9 are compared.
                    foreach (DataRow l_Row in l_CaseInfo.Tables[0].Select("CaseID <> " + MessageClass.i_CurrentCaseID))
                    {
                        // ImportRow copies each matching row into the cloned table so the
                        // duplicate check sees only the other cases.
                        l_OtherCases.ImportRow(l_Row);
                    }
                    l_blnIfCaseExists = m_objBusinessLogic.CheckIfCaseAlreadyExists(l_OtherCases, txtCaseName.Text.Trim());
                }

                if (l_blnIfCaseExists == true)
                {
                    Util.ShowAlert(MessageClass.str_CompanyName, 
                                     MessageClass.str_ProductName, 
                                     "Case '" + txtCaseName.Text.Trim() + "' " + MessageClass.constants.UTIL_MSG_CASE_ALREADY_EXISTS,
                                     Choice.OK, IconType.Info);
                    // A duplicate name keeps the form open without changing CaseSaved.
                    return;
                }

                // The update receives the same one-row table built from the text boxes that the
                // Add path uses.
                bool l_blnUpdateCase = m_objBusinessLogic.UpdateExistingCase(l_TabCaseDetails);

                // A failed update leaves CaseSaved false, and the form still closes below.
                if (l_blnUpdateCase == false)
                {
                    CaseSaved = false;
                }
                else
                {
                    this.CaseSaved = true;
                    // Both shared name fields are refreshed so later screens show the edited name.
                    MessageClass.str_CurrentCaseName = txtCaseName.Text.Trim();
                    MessageClass.str_CaseName = txtCaseName.Text.Trim();
                    m_objBusinessLogic.AddLog(MessageClass.i_CurrentCaseID, "Case '" + MessageClass.str_CaseName + "' created successfully.", null, System.DateTime.Now.ToString());
                }
                // Reached after both success and failure of the update, so only a validation
                // error, a duplicate or an exception keeps the form open.
                this.Close();
            }
            catch (Exception l_Ex)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, "btnSave_Click", l_Ex);
            }
        }

        /// <summary>
        /// Textbox Key Pressed Event
        /// </summary>
        /// <param name="sender">Control that raised this event</param>
        /// <param name="e">Key Press Arguments</param>
        private void txtPhone_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Besides digits, only '-', '(', ')' and backspace (character 8) are let through, so
            // the user can still delete what was typed.
            char[] inputChar = { '-', '(', ')', (char)8 };
            bool Inptchr = false;
            try
            {
                // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9; for example '5'
                // passes, while '+', a space or a letter is blocked.
                bool result = char.IsDigit(e.KeyChar);
                if (!result)
                {
                    for (int i = 0; i < inputChar.Length; i++)
                    {
                        if (e.KeyChar == inputChar[i])
                        {
                            Inptchr = true;
                            break;
                        }
                    }
                    if (!Inptchr)
                    {
                        // Marking the key press handled stops the character from reaching the text
                        // box.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception Er)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, "txtPhone_KeyPress", Er);
            }
        }

        /// <summary>
        /// Key Press event for Fax control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Contains the event data</param>
        private void txtFax_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same rules as the phone box: digits, '-', '(', ')' and backspace are allowed.
            char[] inputChar = { '-', '(', ')', (char)8 };
            bool Inptchr = false;
            try
            {
                bool result = char.IsDigit(e.KeyChar);
                if (!result)
                {
                    for (int i = 0; i < inputChar.Length; i++)
                    {
                        if (e.KeyChar == inputChar[i])
                        {
                            Inptchr = true;
                            break;
                        }
                    }
                    if (!Inptchr)
                    {
                        // Any other character is suppressed by marking the event handled.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception Er)
            {
                NewCase.m_objLogFile.LogError(CLASS_NAME, "txtFax_KeyPress", Er);
            }
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the base class disposes the
            // child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer

        /// <summary>
        /// Required designer variable
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Outermost panel, filling the form and hosting the three-row main layout.
        /// </summary>
        private Panel pnlBack;
        /// <summary>
        /// Three rows: a fixed 21-pixel header, a body that takes the rest, and a fixed 33-pixel
        /// footer.
        /// </summary>
        private TableLayoutPanel tableLayout_Main;
        private Panel pnlHeader;
        private Label lblHeader;
        /// <summary>
        /// Body panel that holds the seven text boxes and the seven highlight panels placed behind
        /// them.
        /// </summary>
        private Panel pnlBody;
        private TextBox txtEmail;
        private Label lblEmail;
        private TextBox txtFax;
        private Label lblFax;
        private TextBox txtPhone;
        private Label lblPhone;
        private TextBox txtAgency;
        private Label lblAgency;
        private TextBox txtInvestigator;
        private Label lblInvestigator;
        private TextBox txtCaseDescription;
        private Label lblCaseDescription;
        /// <summary>
        /// The only field that must be non-blank; the red asterisk label marks it.
        /// </summary>
        private TextBox txtCaseName;
        private Label lblCaseName;
        private Panel pnlFooter;
        private Button btnAddCase;
        private Button btnCancel;
        private Label lblRequired;
        /// <summary>
        /// Each highlight panel spans the width of its row behind a text box; the text boxes are
        /// added to the body first, which puts them in front in z-order.
        /// </summary>
        private Panel pnlDescription;
        private Panel pnlTitle;
        private Panel pnlInvestigator;
        private Panel pnlAgency;
        private Panel pnlPhone;
        private Panel pnlFax;
        private Panel pnlEmail;
        private TableLayoutPanel tableLayout_Title;
        private TableLayoutPanel tableLayout_Description;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayout_Investigator;
        private TableLayoutPanel tableLayout_Agency;
        private TableLayoutPanel tableLayout_Phone;
        private TableLayoutPanel tableLayout_Fax;
        private TableLayoutPanel tableLayout_Email;
        /// <summary>
        /// Shares the footer position 354,5 with btnAddCase, and the designer starts it hidden so
        /// add mode shows Add by default.
        /// </summary>
        private Button btnSave;

        /// <summary>
        /// Method to Initialise Components
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewCase));
            this.pnlBack = new Panel();
            this.tableLayout_Main = new TableLayoutPanel();
            this.pnlHeader = new Panel();
            this.lblHeader = new Label();
            this.pnlBody = new Panel();
            this.txtEmail = new TextBox();
            this.txtFax = new TextBox();
            this.txtPhone = new TextBox();
            this.txtAgency = new TextBox();
            this.txtInvestigator = new TextBox();
            this.txtCaseDescription = new TextBox();
            this.txtCaseName = new TextBox();
            this.pnlTitle = new Panel();
            this.lblRequired = new Label();
            this.tableLayout_Title = new TableLayoutPanel();
            this.lblCaseName = new Label();
            this.pnlDescription = new Panel();
            this.lblCaseDescription = new Label();
            this.tableLayout_Description = new TableLayoutPanel();
            this.pnlInvestigator = new Panel();
            this.lblInvestigator = new Label();
            this.tableLayout_Investigator = new TableLayoutPanel();
            this.pnlAgency = new Panel();
            this.lblAgency = new Label();
            this.tableLayout_Agency = new TableLayoutPanel();
            this.pnlPhone = new Panel();
            this.lblPhone = new Label();
            this.tableLayout_Phone = new TableLayoutPanel();
            this.pnlFax = new Panel();
            this.lblFax = new Label();
            this.tableLayout_Fax = new TableLayoutPanel();
            this.pnlEmail = new Panel();
            this.lblEmail = new Label();
            this.tableLayout_Email = new TableLayoutPanel();
            this.pnlFooter = new Panel();
            this.btnSave = new Button();
            this.btnAddCase = new Button();
            this.btnCancel = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pnlBack.SuspendLayout();
            this.tableLayout_Main.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.tableLayout_Title.SuspendLayout();
            this.pnlDescription.SuspendLayout();
            this.pnlInvestigator.SuspendLayout();
            this.pnlAgency.SuspendLayout();
            this.pnlPhone.SuspendLayout();
            this.pnlFax.SuspendLayout();
            this.pnlEmail.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.SuspendLayout();

            // 
            // pnlBack
            // 
            this.pnlBack.BackColor = Color.Transparent;
            this.pnlBack.Controls.Add(this.tableLayout_Main);
            this.pnlBack.Dock = DockStyle.Fill;
            this.pnlBack.Location = new Point(0, 0);
            this.pnlBack.Margin = new Padding(0);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new Size(538, 415);
            this.pnlBack.TabIndex = 0;

            //
            // tableLayout_Main
            //
            this.tableLayout_Main.ColumnCount = 1;
            this.tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Main.Controls.Add(this.pnlHeader, 0, 0);
            this.tableLayout_Main.Controls.Add(this.pnlBody, 0, 1);
            this.tableLayout_Main.Controls.Add(this.pnlFooter, 0, 2);
            this.tableLayout_Main.Dock = DockStyle.Fill;
            this.tableLayout_Main.Location = new Point(0, 0);
            this.tableLayout_Main.Margin = new Padding(0);
            this.tableLayout_Main.Name = "tableLayout_Main";
            this.tableLayout_Main.RowCount = 3;
            this.tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
            this.tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this.tableLayout_Main.Size = new Size(538, 415);
            this.tableLayout_Main.TabIndex = 0;
          
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackgroundImage = Resources.TitleBack;
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Margin = new Padding(0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(538, 21);
            this.pnlHeader.TabIndex = 0;
            
            //
            // lblHeader
            //
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = Color.Transparent;
            this.lblHeader.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.ForeColor = Color.White;
            this.lblHeader.Location = new Point(3, 4);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(69, 13);
            this.lblHeader.TabIndex = 66;
            this.lblHeader.Text = "New Case";
            
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = Color.FromArgb(228, 237, 254);
            this.pnlBody.BorderStyle = BorderStyle.FixedSingle;
            this.pnlBody.Controls.Add(this.txtEmail);
            this.pnlBody.Controls.Add(this.txtFax);
            this.pnlBody.Controls.Add(this.txtPhone);
            this.pnlBody.Controls.Add(this.txtAgency);
            this.pnlBody.Controls.Add(this.txtInvestigator);
            this.pnlBody.Controls.Add(this.txtCaseDescription);
            this.pnlBody.Controls.Add(this.txtCaseName);
            this.pnlBody.Controls.Add(this.pnlTitle);
            this.pnlBody.Controls.Add(this.pnlDescription);
            this.pnlBody.Controls.Add(this.pnlInvestigator);
            this.pnlBody.Controls.Add(this.pnlAgency);
            this.pnlBody.Controls.Add(this.pnlPhone);
            this.pnlBody.Controls.Add(this.pnlFax);
            this.pnlBody.Controls.Add(this.pnlEmail);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(0, 21);
            this.pnlBody.Margin = new Padding(0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size(538, 361);
            this.pnlBody.TabIndex = 2;
           
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new Point(118, 320);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(391, 21);
            this.txtEmail.TabIndex = 17;
            this.txtEmail.Leave += new EventHandler(this.txtEmail_Leave);
            this.txtEmail.Enter += new EventHandler(this.txtEmail_Enter);
            
            // 
            // txtFax
            // 
            this.txtFax.Location = new Point(118, 279);
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new Size(391, 21);
            this.txtFax.TabIndex = 15;
            this.txtFax.Leave += new EventHandler(this.txtFax_Leave);
            this.txtFax.KeyPress += new KeyPressEventHandler(this.txtFax_KeyPress);
            this.txtFax.Enter += new EventHandler(this.txtFax_Enter);
            
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new Point(118, 234);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(391, 21);
            this.txtPhone.TabIndex = 13;
            this.txtPhone.Leave += new EventHandler(this.txtPhone_Leave);
            this.txtPhone.KeyPress += new KeyPressEventHandler(this.txtPhone_KeyPress);
            this.txtPhone.Enter += new EventHandler(this.txtPhone_Enter);
           
            // 
            // txtAgency
            // 
            this.txtAgency.Location = new Point(118, 192);
            this.txtAgency.Name = "txtAgency";
            this.txtAgency.Size = new Size(391, 21);
            this.txtAgency.TabIndex = 11;
            this.txtAgency.Leave += new EventHandler(this.txtAgency_Leave);
            this.txtAgency.Enter += new EventHandler(this.txtAgency_Enter);
          
            // 
            // txtInvestigator
            // 
            this.txtInvestigator.Location = new Point(118, 152);
            this.txtInvestigator.Name = "txtInvestigator";
            this.txtInvestigator.Size = new Size(391, 21);
            this.txtInvestigator.TabIndex = 9;
            this.txtInvestigator.Leave += new EventHandler(this.txtInvestigator_Leave);
            this.txtInvestigator.Enter += new EventHandler(this.txtInvestigator_Enter);
         
            // 
            // txtCaseDescription
            // 
            this.txtCaseDescription.Location = new Point(118, 73);
            this.txtCaseDescription.Multiline = true;
            this.txtCaseDescription.Name = "txtCaseDescription";
            this.txtCaseDescription.ScrollBars = ScrollBars.Vertical;
            this.txtCaseDescription.Size = new Size(391, 57);
            this.txtCaseDescription.TabIndex = 3;
            this.txtCaseDescription.Click += new EventHandler(this.txtCaseDescription_Click);
            this.txtCaseDescription.Leave += new EventHandler(this.txtCaseDescription_Leave);
            this.txtCaseDescription.Enter += new EventHandler(this.txtCaseDescription_Enter);
           
            // 
            // txtCaseName
            // 
            this.txtCaseName.Location = new Point(118, 30);
            this.txtCaseName.Name = "txtCaseName";
            this.txtCaseName.Size = new Size(391, 21);
            this.txtCaseName.TabIndex = 1;
            this.txtCaseName.Click += new EventHandler(this.txtCaseName_Click);
            this.txtCaseName.Leave += new EventHandler(this.txtCaseName_Leave);
            this.txtCaseName.Enter += new EventHandler(this.txtCaseName_Enter);
           
            //
            // pnlTitle
            //
            this.pnlTitle.Controls.Add(this.lblRequired);
            this.pnlTitle.Controls.Add(this.tableLayout_Title);
            this.pnlTitle.Location = new Point(0, 20);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(537, 47);
            this.pnlTitle.TabIndex = 19;
           
            // 
            // lblRequired
            // 
            this.lblRequired.AutoSize = true;
            this.lblRequired.BackColor = Color.Transparent;
            this.lblRequired.ForeColor = Color.Red;
            this.lblRequired.Location = new Point(515, 13);
            this.lblRequired.Name = "lblRequired";
            this.lblRequired.Size = new Size(13, 13);
            this.lblRequired.TabIndex = 18;
            this.lblRequired.Text = "*";
            
            // 
            // tableLayout_Title
            // 
            this.tableLayout_Title.ColumnCount = 2;
            this.tableLayout_Title.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Title.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Title.Controls.Add(this.lblCaseName, 0, 0);
            this.tableLayout_Title.Dock = DockStyle.Fill;
            this.tableLayout_Title.Location = new Point(0, 0);
            this.tableLayout_Title.Margin = new Padding(0);
            this.tableLayout_Title.Name = "tableLayout_Title";
            this.tableLayout_Title.RowCount = 1;
            this.tableLayout_Title.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Title.Size = new Size(537, 47);
            this.tableLayout_Title.TabIndex = 25;
           
            // 
            // lblCaseName
            // 
            this.lblCaseName.Anchor = AnchorStyles.Right;
            this.lblCaseName.BackColor = Color.Transparent;
            this.lblCaseName.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCaseName.ForeColor = Color.MidnightBlue;
            this.lblCaseName.Location = new Point(3, 11);
            this.lblCaseName.Name = "lblCaseName";
            this.lblCaseName.Size = new Size(106, 25);
            this.lblCaseName.TabIndex = 0;
            this.lblCaseName.Text = "Title :";
            this.lblCaseName.TextAlign = ContentAlignment.TopRight;
          
            // 
            // pnlDescription
            // 
            this.pnlDescription.Controls.Add(this.lblCaseDescription);
            this.pnlDescription.Controls.Add(this.tableLayout_Description);
            this.pnlDescription.Location = new Point(-1, 64);
            this.pnlDescription.Name = "pnlDescription";
            this.pnlDescription.Size = new Size(538, 73);
            this.pnlDescription.TabIndex = 0;
          
            // 
            // lblCaseDescription
            // 
            this.lblCaseDescription.Anchor = AnchorStyles.Right;
            this.lblCaseDescription.BackColor = Color.Transparent;
            this.lblCaseDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCaseDescription.ForeColor = Color.MidnightBlue;
            this.lblCaseDescription.Location = new Point(3, 9);
            this.lblCaseDescription.Name = "lblCaseDescription";
            this.lblCaseDescription.Size = new Size(107, 31);
            this.lblCaseDescription.TabIndex = 2;
            this.lblCaseDescription.Text = "Description :";
            this.lblCaseDescription.TextAlign = ContentAlignment.TopRight;
           
            // 
            // tableLayout_Description
            // 
            this.tableLayout_Description.ColumnCount = 2;
            this.tableLayout_Description.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Description.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Description.Dock = DockStyle.Fill;
            this.tableLayout_Description.Location = new Point(0, 0);
            this.tableLayout_Description.Margin = new Padding(0);
            this.tableLayout_Description.Name = "tableLayout_Description";
            this.tableLayout_Description.RowCount = 1;
            this.tableLayout_Description.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Description.Size = new Size(538, 73);
            this.tableLayout_Description.TabIndex = 3;
         
            // 
            // pnlInvestigator
            // 
            this.pnlInvestigator.Controls.Add(this.lblInvestigator);
            this.pnlInvestigator.Controls.Add(this.tableLayout_Investigator);
            this.pnlInvestigator.Location = new Point(-1, 143);
            this.pnlInvestigator.Name = "pnlInvestigator";
            this.pnlInvestigator.Size = new Size(538, 36);
            this.pnlInvestigator.TabIndex = 20;
          
            // 
            // lblInvestigator
            // 
            this.lblInvestigator.Anchor = AnchorStyles.Right;
            this.lblInvestigator.BackColor = Color.Transparent;
            this.lblInvestigator.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblInvestigator.ForeColor = Color.MidnightBlue;
            this.lblInvestigator.Location = new Point(4, 12);
            this.lblInvestigator.Name = "lblInvestigator";
            this.lblInvestigator.Size = new Size(106, 18);
            this.lblInvestigator.TabIndex = 8;
            this.lblInvestigator.Text = "Investigator :";
            this.lblInvestigator.TextAlign = ContentAlignment.TopRight;
         
            //
            // tableLayout_Investigator
            //
            this.tableLayout_Investigator.ColumnCount = 2;
            this.tableLayout_Investigator.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Investigator.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Investigator.Dock = DockStyle.Fill;
            this.tableLayout_Investigator.Location = new Point(0, 0);
            this.tableLayout_Investigator.Margin = new Padding(0);
            this.tableLayout_Investigator.Name = "tableLayout_Investigator";
            this.tableLayout_Investigator.RowCount = 1;
            this.tableLayout_Investigator.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Investigator.Size = new Size(538, 36);
            this.tableLayout_Investigator.TabIndex = 9;

            // 
            // pnlAgency
            // 
            this.pnlAgency.Controls.Add(this.lblAgency);
            this.pnlAgency.Controls.Add(this.tableLayout_Agency);
            this.pnlAgency.Location = new Point(-1, 185);
            this.pnlAgency.Name = "pnlAgency";
            this.pnlAgency.Size = new Size(538, 35);
            this.pnlAgency.TabIndex = 21;
          
            // 
            // lblAgency
            // 
            this.lblAgency.Anchor = AnchorStyles.Right;
            this.lblAgency.BackColor = Color.Transparent;
            this.lblAgency.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblAgency.ForeColor = Color.MidnightBlue;
            this.lblAgency.Location = new Point(7, 10);
            this.lblAgency.Name = "lblAgency";
            this.lblAgency.Size = new Size(103, 25);
            this.lblAgency.TabIndex = 10;
            this.lblAgency.Text = "Agency :";
            this.lblAgency.TextAlign = ContentAlignment.TopRight;
            
            // 
            // tableLayout_Agency
            // 
            this.tableLayout_Agency.ColumnCount = 2;
            this.tableLayout_Agency.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Agency.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Agency.Dock = DockStyle.Fill;
            this.tableLayout_Agency.Location = new Point(0, 0);
            this.tableLayout_Agency.Margin = new Padding(0);
            this.tableLayout_Agency.Name = "tableLayout_Agency";
            this.tableLayout_Agency.RowCount = 1;
            this.tableLayout_Agency.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Agency.Size = new Size(538, 35);
            this.tableLayout_Agency.TabIndex = 11;
         
            // 
            // pnlPhone
            // 
            this.pnlPhone.Controls.Add(this.lblPhone);
            this.pnlPhone.Controls.Add(this.tableLayout_Phone);
            this.pnlPhone.Location = new Point(-1, 226);
            this.pnlPhone.Name = "pnlPhone";
            this.pnlPhone.Size = new Size(538, 35);
            this.pnlPhone.TabIndex = 22;
           
            // 
            // lblPhone
            // 
            this.lblPhone.Anchor = AnchorStyles.Right;
            this.lblPhone.BackColor = Color.Transparent;
            this.lblPhone.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPhone.ForeColor = Color.MidnightBlue;
            this.lblPhone.Location = new Point(3, 11);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(107, 24);
            this.lblPhone.TabIndex = 12;
            this.lblPhone.Text = "Phone :";
            this.lblPhone.TextAlign = ContentAlignment.TopRight;
           
            // 
            // tableLayout_Phone
            // 
            this.tableLayout_Phone.ColumnCount = 2;
            this.tableLayout_Phone.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Phone.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Phone.Dock = DockStyle.Fill;
            this.tableLayout_Phone.Location = new Point(0, 0);
            this.tableLayout_Phone.Name = "tableLayout_Phone";
            this.tableLayout_Phone.RowCount = 1;
            this.tableLayout_Phone.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Phone.Size = new Size(538, 35);
            this.tableLayout_Phone.TabIndex = 15;
            
            // 
            // pnlFax
            // 
            this.pnlFax.Controls.Add(this.lblFax);
            this.pnlFax.Controls.Add(this.tableLayout_Fax);
            this.pnlFax.Location = new Point(-1, 267);
            this.pnlFax.Name = "pnlFax";
            this.pnlFax.Size = new Size(535, 42);
            this.pnlFax.TabIndex = 23;
           
            // 
            // lblFax
            // 
            this.lblFax.Anchor = AnchorStyles.Right;
            this.lblFax.BackColor = Color.Transparent;
            this.lblFax.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblFax.ForeColor = Color.MidnightBlue;
            this.lblFax.Location = new Point(4, 15);
            this.lblFax.Name = "lblFax";
            this.lblFax.Size = new Size(106, 27);
            this.lblFax.TabIndex = 14;
            this.lblFax.Text = "Fax :";
            this.lblFax.TextAlign = ContentAlignment.TopRight;
            
            // 
            // tableLayout_Fax
            // 
            this.tableLayout_Fax.ColumnCount = 2;
            this.tableLayout_Fax.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Fax.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Fax.Dock = DockStyle.Fill;
            this.tableLayout_Fax.Location = new Point(0, 0);
            this.tableLayout_Fax.Margin = new Padding(0);
            this.tableLayout_Fax.Name = "tableLayout_Fax";
            this.tableLayout_Fax.RowCount = 1;
            this.tableLayout_Fax.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Fax.Size = new Size(535, 42);
            this.tableLayout_Fax.TabIndex = 15;
           
            // 
            // pnlEmail
            // 
            this.pnlEmail.Controls.Add(this.lblEmail);
            this.pnlEmail.Controls.Add(this.tableLayout_Email);
            this.pnlEmail.Location = new Point(-1, 315);
            this.pnlEmail.Name = "pnlEmail";
            this.pnlEmail.Size = new Size(534, 34);
            this.pnlEmail.TabIndex = 24;
            
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = AnchorStyles.Right;
            this.lblEmail.BackColor = Color.Transparent;
            this.lblEmail.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblEmail.ForeColor = Color.MidnightBlue;
            this.lblEmail.Location = new Point(3, 7);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(107, 27);
            this.lblEmail.TabIndex = 16;
            this.lblEmail.Text = "Email :";
            this.lblEmail.TextAlign = ContentAlignment.TopRight;
      
            //
            // tableLayout_Email
            //
            this.tableLayout_Email.ColumnCount = 2;
            this.tableLayout_Email.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 112F));
            this.tableLayout_Email.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Email.Dock = DockStyle.Fill;
            this.tableLayout_Email.Location = new Point(0, 0);
            this.tableLayout_Email.Margin = new Padding(0);
            this.tableLayout_Email.Name = "tableLayout_Email";
            this.tableLayout_Email.RowCount = 1;
            this.tableLayout_Email.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayout_Email.Size = new Size(534, 34);
            this.tableLayout_Email.TabIndex = 0;
        
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackgroundImage = Resources.back3;
            this.pnlFooter.Controls.Add(this.btnSave);
            this.pnlFooter.Controls.Add(this.btnAddCase);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.Dock = DockStyle.Fill;
            this.pnlFooter.Location = new Point(0, 382);
            this.pnlFooter.Margin = new Padding(0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new Size(538, 33);
            this.pnlFooter.TabIndex = 1;
       
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnSave.BackColor = SystemColors.Control;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = Color.MidnightBlue;
            this.btnSave.Location = new Point(354, 5);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Visible = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
           
            // 
            // btnAddCase
            // 
            this.btnAddCase.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnAddCase.BackColor = SystemColors.Control;
            this.btnAddCase.FlatStyle = FlatStyle.Flat;
            this.btnAddCase.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnAddCase.ForeColor = Color.MidnightBlue;
            this.btnAddCase.Location = new Point(354, 5);
            this.btnAddCase.Name = "btnAddCase";
            this.btnAddCase.Size = new Size(75, 23);
            this.btnAddCase.TabIndex = 1;
            this.btnAddCase.Text = "Add";
            this.btnAddCase.UseVisualStyleBackColor = false;
            this.btnAddCase.Click += new EventHandler(this.btnAddCase_Click);
           
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = Color.MidnightBlue;
            this.btnCancel.Location = new Point(435, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
         
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21.04283F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
          
            //
            // NewCase
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(538, 415);
            this.Controls.Add(this.pnlBack);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = NewCase.CLASS_NAME;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Case";
            this.Load += new EventHandler(this.NewCase_Load);
            this.pnlBack.ResumeLayout(false);
            this.tableLayout_Main.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            this.tableLayout_Title.ResumeLayout(false);
            this.pnlDescription.ResumeLayout(false);
            this.pnlInvestigator.ResumeLayout(false);
            this.pnlAgency.ResumeLayout(false);
            this.pnlPhone.ResumeLayout(false);
            this.pnlFax.ResumeLayout(false);
            this.pnlEmail.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer
    }
}
