using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Recurrence
    {
        public Daily DailyRecurrence { get; set; }
        public Weekly WeeklyRecurrence { get; set; }
        public Monthly MonthlyRecurrence { get; set; }
        public Yearly YearlyRecurrence { get; set; }
        public Custom CustomRecurrence { get; set; }
        public MoveRecurrence MoveRecurrence { get; set; }
        public RecType RecurrencePattern { get; set; }
        public DateTime RecurrenceStartDate { get; set; }
        public DateTime RecurrenceEndDate { get; set; }
        public int Duration { get; set; }
    }

    [Serializable]
    public class Daily
    {
        public int Interval { get; set; }
        public bool NoEndDate { get; set; }
        public int Occurrence { get; set; }
        public string RepeatforUnit { get; set; }
    }

    [Serializable]
    public class Weekly : Daily
    {
        public string WeekDays { get; set; }
    }

    [Serializable]
    public class Monthly : Daily
    {
        public string DayOfMonth { get; set; }
        public string Week_Day { get; set; }
        public RecSubType RecSubType { get; set; }
    }

    [Serializable]
    public class Yearly : Daily
    {
        public string DayOfMonth { get; set; }
        public RecSubType RecSubType { get; set; }
        public Months MonthOfYearEnum { get; set; }
        public WeekDays WeekDaysEnum { get; set; }
        public Weeks WeekEnum { get; set; }
    }

    [Serializable]
    public class Custom
    {
        public int Duration { get; set; }
        public string RepeatStartDates { get; set; }
        public string RepeatEndDates { get; set; }
    }
}
