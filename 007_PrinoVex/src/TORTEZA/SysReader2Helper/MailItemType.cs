namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// Kind of item handed to SysReader2CommanMethods.applyFilter; each reader names the kinds in its own words.
    /// </summary>
    public enum MailItemType
    {
        Mail = 0, MAIL = Mail, Mbox = Mail, EMAIL = Mail, MAILITEM = Mail, TYPE_MAIL = Mail, EDB_SMMESSAGE_ITEM_TYPE = Mail,
        CALENDAR = 1, APPOINTMENT = CALENDAR, APPOINTMENTITEM = CALENDAR, kAppointMent = CALENDAR, EDB_SMCALENDAR_ITEM_TYPE = CALENDAR,
        TASK = 2, kTask = TASK, EDB_SMTASK_ITEM_TYPE = TASK
    }

    /// <summary>
    /// Which item kinds a scan collects.
    /// </summary>
    [System.Serializable]
    public class scanObject
    {
        public bool m_bMail;
        public bool m_bContact;
        public bool m_bCalendar;
        public bool m_bTask;
        public bool m_bNote;
        public bool m_bJournal;
    }
}
