/*
 * Defines an internal catalogue of string constants used as keys for user-interface text. The
 * constants are grouped by the screen or control they belong to: shared actions and tab pages,
 * then one block per form, then the search control's criteria, tooltips and columns, and last the
 * mail property names, categories and descriptions. The class holds no state and no methods, so
 * callers need no call order; they read the constants through the type name. Because each field is
 * const, the compiler copies its value into every place that uses it. Nearly every value repeats
 * its own identifier, so a key can be traced by searching for the constant's name.
 */
using System.Resources;

namespace MailExaminer.Classes
{
    /// <summary>
    /// With no access modifier the class is internal, so only its own assembly, or one it grants
    /// friend access, can read these constants. A const field is implicitly static and fixed at
    /// compile time, so no instance is ever created and nothing can change a value at run time. For
    /// example, a caller that writes ResourceMapper.COMMON_ACTION_OK is compiled as if it had
    /// written the literal COMMON_ACTION_OK itself, so a changed value reaches callers only when
    /// they are rebuilt.
    /// </summary>
    class ResourceMapper
    {
        /// <summary>
        /// These are shared action keys with a COMMON prefix rather than a form prefix. A lookup
        /// matches the quoted value, not the identifier. Renaming a constant therefore leaves its
        /// key untouched. Editing the quoted text, however, needs a resource entry under the new
        /// text, or the lookup finds nothing for it.
        /// </summary>
        public const string    COMMON_ACTION_SAVECASE = "COMMON_ACTION_SAVECASE";
        public const string    COMMON_ACTION_ADDCASE  = "COMMON_ACTION_ADDCASE";
        public const string    COMMON_ACTION_CANCEL   = "COMMON_ACTION_CANCEL";
        public const string    COMMON_ACTION_OPEN     = "COMMON_ACTION_OPEN";
        public const string    COMMON_ACTION_BROWSE   = "COMMON_ACTION_BROWSE";
        public const string    COMMON_ACTION_OK       = "COMMON_ACTION_OK";
        public const string COMMON_ACTION_STOP        = "COMMON_ACTION_STOP";
        public const string COMMON_ACTION_IMPORT      = "COMMON_ACTION_IMPORT";
        /// <summary>
        /// Unlike its neighbours, this constant's value is COMMON_BUTTON_UPLOAD rather than its own
        /// name. The resource entry it reads is the one stored under that text, so searching the
        /// resource data for COMMON_ACTION_UPLOAD finds no match.
        /// </summary>
        public const string COMMON_ACTION_UPLOAD      = "COMMON_BUTTON_UPLOAD";
        public const string COMMON_ACTION_SEND        = "COMMON_ACTION_SEND";
        public const string COMMON_ACTION_ADDCRITERIA = "COMMON_ACTION_ADDCRITERIA";
        /// <summary>
        /// This remove/add pair has its own entries. The search control's tooltip block further
        /// down holds separate REMOVEDUPLICATES and ADDDUPLICATES keys, so the action text and the
        /// tooltip text can differ.
        /// </summary>
        public const string COMMON_ACTION_REMOVEDUPLICATE = "COMMON_ACTION_REMOVEDUPLICATE";
        public const string COMMON_ACTION_ADDDUPLICATE    = "COMMON_ACTION_ADDDUPLICATE";
        public const string COMMON_ACTION_SORTBY = "COMMON_ACTION_SORTBY";
        public const string COMMON_ACTION_CLOSE  = "COMMON_ACTION_CLOSE";
        public const string COMMON_ACTION_ACTIVATE = "COMMON_ACTION_ACTIVATE";

        /// <summary>
        /// The export report block has one form header caption and three count labels. The keys
        /// carry no numbers, so any count shown beside these labels is not part of the stored key
        /// text. EXPORTREPORT_LABEL_FAILDCOUNT keeps that exact spelling in its value, and its
        /// resource entry must match it letter for letter.
        /// </summary>
        public const string EXPORTREPORT_CAPTION_FORMHEADER    = "EXPORTREPORT_CAPTION_FORMHEADER";
        public const string EXPORTREPORT_LABEL_FAILDCOUNT      = "EXPORTREPORT_LABEL_FAILDCOUNT";
        public const string EXPORTREPORT_LABEL_SUCCESSCOUNT    = "EXPORTREPORT_LABEL_SUCCESSCOUNT";
        public const string EXPORTREPORT_LABEL_TOTALITEM       = "EXPORTREPORT_LABEL_TOTALITEM";

