/*
 * Builds an AppointmentItem from one data row, plus the recipient and attachment data carried in a
 * SysItemMapperParams, and stores it in that object's m_objCalendar. The constructor does all the
 * work in a fixed order: reset every property to a default, read recipients, copy row columns onto
 * properties, run the recurrence and time-zone helpers, then read attachments.
 * readAppointmentProperties walks the row's columns and maps each recognised column name to one
 * property, turning text into flags, integers and dates, and byte arrays into text. A column that
 * is missing, empty or fails to convert leaves its property as it was, usually the default from
 * initialize.
 */
using System;
using System.Text;
using System.Data;
using log4net;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;


namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// This class will serve to maps the Appoitment properties from
    /// edb database and mapped them to the AppoitmentItem object.
    /// </summary>
    [Serializable]
    public class SysAppointmentMapper : SysMessagingMapper
    {

        /// <summary>
        /// Create a new instance of the SysAppointmentMapper.
        /// </summary>
        /// <param name="p_oSysParams"></param>
        internal SysAppointmentMapper(SysItemMapperParams p_oSysParams)
        {

            // The helper object is created locally and used only for the two ref calls below, so
            // each mapper builds its own.
            SysReader2CommanMethods AppointmentUtilObj = new SysReader2CommanMethods();
            // A new AppointmentItem is stored straight into the params object, so the caller gets
            // the result through p_oSysParams.m_objCalendar rather than through a return value.
            p_oSysParams.m_objCalendar = new TORTEZA.SysMessagingItems.AppointmentItem();
            // Defaults must be set first, because the column reader later only overwrites
            // properties whose columns have a non-empty value; everything else keeps what
            // initialize gives it.
            initialize(p_oSysParams.m_objCalendar);
            // Recipients are read before the row columns because the "Sent To Address" case in
            // readAppointmentProperties walks p_oCalendar.Recipients to pick the organizer;
            // swapping these two calls would change what that case sees.
            readRecipients(p_oSysParams.m_objCalendar, p_oSysParams.m_Recipients);
            // The bool this returns (false only for a null row) is ignored here, so a null row
            // still yields an item holding only the defaults and recipients.
            readAppointmentProperties(p_oSysParams.m_objCalendar, p_oSysParams.m_objDataRow);
            // The field is passed by ref, so if the helper replaces the object, the replacement
            // lands in p_oSysParams.m_objCalendar and is what setTimeZone and readAttachments
            // receive next. It runs after the row values are copied, so it sees IsRecurring,
            // RecurrenceType and RecurrenceState as read from the row.
            AppointmentUtilObj.setRecuurence(ref p_oSysParams.m_objCalendar);
            // Runs after the TimeZone property has been read from the row and after the recurrence
            // step, and works on the same by-ref field.
            AppointmentUtilObj.setTimeZone(ref p_oSysParams.m_objCalendar);
            // Attachments are read last and are given whatever object the two ref calls left in
            // the params field.
            readAttachments(p_oSysParams.m_objCalendar, p_oSysParams.m_Attachments);
            AppointmentUtilObj = null;
        }

        /// <summary>
        /// It will initialize all the properties of Appointment Item.
        /// </summary>
        /// <param name="p_oCalendar"></param>
        private void initialize(TORTEZA.SysMessagingItems.AppointmentItem p_oCalendar)
        {
            //These should be set to 0
            p_oCalendar._Reserved4 = 0;
            p_oCalendar._Reserved5 = 0;

            //These can be intialized directly
            p_oCalendar.AllDayEvent = false;
            // From here every property gets a neutral value: null for text, false for flags, 0 for
            // numbers and DateTime.MinValue for dates, with a few exceptions noted below. The
            // column reader relies on this, since it skips empty cells instead of clearing them.
            p_oCalendar.AlternateRecipientAllowed = false;
            p_oCalendar.AutoForwarded = false;
            p_oCalendar.BCC = null;
            p_oCalendar.BillingInformation = null;
            p_oCalendar.Body = null;
            p_oCalendar.BodyFormat = 0;
            p_oCalendar.BusyStatus = 0;
            p_oCalendar.Categories = null;
            p_oCalendar.CC = null;
            p_oCalendar.Companies = null;
            p_oCalendar.ConferenceServerAllowExternal = false;
            p_oCalendar.ConferenceServerPassword = null;
            p_oCalendar.ConversationIndex = null;
            p_oCalendar.ConversationTopic = null;
            p_oCalendar.CreationTime = DateTime.MinValue;
            p_oCalendar.DeferredDeliveryTime = DateTime.MinValue;
            p_oCalendar.DeleteAfterSubmit = false;
            p_oCalendar.DownloadPictures = false;
            p_oCalendar.Duration = 0;
            p_oCalendar.End = DateTime.MinValue;
            p_oCalendar.EndInEndTimeZone = DateTime.MinValue;
            p_oCalendar.EndUTC = DateTime.MinValue;
            p_oCalendar.EntryID = null;
            p_oCalendar.ExpiryTime = DateTime.MinValue;
            // Flags starts as olRead to match Read = true further down; the "Flags" column, when
            // present, recomputes both together.
            p_oCalendar.Flags = (int)OlItemFlag.olRead;
            p_oCalendar.FlagDueBy = DateTime.MinValue;
            p_oCalendar.FlagIcon = 0;
            p_oCalendar.FlagRequest = null;
            p_oCalendar.FlagStatus = 0;
            p_oCalendar.ForceUpdateToAllAttendees = false;
            p_oCalendar.GlobalAppointmentID = null;
            p_oCalendar.HidePaperClip = false;
            p_oCalendar.HTMLBody = null;
            // Importance 1 is the value kept when the "Importance Level" column is absent or holds
            // anything other than 0, 1 or 2. The next two lines set the class text and class type
            // so the item is typed as an appointment even when the row has no "IPM Class" column.
            p_oCalendar.Importance = 1;
            ((TORTEZA.SysMessagingItems.GenericMessageItem)p_oCalendar).IPMClass = "IPM.Appointment";
            ((TORTEZA.SysMessagingItems.GenericMessageItem)p_oCalendar).m_objIPMClassType = IPMClassType.Appointment;
            p_oCalendar.InternetCodepage = 0;
            p_oCalendar.IsOnlineMeeting = false;
            p_oCalendar.IsRecurring = false;
            p_oCalendar.LastModificationTime = DateTime.MinValue;
            p_oCalendar.Location = null;
            p_oCalendar.MeetingStatus = 0;
            p_oCalendar.MeetingWorkspaceURL = null;
            p_oCalendar.Mileage = null;
            p_oCalendar.Modified = false;
            p_oCalendar.NetMeetingAutoStart = false;
            p_oCalendar.NetMeetingDocPathName = null;
            p_oCalendar.NetMeetingOrganizerAlias = null;
            p_oCalendar.NetMeetingServer = null;
            p_oCalendar.NetMeetingType = 0;
            p_oCalendar.NetShowURL = null;
            p_oCalendar.NoAging = false;
            p_oCalendar.OptionalAttendees = null;
            p_oCalendar.Organizer = null;
            p_oCalendar.OriginatorDeliveryReportRequested = false;
            p_oCalendar.OutlookInternalVersion = 0;
            p_oCalendar.OutlookVersion = null;
            // Read is true and UnRead false by default, so an item whose row lacks a "Flags"
            // column is treated as read.
            p_oCalendar.Read = true;
            p_oCalendar.ReadReceiptRequested = false;
            p_oCalendar.ReceivedByEntryID = null;
            p_oCalendar.ReceivedByName = null;
            p_oCalendar.ReceivedOnBehalfOfEntryID = null;
            p_oCalendar.ReceivedOnBehalfOfName = null;
            p_oCalendar.ReceivedTime = DateTime.MinValue;
            p_oCalendar.RecipientReassignmentProhibited = false;
            p_oCalendar.ReminderMinutesBeforeStart = 0;
            p_oCalendar.ReminderOverrideDefault = false;
            p_oCalendar.ReminderPlaySound = false;
            p_oCalendar.ReminderSet = false;
            p_oCalendar.ReminderSoundFile = null;
            p_oCalendar.ReminderTime = DateTime.MinValue;
            p_oCalendar.ReplyRecipientNames = null;
            p_oCalendar.ReplyTime = DateTime.MinValue;
            // RequiredAttendees starts null, and the "Sent To Address" case builds it with +=. C#
            // concatenation treats null as empty, so the first append yields just the new text.
            p_oCalendar.RequiredAttendees = null;
            p_oCalendar.Resources = null;
            p_oCalendar.ResponseRequested = false;
            p_oCalendar.ResponseStatus = 0;
            p_oCalendar.RTFBody = null;
            p_oCalendar.SendAsICal = false;
            p_oCalendar.SenderEmailAddress = null;
            p_oCalendar.SenderEmailType = null;
            p_oCalendar.SenderEntryID = null;
            p_oCalendar.SenderName = null;
            p_oCalendar.Sensitivity = 0;
            // Sent defaults to true, and no column in the reader changes it.
            p_oCalendar.Sent = true;
            p_oCalendar.SentOn = DateTime.MinValue;
            p_oCalendar.SentOnBehalfOfEmailAddress = null;
            p_oCalendar.SentOnBehalfOfEmailType = null;
            p_oCalendar.SentOnBehalfOfEntryID = null;
            p_oCalendar.SentOnBehalfOfName = null;
            p_oCalendar.Size = 0;
            p_oCalendar.Start = DateTime.MinValue;
            p_oCalendar.StartInStartTimeZone = DateTime.MinValue;
            p_oCalendar.StartUTC = DateTime.MinValue;
            p_oCalendar.Subject = null;
            p_oCalendar.Submitted = false;
            p_oCalendar.To = null;
            p_oCalendar.UnRead = false;
            p_oCalendar.VotingOptions = null;
            p_oCalendar.VotingResponse = null;
            p_oCalendar.MeetingRequestWasSent = false;
            p_oCalendar.ApptColor = 0;
            p_oCalendar.IntendedBusyStatus = 0;
            p_oCalendar.ApptCounterProposalDuration = 0;
            p_oCalendar.ApptAuxFlags = 0;
            p_oCalendar.ApptCounterProposal = false;
            p_oCalendar.ApptProposalNum = 0;
            p_oCalendar.AllowNewTimeProposal = false;
            p_oCalendar.RecurrenceType = 0;
            // RecurrenceState and TimeZone start null and are filled only by the "Appointment
            // Recurrence" and "Time Zone" columns, before the helper calls in the constructor.
            p_oCalendar.RecurrenceState = null;
            p_oCalendar.TimeZone = null;
            p_oCalendar.ApptUnsendableRecips = 0;
            p_oCalendar.AutoStartWhen = 0;
            p_oCalendar.AppointmentSequenceNumber = 0;
            p_oCalendar.CommonStart = DateTime.MinValue;
            p_oCalendar.CommonEnd = DateTime.MinValue;
            p_oCalendar.TaskMode = 0;
            p_oCalendar.ReplyRequested = false;

        }

        /// <summary>
        /// It will read all the Appointment Properties values and set to the object.
        /// </summary>
        /// <param name="p_oCalendar"></param>
        /// <param name="p_objDataRow"></param>
        private bool readAppointmentProperties(TORTEZA.SysMessagingItems.AppointmentItem p_oCalendar, System.Data.DataRow p_objDataRow)
        {
            string t_strBuffer = string.Empty;
            string t_strByteBuffer = string.Empty;

            // A null row returns false before anything is written, so the item keeps exactly the
            // defaults from initialize.
            if (p_objDataRow == null)
            {
                return false;
            }

            //This is to identify the type of the fetched item.
            ((TORTEZA.SysMessagingItems.GenericMessageItem)p_oCalendar).m_objIPMClassType = IPMClassType.Appointment;

            // Columns are visited in table order and each is handled on its own. DataTable column
            // names are unique, so a property is written at most once per call, apart from the
            // pairs that share a column, such as CC and OptionalAttendees.
            foreach (DataColumn t_objData in p_objDataRow.Table.Columns)
            {
                // Each column gets its own try, so a bad value in one column, such as text that
                // int.Parse or DateTime.Parse rejects, or a cell that is not a byte[] where one is
                // cast, is swallowed and the loop moves on to the next column.
                try
                {
                    // DBNull and empty-text cells are skipped, so their properties keep the
                    // defaults. A byte[] cell's ToString gives its type name, never an empty
                    // string, so byte-array columns always pass this test, even when the array is
                    // empty.
                    if (p_objDataRow[t_objData] == DBNull.Value || string.IsNullOrEmpty(p_objDataRow[t_objData].ToString()))
                    {
                        continue;
                    }

                    // Matching is on the exact, case-sensitive column name. A column with no case
                    // here is ignored, because the switch has no default branch.
                    switch (t_objData.ColumnName)
                    {
                        case "All Day Appointment":
                            // Boolean columns are true only when the text is exactly "1"; any
                            // other value, such as "True" or "-1", gives false.
                            p_oCalendar.AllDayEvent = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "PrAlternate Recipient Allowed":
                            p_oCalendar.AlternateRecipientAllowed = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Billing Information":
                            p_oCalendar.BillingInformation = p_objDataRow[t_objData].ToString();
                            break;

                        case "Plain Text Email Body":
                            p_oCalendar.Body = p_objDataRow[t_objData].ToString();
                            break;

                        case "Body Format":
                            // int.Parse uses the current culture and throws on text such as "2.0";
                            // the catch then leaves BodyFormat at 0.
                            p_oCalendar.BodyFormat = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment Shows As":
                            p_oCalendar.BusyStatus = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Keywords":
                            p_oCalendar.Categories = p_objDataRow[t_objData].ToString();
                            break;

                        case "Task Companies":
                            p_oCalendar.Companies = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment conference server allow external":
                            p_oCalendar.ConferenceServerAllowExternal = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment Conference server password":
                            p_oCalendar.ConferenceServerPassword = p_objDataRow[t_objData].ToString();
                            break;

                        case "Contacts":
                            p_oCalendar.Contacts = p_objDataRow[t_objData].ToString();
                            break;

                        case "Conversation Index":
                            p_oCalendar.ConversationIndex = p_objDataRow[t_objData].ToString();
                            break;
                        
                        case "Conversation Topic":
                            p_oCalendar.ConversationTopic = p_objDataRow[t_objData].ToString();
                            break;

                        case "Creation Date":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                // DateTime.Parse reads the text with the current culture's date
                                // format, so the same row text can parse differently, or fail and
                                // be skipped, on machines with different culture settings.
                                p_oCalendar.CreationTime = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Appointment Duration":
                            p_oCalendar.Duration = (int.Parse(p_objDataRow[t_objData].ToString()));
                            break;

                        case "Appointment End":
                            p_oCalendar.End = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment Reminder Time":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                // The "Appointment Reminder Time" column feeds FlagDueBy, while
                                // "Reminder Time" further down feeds ReminderTime.
                                p_oCalendar.FlagDueBy = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "PR_FLAG_ICON":
                            p_oCalendar.FlagIcon = (int.Parse(p_objDataRow[t_objData].ToString()));
                            break;
                        case "FollowUp":
                            p_oCalendar.FlagRequest = p_objDataRow[t_objData].ToString();
                            break;

                        case "Flags":
                            // Only the olRead and olUnSent bits are kept, and every other bit in
                            // the stored value is dropped. For example, a value holding olRead,
                            // olUnSent and one other bit gives Flags = olRead | olUnSent and Read
                            // = true. A value with neither bit gives Flags = 0 and Read = false.
                            int t_iFlags = int.Parse(p_objDataRow[t_objData].ToString());
                            int t_iOverallFlags = 0;

                            t_iOverallFlags = (t_iFlags & (int)OlItemFlag.olRead) == (int)OlItemFlag.olRead ? t_iOverallFlags | (int)OlItemFlag.olRead : t_iOverallFlags;
                            p_oCalendar.Read = (t_iFlags & (int)OlItemFlag.olRead) == (int)OlItemFlag.olRead ? true : false;

                            t_iOverallFlags = (t_iFlags & (int)OlItemFlag.olUnSent) == (int)OlItemFlag.olUnSent ? t_iOverallFlags | (int)OlItemFlag.olUnSent : t_iOverallFlags;
                            // Flags is overwritten with the filtered value, replacing the olRead
                            // default from initialize even when the result is 0.
                            p_oCalendar.Flags = t_iOverallFlags;
                            break;

                        case "Hide Attachments":
                            p_oCalendar.HidePaperClip = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "HTML Email Body":
                            // The cell must be a byte[]. Its bytes are read as ISO-8859-1 and
                            // re-encoded as UTF-8, then decoded as UTF-8, so each byte becomes the
                            // character with the same code: byte 0xE9 becomes 'é'. Bytes holding
                            // multi-byte UTF-8 text would come out as several Latin characters
                            // each.
                            p_oCalendar.HTMLBody = Encoding.UTF8.GetString(Encoding.Convert(
                                                                                            Encoding.GetEncoding("iso-8859-1"),
                                                                                            Encoding.UTF8, (byte[])p_objDataRow[t_objData]));
                            break;

                        case "Importance Level":
                            int t_iIntBuf = int.Parse(p_objDataRow[t_objData].ToString());
                            // Only 0, 1 and 2 are accepted. A value such as 5 breaks out of the
                            // case early and leaves Importance at its default of 1.
                            if (t_iIntBuf != 2 && t_iIntBuf != 1 && t_iIntBuf != 0)
                            {
                                break;
                            }
                            p_oCalendar.Importance = t_iIntBuf;
                            break;

                        case "Internet Code Page":
                            p_oCalendar.InternetCodepage = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment Is Online Meeting":
                            p_oCalendar.IsOnlineMeeting = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment Is Recurring":
                            p_oCalendar.IsRecurring = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Modification Date":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                p_oCalendar.LastModificationTime = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Appointment Location":
                            p_oCalendar.Location = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment Meeting Status":
                            p_oCalendar.MeetingStatus = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "IPM Class": //Get IPM Class type and set item class
                            ((TORTEZA.SysMessagingItems.GenericMessageItem)p_oCalendar).IPMClass = p_objDataRow[t_objData].ToString();
                            break;

                        case "Mileage":
                            p_oCalendar.Mileage = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment net meeting auto start":
                            p_oCalendar.NetMeetingAutoStart = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment net meeting document pathname":
                            p_oCalendar.NetMeetingDocPathName = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment net meeting organizer alias":
                            p_oCalendar.NetMeetingOrganizerAlias = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment net meeting server":
                            p_oCalendar.NetMeetingServer = p_objDataRow[t_objData].ToString();
                            break;

                        case "Appointment net meeting type":
                            p_oCalendar.NetMeetingType = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment net show URL":
                            p_oCalendar.NetShowURL = p_objDataRow[t_objData].ToString();
                            break;

                        case "No Aging":
                            p_oCalendar.NoAging = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "CC Addresses":
                            // The CC column fills both OptionalAttendees and CC with the same
                            // text.
                            p_oCalendar.OptionalAttendees = p_objDataRow[t_objData].ToString();
                            p_oCalendar.CC = p_objDataRow[t_objData].ToString();
                            break;

                        case "Global Delivery Report":
                            p_oCalendar.OriginatorDeliveryReportRequested = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Outllok Internal Version":
                            // The column name is matched exactly as written, so a row column
                            // spelled any other way is ignored by the switch.
                            p_oCalendar.OutlookInternalVersion = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Outlook Version":
                            p_oCalendar.OutlookVersion = p_objDataRow[t_objData].ToString();
                            break;

                        case "Read Receipt":
                            p_oCalendar.ReadReceiptRequested = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Outlook Recipient Structure Name":
                            // The "Outlook Recipient Structure Name" column feeds ReceivedByName,
                            // and "Date" below feeds ReceivedTime.
                            p_oCalendar.ReceivedByName = p_objDataRow[t_objData].ToString();
                            break;

                        case "Date":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                p_oCalendar.ReceivedTime = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Reassignment Prohibited":
                            p_oCalendar.RecipientReassignmentProhibited = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment Recurrence":
                            // The recurrence blob is stored as uppercase hex with no separators:
                            // bytes 0x04, 0x30 become "0430". A cell that is not a byte[] throws
                            // on the cast and is skipped.
                            p_oCalendar.RecurrenceState = (byte[])p_objDataRow[t_objData] != null ? BitConverter.ToString((byte[])p_objDataRow[t_objData]).Replace("-", "") : "";
                            break;

                        case "Reminder Minutes Before Appointment Start":
                            p_oCalendar.ReminderMinutesBeforeStart = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Reminder Alarm":
                            p_oCalendar.ReminderSet = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Reminder Time":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                            p_oCalendar.ReminderTime = DateTime.Parse(p_objDataRow[t_objData].ToString());
                        }
                            break;

                        case "Sent To Address":
                            // To is set first, so it survives even if the recipient scan below
                            // throws partway through.
                            p_oCalendar.To = p_objDataRow[t_objData].ToString();
                            // The first recipient whose flags contain bit 0x00000002 becomes the
                            // Organizer, and the scan stops there. Each recipient's flags value is
                            // text parsed with int.Parse, so a non-numeric entry throws and ends
                            // this whole case, leaving Organizer unset.
                            for (int x = 0; x < p_oCalendar.Recipients.Count; x++)
                            {
                                DistListEntry t_oRecipientAddress = (DistListEntry)p_oCalendar.Recipients[x];
                                int t_iRecppientFlag = int.Parse(t_oRecipientAddress.flags);
                                if ((t_iRecppientFlag & 0x00000002) == 0x00000002)
                                {
                                    p_oCalendar.Organizer = t_oRecipientAddress.Name;
                                    break;
                                }
                            }
                            // Split on a string always returns at least one element, so the
                            // Organizer check is what decides whether attendees are built. Without
                            // an organizer, RequiredAttendees stays null.
                            string[] t_strRecipients = p_oCalendar.To.Split(';');
                            if (t_strRecipients.Length > 0 && p_oCalendar.Organizer != null)
                            {
                                for (int x = 0; x < t_strRecipients.Length; x++)
                                {
                                    // Each entry that differs from the organizer name is appended.
                                    // CompareTo is culture-sensitive and case-sensitive, and no
                                    // spaces are trimmed, so "B" and " B" count as different.
                                    if (t_strRecipients[x].CompareTo(p_oCalendar.Organizer) != 0)
                                    {
                                        // A ';' is added after every kept entry except the last
                                        // entry of the list. To = "A;B;C" with organizer "B" gives
                                        // "A;C". To = "A;B" with organizer "B" gives "A;", because
                                        // the skipped organizer was the last entry.
                                        if (x + 1 < t_strRecipients.Length)
                                        {
                                            p_oCalendar.RequiredAttendees += t_strRecipients[x] + ";";
                                        }
                                        else
                                        {
                                            p_oCalendar.RequiredAttendees += t_strRecipients[x];
                                        }

                                    }
                                }
                            }
                            break;

                        case "BCC Addresses":
                            // The BCC column fills both Resources and BCC with the same text.
                            p_oCalendar.Resources = p_objDataRow[t_objData].ToString();
                            p_oCalendar.BCC = p_objDataRow[t_objData].ToString();
                            break;

                        case "Response Requested":
                            p_oCalendar.ResponseRequested = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment response status":
                            p_oCalendar.ResponseStatus = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "RTF Compressed Body":
                            string t_strRtfBody;
                            // The cell must be a byte[]. The decoder returns its text through the
                            // out parameter, which is then stored as RTFBody; if the decoder or
                            // the cast throws, RTFBody stays null.
                            LzfuDecoderVersion2((byte[])p_objDataRow[t_objData], out t_strRtfBody);
                            p_oCalendar.RTFBody = t_strRtfBody;
                            break;

                        case "Appointment send as ICal":
                            p_oCalendar.SendAsICal = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Second Sender Address":
                            p_oCalendar.SenderEmailAddress = p_objDataRow[t_objData].ToString();
                            break;

                        case "Second Sender Access Method":
                            p_oCalendar.SenderEmailType = p_objDataRow[t_objData].ToString();
                            break;

                        case "Second Sender Structure":
                            // The sender structure bytes are stored as uppercase hex with no
                            // dashes, as for RecurrenceState.
                            p_oCalendar.SenderEntryID = (byte[])p_objDataRow[t_objData] != null ? BitConverter.ToString((byte[])p_objDataRow[t_objData]).Replace("-", "") : "";
                            break;

                        case "Second Sender Structure Name":
                            p_oCalendar.SenderName = p_objDataRow[t_objData].ToString();
                            break;

                        case "Sensitivity":
                            int t_iIntBuf2 = int.Parse(p_objDataRow[t_objData].ToString());
                            // Only 0 to 3 are accepted; any other number leaves Sensitivity at 0.
                            if (t_iIntBuf2 != 3 && t_iIntBuf2 != 0 && t_iIntBuf2 != 1 && t_iIntBuf2 != 2)
                            {
                                break;
                            }
                            p_oCalendar.Sensitivity = t_iIntBuf2;
                            break;

                        case "Submit date":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                p_oCalendar.SentOn = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Sender Address":
                            p_oCalendar.SentOnBehalfOfEmailAddress = p_objDataRow[t_objData].ToString();
                            break;

                        case "Sender Access Method":
                            p_oCalendar.SentOnBehalfOfEmailType = p_objDataRow[t_objData].ToString();
                            break;

                        case "Sender Structure":
                            // The sender structure is stored the same way as SenderEntryID:
                            // uppercase hex with no separators.
                            p_oCalendar.SentOnBehalfOfEntryID = (byte[])p_objDataRow[t_objData] != null ? System.BitConverter.ToString((byte[])p_objDataRow[t_objData]).Replace("-", "") : "";
                            break;

                        case "Sender Structure Name":
                            p_oCalendar.SentOnBehalfOfName = p_objDataRow[t_objData].ToString();
                            break;

                        case "Message Size":
                            p_oCalendar.Size = (int)int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment Start":
                            p_oCalendar.Start = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Email Subject":
                            // The subject is passed through TrimString before it is stored.
                            p_oCalendar.Subject = TrimString(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment meeting request was sent":
                            p_oCalendar.MeetingRequestWasSent = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Label For Appointment":
                            p_oCalendar.ApptColor = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Intended busy status":
                            p_oCalendar.IntendedBusyStatus = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment counter proposal duration":
                            p_oCalendar.ApptCounterProposalDuration = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment auxillary flags":
                            p_oCalendar.ApptAuxFlags = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment counter proposal":
                            p_oCalendar.ApptCounterProposal = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment proposal number":
                            p_oCalendar.ApptProposalNum = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment allow new time proposal":
                            p_oCalendar.AllowNewTimeProposal = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                        case "Appointment Recurrence type":
                            p_oCalendar.RecurrenceType = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Time Zone":
                            p_oCalendar.TimeZone = p_objDataRow[t_objData].ToString();
                            break;

                        case "Recurrence Start Time":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                // ClipStart and ClipEnd are not among the values initialize sets,
                                // so without these columns they keep whatever value the new
                                // AppointmentItem starts with.
                                p_oCalendar.ClipStart = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Recurrence End Time":
                            if (p_objDataRow[t_objData] != DBNull.Value && p_objDataRow[t_objData].ToString() != "")
                            {
                                p_oCalendar.ClipEnd = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            }
                            break;

                        case "Appointment ApptUnsendableRecips":
                            p_oCalendar.ApptUnsendableRecips = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment auto start when":
                            p_oCalendar.AutoStartWhen = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Appointment sequence number":
                            p_oCalendar.AppointmentSequenceNumber = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Common Time Start":
                            // Unlike the date cases guarded by an inner check, these two parse
                            // directly; a bad date is caught by the per-column try and leaves
                            // DateTime.MinValue in place.
                            p_oCalendar.CommonStart = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Common Time End":
                            p_oCalendar.CommonEnd = DateTime.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Task Mode":
                            p_oCalendar.TaskMode = int.Parse(p_objDataRow[t_objData].ToString());
                            break;

                        case "Reply Requested":
                            p_oCalendar.ReplyRequested = p_objDataRow[t_objData].ToString() == "1" ? true : false;
                            break;

                    }

                }
                catch (Exception) { }
            }
            // True means only that the row was not null. It does not report columns that were
            // skipped because they failed to convert.
            return true;
        }
    }
}
