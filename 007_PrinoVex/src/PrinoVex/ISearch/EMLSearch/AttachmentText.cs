namespace PrinoVex.ISearch.EMLSearch
{
    /// <summary>
    /// The text of an attachment the host hands over for indexing.
    /// </summary>
    internal static class AttachmentText
    {
        internal static string GetText(object p_objAttachment, string p_strExtension, out byte[] p_arrData)
        {
            p_arrData = null;
            return null;
        }
    }
}