        /// <summary>
        /// These shared tab page keys are not tied to a single form. Several differ by only one
        /// word, such as COMMON_TABPAGE_NORMALVIEW and COMMON_TABPAGE_NORMALMAILVIEW, or
        /// COMMON_TABPAGE_MAIL and COMMON_TABPAGE_MAILPROP. The full key text must be copied
        /// exactly when a tab is wired to its caption.
        /// </summary>
        public const string COMMON_TABPAGE_NORMALVIEW       = "COMMON_TABPAGE_NORMALVIEW";
        public const string COMMON_TABPAGE_NORMALMAILVIEW   = "COMMON_TABPAGE_NORMALMAILVIEW";
        public const string COMMON_TABPAGE_HEXVIEW          = "COMMON_TABPAGE_HEXVIEW";
        public const string COMMON_TABPAGE_PROPERTIESVIEW   = "COMMON_TABPAGE_PROPERTIESVIEW";
        public const string COMMON_TABPAGE_MESSAGEHEADERVIEW = "COMMON_TABPAGE_MESSAGEHEADERVIEW";
        public const string COMMON_TABPAGE_MIMEVIEW          = "COMMON_TABPAGE_MIMEVIEW";
        public const string COMMON_TABPAGE_HTMLVIEW          = "COMMON_TABPAGE_HTMLVIEW";
        public const string COMMON_TABPAGE_RTFVIEW           = "COMMON_TABPAGE_RTFVIEW";
        public const string COMMON_TABPAGE_ATTACHMENTSVIEW   = "COMMON_TABPAGE_ATTACHMENTSVIEW";
        public const string COMMON_TABPAGE_COMMENTVIEW       = "COMMON_TABPAGE_COMMENTVIEW";
        public const string COMMON_TABPAGE_ATTACHMENTSPROP   = "COMMON_TABPAGE_ATTACHMENTSPROP";
        public const string COMMON_TABPAGE_MAILPROP          = "COMMON_TABPAGE_MAILPROP";
        public const string COMMON_TABPAGE_MAIL              = "COMMON_TABPAGE_MAIL";
        public const string COMMON_TABPAGE_ATTACHMENT        = "COMMON_TABPAGE_ATTACHMENT";
        /// <summary>
        /// This action key is declared among the tab page keys. Where a const sits inside the class
        /// has no effect on its value or on how callers use it, so it behaves exactly like the
        /// COMMON_ACTION keys above.
        /// </summary>
        public const string COMMON_ACTION_EXPORTCSV          = "COMMON_ACTION_EXPORTCSV";

        
        //NewCaseForm
        public const string NEWCASEFORM_CAPTION_FORMHEADER  = "NEWCASEFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// The NewCaseForm block holds seven field label keys, one per labelled input, below the
        /// form header caption.
        /// </summary>
        public const string NEWCASEFORM_LABEL_TITLE         = "NEWCASEFORM_LABEL_TITLE";
        public const string NEWCASEFORM_LABEL_DESCRIPTION   = "NEWCASEFORM_LABEL_DESCRIPTION";
        public const string NEWCASEFORM_LABEL_INVESTIGATOR  = "NEWCASEFORM_LABEL_INVESTIGATOR";
        public const string NEWCASEFORM_LABEL_AGENCY        = "NEWCASEFORM_LABEL_AGENCY";
        public const string NEWCASEFORM_LABEL_PHONE         = "NEWCASEFORM_LABEL_PHONE";
        public const string NEWCASEFORM_LABEL_FAX           = "NEWCASEFORM_LABEL_FAX";
        public const string NEWCASEFORM_LABEL_EMAIL         = "NEWCASEFORM_LABEL_EMAIL";
        //RecentCasesForm
        public const string RECENTCASESFORM_CAPTION_FORMHEADER = "RECENTCASESFORM_CAPTION_FORMHEADER";
        //AddFileForm
        public const string ADDFILEFORM_CAPTION_FORMHEADER  = "ADDFILEFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// The AddFileForm block has labels for choosing a file and a scan mode, below the header
        /// caption.
        /// </summary>
        public const string ADDFILEFORM_LABEL_SELECTFILE    = "ADDFILEFORM_LABEL_SELECTFILE";
        public const string ADDFILEFORM_LABEL_SCANMODE      = "ADDFILEFORM_LABEL_SCANMODE";
        /// <summary>
        /// Both radio-button keys are spelled RADIOBUTTTON in the identifier and the value alike. A
        /// resource entry spelled any other way is not found for them.
        /// </summary>
        public const string ADDFILEFORM_RADIOBUTTTON_QUICK    = "ADDFILEFORM_RADIOBUTTTON_QUICK";
        public const string ADDFILEFORM_RADIOBUTTTON_ADVANCE  = "ADDFILEFORM_RADIOBUTTTON_ADVANCE";
        public const string ADDFILEFORM_LABEL_EDBMESSAGE    = "ADDFILEFORM_LABEL_EDBMESSAGE";
        /// <summary>
        /// Each scan mode has a short radio-button key and a longer description label key. Changing
        /// how a mode is worded can therefore mean editing two resource entries.
        /// </summary>
        public const string ADDFILEFORM_LABEL_QUICK_MODE_DESCRIPTION    = "ADDFILEFORM_LABEL_QUICK_MODE_DESCRIPTION";
        public const string ADDFILEFORM_LABEL_ADVANCE_MODE_DESCRIPTION  = "ADDFILEFORM_LABEL_ADVANCE_MODE_DESCRIPTION";

        //ExportOptions
        public const string EXPORTOPTIONS_CAPTION_FORMHEADER   = "EXPORTOPTIONS_CAPTION_FORMHEADER";
        /// <summary>
        /// ExportOptions keys come in three sets of three: group box captions, check box texts and
        /// plain labels, below the form header caption.
        /// </summary>
        public const string EXPORTOPTIONS_GROUPBOX_EXPORTTYPE  = "EXPORTOPTIONS_GROUPBOX_EXPORTTYPE";
        public const string EXPORTOPTIONS_GROUPBOX_DESTINATION = "EXPORTOPTIONS_GROUPBOX_DESTINATION";
        public const string EXPORTOPTIONS_GROUPBOX_NAMINGCONVENTION = "EXPORTOPTIONS_GROUPBOX_NAMINGCONVENTION";
        public const string EXPORTOPTIONS_CHECKBOX_MERGEFILES       = "EXPORTOPTIONS_CHECKBOX_MERGEFILES";
        public const string EXPORTOPTIONS_CHECKBOX_FOLDERHIERARCHY  = "EXPORTOPTIONS_CHECKBOX_FOLDERHIERARCHY";
        public const string EXPORTOPTIONS_CHECKBOX_TOPFOLDER        = "EXPORTOPTIONS_CHECKBOX_TOPFOLDER";
        public const string EXPORTOPTIONS_LABEL_MERGE               = "EXPORTOPTIONS_LABEL_MERGE";
        public const string EXPORTOPTIONS_LABEL_MAINTAINHIERARCHY   = "EXPORTOPTIONS_LABEL_MAINTAINHIERARCHY";
        public const string EXPORTOPTIONS_LABEL_TOPFOLDER           = "EXPORTOPTIONS_LABEL_TOPFOLDER";
        
