using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer 
{
	/// <summary>
	/// This structure is used to pass the required parameters to the Writer
	/// to create the MSG.
	/// </summary>
	public class CreateParams
	{
        #region public Function
        /// <summary>
        /// Constructor to set the default values for this structure.
        /// </summary>
		public CreateParams()
		{
            // Only objGenericMsgItem is mandatory; every path left null here means the writer has
            // to supply its own choice.
            DestinationFolderPath = null;
            DestinationFileNameWithoutExtension = null;
            objGenericMsgItem = null;
            TempStorageFolderPath = null;
            // All display flags except ShowRfcHeaders default to true, so a caller only clears the
            // parts it wants hidden.
            ShowSender = true;
            ShowReceiver = true;
            ShowCC = true;
            ShowDate = true;
            ShowSubject = true;
            ShowAttachment = true;
            ShowImages = true;
            ShowRfcHeaders = false;
            // With the default false, DestinationFolderPath is not used, because it applies only
            // when this flag is true.
            CreateSeperateFolderForAttachment = false;
            // Null means no shortcut folder path is used.
            ShortFolderPath = null;
            // Null means the html is written with no stylesheet.
            CssStyleSheetFilePath = null;
        }
        #endregion

        #region Public Variables 
        /// <summary>
        /// The folder where the html have to be written.
        /// The folder is created if it does not exists.
        /// Valid only if the CreateSeperateFolderForAttachment is true.
        /// </summary>
		public string DestinationFolderPath;
        /// <summary>
        /// The html file name without the extension.
        /// It is same for externally ReferencedFiles
        /// </summary>
		public string DestinationFileNameWithoutExtension;
        /// <summary>
        /// Mandatory Parameter.
        /// The Generic Item which is to be processed.
        /// </summary>
		public GenericMessageItem objGenericMsgItem;
        /// <summary>
        /// The storage folder path where the filters will store the attachments temporarily.
        /// Default is the system temp folder path.
        /// </summary>
		public string TempStorageFolderPath;
        /// <summary>
        /// The Flag to indicate whetherthe sender information has to be displayed. 
        /// Valid only if the objGenericMessageItem is not null.
        /// Default is true.
        /// </summary>
		public bool ShowSender;
        /// <summary>
        /// The Flag to indicate whether the receiver(TO) information has to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// Default is true.
        /// </summary>
		public bool ShowReceiver;
        /// <summary>
        /// The Flag to indicate whether the CC receiver information has to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// Default is true.
        /// </summary>
		public bool ShowCC;
        /// <summary>
        /// The Flag to indicate whether the Date has to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// Default is true.
        /// </summary>
		public bool ShowDate;
        /// <summary>
        /// The Flag to indicate whether the subject has to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// Default is true.
        /// </summary>
		public bool ShowSubject;
        /// <summary>
        /// The Flag to indicate whether the attachments have to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// The attachments( only a ASCII Linked file(only in the inline 
        /// position of the html)) have to be added.
        /// Default is true.
        /// </summary>
		public bool ShowAttachment;
        /// <summary>
        /// The Flag to indicate whether embeded objects have to be displayed as Non Embeded objects.
        /// Valid only if the objGenericMessageItem is not null.
        /// The images have to be added in the inline position of the html.
        /// Default is true.
        /// </summary>
		public bool ShowImages;
        /// <summary>
        /// The Flag to indicate whether the Rfc headers of the message have to be displayed.
        /// Valid only if the objGenericMessageItem is not null.
        /// Defautl is false.
        /// </summary>
		public bool ShowRfcHeaders;
        /// <summary>
        /// The Flag to indicate whether attachment has to be saved in a seperate folder.
        /// If true the home html will be saved with _Attachments, with inline links otherwise
        /// the html will be saved (DestinationFileName) with referenced links.
        /// Default is false.
        /// </summary>
		public bool CreateSeperateFolderForAttachment;
        /// <summary>
        /// If a folderpath is given this will be used as shortcut folder path.
        /// </summary>
        public string ShortFolderPath;
        /// <summary>
        /// The css stylesheet filepath to be used with the html.
        /// Default is NULL.
        /// </summary>
        public string CssStyleSheetFilePath;
        #endregion

	}
}
