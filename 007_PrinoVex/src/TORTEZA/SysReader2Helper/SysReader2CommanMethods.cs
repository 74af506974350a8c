using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// What the IReader2 readers share: the item filter of GetParams and the scan object of ScanParams.
    /// </summary>
    public class SysReader2CommanMethods
    {
        /// <summary>
        /// Sets p_bResult to false when the item falls outside the date range the filter sets for its kind.
        /// </summary>
        public void applyFilter(ref bool p_bResult, GetParams p_objGetParams, object p_objItem, MailItemType p_objItemType)
        {
            if (p_objGetParams == null || p_objGetParams.ObjectFilter == null || p_objItem == null)
                return;
            FilterOption objFilter = p_objGetParams.ObjectFilter;
            switch (p_objItemType)
            {
                case MailItemType.Mail:
                    Mail objMail = p_objItem as Mail;
                    if (objMail != null && objFilter.bIsEmailFilter)
                        p_bResult = InRange(objMail.SentOn, objFilter.ObjDateMailFrom, objFilter.ObjDateMailTo);
                    break;
                case MailItemType.CALENDAR:
                    AppointmentItem objAppointment = p_objItem as AppointmentItem;
                    if (objAppointment != null && objFilter.bIsCalFilter)
                        p_bResult = InRange(objAppointment.Start, objFilter.ObjDateCalFrom, objFilter.ObjDateCalTo);
                    break;
                case MailItemType.TASK:
                    TaskItem objTask = p_objItem as TaskItem;
                    if (objTask != null && objFilter.bIsTaskFilter)
                        p_bResult = InRange(objTask.StartDate, objFilter.ObjDateTaskFrom, objFilter.ObjDateTaskTo);
                    break;
            }
        }

        private static bool InRange(DateTime p_dtValue, DateTime p_dtFrom, DateTime p_dtTo)
        {
            if (p_dtFrom != DateTime.MinValue && p_dtValue < p_dtFrom)
                return false;
            if (p_dtTo != DateTime.MinValue && p_dtValue > p_dtTo)
                return false;
            return true;
        }

        /// <summary>
        /// Copies the item kinds checked in the scan parameters into p_objScanObject (all when none is given or bChkAll is set).
        /// </summary>
        public void GetScanObject(CheckItemType p_objCheckItemType, ref scanObject p_objScanObject)
        {
            if (p_objScanObject == null)
                p_objScanObject = new scanObject();
            bool bAll = p_objCheckItemType == null || p_objCheckItemType.bChkAll;
            p_objScanObject.m_bMail = bAll || p_objCheckItemType.bCkhMail;
            p_objScanObject.m_bContact = bAll || p_objCheckItemType.bCkhContact;
            p_objScanObject.m_bCalendar = bAll || p_objCheckItemType.bCkhCalendar;
            p_objScanObject.m_bTask = bAll || p_objCheckItemType.bCkhTask;
            p_objScanObject.m_bNote = bAll || p_objCheckItemType.bCkhNote;
            p_objScanObject.m_bJournal = bAll || p_objCheckItemType.bCkhJournal;
        }

        /// <summary>
        /// Builds the recurrence object of a recurring appointment from its recurrence type
        /// (1 daily, 2 weekly, 3 monthly, 4 yearly) and its clip range.
        /// </summary>
        public void setRecuurence(ref AppointmentItem p_objAppointment)
        {
            if (p_objAppointment == null || !p_objAppointment.IsRecurring || p_objAppointment.RecurrenceType < 1 || p_objAppointment.RecurrenceType > 4)
            {
                return;
            }
            Recurrence objRecurrence = new Recurrence();
            objRecurrence.RecurrencePattern = (RecType)(p_objAppointment.RecurrenceType - 1);
            objRecurrence.RecurrenceStartDate = p_objAppointment.ClipStart;
            objRecurrence.RecurrenceEndDate = p_objAppointment.ClipEnd;
            objRecurrence.Duration = p_objAppointment.Duration;
            p_objAppointment.RecurrenceObject = objRecurrence;
        }

        /// <summary>
        /// Gives the appointment's time zone to its start and end and sets their UTC times.
        /// </summary>
        public void setTimeZone(ref AppointmentItem p_objAppointment)
        {
            if (p_objAppointment == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(p_objAppointment.StartTimeZone))
                p_objAppointment.StartTimeZone = p_objAppointment.TimeZone;
            if (string.IsNullOrEmpty(p_objAppointment.EndTimeZone))
                p_objAppointment.EndTimeZone = p_objAppointment.TimeZone;
            p_objAppointment.StartUTC = p_objAppointment.Start.ToUniversalTime();
            p_objAppointment.EndUTC = p_objAppointment.End.ToUniversalTime();
        }

        /// <summary>
        /// Writes the appointment as an .ics file into p_strDestFolderPath and keeps its path in ICSPath.
        /// </summary>
        public void CreateIcsFile(ref AppointmentItem p_objAppointment, string p_strDestFolderPath)
        {
            if (p_objAppointment != null)
                p_objAppointment.ICSPath = new TORTEZA.ICSWriter.ConvertToICS(p_objAppointment).CreateICSText(p_strDestFolderPath);
        }
    }
}