        //ExportProgress
        public const string EXPORTPROGRESS_CAPTION_FORMHEADER = "EXPORTPROGRESS_CAPTION_FORMHEADER";
        /// <summary>
        /// The ExportProgress count label is a key only. The count itself is not part of the key.
        /// </summary>
        public const string EXPORTPROGRESS_LABEL_EXPORTCOUNT = "EXPORTPROGRESS_LABEL_EXPORTCOUNT";

        //ImportDLL
        public const string IMPORTDLL_CAPTION_FORMHEADER  = "IMPORTDLL_CAPTION_FORMHEADER";
        /// <summary>
        /// The ImportDLL block holds labels for choosing a library file and an XML file, below its
        /// header caption.
        /// </summary>
        public const string IMPORTDLL_LABEL_SELECTDLL     = "IMPORTDLL_LABEL_SELECTDLL";
        public const string IMPORTDLL_LABEL_SELECTXMLFILE = "IMPORTDLL_LABEL_SELECTXMLFILE";

        //MailSetting
        public const string MAILSETTING_CAPTION_FORMHEADER = "MAILSETTING_CAPTION_FORMHEADER";
        /// <summary>
        /// The MailSetting block holds labels for the mail server connection fields. These
        /// constants name the fields only; no server, address, password or port value is stored in
        /// this class.
        /// </summary>
        public const string MAILSETTING_LABEL_SERVER       = "MAILSETTING_LABEL_SERVER";
        public const string MAILSETTING_LABEL_SENDEREMAIL  = "MAILSETTING_LABEL_SENDEREMAIL";
        public const string MAILSETTING_LABEL_PASSWORD     = "MAILSETTING_LABEL_PASSWORD";
        public const string MAILSETTING_LABEL_PORT         = "MAILSETTING_LABEL_PORT";

        //SendForReviewProgress
        public const string SENDFORREVIEWPROGRESS_LABEL_STATUS = "SENDFORREVIEWPROGRESS_LABEL_STATUS";
        /// <summary>
        /// This header key ends in CAPTION_HEADER instead of CAPTION_FORMHEADER. A search for the
        /// FORMHEADER suffix misses it, as it also misses the license form's header key.
        /// </summary>
        public const string SENDFORREVIEWPROGRESS_CAPTION_HEADER = "SENDFORREVIEWPROGRESS_CAPTION_HEADER"; 
        
        //OutlookViewForm 
        public const string OUTLOOKVIEWFORM_CAPTION_FORMHEADER                      = "OUTLOOKVIEWFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// The OutlookViewForm menu keys all share the TOOLSTRIPMENU part, whether they are
        /// top-level menus such as FILE, OPTIONS and HELP or items beneath them. The key text alone
        /// does not record which item sits under which menu.
        /// </summary>
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_FILE                      = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_FILE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE                   = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_NEWCASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE                  = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPENCASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE                  = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_SAVECASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_CLOSECASE                 = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_CLOSECASE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE                   = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ADDFILE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_IMPORTREVIEWFILE          = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_IMPORTREVIEWFILE";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES               = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_RECENTCASES";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT                      = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_EXIT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPTIONS                   = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_OPTIONS";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_FONT                      = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_FONT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_CHANGE_FONT               = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_CHANGE_FONT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_SET_DEFAULT               = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_SET_DEFAULT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG                      = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_LANG";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_MAILSETTING               = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_MAILSETTING";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELP                      = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELP";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ABOUTUS                   = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ABOUTUS";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELPCONTENT               = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_HELPCONTENT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT           = "OUTLOOKVIEWFORM_TOOLSTRIPMENU_ACTIVATEPRODUCT";
        /// <summary>
        /// These two tooltip keys carry no form prefix, unlike the keys around them. The tooltip
        /// key writes ADD_TO_EVIDENCE with underscores while its button key writes ADDTOEVIDENCE,
        /// so the two cannot be paired by swapping prefixes.
        /// </summary>
        public const string TOOLTIP_MSG_ADD_TO_EVIDENCE                             = "TOOLTIP_MSG_ADD_TO_EVIDENCE";
        public const string TOOLTIP_MSG_EXPORT                                      = "TOOLTIP_MSG_EXPORT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT              = "OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT";
        public const string OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_ADDTOEVIDENCE       = "OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_ADDTOEVIDENCE";
        /// <summary>
        /// SCANSTATUS and SCANSTATUSCOMPLETED are distinct keys, so a scan in progress and a
        /// finished scan can show different text.
        /// </summary>
        public const string OUTLOOKVIEWFORM_LABEL_SCANSTATUSCOMPLETED               = "OUTLOOKVIEWFORM_LABEL_SCANSTATUSCOMPLETED";
        public const string OUTLOOKVIEWFORM_LABEL_SCANSTATUS                        = "OUTLOOKVIEWFORM_LABEL_SCANSTATUS";
        public const string OUTLOOKVIEWFORM_LABEL_PROGRESSLOADING                   = "OUTLOOKVIEWFORM_LABEL_PROGRESSLOADING";
        public const string OUTLOOKVIEWFORM_LABEL_FILECOUNT                         = "OUTLOOKVIEWFORM_LABEL_FILECOUNT";
        public const string OUTLOOKVIEWFORM_LABEL_INDEXING                          = "OUTLOOKVIEWFORM_LABEL_INDEXING";
        public const string OUTLOOKVIEWFORM_LABEL_SELECTEDFILE                      = "OUTLOOKVIEWFORM_LABEL_SELECTEDFILE";
        /// <summary>
        /// There are five navigation panel keys, one per panel, each with the NAVIGATIONPANEL part.
        /// </summary>
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_MAILS                   = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_MAILS";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_EVIDENCE                = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_EVIDENCE";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_ATTACHMENTS             = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_ATTACHMENTS";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_SEARCH                  = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_SEARCH";
        public const string OUTLOOKVIEWFORM_NAVIGATIONPANEL_CONTACTS                = "OUTLOOKVIEWFORM_NAVIGATIONPANEL_CONTACTS";

