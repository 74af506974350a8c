using System;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.ICSWriter
{
    /// <summary>
    /// Writes an appointment as an iCalendar (.ics) file.
    /// </summary>
    public class ConvertToICS
    {
        private AppointmentItem m_objAppointment;

        public ConvertToICS(AppointmentItem p_objAppointment)
        {
            m_objAppointment = p_objAppointment;
        }

        /// <summary>
        /// Writes the appointment as a VEVENT into a new .ics file of p_strFolderPath.
        /// </summary>
        /// <returns>path of the .ics file</returns>
        public string CreateICSText(string p_strFolderPath)
        {
            StringBuilder objText = new StringBuilder();
            objText.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:TORTEZA.ICSWriter\r\nBEGIN:VEVENT\r\n");
            objText.Append("UID:" + Guid.NewGuid() + "\r\n");
            objText.Append("DTSTART:" + m_objAppointment.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            objText.Append("DTEND:" + m_objAppointment.End.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            objText.Append("SUMMARY:" + Escape(m_objAppointment.Subject) + "\r\n");
            objText.Append("LOCATION:" + Escape(m_objAppointment.Location) + "\r\n");
            objText.Append("DESCRIPTION:" + Escape(m_objAppointment.Body) + "\r\n");
            objText.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            string strPath = Path.Combine(p_strFolderPath, Guid.NewGuid().ToString() + ".ics");
            File.WriteAllText(strPath, objText.ToString(), Encoding.UTF8);
            return strPath;
        }

        private static string Escape(string p_strValue)
        {
            return (p_strValue ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
