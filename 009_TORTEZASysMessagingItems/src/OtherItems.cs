using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class ContactItem : GenericMessageItem
    {
        public ContactID Contact_ID { get; set; }
        public string FoldePath { get; set; }
        public string FullName { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email2DisplayName { get; set; }
        public string Email3DisplayName { get; set; }
        public DateTime Anniversary { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public DateTime Birthday { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string BusinessHomePage { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Children { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string Hobby { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeFaxNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string IMAddress { get; set; }
        public string JobTitle { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string NickName { get; set; }
        public string OtherAddress { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string Spouse { get; set; }
        public string WebPage { get; set; }

        public ContactItem()
        {
            m_objIPMClassType = IPMClassType.Contact;
        }
    }

    [Serializable]
    public class AppointmentItem : GenericMessageItem
    {
        public AppointmentID Appointment_ID { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public bool AllDayEvent { get; set; }
        public int BusyStatus { get; set; }
        public AppoinmentType AppoinmentType { get; set; }
        public int RecurrenceType { get; set; }
        public Recurrence RecurrenceObject { get; set; }
        public bool AllowNewTimeProposal { get; set; }
        public bool AlternateRecipientAllowed { get; set; }
        public int AppointmentSequenceNumber { get; set; }
        public int ApptAuxFlags { get; set; }
        public int ApptColor { get; set; }
        public bool ApptCounterProposal { get; set; }
        public int ApptCounterProposalDuration { get; set; }
        public int ApptProposalNum { get; set; }
        public int ApptUnsendableRecips { get; set; }
        public bool AutoForwarded { get; set; }
        public int AutoStartWhen { get; set; }
        public DateTime ClipEnd { get; set; }
        public DateTime ClipStart { get; set; }
        public DateTime CommonEnd { get; set; }
        public DateTime CommonStart { get; set; }
        public bool ConferenceServerAllowExternal { get; set; }
        public string ConferenceServerPassword { get; set; }
        public string Contacts { get; set; }
        public string ConversationIndex { get; set; }
        public string ConversationTopic { get; set; }
        public DateTime DeferredDeliveryTime { get; set; }
        public bool DeleteAfterSubmit { get; set; }
        public bool DownloadPictures { get; set; }
        public int Duration { get; set; }
        public DateTime EndInEndTimeZone { get; set; }
        public string EndTimeZone { get; set; }
        public string EndTimeZoneOffset { get; set; }
        public DateTime EndUTC { get; set; }
        public DateTime ExpiryTime { get; set; }
        public DateTime FlagDueBy { get; set; }
        public bool ForceUpdateToAllAttendees { get; set; }
        public string GlobalAppointmentID { get; set; }
        public bool HidePaperClip { get; set; }
        public string ICSPath { get; set; }
        public int IntendedBusyStatus { get; set; }
        public bool IsOnlineMeeting { get; set; }
        public bool MeetingRequestWasSent { get; set; }
        public int MeetingStatus { get; set; }
        public string MeetingWorkspaceURL { get; set; }
        public bool Modified { get; set; }
        public bool NetMeetingAutoStart { get; set; }
        public string NetMeetingDocPathName { get; set; }
        public string NetMeetingOrganizerAlias { get; set; }
        public string NetMeetingServer { get; set; }
        public int NetMeetingType { get; set; }
        public string NetShowURL { get; set; }
        public bool NoAging { get; set; }
        public string OptionalAttendees { get; set; }
        public string Organizer { get; set; }
        public bool OriginatorDeliveryReportRequested { get; set; }
        public int OutlookInternalVersion { get; set; }
        public string OutlookVersion { get; set; }
        public bool Read { get; set; }
        public bool ReadReceiptRequested { get; set; }
        public string ReceivedByEntryID { get; set; }
        public string ReceivedByName { get; set; }
        public string ReceivedOnBehalfOfEntryID { get; set; }
        public string ReceivedOnBehalfOfName { get; set; }
        public DateTime ReceivedTime { get; set; }
        public bool RecipientReassignmentProhibited { get; set; }
        public string RecurrenceState { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public bool ReminderOverrideDefault { get; set; }
        public bool ReminderPlaySound { get; set; }
        public bool ReminderSet { get; set; }
        public string ReminderSoundFile { get; set; }
        public string ReplyRecipientNames { get; set; }
        public bool ReplyRequested { get; set; }
        public DateTime ReplyTime { get; set; }
        public string RequiredAttendees { get; set; }
        public string Resources { get; set; }
        public bool ResponseRequested { get; set; }
        public int ResponseStatus { get; set; }
        public bool SendAsICal { get; set; }
        public string SenderEmailType { get; set; }
        public string SenderEntryID { get; set; }
        public bool Sent { get; set; }
        public string SentOnBehalfOfEmailAddress { get; set; }
        public string SentOnBehalfOfEmailType { get; set; }
        public string SentOnBehalfOfEntryID { get; set; }
        public string SentOnBehalfOfName { get; set; }
        public DateTime StartInStartTimeZone { get; set; }
        public string StartTimeZone { get; set; }
        public string StartTimeZoneOffset { get; set; }
        public DateTime StartUTC { get; set; }
        public bool Submitted { get; set; }
        public string TimeZone { get; set; }
        public bool UnRead { get; set; }
        public string VotingOptions { get; set; }
        public string VotingResponse { get; set; }
        public int _Reserved4 { get; set; }
        public int _Reserved5 { get; set; }

        public AppointmentItem()
        {
            m_objIPMClassType = IPMClassType.Appointment;
        }
    }

    [Serializable]
    public class TaskItem : GenericMessageItem
    {
        public TaskID Task_ID { get; set; }
        public Status Status { get; set; }
        public int PercentComplete { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime DateCompleted { get; set; }
        public bool Complete { get; set; }
        public string Owner { get; set; }
        public Recurrence ObjectRecurrence { get; set; }
        public int ActualWork { get; set; }
        public int DelegationState { get; set; }
        public int Ownership { get; set; }
        public int TaskHistory { get; set; }
        public int TaskState { get; set; }

        public TaskItem()
        {
            m_objIPMClassType = IPMClassType.Task;
        }
    }

    [Serializable]
    public class NoteItem : GenericMessageItem
    {
        public NoteID Note_ID { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Color { get; set; }

        public NoteItem()
        {
            m_objIPMClassType = IPMClassType.Note;
        }
    }

    [Serializable]
    public class JournalItem : GenericMessageItem
    {
        public JournalID Journal_ID { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public int Duration { get; set; }
        public int LogFlags { get; set; }

        public JournalItem()
        {
            m_objIPMClassType = IPMClassType.Journal;
        }
    }
}
