/*
 * Names the tab pages of the attachment viewer as string constants inside MessageClass.constants,
 * so code can find or select a tab control by name.
 */
namespace SelriVel.Tools.SearchUI
{
	internal partial class MessageClass
	{
		internal partial class constants
		{
			internal static class AttachmentViewTabs
			{
				internal const string NORMAL_VIEW = "tabPage_NormalView";

				internal const string HEX_VIEW = "tabPage_HexView";

				internal const string ATTACHMENT_PROPERTIES = "tabPage_AttachmentProperties";

				internal const string MAIL_PROPERTIES = "tabPage_MailProperties";

				internal const string NORMAL_MAIL_VIEW = "tabPage_NormalMailView";
			}
		}
	}
}