        //EvidenceListCtrl
        public const string EVIDENCELISTCTRL_TABPAGE_MAILS                          = "EVIDENCELISTCTRL_TABPAGE_MAILS";
        /// <summary>
        /// These EvidenceListCtrl tab keys differ from COMMON_TABPAGE_MAIL and
        /// COMMON_TABPAGE_ATTACHMENT in prefix and in plural form. Each set needs its own resource
        /// entries even where the wording is the same.
        /// </summary>
        public const string EVIDENCELISTCTRL_TABPAGE_ATTACHMENTS                    = "EVIDENCELISTCTRL_TABPAGE_ATTACHMENTS";
        public const string EVIDENCELISTCTRL_TABPAGE_CONTACT                        = "EVIDENCELISTCTRL_TABPAGE_CONTACT";
    
        //SearchUserControl
        public const string SEARCHUSERCONTROL_LABEL_SEARCH                              = "SEARCHUSERCONTROL_LABEL_SEARCH";
        public const string SEARCHUSERCONTROL_LABEL_RESULT                              = "SEARCHUSERCONTROL_LABEL_RESULT";
        public const string SEARCHUSERCONTROL_LABEL_LOADING                             = "SEARCHUSERCONTROL_LABEL_LOADING";
        public const string SEARCHUSERCONTROL_LABEL_FOUNDITEMS                          = "SEARCHUSERCONTROL_LABEL_FOUNDITEMS";
        public const string SEARCHUSERCONTROL_LABEL_MAILS                               = "SEARCHUSERCONTROL_LABEL_MAILS";
        public const string SEARCHUSERCONTROL_LABEL_ATTACHMENTS                         = "SEARCHUSERCONTROL_LABEL_ATTACHMENTS";
        public const string SEARCHUSERCONTROL_LABEL_FORMATEDSTRING                      = "SEARCHUSERCONTROL_LABEL_FORMATEDSTRING";
        public const string SEARCHUSERCONTROL_LABEL_NORESULTFOUND                       = "SEARCHUSERCONTROL_LABEL_NORESULTFOUND";
        /// <summary>
        /// These search toolbar and menu keys are separate from the SEARCHUSERCONTROL_TOOLTIP keys
        /// further down that cover the same actions. A menu caption and its tooltip therefore come
        /// from different entries.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH                    = "SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STARTNEWSEARCH          = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STARTNEWSEARCH";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH              = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT       = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT          = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT";
        public const string SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_SAVESEARCHRESULT        = "SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_SAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_CHECKBOX_SEARCHONLYINATTACHMENT           = "SEARCHUSERCONTROL_CHECKBOX_SEARCHONLYINATTACHMENT";
        /// <summary>
        /// Conjunction keys, including a NONE choice, each with its own display text.
        /// </summary>
        public const string SEARCHUSERCONTROL_CONJUNCTION_AND                           = "SEARCHUSERCONTROL_CONJUNCTION_AND";
        public const string SEARCHUSERCONTROL_CONJUNCTION_OR                            = "SEARCHUSERCONTROL_CONJUNCTION_OR";
        public const string SEARCHUSERCONTROL_CONJUNCTION_NONE                          = "SEARCHUSERCONTROL_CONJUNCTION_NONE";
        /// <summary>
        /// A bare key with no prefix. Its value is just MAILS, so the resource entry must carry
        /// exactly that text. It heads the mail criteria keys that follow, which run down to
        /// SEARCHUSERCONTROL_CRITERIA_NONE.
        /// </summary>
        public const string MAILS                                                       = "MAILS";
        public const string SEARCHUSERCONTROL_CRITERIA_TO                               = "SEARCHUSERCONTROL_CRITERIA_TO";
        public const string SEARCHUSERCONTROL_CRITERIA_CC                               = "SEARCHUSERCONTROL_CRITERIA_CC";
        public const string SEARCHUSERCONTROL_CRITERIA_BCC                              = "SEARCHUSERCONTROL_CRITERIA_BCC";
        public const string SEARCHUSERCONTROL_CRITERIA_CREATIONTIME                     = "SEARCHUSERCONTROL_CRITERIA_CREATIONTIME";
        public const string SEARCHUSERCONTROL_CRITERIA_LASTMODIFICATIONTIME             = "SEARCHUSERCONTROL_CRITERIA_LASTMODIFICATIONTIME";
        public const string SEARCHUSERCONTROL_CRITERIA_RECEIVEDBYNAME                   = "SEARCHUSERCONTROL_CRITERIA_RECEIVEDBYNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_RECEIVEDDATETIME                 = "SEARCHUSERCONTROL_CRITERIA_RECEIVEDDATETIME";
        public const string SEARCHUSERCONTROL_CRITERIA_SENDEREMAILADDRESS               = "SEARCHUSERCONTROL_CRITERIA_SENDEREMAILADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_SENDERNAME                       = "SEARCHUSERCONTROL_CRITERIA_SENDERNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_SENTON                           = "SEARCHUSERCONTROL_CRITERIA_SENTON";
        public const string SEARCHUSERCONTROL_CRITERIA_BODY                             = "SEARCHUSERCONTROL_CRITERIA_BODY";
        public const string SEARCHUSERCONTROL_CRITERIA_SUBJECT                          = "SEARCHUSERCONTROL_CRITERIA_SUBJECT";
        /// <summary>
        /// FILESIZE and FILENAME sit in the same block as the mail fields. Blocks are layout only,
        /// since nothing in the class groups the constants.
        /// </summary>
        public const string SEARCHUSERCONTROL_CRITERIA_FILESIZE                         = "SEARCHUSERCONTROL_CRITERIA_FILESIZE";
        public const string SEARCHUSERCONTROL_CRITERIA_FILENAME                         = "SEARCHUSERCONTROL_CRITERIA_FILENAME";
        public const string SEARCHUSERCONTROL_CRITERIA_NONE                             = "SEARCHUSERCONTROL_CRITERIA_NONE";

