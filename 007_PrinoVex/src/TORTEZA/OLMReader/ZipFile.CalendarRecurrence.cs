/*
 * Builds AppointmentItem objects from the appointment records in an XML part of an archive, either
 * all records at once or one record on request. readCalendarProperties walks every
 * appointments/appointment node. It gives each one a new GUID-based AppointmentID, fills it
 * through addCalendartoPSTExec, records the ID's unique key against the node's 1-based position,
 * and raises eCalendar. CreateCalendarOnDemand reads a zip entry's byte range from FileName, and
 * ReadCalendarPropertiesOnDemand uses the position stored in that entry's m_objIdList to pick out
 * just one node. addCalendartoPSTExec reads time zone, times, text fields, reminder, attendees,
 * recurrence and categories, and in ViewState mode writes an ICS file; the set* helpers map
 * recurrence values onto Daily, Weekly, Monthly and Yearly objects. The fields m_bStopProcess,
 * m_strZone and m_strTimeToReturn are shared across these steps, and every method catches and logs
 * exceptions instead of passing them to its caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using TORTEZA.ICSWriter;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MboxHelper;
using TORTEZA.SysMessagingItems;
using Logger;

namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        /// <summary>
        /// Loads one appointment on request. It reads the bytes between the entry's StartOffset and
        /// EndOffset from the archive file FileName as text, derives a folder path from the entry's
        /// name, and hands both to ReadCalendarPropertiesOnDemand. It returns quietly if processing
        /// was stopped or the read yields nothing; any other failure is logged, and the appointment
        /// keeps whatever was set before the failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateCalendarOnDemand(ZipFileObjectEntry p_objZipEntry, AppointmentID p_objAppointmentId, ref  AppointmentItem p_objAppointment, Mode p_objmode)
        {
            const string METHOD_NAME = "CreateCalendarOnDemand";
            FileStream l_objFileStream = null;
            string l_sbData = null;

            try
            {
                // Checked before the file is opened, so a stopped run does no file access here.
                if (m_bStopProcess)
                {
                    return;
                }

                // A new read-only stream is opened for each call; the finally block closes it on
                // every path, including the early return on empty data.
                l_objFileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                l_sbData = readData(l_objFileStream, p_objZipEntry.m_objZipOffsetEntry.StartOffset, p_objZipEntry.m_objZipOffsetEntry.EndOffset);
                
                if (string.IsNullOrEmpty(l_sbData))
                {
                    return;
                }

                // Every "]>" in the text is rewritten as "]/>" before the next method parses it as
                // XML.
                l_sbData = l_sbData.Replace("]>", "]/>");

                // GetDirectoryName can give backslash separators, which the next step turns into
                // slashes. Example: an entry under Local/Calendar/Work ends as "calendar/work"
                // once the prefix step below has run.
                string folderPath = Path.GetDirectoryName(p_objZipEntry.m_objZipOffsetEntry.FileName);
                if (folderPath.Contains("\\"))
                {
                    folderPath = folderPath.Replace("\\", "/");
                }
                // Each prefix check lowercases the whole path, so the result is lowercase once
                // either one matches. Replace acts on every occurrence of the prefix, turns it
                // into a space, and Trim then removes a leading one.
                if (folderPath.ToLower().StartsWith("local/"))
                {
                    folderPath = folderPath.ToLower().Replace("local/", " ").Trim();
                }
                if (folderPath.ToLower().StartsWith("accounts/"))
                {
                    folderPath = folderPath.ToLower().Replace("accounts/", " ").Trim();
                }
                // The ID is set on the caller's item before parsing, so the item carries it even
                // if the on-demand read fails and is only logged.
                p_objAppointment.Appointment_ID = p_objAppointmentId;
                ReadCalendarPropertiesOnDemand(l_sbData,  p_objAppointmentId, ref p_objAppointment, p_objmode, folderPath, p_objZipEntry);
            }
            catch (Exception objException)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Zipreader class -> CreateCalendars() : " + objException.Message);
            }

            finally
            {
                if (l_objFileStream != null)
                {
                    l_objFileStream.Close();
                }
                l_objFileStream = null;
            }
        }

        #region Internal Methods

        /// <summary>
        /// Builds one AppointmentItem per appointments/appointment node in xmlData, under the given
        /// folder, and raises eCalendar for each one. For every node it stores the item's unique ID
        /// in p_objIDList with the node's 1-based position as the value.
        /// ReadCalendarPropertiesOnDemand looks up that position and subtracts one to find the same
        /// node again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readCalendarProperties(string xmlData, FolderID p_objFolderID, ref Hashtable p_objIDList, string p_strFolderPath)
        {
            string METHOD_NAME = "readCalendarProperties";
            AppointmentID l_objAppointmentID = null;
            AppointmentItem l_objAppointmentItem = null;
            XmlDocument l_objXmlDoc = null;
            XmlNodeList l_objXmlCalendarsList = null;

            int l_iEmailCount = 0;
            try
            {
                l_objXmlDoc = new XmlDocument();
                try
                {
                    // If the XML cannot be loaded, the error is logged and the empty document
                    // yields no nodes, so no items are built.
                    l_objXmlDoc.LoadXml(xmlData);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Load Xml]", ex);
                }
                l_objXmlCalendarsList = l_objXmlDoc.SelectNodes("appointments/appointment");

                string FolderPath = p_strFolderPath;
                if (FolderPath.Contains("/"))
                {
                    FolderPath = FolderPath.Replace("/", "\\");
                }

                // Example: with p_strFolderPath "calendar/work" and mailbox name "Box", the item
                // path becomes MAILBOX_PATH_SEP followed by "Box\calendar\work\", with a trailing
                // backslash.
                FolderPath = ZipFile.MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + "\\" + FolderPath + "\\";

                foreach (XmlNode l_objXmlNode in l_objXmlCalendarsList)
                {
                    try
                    {
                        // A stop request ends the loop; items already raised stay raised, and
                        // their IDs stay in the list.
                        if (m_bStopProcess)
                        {
                            break;
                        }

                        XmlElement l_objXmlElement = (XmlElement)l_objXmlNode;

                        // The counter is advanced before any work on the node. A node that fails
                        // below still uses up its position, so later nodes keep indexes that match
                        // their place in the node list.
                        l_iEmailCount++;

                        string l_strEntryID = m_objCalendarXML.FileName + "_" + l_iEmailCount;
                        // The entry ID is a fresh GUID, so each pass over the same data gives a
                        // node a different AppointmentID.
                        l_strEntryID = Guid.NewGuid().ToString();
                        l_objAppointmentID = new AppointmentID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID,
                                                          p_objFolderID.m_strFolderID, l_strEntryID);

                        l_strEntryID = null;

                        l_objAppointmentItem = new AppointmentItem();
                        l_objAppointmentItem.m_objIPMClassType = IPMClassType.IPM_Appointment;

                        l_objAppointmentItem.Appointment_ID = l_objAppointmentID;
                        l_objAppointmentItem.FolderPath = FolderPath;

                        // Fills the item from the node using the scan mode, which in ViewState
                        // mode also writes an ICS file. FolderPath is already set on the item when
                        // this runs, unlike in the on-demand path.
                        addCalendartoPSTExec(l_objXmlElement, ref l_objAppointmentItem,m_objScanParams.m_objMode,p_strFolderPath);

                        l_objXmlElement = null;

                        string l_strAppointmentItemId = l_objAppointmentID.GetUniqueID();

                        // Hashtable.Add throws on a duplicate key. That throw is caught below, so
                        // such an item is logged and never raised through eCalendar.
                        p_objIDList.Add(l_strAppointmentItemId, l_iEmailCount);

                        // The event is raised only after the ID has been recorded, and only when a
                        // handler is attached.
                        if (eCalendar != null)
                        {
                            eCalendar(l_objAppointmentItem);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one node is logged, and the loop moves on to the next node.
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Error at iterating calendars::]", ex);
                    }
                }

                FolderPath = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Error outside for loop] ::", ex);
            }

            finally
            {
                l_objAppointmentID = null;
                l_objAppointmentItem = null;
                l_objXmlDoc = null;
                l_objXmlCalendarsList = null;
                METHOD_NAME = null;
            }

        }


        /// <summary>
        /// Fills a single caller-supplied appointment from xmlData. The entry's m_objIdList maps
        /// the appointment's unique ID to the 1-based position stored by readCalendarProperties, so
        /// only that one node is passed to addCalendartoPSTExec. The whole XML is still parsed on
        /// each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadCalendarPropertiesOnDemand(string xmlData, AppointmentID p_objID, ref    AppointmentItem p_objAppointment, Mode p_objMode, string p_strFolderPath, ZipFileObjectEntry p_oZipEntry)
        {
            string METHOD_NAME = "ReadCalendarPropertiesOnDemand";

            XmlDocument l_objXmlDoc = null;
            XmlNodeList l_objXmlCalendarsList = null;


            try
            {
                // A stop request returns before any parsing, leaving the appointment as the caller
                // set it.
                if (m_bStopProcess)
                {
                    return;
                }

                l_objXmlDoc = new XmlDocument();
                try
                {
                    l_objXmlDoc.LoadXml(xmlData);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Read Xml]", ex);
                }
                // A failed load leaves the document empty, so this list has no nodes.
                l_objXmlCalendarsList = l_objXmlDoc.SelectNodes("appointments/appointment");


                string FolderPath = p_strFolderPath;
                if (FolderPath.Contains("/"))
                {
                    FolderPath = FolderPath.Replace("/", "\\");
                }
                // Built the same way as in readCalendarProperties, giving the mailbox-prefixed
                // backslash path with a trailing separator.
                FolderPath = ZipFile.MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + "\\" + FolderPath + "\\";

                string l_strRequestedID;
                int l_iCalendarIndex;


                try
                {
                    l_strRequestedID = p_objID.GetUniqueID();
                    // For a missing key the Hashtable indexer returns null, and the cast to int
                    // throws. The catch below logs it, and the appointment is left unfilled apart
                    // from what the caller set.
                    l_iCalendarIndex = (int)p_oZipEntry.m_objIdList[l_strRequestedID];
                    l_strRequestedID = null;
                    // Example: a stored position of 3 selects the third appointment node, at index
                    // 2.
                    XmlNode l_objTemp = l_objXmlCalendarsList[l_iCalendarIndex - 1];


                    XmlElement l_objXmlElement = (XmlElement)l_objTemp;

                    p_objAppointment.m_objIPMClassType = IPMClassType.IPM_Appointment;

                    // This call receives the raw slash-separated folder path, not the
                    // mailbox-prefixed FolderPath built above.
                    addCalendartoPSTExec(l_objXmlElement, ref p_objAppointment, p_objMode, p_strFolderPath);


                    // Assigned only after addCalendartoPSTExec returns, so during that call the
                    // item still carries the FolderPath it arrived with.
                    p_objAppointment.FolderPath = FolderPath;

                    FolderPath = null;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Error outside for loop ::]", ex);
            }

            finally
            {
                l_objXmlDoc = null;
                l_objXmlCalendarsList = null;
            }

        }


        /// <summary>
        /// Copies one appointment element's properties into p_objAppointmentItem through
        /// RetrieveProperties and readHeaderDateValues. Then, only in Mode.ViewState, it writes an
        /// ICS file and stores its path. The two try blocks are independent: a failure while
        /// reading properties stops the remaining reads, but the ICS step still runs with whatever
        /// was filled in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addCalendartoPSTExec(XmlElement oCalendarElement, ref AppointmentItem p_objAppointmentItem, Mode p_objMode, string p_strFolderPath)
        {
            // A stop request skips the whole method, including the ICS step.
            if (m_bStopProcess)
            {
                return;
            }

            string METHOD_NAME = "addCalendartoPSTExec";

            string l_strDate = DateTime.MinValue.ToString();
            string l_strConvertedNumber;
            string l_timeZone = null;
            try
            {
                try
                {

                    // m_strZone and m_strTimeToReturn are fields, not locals. The offset is cleared
                    // first, so if this lookup or the substring below fails, the start and end
                    // times are parsed without an offset.
                    m_strTimeToReturn = null;
                    m_strZone = RetrieveProperties("OPFCalendarEventCopyTimeZone", oCalendarElement);

                    try
                    {
                        int start = -1;
                        int end = -1;

                        // Example: for zone text "(GMT+05:30) Zone Name" the name kept is the text
                        // after ")", " Zone Name", with its leading space. Without both brackets
                        // the name stays null.
                        start = m_strZone.IndexOf("(");
                        end = m_strZone.IndexOf(")");
                        if (start != -1 && end != -1)
                        {
                            l_timeZone = m_strZone.Substring(end + 1);
                        }
                    }

                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[While getting TimeZone string]", ex);
                    }

                    // The same name goes to the general, start and end time zone fields. A null
                    // m_strZone makes IndexOf throw, which is logged above and leaves all three
                    // fields null.
                    p_objAppointmentItem.TimeZone = l_timeZone;
                    p_objAppointmentItem.EndTimeZone = l_timeZone;
                    p_objAppointmentItem.StartTimeZone = l_timeZone;


                    // Takes six characters from index 4, so the offset comes out right only when
                    // the text starts with a bracket and three letters. With "(GMT+05:30) Zone
                    // Name" this gives "+05:30", then "+05.30" for the date reader, and "+0530"
                    // for the stored offsets. Text shorter than ten characters throws here, which
                    // is logged below and leaves m_strTimeToReturn null.
                    m_strTimeToReturn = m_strZone.Substring(4, 6);
                    m_strTimeToReturn = m_strTimeToReturn.Replace(':', '.');

                    l_strConvertedNumber = m_strTimeToReturn.Replace(".", "");

                    p_objAppointmentItem.StartTimeZoneOffset = l_strConvertedNumber;
                    p_objAppointmentItem.EndTimeZoneOffset = l_strConvertedNumber;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "addCalendartoPSTExec(TimeZoneString) ::" + m_strZone, ex);
                }


                if (l_strDate != null)
                {
                    if (l_strDate == DateTime.MinValue.ToString())
                    {
                        // The start time is read with the offset text from above, which is null if
                        // the time zone step failed.
                        l_strDate = readHeaderDateValues("OPFCalendarEventCopyStartTime", oCalendarElement, m_strTimeToReturn);
                    }
                }

                // Convert.ToDateTime turns a null string into DateTime.MinValue but throws on text
                // it cannot parse. A throw here skips every later property, including attendees,
                // recurrence and categories.
                p_objAppointmentItem.Start = Convert.ToDateTime(l_strDate);

                p_objAppointmentItem.End = Convert.ToDateTime(readHeaderDateValues("OPFCalendarEventCopyEndTime", oCalendarElement, m_strTimeToReturn));


                p_objAppointmentItem.Subject = RetrieveProperties("OPFCalendarEventCopySummary", oCalendarElement);

                p_objAppointmentItem.Body = RetrieveProperties("OPFCalendarEventCopyDescriptionPlain", oCalendarElement);
                p_objAppointmentItem.Location = RetrieveProperties("OPFCalendarEventCopyLocation", oCalendarElement);


                // This value may be replaced further down by names gathered from the category
                // list's child elements.
                p_objAppointmentItem.Categories = RetrieveProperties("OPFCalendarEventCopyCategoryList", oCalendarElement);



                p_objAppointmentItem.AppoinmentType = AppoinmentType.ATAppointment;

                // Convert.ToInt32 gives 0 for a null string and throws on non-numeric text, which
                // ends the property reading at the outer catch.
                p_objAppointmentItem.Sensitivity = Convert.ToInt32(RetrieveProperties("OPFCalendarEventGetIsPrivate", oCalendarElement));


                string l_strReminderSet = RetrieveProperties("OPFCalendarEventGetHasReminder", oCalendarElement);
                // Only the exact texts "1" and "0" change ReminderSet; any other value leaves it
                // as the item had it.
                if (l_strReminderSet == "1")
                {
                    l_strReminderSet = null;
                    p_objAppointmentItem.ReminderSet = true;
                    string l_strMinutesBeforeStart = RetrieveProperties("OPFCalendarEventCopyReminderDelta", oCalendarElement);

                    if (l_strMinutesBeforeStart != null && l_strMinutesBeforeStart != "")
                    {
                        // The delta is divided by 60 before Math.Abs, with integer truncation. For
                        // example, "-900" gives -15 and then 15 minutes, and "-90" gives -1 and
                        // then 1.
                        p_objAppointmentItem.ReminderMinutesBeforeStart = Math.Abs(Convert.ToInt32(l_strMinutesBeforeStart) / 60);
                        l_strMinutesBeforeStart = null;
                    }

                }
                else if (l_strReminderSet == "0")
                {
                    l_strReminderSet = null;
                    p_objAppointmentItem.ReminderSet = false;
                }

                string l_strAllDayEvent = RetrieveProperties("OPFCalendarEventGetIsAllDayEvent", oCalendarElement);
                // An all-day flag of "1" also changes the type set above from ATAppointment to
                // ATEvent. Any value other than "0" or "1" keeps ATAppointment and leaves
                // AllDayEvent untouched.
                if (l_strAllDayEvent == "0")
                {
                    l_strAllDayEvent = null;
                    p_objAppointmentItem.AllDayEvent = false;
                }
                else if (l_strAllDayEvent == "1")
                {
                    l_strAllDayEvent = null;
                    p_objAppointmentItem.AllDayEvent = true;
                    p_objAppointmentItem.AppoinmentType = AppoinmentType.ATEvent;
                }



                // Cloning detaches the element from its document, so the // search runs only
                // inside this appointment rather than over every appointment in the file.
                XmlNodeList l_objXmlNodeList = oCalendarElement.Clone().SelectNodes("//OPFCalendarEventCopyAttendeeList//appointmentAttendee");

                string l_strToRecipients = "";
                string l_strToRecipientsDisplayNames = "";
                string l_strToRecipientsType = "";
                // Each attendee adds its address to a ";"-separated list and its name and type to
                // comma-separated lists; an attendee lacking an attribute adds nothing to that
                // list. Example: addresses a and b give "a;b" once the trailing separator is
                // trimmed.
                foreach (XmlNode l_objXmlNode in l_objXmlNodeList)
                {

                    if (l_objXmlNode.Attributes["OPFCalendarAttendeeAddress"] != null)
                    {
                        string l_strAttendeeNode = RetrieveAttendee("OPFCalendarAttendeeAddress", (XmlElement)l_objXmlNode);
                        l_strToRecipients += l_strAttendeeNode + ";";

                    }

                    if (l_objXmlNode.Attributes["OPFCalendarAttendeeName"] != null)
                    {
                        string l_strAttendeeNode = RetrieveAttendee("OPFCalendarAttendeeName", (XmlElement)l_objXmlNode);
                        l_strToRecipientsDisplayNames += l_strAttendeeNode + ",";
                    }

                    if (l_objXmlNode.Attributes["OPFCalendarAttendeeType"] != null)
                    {
                        string l_strAttendeeNode = RetrieveAttendee("OPFCalendarAttendeeType", (XmlElement)l_objXmlNode);
                        l_strToRecipientsType += l_strAttendeeNode + ",";
                    }
                }
                l_objXmlNodeList = null;
                l_strToRecipients = l_strToRecipients.TrimEnd(';');
                l_strToRecipientsDisplayNames = l_strToRecipientsDisplayNames.TrimEnd(',');
                l_strToRecipientsType = l_strToRecipientsType.TrimEnd(',');
                // Only the address list is stored on the item.
                p_objAppointmentItem.To = l_strToRecipients;
                l_strToRecipients = null;
                l_strToRecipientsDisplayNames = null;
                l_strToRecipientsType = null;

                // Free/busy status is converted the same way as Sensitivity: null gives 0, and
                // non-numeric text throws.
                p_objAppointmentItem.BusyStatus = Convert.ToInt32(RetrieveProperties("OPFCalendarEventCopyFreeBusyStatus", oCalendarElement));

                string l_strIsCalendarRecurring = string.Empty;

                // The indexer returns null when no such element exists, so an appointment without
                // the recurring element counts as not recurring.
                if (oCalendarElement.GetElementsByTagName("OPFCalendarEventIsRecurring")[0] != null)
                {
                    l_strIsCalendarRecurring = RetrieveProperties("OPFCalendarEventIsRecurring", oCalendarElement);
                }
                if (l_strIsCalendarRecurring == "1")
                {
                    l_strIsCalendarRecurring = null;
                    Recurrence l_objRecurrence = new Recurrence();
                    p_objAppointmentItem.IsRecurring = true;

                    //Step 1. Get Recurrence
                    RecProperties l_objRecProp = new RecProperties();
                    // getRecurrence fills l_objRecProp for the named pattern, and the matching
                    // set* helper copies it into the pattern object. A pattern text outside these
                    // six cases leaves RecurrencePattern and every pattern object unassigned,
                    // while the dates and duration below are still copied.
                    string l_strRecurrencePattern = RetrieveProperties("OPFRecurrencePatternType", oCalendarElement);


                    // Items built here always get MoveRecurrence.None.
                    l_objRecurrence.MoveRecurrence = MoveRecurrence.None;
                    if (!string.IsNullOrEmpty(l_strRecurrencePattern))
                    {
                        switch (l_strRecurrencePattern)
                        {
                            case "OPFRecurrencePatternAbsoluteYearly":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Yearly;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.AbsoluteYearly);
                                    Yearly l_objYearly = new Yearly();
                                    setAbsoluteYearlyRecurrence(l_objRecProp,ref l_objYearly);
                                    l_objRecurrence.YearlyRecurrence = l_objYearly;
                                    l_objYearly = null;
                                    break;
                                }

                            case "OPFRecurrencePatternRelativeYearly":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Yearly;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.RelativeYearly);
                                    Yearly l_objYearly = new Yearly();
                                    setRelativeYearlyRecurrence(l_objRecProp,ref l_objYearly);
                                    l_objRecurrence.YearlyRecurrence = l_objYearly;
                                    l_objYearly = null;
                                    break;
                                }

                            case "OPFRecurrencePatternDaily":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Daily;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.Daily);
                                    Daily l_objDaily = new Daily();
                                    setDailyRecurrence(l_objRecProp,ref l_objDaily);
                                    l_objRecurrence.DailyRecurrence = l_objDaily;
                                    l_objDaily = null;
                                    break;
                                }
                            case "OPFRecurrencePatternAbsoluteMonthly":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Monthly;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.AbsoluteMonthly);
                                    Monthly l_objMonthly = new Monthly();
                                    setAbsoluteMonthlyRecurrence(l_objRecProp,ref l_objMonthly);
                                    l_objRecurrence.MonthlyRecurrence = l_objMonthly;
                                    l_objMonthly = null;
                                    break;
                                }
                            case "OPFRecurrencePatternRelativeMonthly":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Monthly;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.RelativeMonthly);
                                    Monthly l_objMonthly = new Monthly();
                                    setRelativeMonthlyRecurrence(l_objRecProp,ref l_objMonthly);
                                    l_objRecurrence.MonthlyRecurrence = l_objMonthly;
                                    l_objMonthly = null;
                                    break;
                                }

                            case "OPFRecurrencePatternWeekly":
                                {
                                    l_objRecurrence.RecurrencePattern = RecType.Weekly;
                                    getRecurrence(oCalendarElement, ref l_objRecProp, RecPattern.Weekly);
                                    Weekly l_objWeekly = new Weekly();
                                    setWeeklyRecurrence(l_objRecProp,ref l_objWeekly);
                                    l_objRecurrence.WeeklyRecurrence = l_objWeekly;
                                    l_objWeekly = null;
                                    break;
                                }
                        }
                    }

                    l_strRecurrencePattern = null;

                    // Convert.ToDateTime gives DateTime.MinValue for a null StrStartDate and
                    // throws on unparsable text, which skips the rest of this method's property
                    // reading.
                    l_objRecurrence.RecurrenceStartDate = Convert.ToDateTime(l_objRecProp.StrStartDate);
                    // An end date is set only when BNoEndDate is false and StrEndDate is not the
                    // literal "No End Date". StrEndDate must not be null on this path, because
                    // Equals is called on it.
                    if (l_objRecProp.BNoEndDate == false && !l_objRecProp.StrEndDate.Equals("No End Date"))
                    {
                        l_objRecurrence.RecurrenceEndDate = Convert.ToDateTime(l_objRecProp.StrEndDate);
                    }
                    l_objRecurrence.Duration = l_objRecProp.IntDuration;

                    // The recurrence is attached only after all its parts are set. A throw above
                    // therefore leaves RecurrenceObject unassigned even though IsRecurring is
                    // already true.
                    p_objAppointmentItem.RecurrenceObject = l_objRecurrence;
                    l_objRecurrence = null;
                }
                l_strIsCalendarRecurring = null;

                string l_strCategoryListName = "";

                // The same detaching Clone as for attendees keeps the search inside this
                // appointment, and the foreach walks the list node's direct children.
                XmlNode l_objXmlNodeCategoryList = oCalendarElement.Clone().SelectSingleNode("//OPFCalendarEventCopyCategoryList");
                if (l_objXmlNodeCategoryList != null)
                {
                    foreach (XmlNode l_objXmlNode in l_objXmlNodeCategoryList)
                    {
                        if (l_objXmlNode.Attributes["OPFCategoryCopyName"] != null)
                        {
                            string l_strCategory = l_objXmlNode.Attributes["OPFCategoryCopyName"].Value;
                            l_strCategoryListName += l_strCategory + ",";
                        }
                    }
                }

                // Names found here replace the Categories value read earlier; with no names, that
                // earlier value stays. Example: children named Work and Home give "Work,Home".
                if (!string.IsNullOrEmpty(l_strCategoryListName))
                {
                    p_objAppointmentItem.Categories = l_strCategoryListName.TrimEnd(',');
                    l_strCategoryListName = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "addCalendartoPSTExec -> Error at iterating calendars::" + ex.Message + ex.StackTrace);
            }

            try
            {
                // Checked again, so a stop request that arrives while properties are being read
                // prevents the ICS file.
                if (m_bStopProcess)
                {
                    return;
                }
                string l_strICSPath = null;
                // ICS output is made only in ViewState mode. It goes into m_sPathToSave, which is
                // created if missing, and the returned file path is kept in ICSPath.
                if (p_objMode == Mode.ViewState)
                {
                    if (p_strFolderPath.Contains("/"))
                    {
                        p_strFolderPath = p_strFolderPath.Replace("/", "\\");
                    }
                    p_strFolderPath = m_sPathToSave;

                    if (!Directory.Exists(p_strFolderPath))
                    {
                        Directory.CreateDirectory(p_strFolderPath);
                    }
                    // The converter is built from the filled item, so the file reflects whatever
                    // properties were set before any failure above.
                    ConvertToICS l_objConvertToICS = new ConvertToICS(p_objAppointmentItem);

                    l_strICSPath = l_objConvertToICS.CreateICSText(p_strFolderPath);
                    l_objConvertToICS = null;
                    p_objAppointmentItem.ICSPath = l_strICSPath;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Generate ICS File]", ex);
            }
        }

        /// <summary>
        /// Copies interval, no-end flag, week-day list and occurrence count into the Weekly object.
        /// The week-day text is expected to end with ";", which is removed, so "1;3;5;" becomes
        /// "1;3;5". A non-empty text with no ";" makes Remove(-1, 1) throw; the outer catch logs
        /// it, and Occurrence is not set either.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setWeeklyRecurrence(RecProperties p_objRecProp,ref  Weekly p_objWeekly)
        {
            string METHOD_NAME = "setWeeklyRecurrence";
            try
            {
                p_objWeekly.Interval = p_objRecProp.IntInterval;
                p_objWeekly.NoEndDate = p_objRecProp.BNoEndDate;
                if (!string.IsNullOrEmpty(p_objRecProp.strWeekDaysNum))
                {
                    int lastIndex = p_objRecProp.strWeekDaysNum.LastIndexOf(";");
                    p_objRecProp.strWeekDaysNum = p_objRecProp.strWeekDaysNum.Remove(lastIndex, 1);
                    p_objWeekly.WeekDays = p_objRecProp.strWeekDaysNum;
                }

                // Occurrence parsing has its own catch, so a non-numeric or out-of-range count is
                // logged without undoing the fields already set. An empty count leaves Occurrence
                // as it was.
                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objWeekly.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Set Occurrence]", ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Copies interval, no-end flag and occurrence count into the Daily object. A count that
        /// Int32.Parse rejects is logged and leaves Occurrence unchanged, while interval and flag
        /// stay set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setDailyRecurrence(RecProperties p_objRecProp, ref Daily p_objDaily)
        {
            string METHOD_NAME = "setDailyRecurrence";
            try
            {
                p_objDaily.Interval = p_objRecProp.IntInterval;
                p_objDaily.NoEndDate = p_objRecProp.BNoEndDate;
                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objDaily.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Marks the Monthly object as RelativeMonthly and copies interval, no-end flag, the
        /// week/day text and the count. strWeek_day has its last ";" removed, as in
        /// setWeeklyRecurrence, and a non-empty text with no ";" throws before the count is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setRelativeMonthlyRecurrence(RecProperties p_objRecProp, ref Monthly p_objMonthly)
        {
            string METHOD_NAME = "setRelativeMonthlyRecurrence";
            try
            {
                p_objMonthly.RecSubType = RecSubType.RelativeMonthly;
                p_objMonthly.Interval = p_objRecProp.IntInterval;
                p_objMonthly.NoEndDate = p_objRecProp.BNoEndDate;
                if (!string.IsNullOrEmpty(p_objRecProp.strWeek_day))
                {
                    int lastIndex = p_objRecProp.strWeek_day.LastIndexOf(";");
                    p_objRecProp.strWeek_day = p_objRecProp.strWeek_day.Remove(lastIndex, 1);
                    p_objMonthly.Week_Day = p_objRecProp.strWeek_day;
                }

                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objMonthly.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Marks the Monthly object as AbsoluteMonthly and copies the day of month as text, plus
        /// interval, no-end flag and count. Only the count parse can fail here, and that failure is
        /// logged without affecting the other fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setAbsoluteMonthlyRecurrence(RecProperties p_objRecProp, ref Monthly p_objMonthly)
        {
            string METHOD_NAME = "setAbsoluteMonthlyRecurrence";
            try
            {
                p_objMonthly.RecSubType = RecSubType.AbsoluteMonthly;
                p_objMonthly.DayOfMonth = p_objRecProp.StrDayOfMonth;
                p_objMonthly.Interval = p_objRecProp.IntInterval;
                p_objMonthly.NoEndDate = p_objRecProp.BNoEndDate;
                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objMonthly.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[While parsing Occurrence]", ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Main Method]", ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Builds a relative yearly rule from a month number, a week number and a day name. Each
        /// enum starts at value 0, and a helper overwrites it only for a recognised text, so an
        /// unrecognised text leaves 0 in the Yearly object. The helpers log their own errors, so a
        /// null text passed to them does not stop the remaining fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setRelativeYearlyRecurrence(RecProperties p_objRecProp, ref Yearly p_objYearly)
        {
            string METHOD_NAME = "setRelativeYearlyRecurrence";
            try
            {
                Months l_enumMonth = (Months)0;
                Weeks l_enumWeek = (Weeks)0;
                WeekDays l_enumWeekDays = (WeekDays)0;

                p_objYearly.RecSubType = RecSubType.RelativeYearly;
                setMonthValue(p_objRecProp.StrMonth, ref l_enumMonth);
                p_objYearly.MonthOfYearEnum = l_enumMonth;
                setWeekValue(p_objRecProp.StrWeek, ref l_enumWeek);
                p_objYearly.WeekEnum = l_enumWeek;
                setDayValue(p_objRecProp.StrWeekDays, ref l_enumWeekDays);
                p_objYearly.WeekDaysEnum = l_enumWeekDays;
                p_objYearly.Interval = p_objRecProp.IntInterval;
                p_objYearly.NoEndDate = p_objRecProp.BNoEndDate;
                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objYearly.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[While parsing Occurrence]", ex);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[Main Method]", ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Marks the Yearly object as AbsoluteYearly and copies month, day of month, interval,
        /// no-end flag and count. The month is set through setMonthValue, so an unrecognised month
        /// text leaves the enum at value 0. Errors here are logged by message only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setAbsoluteYearlyRecurrence(RecProperties p_objRecProp, ref Yearly p_objYearly)
        {
            string METHOD_NAME = "setAbsoluteYearlyRecurrence";
            try
            {
                p_objYearly.RecSubType = RecSubType.AbsoluteYearly;
                Months l_enumMonth = (Months)0;
                setMonthValue(p_objRecProp.StrMonth, ref l_enumMonth);
                p_objYearly.MonthOfYearEnum = l_enumMonth;
                p_objYearly.DayOfMonth = p_objRecProp.StrDayOfMonth;
                p_objYearly.Interval = p_objRecProp.IntInterval;
                p_objYearly.NoEndDate = p_objRecProp.BNoEndDate;
                try
                {
                    if (!string.IsNullOrEmpty(p_objRecProp.StrOccurrences))
                    {
                        p_objYearly.Occurrence = Int32.Parse(p_objRecProp.StrOccurrences);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "[While parsing Occurrence]", ex.Message);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "Main Method", ex.Message);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Maps a day name to WeekDays ignoring case, so "Monday" and "MONDAY" both give Monday.
        /// "allday", "weekdays" and "weekenddays" map to group values. Text matching no case leaves
        /// p_objWeekDay as passed in, and a null text throws at ToLower and is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setDayValue(string p_strDay, ref WeekDays p_objWeekDay)
        {
            string METHOD_NAME = "setDayValue";
            try
            {
                switch (p_strDay.ToLower())
                {
                    case "sunday":
                        {
                            p_objWeekDay = WeekDays.Sunday;
                            break;
                        }
                    case "monday":
                        {
                            p_objWeekDay = WeekDays.Monday;
                            break;
                        }
                    case "tuesday":
                        {
                            p_objWeekDay = WeekDays.Tuesday;
                            break;
                        }
                    case "wednesday":
                        {
                            p_objWeekDay = WeekDays.Wednesday;
                            break;
                        }
                    case "thursday":
                        {
                            p_objWeekDay = WeekDays.Thursday;
                            break;
                        }
                    case "friday":
                        {
                            p_objWeekDay = WeekDays.Friday;
                            break;
                        }

                    case "saturday":
                        {
                            p_objWeekDay = WeekDays.Saturday;
                            break;
                        }

                    case "allday":
                        {
                            p_objWeekDay = WeekDays.EveryDay;
                            break;
                        }

                    case "weekdays":
                        {
                            p_objWeekDay = WeekDays.WeekDay;
                            break;
                        }

                    case "weekenddays":
                        {
                            p_objWeekDay = WeekDays.WeekEndDays;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Maps "1" to "5" onto Weeks.One to Weeks.Five by exact text match. Any other text, such
        /// as "01" or null, matches no case and leaves p_objWeek as passed in, because switching on
        /// a null string does not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setWeekValue(string p_strWeek, ref Weeks p_objWeek)
        {
            string METHOD_NAME = "setWeekValue";
            try
            {
                switch (p_strWeek)
                {
                    case "1":
                        {
                            p_objWeek = Weeks.One;
                            break;
                        }
                    case "2":
                        {
                            p_objWeek = Weeks.Two;
                            break;
                        }
                    case "3":
                        {
                            p_objWeek = Weeks.Three;
                            break;
                        }
                    case "4":
                        {
                            p_objWeek = Weeks.Four;
                            break;
                        }
                    case "5":
                        {
                            p_objWeek = Weeks.Five;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }

        /// <summary>
        /// Maps the month numbers "1" to "12" onto Months. The cases are digits, so names like
        /// "March" and padded text like "03" match nothing and leave p_objMonth as passed in. A
        /// null text throws at ToLower and is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setMonthValue(string p_strMonth, ref Months p_objMonth)
        {
            string METHOD_NAME = "setMonthValue";
            try
            {
                switch (p_strMonth.ToLower())
                {
                    case "1":
                        {
                            p_objMonth = Months.January;
                            break;
                        }
                    case "2":
                        {
                            p_objMonth = Months.February;
                            break;
                        }
                    case "3":
                        {
                            p_objMonth = Months.March;
                            break;
                        }
                    case "4":
                        {
                            p_objMonth = Months.April;
                            break;
                        }
                    case "5":
                        {
                            p_objMonth = Months.May;
                            break;
                        }
                    case "6":
                        {
                            p_objMonth = Months.June;
                            break;
                        }
                    case "7":
                        {
                            p_objMonth = Months.July;
                            break;
                        }
                    case "8":
                        {
                            p_objMonth = Months.August;
                            break;
                        }
                    case "9":
                        {
                            p_objMonth = Months.September;
                            break;
                        }
                    case "10":
                        {
                            p_objMonth = Months.October;
                            break;
                        }
                    case "11":
                        {
                            p_objMonth = Months.November;
                            break;
                        }
                    case "12":
                        {
                            p_objMonth = Months.December;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, ex);
            }
            METHOD_NAME = null;
        }
        #endregion Internal Methods
    }
}
