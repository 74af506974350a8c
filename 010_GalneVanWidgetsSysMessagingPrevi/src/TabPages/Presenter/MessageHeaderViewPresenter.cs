namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    using System;
    using TORTEZA.SysMessagingItems;

    /// <summary>
    /// Gives the header text of a mail: its transport header when the reader kept one, else
    /// sender, recipients, date and subject.
    /// </summary>
    internal class MessageHeaderViewPresenter : ViewPresenter
    {
        internal override object InitViewDetails(object p_objectToView)
        {
            Mail objMail = p_objectToView as Mail;
            if (objMail == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(objMail.TransportMessageHeader))
            {
                return objMail.TransportMessageHeader;
            }
            return "From: " + objMail.SenderName + " <" + objMail.SenderEmailAddress + ">" + Environment.NewLine
                + "To: " + objMail.To + Environment.NewLine
                + "Cc: " + objMail.CC + Environment.NewLine
                + "Sent: " + objMail.SentOn + Environment.NewLine
                + "Subject: " + objMail.Subject + Environment.NewLine;
        }
    }
}
