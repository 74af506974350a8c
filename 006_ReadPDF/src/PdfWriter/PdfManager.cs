using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace PdfWriter
{
    /// <summary>
    /// PDF writer: writes a mail or a contact as a pdf of its header fields and body text (standard
    /// fonts, plain text). Written for the examiner's send for review by mail, which exports the
    /// selected item as "PDF" and mails the file; built with PdfPig's PdfDocumentBuilder.
    /// </summary>
    class PdfManager : IWriter
    {
        #region Variables

        private const string CLASS_NAME = "PdfManager";
        internal static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");
        private const string FILE_EXTENSION = ".pdf";
        private const int CHARS_PER_LINE = 95;
        private const int LINES_PER_PAGE = 54;
        private Guid m_guid = Guid.NewGuid();

        #endregion

        #region Events

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportDriveFull OnExportDriveFull;

        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        public void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }

        #endregion

        #region IWriter Members

        /// <summary>
        /// Writes the item of p_Params as DestinationFolderPath\DestinationFileNameWithoutExtension.pdf
        /// and raises OnExportSuccess, or OnExportFailure for an item that is no mail or contact.
        /// </summary>
        public bool AddItem(Folder p_objFolder, CreateParams p_Params)
        {
            bool itemCreated = false;
            ItemInfo itemInfo = new ItemInfo();
            try
            {
                List<string> lstLines = null;
                Mail objMail = p_Params.objGenericMsgItem as Mail;
                ContactItem objContact = p_Params.objGenericMsgItem as ContactItem;
                if (objMail != null)
                {
                    lstLines = GetMailLines(objMail, p_Params);
                    itemInfo.Subject = objMail.Subject;
                    itemInfo.Type = ItemType.MESSAGE_TYPE_MAIL;
                    itemInfo.EmlPath = objMail.m_strEMLFilePath;
                    itemInfo.ReaderID = objMail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                }
                else if (objContact != null)
                {
                    lstLines = GetContactLines(objContact);
                    itemInfo.Subject = objContact.FullName;
                    itemInfo.Type = ItemType.CONTACT;
                    itemInfo.ReaderID = objContact.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                }
                if (lstLines != null)
                {
                    string strFilePath = p_Params.DestinationFolderPath.TrimEnd('\\') + "\\" + p_Params.DestinationFileNameWithoutExtension + FILE_EXTENSION;
                    System.IO.File.WriteAllBytes(strFilePath, BuildPdf(lstLines));
                    itemInfo.SavedFilePath = strFilePath;
                    itemCreated = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddItem", ex);
                itemInfo.ErrorMsg = ex.Message;
            }
            if (itemCreated)
            {
                RaiseOnExportSuccess(itemInfo);
            }
            else
            {
                if (string.IsNullOrEmpty(itemInfo.ErrorMsg))
                {
                    itemInfo.ErrorMsg = "Fail To Export";
                }
                RaiseOnExportFailure(itemInfo);
            }
            return itemCreated;
        }

        public bool AddFolder(Folder p_objFolder)
        {
            throw new NotSupportedException();
        }

        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            throw new NotSupportedException();
        }

        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            throw new NotSupportedException();
        }

        public Guid GetWriterID()
        {
            return m_guid;
        }

        public void Release()
        {
        }

        #endregion

        #region PDF

        /// <summary>
        /// The header fields the create parameters ask for, a blank line and the body text.
        /// </summary>
        private List<string> GetMailLines(Mail p_objMail, CreateParams p_Params)
        {
            List<string> lstLines = new List<string>();
            if (p_Params.ShowSender) lstLines.Add("From: " + p_objMail.SenderName + " <" + p_objMail.SenderEmailAddress + ">");
            if (p_Params.ShowReceiver) lstLines.Add("To: " + p_objMail.To);
            if (p_Params.ShowCC && !string.IsNullOrEmpty(p_objMail.CC)) lstLines.Add("CC: " + p_objMail.CC);
            if (p_Params.ShowDate) lstLines.Add("Sent: " + p_objMail.SentOn);
            if (p_Params.ShowSubject) lstLines.Add("Subject: " + p_objMail.Subject);
            if (p_Params.ShowAttachment && p_objMail.Attachments.Count > 0)
            {
                List<string> lstNames = new List<string>();
                foreach (Attachment objAttachment in p_objMail.Attachments)
                {
                    lstNames.Add(objAttachment.FileName);
                }
                lstLines.Add("Attachments: " + string.Join("; ", lstNames.ToArray()));
            }
            lstLines.Add("");
            lstLines.Add(p_objMail.Body);
            return lstLines;
        }

        /// <summary>
        /// Every filled-in text field of the contact, then the body text.
        /// </summary>
        private List<string> GetContactLines(ContactItem p_objContact)
        {
            List<string> lstLines = new List<string>();
            foreach (PropertyInfo objProperty in typeof(ContactItem).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                string strValue = objProperty.PropertyType == typeof(string) ? (string)objProperty.GetValue(p_objContact, null) : null;
                if (!string.IsNullOrEmpty(strValue))
                {
                    lstLines.Add(objProperty.Name + ": " + strValue);
                }
            }
            lstLines.Add("");
            lstLines.Add(p_objContact.Body);
            return lstLines;
        }

        /// <summary>
        /// Lays the lines out on A4 pages in Helvetica 10 pt, wrapping long lines; characters the
        /// standard fonts do not have become '?'.
        /// </summary>
        private byte[] BuildPdf(List<string> p_lstLines)
        {
            List<string> lstPrintLines = new List<string>();
            foreach (string strText in p_lstLines)
            {
                foreach (string strLine in (strText ?? "").Replace("\r\n", "\n").Split('\n'))
                {
                    StringBuilder sbLine = new StringBuilder();
                    foreach (char c in strLine.Replace("\t", "    "))
                    {
                        sbLine.Append((c >= 32 && c < 127) || (c >= 160 && c <= 255) ? c : '?');
                    }
                    string strPrint = sbLine.ToString();
                    do
                    {
                        lstPrintLines.Add(strPrint.Substring(0, Math.Min(CHARS_PER_LINE, strPrint.Length)));
                        strPrint = strPrint.Substring(Math.Min(CHARS_PER_LINE, strPrint.Length));
                    } while (strPrint.Length > 0);
                }
            }

            PdfDocumentBuilder objBuilder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont objFont = objBuilder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder objPage = null;
            for (int i = 0; i < lstPrintLines.Count; i++)
            {
                if (i % LINES_PER_PAGE == 0)
                {
                    objPage = objBuilder.AddPage(PageSize.A4);
                }
                objPage.AddText(lstPrintLines[i], 10, new PdfPoint(40, 800 - 14 * (i % LINES_PER_PAGE)), objFont);
            }
            return objBuilder.Build();
        }

        #endregion
    }
}