        /// <summary>
        /// CONTACT is another bare key, placed before the contact criteria keys. Like MAILS, it
        /// needs a resource entry with exactly this text.
        /// </summary>
        public const string CONTACT                                                     = "CONTACT";
        public const string SEARCHUSERCONTROL_CRITERIA_FULLNAME                         = "SEARCHUSERCONTROL_CRITERIA_FULLNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_MAILINGADDRESS                   = "SEARCHUSERCONTROL_CRITERIA_MAILINGADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_MOBILETELEPHONENUMBER            = "SEARCHUSERCONTROL_CRITERIA_MOBILETELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_BUSINESSADDRESS                  = "SEARCHUSERCONTROL_CRITERIA_BUSINESSADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_BUSINESSTELEPHONENUMBER          = "SEARCHUSERCONTROL_CRITERIA_BUSINESSTELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_CATEGORIES                       = "SEARCHUSERCONTROL_CRITERIA_CATEGORIES";
        public const string SEARCHUSERCONTROL_CRITERIA_COMPANYNAME                      = "SEARCHUSERCONTROL_CRITERIA_COMPANYNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_DEPARTMENT                       = "SEARCHUSERCONTROL_CRITERIA_DEPARTMENT";
        /// <summary>
        /// SEARCHUSERCONTROL_CRITERIA_EMAILADDRESS is distinct from
        /// SEARCHUSERCONTROL_CRITERIA_SENDEREMAILADDRESS in the mail block, so each reads its own
        /// entry.
        /// </summary>
        public const string SEARCHUSERCONTROL_CRITERIA_EMAILADDRESS                     = "SEARCHUSERCONTROL_CRITERIA_EMAILADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_HOMEADDRESS                      = "SEARCHUSERCONTROL_CRITERIA_HOMEADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_IMADDRESS                        = "SEARCHUSERCONTROL_CRITERIA_IMADDRESS";
        public const string SEARCHUSERCONTROL_CRITERIA_NICKNAME                         = "SEARCHUSERCONTROL_CRITERIA_NICKNAME";
        public const string SEARCHUSERCONTROL_CRITERIA_PRIMARYTELEPHONENUMBER           = "SEARCHUSERCONTROL_CRITERIA_PRIMARYTELEPHONENUMBER";
        public const string SEARCHUSERCONTROL_CRITERIA_WEBPAGE                          = "SEARCHUSERCONTROL_CRITERIA_WEBPAGE";

