namespace SysPreviewControls.Classes
{
    /// <summary>
    /// Full type names of the items the detail views show.
    /// </summary>
    internal class MessageClass
    {
        internal static string NoteItemNameSpace = typeof(TORTEZA.SysMessagingItems.NoteItem).FullName;
        internal static string CalendarItemNameSpace = typeof(TORTEZA.SysMessagingItems.AppointmentItem).FullName;
    }

    internal class Constants
    {
        /// <summary>
        /// Logger name of this library.
        /// </summary>
        internal const string PROJECT_NAME = "SysPreviewControls";
    }

    /// <summary>
    /// Texts of the detail views.
    /// </summary>
    internal class ResourceFetcher
    {
        internal class CalendarOtherProperty
        {
            internal static string CALENDAR_HEADER_SUBJECT = "Subject:";
            internal static string CALENDAR_HEADER_LOCATION = "Location:";
            internal static string CALENDAR_HEADER_START_TIME = "Start time:";
            internal static string CALENDAR_HEADER_END_TIME = "End time:";
            internal static string CALENDAR_HEADER_RECURRENCE = "Recurrence:";
            internal static string CALENDAR_HEADER_ATTACHMENT = "Attachments:";
            internal static string CALENDAR_HEADER_ALLDAYEVENT = "All day event";
        }
    }
}
