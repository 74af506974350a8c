namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Kind of a folder. Each reader names the kinds in its own spelling; the spellings of
    /// one kind share its value.
    /// </summary>
    public enum FolderType
    {
        Mail = 0, MAIL = Mail, Mails = Mail, MAIL_TYPE = Mail, ipmemail = Mail, Mbox = Mail,
        FOLDER_MBOX = Mail, FOLDER_EUDORA = Mail, eGeneral = Mail,
        /// <summary>A folder of no known container class holds mails, as in Outlook.</summary>
        mixed = Mail, GENERIC = Mail, NONE = Mail,
        Contacts = 1, CONTACT = Contacts, Contact = Contacts, ContactFolder = Contacts, ipmcontact = Contacts,
        FOLDER_EUDORA_NICK = Contacts,
        Calendar = 2, CALENDAR = Calendar, ipmappointment = Calendar,
        Task = 3, TASK = Task, Tasks = Task, ipmtask = Task,
        Note = 4, NOTE = Note, Notes = Note, ipmnote = Note,
        Journal = 5, JOURNAL = Journal, JournalFolder = Journal, ipmjournal = Journal
    }

    /// <summary>
    /// Kind of an item. IPM_NOTE is the mail (IPM.Note); IPM_Note is the sticky note.
    /// </summary>
    public enum IPMClassType
    {
        Mail = 0, TYPE_MAIL = Mail, IPM_NOTE = Mail, IPM_MESSAGE = Mail,
        Contact = 1, CONTACT = Contact, IPM_CONTACT = Contact, IPM_Contact = Contact, ipmcontact = Contact, ipmContact = Contact,
        Appointment = 2, CALENDAR = Appointment, IPM_APPOINTMENT = Appointment, IPM_Appointment = Appointment,
        ipmappointment = Appointment, ipmAppointment = Appointment,
        Task = 3, TASK = Task, IPM_Task = Task, ipmtask = Task, ipmTask = Task,
        Note = 4, NOTE = Note, IPM_Note = Note, ipmnote = Note, ipmNote = Note,
        Journal = 5, JOURNAL = Journal, ipmjournal = Journal, ipmActivity = Journal, CLASS_NOTE = Journal,
        Document = 6
    }

    public enum Status { NoTask = 0, InProgress = 1, Done = 2, Complete = Done, Waiting = 3, Deferred = 4 }

    public enum AppoinmentType { AppoinmentAttribute, ReminderAttribute, AnniversaryAttribute, AllDayEvent, Meeting, ATAppointment, ATEvent }

    public enum MoveRecurrence { None, Move }

    public enum RecType { Daily, Weekly, Monthly, Yearly }

    public enum RecSubType { AbsoluteMonthly, RelativeMonthly, AbsoluteYearly, RelativeYearly }

    public enum Months { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public enum WeekDays { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, EveryDay, WeekDay, WeekEndDays }

    public enum Weeks { One = 1, Two, Three, Four, Five }
}
