using System.Text;
using System.Text.RegularExpressions;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.ISearch.EMLSearch
{
    /// <summary>
    /// The text of an attachment the host hands over for indexing: an embedded mail's subject and
    /// body, the text of text and HTML files and of PDF files (006 ReadPDF). Other files are found
    /// by their name only.
    /// </summary>
    internal static class AttachmentText
    {
        private static readonly string[] TEXT_EXTENSIONS = { ".txt", ".csv", ".log", ".xml", ".htm", ".html", ".eml", ".rtf" };

        internal static string GetText(object p_objAttachment, string p_strExtension, out byte[] p_arrData)
        {
            p_arrData = null;
            Attachment objAttachment = p_objAttachment as Attachment;
            if (objAttachment == null) return null;
            Mail objMail = objAttachment.EmbeddedMessage as Mail;
            if (objAttachment.IsEmbeded && objMail != null)
            {
                return objMail.Subject + " " + objMail.SenderName + " " + objMail.SenderEmailAddress + " " + (objMail.Body ?? StripTags(objMail.HTMLBody));
            }
            p_arrData = objAttachment.AsArray;
            if (p_arrData == null) return null;
            string strExtension = (string.IsNullOrEmpty(p_strExtension) ? System.IO.Path.GetExtension(objAttachment.FileName) : p_strExtension) ?? "";
            if (!strExtension.StartsWith(".")) strExtension = "." + strExtension;
            strExtension = strExtension.ToLowerInvariant();
            if (System.Array.IndexOf(TEXT_EXTENSIONS, strExtension) >= 0)
            {
                return StripTags(Encoding.UTF8.GetString(p_arrData));
            }
            if (strExtension == ".pdf")
            {
                string strFile = System.IO.Path.GetTempFileName();
                try
                {
                    System.IO.File.WriteAllBytes(strFile, p_arrData);
                    return new ReadPDF.PDFToText().ConvertPDFToText(strFile);
                }
                finally
                {
                    System.IO.File.Delete(strFile);
                }
            }
            return null;
        }

        private static string StripTags(string p_strHtml)
        {
            return p_strHtml == null ? null : Regex.Replace(p_strHtml, "<[^>]*>", " ");
        }
    }
}
