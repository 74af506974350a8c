using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Mode of enumeration. Indicates that how the mail data should be stored.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Object mode
        /// </summary>
        Object,
        /// <summary>
        /// Object and Eml file mode.
        /// </summary>
        ObjectAndEmlFile,
        /// <summary>
        /// The readers' own names for ObjectAndEmlFile: the item's EML (or ICS) file is written
        /// and kept (Edb2003, Edb2010, Edb2007, OLM, Eudora, The Bat!, mbox, and the examiner's
        /// tree scan).
        /// </summary>
        ExportAsEmail = ObjectAndEmlFile,
        /// <summary>
        /// Each alias equals ObjectAndEmlFile (1), so no comparison or switch can tell EXPORT from
        /// Tree or eRegular. ToString on this value may return any of these names.
        /// </summary>
        EXPORT = ObjectAndEmlFile,
        FILE = ObjectAndEmlFile,
        EXTRACT = ObjectAndEmlFile,
        ViewState = ObjectAndEmlFile,
        CREATEEMLANDMETADATA = ObjectAndEmlFile,
        eRegular = ObjectAndEmlFile,
        NONE_DELETED = ObjectAndEmlFile,
        Tree = ObjectAndEmlFile,
        /// <summary>
        /// The readers' own names for Object: only the item object is kept, its EML file is
        /// deleted (OLM, Eudora, The Bat!, mbox, and the examiner's contact and journal getters).
        /// </summary>
        SYSSCAN = Object,
        /// <summary>
        /// These aliases equal Object (0), which is also the value of any Mode field that is never
        /// assigned.
        /// </summary>
        CREATEMETADATAONLY = Object,
        eForensic = Object,
        ALL = Object,
        binary = Object
    }
    /// <summary>
    /// Addition params that are required to be input during extraction
    /// </summary>
    [Serializable]
    public class GetParams
    {
        #region Class Variables
        /// <summary>
        /// To hold Filter object.
        /// </summary>
        private FilterOption m_objFilter;
        /// <summary>
        /// Attachment Filter
        /// </summary>
        private AttachFilterOptions m_objAttachFilter;
        /// <summary>
        /// Mode of enumeration. Indicates that how the mail data should be stored.
        /// </summary>
        private Mode m_enumMode;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets Attachment Filter Options
        /// </summary>
        public AttachFilterOptions AttachFilter
        {
            // The class is Serializable, so binary serialization persists the private fields by
            // name. Renaming them breaks data serialized earlier, and every referenced type must
            // also be Serializable.
            get
            {
                return m_objAttachFilter;
            }
            set
            {
                m_objAttachFilter = value;
            }
        }
        /// <summary>
        /// Gets or sets Filter Options
        /// </summary>
        public FilterOption ObjectFilter
        {
            // Null is accepted and kept; nothing here replaces it with a default FilterOption.
            get
            {
                return m_objFilter;
            }
            set
            {
                m_objFilter = value;
            }
        }
        /// <summary>
        /// Gets or sets Mode of enumeration. Indicates that how the mail data should be stored.
        /// </summary>
        public Mode EnumMode
        {
            // Any integer cast to Mode is accepted; there is no range check on the value.
            get
            {
                return m_enumMode;
            }
            set
            {
                m_enumMode = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor for this class
        /// </summary>
        public GetParams()
        {
            // default(Mode) is Object, so without this line a new GetParams would start in Object
            // mode. ObjectFilter and AttachFilter stay null until they are set.
            m_enumMode = Mode.ObjectAndEmlFile;
        }
        #endregion
    }
    /// <summary>
    /// Filter Options
    /// </summary>
    [Serializable]
    public class FilterOption
    {
        #region Class Variables
        /// <summary>
        /// Object Check Item Type
        /// </summary>
        public CheckItemType ObjChkItemType;
        /// <summary>
        /// Store object mail to date variable here for filtering.
        /// </summary>
        public DateTime ObjDateMailTo;
        /// <summary>
        /// Store object mail from date variable here for filtering.
        /// </summary>
        public DateTime ObjDateMailFrom;
        /// <summary>
        /// Store object Calendar to date variable here for filtering.
        /// </summary>
        public DateTime ObjDateCalTo;
        /// <summary>
        /// Store object Calendar from date variable here for filtering.
        /// </summary>
        public DateTime ObjDateCalFrom;
        /// <summary>
        /// Store object Task to date variable here for filtering.
        /// </summary>
        public DateTime ObjDateTaskTo;
        /// <summary>
        /// Store object Task from date variable here for filtering.
        /// </summary>
        public DateTime ObjDateTaskFrom;
        /// <summary>
        /// To hold All Document Flag
        /// </summary>
        public bool bAllDocument;
        /// <summary>
        /// To hold Exclude Deleted Item Flag
        /// </summary>
        public bool bExcludeDelItem;
        /// <summary>
        /// To Hold Exclude Sent Item Flag
        /// </summary>
        public bool bExcludeSentItem;
        /// <summary>
        /// To hold whether HTML is checked or not in Filter.
        /// </summary>
        public bool bIsHTML;
        /// <summary>
        /// To hold whether InternetHeader are checked or not in Filter.
        /// </summary>
        public bool bInternetHeader;
        /// <summary>
        /// To hold whether Encryption are checked or not in Filter.
        /// </summary>
        public bool bIsEncryption;
        /// <summary>
        /// To hold status whether calendar filter applied or not.
        /// </summary>
        public bool bIsCalFilter;
        /// <summary>
        /// To hold status whether email filter applied or not.
        /// </summary>
        public bool bIsEmailFilter;
        /// <summary>
        /// To hold status whether task filter applied or not.
        /// </summary>
        public bool bIsTaskFilter;
        #endregion
        #region Constructors
        /// <summary>
        /// Default Constructor for this class
        /// </summary>
        public FilterOption()
        {
            // DateTime.MinValue is also these fields' default, so all six date bounds start equal.
            // ObjChkItemType stays null, and every flag stays false until assigned.
            ObjDateMailTo = DateTime.MinValue;
            ObjDateMailFrom = DateTime.MinValue;
            ObjDateCalTo = DateTime.MinValue;
            ObjDateCalFrom = DateTime.MinValue;
            ObjDateTaskTo = DateTime.MinValue;
            ObjDateTaskFrom = DateTime.MinValue;
            
        }
        #endregion
    }
    /// <summary>
    /// Check Items Type to Export from PST
    /// </summary>
    [Serializable]
    public class CheckItemType
    {
        #region Class Variables

        /// <summary>
        /// To hold Mail Flag
        /// </summary>
        public bool bCkhMail;
        /// <summary>
        /// To hold Calendar Flag
        /// </summary>
        public bool bCkhCalendar;
        /// <summary>
        /// To hold Contact flag
        /// </summary>
        public bool bCkhContact;
        /// <summary>
        /// To store Task Flag
        /// </summary>
        public bool bCkhTask;
        /// <summary>
        /// To hold Journal Flag
        /// </summary>
        public bool bCkhJournal;
        /// <summary>
        /// To hold Sticky Note Flag
        /// </summary>
        public bool bCkhNote;
        /// <summary>
        /// To hold All Check Items Flag
        /// </summary>
        public bool bChkAll;

        #endregion
    }
    /// <summary>
    /// To hold Options of Attachment Filter. 
    /// </summary>
    [Serializable]
    public class AttachFilterOptions
    {
        #region Private Member Variables
        /// <summary>
        /// Status of Exclude all while creating filters.
        /// </summary>
        private bool m_bExcludeAll;
        /// <summary>
        /// Status of Exclude Specific Option of Attachments.
        /// </summary>
        private bool m_bExcludeSpecific;
        /// <summary>
        /// To Store attachment Extensions to Exclude.
        /// </summary>
        private string m_strExtToExclude;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets Exclude All Attachment Status.
        /// </summary>
        public bool ExcludeAll
        {
            get
            {
                return m_bExcludeAll;
            }
            set
            {
                m_bExcludeAll = value;
            }
        }

        /// <summary>
        /// Gets or Sets Exclude Specific Attachment Option Status.
        /// </summary>
        public bool ExcludeSpecific
        {
            get
            {
                return m_bExcludeSpecific;
            }
            set
            {
                m_bExcludeSpecific = value;
            }
        }

        /// <summary>
        /// Gets or sets Extensions to Exclude from Attachments.
        /// </summary>
        public string ExtToExclude
        {
            get
            {
                return m_strExtToExclude;
            }
            set
            {
                m_strExtToExclude = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Default Constructor of AttachFilterOption
        /// </summary>
        public AttachFilterOptions()
        {
            // Both exclusions start off, and ExtToExclude starts empty rather than null, so string
            // calls on it work on a fresh instance.
            m_bExcludeAll = false;
            m_bExcludeSpecific = false;
            m_strExtToExclude = string.Empty;
        }
        #endregion
    }
}
