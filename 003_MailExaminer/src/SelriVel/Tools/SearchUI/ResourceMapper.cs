/*
 * Holds string keys for user-interface text, grouped into regions by the form or control that
 * shows them, plus a common region for buttons and tab pages that several screens share. Every
 * member is a public const string, and the class has no methods, fields or state, so nothing needs
 * creating or initialising and there is no call order to respect. Most identifiers follow a
 * PREFIX_KIND_ITEM shape: the prefix names a screen, the kind names a control type such as LABEL,
 * TOOLTIP or CRITERIA, and the item names the entry. In most entries the literal repeats its
 * identifier's text.
 */
namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Holds generic constants that can be reused.
    /// This is useful when a control or form is reused in other applications.
    /// In such case either SharedResource.res or ApplicationResource.res constants can be used
    /// instead of creating a new Resource constant instance
    /// </summary>
    class ResourceMapper
    {
        #region Common Controls resource constants
        
        //Buttons
        public const string COMMON_ACTION_SAVECASE = "COMMON_ACTION_SAVECASE";
        /// <summary>
        /// COMMON_ keys carry no screen prefix, so one key can serve the same action on many
        /// screens. Editing one of these literals changes the key for every reference at once.
        /// Wording that should differ on one screen needs its own prefixed constant instead.
        /// </summary>
        public const string COMMON_ACTION_ADDCASE = "COMMON_ACTION_ADDCASE";
        /// <summary>
        /// Because these are const, the compiler copies each literal into every referencing call
        /// site. A changed value therefore takes effect only in code rebuilt against this class.
        /// Being compile-time constants also lets them appear in switch case labels and attribute
        /// arguments.
        /// </summary>
        public const string COMMON_ACTION_CANCEL = "COMMON_ACTION_CANCEL";
        public const string COMMON_ACTION_OPEN = "COMMON_ACTION_OPEN";
        public const string COMMON_ACTION_BROWSE = "COMMON_ACTION_BROWSE";
        public const string COMMON_ACTION_OK = "COMMON_ACTION_OK";
        public const string COMMON_ACTION_STOP = "COMMON_ACTION_STOP";
        public const string COMMON_ACTION_IMPORT = "COMMON_ACTION_IMPORT";
        public const string COMMON_ACTION_UPLOAD = "COMMON_BUTTON_UPLOAD";
        public const string COMMON_ACTION_SEND = "COMMON_ACTION_SEND";
        public const string COMMON_ACTION_ADDCRITERIA = "COMMON_ACTION_ADDCRITERIA";
        /// <summary>
        /// REMOVEDUPLICATE and ADDDUPLICATE are separate button keys.
        /// SEARCHUSERCONTROL_TOOLTIP_REMOVEDUPLICATES and ADDDUPLICATES further down are separate
        /// keys again, so button text and tooltip text can change independently.
        /// </summary>
        public const string COMMON_ACTION_REMOVEDUPLICATE = "COMMON_ACTION_REMOVEDUPLICATE";
        public const string COMMON_ACTION_ADDDUPLICATE = "COMMON_ACTION_ADDDUPLICATE";
        public const string COMMON_ACTION_SORTBY = "COMMON_ACTION_SORTBY";
        public const string COMMON_ACTION_ACTIVATE = "COMMON_ACTION_SORTBY";
        public const string COMMON_ACTION_EXPORTCSV = "COMMON_ACTION_EXPORTCSV";
        
        //Tab pages
        public const string COMMON_TABPAGE_NORMALVIEW = "COMMON_TABPAGE_NORMALVIEW";
        /// <summary>
        /// NORMALVIEW and NORMALMAILVIEW are distinct literals, so the two tab captions can be
        /// worded differently even though both end in VIEW.
        /// </summary>
        public const string COMMON_TABPAGE_NORMALMAILVIEW = "COMMON_TABPAGE_NORMALMAILVIEW";
        public const string COMMON_TABPAGE_HEXVIEW = "COMMON_TABPAGE_HEXVIEW";
        public const string COMMON_TABPAGE_PROPERTIESVIEW = "COMMON_TABPAGE_PROPERTIESVIEW";
        public const string COMMON_TABPAGE_MESSAGEHEADERVIEW = "COMMON_TABPAGE_MESSAGEHEADERVIEW";
        public const string COMMON_TABPAGE_MIMEVIEW = "COMMON_TABPAGE_MIMEVIEW";
        public const string COMMON_TABPAGE_HTMLVIEW = "COMMON_TABPAGE_HTMLVIEW";
        public const string COMMON_TABPAGE_RTFVIEW = "COMMON_TABPAGE_RTFVIEW";
        public const string COMMON_TABPAGE_ATTACHMENTSVIEW = "COMMON_TABPAGE_ATTACHMENTSVIEW";
        public const string COMMON_TABPAGE_COMMENTVIEW = "COMMON_TABPAGE_COMMENTVIEW";
        /// <summary>
        /// ATTACHMENTSVIEW, ATTACHMENTSPROP and ATTACHMENT are three separate tab-page keys. Each
        /// attachment-related tab therefore has its own caption key rather than a shared one.
        /// </summary>
        public const string COMMON_TABPAGE_ATTACHMENTSPROP = "COMMON_TABPAGE_ATTACHMENTSPROP";
        public const string COMMON_TABPAGE_MAILPROP = "COMMON_TABPAGE_MAILPROP";
        public const string COMMON_TABPAGE_MAIL = "COMMON_TABPAGE_MAIL";
        public const string COMMON_TABPAGE_ATTACHMENT = "COMMON_TABPAGE_ATTACHMENT";
        /// <summary>
        /// CONTACTITEM appears again as a search criterion key and inside a found-count key further
        /// down. Those are separate constants, and this one covers only the tab page.
        /// </summary>
        public const string COMMON_TABPAGE_CONTACTITEM = "COMMON_TABPAGE_CONTACTITEM";
        #endregion

        #region NewCaseForm Const
        /// <summary>
        /// Most form regions begin with a CAPTION_FORMHEADER key. Renaming an identifier leaves its
        /// literal untouched, so a rename keeps the key text the same, while editing the literal
        /// changes the key every reference passes on.
        /// </summary>
        public const string NEWCASEFORM_CAPTION_FORMHEADER = "NEWCASEFORM_CAPTION_FORMHEADER";
        //Labels
        public const string NEWCASEFORM_LABEL_TITLE = "NEWCASEFORM_LABEL_TITLE";
        public const string NEWCASEFORM_LABEL_DESCRIPTION = "NEWCASEFORM_LABEL_DESCRIPTION";
        /// <summary>
        /// The new-case labels are keyed only for this form. Similar fields elsewhere, such as
        /// MAILSETTING_LABEL_SENDEREMAIL or SHAREDLOCFORM_LABEL_USERNAME, use their own constants,
        /// so rewording here leaves those screens alone.
        /// </summary>
        public const string NEWCASEFORM_LABEL_INVESTIGATOR = "NEWCASEFORM_LABEL_INVESTIGATOR";
        public const string NEWCASEFORM_LABEL_AGENCY = "NEWCASEFORM_LABEL_AGENCY";
        public const string NEWCASEFORM_LABEL_PHONE = "NEWCASEFORM_LABEL_PHONE";
        public const string NEWCASEFORM_LABEL_FAX = "NEWCASEFORM_LABEL_FAX";
        public const string NEWCASEFORM_LABEL_EMAIL = "NEWCASEFORM_LABEL_EMAIL";
        #endregion

        #region RecentCases
        /// <summary>
        /// This region holds only the header caption key. The main menu's recent-cases entry is
        /// keyed separately as OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES, so the two texts can
        /// differ.
        /// </summary>
        public const string RECENTCASESFORM_CAPTION_FORMHEADER = "RECENTCASESFORM_CAPTION_FORMHEADER";
        #endregion

        #region AddFileForm Const
        /// <summary>
        /// The main menu's add-file entry has its own key, OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE.
        /// This constant covers only this form's header caption.
        /// </summary>
        public const string ADDFILEFORM_CAPTION_FORMHEADER = "ADDFILEFORM_CAPTION_FORMHEADER";
        //Labels
        public const string ADDFILEFORM_LABEL_SELECTFILE = "ADDFILEFORM_LABEL_SELECTFILE";
        public const string ADDFILEFORM_LABEL_SCANMODE = "ADDFILEFORM_LABEL_SCANMODE";
        //RaioButton
        public const string ADDFILEFORM_RADIOBUTTTON_QUICK = "ADDFILEFORM_RADIOBUTTTON_QUICK";
        /// <summary>
        /// These radio-button identifiers spell RADIOBUTTTON, with three Ts in both identifier and
        /// literal, so a text search for RADIOBUTTON does not reach them. The LicenseActivationForm
        /// radio keys at the end of the class use RADIOBUTTON with two Ts.
        /// </summary>
        public const string ADDFILEFORM_RADIOBUTTTON_ADVANCE = "ADDFILEFORM_RADIOBUTTTON_ADVANCE";
        #endregion

        #region ExportOptionsForm Const
        /// <summary>
        /// Keys for this form use the EXPORTOPTIONS prefix rather than the region name
        /// ExportOptionsForm. Search by that prefix to find them all.
        /// </summary>
        public const string EXPORTOPTIONS_CAPTION_FORMHEADER = "EXPORTOPTIONS_CAPTION_FORMHEADER";

        //GroupBox
        public const string EXPORTOPTIONS_GROUPBOX_EXPORTTYPE = "EXPORTOPTIONS_GROUPBOX_EXPORTTYPE";
        public const string EXPORTOPTIONS_GROUPBOX_DESTINATION = "EXPORTOPTIONS_GROUPBOX_DESTINATION";
        public const string EXPORTOPTIONS_GROUPBOX_NAMINGCONVENTION = "EXPORTOPTIONS_GROUPBOX_NAMINGCONVENTION";

        //CheckBox
        public const string EXPORTOPTIONS_CHECKBOX_MERGEFILES = "EXPORTOPTIONS_CHECKBOX_MERGEFILES";
        /// <summary>
        /// Each check-box key has a label key in the next group: MERGEFILES with MERGE,
        /// FOLDERHIERARCHY with MAINTAINHIERARCHY, and TOPFOLDER with TOPFOLDER. The check box's
        /// own text and its label text are therefore separate keys.
        /// </summary>
        public const string EXPORTOPTIONS_CHECKBOX_FOLDERHIERARCHY = "EXPORTOPTIONS_CHECKBOX_FOLDERHIERARCHY";
        public const string EXPORTOPTIONS_CHECKBOX_TOPFOLDER = "EXPORTOPTIONS_CHECKBOX_TOPFOLDER";

        //Labels
        public const string EXPORTOPTIONS_LABEL_MERGE = "EXPORTOPTIONS_LABEL_MERGE";
        public const string EXPORTOPTIONS_LABEL_MAINTAINHIERARCHY = "EXPORTOPTIONS_LABEL_MAINTAINHIERARCHY";
        public const string EXPORTOPTIONS_LABEL_TOPFOLDER = "EXPORTOPTIONS_LABEL_TOPFOLDER";
        #endregion

        #region ExportProgressForm Const
        /// <summary>
        /// The progress form uses the EXPORTPROGRESS prefix, which differs from the EXPORTOPTIONS
        /// keys above. A search on EXPORTOPTIONS_ does not reach these entries.
        /// </summary>
        public const string EXPORTPROGRESS_CAPTION_FORMHEADER = "EXPORTPROGRESS_CAPTION_FORMHEADER";
        //Labels
        public const string EXPORTPROGRESS_LABEL_EXPORTCOUNT = "EXPORTPROGRESS_LABEL_EXPORTCOUNT";
        #endregion

        #region ImportSetting const
        /// <summary>
        /// The ImportSetting region uses the IMPORTDLL prefix. Its two labels give the DLL choice
        /// and the XML file choice separate keys, and COMMON_ACTION_IMPORT is a different key
        /// again.
        /// </summary>
        public const string IMPORTDLL_CAPTION_FORMHEADER = "IMPORTDLL_CAPTION_FORMHEADER";
        //Labels
        public const string IMPORTDLL_LABEL_SELECTDLL = "IMPORTDLL_LABEL_SELECTDLL";
        public const string IMPORTDLL_LABEL_SELECTXMLFILE = "IMPORTDLL_LABEL_SELECTXMLFILE";
        #endregion

        #region MailSettingForm const
        /// <summary>
        /// The header and four labels (server, sender email, password, port) belong to the
        /// mail-settings form. MAILSETTING_LABEL_PASSWORD is distinct from
        /// SHAREDLOCFORM_LABEL_PASSWORD further down.
        /// </summary>
        public const string MAILSETTING_CAPTION_FORMHEADER = "MAILSETTING_CAPTION_FORMHEADER";
        //Labels
        public const string MAILSETTING_LABEL_SERVER = "MAILSETTING_LABEL_SERVER";
        public const string MAILSETTING_LABEL_SENDEREMAIL = "MAILSETTING_LABEL_SENDEREMAIL";
        public const string MAILSETTING_LABEL_PASSWORD = "MAILSETTING_LABEL_PASSWORD";
        public const string MAILSETTING_LABEL_PORT = "MAILSETTING_LABEL_PORT";

        #endregion

        #region SendForReviewProgressForm const
        public const string SENDFORREVIEWPROGRESS_LABEL_STATUS = "MAILSETTING_LABEL_SERVER";
        #endregion

        #region OUTLOOKVIEWFORM Const
        //FORMHEADER
        public const string OUTLOOKVIEWFORM_CAPTION_FORMHEADER = "OUTLOOKVIEWFORM_CAPTION_FORMHEADER";
        //Toolstrip Menu
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_FILE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_FILE";
        /// <summary>
        /// Menu keys here are flat identifiers. Nothing in the names records which entry sits under
        /// FILE, OPTIONS or HELP, so the menu's nesting is not encoded in this class.
        /// </summary>
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_CLOSECASE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_CLOSECASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_IMPORTREVIEWFILE = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_IMPORTREVIEWFILE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPTIONS = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPTIONS";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_FONT = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_FONT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG";
        /// <summary>
        /// This key covers the menu entry's text. The mail-settings form's own header uses
        /// MAILSETTING_CAPTION_FORMHEADER, so the two can carry different wording.
        /// </summary>
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_MAILSETTING = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_MAILSETTING";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELP = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELP";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ABOUTUS = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ABOUTUS";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELPCONTENT = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELPCONTENT";
        /// <summary>
        /// The activation menu entry is keyed apart from LICENSEACTIVATIONFORM_CAPTION_HEADER at
        /// the end of the class, so the menu text and the form header are edited separately.
        /// </summary>
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT";
        


        //Toolstrip Menu Buttons to be added after new case selection
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT = "OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT";
        /// <summary>
        /// These two use TOOLSTRIPMENUBUTTON as the kind segment, not TOOLSTRIPMENU. A search for
        /// OUTLOOKVIEWFORM_TOOLSTRIPMENU_ with its trailing underscore does not match them.
        /// </summary>
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_ADDTOEVIDENCE = "OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_ADDTOEVIDENCE";


        //Lables
        public const string OUTLOOKVIEWFORM_LABEL_SCANSTATUS = "OUTLOOKVIEWFORM_LABEL_SCANSTATUS";
        public const string OUTLOOKVIEWFORM_LABEL_PROGRESSLOADING = "OUTLOOKVIEWFORM_LABEL_PROGRESSLOADING";
        /// <summary>
        /// The main-window status labels are keyed apart from SEARCHUSERCONTROL_LABEL_LOADING, so
        /// loading text in the main window and in the search panel are changed independently.
        /// </summary>
        public const string OUTLOOKVIEWFORM_LABEL_FILECOUNT = "OUTLOOKVIEWFORM_LABEL_FILECOUNT";
        public const string OUTLOOKVIEWFORM_LABEL_INDEXING = "OUTLOOKVIEWFORM_LABEL_INDEXING";
        public const string OUTLOOKVIEWFORM_LABEL_SELECTEDFILE = "OUTLOOKVIEWFORM_LABEL_SELECTEDFILE";

        //Navigation panle list
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_MAILS = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_MAILS";
        /// <summary>
        /// The navigation-panel entries share suffixes with EVIDENCELISTCTRL_TABPAGE_MAILS and
        /// ATTACHMENTS below, but their literals differ, so each place can be retitled on its own.
        /// </summary>
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_EVIDENCE = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_EVIDENCE";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_ATTACHMENTS = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_ATTACHMENTS";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_SEARCH = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_SEARCH";
        #endregion

        #region EVIDENCELISTCTRL Const
        /// <summary>
        /// EVIDENCELISTCTRL is a control prefix, not a form prefix. The key still keeps the
        /// PREFIX_KIND_ITEM shape, with TABPAGE as the kind.
        /// </summary>
        public const string EVIDENCELISTCTRL_TABPAGE_MAILS = "EVIDENCELISTCTRL_TABPAGE_MAILS";
        public const string EVIDENCELISTCTRL_TABPAGE_ATTACHMENTS = "EVIDENCELISTCTRL_TABPAGE_ATTACHMENTS";
        #endregion

        #region SearchUserControl Const
        //Labels
        public const string SEARCHUSERCONTROL_LABEL_SEARCH = "SEARCHUSERCONTROL_LABEL_SEARCH";
        public const string SEARCHUSERCONTROL_LABEL_RESULT = "SEARCHUSERCONTROL_LABEL_RESULT";
        public const string SEARCHUSERCONTROL_LABEL_LOADING = "SEARCHUSERCONTROL_LABEL_LOADING";

        public const string SEARCHUSERCONTROL_LABEL_FOUNDITEMS = "SEARCHUSERCONTROL_LABEL_FOUNDITEMS";
        /// <summary>
        /// The three found-count keys use LBLFOUNDCOUNT as their kind segment instead of LABEL.
        /// They split counts into mail, attachment and contact-item kinds, and a search on
        /// SEARCHUSERCONTROL_LABEL_ misses them.
        /// </summary>
        public const string SEARCHUSERCONTROL_LBLFOUNDCOUNT_MAIL = "SEARCHUSERCONTROL_LBLFOUNDCOUNT_MAIL";
        public const string SEARCHUSERCONTROL_LBLFOUNDCOUNT_ATTACHMENT = "SEARCHUSERCONTROL_LBLFOUNDCOUNT_ATTACHMENT";
        public const string SEARCHUSERCONTROL_LBLFOUNDCOUNT_CONTACTITEM = "SEARCHUSERCONTROL_LBLFOUNDCOUNT_CONTACTITEM";

        public const string SEARCHUSERCONTROL_LABEL_FORMATEDSTRING = "SEARCHUSERCONTROL_LABEL_FORMATEDSTRING";
        public const string SEARCHUSERCONTROL_LABEL_NORESULTFOUND = "SEARCHUSERCONTROL_LABEL_NORESULTFOUND";

        //TOOLSTRIP BUTTON
        public const string SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH = "SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH";
        /// <summary>
        /// The menu-item and tooltip keys do not always share suffixes. STARTNEWSEARCH sits beside
        /// TOOLTIP_STARTSEARCH, and OPENSAVERESULT beside TOOLTIP_OPENSAVESEARCHRESULT, so
        /// searching one suffix does not find the other.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STARTNEWSEARCH = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STARTNEWSEARCH";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_SAVESEARCHRESULT = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_SAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_AUTOPREVIEW = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_AUTOPREVIEW";

        //CheckBox
        public const string SEARCHUSERCONTROL_CHECKBOX_SEARCHONLYINATTACHMENT = "SEARCHUSERCONTROL_CHECKBOX_SEARCHONLYINATTACHMENT";
        
        //Conjunction
        public const string SEARCHUSERCONTROL_CONJUNCTION_AND = "SEARCHUSERCONTROL_CONJUNCTION_AND";
        /// <summary>
        /// The conjunction keys include NONE beside AND and OR. SEARCHUSERCONTROL_CRITERIA_NONE
        /// below shares the suffix but is a separate constant with its own literal.
        /// </summary>
        public const string SEARCHUSERCONTROL_CONJUNCTION_OR = "SEARCHUSERCONTROL_CONJUNCTION_OR";
        public const string SEARCHUSERCONTROL_CONJUNCTION_NONE = "SEARCHUSERCONTROL_CONJUNCTION_NONE";

        

        //CRITERIA
        public const string SEARCHUSERCONTROL_CRITERIA_ATTACHMENT = "SEARCHUSERCONTROL_CRITERIA_ATTACHMENT";
        /// <summary>
        /// Criteria keys mix item kinds (ATTACHMENT, MAIL, CONTACT, CONTACTITEM) with fields of
        /// those items under one CRITERIA segment. The names do not record which fields belong to
        /// which item kind.
        /// </summary>
        public const string SEARCHUSERCONTROL_CRITERIA_MAIL = "SEARCHUSERCONTROL_CRITERIA_MAIL";
        public const string SEARCHUSERCONTROL_CRITERIA_TO = "SEARCHUSERCONTROL_CRITERIA_TO";
        public const string SEARCHUSERCONTROL_CRITERIA_CC = "SEARCHUSERCONTROL_CRITERIA_CC";
        public const string SEARCHUSERCONTROL_CRITERIA_BCC = "SEARCHUSERCONTROL_CRITERIA_BCC";
        public const string SEARCHUSERCONTROL_CRITERIA_CREATIONTIME = "SEARCHUSERCONTROL_CRITERIA_CREATIONTIME";
        public const string SEARCHUSERCONTROL_CRITERIA_LASTMODIFICATIONTIME = "SEARCHUSERCONTROL_CRITERIA_LASTMODIFICATIONTIME";
        public const string SEARCHUSERCONTROL_CRITERIA_RECEIVEDBYNAME = "SEARCHUSERCONTROL_CRITERIA_RECEIVEDBYNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_RECEIVEDDATETIME = "SEARCHUSERCONTROL_CRITERIA_RECEIVEDDATETIME";
        public const string SEARCHUSERCONTROL_CRITERIA_SENDEREMAILADDRESS = "SEARCHUSERCONTROL_CRITERIA_SENDEREMAILADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_SENDERNAME = "SEARCHUSERCONTROL_CRITERIA_SENDERNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_SENTON = "SEARCHUSERCONTROL_CRITERIA_SENTON";
        public const string SEARCHUSERCONTROL_CRITERIA_BODY = "SEARCHUSERCONTROL_CRITERIA_BODY";
        public const string SEARCHUSERCONTROL_CRITERIA_SUBJECT = "SEARCHUSERCONTROL_CRITERIA_SUBJECT";
        public const string SEARCHUSERCONTROL_CRITERIA_FILESIZE = "SEARCHUSERCONTROL_CRITERIA_FILESIZE";
        public const string SEARCHUSERCONTROL_CRITERIA_FILENAME = "SEARCHUSERCONTROL_CRITERIA_FILENAME";
        public const string SEARCHUSERCONTROL_CRITERIA_NONE = "SEARCHUSERCONTROL_CRITERIA_NONE";
        /// <summary>
        /// CONTACT and CONTACTITEM are both criterion keys with different literals, so changing one
        /// leaves the other's text as it was.
        /// </summary>
        public const string SEARCHUSERCONTROL_CRITERIA_CONTACT = "SEARCHUSERCONTROL_CRITERIA_CONTACT";
        public const string SEARCHUSERCONTROL_CRITERIA_FULLNAME = "SEARCHUSERCONTROL_CRITERIA_FULLNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_MAILINGADDRESS = "SEARCHUSERCONTROL_CRITERIA_MAILINGADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_MOBILETELEPHONENUMBER = "SEARCHUSERCONTROL_CRITERIA_MOBILETELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_BUSINESSADDRESS = "SEARCHUSERCONTROL_CRITERIA_BUSINESSADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_BUSINESSTELEPHONENUMBER = "SEARCHUSERCONTROL_CRITERIA_BUSINESSTELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_CATEGORIES = "SEARCHUSERCONTROL_CRITERIA_CATEGORIES";
        public const string SEARCHUSERCONTROL_CRITERIA_COMPANYNAME = "SEARCHUSERCONTROL_CRITERIA_COMPANYNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_DEPARTMENT = "SEARCHUSERCONTROL_CRITERIA_DEPARTMENT";
        /// <summary>
        /// The contact EMAILADDRESS key is separate from SENDEREMAILADDRESS above, so mail and
        /// contact address captions can differ.
        /// </summary>
        public const string SEARCHUSERCONTROL_CRITERIA_EMAILADDRESS = "SEARCHUSERCONTROL_CRITERIA_EMAILADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_HOMEADDRESS = "SEARCHUSERCONTROL_CRITERIA_HOMEADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_IMADDRESS = "SEARCHUSERCONTROL_CRITERIA_IMADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_NICKNAME = "SEARCHUSERCONTROL_CRITERIA_NICKNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_PRIMARYTELEPHONENUMBER = "SEARCHUSERCONTROL_CRITERIA_PRIMARYTELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_WEBPAGE = "SEARCHUSERCONTROL_CRITERIA_WEBPAGE";
        public const string SEARCHUSERCONTROL_CRITERIA_CONTACTITEM = "SEARCHUSERCONTROL_CRITERIA_CONTACTITEM";
        //Tooltip
        public const string SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER = "SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER";
        /// <summary>
        /// Tooltip keys use TOOLTIP as the kind segment. Several, such as DELETEFILTER, SEARCHWORD,
        /// GROUPBY and LOOKFOR, have no label or button key with the same suffix anywhere in this
        /// class.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHWORD = "SEARCHUSERCONTROL_TOOLTIP_SEARCHWORD";
        public const string SEARCHUSERCONTROL_TOOLTIP_CONJUNCTION = "SEARCHUSERCONTROL_TOOLTIP_CONJUNCTION";
        public const string SEARCHUSERCONTROL_TOOLTIP_STARTDATE = "SEARCHUSERCONTROL_TOOLTIP_STARTDATE";
        public const string SEARCHUSERCONTROL_TOOLTIP_ENDDATE = "SEARCHUSERCONTROL_TOOLTIP_ENDDATE";
        public const string SEARCHUSERCONTROL_TOOLTIP_GROUPBY = "SEARCHUSERCONTROL_TOOLTIP_GROUPBY";
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHCRITERIAHEADER = "SEARCHUSERCONTROL_TOOLTIP_SEARCHCRITERIAHEADER";
        public const string SEARCHUSERCONTROL_TOOLTIP_SORTYBY = "SEARCHUSERCONTROL_TOOLTIP_SORTYBY";
        public const string SEARCHUSERCONTROL_TOOLTIP_REMOVEDUPLICATES = "SEARCHUSERCONTROL_TOOLTIP_REMOVEDUPLICATES";
        public const string SEARCHUSERCONTROL_TOOLTIP_ADDDUPLICATES = "SEARCHUSERCONTROL_TOOLTIP_ADDDUPLICATES";
        /// <summary>
        /// This tooltip key and the EMLHASHCODE tree-column key further down are separate
        /// constants.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLTIP_HASHCODECOLUMNNAME = "SEARCHUSERCONTROL_TOOLTIP_HASHCODECOLUMNNAME";
        public const string SEARCHUSERCONTROL_TOOLTIP_AUTOPREVIEW = "SEARCHUSERCONTROL_TOOLTIP_AUTOPREVIEW";
        public const string SEARCHUSERCONTROL_TOOLTIP_NORMALVIEW = "SEARCHUSERCONTROL_TOOLTIP_NORMALVIEW";
        public const string SEARCHUSERCONTROL_TOOLTIP_OPENSAVESEARCHRESULT = "SEARCHUSERCONTROL_TOOLTIP_OPENSAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT = "SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLTIP_CLOSESEARCHRESULT = "SEARCHUSERCONTROL_TOOLTIP_CLOSESEARCHRESULT";

        public const string SEARCHUSERCONTROL_TOOLTIP_STARTSEARCH = "SEARCHUSERCONTROL_TOOLTIP_STARTSEARCH";
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHPROGRSS = "SEARCHUSERCONTROL_TOOLTIP_SEARCHPROGRSS";
        public const string SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER = "SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER";
        public const string SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER = "SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER";

        public const string SEARCHUSERCONTROL_TOOLTIP_LOOKFOR = "SEARCHUSERCONTROL_TOOLTIP_LOOKFOR";
        #endregion

        #region SearchResultEx Const 
        //---Treeview columns
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ICON = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ICON";
        /// <summary>
        /// Tree-column keys carry the SEARSEARCHUSERCONTROL prefix, which contains
        /// SEARCHUSERCONTROL_ inside it but does not start with it. A starts-with search for
        /// SEARCHUSERCONTROL_ skips these, while a contains search finds them together with the
        /// search control's own keys.
        /// </summary>
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ID = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ID";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILEPATH = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILEPATH";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_EMLHASHCODE = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_EMLHASHCODE";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ITEMID = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ITEMID";
        /// <summary>
        /// Several column keys reuse suffixes from the CRITERIA group, such as SUBJECT, TO,
        /// CREATIONTIME, FILENAME, FILESIZE, SENTON and RECEIVEDDATETIME. A criterion caption and a
        /// column header for the same field are thus separate keys.
        /// </summary>
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SUBJECT = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SUBJECT";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENDEREMAILADDRESS = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENDEREMAILADDRESS";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_TO = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_TO";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_CREATIONTIME = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_CREATIONTIME";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILENAME = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILENAME";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILESIZE = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILESIZE";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENTON = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENTON";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_RECEIVEDDATETIME = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_RECEIVEDDATETIME";
        #endregion

        #region SavedSearchResult Const
        /// <summary>
        /// Only the header caption of the saved-result form is keyed here. The related open and
        /// save menu items and tooltips live in the SearchUserControl region.
        /// </summary>
        public const string SAVEDSEARCHRESULTFORM_CAPTION_FORMHEADER = "SAVEDSEARCHRESULTFORM_CAPTION_FORMHEADER";
        #endregion

        #region AcceptSearchResultForm const
        public const string ACCEPTSEARCHRESULTFORM_CAPTION_FORMHEADER = "ACCEPTSEARCHRESULTFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// The item part SEARCH_RESULT_NAME holds underscores of its own. Splitting this key on
        /// underscores therefore yields more parts than the usual PREFIX_KIND_ITEM shape.
        /// </summary>
        public const string ACCEPTSEARCHRESULTFORM_LABEL_SEARCH_RESULT_NAME = "ACCEPTSEARCHRESULTFORM_LABEL_SEARCH_RESULT_NAME";
        #endregion

        #region SharedLocationForm const
        /// <summary>
        /// This region has no caption key. The send-review form below has its own SHAREDLOC
        /// group-box and LOCATION label keys, so those texts do not follow changes made here.
        /// </summary>
        public const string SHAREDLOCFORM_GROUPBOX_SHAREDLOC = "SHAREDLOCFORM_GROUPBOX_SHAREDLOC";
        public const string SHAREDLOCFORM_LABEL_LOCATION = "SHAREDLOCFORM_LABEL_LOCATION";
        public const string SHAREDLOCFORM_LABEL_USERNAME = "SHAREDLOCFORM_LABEL_USERNAME";
        public const string SHAREDLOCFORM_LABEL_PASSWORD = "SHAREDLOCFORM_LABEL_PASSWORD";
        #endregion

        #region SNEDREVIEWFORM const
        /// <summary>
        /// The header entry carries the SNEDREVIEWFORM prefix, while the group-box and label
        /// entries of this region use SENDREVIEWFORM. A search on either prefix alone finds only
        /// part of the region.
        /// </summary>
        public const string SNEDREVIEWFORM_CAPTION_FORMHEADER = "SNEDREVIEWFORM_CAPTION_FORMHEADER";
        //Groupbox
        public const string SENDREVIEWFORM_GROUPBOX_SHAREDLOC = "SENDREVIEWFORM_GROUPBOX_SHAREDLOC";
        public const string SENDREVIEWFORM_GROUPBOX_MAIL = "SENDREVIEWFORM_GROUPBOX_MAIL";
        //Labels
        public const string SENDREVIEWFORM_LABEL_TO = "SENDREVIEWFORM_LABEL_TO";
        public const string SENDREVIEWFORM_LABEL_SUBJECT = "SENDREVIEWFORM_LABEL_SUBJECT";
        public const string SENDREVIEWFORM_LABEL_MESSAGE = "SENDREVIEWFORM_LABEL_MESSAGE";
        public const string SENDREVIEWFORM_LABEL_LOCATION = "SENDREVIEWFORM_LABEL_LOCATION";
        #endregion

        #region SendMailForm const
        /// <summary>
        /// The SendMailForm region holds only the TO and SUBJECT label keys and has no header
        /// caption key.
        /// </summary>
        public const string SENDMAILFORM_LABEL_TO = "SENDMAILFORM_LABEL_TO";
        public const string SENDMAILFORM_LABEL_SUBJECT = "SENDMAILFORM_LABEL_SUBJECT";
        #endregion

        #region LicenseActivationForm Const
        /// <summary>
        /// This caption uses CAPTION_HEADER rather than the CAPTION_FORMHEADER ending of the other
        /// form headers, so a search for CAPTION_FORMHEADER misses it.
        /// </summary>
        public const string LICENSEACTIVATIONFORM_CAPTION_HEADER = "LICENSEACTIVATIONFORM_CAPTION_HEADER";

        //GroupBox
        public const string LICENSEACTIVATIONFORM_GROUPBOX_SELECTIONOPTION = "LICENSEACTIVATIONFORM_GROUPBOX_SELECTIONOPTION";
        //labels
        public const string LICENSEACTIVATIONFORM_LABEL_DEMOLICENSEFILEPATH = "LICENSEACTIVATIONFORM_LABEL_DEMOLICENSEFILEPATH";
        public const string LICENSEACTIVATIONFORM_LABEL_FULLVERSIONLISCENSE = "LICENSEACTIVATIONFORM_LABEL_FULLVERSIONLISCENSE";
        public const string LICENSEACTIVATIONFORM_LABEL_PURCHASEEMAILADDRESS = "LICENSEACTIVATIONFORM_LABEL_PURCHASEEMAILADDRESS";
        public const string LICENSEACTIVATIONFORM_LABEL_PURCHASEORDERID = "LICENSEACTIVATIONFORM_LABEL_PURCHASEORDERID";

        //radiobuttons
        public const string LICENSEACTIVATIONFORM_RADIOBUTTON_GETLICENSEFILE = "LICENSEACTIVATIONFORM_RADIOBUTTON_GETLICENSEFILE";
        /// <summary>
        /// GETLICENSEFILE and REGISTERLICENSE are the radio-button keys for this form. Alongside
        /// them are the SELECTIONOPTION group-box key and the license and purchase label keys
        /// above.
        /// </summary>
        public const string LICENSEACTIVATIONFORM_RADIOBUTTON_REGISTERLICENSE = "LICENSEACTIVATIONFORM_RADIOBUTTON_REGISTERLICENSE";
        #endregion
    }
}
