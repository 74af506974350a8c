/*
 * Reads notes and tasks out of XML entries stored as byte ranges in an archive file and turns each
 * XML node into a NoteItem or TaskItem. createNote and CreateTasks parse a whole entry and raise
 * eNote or eTask once per item. They also store, under the folder ID in m_objFolderWiseList, a
 * table that maps each item's unique ID to its 1-based position in the entry. createNoteOnDemand
 * and CreateTaskOnDemand later use that table to reparse one item, so the bulk pass must run
 * first. Every method checks the shared m_bStopProcess flag and logs failures through m_objLogFile
 * instead of throwing. The remaining helpers read recurrence data, compute durations, look up
 * element text or attributes, and split contact XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.CompilerServices;
using TORTEZA.Reader;
using TORTEZA.SysReader2Helper;
using TORTEZA.SysMessagingItems;
namespace TORTEZA.OLMReader
{
    public partial class ZipFile
    {
        /// <summary>
        /// Fills p_objCalProp from the recurrence child elements of p_objXMLElement.
        /// p_strRecPattern only decides how the day flags are written. The whole body sits in one
        /// try, so an exception (for example a non-numeric interval) logs the error and skips every
        /// field after the failing step. Fields already written stay set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getRecurrence(XmlElement p_objXMLElement, ref RecProperties p_objCalProp, string p_strRecPattern)
        {
            string FUNC_NAME = "getRecurrence";
            string m_strRecEndNone = null;
            string m_strRecOccurances = null;
            string m_strPatternInterval = null;
            string m_strPatternMonth = null;
            string m_strPatternDayOfMonth = null;
            string m_strPatternWeek = null;
            string bIsNoEnd = "";

            try
            {
                // The series start date is read first, so it is set even if a later step throws.
                p_objCalProp.StrStartDate = readHeaderDateValues("OPFRecurrenceCopyStartDate", p_objXMLElement, m_strTimeToReturn);
                //Read whether the end of the recurren ce series is specified or not
                m_strRecEndNone = RetrieveProperties("OPFRecurrenceIsNoEnd", p_objXMLElement);
                // The element text "1" marks an open-ended series. Any other value, including ""
                // when the element is missing, is treated as having an end date.
                if (m_strRecEndNone == "1")
                {
                    p_objCalProp.StrEndDate = "No End Date";
                    p_objCalProp.BNoEndDate = true;
                }
                else
                {
                    // The end date and occurrence count are only read for a bounded series. An
                    // empty count leaves StrOccurrences at its previous value.
                    p_objCalProp.StrEndDate = readHeaderDateValues("OPFRecurrenceCopyEndDate", p_objXMLElement, m_strTimeToReturn);
                    m_strRecOccurances = RetrieveProperties("OPFRecurrenceGetOccurenceCount", p_objXMLElement);
                    if (m_strRecOccurances != "")
                    {
                        p_objCalProp.StrOccurrences = m_strRecOccurances;
                    }
                }

                // Convert.ToInt32 throws on text such as "2a". The catch then logs it, and month,
                // day, week and day flags are never filled.
                m_strPatternInterval = RetrieveProperties("OPFRecurrencePatternInterval", p_objXMLElement);
                if (m_strPatternInterval != "")
                {
                    p_objCalProp.IntInterval = Convert.ToInt32(m_strPatternInterval);
                }

                int duration = 0;
                DateTime dateTimeStart = System.DateTime.Now;
                // The event's own start and end times give the length of each occurrence.
                // Convert.ToDateTime turns a null string into DateTime.MinValue, and it throws on
                // text it cannot parse.
                dateTimeStart = Convert.ToDateTime(readHeaderDateValues("OPFCalendarEventCopyStartTime", p_objXMLElement, m_strTimeToReturn));

                DateTime dateTimeEnd = System.DateTime.Now;
                dateTimeEnd = Convert.ToDateTime(readHeaderDateValues("OPFCalendarEventCopyEndTime", p_objXMLElement, m_strTimeToReturn));

                // calculateTimeDuration returns whole minutes. For example, 09:00 to 10:30 gives
                // 90.
                calculateTimeDuration(dateTimeStart, dateTimeEnd, out duration);
                p_objCalProp.IntDuration = duration;

                m_strPatternMonth = RetrieveProperties("OPFRecurrencePatternMonth", p_objXMLElement);
                if (m_strPatternMonth != "")
                {
                    p_objCalProp.StrMonth = m_strPatternMonth;
                }
                m_strPatternDayOfMonth = RetrieveProperties("OPFRecurrencePatternDayOfMonth", p_objXMLElement);
                if (m_strPatternDayOfMonth != "")
                {
                    p_objCalProp.StrDayOfMonth = m_strPatternDayOfMonth;
                }
                // m_strPatternWeek is also used as the week prefix when building strWeek_day in
                // the non-weekly branch below. If it is empty, the entries look like ".1;".
                m_strPatternWeek = RetrieveProperties("OPFRecurrencePatternWeek", p_objXMLElement);
                if (m_strPatternWeek != "")
                {
                    p_objCalProp.StrWeek = m_strPatternWeek;
                }

                // For a weekly pattern every flagged day is collected. The days are tested Monday
                // to Sunday, so Sunday's number 0 comes last.
                if (p_strRecPattern == RecPattern.Weekly)
                {
                    bIsNoEnd = RetrieveProperties("monday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        // Adding a DayOfWeek to a string appends its name with no separator.
                        // Monday and Friday flagged give "MondayFriday" after whatever StrWeekDays
                        // already held, and strWeekDaysNum gains "1;5;".
                        p_objCalProp.StrWeekDays += DayOfWeek.Monday;
                        p_objCalProp.strWeekDaysNum += "1;";
                    }
                    bIsNoEnd = RetrieveProperties("tuesday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Tuesday;
                        p_objCalProp.strWeekDaysNum += "2;";
                    }
                    bIsNoEnd = RetrieveProperties("wednesday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Wednesday;
                        p_objCalProp.strWeekDaysNum += "3;";
                    }
                    bIsNoEnd = RetrieveProperties("thursday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Thursday;
                        p_objCalProp.strWeekDaysNum += "4;";
                    }
                    bIsNoEnd = RetrieveProperties("friday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Friday;
                        p_objCalProp.strWeekDaysNum += "5;";
                    }
                    bIsNoEnd = RetrieveProperties("saturday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Saturday;
                        p_objCalProp.strWeekDaysNum += "6;";
                    }
                    bIsNoEnd = RetrieveProperties("sunday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays += DayOfWeek.Sunday;
                        p_objCalProp.strWeekDaysNum += "0;";
                    }
                }
                else
                {

                    // For other patterns StrWeekDays is overwritten rather than appended, so the
                    // last flagged day in Monday-to-Sunday order wins. strWeek_day still collects
                    // every flagged day.
                    bIsNoEnd = RetrieveProperties("monday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Monday.ToString();
                        // Each entry is week, dot, day number, semicolon. With pattern week "2"
                        // and Tuesday flagged, ".. 2.2;" is appended.
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "1" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("tuesday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Tuesday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "2" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("wednesday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Wednesday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "3" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("thursday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Thursday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "4" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("friday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Friday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "5" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("saturday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Saturday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "6" + ";";
                    }
                    bIsNoEnd = RetrieveProperties("sunday", p_objXMLElement);
                    if (bIsNoEnd == "1")
                    {
                        p_objCalProp.StrWeekDays = DayOfWeek.Sunday.ToString();
                        p_objCalProp.strWeek_day = p_objCalProp.strWeek_day + m_strPatternWeek + "." + "0" + ";";
                    }
                }
                // These group flags are checked after the single days and replace StrWeekDays.
                // They are checked in order, so allDays wins over weekenddays, and weekenddays
                // wins over weekdays.
                bIsNoEnd = RetrieveProperties("weekdays", p_objXMLElement);
                if (bIsNoEnd == "1")
                {
                    p_objCalProp.StrWeekDays = "weekdays";
                }
                bIsNoEnd = RetrieveProperties("weekenddays", p_objXMLElement);
                if (bIsNoEnd == "1")
                {
                    p_objCalProp.StrWeekDays = "weekenddays";
                }
                bIsNoEnd = RetrieveProperties("allDays", p_objXMLElement);
                if (bIsNoEnd == "1")
                {
                    p_objCalProp.StrWeekDays = "allDays";
                }
            }
            catch (Exception excep)
            {
                // Errors are logged, not rethrown, so the caller gets a partly filled
                // p_objCalProp.
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }
            finally
            {
                m_strRecEndNone = null;
                m_strRecOccurances = null;
                m_strPatternInterval = null;
                m_strPatternMonth = null;
                m_strPatternDayOfMonth = null;
                m_strPatternWeek = null;
                bIsNoEnd = null;
                FUNC_NAME = null;
            }
        }

        /// <summary>
        /// Returns in Duration the minutes from StartDate to EndDate. A negative span is read as an
        /// end time on the following day. Duration is set to 0 first, so if the conversion throws
        /// (for example OverflowException on a huge span), 0 is what the caller sees.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void calculateTimeDuration(DateTime StartDate, DateTime EndDate, out Int32 Duration)
        {
            Duration = 0;
            string FUNC_NAME = "calculateTimeDuration";

            try
            {
                System.TimeSpan elapsedSpan = EndDate.Subtract(StartDate);
                // TotalMinutes is a double. Convert.ToInt32 rounds it to the nearest integer and
                // rounds halves to even, so 90.5 becomes 90.
                Duration = Convert.ToInt32(elapsedSpan.TotalMinutes);
                // Start 23:00 and end 01:00 on the same date give -1320. Its absolute value is
                // 1320, and 1440 - 1320 = 120 minutes. A span shorter than -1440 minutes still
                // comes out negative.
                if (Duration < 0)
                {
                    Duration = System.Math.Abs(Duration);
                    Duration = 1440 - Duration;
                }
            }
            catch (Exception excep)
            {
                ZipFile.m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }

            FUNC_NAME = null;
        }

        /// <summary>
        /// Returns the inner text of the first descendant element named p_PropertyName, or "" when
        /// none exists. An exception, such as a null element, also gives "" instead of propagating.
        /// Callers therefore compare with "" rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string RetrieveProperties(String p_PropertyName, XmlElement p_oCalendarElement)
        {
            string p_PropertyValue = "";
            try
            {
                // The XmlNodeList indexer returns null when the list is empty, which is how a
                // missing tag is detected here.
                if (p_oCalendarElement.GetElementsByTagName(p_PropertyName)[0] != null)
                {
                    p_PropertyValue = p_oCalendarElement.GetElementsByTagName(p_PropertyName)[0].InnerText;
                }
            }
            catch (Exception)
            {
                p_PropertyValue = "";
            }
            return p_PropertyValue;
        }

        /// <summary>
        /// Returns the value of the named attribute on p_oNode. A missing attribute makes
        /// Attributes[...] null, and the resulting exception is caught and turned into "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string RetrieveAttendee(String p_PropertyName, XmlNode p_oNode)
        {
            string p_PropertyValue = "";
            try
            {
                p_PropertyValue = p_oNode.Attributes[p_PropertyName].Value;
            }
            catch (Exception)
            {
                p_PropertyValue = "";
            }
            return p_PropertyValue;
        }

        /// <summary>
        /// Breaks a contacts XML string into one string per "&lt;contact " element and stores them
        /// in a new ArrayList assigned to sContactNodes. If the text has no "&lt;contact ",
        /// Substring(-1) throws, the outer catch logs it, and sContactNodes keeps whatever the
        /// caller passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplittingXMLContent(string p_strXmlData, ref ArrayList sContactNodes)
        {
            string FUNC_NAME = "SplittingXMLContent";
            string[] splitContactNodes = null;
            Regex pattern = null;

            try
            {
                // The search includes the trailing space, so a "<contacts>" root element is not
                // taken as the first contact.
                int index = p_strXmlData.IndexOf("<contact ");
                p_strXmlData = p_strXmlData.Substring(index);
                // Both spellings of the closing root tag are removed so that it does not stay
                // attached to the last contact.
                p_strXmlData = p_strXmlData.Replace("</contacts>", "").Replace("</Contacts>","");
                pattern = new Regex(@"(<contact )", RegexOptions.IgnoreCase);
                // The regex has a capture group, so Regex.Split keeps each "<contact " delimiter
                // as its own element. "<contact a>x</contact><contact b>y" splits into "",
                // "<contact ", "a>x</contact>", "<contact ", "b>y". IgnoreCase also splits on
                // "<Contact ".
                splitContactNodes = pattern.Split(p_strXmlData);
                bool isHeaderStart = true;
                sContactNodes = new ArrayList();
                int i = 0;

                // isHeaderStart alternates between two states. A delimiter starts a new list
                // entry, and the next piece is appended to that entry, after which i moves to the
                // next slot. The example above gives "<contact a>x</contact>" and "<contact b>y".
                foreach (string child in splitContactNodes)
                {
                    try
                    {
                        // The empty piece before the first delimiter is skipped. Skipping it does
                        // not change isHeaderStart.
                        if (child == "" || child == string.Empty)
                        {
                            continue;
                        }
                        else
                        {
                            if (isHeaderStart)
                            {
                                sContactNodes.Add(child);
                                isHeaderStart = false;
                                continue;
                            }
                            if (!isHeaderStart)
                            {
                                // Each piece is caught on its own, so one failing append is logged
                                // and the loop continues with the next piece.
                                sContactNodes[i] = sContactNodes[i] + child;
                                i++;
                                isHeaderStart = true;
                                continue;
                            }
                        }
                    }
                    catch (Exception excep)
                    {
                        ZipFile.m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "Exception in modifying the XML:", excep);
                    }
                }
            }
            catch (Exception excep)
            {
                ZipFile.m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "Exception in modifying the XML:", excep);
            }
            finally
            {
                splitContactNodes = null;
                pattern = null;
            }
        }

        /// <summary>
        /// Copies the creation date, categories, plain body, title and HTML body from one note
        /// element into p_oNote. Each value is only written when its element exists, so absent
        /// elements leave the existing value. The node must be an XmlElement, because the cast
        /// throws otherwise and the catch logs it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void processSingleNote(XmlNode p_objNode, ref TORTEZA.SysMessagingItems.NoteItem p_oNote)
        {
            string FUNC_NAME = "createNote";
            XmlElement m_objNode = null;
            XmlNodeList xCategoryList = null;
            try
            {
                m_objNode = (XmlElement)p_objNode;

                // The presence check uses RetrieveProperties, and the value comes from the
                // readHeaderDateValues overload that takes two arguments.
                if (RetrieveProperties("OPFNoteCopyCreationDate", m_objNode) != "")
                {
                    p_oNote.CreationTime = Convert.ToDateTime(readHeaderDateValues("OPFNoteCopyCreationDate", m_objNode));
                }

                // The XPath query runs on a clone of the note node.
                xCategoryList = m_objNode.Clone().SelectNodes("//OPFNoteCopyCategoryList//category");
                if (xCategoryList != null)
                {
                    for (int i = 0; i < xCategoryList.Count; i++)
                    {
                        if (xCategoryList[i].Attributes["OPFCategoryCopyName"].Value != null)
                        {
                            // Names are appended with a trailing comma each time. Categories
                            // "Work" and "Home" give "Work,Home,".
                            p_oNote.Categories += xCategoryList[i].Attributes["OPFCategoryCopyName"].Value;
                            p_oNote.Categories += ",";
                        }
                    }
                    if (p_oNote.Categories != null)
                    {
                        // Cutting at the last comma removes the trailing one, so "Work,Home,"
                        // becomes "Work,Home". This is skipped while Categories is still null.
                        p_oNote.Categories = p_oNote.Categories.Remove(p_oNote.Categories.LastIndexOf(","));
                    }
                }
                if (m_objNode.GetElementsByTagName("OPFNoteCopyNonHTMLText")[0] != null)
                {
                    p_oNote.Body = m_objNode.GetElementsByTagName("OPFNoteCopyNonHTMLText")[0].InnerText;
                }
                if (m_objNode.GetElementsByTagName("OPFNoteCopyTitle")[0] != null)
                {
                    p_oNote.Subject = m_objNode.GetElementsByTagName("OPFNoteCopyTitle")[0].InnerText;
                }

                if (m_objNode.GetElementsByTagName("OPFNoteCopyText")[0] != null)
                {
                    p_oNote.HTMLBody = m_objNode.GetElementsByTagName("OPFNoteCopyText")[0].InnerText;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }
            finally
            {
                m_objNode = null;
                xCategoryList = null;
            }
        }

        /// <summary>
        /// Rebuilds a single note from its entry in the archive when it is requested. It reopens
        /// FileName, reparses the entry's byte range, and picks the note node by the position
        /// createNote recorded for p_oNoteId. Any failure is logged, and p_oNote keeps whatever was
        /// set before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void createNoteOnDemand(ZipFileObjectEntry p_objZipFileEntry, TORTEZA.SysMessagingItems.NoteID p_oNoteId, ref SysMessagingItems.NoteItem p_oNote)
        {
            string FUNC_NAME = "createNote";
            string readString = null;
            XmlDocument xParserXmlDoc = null;
            Hashtable noteList = null;
            string p_fileName0 = null;
            string folderPath = null;
            XmlNodeList xCM = null;
            FileStream fsOLM = null;

            try
            {
                // A stop request returns before the file is opened, and p_oNote is left untouched.
                if (m_bStopProcess)
                {
                    return;
                }
                // The stream is opened here and closed in the finally block, including on the
                // early return below.
                fsOLM = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                readString = readData(fsOLM, p_objZipFileEntry.m_objZipOffsetEntry.StartOffset, p_objZipFileEntry.m_objZipOffsetEntry.EndOffset);
                if (String.IsNullOrEmpty(readString))
                {
                    return;
                }
                xParserXmlDoc = new XmlDocument();
                // A null XmlResolver stops LoadXml from fetching external DTDs or entities.
                xParserXmlDoc.XmlResolver = null;
                noteList = new Hashtable();
                // Builds the folder path from the entry's directory. Backslashes become slashes,
                // and a leading "local/" or "accounts/" is removed.
                p_fileName0 = Path.GetDirectoryName(p_objZipFileEntry.m_objZipOffsetEntry.FileName);
                if (p_fileName0.Contains("\\"))
                {
                    p_fileName0 = p_fileName0.Replace(@"\", "/");
                }
                if (p_fileName0.ToLower().StartsWith("local/"))
                {
                    // Replace swaps every "local/" for a space and Trim removes the leading one.
                    // "Local/Notes/Home" becomes "notes/home", and the whole path is lowercased
                    // only when the prefix matched.
                    p_fileName0 = p_fileName0.ToLower().Replace("local/", " ").Trim();
                }

                if (p_fileName0.ToLower().StartsWith("accounts/"))
                {
                    p_fileName0 = p_fileName0.ToLower().Replace("accounts/", " ").Trim();
                }

                folderPath = p_fileName0;

                if (folderPath.Contains("/"))
                {
                    folderPath = folderPath.Replace(@"/", @"\");
                }
                // The path takes the form MAILBOX_PATH_SEP, mailbox name, backslash, folder with
                // backslashes, and a trailing backslash. With the example above the folder part is
                // "notes\home\".
                folderPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + folderPath + @"\";
                p_oNote.FolderPath = folderPath;
                folderPath = null;

                try
                {
                    // If parsing fails, every "]>" is rewritten as "]/>" and parsing is tried once
                    // more. If that also fails, the error is logged, the document stays empty, and
                    // the note lookup below finds no nodes.
                    xParserXmlDoc.LoadXml(readString);
                }
                catch
                {
                    try
                    {
                        readString = readString.Replace(@"]>", @"]/>");
                        xParserXmlDoc.LoadXml(readString);
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Read Xml]", excep);
                    }
                }

                xCM = xParserXmlDoc.GetElementsByTagName("note");

                try
                {
                    p_oNote.Note_ID = p_oNoteId;
                    p_oNote.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.IPM_Note;
                    string hashCode = p_oNoteId.GetUniqueID();
                    // The Hashtable yields null for an unknown ID, and unboxing null to int
                    // throws. The inner catch logs this after Note_ID and the class type are
                    // already set.
                    int position = (int)p_objZipFileEntry.m_objIdList[hashCode];
                    hashCode = null;
                    // createNote starts its counter at 1, so one is subtracted. An ID recorded
                    // with count 3 selects xCM[2].
                    XmlNode xNode = xCM[position - 1];
                    processSingleNote(xNode, ref p_oNote);
                }
                catch (Exception excep)
                {
                    m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }
            finally
            {
                readString = null;
                xParserXmlDoc = null;
                noteList = null;
                p_fileName0 = null;
                folderPath = null;
                xCM = null;
                // The stream is closed here on every path out of the method.
                if (fsOLM != null)
                {
                    fsOLM.Close();
                }
            }
        }

        /// <summary>
        /// Parses every note in one archive entry from the already open stream. For each note it
        /// creates a NoteItem with a fresh GUID-based NoteID, fills it through processSingleNote,
        /// records the ID's 1-based position and raises eNote. Finally it stores the entry and the
        /// position table under the folder ID, which createNoteOnDemand needs later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void createNote(FileStream p_objZipFileStream, ZipEntryOffset p_oOffsetEntry)
        {
            string FUNC_NAME = "createNote";
            string readString = null;
            XmlDocument xParserXmlDoc = null;
            Hashtable noteList = null;
            string p_fileName0 = null;
            TORTEZA.SysMessagingItems.FolderID folderID = null;
            TORTEZA.SysMessagingItems.FolderID folder = null;
            string folderPath = null;
            XmlNodeList xCM = null;
            string uniqueID = null;
            TORTEZA.SysMessagingItems.NoteID nNoteID = null;
            TORTEZA.SysMessagingItems.NoteItem nNote = null;
            ZipFileObjectEntry objArchEntry = null;
            string objKey = null;
            try
            {
                if (m_bStopProcess)
                {
                    return;
                }
                // An empty or null read ends the method before anything is stored for this entry.
                readString = readData(p_objZipFileStream, p_oOffsetEntry.StartOffset, p_oOffsetEntry.EndOffset);
                if (String.IsNullOrEmpty(readString))
                {
                    return;
                }
                xParserXmlDoc = new XmlDocument();
                xParserXmlDoc.XmlResolver = null;
                int nNoteCount = 0;
                noteList = new Hashtable();
                p_fileName0 = Path.GetDirectoryName(p_oOffsetEntry.FileName);

                if (p_fileName0.Contains("\\"))
                {
                    p_fileName0 = p_fileName0.Replace(@"\", "/");
                }
                if (p_fileName0.ToLower().StartsWith("local/"))
                {
                    p_fileName0 = p_fileName0.ToLower().Replace("local/", " ").Trim();
                }

                if (p_fileName0.ToLower().StartsWith("accounts/"))
                {
                    p_fileName0 = p_fileName0.ToLower().Replace("accounts/", " ").Trim();
                }

                // FindFolder resolves the stripped path to the note folder, and that folder's ID
                // goes into every NoteID and into the m_objFolderWiseList key.
                folder = FindFolder(p_fileName0, ref folderID, SysMessagingItems.FolderType.Note);
                folderPath = p_fileName0;


                if (folderPath.Contains("/"))
                {
                    folderPath = folderPath.Replace(@"/", @"\");
                }

                folderPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + folderPath + @"\";

                try
                {
                    xParserXmlDoc.LoadXml(readString);
                }
                catch
                {
                    try
                    {
                        readString = readString.Replace(@"]>", @"]/>");
                        xParserXmlDoc.LoadXml(readString);
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Read Xml]", excep);
                    }
                }

                xCM = xParserXmlDoc.GetElementsByTagName("note");
                // Each note has its own try, so a failing note is logged and the loop moves on.
                // The counter has already advanced for it, which keeps later positions aligned
                // with xCM.
                foreach (XmlNode xNode in xCM)
                {
                    try
                    {
                        if (m_bStopProcess)
                            break;
                        nNoteCount++;
                        uniqueID = p_oOffsetEntry.FileName + "_" + nNoteCount;
                        // The ID used is a new GUID, so IDs are not stable across separate parses
                        // of the same entry.
                        uniqueID = Guid.NewGuid().ToString();
                        nNoteID = new TORTEZA.SysMessagingItems.NoteID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, folder.m_strFolderID, uniqueID);

                        nNote = new TORTEZA.SysMessagingItems.NoteItem();
                        nNote.Note_ID = nNoteID;
                        nNote.m_objIPMClassType = IPMClassType.IPM_Note;
                        nNote.FolderPath = folderPath;

                        processSingleNote(xNode, ref nNote);

                        uniqueID = nNoteID.GetUniqueID();
                        // This table maps the note's unique ID to its 1-based position in the
                        // entry. createNoteOnDemand reads it back to find the node again.
                        noteList.Add(uniqueID, nNoteCount);
                        uniqueID = null;

                        // The event only fires when a handler is attached, but the note is still
                        // counted and recorded either way.
                        if (eNote != null)
                        {
                            eNote(nNote);
                        }
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Main Method]", excep);
                    }
                }

                // The entry is stored even after a stop request breaks the loop early, with only
                // the notes reached so far.
                objArchEntry = new ZipFileObjectEntry(p_oOffsetEntry, null, folder, noteList);
                objKey = p_oOffsetEntry.FileName;
                {
                    // Folders share one ObjectList. The first entry for a folder creates the list,
                    // and later ones are added to m_objListNote under the entry's file name.
                    if (m_objFolderWiseList.ContainsKey(folder.m_strFolderID))
                    {
                        m_objFolderWiseList[folder.m_strFolderID].m_objListNote.Add(objKey, objArchEntry);
                    }
                    else
                    {
                        ObjectList objList = new ObjectList();
                        objList.m_objListNote.Add(objKey, objArchEntry);
                        m_objFolderWiseList.Add(folder.m_strFolderID, objList);
                        objList = null;
                    }
                    objArchEntry = null;
                    objKey = null;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }
            finally
            {
                readString = null;
                xParserXmlDoc = null;

                noteList = null;
                p_fileName0 = null;
                folderID = null;
                folder = null;
                folderPath = null;
                xCM = null;
                uniqueID = null;
                nNoteID = null;
                nNote = null;
                objArchEntry = null;
                objKey = null;
            }
        }

        /// <summary>
        /// Does for the single task entry m_objTaskXML what createNote does for a note entry. It
        /// parses every "task" element from the open stream, fills a TaskItem for each through
        /// ProcessingSingleTaskNode and raises eTask. It then stores the ID-to-position table in
        /// m_objListTask under the folder's ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateTasks(System.IO.FileStream zipFile)
        {
            string FUNC_NAME = "CreateTasks";

            int nCounter = 0;
            TORTEZA.SysMessagingItems.TaskID taskID = null;
            TORTEZA.SysMessagingItems.TaskItem task = null;
            Hashtable taskList = new Hashtable();
            TORTEZA.SysMessagingItems.FolderID folderItem = null;
            TORTEZA.SysMessagingItems.FolderID folderId = null;
            string readString = null;
            string folderPath = null;
            XmlDocument xParserXmlDoc = null;
            string uniqueID = null;
            ZipFileObjectEntry objArchEntry = null;
            string objKey = null;
            try
            {
                if (m_bStopProcess)
                {
                    return;
                }
                // The byte range always comes from the m_objTaskXML entry. An empty read returns
                // before any folder lookup or storage.
                readString = readData(zipFile, m_objTaskXML.StartOffset, m_objTaskXML.EndOffset);
                if (String.IsNullOrEmpty(readString))
                {
                    return;
                }
                xParserXmlDoc = new XmlDocument();
                xParserXmlDoc.XmlResolver = null;
                try
                {
                    xParserXmlDoc.LoadXml(readString);
                }
                catch
                {
                    try
                    {
                        readString = readString.Replace(@"]>", @"]/>");
                        xParserXmlDoc.LoadXml(readString);
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Read Xml]", excep);
                    }
                }

                // If both parse attempts fail, the document is empty, no tasks are raised, and an
                // entry with an empty table is still stored.
                XmlNodeList xCM = xParserXmlDoc.GetElementsByTagName("task");

                folderPath = Path.GetDirectoryName(m_objTaskXML.FileName);
                if (folderPath.Contains("\\"))
                {
                    folderPath = folderPath.Replace(@"\", "/");
                }

                if (folderPath.ToLower().StartsWith("local/"))
                {
                    folderPath = folderPath.ToLower().Replace("local/", " ").Trim();
                }

                if (folderPath.ToLower().StartsWith("accounts/"))
                {
                    folderPath = folderPath.ToLower().Replace("accounts/", " ").Trim();
                }


                // The path goes through the same prefix stripping as the note methods, and
                // FindFolder is asked for a task folder.
                folderItem = FindFolder(folderPath, ref folderId, SysMessagingItems.FolderType.Task);
                string uPath = folderPath;

                if (uPath.Contains("/"))
                {
                    uPath = uPath.Replace("/", @"\");
                }

                uPath = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + uPath + @"\";

                // Every task is wrapped in its own try, and nCounter advances before any step that
                // can fail, so positions stay 1-based and match xCM.
                foreach (XmlNode xNode in xCM)
                {
                    try
                    {
                        if (m_bStopProcess)
                        {
                            break;
                        }
                        nCounter++;
                        uniqueID = m_objTaskXML.FileName + "_" + nCounter;
                        uniqueID = Guid.NewGuid().ToString();
                        taskID = new TORTEZA.SysMessagingItems.TaskID(m_objMailbox.m_objMailboxID.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, folderItem.m_strFolderID, uniqueID);
                        task = new SysMessagingItems.TaskItem();
                        task.Task_ID = taskID;
                        task.m_objIPMClassType = IPMClassType.IPM_Task;
                        task.FolderPath = uPath;

                        ProcessingSingleTaskNode(xNode, ref task);

                        uniqueID = taskID.GetUniqueID();
                        // The value stored is the task's 1-based position, which
                        // CreateTaskOnDemand turns back into an index by subtracting one.
                        taskList.Add(uniqueID, nCounter);
                        uniqueID = null;

                        if (eTask != null)
                        {
                            eTask(task);
                        }
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Main Method]", excep);
                    }
                }

                // The file name of m_objTaskXML becomes the key in m_objListTask for this folder.
                objKey = m_objTaskXML.FileName;
                objArchEntry = new ZipFileObjectEntry(m_objTaskXML, null, folderItem, taskList);
                {
                    if (m_objFolderWiseList.ContainsKey(folderItem.m_strFolderID))
                    {
                        m_objFolderWiseList[folderItem.m_strFolderID].m_objListTask.Add(objKey, objArchEntry);
                    }
                    else
                    {
                        ObjectList objList = new ObjectList();
                        objList.m_objListTask.Add(objKey, objArchEntry);
                        m_objFolderWiseList.Add(folderItem.m_strFolderID, objList);
                        objList = null;
                    }
                    objArchEntry = null;
                    objKey = null;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
            }
            finally
            {
                taskID = null;
                task = null;
                taskList = null;
                folderItem = null;
                folderId = null;
                readString = null;
                folderPath = null;
                xParserXmlDoc = null;
                uniqueID = null;
                objArchEntry = null;
                objKey = null;
            }
        }

        /// <summary>
        /// Rebuilds one task on request. It reopens FileName, reparses p_objZipFileEntry's byte
        /// range and fills p_objTask from the node at the position recorded for p_objTaskId.
        /// Failures are logged, and the task keeps whatever was set before them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateTaskOnDemand(ZipFileObjectEntry p_objZipFileEntry, TORTEZA.SysMessagingItems.TaskID p_objTaskId, ref TORTEZA.SysMessagingItems.TaskItem p_objTask)
        {
            string FUNC_NAME = "CreateTaskOnDemand";

            int nCounter = 0;
            
            // The finally block closes this stream.
            FileStream fs = null;
            try
            {
                if (m_bStopProcess)
                {
                    return;
                }
                // The stream is opened only after the stop check, so a stop request never opens
                // the file.
                fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                string readString = readData(fs, p_objZipFileEntry.m_objZipOffsetEntry.StartOffset, p_objZipFileEntry.m_objZipOffsetEntry.EndOffset);
                if (String.IsNullOrEmpty(readString))
                {
                    return;
                }
                XmlDocument xParserXmlDoc = new XmlDocument();
                xParserXmlDoc.XmlResolver = null;
                try
                {
                    xParserXmlDoc.LoadXml(readString);
                }
                catch
                {
                    try
                    {
                        readString = readString.Replace(@"]>", @"]/>");
                        xParserXmlDoc.LoadXml(readString);
                    }
                    catch (Exception excep)
                    {
                        m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Read Xml]", excep);
                    }
                }

                XmlNodeList xCM = xParserXmlDoc.GetElementsByTagName("task");

                // The folder path is built from m_objTaskXML.FileName, the same source CreateTasks
                // uses, not from the entry passed in.
                string folderPath = Path.GetDirectoryName(m_objTaskXML.FileName);
                if (folderPath.Contains("\\"))
                {
                    folderPath = folderPath.Replace(@"\", "/");
                }

                if (folderPath.ToLower().StartsWith("local/"))
                {
                    folderPath = folderPath.ToLower().Replace("local/", " ").Trim();
                }

                if (folderPath.ToLower().StartsWith("accounts/"))
                {
                    folderPath = folderPath.ToLower().Replace("accounts/", " ").Trim();
                }

                string folderPath2 = folderPath;

                if (folderPath2.Contains("/"))
                {
                    folderPath2 = folderPath2.Replace(@"/", @"\");
                }

                folderPath2 = MAILBOX_PATH_SEP + m_objMailbox.m_strMailboxName + @"\" + folderPath2 + @"\";

                try
                {
                    nCounter++;
                    // Task_ID is set from p_objTaskId, which is also used for the position
                    // lookup.
                    p_objTask.Task_ID = p_objTaskId;
                    p_objTask.m_objIPMClassType = IPMClassType.IPM_Task;
                    p_objTask.FolderPath = folderPath2;
                    folderPath2 = null;
                                        
                    // An ID missing from the table gives null, and the int cast throws. The inner
                    // catch logs it after the ID, class type and folder path have been set.
                    string hashCode = p_objTaskId.GetUniqueID();
                    int position = (int)p_objZipFileEntry.m_objIdList[hashCode];
                    hashCode = null;
                    // Subtracting one maps the 1-based count from CreateTasks to the XmlNodeList
                    // index. Position 1 is xCM[0].
                    XmlNode xNode = xCM[position - 1];
                    ProcessingSingleTaskNode(xNode, ref p_objTask);
                }
                catch (Exception excep)
                {
                    m_objLogFile.LogError(CLASS_NAME, FUNC_NAME, excep);
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, FUNC_NAME + "[Main Method]", excep);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

    }
}