        /// <summary>
        /// Several tooltip keys keep their spelling as written, among them SORTYBY, SEARCHPROGRSS
        /// and MINMIZEQUERYBUILDER. Their resource entries must carry the same spelling, or those
        /// tooltips find no text.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER                      = "SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER";
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHWORD                        = "SEARCHUSERCONTROL_TOOLTIP_SEARCHWORD";
        public const string SEARCHUSERCONTROL_TOOLTIP_CONJUNCTION                        = "SEARCHUSERCONTROL_TOOLTIP_CONJUNCTION";
        public const string SEARCHUSERCONTROL_TOOLTIP_STARTDATE                          = "SEARCHUSERCONTROL_TOOLTIP_STARTDATE";
        public const string SEARCHUSERCONTROL_TOOLTIP_ENDDATE                           = "SEARCHUSERCONTROL_TOOLTIP_ENDDATE";
        public const string SEARCHUSERCONTROL_TOOLTIP_GROUPBY                            = "SEARCHUSERCONTROL_TOOLTIP_GROUPBY";
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHCRITERIAHEADER               = "SEARCHUSERCONTROL_TOOLTIP_SEARCHCRITERIAHEADER";
        public const string SEARCHUSERCONTROL_TOOLTIP_SORTYBY                           = "SEARCHUSERCONTROL_TOOLTIP_SORTYBY";
        /// <summary>
        /// These tooltip keys are plural, REMOVEDUPLICATES and ADDDUPLICATES, while the matching
        /// COMMON_ACTION keys are singular. The names cannot be paired by reusing a suffix.
        /// </summary>
        public const string SEARCHUSERCONTROL_TOOLTIP_REMOVEDUPLICATES                   = "SEARCHUSERCONTROL_TOOLTIP_REMOVEDUPLICATES";
        public const string SEARCHUSERCONTROL_TOOLTIP_ADDDUPLICATES                      = "SEARCHUSERCONTROL_TOOLTIP_ADDDUPLICATES";
        public const string SEARCHUSERCONTROL_TOOLTIP_HASHCODECOLUMNNAME                 = "SEARCHUSERCONTROL_TOOLTIP_HASHCODECOLUMNNAME";
        public const string SEARCHUSERCONTROL_TOOLTIP_AUTOPREVIEW                       = "SEARCHUSERCONTROL_TOOLTIP_AUTOPREVIEW";
        public const string SEARCHUSERCONTROL_TOOLTIP_NORMALVIEW                        = "SEARCHUSERCONTROL_TOOLTIP_NORMALVIEW";
        public const string SEARCHUSERCONTROL_TOOLTIP_OPENSAVESEARCHRESULT              = "SEARCHUSERCONTROL_TOOLTIP_OPENSAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT                  = "SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLTIP_CLOSESEARCHRESULT                 = "SEARCHUSERCONTROL_TOOLTIP_CLOSESEARCHRESULT";
        public const string SEARCHUSERCONTROL_TOOLTIP_STARTSEARCH                       = "SEARCHUSERCONTROL_TOOLTIP_STARTSEARCH";
        public const string SEARCHUSERCONTROL_TOOLTIP_SEARCHPROGRSS                     = "SEARCHUSERCONTROL_TOOLTIP_SEARCHPROGRSS";
        public const string SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER                = "SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER";
        public const string SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER               = "SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER";
        /// <summary>
        /// The tree view column keys start with SEARSEARCHUSERCONTROL. A starts-with search for
        /// SEARCHUSERCONTROL_ misses them. A plain substring search still finds them, because each
        /// name contains SEARCHUSERCONTROL_TREEVIEWCOLUMN after its first four letters.
        /// </summary>
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ICON                   = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ICON";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ID                     = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ID";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILEPATH               = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILEPATH";
        /// <summary>
        /// This column key is separate from SEARCHUSERCONTROL_TOOLTIP_HASHCODECOLUMNNAME above, so
        /// the column caption and its tooltip are two entries.
        /// </summary>
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_EMLHASHCODE            = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_EMLHASHCODE";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ITEMID                 = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_ITEMID";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SUBJECT                = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SUBJECT";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENDEREMAILADDRESS     = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_SENDEREMAILADDRESS";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_TO                     = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_TO";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_CREATIONTIME           = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_CREATIONTIME";
        /// <summary>
        /// These column keys share the FILENAME and FILESIZE endings with the criteria keys above
        /// but are different keys. Changing a criterion's wording does not change the column
        /// heading.
        /// </summary>
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILENAME               = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILENAME";
        public const string SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILESIZE               = "SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_FILESIZE";

        //SavedSearchResultForm
        public const string SAVEDSEARCHRESULTFORM_CAPTION_FORMHEADER            = "SAVEDSEARCHRESULTFORM_CAPTION_FORMHEADER";

        //AcceptSearchResultForm
        public const string ACCEPTSEARCHRESULTFORM_CAPTION_FORMHEADER       = "ACCEPTSEARCHRESULTFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// SEARCH_RESULT_NAME keeps underscores between its words, and the resource entry must
        /// match that form.
        /// </summary>
        public const string ACCEPTSEARCHRESULTFORM_LABEL_SEARCH_RESULT_NAME = "ACCEPTSEARCHRESULTFORM_LABEL_SEARCH_RESULT_NAME";

        //SharedLocForm
        public const string SHAREDLOCFORM_GROUPBOX_SHAREDLOC = "SHAREDLOCFORM_GROUPBOX_SHAREDLOC";
        /// <summary>
        /// SharedLocForm keys for location, user name and password fields. Only label keys live
        /// here, with no credentials.
        /// </summary>
        public const string SHAREDLOCFORM_LABEL_LOCATION     = "SHAREDLOCFORM_LABEL_LOCATION";
        public const string SHAREDLOCFORM_LABEL_USERNAME     = "SHAREDLOCFORM_LABEL_USERNAME";
        public const string SHAREDLOCFORM_LABEL_PASSWORD     = "SHAREDLOCFORM_LABEL_PASSWORD";

