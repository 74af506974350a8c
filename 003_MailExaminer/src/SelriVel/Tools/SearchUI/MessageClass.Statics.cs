/*
 * Holds process-wide settings for the search UI as static members of MessageClass: colors, images,
 * file names, paging and preview sizes, a shared font and logger, and localized messages. The
 * static constructor sets the defaults before MessageClass is first used, and other code reads
 * these fields directly. m_objLocalLibrary and SELECTED_LANGUAGE start empty and must be assigned
 * before the localized properties work. NoPreviewAvailableBytes builds a PNG-encoded copy of the
 * placeholder image through imageToByteArray on first read and caches it.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SYSLocalLibrary;

namespace SelriVel.Tools.SearchUI
{
	internal partial class MessageClass
	{
		public const string CLASS_NAME = "MessageClass";

		public const string STR_SLASH = "\\";

		internal static bool obj_isCopyDone;

		internal static ToolTip m_objToolTip;

		internal static string PRODUCT_NAME;

		internal static string str_AppDestinationPath;

		internal static string DateTimeFormat;

		/// <summary>
		/// Starts null, and the six localized properties below call GetString on it, so reading any
		/// of them before it is assigned throws NullReferenceException.
		/// </summary>
		internal static ClassResourceManager m_objLocalLibrary;

		internal static string SELECTED_LANGUAGE;

		internal static string str_AppFilePreviewPath;

		internal static string str_SelectedTableForResource;

		public static Color m_textHighlightColor;

		public static Color m_formBackColor;

		public static Color m_HeaderBackColor;

		public static Color m_BorderColor;

		public static Color m_FilterLabelColor;

		public static Color m_ControlHighlightingColor;

		public static Image m_ControlHighlightingImage;

		public static Image m_HeaderBackImage;

		public static Image m_CrossButtonImage;

		public static Image m_FormBackImage;

		public static Image m_searchProgressImage;

		public static Image m_searchImage;

		public static Image m_mailIconImage;

		public static Image m_expandQueryBuilderImage;

		public static Image m_minimizeQueryBuilderImage;

		public static Image m_NoPreviewAvailable;

		public static Image m_MailsIcon;

		public static Image m_ContactIcon;

		public static string m_expandQueryBuilder;

		public static string m_minimizeQueryBuilder;

		public static string HashCodeColumnName;

		public static string m_SavedResultsFileName;

		public static string m_SavedResultsIndexFileName;

		public static string m_FiltersXMLFileName;

		/// <summary>
		/// ClassDataTable.ReadXML decrypts this file to get the grid column headers for each type.
		/// </summary>
		public static string m_gridViewHeadersXMLFileName;

		/// <summary>
		/// The static constructor does not set this field, so it stays null until assigned.
		/// </summary>
		public static string m_AppStoragePath;

		public static string m_AttachIconPathXML;

		public static string str_Image_NoPreviewAvailableFilePath;

		public static int m_ItemsPerPageCount;

		public static int m_intAutoPreviewMaxChars;

		public static string m_AutoPreviewTableName;

		public static string m_uniqueKey;

		public static string ATTACHMENT;

		public static string ITEMTYPE;

		public static string FOLDER_ID;

		public static Font m_font;

		public static log4net.ILog m_objLogFile;

		public static string str_DestinationPath;

		public static string m_strLoading;

		public static int m_intFoundCount;

		public static string m_strNoReults;

		public static string m_strNoSavedReults;

		private static byte[] NoPreviewAvailableArr;

		/// <summary>
		/// Each read looks the text up again for the current SELECTED_LANGUAGE, so a language
		/// change applies on the next read without any reset.
		/// </summary>
		internal static string SEARCH_BUSY_MESSAGE => m_objLocalLibrary.GetString("SEARCH_BUSY_MESSAGE", SELECTED_LANGUAGE);

		internal static string ANOTHER_RESULT_OPEN => m_objLocalLibrary.GetString("ANOTHER_RESULT_OPEN", SELECTED_LANGUAGE);

		internal static string SAVE_SUCCESSFULL => m_objLocalLibrary.GetString("SAVE_SUCCESSFULL", SELECTED_LANGUAGE);

		internal static string SAVE_FAIL => m_objLocalLibrary.GetString("SAVE_FAIL", SELECTED_LANGUAGE);

		internal static string DUPLICATE_RESULT_NAME => m_objLocalLibrary.GetString("DUPLICATE_RESULT_NAME", SELECTED_LANGUAGE);

		internal static string ENTER_RESULT_NAME => m_objLocalLibrary.GetString("ENTER_RESULT_NAME", SELECTED_LANGUAGE);

		/// <summary>
		/// Built on first read and cached, so later reads return the same array and any change a
		/// caller makes to it is seen by every reader. If conversion fails, the field stays null
		/// and the next read tries again.
		/// </summary>
		internal static byte[] NoPreviewAvailableBytes
		{
			get
			{
				if (NoPreviewAvailableArr == null)
				{
					NoPreviewAvailableArr = imageToByteArray(SelriVel.Tools.SearchUI.Properties.Resources.no_preview_available, System.Drawing.Imaging.ImageFormat.Png);
				}
				return NoPreviewAvailableArr;
			}
		}

		/// <summary>
		/// Encodes the image in its own format when RawFormat matches a listed encoding, otherwise
		/// in DefaultFormat. Example: an image loaded from PNG data stays PNG, while a bitmap
		/// created in memory reports MemoryBmp, matches no branch and is written as DefaultFormat.
		/// A null image, or a save error (which is logged), gives null.
		/// </summary>
		private static byte[] imageToByteArray(Image imageIn, System.Drawing.Imaging.ImageFormat DefaultFormat)
		{
			try
			{
				if (imageIn != null)
				{
					System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
					if (System.Drawing.Imaging.ImageFormat.Png.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, imageIn.RawFormat);
					}
					else if (System.Drawing.Imaging.ImageFormat.Bmp.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
					}
					else if (System.Drawing.Imaging.ImageFormat.Emf.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Emf);
					}
					else if (System.Drawing.Imaging.ImageFormat.Exif.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Exif);
					}
					else if (System.Drawing.Imaging.ImageFormat.Gif.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Gif);
					}
					else if (System.Drawing.Imaging.ImageFormat.Icon.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Icon);
					}
					else if (System.Drawing.Imaging.ImageFormat.Jpeg.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
					}
					else if (System.Drawing.Imaging.ImageFormat.Png.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
					}
					else if (System.Drawing.Imaging.ImageFormat.Tiff.Equals(imageIn.RawFormat))
					{
						imageIn.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Tiff);
					}
					else
					{
						imageIn.Save(memoryStream, DefaultFormat);
					}
					return memoryStream.ToArray();
				}
				return null;
			}
			catch (Exception ex)
			{
				SearchUserControl.LogError("MessageClass", "imageToByteArray", ex);
			}
			return null;
		}

		/// <summary>
		/// Runs once, before the first use of any static member or instance of MessageClass. An
		/// exception here, such as a failed resource load, makes every later use of the type throw
		/// TypeInitializationException.
		/// </summary>
		static MessageClass()
		{
			obj_isCopyDone = true;
			m_objToolTip = null;
			PRODUCT_NAME = "Mailbox Finder";
			str_AppDestinationPath = "";
			// Month first, two spaces between date and time, a 12-hour clock, and the AM/PM
			// designator after a colon.
			DateTimeFormat = "MM/dd/yyyy  hh:mm:ss:tt";
			m_objLocalLibrary = null;
			SELECTED_LANGUAGE = "";
			str_AppFilePreviewPath = "";
			str_SelectedTableForResource = "";
			m_textHighlightColor = Color.Yellow;
			m_formBackColor = Color.FromArgb(227, 239, 255);
			m_HeaderBackColor = Color.FromArgb(191, 219, 255);
			m_BorderColor = Color.FromArgb(101, 147, 207);
			m_FilterLabelColor = Color.FromArgb(55, 66, 158);
			m_ControlHighlightingColor = Color.FromArgb(250, 209, 135);
			m_ControlHighlightingImage = SelriVel.Tools.SearchUI.Properties.Resources.BtnHighlight;
			m_HeaderBackImage = SelriVel.Tools.SearchUI.Properties.Resources.btnBack;
			m_CrossButtonImage = SelriVel.Tools.SearchUI.Properties.Resources.DELETE;
			m_FormBackImage = SelriVel.Tools.SearchUI.Properties.Resources.formBackImage;
			m_searchProgressImage = SelriVel.Tools.SearchUI.Properties.Resources.DELETE;
			m_searchImage = SelriVel.Tools.SearchUI.Properties.Resources.search;
			m_mailIconImage = SelriVel.Tools.SearchUI.Properties.Resources.Mail_Open;
			m_expandQueryBuilderImage = SelriVel.Tools.SearchUI.Properties.Resources.expandPanel;
			m_minimizeQueryBuilderImage = SelriVel.Tools.SearchUI.Properties.Resources.MinimizePanel;
			// Same resource image that NoPreviewAvailableBytes encodes to bytes.
			m_NoPreviewAvailable = SelriVel.Tools.SearchUI.Properties.Resources.no_preview_available;
			m_MailsIcon = SelriVel.Tools.SearchUI.Properties.Resources.Mail_Open;
			m_ContactIcon = SelriVel.Tools.SearchUI.Properties.Resources.Contact;
			m_expandQueryBuilder = "Expand Query Builder";
			m_minimizeQueryBuilder = "Minimize Query Builder";
			HashCodeColumnName = "EMLHashCode";
			// Plain file names without a directory part.
			m_SavedResultsFileName = "searchResults.txt";
			m_SavedResultsIndexFileName = "SearchResultsIndex.xml";
			m_FiltersXMLFileName = "IndexAttribute.xml";
			m_gridViewHeadersXMLFileName = "GridViewHeaders.xml";
			m_AttachIconPathXML = "AttachmentCategoryIconMapping.xml";
			str_Image_NoPreviewAvailableFilePath = string.Empty;
			m_ItemsPerPageCount = 50;
			m_intAutoPreviewMaxChars = 200;
			m_AutoPreviewTableName = "Mail";
			m_uniqueKey = "ItemID";
			ATTACHMENT = "ATTACHMENT";
			ITEMTYPE = "ItemType";
			FOLDER_ID = "m_strFolderID";
			m_font = new Font("Tahoma", 8.25f);
			m_objLogFile = log4net.LogManager.GetLogger("");
			// Directory of the executing assembly's file, taken once when the type initializes.
			str_DestinationPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			m_strLoading = "Loading: ";
			m_intFoundCount = 0;
			m_strNoReults = "No results found.";
			m_strNoSavedReults = "No saved results found.";
			// Left null so the first read of NoPreviewAvailableBytes builds and caches the bytes.
			NoPreviewAvailableArr = null;
		}
	}
}
