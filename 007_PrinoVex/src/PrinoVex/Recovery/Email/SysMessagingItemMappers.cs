using System;
using System.Data;
using System.Text;
using TORTEZA.SysMessagingItems;
using Sys = TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Maps the columns every message class shares (subject, bodies, sender, recipients, dates,
    /// class, flags) onto a SysMessagingItems item. The item mappers below build on it, as
    /// SysAppointmentMapper does for appointments.
    /// </summary>
    [Serializable]
    public class SysMessagingItemMapper : SysMessagingMapper
    {
        /// <summary>
        /// Reads the shared columns; returns the columns it did not take, for the item mapper.
        /// </summary>
        protected void readItemProperties(Sys.GenericMessageItem p_objItem, DataRow p_objDataRow, Action<string, object> p_objOther)
        {
            if (p_objDataRow == null)
                return;
            foreach (DataColumn t_objData in p_objDataRow.Table.Columns)
            {
                try
                {
                    object objValue = p_objDataRow[t_objData];
                    if (objValue == DBNull.Value || string.IsNullOrEmpty(objValue.ToString()))
                        continue;
                    string strValue = objValue.ToString();
                    switch (t_objData.ColumnName)
                    {
                        case "Email Subject":
                            p_objItem.Subject = TrimString(strValue);
                            break;
                        case "Plain Text Email Body":
                            p_objItem.Body = strValue;
                            break;
                        case "HTML Email Body":
                            p_objItem.HTMLBody = objValue is byte[] ? Encoding.GetEncoding("iso-8859-1").GetString((byte[])objValue) : strValue;
                            break;
                        case "RTF Compressed Body":
                            string strRtf;
                            if (objValue is byte[] && LzfuDecoderVersion2((byte[])objValue, out strRtf))
                                p_objItem.RTFBody = strRtf;
                            break;
                        case "Second Sender Structure Name":
                            p_objItem.SenderName = strValue;
                            break;
                        case "Second Sender Address":
                            p_objItem.SenderEmailAddress = strValue;
                            break;
                        case "Sender Structure Name":
                            if (p_objItem.SenderName == null)
                                p_objItem.SenderName = strValue;
                            break;
                        case "Sender Address":
                            if (p_objItem.SenderEmailAddress == null)
                                p_objItem.SenderEmailAddress = strValue;
                            break;
                        case "Sent To Address":
                            p_objItem.To = strValue;
                            break;
                        case "CC Addresses":
                            p_objItem.CC = strValue;
                            break;
                        case "BCC Addresses":
                            p_objItem.BCC = strValue;
                            break;
                        case "Submit date":
                            p_objItem.SentOn = DateTime.Parse(strValue);
                            break;
                        case "Creation Date":
                            p_objItem.CreationTime = DateTime.Parse(strValue);
                            break;
                        case "Modification Date":
                            p_objItem.LastModificationTime = DateTime.Parse(strValue);
                            break;
                        case "IPM Class":
                            p_objItem.IPMClass = strValue;
                            p_objItem.MessageClass = strValue;
                            break;
                        case "Importance Level":
                            p_objItem.Importance = int.Parse(strValue);
                            break;
                        case "Sensitivity":
                            p_objItem.Sensitivity = int.Parse(strValue);
                            break;
                        case "Flags":
                            p_objItem.Flags = int.Parse(strValue);
                            break;
                        case "Message Size":
                            p_objItem.Size = int.Parse(strValue);
                            break;
                        case "Internet Code Page":
                            p_objItem.InternetCodepage = int.Parse(strValue);
                            break;
                        default:
                            if (p_objOther != null)
                                p_objOther(t_objData.ColumnName, objValue);
                            break;
                    }
                }
                catch (Exception) { }
            }
        }

        internal void mapItem(Sys.GenericMessageItem p_objItem, IPMClassType p_objType, SysItemMapperParams p_oSysParams, Action<string, object> p_objOther)
        {
            p_objItem.m_objIPMClassType = p_objType;
            readRecipients(p_objItem, p_oSysParams.m_Recipients);
            readItemProperties(p_objItem, p_oSysParams.m_objDataRow, p_objOther);
            readAttachments(p_objItem, p_oSysParams.m_Attachments);
        }
    }

    /// <summary>
    /// Maps a mail row onto a SysMessagingItems Mail.
    /// </summary>
    [Serializable]
    public class SysMessagingMailMapper : SysMessagingItemMapper
    {
        internal SysMessagingMailMapper(SysItemMapperParams p_oSysParams)
        {
            Mail objMail = new Mail();
            p_oSysParams.m_objMail = objMail;
            mapItem(objMail, IPMClassType.Mail, p_oSysParams, (p_strColumn, p_objValue) =>
            {
                switch (p_strColumn)
                {
                    case "Transport Message Headers": objMail.TransportMessageHeader = p_objValue.ToString(); break;
                    case "Internet Message ID": objMail.InternetMessageID = p_objValue.ToString(); break;
                    case "Message Delivery Time": objMail.ReceivedDateTime = DateTime.Parse(p_objValue.ToString()); break;
                }
            });
            objMail.AttachmentCount = objMail.Attachments == null ? 0 : objMail.Attachments.Count;
        }
    }

    /// <summary>
    /// Maps a contact row onto a SysMessagingItems ContactItem.
    /// </summary>
    [Serializable]
    public class SysMessagingContactMapper : SysMessagingItemMapper
    {
        internal SysMessagingContactMapper(SysItemMapperParams p_oSysParams)
        {
            Sys.ContactItem objContact = new Sys.ContactItem();
            p_oSysParams.m_objContact = objContact;
            mapItem(objContact, IPMClassType.Contact, p_oSysParams, (p_strColumn, p_objValue) =>
            {
                string strValue = p_objValue.ToString();
                switch (p_strColumn)
                {
                    case "Folder Name": objContact.FullName = strValue; break;
                    case "Given Name": objContact.FirstName = strValue; break;
                    case "Middle Name": objContact.MiddleName = strValue; break;
                    case "Surname": objContact.LastName = strValue; break;
                    case "Company Name": objContact.CompanyName = strValue; break;
                    case "Job Title": objContact.JobTitle = strValue; break;
                    case "Business Telephone": objContact.BusinessTelephoneNumber = strValue; break;
                    case "Home Telephone": objContact.HomeTelephoneNumber = strValue; break;
                    case "Mobile Telephone": objContact.MobileTelephoneNumber = strValue; break;
                    case "Email1 Address": objContact.Email1Address = strValue; break;
                    case "Email1 Display Name": objContact.Email1DisplayName = strValue; break;
                    case "Email2 Address": objContact.Email2Address = strValue; break;
                    case "Email3 Address": objContact.Email3Address = strValue; break;
                }
            });
        }
    }

    /// <summary>
    /// Maps a sticky-note row onto a SysMessagingItems NoteItem.
    /// </summary>
    [Serializable]
    public class SysMessagingNoteMapper : SysMessagingItemMapper
    {
        internal SysMessagingNoteMapper(SysItemMapperParams p_oSysParams)
        {
            Sys.NoteItem objNote = new Sys.NoteItem();
            p_oSysParams.m_objNote = objNote;
            mapItem(objNote, IPMClassType.Note, p_oSysParams, (p_strColumn, p_objValue) =>
            {
                if (p_strColumn == "Note Color")
                    objNote.Color = int.Parse(p_objValue.ToString());
            });
        }
    }

    /// <summary>
    /// Maps a task row onto a SysMessagingItems TaskItem.
    /// </summary>
    [Serializable]
    public class SysMessagingTaskMapper : SysMessagingItemMapper
    {
        internal SysMessagingTaskMapper(SysItemMapperParams p_oSysParams)
        {
            Sys.TaskItem objTask = new Sys.TaskItem();
            p_oSysParams.m_objTask = objTask;
            mapItem(objTask, IPMClassType.Task, p_oSysParams, (p_strColumn, p_objValue) =>
            {
                string strValue = p_objValue.ToString();
                switch (p_strColumn)
                {
                    case "Task Status": objTask.Status = (Status)int.Parse(strValue); objTask.Complete = objTask.Status == Status.Complete; break;
                    case "Task Percent Complete": objTask.PercentComplete = (int)(double.Parse(strValue) * 100); break;
                    case "Task Start Date": objTask.StartDate = DateTime.Parse(strValue); break;
                    case "Task Due Date": objTask.DueDate = DateTime.Parse(strValue); break;
                }
            });
        }
    }

    /// <summary>
    /// Maps a journal row onto a SysMessagingItems JournalItem.
    /// </summary>
    [Serializable]
    public class SysMessagingJournalMapper : SysMessagingItemMapper
    {
        internal SysMessagingJournalMapper(SysItemMapperParams p_oSysParams)
        {
            Sys.JournalItem objJournal = new Sys.JournalItem();
            p_oSysParams.m_objJournal = objJournal;
            mapItem(objJournal, IPMClassType.Journal, p_oSysParams, (p_strColumn, p_objValue) =>
            {
                string strValue = p_objValue.ToString();
                switch (p_strColumn)
                {
                    case "Journal Start": objJournal.Start = DateTime.Parse(strValue); break;
                    case "Journal End": objJournal.End = DateTime.Parse(strValue); break;
                }
            });
            if (objJournal.End > objJournal.Start)
                objJournal.Duration = (int)(objJournal.End - objJournal.Start).TotalMinutes;
        }
    }
}
