/*
 * Names the tab pages of the mail viewer as string constants inside MessageClass.constants, so
 * code can select a tab by control name. NORMAL_VIEW and HEX_VIEW hold the same strings as in
 * AttachmentViewTabs.
 */
namespace SelriVel.Tools.SearchUI
{
	internal partial class MessageClass
	{
		internal partial class constants
		{
			internal class MailViewTabs
			{
				internal const string NORMAL_VIEW = "tabPage_NormalView";

				internal const string HEX_VIEW = "tabPage_HexView";

				internal const string PROPERTIES_VIEW = "tabPage_PropertiesView";

				internal const string MESSAGE_HEADER_VIEW = "tabPage_MsgHeaderView";

				internal const string MIME_VIEW = "tabPage_MIMEView";

				internal const string HTML_VIEW = "tabPage_HTMLView";

				internal const string RTF_VIEW = "tabPage_RTFView";

				internal const string ATTACHMENT_VIEW = "tabPage_Attachments";

				internal const string MAIL_VIEW = "tabPageMail";

				internal const string ATTACHMENT = "tabPageAttachment";
			}
		}
	}
}