        //SendReviewForm
        public const string SNEDREVIEWFORM_CAPTION_FORMHEADER = "SNEDREVIEWFORM_CAPTION_FORMHEADER";
        /// <summary>
        /// The header key of this block starts with SNEDREVIEWFORM, while the group box and label
        /// keys start with SENDREVIEWFORM. A search on either prefix alone finds only part of the
        /// form's keys.
        /// </summary>
        public const string SENDREVIEWFORM_GROUPBOX_SHAREDLOC = "SENDREVIEWFORM_GROUPBOX_SHAREDLOC";
        public const string SENDREVIEWFORM_GROUPBOX_MAIL      = "SENDREVIEWFORM_GROUPBOX_MAIL";
        public const string SENDREVIEWFORM_LABEL_TO           = "SENDREVIEWFORM_LABEL_TO";
        public const string SENDREVIEWFORM_LABEL_SUBJECT      = "SENDREVIEWFORM_LABEL_SUBJECT";
        public const string SENDREVIEWFORM_LABEL_MESSAGE      = "SENDREVIEWFORM_LABEL_MESSAGE";
        /// <summary>
        /// SENDREVIEWFORM_LABEL_LOCATION and SHAREDLOCFORM_LABEL_LOCATION are different keys, so
        /// the two location labels are separate entries.
        /// </summary>
        public const string SENDREVIEWFORM_LABEL_LOCATION     = "SENDREVIEWFORM_LABEL_LOCATION";

        //SendMailForm
        public const string SENDMAILFORM_LABEL_TO           = "SENDMAILFORM_LABEL_TO";
        /// <summary>
        /// SendMailForm keys for the To and Subject fields, separate from the SendReviewForm keys
        /// with the same endings.
        /// </summary>
        public const string SENDMAILFORM_LABEL_SUBJECT      = "SENDMAILFORM_LABEL_SUBJECT";

        //LicenseActivationForm
        public const string LICENSEACTIVATIONFORM_CAPTION_HEADER = "LICENSEACTIVATIONFORM_CAPTION_HEADER";
        /// <summary>
        /// LicenseActivationForm keys. The header key above ends in CAPTION_HEADER, like the
        /// SendForReviewProgress one.
        /// </summary>
        public const string LICENSEACTIVATIONFORM_GROUPBOX_SELECTIONOPTION   = "LICENSEACTIVATIONFORM_GROUPBOX_SELECTIONOPTION";
        public const string LICENSEACTIVATIONFORM_LABEL_DEMOLICENSEFILEPATH = "LICENSEACTIVATIONFORM_LABEL_DEMOLICENSEFILEPATH";
        /// <summary>
        /// LISCENSE is kept as written in both the identifier and the value, and the resource entry
        /// must match it.
        /// </summary>
        public const string LICENSEACTIVATIONFORM_LABEL_FULLVERSIONLISCENSE = "LICENSEACTIVATIONFORM_LABEL_FULLVERSIONLISCENSE";
        public const string LICENSEACTIVATIONFORM_LABEL_PURCHASEEMAILADDRESS = "LICENSEACTIVATIONFORM_LABEL_PURCHASEEMAILADDRESS";
        public const string LICENSEACTIVATIONFORM_LABEL_PURCHASEORDERID      = "LICENSEACTIVATIONFORM_LABEL_PURCHASEORDERID";
        /// <summary>
        /// These radio-button keys are spelled RADIOBUTTON, while the AddFileForm ones use
        /// RADIOBUTTTON. A single search term does not find both sets.
        /// </summary>
        public const string LICENSEACTIVATIONFORM_RADIOBUTTON_GETLICENSEFILE = "LICENSEACTIVATIONFORM_RADIOBUTTON_GETLICENSEFILE";
        public const string LICENSEACTIVATIONFORM_RADIOBUTTON_REGISTERLICENSE = "LICENSEACTIVATIONFORM_RADIOBUTTON_REGISTERLICENSE";

        //MailList
        public const string MAILLIST_PROPERTY_ADDRESSTYPE = "MAILLIST_PROPERTY_ADDRESSTYPE";
        /// <summary>
        /// There are nineteen MailList property name keys, counting ADDRESSTYPE above. Each has a
        /// description key in the block further down with the same ending, except the one noted
        /// below.
        /// </summary>
        public const string MAILLIST_PROPERTY_BODY        = "MAILLIST_PROPERTY_BODY";
        public const string MAILLIST_PROPERTY_DELETED     = "MAILLIST_PROPERTY_DELETED";
        public const string MAILLIST_PROPERTY_EMAIL       = "MAILLIST_PROPERTY_EMAIL";
        public const string MAILLIST_PROPERTY_ENCRYPTED   = "MAILLIST_PROPERTY_ENCRYPTED";
        public const string MAILLIST_PROPERTY_FROM        = "MAILLIST_PROPERTY_FROM";
        public const string MAILLIST_PROPERTY_HTML        = "MAILLIST_PROPERTY_HTML";
        /// <summary>
        /// This name key ends in IMPOERTANCE, while its description key ends in IMPORTANCE.
        /// Deriving one key from the other by swapping PROPERTY for PROPERTYDESCRIPTION does not
        /// work for this pair.
        /// </summary>
        public const string MAILLIST_PROPERTY_IMPOERTANCE = "MAILLIST_PROPERTY_IMPOERTANCE";
        public const string MAILLIST_PROPERTY_MSGCLASS    = "MAILLIST_PROPERTY_MSGCLASS";
        public const string MAILLIST_PROPERTY_MSGHEADERID = "MAILLIST_PROPERTY_MSGHEADERID";
        public const string MAILLIST_PROPERTY_MSGSIZE     = "MAILLIST_PROPERTY_MSGSIZE";
        public const string MAILLIST_PROPERTY_NAME        = "MAILLIST_PROPERTY_NAME";
        public const string MAILLIST_PROPERTY_READ        = "MAILLIST_PROPERTY_READ";
        public const string MAILLIST_PROPERTY_RECEIVED    = "MAILLIST_PROPERTY_RECEIVED";
        public const string MAILLIST_PROPERTY_RTF         = "MAILLIST_PROPERTY_RTF";
        public const string MAILLIST_PROPERTY_SENT        = "MAILLIST_PROPERTY_SENT";
        public const string MAILLIST_PROPERTY_SUBJECT     = "MAILLIST_PROPERTY_SUBJECT";
        public const string MAILLIST_PROPERTY_TO          = "MAILLIST_PROPERTY_TO";
        /// <summary>
        /// HASATTACHMENT is last in this block but sits between FROM and HTML in the description
        /// block. Declaration order has no effect on any value.
        /// </summary>
        public const string MAILLIST_PROPERTY_HASATTACHMENT = "MAILLIST_PROPERTY_HASATTACHMENT";
        
        /// <summary>
        /// Eight category keys. Which property belongs to which category is not set in this class.
        /// </summary>
        public const string MAILLIST_PROPERTYCATEGORY_ADDITIONAL_INFO = "MAILLIST_PROPERTYCATEGORY_ADDITIONAL_INFO";
        public const string MAILLIST_PROPERTYCATEGORY_BODYDETAIL      = "MAILLIST_PROPERTYCATEGORY_BODYDETAIL";
        public const string MAILLIST_PROPERTYCATEGORY_DATES           = "MAILLIST_PROPERTYCATEGORY_DATES";
        public const string MAILLIST_PROPERTYCATEGORY_MSGFLAG         = "MAILLIST_PROPERTYCATEGORY_MSGFLAG";
        public const string MAILLIST_PROPERTYCATEGORY_REPRESENTSENDER = "MAILLIST_PROPERTYCATEGORY_REPRESENTSENDER";
        public const string MAILLIST_PROPERTYCATEGORY_SENDERDETAIL    = "MAILLIST_PROPERTYCATEGORY_SENDERDETAIL";
        public const string MAILLIST_PROPERTYCATEGORY_SUBJECT         = "MAILLIST_PROPERTYCATEGORY_SUBJECT";
        /// <summary>
        /// RECEPIENTS stays as written, and the resource entry must use the same letters.
        /// </summary>
        public const string MAILLIST_PROPERTYCATEGORY_RECEPIENTS      = "MAILLIST_PROPERTYCATEGORY_RECEPIENTS";

        /// <summary>
        /// Description keys, one for each property name key above, nineteen in all, in alphabetical
        /// order of their endings.
        /// </summary>
        public const string MAILLIST_PROPERTYDESCRIPTION_ADDRESSTYPE  = "MAILLIST_PROPERTYDESCRIPTION_ADDRESSTYPE";
        public const string MAILLIST_PROPERTYDESCRIPTION_BODY         = "MAILLIST_PROPERTYDESCRIPTION_BODY";
        public const string MAILLIST_PROPERTYDESCRIPTION_DELETED      = "MAILLIST_PROPERTYDESCRIPTION_DELETED";
        public const string MAILLIST_PROPERTYDESCRIPTION_EMAIL        = "MAILLIST_PROPERTYDESCRIPTION_EMAIL";
        public const string MAILLIST_PROPERTYDESCRIPTION_ENCRYPTED    = "MAILLIST_PROPERTYDESCRIPTION_ENCRYPTED";
        public const string MAILLIST_PROPERTYDESCRIPTION_FROM         = "MAILLIST_PROPERTYDESCRIPTION_FROM";
        public const string MAILLIST_PROPERTYDESCRIPTION_HASATTACHMENT = "MAILLIST_PROPERTYDESCRIPTION_HASATTACHMENT";
        public const string MAILLIST_PROPERTYDESCRIPTION_HTML         = "MAILLIST_PROPERTYDESCRIPTION_HTML";
        public const string MAILLIST_PROPERTYDESCRIPTION_IMPORTANCE   = "MAILLIST_PROPERTYDESCRIPTION_IMPORTANCE";
        public const string MAILLIST_PROPERTYDESCRIPTION_MSGCLASS     = "MAILLIST_PROPERTYDESCRIPTION_MSGCLASS";
        public const string MAILLIST_PROPERTYDESCRIPTION_MSGHEADERID  = "MAILLIST_PROPERTYDESCRIPTION_MSGHEADERID";
        public const string MAILLIST_PROPERTYDESCRIPTION_MSGSIZE      = "MAILLIST_PROPERTYDESCRIPTION_MSGSIZE";
        public const string MAILLIST_PROPERTYDESCRIPTION_NAME         = "MAILLIST_PROPERTYDESCRIPTION_NAME";
        public const string MAILLIST_PROPERTYDESCRIPTION_READ         = "MAILLIST_PROPERTYDESCRIPTION_READ";
        public const string MAILLIST_PROPERTYDESCRIPTION_RECEIVED     = "MAILLIST_PROPERTYDESCRIPTION_RECEIVED";
        public const string MAILLIST_PROPERTYDESCRIPTION_RTF          = "MAILLIST_PROPERTYDESCRIPTION_RTF";
        public const string MAILLIST_PROPERTYDESCRIPTION_SENT         = "MAILLIST_PROPERTYDESCRIPTION_SENT";
        public const string MAILLIST_PROPERTYDESCRIPTION_SUBJECT      = "MAILLIST_PROPERTYDESCRIPTION_SUBJECT";
        /// <summary>
        /// Any key added to this class still needs a resource entry under the same text. The
        /// compiler checks that the identifier exists but not that the entry does.
        /// </summary>
        public const string MAILLIST_PROPERTYDESCRIPTION_TO           = "MAILLIST_PROPERTYDESCRIPTION_TO";

    }
}
